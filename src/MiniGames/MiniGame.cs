/*
 * Base for the 2D puzzles: it shows Check and Back buttons, plays Speech while visible and reports
 * the outcome to the driver.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

using oMaE.Widgets;

namespace oMaE.MiniGames
{
    public class MiniGame : GameObject, IButtonListener
    {
        /// <summary>
        /// These are static, so every instance adds the same two Button objects and registers
        /// itself on them.
        /// </summary>
        private static Button check = new Button(new Rectangle(800, 400, 75, 20), "Check");
        private static Button back = new Button(new Rectangle(800, 450, 75, 20), "Back");

        public SoundEffectInstance Speech;
        public override bool Visible
        {
            get { return base.Visible; }
            set {
                if(Speech != null){
                    if (value) Speech.Play();
                    else Speech.Stop();
                }
                base.Visible = value; }
        }
        public virtual Button Check { get { return check; } }
        public virtual Button Back { get { return back; } }
        public bool Completed = false;
        /// <summary>
        /// Subclasses override this to gate Check; by default any Check click completes the game.
        /// </summary>
        public virtual bool Correct { get { return true; } }
        public MiniGame() { }

        public override void Initialize()
        {
            children.Add(Check.addButtonListener(this));
            children.Add(Back.addButtonListener(this));
            base.Initialize();
        }

        public void ButtonLeftClicked(Button button)
        {
            // An instance that is not updating, such as a hidden one, ignores the click.
            if (!Updating) return;
            if (button == Back)
                driver.QuitMinigame(this);
            if (button == Check && Correct)
            {
                // This is set before CompleteMinigame so that a later Play2DGame on this game
                // closes it at once.
                Completed = true;
                driver.CompleteMinigame(this);
            }
        }
    }
}
