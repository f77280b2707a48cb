/*
 * Runs a free-flying camera steered by the mouse, the first gamepad's right stick and movement
 * inputs. The input callback reacts only while this camera is active and the window has focus. It
 * turns look input into a new view direction and records which move directions are held. The
 * update callback turns those held directions into a velocity that grows under input, decays
 * without it and is clamped. It then moves the position and rebuilds the camera component's view
 * and projection. m_Direction and m_VelocityInput carry state from the input pass to the update.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TalneTix.GameFramework
{
    public class DebugCamera : GameObject
    {
        /// <summary>
        /// Seconds of held input needed to reach full speed. Each update adds maxVelocity × deltaT
        /// / ACCELERATION, so the limit is reached after ACCELERATION / deltaT updates.
        /// </summary>
        private static readonly float ACCELERATION = 0.4f;
        /// <summary>
        /// Fraction of velocity kept on an axis with no input. It is applied once per update, not
        /// per second.
        /// </summary>
        private static readonly float DECELERATION = 0.85f;
        /// <summary>
        /// World units per second; OnUpdate scales it by the frame time to get the per-update step.
        /// </summary>
        private static readonly float MAX_VELOCITY = 5.0f;
        private static readonly float MOUSE_SENSITIVITY = 1.5f;
        /// <summary>
        /// A full stick deflection counts as a 20-pixel mouse offset in each input pass.
        /// </summary>
        private static readonly float RIGHT_THUMBSTICK_SENSITIVITY = 20.0f;

        private CameraComponent m_CameraComponent;
        private Vector3 m_Direction;
        private float m_Fov;
        private Vector3 m_Position;
        /// <summary>
        /// Held move directions in camera-local terms, each component -1, 0 or 1. HandleInput
        /// rebuilds it and OnUpdate reads it.
        /// </summary>
        private Vector3 m_VelocityInput;
        /// <summary>
        /// World-space displacement applied once per update.
        /// </summary>
        private Vector3 m_Velocity;

        public float FarDistance { get; set; }
        public float NearDistance { get; set; }
        public Vector3 Position { get { return m_Position; } set { m_Position = value; } }

        public DebugCamera(GameObject parent)
            : base("DebugCamera", parent)
        {
            // 60 degrees. It sets the projection and also converts mouse offsets into turn angles.
            m_Fov = MathHelper.Pi / 3.0f;
            m_Direction = Vector3.Forward;
            m_Position = Vector3.Zero;
            NearDistance = 0.1f;
            FarDistance = 70.0f;
            m_Velocity = Vector3.Zero;

            m_CameraComponent = new CameraComponent();
            Components.Add(m_CameraComponent);

            // Builds the matrices now, because HandleInput reads ViewInverse before the first
            // update has run.
            UpdateCameraMatrices();

            InputHandlerComponent input = new InputHandlerComponent();
            input.HandleInput = HandleInput;
            Components.Add(input);

            UpdateableComponent updateable = new UpdateableComponent();
            updateable.OnUpdate = OnUpdate;
            Components.Add(updateable);
        }

        private void HandleInput(InputContext context)
        {
            // Reset each input pass, so a direction counts only while its key or button is held,
            // and not at all while the camera or the window is inactive.
            m_VelocityInput = Vector3.Zero;

            if (Game.RenderManager.ActiveCamera != this)
                return;

            // Only accept input if the game is active
            if (!Game.IsActive)
                return;

            Rectangle windowBounds = Game.Window.ClientBounds;
            // Converts the window centre into client coordinates. For ClientBounds at (100, 50)
            // with size 800×600, the centre is (400, 300).
            Point windowCenter = new Point(windowBounds.Center.X - windowBounds.Left, windowBounds.Center.Y - windowBounds.Top);

            // Recenter the mouse and read its offset from the window center
            Mouse.SetPosition(windowCenter.X, windowCenter.Y);
            // The cursor was put at the centre on the previous pass, so this offset is how far it
            // moved since then.
            Point mouseOffset = new Point(context.CurrentMouseState.X - windowCenter.X,
                context.CurrentMouseState.Y - windowCenter.Y);

            // Add input from the right thumbstick of the first gamepad
            Vector2 gamePadRightStickInput = context.CurrentGamePadStates[0].ThumbSticks.Right;
            mouseOffset.X += (int)(gamePadRightStickInput.X * RIGHT_THUMBSTICK_SENSITIVITY);
            // Stick Y grows upward and screen Y grows downward, hence the negation. The int cast
            // truncates, so deflections below 0.05 add nothing.
            mouseOffset.Y += (int)(-gamePadRightStickInput.Y * RIGHT_THUMBSTICK_SENSITIVITY);

            // Calculate the 3D camera angle
            float angleX = -((float)mouseOffset.X / (float)windowBounds.Width) * m_Fov;
            float fovY = (m_Fov / Game.GraphicsDevice.Viewport.AspectRatio);
            float angleY = -((float)mouseOffset.Y / (float)windowBounds.Height) * fovY;

            angleX *= MOUSE_SENSITIVITY;
            angleY *= MOUSE_SENSITIVITY;

            // Yaw turns about world Y and pitch about the camera's current right axis. Both are
            // unit rotations, so m_Direction keeps its length.
            Quaternion rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitY, angleX);
            Vector3 viewRight = m_CameraComponent.ViewInverse.Right;
            rotation *= Quaternion.CreateFromAxisAngle(viewRight, angleY);
            m_Direction = Vector3.Transform(m_Direction, rotation);

            DebugCameraInputTranslator input = new DebugCameraInputTranslator(context);
            if (input.IsStrafeLeft())
                m_VelocityInput += Vector3.Left;
            if (input.IsStrafeRight())
                m_VelocityInput += Vector3.Right;
            if (input.IsMoveForward())
                m_VelocityInput += Vector3.Forward;
            if (input.IsMoveBackward())
                m_VelocityInput += Vector3.Backward;
            if (input.IsMoveUp())
                m_VelocityInput += Vector3.Up;
            if (input.IsMoveDown())
                m_VelocityInput += Vector3.Down;
        }

        private void OnUpdate(GameTime gameTime)
        {
            // Drops the translation so these matrices only rotate velocity between world and
            // camera space.
            Matrix cameraView = m_CameraComponent.View;
            cameraView.Translation = Vector3.Zero;
            Matrix cameraViewInverse = Matrix.Invert(cameraView);

            float deltaT = (float)gameTime.ElapsedGameTime.TotalSeconds;
            float maxVelocity = MAX_VELOCITY * deltaT;
            float acceleration = maxVelocity * deltaT / ACCELERATION;

            // Vertical movement follows world Y, not the camera's up axis.
            if (m_VelocityInput.Y != 0.0f)
                m_Velocity.Y += m_VelocityInput.Y * acceleration;
            else
                m_Velocity.Y *= DECELERATION;

            // Strafing pushes along the camera's right axis. Without strafe input, the velocity is
            // rotated into camera space so that only its sideways part decays.
            if (m_VelocityInput.X != 0.0f)
                m_Velocity +=
                    m_CameraComponent.ViewInverse.Right * m_VelocityInput.X * acceleration;
            else
            {
                m_Velocity = Vector3.Transform(m_Velocity, cameraView);
                m_Velocity.X *= DECELERATION;
                m_Velocity = Vector3.Transform(m_Velocity, cameraViewInverse);
            }

            if (m_VelocityInput.Z != 0.0f)
            {
                Vector3 acceleration3;
                // Vector3.Backward × Z points along the view for forward input. Zeroing Y keeps
                // the motion level. Looking straight up or down leaves a zero vector, and its
                // Normalize gives NaN, which the check below skips.
                acceleration3 = m_CameraComponent.ViewInverse.Backward * m_VelocityInput.Z;
                acceleration3.Y = 0;
                acceleration3.Normalize();
                if (!float.IsNaN(acceleration3.X))
                    m_Velocity += acceleration3 * acceleration;
            }
            else
            {
                m_Velocity = Vector3.Transform(m_Velocity, cameraView);
                m_Velocity.Z *= DECELERATION;
                m_Velocity = Vector3.Transform(m_Velocity, cameraViewInverse);
            }

            // Clamps each axis separately, so diagonal motion can exceed maxVelocity by up to √3.
            m_Velocity = Vector3.Clamp(m_Velocity,
                new Vector3(-maxVelocity, -maxVelocity, -maxVelocity),
                new Vector3(maxVelocity, maxVelocity, maxVelocity));
            m_Position += m_Velocity;

            UpdateCameraMatrices();
        }

        private void UpdateCameraMatrices()
        {
            Vector3 cameraTarget = m_Position + m_Direction;

            // Rebuilds right and up from world up each time, so the camera never rolls.
            Vector3 right = Vector3.Cross(m_Direction, Vector3.Up);
            Vector3 cameraUpVector = Vector3.Cross(right, m_Direction);

            m_CameraComponent.View = Matrix.CreateLookAt(
                m_Position,
                cameraTarget,
                cameraUpVector);
            m_CameraComponent.ViewInverse = Matrix.Invert(m_CameraComponent.View);
            // Rebuilt on every update, so changes to NearDistance, FarDistance or the aspect ratio
            // take effect on the next one.
            m_CameraComponent.Projection = Matrix.CreatePerspectiveFieldOfView(
                m_Fov,
                Game.GraphicsDevice.Viewport.AspectRatio,
                NearDistance,
                FarDistance);
        }
    }
}
