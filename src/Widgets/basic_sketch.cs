/*
 * A rectangle drawn from a texture whose pixels setAll replaces wholesale. The texture is created
 * lazily on the first Draw, because the graphics device is reached through the Screen2D.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace oMaE.Widgets
{
    class basic_sketch : GameObject
    {
        private Texture2D sketchboard;
        private Rectangle Location;
        public basic_sketch(Rectangle Location)
        {
            this.sketchboard = null;
            this.Location = Location;
        }

        public bool ready()
        {
            return sketchboard != null;
        }

        public void setAll(uint[] values)
        {
            if (sketchboard == null) return;
            // SetData replaces every texel, so values must hold Width * Height entries; wind1
            // passes 700 * 500.
            sketchboard.SetData(values);
        }

        public override void Draw(Screen2D screen)
        {
            if (sketchboard == null)
            {
                sketchboard = new Texture2D(screen.spriteBatch.GraphicsDevice, Location.Width, Location.Height);
            }
            screen.Draw(sketchboard, Location, Color.White);
            base.Draw(screen);
        }
    }
}
