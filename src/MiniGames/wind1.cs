/*
 * Keeps a 700 by 500 grid of cells that are marked by dragging with the left mouse button, relaxes
 * a value field toward those marks, and paints the marks into a texture. Marked cells are pinned
 * to src, while every other cell is replaced by the average of two neighbours at strides that
 * first grow and then shrink. All arrays are flat and row-major, so cell (x, y) sits at x + y * w.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.Widgets;

namespace oMaE.MiniGames
{
    class wind1 : MiniGame
    {
        uint SMOKE = 0xFF8F8F8F;
        double src = 0;
        basic_sketch sketchpad;
        double[] vFieldx;
        double[] vFieldy;
        uint[] colorField;
        uint[] smokeField;
        bool[] on;
        int h;
        int w;
        bool sketchy;
        public override void Initialize()
        {
            h = 500;
            w = 700;
            sketchpad = new basic_sketch(new Rectangle(0,0,w,h));
            children.Add(sketchpad);
            sketchy = false;
            initField();
            base.Initialize();
        }
        public void initField()
        {
            vFieldx = new double[h*w];
            vFieldy = new double[h * w];
            colorField = new uint[h * w];
            smokeField = new uint[h * w];
            on = new bool[h*w];
            for (int i = 0; i < h*w; i++)
            {
                vFieldx[i] = 1; vFieldy[i] = 0;
                colorField[i] = 0xFF000000;
                smokeField[i] = 0;
                on[i] = false;
            }
        }

        public override void Update()
        {
            // Nothing runs until the sketch texture exists, which Draw records in sketchy.
            if (!sketchy) { base.Update(); return; }
            MouseState mouseState = Mouse.GetState();
            if (mouseState.LeftButton == ButtonState.Pressed)
            {
                // Marks a 6 by 6 square around the pointer, with offsets -3 to 2.
                for (int y = -3; y < 3; y++)
                {
                    for (int x = -3; x < 3; x++)
                    {
                        int X=(mouseState.X + x), Y=(mouseState.Y + y);
                        // C# % keeps the sign, so X = -2 becomes 700 + -2 = 698; overflow on the
                        // positive side wraps through X %= w, so 750 becomes 50.
                        if (X < 0)
                            X = w + X % w;
                        if (Y < 0)
                            Y = h + Y % h;
                        X %= w;
                        Y %= h;
                        on[X+Y*w] = true;
                    }
                }
            }
            updateField();
            base.Update();
        }
        /// <summary>
        /// Strides run 1, 2, 4 up to 256, then 512 down to 1; at 512 no cell lies inside the
        /// margin, because 512 &gt;= 700 - 512.
        /// </summary>
        public void updateField()
        {
            int n = 1;
            while (n < h)
            {
                multigrid(n);
                n *= 2;
            }
            while (n >= 1)
            {
                multigrid(n);
                n /= 2;
            }
        }

        /// <summary>
        /// Makes four passes at stride n over the interior, leaving an n-cell margin: vertical then
        /// horizontal averaging forward, then both again backward. Each pass reads values that the
        /// same pass has already written.
        /// </summary>
        public void multigrid(int n)
        {
            int x = n;
            int y;
            while (x < w - n)
            {
                y = n;
                while (y < h - n)
                {
                    vFieldx[x + y * w] = on[x + y * w] ? src : 
                        (vFieldx[x + (y + n) * w] + vFieldx[x + (y - n) * w]) / 2d;
                    y += n;
                }
                x += n;
            }
            x = n;
            while (x < w - n)
            {
                y = n;
                while (y < h - n)
                {
                    vFieldx[x + y * w] = on[x + y * w] ? src :
                        (vFieldx[x + n + y * w] + vFieldx[x - n + y * w]) / 2d;
                    y += n;
                }
                x += n;
            }
            x = w - n - 1;
            while (x > n)
            {
                y = h - n - 1;
                while (y > n)
                {
                    vFieldx[x + y * w] = on[x + y * w] ? src :
                        (vFieldx[x + (y + n) * w] + vFieldx[x + (y - n) * w]) / 2d;
                    y -= n;
                }
                x -= n;
            }
            x = w - n - 1;
            while (x > n)
            {
                y = h - n - 1;
                while (y > n)
                {
                    vFieldx[x + y * w] = on[x + y * w] ? src :
                        (vFieldx[x + n + y * w] + vFieldx[x - n + y * w]) / 2d;
                    y -= n;
                }
                x -= n;
            }
        }
        public void propagate()
        {

        }
        public override void Draw()
        {
            for (int i = 0; i < h * w; i++)
            {
                colorField[i] = on[i] ? 0xFF0000FFu : 0xFF000000u;
            }
            if (sketchy)
                sketchpad.setAll(colorField);
            base.Draw();
            // The sketchpad child creates its texture when it draws after this method, so sketchy
            // turns true on the second frame and setAll first runs on the third.
            if (!sketchy && sketchpad.ready()) sketchy = true;
        }
    }
}
