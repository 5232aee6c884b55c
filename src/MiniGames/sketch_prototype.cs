/*
 * A prototype mini-game holding one 700 by 500 sketch widget at the origin; while the left mouse
 * button is held it sets a 10 by 10 block of pixels at the cursor, then asks the widget to update
 * every frame.
 */
using Microsoft.Xna.Framework;
using oMaE.Widgets;
using Microsoft.Xna.Framework.Input;

namespace oMaE.MiniGames {
	class sketch_prototype : MiniGame {

		etch_a_sketch sketchpad;

		public sketch_prototype() {
		}

		public override void Initialize() {
			sketchpad = new etch_a_sketch(new Rectangle(0, 0, 700, 500));
			children.Add(sketchpad);
			base.Initialize();
		}

		public override void Update() {
			MouseState ms = Mouse.GetState();
			// Reads the mouse directly rather than through GameState; setPixel takes the row (Y)
			// first and the column (X) second.
			if (ms.LeftButton == ButtonState.Pressed) {
				for (int i = 0; i < 10; i++) {
					for (int j = 0; j < 10; j++) sketchpad.setPixel(ms.Y+j, ms.X+i);
				}
			}
			sketchpad.updateSketch();

			base.Update();
		}

		public override void Draw(Screen2D screen) {
            screen.DrawText("This is a sketching game", new Vector2(710, 100), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText("built as a prototype for", new Vector2(710, 120), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText("field-based games. Click", new Vector2(710, 140), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText("anywhere to draw.", new Vector2(710, 160), TextHorizontal.LEFT, TextVertical.TOP, Color.White);		

			base.Draw(screen);
        }

	}		
}
