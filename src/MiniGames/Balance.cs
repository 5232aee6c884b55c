/*
 * A balance-scale puzzle: the layout chosen by the game index becomes Weight objects, some stacked
 * in a loose chain and some hung on numbered notches of either arm. Correct multiplies each
 * notch's distance by the Worth of everything hanging there, counts the left arm as negative, and
 * passes the total to Dir. Dir tilts the beam by moving every notch point, and each point drags
 * its attached weight along. Draw paints the beam from the same offset formula, so it lines up
 * with the notch points.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using oMaE.Widgets;

namespace oMaE.MiniGames {
    public class Balance : MiniGame {
        /// <summary>
        /// One layout per game index. Each Point's X goes to the Weight constructor as its last
        /// argument, and Y places the weight: 0 adds it to the loose chain, a negative Y hangs it
        /// on the left arm and a positive one on the right, at notch |Y|. For example, Point(3, 5)
        /// lands on the right arm's notch 5, at x = 500 + 50·5 = 750.
        /// </summary>
        static readonly Point[][] Start = {
            new Point[] { new Point(5, 0), new Point(3, 5) },
            new Point[] { new Point(5, 5), new Point(4, 0), new Point(1, 0) },
            new Point[] { new Point(5, 3), new Point(2, -1), new Point(3, 0), new Point(5, 0) },
            new Point[] { new Point(4, 3), new Point(3, -3), new Point(5, 0), new Point(2, 0) },
            new Point[] { new Point(6, 1), new Point(5, 0), new Point(4, 0), new Point(2, 0) },
            new Point[] { new Point(5, 4), new Point(3, 1), new Point(5, 0), new Point(1, 0) }
        };

        /// <summary>
        /// A notch point on the beam that holds at most one directly attached weight; further
        /// weights stack below that one through ConnectBottom.
        /// </summary>
        class Scale : IConnectable{
            Vector2 location;
            public Weight Connected;
            public Vector2 Location {
                get { return location; }
                set {
                    // Moving the point shifts the attached weight by the same offset, so weights
                    // ride along when Dir tilts the beam.
                    Vector2 old = value - location;
                    location = value;
                    if (Connected != null) Connected.Location += old;
                }
            }
            public Scale(Vector2 location) {
                this.location = location;
            }
            public void Connect(Weight w) {
                Connected = w;
                Connected.Location = Location;
            }
            public void Disconnect() {
                Connected = null;
            }
            public bool CanConnect(Vector2 loc) {
                return Connected == null && (loc - Location).Length() < 20;
            }
        }

        public List<IConnectable> connectors = new List<IConnectable>();
        Scale[][] weights = { new Scale[5], new Scale[5] };

        int dir;
        private int game = 0;
        public int Dir {
            get { return dir; }
            set {
                // Only the sign is kept, then all ten points are rebuilt from their rest x and the
                // tilt; with dir = 1, right notch 5 sits at y = 350 and left notch 5 at y = 250.
                dir = value == 0 ? 0 : value < 0 ? -1 : 1;
                for (int i = 0; i < 2; i++) for (int j = 0; j < 5; j++)
                        weights[i][j].Location = new Vector2(500+(i==0?-1:1)*50*(j+1), 300 + offset(i, j+1));
            }
        }

        public Balance(int game) {
            this.game = game;
        }

        int offset(int i, int j) { return dir * (i == 0 ? -1 : 1) * j * 10; }

        public override void Initialize() {
            for (int i = 0; i < 2; ++i) for (int j = 0; j < 5; ++j) {
                    weights[i][j] = new Scale(new Vector2(500+(i==0?-1:1)*50*(j+1),300));
                    connectors.Add(weights[i][j]);
                }

            // last tracks the end of the loose chain: the first loose weight starts at (100, 100)
            // and each later one is hung under the chain's current bottom.
            Weight last = null;
            for (int i = 0; i < Start[game].Length; ++i) {
                Weight w = new Weight(this, Start[game][i].Y == 0, 0,0,Start[game][i].X); ;
                connectors.Add(w);
                children.Add(w);

                if(Start[game][i].Y == 0) {
                    if (last == null) w.Location = new Vector2(100, 100);
                    else {
                        while (last.ConnectBottom != null) last = last.ConnectBottom;
                        w.ConnectTop = last;
                        last.Connect(w);
                    }
                    last = w;
                }
                else {
                    int a = Start[game][i].Y < 0 ? 0 : 1;
                    int b = Math.Abs(Start[game][i].Y) - 1;
                    if (weights[a][b].Connected == null) weights[a][b].Connect(w);
                    else {
                        Weight wtr = weights[a][b].Connected;
                        while (wtr.ConnectBottom != null) wtr = wtr.ConnectBottom;
                        wtr.Connect(w);
                    }
                }
            }

            // Reading Correct here also sets Dir, so it must come after the loops above, because
            // the first tilt needs every scale to exist.
            Completed = Correct;
            base.Initialize();
        }


        public override void LoadContent(ContentManager Content) {
            
            try { Speech = Content.Load<SoundEffect>("Audio/balanceInstructions").CreateInstance(); }
            catch (Exception) { Speech = null; }

            base.LoadContent(Content);

            base.LoadContent(Content);
        }

        public override bool Correct {
            get {
                // Torque sum: for example, a Worth-3 weight on right notch 5 adds 15, and a
                // Worth-5 weight on left notch 3 subtracts 15, leaving 0, which is the balanced
                // answer.
                int diff = 0;
                for (int i = 0; i < 5; ++i) {
                    Weight wtr = weights[0][i].Connected;
                    while (wtr != null) {
                        diff -= (i + 1) * wtr.Worth;
                        wtr = wtr.ConnectBottom;
                    }
                    wtr = weights[1][i].Connected;
                    while (wtr != null) {
                        diff += (i + 1) * wtr.Worth;
                        wtr = wtr.ConnectBottom;
                    }
                }
                Dir = diff;


                return (diff == 0);
            }
        }

        public override void Draw(Screen2D screen) {
            screen.DrawText("Balance the scale by placing the weights.", new Vector2(30, 50), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawLine(new Vector2(500,200),new Vector2(500,300),Color.White);
            // The beam runs through both notch-5 heights, so its ends meet the outermost points;
            // each number label sits 30 units above its notch.
            screen.DrawLine(new Vector2(250, 300 + offset(0,5)), new Vector2(750, 300 + offset(1,5)), Color.White);
            for (int i = 1; i <= 5; ++i) {
                screen.DrawText(i.ToString(), new Vector2(500 - (50 * i), 270 + offset(0, i)), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
                screen.DrawText(i.ToString(), new Vector2(500 + (50 * i), 270 + offset(1, i)), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            }
            base.Draw(screen);
        }
    }
}
