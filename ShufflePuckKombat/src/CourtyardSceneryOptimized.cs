/*
 * Builds the static courtyard backdrop under the given parent: a sky cube, an ambient light and a
 * shadow-casting directional light, the courtyard model with per-mesh materials, and two trees.
 * Everything is created and configured inside the constructor, and the class holds no state of its
 * own afterwards. Each element lives on its own child GameObject, so the lights, model and trees
 * can be found or replaced separately. Textures, the model and the sky cube all come from
 * GetContentManager().
 */
using System;
using Microsoft.Xna.Framework;
using TalneTix.GameFramework;
using Microsoft.Xna.Framework.Graphics;

namespace ShufflePuckKombat
{
    public class CourtyardSceneryOptimized : GameObject
    {
        public CourtyardSceneryOptimized(GameObject parent)
            : base("CourtyardScenery", parent)
        {
            // The sky cube object receives its component through the component's constructor. The
            // lights and model below are instead created on their own and then added to their
            // object's Components list.
            GameObject skyCubeGameObject = new GameObject("SkyCube", this);

            SkyCubeComponent skyCubeComponent = new SkyCubeComponent(skyCubeGameObject);
            skyCubeComponent.CubeTexture = GetContentManager().Load<TextureCube>("Content/Textures/SkyCubes/Buddha");


            GameObject ambientGameObject = new GameObject("AmbientLight", this);

            AmbientLightComponent ambientComponent = new AmbientLightComponent();
            // Ambient grey is 0.4 per channel and the directional grey below is 0.6, so the two
            // lights sum to 1.0 per colour channel; alpha stays at 1.0.
            ambientComponent.Color = new Vector4(0.4f, 0.4f, 0.4f, 1.0f);
            ambientGameObject.Components.Add(ambientComponent);


            GameObject directionalGameObject = new GameObject("DirectionalLight", this);

            DirectionalLightComponent directionalComponent = new DirectionalLightComponent();
            directionalComponent.Color = new Vector4(0.6f, 0.6f, 0.6f, 1.0f);
            directionalComponent.Direction = new Vector3(0.5f, 1.0f, -0.5f);
            directionalComponent.Direction.Normalize();
            // Only the directional light is given a shadow setting; the ambient light has none
            // here.
            directionalComponent.ShadowsEnabled = true;
            directionalGameObject.Components.Add(directionalComponent);



            GameObject sceneryModel = new GameObject("SceneryModel", this);

            ModelComponent modelComponent = new ModelComponent();
            modelComponent.Model = GetContentManager().Load<Model>("Content/Models/CourtyardOptimized");
            // The base material uses the framework's blank colour and normal textures with a
            // specular amount of 0.
            modelComponent.BaseMaterial.ColorTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank");
            modelComponent.BaseMaterial.NormalTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            modelComponent.BaseMaterial.SpecularAmount = 0.0f;
            modelComponent.BaseMaterial.SpecularPower = 500.0f;
            sceneryModel.Components.Add(modelComponent);

            // Each of the next four materials pairs a colour texture with a normal map and sets a
            // specular amount and power. Floor and wood both use 0.1 and 100, while concrete uses
            // 0.2 and 100.
            Material courtyardFloorMaterial = new Material();
            courtyardFloorMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/TanStoneFloor");
            courtyardFloorMaterial.NormalTexture = GetContentManager().Load<Texture2D>("Content/Textures/TanStoneFloor_NRM");
            courtyardFloorMaterial.SpecularAmount = 0.1f;
            courtyardFloorMaterial.SpecularPower = 100.0f;

            Material concreteMaterial = new Material();
            concreteMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/ConcreteSmooth");
            concreteMaterial.NormalTexture = GetContentManager().Load<Texture2D>("Content/Textures/ConcreteSmooth_NRM");
            concreteMaterial.SpecularAmount = 0.2f;
            concreteMaterial.SpecularPower = 100.0f;

            Material woodMaterial = new Material();
            woodMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/OldWood");
            woodMaterial.NormalTexture = GetContentManager().Load<Texture2D>("Content/Textures/OldWood_NRM");
            woodMaterial.SpecularAmount = 0.1f;
            woodMaterial.SpecularPower = 100.0f;

            Material templeMaterial = new Material();
            templeMaterial.ColorTexture = GetContentManager().Load<Texture2D>("Content/Textures/TempleSide");
            // The temple is the only material here without its own normal map; it uses the
            // framework's blank one, with specular amount 0 and power 20.
            templeMaterial.NormalTexture = GetContentManager().Load<Texture2D>("GameFrameworkContent/Textures/Blank_NRM");
            templeMaterial.SpecularAmount = 0.0f;
            templeMaterial.SpecularPower = 20.0f;

            // The keys name meshes of the CourtyardOptimized model; each named mesh is given one
            // of the four materials built above.
            modelComponent.MeshMaterials["CourtyardFloor"] = courtyardFloorMaterial;
            modelComponent.MeshMaterials["Fence"] = woodMaterial;
            modelComponent.MeshMaterials["LanternPost"] = concreteMaterial;
            modelComponent.MeshMaterials["Temple"] = templeMaterial;



            Tree tree1 = new Tree(this);
            // Trees are placed by teleporting their physics entity rather than setting a
            // transform. Both sit at y = -1 and differ in x and z.
            tree1.Find<EntityComponent>().Entity.TeleportTo(new Vector3(9.0f, -1.0f, -13.0f));

            Tree tree2 = new Tree(this);
            tree2.Find<EntityComponent>().Entity.TeleportTo(new Vector3(11.0f, -1.0f, -10.0f));
            // 1.2 * pi radians, or 216 degrees about the vertical axis, so the second tree does not
            // look identical to the first.
            tree2.Find<EntityComponent>().Entity.OrientationQuaternion = Quaternion.CreateFromAxisAngle(Vector3.UnitY, (float)Math.PI * 1.2f);
        }
    }
}
