/*
 * A heat-diffusion toy on a 700 by 500 row-major grid: the right-hand column holds fixed sources
 * at 255, and the left mouse button paints more. After the sketchpad reports ready, every Update
 * performs one relaxation pass at a stride that doubles up to 512 and halves back to 1. Draw packs
 * each heat value into a colour word and gives the array to the sketchpad.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.Widgets;


namespace oMaE.MiniGames {
    class heat2 : MiniGame{

        private basic_sketch sketchpad;
        
        private uint[] redField;
        private uint[] colorField;
        private bool[] on;
        private int h, w;
        private int gridScale;
        private bool increasingScale;
        /// <summary>
        /// Heat value pinned on every cell flagged in on.
        /// </summary>
        private uint src = 255;
        /// <summary>
        /// Until a Draw sees the sketchpad ready, Update skips mouse input and relaxation.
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

        public void initField() {
            redField = new uint[h*w];
            colorField = new uint[h * w];
            on = new bool[h * w];
            for (int x = 0; x < h*w; x++) { 
                redField[x] = 0;
                colorField[x] = 0XFFFF0000;
                on[x] = false;
            }
            setBC();
        }

        public void setBC() {
            // i·w − 1 is the rightmost cell of row i − 1, so rows 0 through h − 2 of that column
            // become sources.
            for (int i = 1; i < h; i++) {
                on[i * w - 1] = true;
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
                // Offsets −3 to +2 mark a 6 by 6 block around the cursor, wrapping off-grid cells;
                // for example, y = −1 becomes 499.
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
            // The stride sequence is 1, 2 … 512, 512 again, 256 … 1, 1 again, and so on; passes at
            // 256 and 512 change nothing because their loop bounds are never met.
            if (gridScale < h && increasingScale) gridScale *= 2;
            else if (increasingScale) increasingScale = false;
            else if (gridScale > 1) gridScale /= 2;
            else increasingScale = true;
        }

        public void multigridStep(int n) {
            //even,even
            int ex = n;
            // Strides are limited so that every neighbour index stays in the grid; cells closer
            // than n to an edge keep their value.
            while (ex < w - n) {
                int ye = n;
                while (ye < h - n) {
                    // Non-source cells become the average of the vertical neighbours n away;
                    // adding ex & 1 before the shift rounds up on odd columns only, so 8 and 11
                    // give 9 at ex = 4 and 10 at ex = 5.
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
            // These two sweeps go from the far corner back toward the origin, reversing the order
            // of the first two.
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
                // Low byte carries the heat and the third byte 255 minus it under a 0xFF top byte;
                // for example, 200 packs to 0xFF3700C8.
                redField[x] &= 0XFF;
                colorField[x] = 0XFFFF0000 + redField[x] - ((redField[x] << 16) & 0XFF0000);
            }
            if (sketchy) sketchpad.setAll(colorField);
            screen.DrawText("Click anywhere to add a heat", new Vector2(710, 100), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText("source. Hot spots are red", new Vector2(710, 120), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText("and cold spots are blue!", new Vector2(710, 140), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            base.Draw(screen);
            // Only tested after base.Draw, so simulation starts with the following Update.
            if (!sketchy && sketchpad.ready()) sketchy = true;
        }
    }
}
