/*
 * The 3D overworld scene: an Elephant whose position and view set the camera, a floor tile at
 * height 0, a ceiling tile at height 40, the map's walls, doors and crates as collidables, and the
 * overlay UI. Collide and Near let movers test against every collidable. Update shows the
 * arrow-key hint until three seconds have passed since the first arrow press. Initialize reads
 * driver.Map, so the map must exist before it runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.Overworld.Objects;
using System.Collections.Generic;

namespace oMaE.Overworld
{     
    public class Display3D : GameObject
    {
        public OverworldUI UI = new OverworldUI();
    
        private List<Collidable> Walls = new List<Collidable>();

        private Elephant you = new Elephant(0, 6, 0);
        private long arrowTextTimer = 0;

        public readonly float WorldScale = 1.0f;

#region properties
        public Vector3 CameraPosition { get { return you.Position; } }
        public Vector2 CameraPosition2D { get { return new Vector2(CameraPosition.X, CameraPosition.Z); } }
        public Matrix ProjectionMatrix { get { return GameDriver.ProjectionMatrix; } }
        public Matrix ViewMatrix { get { return you.ViewMatrix; } }
#endregion

#region methods
        public override void Initialize()
        {
            children.Add(you);
            Walls.AddRange(driver.Map.Walls);
            Walls.AddRange(driver.Map.Doors);
            Walls.AddRange(driver.Map.Crates);
            children.Add(new Tile(Color.DarkViolet, new Vector3(400, 0, 400), new Vector3(0, 0, -800), new Vector3(-800, 0, 0)));
            children.Add(new Tile(Color.Gray, new Vector3(400, 40, 400), new Vector3(-800, 0, 0), new Vector3(0, 0, -800)));
            children.AddRange(Walls);
            children.Add(UI);
            base.Initialize();
        }

        public void reset()
        {
            arrowTextTimer = 0;
            you.reset(0, 6, 0);
        }

        public void SetLocation(Vector2 loc)
        {
            you.Position = new Vector3(loc.X, 6, loc.Y);
        }

        public Vector3 Collide(Vector3 position, Vector3 delta)
        {
            // Each pass lets every collidable adjust delta by reference; a pass with no hit
            // returns the adjusted delta, and ten passes that all hit yield zero movement.
            for (int i = 0; i < 10; i++) // Prevent infinite looping.
            {
                bool hit = false;
                foreach (Collidable c in Walls) hit |= c.Collide(position, ref delta);
                if (!hit) return delta;
            }
            return Vector3.Zero;
        }

        public void Near(Vector3 position)
        {
            // Later collidables overwrite earlier ones, so the last near one with non-empty text
            // wins.
            foreach (Collidable c in Walls) if (c.NearText != "" && c.Near(position)) UI.Text = c.NearText;
        }
#endregion

#region overrides
        public override void Update(GameState gameState)
        {
            if (arrowTextTimer < ARROW_TEXT_LENGTH)
            {
                // The timer starts only once an arrow key is held, but after that it keeps
                // counting with no keys down, so the hint ends 3000 ms after the first press.
                if (gameState.Down(Keys.Down) || gameState.Down(Keys.Left) || gameState.Down(Keys.Right) || gameState.Down(Keys.Up) || arrowTextTimer > 0)
                    arrowTextTimer += gameState.EllapsedMilliseconds;
                UI.Text = "Use the arrow keys to move.";
            }
            else UI.Text = "";
            base.Update(gameState);
        }
#endregion

#region constants
		private static long ARROW_TEXT_LENGTH = 3000;
#endregion
    }
}
