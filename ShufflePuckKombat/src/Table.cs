#region Using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TalneTix.GameFramework;
using BEPUphysics;
using BEPUphysics.Entities;
using BEPUphysics.CollisionRuleManagement;

using BEPUphysicsDrawer;
#endregion

namespace ShufflePuckKombat
{
    /// <summary>
    /// Basic level component for a shuffle puck table.
    /// </summary>
    public class Table : GameObject
    {
        /// <summary>
        /// The entity for collision detection of the backstop section in front of the local side.
        /// Only valid once the table has loaded.
        /// </summary>
        public Box Player1Backstop
        {
            get { return m_BackstopAtPlayer1; }
            set { m_BackstopAtPlayer1 = value; }
        }
        private Box m_BackstopAtPlayer1;
        /// <summary>
        /// The entity for collision detection of the backstop section in front of the remote side.
        /// Only valid once the table has loaded.
        /// </summary>
        public Box Player2Backstop
        {
            get { return m_BackstopAtPlayer2; }
            set { m_BackstopAtPlayer2 = value; }
        }
        private Box m_BackstopAtPlayer2;
        /// <summary>
        /// The entity for collision detection of the dead zone in the middle of the table.
        /// Only valid once the table has loaded.
        /// </summary>
        public Box DeadZone
        {
            get { return m_DeadZone; }
            set { m_DeadZone = value; }
        }
        private Box m_DeadZone;
        /// <summary>
        /// The entity for collision detection of the left rail.
        /// Only valid once the table has loaded.
        /// </summary>
        public Box LeftRail
        {
            get { return m_LeftRail; }
            set { m_LeftRail = value; }
        }
        private Box m_LeftRail;
        /// <summary>
        /// The entity for collision detection of the right rail.
        /// Only valid once the table has loaded.
        /// </summary>
        public Box RightRail
        {
            get { return m_RightRail; }
            set { m_RightRail = value; }
        }
        private Box m_RightRail;
        /// <summary>
        /// The entity for collision detection of the surface of the table.
        /// Only valid once the table has loaded.
        /// </summary>
        public Box Surface
        {
            get { return m_Surface; }
            set { m_Surface = value; }
        }
        private Box m_Surface;

        /// <summary>
        /// Builds the table model and its collision shapes. The table runs 2 units wide along X and
        /// 5 units long along Z, centred on the origin, with the playing surface at Y = 0.
        /// </summary>
        public Table(GameObject parent) : base("Table", parent) {
            //Graphics.
            ModelComponent model = new ModelComponent();
            model.Model = GetContentManager().Load<Model>("Content/Models/Table");
            model.BaseMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/ConcreteSmooth");
            model.BaseMaterial.NormalTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            model.BaseMaterial.SpecularAmount = 0.13f;
            model.BaseMaterial.SpecularPower = 500.0f;
            Components.Add(model);
            //Collisions.
            EntityComponent entity = new EntityComponent();
            // Two compound bodies are created here. The shapes below go into container, which is
            // the one added to the space. The empty one assigned to the component never receives
            // any shapes.
            CompoundBody container = new CompoundBody(false);
            entity.Entity = new CompoundBody(false);
            Components.Add(entity);
            //Add the container body to the space.
            Nearest<PhysicsSpaceComponent>().Space.Add(container);
            //Define the table surface (top).
            Surface = new Box(new Vector3(0,-0.15f,0),2f,0.3f,5f);
            // Zero friction and zero bounciness on the surface let the puck slide without losing
            // speed.
            Surface.DynamicFriction = 0;
            Surface.StaticFriction = 0;
            Surface.Bounciness = 0;
            container.AddBody(Surface);
            //Define the rails.
            float rw = 0.3f;    //Width of the box making up each rail.
            float rh = 0.4f;    //Height of the box making up each rail.
            float rl = 5f;      //Length of both rails.
            // Each rail is centred at X = ±(1 + 0.15) = ±1.15, so its inner face touches the
            // surface edge at ±1. Its centre is at rh/4 = 0.1, so it spans Y from -0.1 to 0.3.
            LeftRail = new Box(new Vector3(-(1f+(rw/2)),rh/4,0),rw,rh,rl);
            RightRail = new Box(new Vector3(1f+(rw/2),rh/4,0),rw,rh,rl);
            LeftRail.DynamicFriction = 0;
            RightRail.DynamicFriction = 0;
            LeftRail.StaticFriction = 0;
            RightRail.StaticFriction = 0;
            LeftRail.Bounciness = 0;
            RightRail.Bounciness = 0;
            container.AddBody(LeftRail);
            container.AddBody(RightRail);
            //Define the two backstop sections that represent the end of the table on either side.
            float bw = 2.2f;    //Width of the box representing a backstop.
            float bh = 0.3f;    //Height of the same.
            float bl = 0.3f;    //Depth of the same.
            // The backstop centre is at Z = 2.5 + 0.15 = 2.65, so its inner face sits flush with
            // the surface end. Its width of 2.2 covers the surface plus both rails (2 + 2 × 0.15 =
            // 2.3 would be needed to cover the rails' full outer width).
            Player1Backstop = new Box(new Vector3(0,bh/3,5f*0.5f+bl/2),bw,bh,bl);
            // This mirrors the Player1 backstop at Z = -2.65 on the remote end.
            Player2Backstop = new Box(new Vector3(0,bh/3,-(5f*0.5f+bl/2)),bw,bh,bl);
            container.AddBody(Player1Backstop);
            container.AddBody(Player2Backstop);
            //Define the dead zone in the middle of the play table.
            DeadZone = new Box(new Vector3(0,0.1f,0),2.2f,0.3f,3f);
            // NoNarrowPhasePairCreation stops the dead zone from generating contacts, so objects
            // pass through it instead of being blocked.
            DeadZone.CollisionRules.Personal = CollisionRule.NoNarrowPhasePairCreation;
            container.AddBody(DeadZone);
        }
    }
}
