/*
 * Lists three difficulty levels, ordered Easy, Medium, Hard.
 */
namespace ShufflePuckKombat
{
    public enum GameDifficulty {
        Easy,
        Medium,
        Hard
    }
}
