/*
 * Adds physics constraints to the puck and paddles once at construction, then on each update
 * pushes a puck that has stalled inside the table's dead zone. Speed limits come from the nearest
 * GameStateComponent: the maximum is passed in here, and the minimum is read on every update.
 */
using System;
using System.Linq;
using BEPUphysics;
using TalneTix.GameFramework;
using Microsoft.Xna.Framework;
using BEPUphysics.Constraints;
using BEPUphysics.Entities;

namespace ShufflePuckKombat
{
    public class PhysicsAssistController : GameObject
    {
        private Puck m_Puck;
        private Table m_Table;
        private GameStateComponent m_GameState;

        public PhysicsAssistController(GameObject parent,IPaddle paddle1, IPaddle paddle2, Puck puck, Table table)
            : base("PhysicsAssistController",parent)
        {
            m_Puck  = puck;
            m_Table = table;
            m_GameState = Nearest<GameStateComponent>();

            Space physicsSpace = Nearest<PhysicsSpaceComponent>().Space;

            // Constraints
            NoRotationJoint puckRotationConstraint = new NoRotationJoint(puck.Entity,table.Surface);
            physicsSpace.Add(puckRotationConstraint);

            MaximumLinearSpeedConstraint puckSpeedConstraint = new MaximumLinearSpeedConstraint(puck.Entity,m_GameState.MaximumPuckVelocity);
            physicsSpace.Add(puckSpeedConstraint);

            SingleEntityAngularMotor paddle1MotorConstraint = new SingleEntityAngularMotor(paddle1.Entity);
            paddle1MotorConstraint.Settings.Mode = MotorMode.Servomechanism;
            // The servo's goal is the paddle's orientation at this moment, so paddle orientations
            // must already be set before this is constructed, as GameEventController does. The
            // motor then resists any turning away from that orientation.
            paddle1MotorConstraint.Settings.Servo.Goal = paddle1.Entity.InternalOrientationQuaternion;
            physicsSpace.Add(paddle1MotorConstraint);
            
            SingleEntityAngularMotor paddle2MotorConstraint = new SingleEntityAngularMotor(paddle2.Entity);
            paddle2MotorConstraint.Settings.Mode = MotorMode.Servomechanism;
            paddle2MotorConstraint.Settings.Servo.Goal = paddle2.Entity.InternalOrientationQuaternion;
            physicsSpace.Add(paddle2MotorConstraint);

            // Collision Detection
            CollisionRules paddle1CollisionRules = paddle1.Entity.CollisionRules;
            // NoSolver lets each paddle still detect contact with the dead zone without being
            // pushed back by it.
            paddle1CollisionRules.SpecificEntities.Add(table.DeadZone,CollisionRule.NoSolver);
            
            CollisionRules paddle2CollisionRules = paddle2.Entity.CollisionRules;
            paddle2CollisionRules.SpecificEntities.Add(table.DeadZone,CollisionRule.NoSolver);

            // Updateable Component
            UpdateableComponent updateableComponent = new UpdateableComponent();
            updateableComponent.OnUpdate = OnUpdate;

            Components.Add(updateableComponent);
        }

        public void OnUpdate(GameTime gameTime)
        {
            Vector3 puckVelocity = m_Puck.Entity.LinearVelocity;

            // The puck's velocity in the Z direction may never go below a certain threshold. If it does,
            // give it a little shove.
            if ( m_Table.DeadZone.BoundingBox.Contains(m_Puck.Entity.BoundingBox) == ContainmentType.Contains
                && Math.Abs(puckVelocity.Z) < m_GameState.MinimumPuckVelocity ){
                
                // Math.Sign returns 0 for a velocity of exactly zero, which the check below
                // replaces with 1 so the puck is not left stuck at zero.
                float direction = Math.Sign(puckVelocity.Z);
                
                // Pick a default direction if the velocity is 0
                if(Math.Abs(puckVelocity.Z) < 0.001){
                    // With a minimum of 1, a Z of -0.2 becomes -1, and a Z of -0.0005 becomes +1
                    // because it falls under the 0.001 cutoff.
                    direction = 1;
                }

                puckVelocity.Z = direction*m_GameState.MinimumPuckVelocity;
            }

            // The copy differs only when Z was raised above, so the body's velocity is written
            // only in that case.
            if ( m_Puck.Entity.LinearVelocity != puckVelocity ){
                m_Puck.Entity.LinearVelocity = puckVelocity;
            }
        }

        


    }
    
}
