/*
 * Simulates heat spreading over a 700 by 500 grid and paints it onto an etch_a_sketch child. Until
 * the sketchpad reports ready during a Draw, Update neither paints nor steps the field. After
 * that, holding the left mouse button marks source cells, each Update advances the field one step,
 * and each Draw turns values into colours and pushes them to the sketchpad. The on, fieldVals and
 * fieldColors arrays are row-major buffers indexed x + y * w.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.Widgets;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace oMaE.MiniGames
{
    internal class field_prototype : oMaE.MiniGames.MiniGame
    {
        private etch_a_sketch sketchpad;
        private double[] fieldVals;
        private uint[] fieldColors;
        private double src = 1;
        private bool[] on;
        private int h, w;
        private bool sketchy;

        public override void Initialize()
        {
            sketchpad = new etch_a_sketch(new Rectangle(0, 0, 700, 500));
            children.Add(sketchpad);
            // h and w must be set before initField, which sizes every buffer from h * w.
            h = 500;
            w = 700;
            sketchy = false;
            initField();
            base.Initialize();
        }

        public override void Update()
        {
            if (!sketchy)
            {
                base.Update();
                return;
            }
            MouseState currentState = Mouse.GetState();
            if (currentState.LeftButton == ButtonState.Pressed)
            {
                // Paints a 6x6 block, from offset -3 to 2, around the cursor and marks those cells
                // as sources. Cells past an edge wrap to the far side, as setPixel does.
                for (int j = -3; j < 3; j++)
                {
                    for (int i = -3; i < 3; i++)
                    {
                        sketchpad.setPixel(currentState.Y + i, currentState.X + j);
                        int x = ((currentState.X + i) % w + w) % w, y = ((currentState.Y + j) % h + h) % h;
                        on[x + y * sketchpad.getW()] = true;
                    }
                }
            }
            // This is one explicit step with dt = .01. Sources still add the full src per call,
            // not src scaled by dt.
            updateField(.01);
            base.Update();
        }

        public void initField()
        {
            fieldVals = new double[h * w];
            fieldColors = new uint[h * w];
            on = new bool[h * w];
            for (int i = 0; i < h * w; i++)
            {
                fieldVals[i] = 0;
                on[i] = false;
            }
        }

        /// <summary>
        /// Packs a 32-bit colour with top byte 255, then balance, 0, and 255-balance; value = max/2
        /// gives balance 128, and values past max give 255.
        /// </summary>
        public uint heatColor(double value, double max)
        {
            value /= max;
            uint result_Col = 255;
            uint balance = System.Math.Min(255u, (uint)(value * 256.0));
            result_Col = (result_Col << 8) + balance;
            result_Col <<= 8;
            result_Col = (result_Col << 8) + (255 - balance);
            return result_Col;
        }

        public void setBC()
        {

        }

        public void updateField(double dt)
        {
            // Writes go to a fresh zeroed array, so each cell reads only last step's values and
            // loop order does not matter. Border cells are never written, so they stay 0 every
            // step.
            double[] newVals = new double[w * h];
            for (int i = 1; i < w - 1; i++)
            {
                for (int j = 1; j < h - 1; j++)
                {
                    newVals[i + j * w] = fieldVals[i + j * w];
                    // This line and the next add dt times the five-point Laplacian. Example: a
                    // cell at 0 with four neighbours at 1 becomes 0 + .01*(1+1) + .01*(1+1-0) =
                    // .04.
                    newVals[i + j * w] += dt * (fieldVals[i + (j + 1) * w] + fieldVals[i + (j - 1) * w]);
                    newVals[i + j * w] += dt * (fieldVals[(i + 1) + j * w] + fieldVals[(i - 1) + j * w] - 4 * fieldVals[i + j * w]);
                    // Sources marked on border cells never reach this line, so they add nothing.
                    newVals[i + j * w] += (on[i + j * w] ? src : 0);
                }
            }
            fieldVals = newVals;
        }

        public override void Draw()
        {
            for (int i = 1; i < w - 1; i++)
            {
                // Values of 10 or more show as full balance 255. Border entries of fieldColors are
                // never set here.
                for (int j = 1; j < h - 1; j++) fieldColors[i + j * w] = heatColor(fieldVals[i + j * w], 10);
            }
            if (sketchy) sketchpad.setAll(fieldColors);
            sketchpad.updateSketch();
            base.Draw();
            if (!sketchy && sketchpad.ready()) sketchy = true;
        }
    }
}
