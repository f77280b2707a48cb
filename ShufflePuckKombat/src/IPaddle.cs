/*
 * Defines the paddle kinds and the box-shaped physics body that every paddle exposes.
 */
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    public enum PaddleType {
        Magnet,
        Turret,
        Voodoo
    }

    public interface IPaddle
    {
        Box   Entity { get; set; }
    }
}
