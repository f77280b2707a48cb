// Stand-in for BEPUphysicsDrawer's InstancedModelDrawer, written from this project's callers: draws
// each added entity's world bounding box as lines with MonoGame's BasicEffect.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BEPUphysics.Entities;

namespace BEPUphysicsDrawer.Models
{
    /// <summary>
    /// A debug view of physics entities: the bounding box of each, as 12 lines, yellow for dynamic
    /// entities and grey for static ones.
    /// </summary>
    public class InstancedModelDrawer
    {
        private readonly Game m_Game;
        private readonly List<Entity> m_Entities = new List<Entity>();
        private readonly ReadOnlyCollection<Entity> m_ReadOnlyEntities;
        private VertexPositionColor[] m_Vertices = new VertexPositionColor[0];
        private int m_VertexCount;
        private BasicEffect m_Effect;

        /// <param name="game">The game whose graphics device Draw uses.</param>
        public InstancedModelDrawer(Game game)
        {
            m_Game = game;
            m_ReadOnlyEntities = m_Entities.AsReadOnly();
        }

        /// <summary>Kept for the callers; this stand-in always draws wireframe boxes.</summary>
        public bool IsWireframe { get; set; }

        /// <summary>The entities drawn.</summary>
        public ReadOnlyCollection<Entity> Entities
        {
            get { return m_ReadOnlyEntities; }
        }

        /// <summary>Adds an entity to draw; adding it again does nothing.</summary>
        public void Add(Entity entity)
        {
            if (entity != null && !m_Entities.Contains(entity))
                m_Entities.Add(entity);
        }

        /// <summary>Stops drawing every entity.</summary>
        public void Clear()
        {
            m_Entities.Clear();
            m_VertexCount = 0;
        }

        /// <summary>Takes the entities' current bounding boxes; call after the spaces have stepped.</summary>
        public void Update()
        {
            m_VertexCount = m_Entities.Count * BoundingBoxLines.VertexCount;
            if (m_Vertices.Length < m_VertexCount)
                m_Vertices = new VertexPositionColor[m_VertexCount];
            for (int i = 0; i < m_Entities.Count; i++)
            {
                Entity entity = m_Entities[i];
                Color color = entity.IsDynamic ? Color.Yellow : Color.LightGray;
                BoundingBoxLines.Write(entity.BoundingBox, color, m_Vertices, i * BoundingBoxLines.VertexCount);
            }
        }

        /// <summary>Draws the boxes taken at the last Update.</summary>
        public void Draw(Matrix view, Matrix projection)
        {
            if (m_VertexCount == 0)
                return;
            GraphicsDevice device = m_Game?.GraphicsDevice;
            if (device == null)
                throw new InvalidOperationException("Drawing needs the game's graphics device.");
            if (m_Effect == null || m_Effect.GraphicsDevice != device)
            {
                m_Effect?.Dispose();
                m_Effect = new BasicEffect(device);
                m_Effect.VertexColorEnabled = true;
                m_Effect.LightingEnabled = false;
                m_Effect.TextureEnabled = false;
            }
            m_Effect.World = Matrix.Identity;
            m_Effect.View = view;
            m_Effect.Projection = projection;
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullNone;
            foreach (EffectPass pass in m_Effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.LineList, m_Vertices, 0, m_VertexCount / 2);
            }
        }
    }
}
