/*
 * Drives the player elephant with the arrow keys: Up and Down push a forward speed along Heading,
 * Left and Right push a turning rate, and each Update damps both so they level off at set top
 * values. The intended move is passed through World3D.Collide, and the displacement it returns is
 * applied. The part of that displacement that differs from straight-ahead motion is kept as
 * bounceMomentum for later frames. Position and ViewMatrix expose the position scaled by
 * WorldScale, while Draw places the trunk model relative to the unscaled position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace oMaE.Overworld.Objects {
    class Elephant : GameObject {
        /// <summary>
        /// Speeds are per millisecond, and accelerations are multiplied by the frame's elapsed
        /// milliseconds.
        /// </summary>
        private static readonly float topSpeed = 0.02347f;
        private static readonly float slowDown = .75f;
        private static readonly float topTurningSpeed = (float)(Math.PI / 2500);
        private static readonly float acceleration = 2.734e-05f;
        private static readonly float angularAcceleration = (float)(topTurningSpeed * .001);
        private static readonly float stopTurning = .75f;

        private Model trunk;
        protected Matrix[] transformBones;
        private Vector3 position;
        private float angle = 0.0f;
        private float angularVelocity = 0.0f;
        private Vector3 bounceMomentum = Vector3.Zero;
        private float velocity = 0.0f;

        public Elephant() { }
        public Elephant(float x, float y, float z) : this(new Vector3(x,y,z)) { }
        public Elephant(Vector3 position) {
            this.position = position;
        }

        private void SetupEffectDefaults() {
            // Absolute bone transforms are copied once at load and reused by every Draw.
            transformBones = new Matrix[trunk.Bones.Count];
            trunk.CopyAbsoluteBoneTransformsTo(transformBones);
            foreach (ModelMesh mesh in trunk.Meshes) {
                foreach (BasicEffect effect in mesh.Effects) {
                    effect.EnableDefaultLighting();
                    effect.TextureEnabled = false;
                }
            }
        }

        public override void LoadContent(ContentManager Content) {
            // Loads only on the first call, so repeated LoadContent calls don't reload the model.
            if (trunk == null) {
                trunk = Content.Load<Model>("Models/trunk");
                SetupEffectDefaults();
            }
            base.LoadContent(Content);
        }

        public override void Update(GameState gameState) {
            float acc = gameState.EllapsedMilliseconds * acceleration;
            float angAcc = gameState.EllapsedMilliseconds * angularAcceleration;
            bool goingStraight = gameState.Down(Keys.Up) || gameState.Down(Keys.Down);
            bool turning = gameState.Down(Keys.Right) || gameState.Down(Keys.Left);

            if (gameState.Down(Keys.Up)) velocity += acc;
            if (gameState.Down(Keys.Down)) velocity -= acc;
            if (gameState.Down(Keys.Left)) angularVelocity += angAcc;
            if (gameState.Down(Keys.Right)) angularVelocity -= angAcc;

            // While a key is held, the damping is topSpeed / (acc + topSpeed), which makes the
            // speed settle exactly at topSpeed: with a steady acc, v = (v + acc)·f has the fixed
            // point acc·f / (1 − f) = topSpeed. With no key held, speed is multiplied by 0.75
            // every update regardless of frame time.
            float factor = goingStraight ? topSpeed / (acc + topSpeed) : slowDown;
            float turningFactor = turning ? topTurningSpeed / (angAcc + topTurningSpeed) : stopTurning;

            velocity *= factor;
            bounceMomentum *= factor;
            angularVelocity *= turningFactor;
            angle = angle + gameState.EllapsedMilliseconds * angularVelocity;

            Vector3 delta = driver.World3D.Collide(position, (Heading * velocity + bounceMomentum) * gameState.EllapsedMilliseconds);

            // Net effect: bounceMomentum becomes the actual velocity, delta / ms, minus the
            // intended Heading · velocity; this is skipped on a zero-length frame to avoid
            // dividing by zero.
            if (gameState.EllapsedMilliseconds != 0) bounceMomentum += delta / gameState.EllapsedMilliseconds - Heading * velocity - bounceMomentum;

            position += delta;

            driver.World3D.Near(position);

            base.Update(gameState);
        }


        public void reset(float x, float y, float z) {
            reset(new Vector3(x, y, z));
        }
        public void reset(Vector3 position) {
            stop();
            this.position = position;
            // Angle −π turns Heading to about (0, 0, −1).
            angle = -(float)Math.PI;
        }
        public void stop() {
            velocity = 0;
            angularVelocity = 0;
            bounceMomentum = Vector3.Zero;
        }

        public Vector3 Heading {
            // Angle 0 faces +Z and π/2 faces +X; y is always 0, so movement stays horizontal.
            get { return new Vector3((float)(Math.Sin(angle)), 0, (float)(Math.Cos(angle))); }
        }
        public Vector3 Position {
            get { return Vector3.Multiply(position, driver.World3D.WorldScale); }
            set { position = value / driver.World3D.WorldScale; } 
        }
        public Matrix ViewMatrix {
            get { return Matrix.CreateLookAt(Position, Vector3.Add(Position, Heading), Vector3.Up); }
        }

        public void DrawModel(Model model, Matrix modelTransform, Matrix[] absoluteBoneTransforms) {
            foreach (ModelMesh mesh in model.Meshes) {
                foreach (BasicEffect effect in mesh.Effects) {
                    effect.Projection = driver.World3D.ProjectionMatrix;
                    effect.View = driver.World3D.ViewMatrix;
                    // Each mesh's bone transform is applied before the model transform, following
                    // XNA's row-vector matrix order.
                    effect.World = absoluteBoneTransforms[mesh.ParentBone.Index] * modelTransform;
                }
                mesh.Draw();
            }
        }

        public override void Draw() {
            // The trunk is scaled to a quarter, tilted, turned with the elephant, then placed 0.2
            // up and 2 units ahead along Heading.
            Matrix worldTransform = Matrix.CreateScale(.25f) *
            Matrix.CreateRotationZ((float)(Math.PI * .875)) *
            Matrix.CreateRotationY(angle + (float)(Math.PI *(1.125))) *
            Matrix.CreateTranslation(position + .2f * Vector3.Up + (2) * Heading + 0 * Vector3.Cross(Heading, Vector3.Up));

            DrawModel(trunk, worldTransform, transformBones);

            base.Draw();
        }
    }
}
