/*
 * Fits both paddles and the puck start points to the table's dead zone and backstops when
 * constructed, then listens for the R key to reset the puck. The start positions are static, so
 * each new controller overwrites the Z values that every other reader sees, while X and Y keep the
 * static defaults.
 */
using System;
using TalneTix.GameFramework;
using Microsoft.Xna.Framework;
using BEPUphysics.Entities;
using Microsoft.Xna.Framework.Input;

namespace ShufflePuckKombat
{
    public class GameEventController : GameObject
    {

        public static Vector3 Player1PuckStart;

        public static Vector3 Player2PuckStart;

        public static Vector3 Player1PaddleStart;

        public static Vector3 Player2PaddleStart;

        /// <summary>
        /// These are defaults only; the instance constructor replaces every Z below from the
        /// table's geometry.
        /// </summary>
        static GameEventController()
        {
            // Default positions
            Player1PuckStart   = new Vector3(0f,0.04f,1.75f);
            Player2PuckStart   = new Vector3(0f,0.04f,-1.75f);
            Player1PaddleStart = new Vector3(0f,0.12f,2.25f);
            Player2PaddleStart = new Vector3(0f,0.12f,-2.25f);
        }

        private Puck m_Puck;

        public GameEventController(GameObject parent, IPaddle paddle1, IPaddle paddle2, Puck puck, Table table)
            : base("GameEventController",parent){

            // Each paddle starts midway between the dead zone edge and its own backstop. For
            // example, a dead zone ending at Z 1.5 and a backstop starting at 3.0 give a Z of
            // 2.25.
            Player1PaddleStart.Z = (table.DeadZone.BoundingBox.Max.Z + table.Player1Backstop.BoundingBox.Min.Z)/2;
            Player2PaddleStart.Z = (table.DeadZone.BoundingBox.Min.Z + table.Player2Backstop.BoundingBox.Max.Z)/2;

            Player1PuckStart.Z   = table.DeadZone.BoundingBox.Max.Z;
            Player2PuckStart.Z   = table.DeadZone.BoundingBox.Min.Z;

            paddle1.Entity.TeleportTo(Player1PaddleStart);
            paddle2.Entity.TeleportTo(Player2PaddleStart);

            paddle1.Entity.InternalOrientationMatrix = Matrix.Identity;
            // Turns player 2's paddle half a turn about Y so it faces player 1.
            paddle2.Entity.InternalOrientationMatrix = Matrix.CreateRotationY((float)Math.PI);
            
            //Create the component that gets input
            InputHandlerComponent inputHandler = new InputHandlerComponent();
            inputHandler.HandleInput = HandleInput;
            Components.Add(inputHandler);
            m_Puck = puck;
        }

        private void HandleInput(InputContext context)
        {
            if(context.IsSinglePress(Keys.R))
            {
                // Multiplying by UnitY keeps only Y, so the puck resets to table centre, not
                // player 1's side.
                m_Puck.Entity.TeleportTo(Player1PuckStart * Vector3.UnitY);
                // Zeroing the velocity keeps the reset puck from sliding off the spot.
                m_Puck.Entity.LinearVelocity = Vector3.Zero;
            }
        }
    }
}
