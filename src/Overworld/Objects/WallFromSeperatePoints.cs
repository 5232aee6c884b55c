/*
 * Collidable gives objects default answers of no collision, no proximity and empty text; Wall is a
 * vertical tile between two ground points whose Collide reflects any step that would cross it.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;

namespace oMaE.Overworld.Objects
{
    public abstract class Collidable : GameObject
    {
        public virtual string NearText
        {
            get { return ""; }
        }
        public virtual bool Collide(Vector3 position, ref Vector3 delta)
        {
            return false;
        }
        //an item can be near a distance away from any collision area. 
        public virtual bool Near(Vector3 position)
        {
            return false;
        }
    }

    public class Wall : Collidable
    {
        Tile tile;

        public Wall(Color color, Vector2 left, Vector2 right, float height=10)
        {
            // Vector2 Y maps to world Z; right becomes the wall's span from left, and the tile
            // rises height units.
            right = right - left;

            tile = new Tile(color, new Vector3(left.X, 0, left.Y), new Vector3(0, height, 0), new Vector3(right.X, 0, right.Y));
            children.Add(tile);
        }
        public override bool Collide(Vector3 position, ref Vector3 delta)
        {
            Vector3 ray = new Vector3(delta.X, delta.Y, delta.Z);
            ray.Normalize();
            Ray r = new Ray(position, ray);
            float distance = tile.Bounds.Intersects(r) ?? float.PositiveInfinity;
            if (distance > 0 && distance < delta.Length())
            {
                // Mirror the step about the tile's normal, d − 2(d·n)n; for example, d = (1,0,0)
                // with n = (1,0,0) becomes (−1,0,0).
                delta = delta - 2 * Vector3.Dot(delta, tile.Normal) * tile.Normal;
                return true;
            }
            return false;
        }
    }
}
