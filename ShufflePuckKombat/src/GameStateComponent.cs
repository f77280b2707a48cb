/*
 * Holds the match settings that outlive individual screens: difficulty, each player's name and
 * paddle type, the puck's speed range, and whether the intro sound has played. MainMenuScreen
 * reads these values to seed its options and writes them back before gameplay starts.
 */
using TalneTix.GameFramework;
using TalneTix;

namespace ShufflePuckKombat
{
    public class PlayerState
    {
        public PlayerState()
        {
            PlayerName = "";
            // A bare PlayerState gets an empty name and a Magnet paddle; GameStateComponent then
            // overrides both for each player.
            PaddleType = ShufflePuckKombat.PaddleType.Magnet;
        }

        public string PlayerName { get; set; }

        public PaddleType PaddleType { get; set; }
    }

    public class GameStateComponent : IFrameworkComponent
	{
        public GameStateComponent()
        {
            Difficulty = GameDifficulty.Medium;

            Player1State = new PlayerState();
            Player1State.PlayerName = "Player 1";
            Player1State.PaddleType = PaddleType.Magnet;

            Player2State = new PlayerState();
            Player2State.PlayerName = "CPU";
            Player2State.PaddleType = PaddleType.Voodoo;

            // The default puck speed range runs from 1.5 up to 7.0.
            MaximumPuckVelocity = 7.0f;
            MinimumPuckVelocity = 1.5f;

            // MainMenuScreen sets this to true after playing its intro cue, so later menu screens
            // that find this same component skip the cue.
            StartupSoundPlayed = false;
        }

        public GameDifficulty Difficulty { get; set; }


        public float MaximumPuckVelocity { get; set; }

        public float MinimumPuckVelocity { get; set; }


        public PlayerState Player1State { get; set; }

        public PlayerState Player2State { get; set; }


        public bool StartupSoundPlayed { get; set; }
    }
}
