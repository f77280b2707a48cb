/*
 * Steers a physics paddle toward a puck each frame by applying clamped impulses, using a
 * windup-and-strike pattern timed from when the puck will reach the paddle's starting depth. The
 * constructor registers OnUpdate with an update component and hooks the paddle's collision event,
 * so both run once the object is built. OnUpdate computes a velocity change per axis and, while
 * the puck travels away, stores a random sideways windup amount in m_WindupXDirection. The
 * collision handler reads that same field to nudge the puck sideways on contact.
 */
using System;
using GameFramework = TalneTix.GameFramework;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    /// <summary>
    /// Moves the AI paddle back and forth becasue it needs to something to do when the
    /// game is started.  It will try to match its x position with the puck
    /// </summary>
    public class AiBasicController : GameFramework.GameObject
    {
        #region Constants

        /// <summary>
        /// Per-frame impulse limit on X and Z; Y is zero, so the paddle is never pushed vertically.
        /// </summary>
        private readonly Vector3 MOVEMENT_INCREMENT = new Vector3(0.9f, 0, 0.9f);

        /// <summary>
        /// Frames between rolls of whether the AI reacts; the counter resets only after exceeding
        /// this, so a roll happens every 41 frames.
        /// </summary>
        private const int CONCENTRATION_CHECK_INTERVAL = 40;
        /// <summary>
        /// Thresholds are compared with the puck's estimated frames until it reaches the paddle's
        /// starting Z: below 32 the paddle winds up, and below 25 it strikes.
        /// </summary>
        private const float WINDUP_POINT = 32;
        private const float STRIKE_POINT = 25;

        #endregion

        #region Fields

        private bool m_IsConcentrating;

        private int m_FrameCount;
        private float m_WindupXDirection;

        #endregion

        #region Properties

        public IPaddle Paddle { get; set; }
        public Vector3 PaddleStart { get; set; }
        public Puck Puck { get; set; }
        public Table Table { get; set; }
        public float ConcentrationPercentage { get; set; }

        #endregion

        #region Constructors

        public AiBasicController(GameFramework.GameObject parent, IPaddle paddle, Puck puck, Table table, Vector3 paddleStart)
            : base("AiBasicController", parent)
        {
            Paddle = paddle;
            Puck = puck;
            Table = table;
            PaddleStart = paddleStart;

            GameFramework.UpdateableComponent updateComponent = new GameFramework.UpdateableComponent();
            updateComponent.OnUpdate = OnUpdate;
            Components.Add(updateComponent);

            Paddle.Entity.EventManager.InitialCollisionDetected += new BEPUphysics.Events.InitialCollisionDetectedEventHandler(Paddle_InitialCollisionDetected);

            ConcentrationPercentage = 1.5f;
            m_IsConcentrating = true;
            m_FrameCount = 0;
        }

        #endregion

        #region Event Handlers

        private void OnUpdate(GameTime gameTime)
        {
            // Cap the sideways velocity of the puck
            Vector3 puckVel = Puck.Entity.InternalLinearVelocity;
            puckVel.X = MathHelper.Clamp(puckVel.X, -1f, 1f);
            Puck.Entity.InternalLinearVelocity = puckVel;

            m_FrameCount++;
            if (m_FrameCount > CONCENTRATION_CHECK_INTERVAL)
            {
                m_FrameCount = 0;
                // NextDouble returns values below 1, so with the default ConcentrationPercentage
                // of 1.5 this is always true; a value under 1 acts as the chance of reacting
                // during the next interval.
                m_IsConcentrating = Game.Random.NextDouble() <= ConcentrationPercentage;
            }

            if (m_IsConcentrating == false)
            {
                return;
            }


            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Dividing a position gap by dt gives the velocity needed to close it in one frame;
            // for example, a 0.5 gap at dt 1/60 gives 30, which the clamp below cuts to 0.9.
            float invdt = 1f / dt;

            if (dt == 0f)
            {
                return;
            }

            Vector3 target = Vector3.Zero;


            // match the puck
            float targetX = (Puck.Entity.CenterOfMass.X - Paddle.Entity.CenterOfMass.X) * invdt;
            // Subtracting the current velocity turns this into a velocity change rather than a
            // target velocity, which is what an impulse supplies.
            target.X = targetX - Paddle.Entity.LinearVelocity.X;


            // check whether the puck is moving the same way the paddle faces
            float side = Math.Sign(Paddle.Entity.OrientationMatrix.Forward.Z);
            bool onMySide = side == Math.Sign(Puck.Entity.LinearVelocity.Z);

            // change needed to return to the starting depth
            float zCenter = (PaddleStart.Z - Paddle.Entity.CenterOfMass.Z) * invdt;
            float zCenterDelta = zCenter - Paddle.Entity.LinearVelocity.Z;

            if (onMySide)
            {
                target.Z = zCenterDelta;

                // Re-rolled every frame while the puck moves away, giving a value in [-1, 1) that
                // stays fixed once the puck heads toward the paddle.
                m_WindupXDirection = (float)(Game.Random.NextDouble() - 0.5f) * 2;
            }
            else
            {
                float distTilCenter = Math.Abs(Puck.Entity.CenterOfMass.Z - PaddleStart.Z);
                float distPerFrame = Math.Abs(Puck.Entity.LinearVelocity.Z) / invdt;
                // Example: a puck 3 units from the start depth moving 6 units per second at dt
                // 1/60 covers 0.1 per frame, so 30 frames remain and the windup branch runs. A
                // zero Z velocity makes this infinite or NaN; both comparisons then fail and the
                // paddle recenters.
                float framesTilCenter = distTilCenter / distPerFrame;

                if (framesTilCenter < STRIKE_POINT)
                {
                    // Pushes along the facing direction to hit the puck; the clamp below cuts this
                    // unit value to 0.9.
                    target.Z = side;
                }
                else if (framesTilCenter < WINDUP_POINT)
                {
                    // Pulls back against the facing direction while moving sideways by the stored
                    // windup amount.
                    target.Z = -side;
                    target.X = m_WindupXDirection;
                }
                else
                {
                    target.Z = zCenterDelta;
                }
            }


            // Clamped per component, so X and Z are limited independently of each other.
            target = Vector3.Clamp(target, -MOVEMENT_INCREMENT, MOVEMENT_INCREMENT);
            Paddle.Entity.ApplyImpulse(Paddle.Entity.CenterOfMass, target);
        }

        // push the puck sideways, against the windup direction, when the paddle hits it
        private void Paddle_InitialCollisionDetected(Entity sender, Entity other, BEPUphysics.CollisionPair collisionPair)
        {
            // Only contact with the puck triggers the nudge, which goes opposite to the windup
            // direction OnUpdate stored.
            if (other == Puck.Entity)
            {
                Puck.Entity.ApplyLinearImpulse(new Vector3(-m_WindupXDirection, 0, 0));
                return;
            }
        }

        #endregion
    }
}
