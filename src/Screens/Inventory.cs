/*
 * Inventory screen with tab buttons, a Back button and five car-part images. The images start
 * hidden and FindPart reveals them one at a time; once all are shown, the screen draws a
 * congratulation line.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

using oMaE.Widgets;

namespace oMaE.Screens
{
    public class Inventory : GameObject, IButtonListener
    {
        int count = 0;
        Image2D[] Car = new Image2D[5];

        public override void Initialize()
        {
            // driver is already set here, because InitializeAll assigns it before calling
            // Initialize.
            children.Add(driver.Screens.createScreenButton(new Rectangle(0, 0, 200, 50), "Inventory", SCREENS.INVENTORY));
            children.Add(driver.Screens.createScreenButton(new Rectangle(200, 0, 200, 50), "Encyclophant", SCREENS.ENCYCLOPHANT)); 
            children.Add(new Button(new Rectangle(800, 0, 200, 50), "Back").addButtonListener(this));

            Car[0] = new Image2D("Sprites/Car/seat", new Rectangle(441, 227, 156, 207));
            Car[1] = new Image2D("Sprites/Car/cockpit", new Rectangle(312, 207, 321, 233));
            Car[2] = new Image2D("Sprites/Car/door", new Rectangle(305, 213, 327, 207));
            Car[3] = new Image2D("Sprites/Car/chassis", new Rectangle(25, 200, 961, 251));
            Car[4] = new Image2D("Sprites/Car/wheels", new Rectangle(115, 330, 756, 148));
            foreach (Image2D segment in Car) segment.Visible = false;
            children.AddRange(Car);

            base.Initialize();
        }

        /// <summary>
        /// Reveals Car[count] and advances the count; the fifth call shows Car[4], leaves count at
        /// 5 and returns true.
        /// </summary>
        public bool FindPart()
        {
            Car[count++].Visible = true;
            return count == Car.Length;
        }

        public void ButtonLeftClicked(Button button)
        {
            // This object registers itself only on the Back button, so any click it receives
            // closes the screen.
            driver.CloseScreen();
        }

        public override void Draw(Screen2D screen)
        {
            // This fill is drawn before the children, so the Inventory tab button is painted over
            // it.
            screen.FillRectangle(new Rectangle(0, 0, 200, 50), Color.Bisque);
            if (count == Car.Length)
                screen.DrawText("Good Job!", new Vector2(500, 470), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            base.Draw(screen);
        }
    }
}
