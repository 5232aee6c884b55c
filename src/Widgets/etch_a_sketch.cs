/*
 * A drawable pixel canvas whose texture and uint buffer are created only on the first Draw, where
 * a graphics device is available. Until then, ready() is false, the size getters return 0, and
 * clear and setPixel do nothing. setPixel and setAll change only the buffer; updateSketch copies
 * it to the texture, which Draw shows inside Location.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace oMaE.Widgets {
    class etch_a_sketch : GameObject {
        private Texture2D sketchboard;
        private uint[] sketchData;
        private Rectangle Location;

        public etch_a_sketch(Rectangle Location) {
            sketchboard = null;
            this.Location = Location;
       }

        //if you want to use the default size, only use this constructor.
        public etch_a_sketch() {
            sketchboard = null;
            Location = new Rectangle(0,0,1000,500);
        }

        public bool ready() {
            return sketchboard != null;
        }

        public int getH() {
            if (sketchboard == null) return 0;
            return sketchboard.Height;
        }

        public int getW() {
            if (sketchboard == null) return 0;
            return sketchboard.Width;
        }

        public int getSize() {
            if (sketchboard == null) return 0;
            return sketchboard.Height * sketchboard.Width;
        }

        public void clear() {
            if (sketchboard == null) return;
            for (int x = 0; x < sketchData.Length; x++) { sketchData[x] = 0xFFFFFFFF; }
            sketchboard.SetData<uint>(sketchData);
        }

        public void setPixel(int r, int c) { setPixel(r, c, 0XFF000000); }

        /// <summary>
        /// r is the row and c the column; negative and too-large values wrap, so c = −1 on a
        /// 1000-wide board lands at 999.
        /// </summary>
        public void setPixel(int r, int c, uint color) {
            if (sketchboard == null) return;
            if (c < 0) c = sketchboard.Width + c % sketchboard.Width;
            if (r < 0) r = sketchboard.Height + r % sketchboard.Height;
            sketchData[c % sketchboard.Width + r % sketchboard.Height * sketchboard.Width] = color;
        }

        public void setAll(uint[] values) {
            // Keeps the caller's array itself rather than a copy, so the caller's later edits show
            // up at the next updateSketch.
            sketchData = values;
        }

        public void updateSketch() {
            if (sketchboard != null) sketchboard.SetData<uint>(sketchData);
        }

        public override void Draw(Screen2D screen) {
            if (sketchboard == null) {
                sketchboard = new Texture2D(screen.spriteBatch.GraphicsDevice, Location.Width, Location.Height);
                sketchData = new uint[sketchboard.Width * sketchboard.Height];
                // A new board starts filled with 0xFFFFFFFF.
                clear();
            }

            screen.Draw(sketchboard, Location, Color.White);
            base.Draw(screen);
        }
    }
}
