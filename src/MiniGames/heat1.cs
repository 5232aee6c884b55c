/*
 * A heat-diffusion toy on a 700 by 500 grid stored row by row, with cell (x, y) at index x + y·w.
 * The right-hand column starts as fixed sources at 255, and holding the left mouse button adds
 * more sources. Each Update, once the sketchpad is ready, runs one relaxation pass at the current
 * stride, and the stride sweeps up by doubling and then back down. Draw packs the heat values into
 * colours and hands the array to the sketchpad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.Widgets;


namespace oMaE.MiniGames {
    class heat1 : MiniGame{

        private basic_sketch sketchpad;
        
        private uint[] redField;
        private uint[] colorField;
        private bool[] on;
        private bool[] cond;
        private int condShft;
        private int h, w;
        private int gridScale;
        private bool increasingScale;
        /// <summary>
        /// Value held by every cell marked in on; the relaxation writes this instead of an average.
        /// </summary>
        private uint src = 255;
        /// <summary>
        /// Stays false until a Draw finds the sketchpad ready; until then Update ignores the mouse
        /// and doesn't step the field.
        /// </summary>
        private bool sketchy;

        public override void Initialize() {
            h = 500;
            w = 700;
            gridScale = 1;
            increasingScale = true;
            sketchpad = new basic_sketch(new Rectangle(0,0,w,h));
            children.Add(sketchpad);
            sketchy = false;
            initField();
            base.Initialize();
        }

        //GLOBAL BC/FIELD IMPLEMENTATION
        public void initField() {
            condShft = 2;
            redField = new uint[h*w];
            colorField = new uint[h * w];
            on = new bool[h * w];
            cond = new bool[h * w];
            for (int x = 0; x < h*w; x++) { 
                redField[x] = 0;
                colorField[x] = 0XFFFF0000;
                on[x] = false;
                cond[x] = false;
            }
            setBC();
        }

        public void setBC() {
            // Index i·w − 1 is the last cell of row i − 1, so rows 0 to h − 2 of the right column
            // become sources.
            for (int i = 1; i < h; i++) {
                on[i * w - 1] = true;
                cond[i * w - 1] = true;
                redField[i * w - 1] = 255;
            }

        }

        public override void Update() {
            if (!sketchy) {
                base.Update();
                return;
            }
            MouseState mouse = Mouse.GetState();
            if (mouse.LeftButton == ButtonState.Pressed) {
                // Marks a 6 by 6 block from offset −3 to +2 around the cursor, and out-of-range
                // cells wrap; for example, x = −2 becomes 698.
                for (int y = -3; y < 3; y++) {
                    for (int x = -3; x < 3; x++) {

                        int tX = mouse.X + x;
                        int tY = mouse.Y + y;
                        if (tX < 0) tX = w + tX % w;
                        if (tY < 0) tY = h + tY % h;
                        tX = tX % w;
                        tY = tY % h;
                        on[tX + tY*w] = true;

                    }
                }
            }
            updateField();
            base.Update();
        }

        public void updateField() {
            multigridStep(gridScale);
            // Stride runs 1, 2, 4 … 512, repeats 512 while turning around, halves back to 1,
            // repeats 1, then climbs again; at 256 and 512 the sweep loops don't run at all.
            if (gridScale < h && increasingScale) gridScale *= 2;
            else if (increasingScale) increasingScale = false;
            else if (gridScale > 1) gridScale /= 2;
            else increasingScale = true;
        }

        public void multigridStep(int n) {
            //even,even
            int ex = n;
            // The bounds keep ex ± n and ye ± n inside the grid, so cells nearer than n to an
            // edge, including the right-column sources at n = 1, are never rewritten.
            while (ex < w - n) {
                int ye = n;
                while (ye < h - n) {
                    // A cell that isn't a source takes the mean of the two neighbours n rows away;
                    // adding ex's parity rounds odd columns up and even ones down, so neighbours 3
                    // and 4 give 3 at ex = 10 and 4 at ex = 11.
                    redField[ex + ye*w] = 
                        (uint)(on[ex + ye*w] ? src :
                        ((redField[ex + (ye + n)*w] +
                        redField[ex + (ye - n)*w]) +
                        (ex & 1)) >> 1);
                    ye += n;
                }
                ex += n;
            }

            //even,odd
            ex = n;
            while (ex < w - n) {
                int ye = n;
                while (ye < h - n) {
                    redField[ex + ye * w] = 
                        (uint)(on[ex + ye * w] ? src : 
                        ((redField[ex + n + ye * w] + 
                        redField[ex - n + ye * w]) +
                        (ye & 1)) >> 1);
                    ye += n;
                }
                ex += n;
            }

            //odd, odd
            ex = w - 1 - n;
            // The second pair of sweeps runs from the far corner back toward the origin, so the
            // passes alternate direction.
            while (ex > n) {
                int ye = h - 1 - n;
                while (ye > n) {
                    redField[ex + ye * w] = 
                        (uint)(on[ex + ye*w] ? src : 
                        ((redField[ex + (ye + n)*w]
                        + redField[ex + (ye - n)*w]) +
                        (ex & 1)) >> 1);
                    ye -= n;
                }
                ex -= n;
            }

            //odd,even
            ex = w - 1 - n;
            while (ex > n) {
                int ye = h - 1 - n;
                while (ye > n) {
                    redField[ex + ye * w] = 
                        (uint)(on[ex + ye*w] ? src : 
                        ((redField[ex + n + ye * w] + 
                        redField[ex - n + ye * w]) +
                        (ye & 1)) >> 1);
                    ye -= n;
                }
                ex -= n;
            }
        }

        public override void Draw(Screen2D screen) {
            for (int x = 0; x < h * w; x++) {
                // The heat value goes in the low byte and 255 minus it in the third byte, under a
                // fixed 0xFF top byte: 0 gives 0xFFFF0000, 255 gives 0xFF0000FF, and 100 gives
                // 0xFF9B0064.
                redField[x] &= 0XFF;
                colorField[x] = 0XFFFF0000 + redField[x] - ((redField[x] << 16) & 0XFF0000);
            }
            if (sketchy) sketchpad.setAll(colorField);
            screen.DrawText("Click anywhere to add a heat", new Vector2(710, 100), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText("source. Hot spots are red", new Vector2(710, 120), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText("and cold spots are blue!", new Vector2(710, 140), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            base.Draw(screen);
            // Checked after base.Draw; from the next Update on, mouse input and the simulation are
            // live.
            if (!sketchy && sketchpad.ready()) sketchy = true;
        }
    }
}
