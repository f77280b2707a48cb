/*
 * Places a tree model whose trunk and leaf meshes get their own materials, and gives the tree a
 * sphere collision entity held in an EntityComponent.
 */
#region Using Directives
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TalneTix.GameFramework;
using BEPUphysics;
using BEPUphysics.CollisionRuleManagement;
using BEPUphysics.Entities;
using BEPUphysicsDrawer;
#endregion

namespace ShufflePuckKombat
{
    /// <summary>
    /// Visual representation of a tree, with collisions.
    /// </summary>
    public class Tree : GameObject
    {
        public Tree(GameObject parent) : base("Tree", parent) {
            //Graphics.
            ModelComponent model = new ModelComponent();
            model.Model = GetContentManager().Load<Model>("Content/Models/Tree");
            model.BaseMaterial.NormalTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            model.BaseMaterial.SpecularAmount = 0.1f;
            model.BaseMaterial.SpecularPower = 20.0f;
            // Entries are keyed by mesh name, so meshes named "Branches" and "Leaves" take these
            // materials. Every other mesh keeps the base material, which carries only the blank
            // normal map and the specular settings.
            model.MeshMaterials["Branches"] = new Material();
            model.MeshMaterials["Branches"].ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/tree5_trunk");
            model.MeshMaterials["Branches"].NormalTexture = GetContentManager().Load<Texture2D>("Content/Textures/tree5_trunk_NRM");
            // Only a colour texture is set for the leaves; this material gets no normal map.
            model.MeshMaterials["Leaves"] = new Material();
            model.MeshMaterials["Leaves"].ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/tree5_branch1");
            // Turns on double-sided alpha drawing for the whole model, not just the leaves.
            model.UseDoubleSidedAlpha = true;
            Components.Add(model);
            //Collisions.
            EntityComponent entity = new EntityComponent();
            Vector3 position = new Vector3(7,-4,-7);
            // Because no mass is given, BEPUphysics makes this sphere kinematic, so collisions do
            // not push it. It has radius 1.5 and is centred at (7, -4, -7).
            entity.Entity = new Sphere(position,1.5f);
            Components.Add(entity);
        }
    }
}
