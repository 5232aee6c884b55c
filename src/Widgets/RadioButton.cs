/*
 * A toggle button drawn as one of two images with a text label beside it, which reports each click
 * to its RadioGroup. Update toggles Active on a fresh left press inside a padded hit box, sets
 * Updated and calls the group, which may then Clear the previously active button. The button's
 * image visibility is then synced to Active.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace oMaE.Widgets
{
    public enum TextLocation { LEFT, RIGHT }

    public class RadioButton : GameObject
    {
        public static readonly Vector2 DefaultSize = new Vector2(10, 10);
        public static Image2D DefaultUnclickedImg = new Image2D("Interface/RadioButton_Unclicked", new Rectangle(0, 0, 10, 10));
        public static Image2D DefaultClickedImg = new Image2D("Interface/RadioButton_Clicked", new Rectangle(0, 0, 10, 10));

        private RadioGroup Parent;
        private string text;
        protected Image2D UnclickedImg;
        protected Image2D ClickedImg;
        private TextLocation textLocation;

        public string Text { get { return text; } }

        public Vector2 Center
        {
            get { return new Vector2(Location.Center.X, Location.Center.Y); }
        }

        public Rectangle Location
        {
            // Location comes from whichever image Picture returns, so it changes with state when
            // the two image sizes differ.
            get { return Picture.Location; }
        }

        public Rectangle HitBox
        {
            // Pads the image by 10 on every side. Example: a 10x10 image at (50,50) gives
            // (40,40,30,30).
            get { return new Rectangle(Location.X - 10, Location.Y - 10, Location.Width + 20, Location.Height + 20); }
        }

        public Image2D Picture
        {
            get { return Active ? ClickedImg : UnclickedImg; }
        }

        public RadioButton(Vector2 Location, string text, TextLocation textLocation, RadioGroup Parent,
            Image2D UnclickedImg = null, Vector2? UnclickedDim = null, Image2D ClickedImg = null, Vector2? ClickedDim = null)
        {
            Vector2 unclickedSize = UnclickedDim ?? DefaultSize;
            Vector2 clickedSize = ClickedDim ?? DefaultSize;
            Rectangle unclickedBounds = new Rectangle((int)Location.X, (int)Location.Y, (int)unclickedSize.X, (int)unclickedSize.Y);
            Rectangle clickedBounds = new Rectangle((int)Location.X, (int)Location.Y, (int)clickedSize.X, (int)clickedSize.Y);
            this.textLocation = textLocation;
            this.text = text;
            this.Parent = Parent;
            // Both images share the same corner. Images and sizes that are left out fall back to
            // the static defaults.
            children.Add(this.UnclickedImg = (UnclickedImg ?? DefaultUnclickedImg).Locate(unclickedBounds));
            children.Add(this.ClickedImg = (ClickedImg ?? DefaultClickedImg).Locate(clickedBounds));
        }

        public void Clear()
        {
            // Updated is set only if this button was on, so clearing an inactive button reports no
            // change.
            Updated |= Active;
            Active = false;
        }

        public override void Update(GameState gamestate)
        {
            // Pressed now and released last frame marks a new click, so holding the button does
            // not toggle it every frame.
            if (gamestate.CurrentMouseState.LeftButton == ButtonState.Pressed &&
                gamestate.LastMouseState.LeftButton == ButtonState.Released &&
                HitBox.Contains(gamestate.CurrentMouseState.X, gamestate.CurrentMouseState.Y))
            {
                Active = !Active;
                Updated = true;
                // Parent must be set, since every click calls back into the group.
                Parent.UpdateComponent(this);
            }
            else Updated = false;
            ClickedImg.Visible = Active;
            UnclickedImg.Visible = !Active;
            base.Update(gamestate);
        }

        public override void Draw(Screen2D screen)
        {
            // The label sits 5 pixels outside the image: right-aligned on the left side, or
            // left-aligned on the right.
            if (textLocation == TextLocation.LEFT)
                screen.DrawText(text, new Vector2(Location.Left - 5, Location.Center.Y), TextHorizontal.RIGHT, TextVertical.CENTERED, Color.White);
            else
                screen.DrawText(text, new Vector2(Location.Right + 5, Location.Center.Y), TextHorizontal.LEFT, TextVertical.CENTERED, Color.White);
            base.Draw(screen);
        }
    }
}
