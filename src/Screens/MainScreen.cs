/*
 * Builds the start screen's two buttons and registers itself as their listener, so their clicks
 * come back to ButtonLeftClicked. It also loads a speech sound into a public static field.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using oMaE.Widgets;

namespace oMaE.Screens
{
    /// <summary>
    /// The screen shown at startup: Play starts the opening and Quit ends the game.
    /// </summary>
    public class MainScreen : GameObject, IButtonListener
    {
        /// <summary>
        /// Static, so it lives beyond this instance. It is null when loading failed, so code that
        /// uses it has to check for null first.
        /// </summary>
        public static SoundEffectInstance speech;

        public override void Initialize()
        {
            children.Add(new Button(new Rectangle(400, 175, 200, 50), "Play").addButtonListener(this));
            children.Add(new Button(new Rectangle(400, 250, 200, 50), "Quit").addButtonListener(this));

            base.Initialize();
        }

        public override void LoadContent(ContentManager Content)
        {
            try
            {
                // Without the file the main screen stays silent.
                speech = Content.Load<SoundEffect>("Audio/mainScreen").CreateInstance();
            }
            catch (Exception)
            {
                speech = null;
            }
            base.LoadContent(Content);
        }

        public void ButtonLeftClicked(Button button)
        {
            // Buttons are told apart by their label text, so a label changed in Initialize must be
            // changed here too.
            if (button.Text == "Play")
                driver.PlayGame(this);
            if (button.Text == "Quit")
                driver.Exit();
        }
    }
}
