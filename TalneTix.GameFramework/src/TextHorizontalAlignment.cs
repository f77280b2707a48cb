/*
 * Lists the left, centred and right horizontal alignments for text.
 */
namespace TalneTix.GameFramework
{
    public enum TextHorizontalAlignment
    {
        Left,
        Center,
        Right
    }
}
