/*
 * A clickable outlined rectangle with centred text. When the left mouse button is pressed inside
 * it, it notifies its listeners in the order they were added.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace oMaE.Widgets
{
    public interface IButtonListener
    {
        void ButtonLeftClicked(Button button);

    }

    public class Button : GameObject
    {
        private Rectangle location;

        private string text;
        public string Text { get { return text; } }

        private List<IButtonListener> listeners = new List<IButtonListener>();

        public Button(Rectangle location, string text)
        {
            this.location = location;
            this.text = text;
        }

        /// <summary>
        /// Returns the button itself, so creating a button and registering a listener chain into
        /// one expression.
        /// </summary>
        public Button addButtonListener(IButtonListener listener)
        {
            listeners.Add(listener);
            return this;
        }

        public override void Draw(Screen2D screen)
        {
            var size = screen.Measure(text, FontSize.NORMAL);
            
                screen.DrawRectangle(
                    new Vector2(location.Left, location.Top),
                    new Vector2(location.Right, location.Bottom),
                    Color.White);

            screen.DrawText(text, new Vector2(location.Center.X, location.Center.Y), TextHorizontal.CENTERED, TextVertical.CENTERED, Color.White);
            base.Draw(screen);
        }

        /// <summary>
        /// Virtual, so a subclass can change what a click does. By default every listener receives
        /// this button.
        /// </summary>
        protected virtual void handleLeftClick()
        {
            foreach (var listener in listeners)
                listener.ButtonLeftClicked(this);
        }

        public override void Update(GameState gameState)
        {
            // The mouse point is tested against the same rectangle that Draw outlines.
            if (gameState.Pressed(MouseButton.LEFT) && location.Contains(gameState.MousePoint))
            {
                gameState.handle(MouseButton.LEFT);
                handleLeftClick();
            }
            base.Update(gameState);
        }
    }
}
