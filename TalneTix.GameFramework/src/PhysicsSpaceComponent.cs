/*
 * Steps each physics space found under a root object once per frame, and keeps a wireframe debug
 * drawer for the physics. The manager searches the object tree for objects holding a
 * PhysicsSpaceComponent, updates each one's Space with the frame time, then updates the drawer.
 * Each component creates its own Space and releases it on Dispose.
 */
using System;
using BEPUphysics;
using Microsoft.Xna.Framework;

namespace TalneTix.GameFramework
{
    public class PhysicsManager
    {
        GameObject m_rootObject;

        /// <summary>
        /// Accepts every component, so the search filters nothing out.
        /// </summary>
        static GameObject.InclusionTest s_physicsSpaceInclusionTest =
            ( IFrameworkComponent component ) => { return true; };

        public BEPUphysicsDrawer.Models.InstancedModelDrawer Drawer { get; set; }

        public PhysicsManager( GameObject rootObject )
        {
            m_rootObject = rootObject;
            // The drawer loads from its own folder; the game's root is put back afterwards.
            string rootDirectory = m_rootObject.Game.Content.RootDirectory;
            m_rootObject.Game.Content.RootDirectory = "GameFrameworkContent/BepuPhysicsDrawer";
            Drawer = new BEPUphysicsDrawer.Models.InstancedModelDrawer( m_rootObject.Game );
            m_rootObject.Game.Content.RootDirectory = rootDirectory;
            Drawer.IsWireframe = true;
        }

        public void Update( GameTime gameTime )
        {
            var physicsSpaceList = new System.Collections.Generic.List<GameObject>();
            GameObject.FindAll<PhysicsSpaceComponent>(physicsSpaceList, m_rootObject, s_physicsSpaceInclusionTest ); 
            foreach ( var physicsSpace in physicsSpaceList )
            {
                // The component is looked up again on each found object, and the null check skips
                // any object where that lookup returns nothing.
                PhysicsSpaceComponent physicsSpaceComponent = physicsSpace.Find<PhysicsSpaceComponent>();
                if (physicsSpaceComponent != null) // Just in case.
                    physicsSpaceComponent.Space.Update(gameTime);
            }
            // Runs after all spaces have stepped.
            Drawer.Update();
        }
    }

    public class PhysicsSpaceComponent : IDisposable, IFrameworkComponent
    {
        public Space Space { get; set; }

        public PhysicsSpaceComponent()
        {
            Space = new Space();
        }

        public virtual void Dispose()
        {
            if (Space != null)
            {
                Space.Dispose();
                // Clearing the reference makes a repeated Dispose call do nothing.
                Space = null;
            }
        }
    }
}
