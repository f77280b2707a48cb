/*
 * Assembles the courtyard backdrop as child objects: a sky cube, an ambient light, a
 * shadow-casting directional light, the courtyard model, two trees and a row of temple side
 * sections. Three textured materials are loaded and assigned to courtyard meshes by name,
 * replacing the blank base material on those meshes. The trees and side sections are separate game
 * objects. Their physics entities are moved and rotated right after creation, so their placement
 * depends on each of them exposing an EntityComponent.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BEPUphysics;
using BEPUphysics.Entities;

using TalneTix.GameFramework;


namespace ShufflePuckKombat
{
    public class CourtyardScenery : GameObject
    {
    #region Constructors and Factory Methods

        public CourtyardScenery(GameObject parent)
            : base("CourtyardScenery", parent)
        {
            GameObject skyCubeObject = new GameObject("SkyCube", this);
            // The sky cube component receives skyCubeObject through its constructor instead of
            // being added through Components like the lights below.
            SkyCubeComponent skyCube = new SkyCubeComponent(skyCubeObject);
            skyCube.CubeTexture = GetContentManager().Load<TextureCube>("Content/Textures/SkyCubes/Buddha");

            GameObject ambientLightObject = new GameObject("AmbientLight", this);
            AmbientLightComponent ambientLight = new AmbientLightComponent();
            ambientLight.Color = new Vector4(0.4f, 0.4f, 0.4f, 1f);
            ambientLightObject.Components.Add(ambientLight);

            GameObject directionalLightObject = new GameObject("DirectionalLight", this);
            DirectionalLightComponent dirLight = new DirectionalLightComponent();
            dirLight.Color = new Vector4(0.6f, 0.6f, 0.6f, 1f);
            dirLight.Direction = new Vector3(0.5f, 1f, -0.5f);
            dirLight.Direction.Normalize();
            // Only the directional light casts shadows here.
            dirLight.ShadowsEnabled = true;
            directionalLightObject.Components.Add(dirLight);

            GameObject levelModelObj = new GameObject("SceneryModel", this);
            ModelComponent levelModel = new ModelComponent();
            levelModel.Model = GetContentManager().Load<Model>("Content/Models/Courtyard");
            // Blank textures and zero specular remain on every mesh that the loop below does not
            // match.
            levelModel.BaseMaterial.ColorTexture = base.GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank");
            levelModel.BaseMaterial.NormalTexture = base.GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            levelModel.BaseMaterial.SpecularAmount = 0;
            levelModel.BaseMaterial.SpecularPower = 500;
            levelModelObj.Components.Add(levelModel);


            Material floorMat = new Material();
            floorMat.ColorTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/TanStoneFloor");
            floorMat.NormalTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/TanStoneFloor_NRM");
            floorMat.SpecularAmount = 0.1f;
            floorMat.SpecularPower = 100;

            Material concreteMat = new Material();
            concreteMat.ColorTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/ConcreteSmooth");
            concreteMat.NormalTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/ConcreteSmooth_NRM");
            concreteMat.SpecularAmount = 0.2f;
            concreteMat.SpecularPower = 100;

            Material woodMat = new Material();
            woodMat.ColorTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/OldWood");
            woodMat.NormalTexture = base.GetContentManager().Load<Texture2D>("Content/Textures/OldWood_NRM");
            woodMat.SpecularAmount = 0.1f;
            woodMat.SpecularPower = 100;

            // Checks run in the order floor, fence, lantern, table, so a mesh whose name matches
            // more than one keeps the last match. All checks except the table one match
            // substrings, while "Table" must match the whole mesh name.
            foreach (ModelMesh modelMesh in levelModel.Model.Meshes)
            {
                if (modelMesh.Name.Contains("CourtyardFloor"))
                {
                    levelModel.MeshMaterials[modelMesh.Name] = floorMat;
                }

                if (modelMesh.Name.Contains("Fence"))
                {
                    levelModel.MeshMaterials[modelMesh.Name] = woodMat;
                }

                // Lanterns get the concrete material; the fences themselves get the wood material.
                if (modelMesh.Name.Contains("Lantern"))
                {
                    levelModel.MeshMaterials[modelMesh.Name] = concreteMat;
                }

                if (modelMesh.Name == "Table")
                {
                    levelModel.MeshMaterials[modelMesh.Name] = concreteMat;
                }
            }


            Tree tree = new Tree(this);
            // Position and rotation are set on the physics entity, not on the game object.
            tree.Find<EntityComponent>().Entity.TeleportTo(new Vector3(9, -1, -13));

            Tree tree2 = new Tree(this);
            tree2.Find<EntityComponent>().Entity.TeleportTo(new Vector3(11, -1, -10));
            // A rotation of 1.2π, which is 216 degrees about the vertical axis, turns only the
            // second tree; the first keeps its default orientation.
            tree2.Find<EntityComponent>().Entity.OrientationQuaternion = Quaternion.CreateFromAxisAngle(Vector3.UnitY, (float)Math.PI * 1.2f);


            // A -90 degree turn about Y, clockwise when viewed from above, shared by all eight
            // side sections.
            Quaternion q = Quaternion.CreateFromAxisAngle(Vector3.UnitY, -(float)(Math.PI / 2));

            TempleSideSection side0 = new TempleSideSection(this);
            // The sections stand at x 8, y 1, spaced 2 apart along Z from -6 (side7) up to 8
            // (side4).
            side0.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, 0));
            side0.Find<EntityComponent>().Entity.OrientationQuaternion = q;

            TempleSideSection side1 = new TempleSideSection(this);
            side1.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, 2));
            side1.Find<EntityComponent>().Entity.OrientationQuaternion = q;

            TempleSideSection side2 = new TempleSideSection(this);
            side2.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, 4));
            side2.Find<EntityComponent>().Entity.OrientationQuaternion = q;

            TempleSideSection side3 = new TempleSideSection(this);
            side3.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, 6));
            side3.Find<EntityComponent>().Entity.OrientationQuaternion = q;


            TempleSideSection side4 = new TempleSideSection(this);
            side4.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, 8));
            side4.Find<EntityComponent>().Entity.OrientationQuaternion = q;


            TempleSideSection side5 = new TempleSideSection(this);
            side5.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, -2));
            side5.Find<EntityComponent>().Entity.OrientationQuaternion = q;

            TempleSideSection side6 = new TempleSideSection(this);
            side6.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, -4));
            side6.Find<EntityComponent>().Entity.OrientationQuaternion = q;

            TempleSideSection side7 = new TempleSideSection(this);
            side7.Find<EntityComponent>().Entity.TeleportTo(new Vector3(8, 1, -6));
            side7.Find<EntityComponent>().Entity.OrientationQuaternion = q;


        }

        #endregion

    }
}
