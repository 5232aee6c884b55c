using System.Linq;
using Microsoft.Xna.Framework;
using oMaE.Widgets;

namespace oMaE.MiniGames
{
    /// <summary>
    /// Fraction puzzle: two roads, each a slider whose knob is a car. The first road is cut into
    /// b steps and the second into d; the cars must stand at a/b and c/d of the way.
    /// </summary>
    public class FractionalTraffic : MiniGame
    {
        private int a, b, c, d;
        private Slider<int> first, second;

        public FractionalTraffic(int a, int b, int c, int d)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
        }

        public override void Initialize()
        {
            children.Add(first = new Slider<int>(new Vector2(200, 150), new Vector2(600, 30), 0, Enumerable.Range(0, b + 1).ToArray()));
            children.Add(second = new Slider<int>(new Vector2(200, 300), new Vector2(600, 30), 0, Enumerable.Range(0, d + 1).ToArray()));
            base.Initialize();
        }

        public override bool Correct
        {
            get { return first.Selected == a && second.Selected == c; }
        }

        public override void Draw(Screen2D screen)
        {
            screen.DrawText(string.Format("Drive the first car {0}/{1} of the way along its road,", a, b), new Vector2(30, 50), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText(string.Format("and the second car {0}/{1} of the way along its road.", c, d), new Vector2(30, 70), TextHorizontal.LEFT, TextVertical.TOP, Color.White);
            screen.DrawText(string.Format("The first car is at {0}/{1}", first.Selected, b), new Vector2(500, 190), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            screen.DrawText(string.Format("The second car is at {0}/{1}", second.Selected, d), new Vector2(500, 340), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            base.Draw(screen);
        }
    }
}
