/*
 * Turns a character grid of wall, door and crate symbols into the overworld's walls, doors and
 * crates, and keeps a grid three times finer that records which areas have been seen, for a
 * full-screen map overlay. The constructor stamps each symbol into that grid and floods the open
 * floor reachable from the start cell. EnterRoom and GetCrate later mark more of the grid as seen.
 * World positions are 20 units per cell, with the start cell at the origin. Grid points are (row,
 * column) pairs, and every method that reads one uses that order.
 */
using Microsoft.Xna.Framework;
using oMaE.Overworld.Objects;
using System.Collections.Generic;

namespace oMaE.Overworld
{
    public class Map : GameObject
    {
        /// <summary>
        /// Each string is one row of a map and each character one cell. 'd' and 'I' are doors
        /// across a vertical or horizontal line, 'E' is the entrance, '*' and 'M' are crates, 'Y'
        /// is the start and a space is open floor. The other letters are wall pieces whose arms
        /// follow the minimap stamps in the constructor. All rows must be as long as the first,
        /// since the grid is sized from row 0.
        /// </summary>
        static private readonly string[][] maps = {new string[]{
                                                   "r-----v-----------v--v--J",
                                                   "|     d           d *| *|",
                                                   "| r---+-----------+--<  |",
                                                   "| |   |           |  d  |",
                                                   "| |   d           |  |  |",
                                                   "| |   |           >I-<  |",
                                                   "| >-I-<           |  |  |",
                                                   "| |   |           d  |  |",
                                                   "| | * |           |  |  |",
                                                   "| L---<           >-I<  |",
                                                   "|     |           |  |  |",
                                                   "|     d           d  |  |",
                                                   "|     |           | *| *|",
                                                   "L-----n----JMr----n--n--/",
                                                   "           | |           ",
                                                   "           |Y|           ",
                                                   "           LE/           "}};

        /// <summary>
        /// The row array picked from maps; every generator and Draw read it.
        /// </summary>
        private string[] map;

        /// <summary>
        /// Each map cell (x, y) becomes a 3 by 3 block of this grid, rows 3y+1 to 3y+3 and columns
        /// 3x+1 to 3x+3, inside a ring one cell wide that is never stamped or drawn. Values: 0
        /// unseen floor, 1 seen, 2 crate, -1 wall, -2 locked door, -3 unlocked door, -4 entrance.
        /// </summary>
        private int[][] minimap;

        /// <summary>
        /// Set only when Doors is read and the map has an 'E'; each read replaces it with a new
        /// Door.
        /// </summary>
        public Door Entrance;
        /// <summary>
        /// Grid (row, column) of the centre of the start cell's block.
        /// </summary>
        public Point mStart;

        /// <summary>
        /// Each read of these three properties builds a fresh list of new objects from the map, so
        /// two reads never share objects.
        /// </summary>
        public LinkedList<Wall> Walls { get { return GenerateWalls(); } }
        public LinkedList<Door> Doors { get { return GenerateDoors(); } }
        public LinkedList<Crate> Crates { get { return GenerateCrates(); } }
        /// <summary>
        /// Cell (column, row) of 'Y'; stays zero if the map has none.
        /// </summary>
        private Vector2 start = Vector2.Zero;

        public Map(int num)
            : base()
        {
            Visible = false;
            // maps holds only index 0, so any other num throws.
            map = maps[num];
            // For the 17 by 25 map this gives 53 rows of 77 columns.
            minimap = new int[3 * map.Length + 2][];
            for (int y = 0; y < minimap.Length; y++)
            {
                minimap[y] = new int[3 * map[0].Length + 2];
                for (int x = 0; x < minimap[y].Length; x++)
                    minimap[y][x] = 0;
            }

            for (int y = 0; y < map.Length; y++)
                for (int x = 0; x < map[y].Length; x++)
                {
                    // Each stamp writes the block's centre and the arms reaching its edges, the
                    // same shape GenerateWalls builds for that symbol, so neighbouring pieces join
                    // into unbroken lines. Example: 'r' at x 0, y 0 marks [2][2], [3][2] and
                    // [2][3].
                    switch (map[y][x])
                    {
                        case '|':
                            minimap[3 * y + 1][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 3][3 * x + 2] = -1;
                            break;
                        // A vertical door fills the same three cells as '|' but with -2, so it
                        // stops the flood fill until floodFillOpen turns it to -3.
                        case 'd':
                            minimap[3 * y + 1][3 * x + 2] = -2;
                            minimap[3 * y + 2][3 * x + 2] = -2;
                            minimap[3 * y + 3][3 * x + 2] = -2;
                            break;
                        case '+':
                            minimap[3 * y + 2][3 * x + 1] = -1;
                            minimap[3 * y + 1][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 3][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 3] = -1;
                            break;
                        case '-':
                            minimap[3 * y + 2][3 * x + 1] = -1;
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 3] = -1;
                            break;
                        case 'I':
                            minimap[3 * y + 2][3 * x + 1] = -2;
                            minimap[3 * y + 2][3 * x + 2] = -2;
                            minimap[3 * y + 2][3 * x + 3] = -2;
                            break;
                        // Neither flood fill changes -4, so the entrance keeps its colour.
                        case 'E':
                            minimap[3 * y + 2][3 * x + 1] = -4;
                            minimap[3 * y + 2][3 * x + 2] = -4;
                            minimap[3 * y + 2][3 * x + 3] = -4;
                            break;
                        case 'J':
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 1] = -1;
                            minimap[3 * y + 3][3 * x + 2] = -1;
                            break;
                        case '/':
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 1] = -1;
                            minimap[3 * y + 1][3 * x + 2] = -1;
                            break;
                        case 'L':
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 1][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 3] = -1;
                            break;
                        case '<':
                            minimap[3 * y + 1][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 3][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 1] = -1;
                            break;
                        case '>':
                            minimap[3 * y + 1][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 3][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 3] = -1;
                            break;
                        case 'r':
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 3][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 3] = -1;
                            break;
                        case 'v':
                            minimap[3 * y + 2][3 * x + 1] = -1;
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 3] = -1;
                            minimap[3 * y + 3][3 * x + 2] = -1;
                            break;
                        case 'n':
                            minimap[3 * y + 2][3 * x + 1] = -1;
                            minimap[3 * y + 2][3 * x + 2] = -1;
                            minimap[3 * y + 2][3 * x + 3] = -1;
                            minimap[3 * y + 1][3 * x + 2] = -1;
                            break;
                        // Only the block centre is marked, so the flood fill goes around a crate
                        // and leaves it at 2 until GetCrate.
                        case '*':
                        case 'M':
                            minimap[3 * y + 2][3 * x + 2] = 2;
                            break;
                        case 'Y':
                            // Point takes (row, column) here, while start keeps (column, row).
                            mStart = new Point(3 * y + 2, 3 * x + 2);
                            start = new Vector2(x, y);
                            break;
                    }
                }

            // Starts at the top-left cell of the start block, row 3y+1 and column 3x+1; for 'Y' at
            // x 12, y 15 that is [46][37]. Every 0 cell reachable from there without crossing a
            // nonzero cell becomes seen.
            floodFill(1 + 3 * (int)start.Y, 1 + 3 * (int)start.X);
        }

        public void GetCrate(Point p)
        {
            // p is a (row, column) grid point, like the one each Crate gets, so this turns a
            // crate's centre cell from 2 to seen.
            minimap[p.X][p.Y] = 1;
        }

        private LinkedList<Crate> GenerateCrates()
        {
            LinkedList<Crate> result = new LinkedList<Crate>();
            for (int y = 0; y < map.Length; y++)
            {
                for (int x = 0; x < map[y].Length; x++)
                {
                    // With start (12, 15), the 'M' at x 12, y 13 lands at 20 * (0, -2) = (0, -40).
                    Vector2 pos = 20 * (new Vector2(x, y) - start);

                    switch (map[y][x])
                    {
                        case '*':
                        case 'M':
                            // AddFirst leaves the list in reverse scan order.
                            result.AddFirst(new Crate(pos, new Point(3 * y + 2, 3 * x + 2)));
                            break;
                    }
                }
            }
            return result;
        }

        private LinkedList<Door> GenerateDoors()
        {
            LinkedList<Door> result = new LinkedList<Door>();
            for (int y = 0; y < map.Length; y++)
            {
                for (int x = 0; x < map[y].Length; x++)
                {
                    // Edge midpoints of the cell: for cell (5, 1) with start (12, 15), top is
                    // (-140, -290), bottom (-140, -270), left (-150, -280) and right (-130, -280).
                    Vector2 top = 20 * (new Vector2(x, y) - new Vector2(0, .5f) - start);
                    Vector2 bottom = 20 * (new Vector2(x, y) + new Vector2(0, .5f) - start);
                    Vector2 left = 20 * (new Vector2(x, y) - new Vector2(.5f, 0) - start);
                    Vector2 right = 20 * (new Vector2(x, y) + new Vector2(.5f, 0) - start);
                    Vector2 pos = 20 * (new Vector2(x, y) - start);
                    Point mPos = new Point(3 * y + 2, 3 * x + 2);
                    Door door;

                    switch (map[y][x])
                    {
                        case 'E':
                            // Each door is a pair with swapped endpoints; only the first gets the
                            // grid point, and the second is built with the first Door in its
                            // place. 'E' and 'I' span left to right.
                            result.AddFirst(Entrance = new Door(Color.Black, Color.Black, Color.LightSlateGray, left, right, mPos, 30, 40, ""));
                            result.AddFirst(new Door(Color.Black, Color.Black, Color.LightSlateGray, right, left, Entrance, 30, 40, ""));
                            break;
                        case 'I':
                            result.AddFirst(door = new Door(Color.Red, Color.Green, Color.LightSlateGray, left, right, mPos, 10, 40, "Press the space button to open the door."));
                            result.AddFirst(new Door(Color.Red, Color.Green, Color.LightSlateGray, right, left, door, 10, 40, "Press the space button to open the door."));
                            break;
                        // 'd' doors span top to bottom, across a vertical wall line.
                        case 'd':
                            result.AddFirst(door = new Door(Color.Red, Color.Green, Color.LightSlateGray, top, bottom, mPos, 10, 40, "Press the space button to open the door."));
                            result.AddFirst(new Door(Color.Red, Color.Green, Color.LightSlateGray, bottom, top, door, 10, 40, "Press the space button to open the door."));
                            break;
                    }
                }
            }
            return result;
        }

        private LinkedList<Wall> GenerateWalls()
        {
            LinkedList<Wall> result = new LinkedList<Wall>();

            for (int y = 0; y < map.Length; y++)
                for (int x = 0; x < map[y].Length; x++)
                {
                    Vector2 top = 20 * (new Vector2(x, y) - new Vector2(0, .5f) - start);
                    Vector2 bottom = 20 * (new Vector2(x, y) + new Vector2(0, .5f) - start);
                    Vector2 left = 20 * (new Vector2(x, y) - new Vector2(.5f, 0) - start);
                    Vector2 right = 20 * (new Vector2(x, y) + new Vector2(.5f, 0) - start);
                    Vector2 pos = 20 * (new Vector2(x, y) - start);

                    // Straight pieces span edge to edge; corners and T pieces join the centre pos
                    // to each edge they reach. Every segment is added twice with its endpoints
                    // swapped. Doors, crates, the start and the entrance add no walls here.
                    switch (map[y][x])
                    {
                        case '-':
                            result.AddFirst(new Wall(Color.LightSlateGray, left, right, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, right, left, 40));
                            break;
                        case '|':
                            result.AddFirst(new Wall(Color.LightSlateGray, top, bottom, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, bottom, top, 40));
                            break;
                        case '+':
                            result.AddFirst(new Wall(Color.LightSlateGray, top, bottom, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, bottom, top, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, left, right, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, right, left, 40));
                            break;
                        case 'J':
                            result.AddFirst(new Wall(Color.LightSlateGray, bottom, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, bottom, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, left, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, left, 40));
                            break;
                        case '/':
                            result.AddFirst(new Wall(Color.LightSlateGray, left, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, left, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, top, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, top, 40));
                            break;
                        case 'L':
                            result.AddFirst(new Wall(Color.LightSlateGray, right, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, right, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, top, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, top, 40));
                            break;
                        case 'r':
                            result.AddFirst(new Wall(Color.LightSlateGray, bottom, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, bottom, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, right, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, right, 40));
                            break;
                        case 'v':
                            result.AddFirst(new Wall(Color.LightSlateGray, left, right, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, right, left, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, bottom, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, bottom, 40));
                            break;
                        case 'n':
                            result.AddFirst(new Wall(Color.LightSlateGray, left, right, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, right, left, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, top, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, top, 40));
                            break;
                        case '<':
                            result.AddFirst(new Wall(Color.LightSlateGray, top, bottom, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, bottom, top, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, left, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, left, 40));
                            break;
                        case '>':
                            result.AddFirst(new Wall(Color.LightSlateGray, top, bottom, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, bottom, top, 40));

                            result.AddFirst(new Wall(Color.LightSlateGray, right, pos, 40));
                            result.AddFirst(new Wall(Color.LightSlateGray, pos, right, 40));
                            break;
                    }
                }
            return result;
        }

        /// <summary>
        /// x is the grid row and y the column. Marks each 0 cell reachable through 0 cells as seen
        /// (1). Any nonzero cell, including one already seen, stops the spread and ends that branch
        /// of the recursion. Stepping off the grid throws IndexOutOfRangeException inside the
        /// neighbour's own call, which catches it, so the caller goes on to its other directions.
        /// </summary>
        private void floodFill(int x, int y)
        {
            try
            {
                if (minimap[x][y] == 0)
                {
                    minimap[x][y] = 1;
                    floodFill(x, y + 1);
                    floodFill(x + 1, y);
                    floodFill(x, y - 1);
                    floodFill(x - 1, y);
                }
            }
            catch (System.IndexOutOfRangeException) { }
        }

        /// <summary>
        /// Turns a connected run of locked-door cells (-2) into unlocked ones (-3). Where the run
        /// meets any other cell it hands off to floodFill, so the floor on each side of the door
        /// becomes seen. Called on a floor cell it acts as floodFill. Example: on a 'd' centre, the
        /// three door cells turn -3 and the blocks to their left and right fill.
        /// </summary>
        private void floodFillOpen(int x, int y)
        {
            try
            {
                if (minimap[x][y] == -2)
                {
                    minimap[x][y] = -3;
                    floodFillOpen(x, y + 1);
                    floodFillOpen(x + 1, y);
                    floodFillOpen(x, y - 1);
                    floodFillOpen(x - 1, y);
                }
                else
                {
                    floodFill(x, y);
                }
            }
            catch (System.IndexOutOfRangeException) { }
        }

        public override void Update(GameState gamestate)
        {
            // The click is passed to handle before the map is closed through driver.
            if (gamestate.Pressed(MouseButton.LEFT))
            {
                gamestate.handle(MouseButton.LEFT);
                driver.CloseMap();
            }
            base.Update();
        }

        public void EnterRoom(Point pos)
        {
            // pos uses the same (row, column) order as the door and crate grid points.
            floodFillOpen(pos.X, pos.Y);
        }

        public override void Draw(Screen2D screen)
        {
            // Semi-transparent blue backdrop behind the whole overlay.
            screen.FillRectangle(new Rectangle(0, 0, 1000, 500), new Color(0, 0, 255, 127));
            // Each cell block is drawn 2w+sw pixels wide: its outer sub-rows and sub-columns are w
            // and the middle ones sw, so wall lines come out thin. For 17 rows, w is 11, sw is 4
            // and a cell is 26 pixels.
            int w = 200 / map.Length;
            int sw = 75 / map.Length;
            int x;
            int y;

            int _y = 50;
            int yw;
            // Skips the unused outer ring of the grid.
            for (int c = 1; c < minimap.Length - 1; c++)
            {
                // (c-1)/3 is the map row; the row is centred, so 25 cells of 26 pixels start at x
                // 175.
                x = (1000 - map[(c - 1) / 3].Length * (2 * w + sw)) / 2;
                // c % 3 == 2 marks a block's middle row, which is drawn sw tall.
                yw = (c % 3 == 2) ? sw : w;

                for (int d = 1; d < minimap[c].Length - 1; d++)
                {
                    Color z;

                    // Here y holds the width of the current column, chosen the same way.
                    y = (d % 3 == 2) ? sw : w;

                    switch (minimap[c][d])
                    {
                        case -1: z = Color.Black; break;
                        case -2: z = Color.Red; break;
                        case -3: z = Color.Green; break;
                        case -4: z = Color.Maroon; break;
                        case 2: z = Color.Yellow; break;
                        case 1: z = Color.Blue; break;
                        default: z = Color.Gray; break;
                    }

                    screen.FillRectangle(new Rectangle(x, _y, y, yw), z);
                    x += y;
                }
                _y += yw;
            }

            // Multiplying by .05 undoes the 20 units per cell of world positions, and adding start
            // returns to map cells. At world origin this is cell (12, 15), drawn at (487, 440)
            // before the +5 inset.
            Vector2 pPosInMap = (driver.World3D.CameraPosition2D * .05f + start) * (2 * w + sw) + new Vector2((1000 - map[0].Length * (2 * w + sw)) / 2, 50);
            screen.FillRectangle(new Rectangle((int)pPosInMap.X + 5, (int)pPosInMap.Y + 5, 10, 10), Color.White);
            screen.DrawText("Click anywhere to close", new Vector2(500, 10), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);

            // Key on the right, using the same colours as the switch above.
            screen.FillRectangle(new Rectangle(830, 50, 150, 400), Color.MediumPurple);
            screen.DrawText("Key", new Vector2(905, 60), FontSize.LARGE, TextHorizontal.CENTERED, TextVertical.TOP, Color.White);

            screen.FillRectangle(new Rectangle(850, 120, 20, 20), Color.Black);
            screen.DrawText("Wall", new Vector2(900, 130), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            screen.FillRectangle(new Rectangle(850, 160, 20, 20), Color.Blue);
            screen.DrawText("Visited", new Vector2(900, 170), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            screen.FillRectangle(new Rectangle(850, 200, 20, 20), Color.Gray);
            screen.DrawText("Unvisited", new Vector2(900, 210), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            screen.FillRectangle(new Rectangle(850, 240, 20, 20), Color.Maroon);
            screen.DrawText("Entrance", new Vector2(900, 250), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            screen.FillRectangle(new Rectangle(850, 280, 20, 20), Color.Red);
            screen.DrawText("Locked", new Vector2(900, 290), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            screen.FillRectangle(new Rectangle(850, 320, 20, 20), Color.Green);
            screen.DrawText("Unlocked", new Vector2(900, 330), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            screen.FillRectangle(new Rectangle(850, 360, 20, 20), Color.Yellow);
            screen.DrawText("Part", new Vector2(900, 370), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            screen.FillRectangle(new Rectangle(850, 400, 20, 20), Color.White);
            screen.DrawText("You", new Vector2(900, 410), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);

            base.Draw(screen);
        }
    }
}
