/*
 * A flat coloured quad in the 3D world: a tile model is stretched onto the parallelogram spanned
 * by hVector and wVector from position, then lit and tinted with one colour. The constructor also
 * derives the face normal, a collision box Bounds and a proximity box Near. LoadContent must run
 * before Draw, since it sets the model and bone transforms.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace oMaE.Overworld.Objects
{
    class Tile : GameObject
    {
        public Color Color;
        protected Model tile;
        protected Matrix transform;
        protected Matrix[] transformBones;

        private static Texture2D Pixel = null;
        private Texture2D g;
        public virtual Texture2D Texture { get { return g; } set { g = value; } }

        public BoundingBox Bounds;
        public BoundingBox Near;
        public Vector3 Normal;

        /// <summary>
        /// Grows the quad by d along each unit edge direction, takes the axis-aligned box of those
        /// four corners and shifts it by d along the normal. For h = (0,10,0), w = (10,0,0) and d =
        /// 1.5, the normal is (0,0,-1) and the box runs from p + (-1.5,-1.5,-1.5) to p +
        /// (11.5,11.5,-1.5).
        /// </summary>
        public BoundingBox CreateBoundingBox(Vector3 p, Vector3 h, Vector3 w, float d)
        {
            Vector3 v = new Vector3(h.X, h.Y, h.Z);
            Vector3 izq = new Vector3(w.X, w.Y, w.Z);
            v.Normalize();
            izq.Normalize();
            Vector3 norm = Vector3.Cross(v, izq) * d;
            v *= d;
            izq *= d;
            return new BoundingBox(p + norm + Vector3.Min(Vector3.Min(Vector3.Zero - v - izq, h + v - izq), Vector3.Min(h + v + w + izq, w + izq - v)),
                p + norm + Vector3.Max(Vector3.Max(Vector3.Zero - v - izq, h + v - izq), Vector3.Max(h + v + w + izq, w + izq - v)));
        }

        public Tile(Color color, Vector3 position, Vector3 hVector, Vector3 wVector)
        {
            Vector3 v = new Vector3(hVector.X, hVector.Y, hVector.Z);
            Vector3 izq = new Vector3(wVector.X, wVector.Y, wVector.Z);
            v.Normalize();
            izq.Normalize();
            Normal = Vector3.Cross(hVector, wVector);
            Normal.Normalize();
            Bounds = CreateBoundingBox(position, hVector, wVector, 1.5f);
            // This is the axis-aligned box around the quad and its copy 20 units along Normal; for
            // the example quad above it spans p + (0,0,-20) to p + (10,10,0).
            Near = new BoundingBox(Vector3.Min(position + Vector3.Min(Vector3.Min(Vector3.Zero, hVector), Vector3.Min(wVector, hVector + wVector)),
                position + 20 * Normal + Vector3.Min(Vector3.Min(Vector3.Zero, hVector), Vector3.Min(wVector, hVector + wVector))),
                Vector3.Max(position + Vector3.Max(Vector3.Max(Vector3.Zero, hVector), Vector3.Max(wVector, hVector + wVector)),
                position + 20 * Normal + Vector3.Max(Vector3.Max(Vector3.Zero, hVector), Vector3.Max(wVector, hVector + wVector))));

            hVector *= 0.5f; //Since the mesh is bounded by two units, halve the values for scaling.
            wVector *= 0.5f;

            Color = color;
            // The rows map model X, Y and Z to Normal, h/2 and w/2, and the translation moves the
            // mesh origin to the quad centre, position + h/2 + w/2.
            transform = new Matrix(//row major notation
                        Normal.X, Normal.Y, Normal.Z, 0,
                        hVector.X, hVector.Y, hVector.Z, 0,
                        wVector.X, wVector.Y, wVector.Z, 0,
                        position.X + hVector.X + wVector.X, position.Y + hVector.Y + wVector.Y, position.Z + hVector.Z + wVector.Z, 1
                    );
        }

        /// <summary>
        /// Bone transforms are copied once, and every BasicEffect gets default lighting and the
        /// shared Pixel texture, so the drawn colour comes from the effect colours set in
        /// DrawModel.
        /// </summary>
        private void SetupEffectDefaults()
        {
            transformBones = new Matrix[tile.Bones.Count];
            tile.CopyAbsoluteBoneTransformsTo(transformBones);

            foreach (ModelMesh mesh in tile.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.TextureEnabled = true;
                    effect.Texture = Pixel;
                }
            }
        }

        public override void LoadContent(ContentManager Content)
        {
            // Pixel is static and loaded once; ContentManager caches by asset name, so every tile
            // gets the same Model and effects.
            if (tile == null)
                tile = Content.Load<Model>("Models/tile");
            if (Pixel == null)
                Pixel = Content.Load<Texture2D>("pixel");

            Texture = Pixel;

            SetupEffectDefaults();
            base.LoadContent(Content);
        }

        public void DrawModel(Model model, Matrix modelTransform, Matrix[] absoluteBoneTransforms)
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    // Because the Model and its effects are shared, each tile rewrites the
                    // matrices and colour right before its own mesh.Draw.
                    effect.Projection = driver.World3D.ProjectionMatrix;
                    effect.View = driver.World3D.ViewMatrix;
                    effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * modelTransform;
                    effect.SpecularColor = Color.ToVector3();
                    effect.AmbientLightColor = Color.ToVector3();
                    effect.DiffuseColor = Color.ToVector3();
                }
                mesh.Draw();
            }
        }

        public override void Draw(GameState gameState)
        {
            Matrix t = transform;
            DrawModel(tile, t, transformBones);
            base.Draw(gameState);
        }
    }
}
