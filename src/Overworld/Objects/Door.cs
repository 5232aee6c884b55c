/*
 * Builds a door in a wall from two stacked Tile children, turns back movement that would pass
 * through them, and on space launches the door's mini-game through the driver. Near stores whether
 * the given position lies inside the door's Near volume, and Update reads that stored result. The
 * second constructor links two doors as partners both ways and copies the map location. Whichever
 * partner initializes first fetches the mini-game, and the other then shares it. A completed
 * mini-game recolours the door.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using oMaE.MiniGames;
using Microsoft.Xna.Framework.Input;


namespace oMaE.Overworld.Objects
{
    public class Door : Collidable
    {
        Point mLoc;
        Vector2 otherSide;
        
        public MiniGame DoorLock;

        Tile door;
        Tile wall;

        bool elephantNear;
        string nearText;
        Color completed;

        public override string NearText { get { return nearText; } }

        Door partner = null;

        public Door(Color doorColor, Color doorColor2, Color wallColor, Vector2 left, Vector2 right, Point mLoc,
            float doorHeight = 8, float wallHeight = 10, string nearText = "Press the space button to open the door.")
        {
            this.mLoc = mLoc;
            
            right -= left;
            // gNorm is the segment direction turned a quarter turn and normalized, and otherSide
            // is the midpoint moved 5 units against it. Example: left (0,0) and right (10,0) give
            // gNorm (0,-1) and otherSide (5,5).
            Vector2 gNorm = new Vector2(right.Y, -right.X);
            gNorm.Normalize();
            otherSide = left  + .5f * right - 5 * gNorm;
            // From here on, wallHeight is the part of the wall above the door: 10 - 8 = 2 with the
            // defaults. Floor points map x to X and y to Z, with Y as height.
            wallHeight -= doorHeight;
            this.completed = doorColor2;
            
            door = new Tile(doorColor,  new Vector3(left.X, 0, left.Y), new Vector3(0, doorHeight, 0), new Vector3(right.X, 0, right.Y));
            wall = new Tile(wallColor,  new Vector3(left.X, doorHeight, left.Y), new Vector3(0, wallHeight, 0), new Vector3(right.X, 0, right.Y));

            this.nearText = nearText;
        }

        public Door(Color doorColor, Color doorColor2, Color wallColor, Vector2 left, Vector2 right, Door partner,
            float doorHeight = 8, float wallHeight = 10, string nearText = "Press the space button to open the door.")
        {
            this.partner = partner;
            this.mLoc = partner.mLoc;
            partner.partner = this;

            right -= left;
            Vector2 gNorm = new Vector2(right.Y, -right.X);
            gNorm.Normalize();
            // This works like the other constructor, but the exit point sits 20 units from the
            // door instead of 5.
            otherSide = left + .5f * right - 20 * gNorm;
            wallHeight -= doorHeight;
            this.completed = doorColor2;

            door = new Tile(doorColor, new Vector3(left.X, 0, left.Y), new Vector3(0, doorHeight, 0), new Vector3(right.X, 0, right.Y));
            wall = new Tile(wallColor, new Vector3(left.X, doorHeight, left.Y), new Vector3(0, wallHeight, 0), new Vector3(right.X, 0, right.Y));

            this.nearText = nearText;
        }

        public override void Initialize()
        {
            children.Add(door);
            children.Add(wall);
            // partner.DoorLock is still null when this door initializes first, so this door
            // fetches a new mini-game.
            if (partner == null || partner.DoorLock == null)
                DoorLock = driver.GetMinigame();
            else
                DoorLock = partner.DoorLock;

            base.Initialize();
        }        

        public override bool Collide(Vector3 position, ref Vector3 delta)
        {
            Vector3 dir = new Vector3(delta.X, delta.Y, delta.Z);
            dir.Normalize();
            float distance = door.Bounds.Intersects(new Ray(position, dir)) ?? Single.PositiveInfinity;
            if (distance > 0 && distance < delta.Length())
            {
                // A hit nearer than this step's length reflects delta across the door surface
                // using its Normal. The door is tested first, and the wall is tested only when the
                // door is missed.
                delta -= 2 * Vector3.Dot(delta, door.Normal) * door.Normal;
                return true;
            } 
            else
            {
                distance = wall.Bounds.Intersects(new Ray(position, dir)) ?? Single.PositiveInfinity;
                if (distance > 0 && distance < delta.Length())
                {
                    delta -= 2 * Vector3.Dot(delta, wall.Normal) * wall.Normal;
                    return true;
                }
                else return false;
            }
        }

        public override void Update(GameState gameState)
        {
            if (elephantNear && gameState.Pressed(Keys.Space))
            {
                gameState.handle(Keys.Space);
                driver.Play2DGame(DoorLock, otherSide, mLoc);
            }
            
            if (DoorLock.Completed)
                door.Color = completed;

            base.Update(gameState);
            
        }
        
        
        public override bool Near(Vector3 position)
        {
            return elephantNear = door.Near.Contains(position) == ContainmentType.Contains;
        }
    }
}
