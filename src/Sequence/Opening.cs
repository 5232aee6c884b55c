/*
 * Plays the opening slideshow: a fixed series of images on a millisecond clock, with optional
 * narration. The images are built once into a static array shared by all instances and added as
 * children. Showing the object resets the clock and starts the narration, and hiding it stops the
 * narration. Space pauses and resumes both clock and narration. Enter ends the sequence, and
 * running past the last timing also ends it through the driver.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using oMaE.Widgets;
using Microsoft.Xna.Framework.Audio;


namespace oMaE.Sequence
{
    class Opening : GameObject
    {
        static SoundEffectInstance speech;

        /// <summary>
        /// Each entry is the time in ms at which image i gives way to the next. The sequence ends
        /// after 69000 ms.
        /// </summary>
        static long[] timings = new long[]{3500, 6500, 
            15000, 20000, 
            22000,
            24000, 33000,
            53000, 69000
                  };

        static Image2D[] sequence;

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                if (value)
                {
                    // A skipped sequence leaves its last image shown and may leave its clock paused.
                    foreach (Image2D image in sequence) image.Visible = false;
                    Active = true;
                    current = 0;
                    timing = 0;
                }
                if (speech != null)
                {
                    if (value)
                    {
                        speech.Play();
                    }
                    else
                    {
                        speech.Stop();
                    }
                }
                base.Visible = value;
            }
        }

        int current = 0;
        long timing = 0;

        public Opening() {
        }

        public override void Initialize()
        {
            if (sequence == null)
            {
                // There is one image per timing, loaded as SequenceImages/Opening0 upward.
                sequence = new Image2D[timings.Length];
                for (int i = 0; i < sequence.Length; ++i)
                {
                    sequence[i] = new Image2D("SequenceImages/Opening" + i, new Rectangle(0, 0, 1000, 500));
                    sequence[i].Visible = false;
                }
            }

            children.AddRange(sequence);
            Visible = false;
            Active = true;
            drawBeforeChildren = false;
            base.Initialize();
        }
        
        public override void LoadContent(ContentManager Content)
        {
            try
            {
                speech = Content.Load<SoundEffect>("Audio/openingScript2").CreateInstance();
            }
            catch (Exception)
            {
                // A failed load leaves speech null, and every later use checks for that.
                speech = null;
            }
            base.LoadContent(Content);
        }

        void endSequence()
        {
            // Setting Visible to false also stops the narration before the driver is told.
            Visible = false;
            driver.EndSequence();
        }

        public override void Update(GameState gameState)
        {
            if (gameState.Pressed(Keys.Enter))
            {
                gameState.handle(Keys.Enter);
                endSequence();
            }

            if (gameState.Pressed(Keys.Space))
            {
                Active = !Active;
                if (speech != null)
                {
                    if (!Active)
                        speech.Pause();
                    else
                        speech.Resume();
                }
                gameState.handle(Keys.Space);
            }

            if (Active)
            {
                // The current image is hidden first, so only the image chosen below stays visible.
                // Example: a timing of 7000 passes 3500 and 6500, so current becomes 2 and
                // Opening2 is shown.
                sequence[current].Visible = false;

                timing += gameState.EllapsedMilliseconds;

                while (current < timings.Length && timing > timings[current]) current++;

                if (current == timings.Length)
                {
                    endSequence();
                }
                else sequence[current].Visible = true;    
            }

            base.Update(gameState);
        }

        public override void Draw(Screen2D screen)
        {
            screen.DrawText("Press space to pause, enter to skip.", new Vector2(500, 480), TextHorizontal.CENTERED, TextVertical.TOP, Color.Black);
            base.Draw(screen);
        }
    }
}
