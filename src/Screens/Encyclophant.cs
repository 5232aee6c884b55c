/*
 * Shows a screen with two tab buttons that switch screens, a Back button that closes this screen
 * through the driver, and two lines of text.
 */
using oMaE.Widgets;
using Microsoft.Xna.Framework;

namespace oMaE.Screens
{
    public class Encyclophant : GameObject, IButtonListener
    {
        public override void Initialize()
        {
            children.Add(driver.Screens.createScreenButton(new Rectangle(0, 0, 200, 50), "Inventory", SCREENS.INVENTORY));
            children.Add(driver.Screens.createScreenButton(new Rectangle(200, 0, 200, 50), "Encyclophant", SCREENS.ENCYCLOPHANT));
            // The screen is its own listener, so Back clicks arrive in ButtonLeftClicked.
            children.Add(new Button(new Rectangle(800, 0, 200, 50), "Back").addButtonListener(this));
            base.Initialize();
        }

        public void ButtonLeftClicked(Button button)
        {
            driver.CloseScreen();
        }

        public override void Draw(Screen2D screen)
        {
            // Fills the same rectangle as the Encyclophant tab button, which marks it as the
            // current tab.
            screen.FillRectangle(new Rectangle(200, 0, 200, 50), Color.Bisque);
            screen.DrawText("An Encyclophant, all of an elephant's memory in one location!", new Vector2(500, 100), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            screen.DrawText("Because an elephant never forgets.", new Vector2(500, 120), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            base.Draw(screen);
        }
    }
}
