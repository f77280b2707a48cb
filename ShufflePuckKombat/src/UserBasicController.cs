/*
 * Drives a paddle from player input by applying an impulse on each input call. The impulse comes
 * from the translator's movement axis scaled by 0.9. Paddle must be assigned before input arrives,
 * because HandleInput uses it without a check.
 */
using Microsoft.Xna.Framework;
using TalneTix.GameFramework;
using BEPUphysics.Entities;
using BEPUphysicsDrawer;

namespace ShufflePuckKombat
{
    public class UserBasicController : GameObject
    {
        private GameplayInputTranslator m_InputTranslator;

        public IPaddle Paddle { get; set; }

        private readonly Vector2 MOVEMENT_INCREMENT = new Vector2(0.9f, 0.9f);

        public UserBasicController(GameObject parent) : base("UserBasicController", parent)
        {
            InputHandlerComponent inputHandlerComponent = new InputHandlerComponent();
            inputHandlerComponent.HandleInput = HandleInput;
            Components.Add(inputHandlerComponent);

            m_InputTranslator = new GameplayInputTranslator();
        }

        private void HandleInput(InputContext context)
        {
            m_InputTranslator.SetInputSource(context);

            Vector2 movementVector = m_InputTranslator.GetPaddleMovementAxis();
            movementVector *= MOVEMENT_INCREMENT;

            // Screen-up input becomes negative Z. An axis of (1, 1) gives an impulse of (0.9, 0,
            // -0.9), applied at the centre of mass, so it moves the paddle without spinning it.
            Paddle.Entity.ApplyImpulse(Paddle.Entity.CenterOfMass, new Vector3(movementVector.X, 0.0f, -movementVector.Y));
        }
    }
}
