using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace oMaE.Overworld.Objects
{
    /// <summary>
    /// A box holding the map or a car part. Pressing space nearby opens it, and it is gone.
    /// </summary>
    public class Crate : Collidable
    {
        private static readonly float size = 3;
        private static readonly float height = 5;

        Point mLoc;
        Wall[] sides;
        BoundingBox near;
        bool elephantNear;

        public override string NearText { get { return "Press the space button to open the crate."; } }

        public Crate(Vector2 pos, Point mLoc)
        {
            this.mLoc = mLoc;
            // Corners in this order give every side a normal that faces outward.
            Vector2 a = pos + new Vector2(-size, -size), b = pos + new Vector2(size, -size);
            Vector2 c = pos + new Vector2(size, size), d = pos + new Vector2(-size, size);
            sides = new Wall[] { new Wall(Color.SaddleBrown, a, b, height), new Wall(Color.SaddleBrown, b, c, height),
                new Wall(Color.SaddleBrown, c, d, height), new Wall(Color.SaddleBrown, d, a, height) };
            children.AddRange(sides);
            children.Add(new Tile(Color.SaddleBrown, new Vector3(a.X, height, a.Y), new Vector3(0, 0, 2 * size), new Vector3(2 * size, 0, 0)));
            // The elephant is near anywhere in the crate's cell, 20 units wide and 40 high.
            near = new BoundingBox(new Vector3(pos.X - 10, 0, pos.Y - 10), new Vector3(pos.X + 10, 40, pos.Y + 10));
        }

        public override bool Collide(Vector3 position, ref Vector3 delta)
        {
            bool hit = false;
            if (Visible)
                foreach (Wall side in sides) hit |= side.Collide(position, ref delta);
            return hit;
        }

        public override void Update(GameState gameState)
        {
            if (elephantNear && gameState.Pressed(Keys.Space))
            {
                gameState.handle(Keys.Space);
                // An opened crate is no longer drawn, collided with or near.
                Visible = false;
                driver.GetNewItem();
                driver.Map.GetCrate(mLoc);
            }
            base.Update(gameState);
        }

        public override bool Near(Vector3 position)
        {
            return elephantNear = Visible && near.Contains(position) == ContainmentType.Contains;
        }
    }
}
