/*
 * Owns one Inventory and one Encyclophant screen, adds both as hidden children, and makes buttons
 * that ask the driver to display one of them when left-clicked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using oMaE.Screens;
using oMaE.Widgets;

namespace oMaE
{
    public enum SCREENS { INVENTORY, ENCYCLOPHANT }

    public class ScreenFactory : GameObject
    {
        private Inventory inventory = new Inventory();
        private Encyclophant encyclophant = new Encyclophant();

        public Inventory Inventory { get { return inventory; } }

        public override void Initialize()
        {
            inventory.Visible = false; children.Add(inventory);
            encyclophant.Visible = false; children.Add(encyclophant);

            base.Initialize();
        }

        public Button createScreenButton(Rectangle loc, string text, SCREENS screen)
        {
            // Any value other than INVENTORY selects the encyclophant, and every button for a
            // screen opens the same instance.
            return new ScreenButton(loc, text, screen == SCREENS.INVENTORY ? (GameObject)inventory : encyclophant);
        }

        private class ScreenButton : oMaE.Widgets.Button
        {
            private GameObject screen;

            public ScreenButton(Rectangle loc, string text, GameObject screen)
                : base(loc, text)
            {
                this.screen = screen;
            }

            protected override void handleLeftClick()
            {
                // The screen is displayed before the base click handling runs.
                driver.DisplayScreen(screen);
                base.handleLeftClick();
            }
        }
    }
}
