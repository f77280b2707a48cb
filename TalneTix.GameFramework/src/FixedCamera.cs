/*
 * Builds a game object that holds a camera component, a physics entity whose sphere body supplies
 * the camera position, and an update hook that re-aims the camera each frame. On each update it
 * first refreshes TargetPoint from the target object's entity center when a target object is set,
 * and otherwise keeps the stored point. It then builds a look-at view with world up from Position
 * toward that point and stores the inverse of that view.
 */
using Microsoft.Xna.Framework;

using BEPUphysics.Entities; 

namespace TalneTix.GameFramework
{
    /// <summary>
    /// A simple BEPU-enabled camera that can be used for debugging
    /// </summary>
    public class FixedCamera : GameObject
    {
        private CameraComponent m_CameraComponent;
        private EntityComponent m_CameraEntity;

        public GameObject TargetObject { get; set; }
        public Vector3 TargetPoint { get; set; }

        public Vector3 Position
        {
            get { return m_CameraEntity.Entity.CenterPosition; }
            set { m_CameraEntity.Entity.CenterPosition = value; }
        }

        public FixedCamera()
            : base("FixedCamera")
        {
            m_CameraComponent = new CameraComponent();
            Components.Add(m_CameraComponent);

            m_CameraEntity = new EntityComponent();
            // A unit-radius sphere at the origin; Position reads and writes its center, so moving
            // the camera means moving this entity.
            m_CameraEntity.Entity = new Sphere(Vector3.Zero, 1f);
            Components.Add(m_CameraEntity);

            TargetObject = null;
            TargetPoint = Vector3.Zero;

            UpdateableComponent updateComponent = new UpdateableComponent();
            updateComponent.OnUpdate = OnUpdate;
            Components.Add(updateComponent);
        }

        public FixedCamera(GameObject target)
            : this()
        {
            TargetObject = target;
        }

        public FixedCamera(Vector3 point)
            : this()
        {
            TargetObject = null;
            TargetPoint = point;
        }

        private void OnUpdate(GameTime gameTime)
        {
            if (TargetObject != null)
                TargetPoint = TargetObject.Find<EntityComponent>().Entity.CenterPosition;

            m_CameraComponent.View = Matrix.CreateLookAt(Position, TargetPoint, Vector3.Up);
            m_CameraComponent.ViewInverse = Matrix.Invert(m_CameraComponent.View);
        }
    }
}
