/*
 * Overworld overlay: screen buttons for Inventory and Encyclophant, Menu and Map buttons whose
 * clicks this class handles itself, and a grey bottom bar that shows Text.
 */
using Microsoft.Xna.Framework;
using oMaE.Widgets;


namespace oMaE.Overworld {
    public class OverworldUI : GameObject,IButtonListener {
        public string Text = "";
        Button menu = new Button(new Rectangle(800,0,200,50),"Menu");
        Button map = new Button(new Rectangle(0, 0, 200, 50), "Map");

        public override void Initialize() {
            children.Add(driver.Screens.createScreenButton(new Rectangle(0, 450, 200, 50), "Inventory", SCREENS.INVENTORY));
            children.Add(driver.Screens.createScreenButton(new Rectangle(800, 450, 200, 50), "Encyclophant", SCREENS.ENCYCLOPHANT));
            children.Add(menu.addButtonListener(this));
            children.Add(map.addButtonListener(this));
            // The map button starts hidden; MapVisible controls both the button and its brown
            // backdrop in Draw.
            MapVisible = false;
            base.Initialize();
        }

        public bool MapVisible {
            get { return map.Visible; }
            set { map.Visible = value; }
        }

        /// <summary>
        /// Compares button identity, so only the two buttons created here trigger actions.
        /// </summary>
        public void ButtonLeftClicked(Button button) {
            if (button == menu) driver.DisplayGameMenu();
            if (button == map) driver.DisplayMap();
        }

        //Overrides Draw
        public override void Draw(Screen2D screen) {
            // The grey strip spans y 430 to 500 across x 0 to 1000, behind the Inventory and
            // Encyclophant buttons at y 450.
            screen.FillRectangle(new Rectangle(0, 430, 1000, 70), new Color(50, 50, 50));
            screen.FillRectangle(new Rectangle(800, 0, 200, 50), Color.Brown);
            if (MapVisible) screen.FillRectangle(new Rectangle(0, 0, 200, 50), Color.Brown);
            //New Row of Text
            screen.DrawText(Text, new Vector2(500, 440), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            base.Draw(screen);
        }

    }
}
