using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using BEPUphysics;

namespace TalneTix.GameFramework
{
    /// <summary>
    /// Model component
    /// </summary>
    public class ModelComponent : RenderableComponent
    {
        #region Properties

        /// <summary>
        /// Null until assigned. GeometryUtilities.GetExtents dereferences it without a check.
        /// </summary>
        public Model Model { get; set; }

        /// <summary>
        /// Material applied globally to all submeshes, unless overridden by specific MeshMaterials.
        /// </summary>
        public Material BaseMaterial { get; set; }

        /// <summary>
        /// Materials assigned specifically to given submeshes by name.
        /// </summary>
        public IDictionary<string, Material> MeshMaterials { get; set; }

        /// <summary>
        /// For rendering alpha blended objects.  If you're having object ordering issues
        /// during draw, this can sometimes fix such problems.
        /// </summary>
        public bool UseDoubleSidedAlpha { get; set; }

        #endregion // Properties

        public ModelComponent()
        {
            // Defaults: a fresh base material and no per-mesh overrides, so every submesh uses
            // BaseMaterial until entries are added by mesh name.
            this.BaseMaterial = new Material();
            this.MeshMaterials = new Dictionary<string, Material>();
            this.UseDoubleSidedAlpha = false;
        }
    }
}
