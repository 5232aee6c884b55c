/*
 * An in-game pause overlay whose three buttons call back into the driver to resume, go to the main
 * menu or exit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using oMaE.Widgets;

namespace oMaE.Screens
{
    public class GameMenu : GameObject, IButtonListener
    {
        public override void Initialize()
        {
            Visible = false;
            children.Add(new Button(new Rectangle(400, 175, 200, 50), "Back to Game").addButtonListener(this));
            children.Add(new Button(new Rectangle(400, 250, 200, 50), "Main Menu").addButtonListener(this));
            children.Add(new Button(new Rectangle(400, 325, 200, 50), "Quit Game").addButtonListener(this));

            base.Initialize();
        }

        public void ButtonLeftClicked(Button button)
        {
            // Buttons are told apart by their text, so these strings must match the labels given
            // in Initialize.
            if (button.Text == "Back to Game")
                driver.CloseGameMenu();
            if (button.Text == "Main Menu")
                driver.DisplayMainMenu();
            if (button.Text == "Quit Game")
                driver.Exit();
        }

        public override void Draw(Screen2D screen)
        {
            // This half-transparent fill covers the whole 1000 by 500 screen and is drawn before
            // the buttons.
            screen.FillRectangle(new Rectangle(0, 0, 1000, 500), new Color(0, 0, 255, 127));
            base.Draw(screen);
        }
    }
}
