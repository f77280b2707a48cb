using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Calls OnUpdate of every active updateable in the tree once a frame. An inactive updateable
    /// silences its object's subtree.
    /// </summary>
    public class UpdateManager
    {
        private GameObject m_RootObject;

        public UpdateManager(GameObject rootObject)
        {
            m_RootObject = rootObject;
        }

        public void Update(GameTime gameTime)
        {
            List<GameObject> updateables = new List<GameObject>();
            GameObject.FindAll<UpdateableComponent>(updateables, m_RootObject, UpdateableComponent.UpdateableIsActive);
            foreach (GameObject updateable in updateables)
            {
                UpdateableComponent updateableComponent = updateable.Find<UpdateableComponent>();
                if (updateableComponent != null && updateableComponent.OnUpdate != null)
                    updateableComponent.OnUpdate(gameTime);
            }
        }
    }
}
