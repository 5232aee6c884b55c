/*
 * An image widget that loads a texture from a content path and draws it stretched to its
 * rectangle. Locate and Translate return new copies through the private copy constructor, and each
 * copy holds the same texture reference. Copies made after LoadContent draw without loading again;
 * copies made before it need their own LoadContent.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace oMaE.Widgets
{
    public class Image2D : GameObject
    {
        private string path;
        private Texture2D texture;
        private Rectangle location;

        public Rectangle Location { get { return location; } }

        private Image2D(Image2D copy) {
            this.path = copy.path;
            this.texture = copy.texture;
            this.location = copy.location;
        }

        public Image2D(string path, Rectangle location)
        {
            this.path = path;
            this.location = location;
        }

        public Image2D Locate(Rectangle location)
        {
            Image2D ret = new Image2D(this);
            ret.location = location;
            return ret;
        }

        public Image2D Translate(Vector2 move)
        {
            Image2D ret = new Image2D(this);
            // The cast truncates toward zero, so a move of (2.7, -2.7) shifts by 2 and -2.
            ret.location = new Rectangle(location.X + (int)move.X, location.Y + (int)move.Y, location.Width, location.Height);
            return ret;
        }

        public override void LoadContent(ContentManager Content) { texture = Content.Load<Texture2D>(path); }

        public override void Draw(Screen2D screen)
        {
            screen.Draw(texture, location);
            base.Draw(screen);
        }
    }
}
