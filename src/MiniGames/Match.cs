/*
 * A matching mini-game in which the player draws lines between energy-form radio buttons in two
 * columns and three device images, each image carrying a start energy and a resulting energy.
 * Initialize builds fourteen energy buttons and picks three of five devices by seed. Update turns
 * each completed selection in both radio groups into a line or removes a pending one. Correct
 * grades pending lines once all six exist, and Draw colours lines by state and flashes the counter
 * after a failed check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using oMaE.Widgets;

namespace oMaE.MiniGames
{
    public class Match : MiniGame
    {
        #region private classes
        /// <summary>
        /// NONE is a removed or never-made line and is not drawn; NEW is pending grading; CORRECT
        /// and WRONG are set by Correct and can no longer be toggled off in Update.
        /// </summary>
        enum LINE_TYPE { NONE, NEW, WRONG, CORRECT }
        /// <summary>
        /// Key for pairs: struct value equality compares both buttons, so choosing the same two
        /// buttons again finds the existing entry.
        /// </summary>
        struct RadioPair
        {
            public RadioButton First;
            public RadioButton Second;

            public RadioPair(RadioButton first, RadioButton second)
            {
                First = first;
                Second = second;
            }
        }
        #endregion

        #region private variables
        private int seed;
        private RadioGroup radioGroup, matchGroup;
        /// <summary>
        /// Map each image's left and right match buttons back to the image, so a line's endpoint
        /// tells which device and which side it belongs to.
        /// </summary>
        private Dictionary<RadioButton, MatchImage> inputs = new Dictionary<RadioButton, MatchImage>(), outputs = new Dictionary<RadioButton, MatchImage>();

        /// <summary>
        /// Six lines are needed: three images, each linked once to its start energy and once to its
        /// resulting energy.
        /// </summary>
        private int totalLines = 6, validLines = 0;
        /// <summary>
        /// Starts above the 2000 cap, so the first Update clamps it and the counter shows steady
        /// Maroon until a failed check resets it to zero.
        /// </summary>
        private long timer = 6000;

        int[] offset = { 22, 17, 0, 25, 38 };

        string[] energies = { "Kinetic Energy", "Electric Energy", "Chemical Energy", "Sound Energy", "Light Energy", "Thermal Energy", "Wind Energy" };

        private Dictionary<RadioPair, LINE_TYPE> pairs = new Dictionary<RadioPair, LINE_TYPE>();
        #endregion

        #region constructor
        public Match(int seed = 0)
        {
            this.seed = seed;
        }
        #endregion

        public override void Initialize()
        {
            radioGroup = new RadioGroup(); children.Add(radioGroup);
            // Column 0 at x 170 with text on the left holds start energies; column 1 at x 470 with
            // text on the right holds resulting energies; rows are 40 apart from y 120.
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < energies.Length; j++)
                    radioGroup.addRadioButton(new Vector2(i == 0 ? 170 : 470, 40 * j + 120), energies[j], i == 0 ? TextLocation.LEFT : TextLocation.RIGHT);
            matchGroup = new RadioGroup(); children.Add(matchGroup);

            LinkedList<string[]> matches = new LinkedList<string[]>();
            matches.AddLast(new[] { "Sprites/drum", "Kinetic Energy", "Sound Energy" });
            matches.AddLast(new[] { "Sprites/microphone", "Sound Energy", "Electric Energy" });
            matches.AddLast(new[] { "Sprites/speaker", "Electric Energy", "Sound Energy" });
            matches.AddLast(new[] { "Sprites/lightbulb", "Electric Energy", "Light Energy" });
            matches.AddLast(new[] { "Sprites/windmill", "Wind Energy", "Electric Energy" });

            for (int i = 0; i < 3; i++)
            {
                // Picks by seed modulo the shrinking count, without repeats. Example with seed 7:
                // 7 % 5 = 2 takes the speaker, 7 % 4 = 3 takes the windmill, then 7 % 3 = 1 takes
                // the microphone. Seed 0 takes drum, microphone and speaker.
                int index = seed % matches.Count;
                string[] match = matches.ElementAt(index);
                matches.Remove(match);

                // Narrower sprites lose width while x moves right by half the cut, keeping every
                // image centred on x 320; offset 50 gives x 295 and width 50.
                int offset = (match[0] == "Sprites/microphone" || match[0] == "Sprites/windmill") ? 50 : match[0] == "Sprites/lightbulb" ? 32 : 0;
                MatchImage m = new MatchImage(matchGroup, new Image2D(match[0], new Rectangle(270 + offset / 2, 70 + i * 120, 100 - offset, 100)), match[1], match[2]);
                children.Add(m);
                inputs.Add(m.Left, m); outputs.Add(m.Right, m);
            }

            base.Initialize();
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            try
            {
                Speech = Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("Audio/matchingInstructions").CreateInstance();
            }
            catch (Exception)
            {
                Speech = null;
            }
            base.LoadContent(Content);
            base.LoadContent(Content);
        }

        public override void Update(GameState gamestate)
        {
            // Growth after a failed check drives the counter's flashing in Draw, and the cap at
            // 2000 ends it.
            timer += gamestate.EllapsedMilliseconds;
            if (timer > 2000) timer = 2000;

            if (radioGroup.ActiveButton != null && matchGroup.ActiveButton != null)
            {
                // Accepts the pair only when the sides agree: a left-column energy (x below 250)
                // with a button not in outputs, or a right-column energy with an output button.
                if ((radioGroup.ActiveButton.Center.X < 250) ^ (outputs.ContainsKey(matchGroup.ActiveButton)))
                {
                    var nPair = new RadioPair(radioGroup.ActiveButton, matchGroup.ActiveButton);
                    if (!pairs.ContainsKey(nPair)) pairs.Add(nPair, LINE_TYPE.NONE);
                    // Choosing a NONE pair adds a line unless six already exist; choosing a NEW
                    // pair again removes it.
                    if (pairs[nPair] == LINE_TYPE.NONE && validLines < totalLines)
                    {
                        pairs[nPair] = LINE_TYPE.NEW;
                        validLines++;
                    }
                    else if (pairs[nPair] == LINE_TYPE.NEW)
                    {
                        pairs[nPair] = LINE_TYPE.NONE;
                        validLines--;
                    }
                }
                // Both selections are cleared whether or not a line changed, so every attempt
                // starts fresh.
                radioGroup.ClearActive(); matchGroup.ClearActive();
            }
            
            base.Update();
        }

        /// <summary>
        /// Reading this changes state. With fewer than six lines it zeroes timer to restart the
        /// flashing. Otherwise each NEW line is checked against its image's From text (left side)
        /// or To text (right side). Wrong lines become WRONG and lower validLines, which frees a
        /// slot for another line; CORRECT lines are skipped on later reads.
        /// </summary>
        public override bool Correct
        {
            get
            {
                if (validLines != totalLines)
                {
                    timer = 0;
                    return false;
                }
                else
                {
                    // We cannot modify a collection while iterating it (but we need to mark which lines are correct), so clone.
                    var tmpItems = new Dictionary<RadioPair, LINE_TYPE>(pairs);
                    foreach (var pair in pairs)
                    {
                        if (pair.Value == LINE_TYPE.NEW)
                        {
                            if ((inputs.ContainsKey(pair.Key.Second) && inputs[pair.Key.Second].From.Contains(pair.Key.First.Text)) ||
                                        (outputs.ContainsKey(pair.Key.Second) && outputs[pair.Key.Second].To.Contains(pair.Key.First.Text)))
                            {
                                tmpItems[pair.Key] = LINE_TYPE.CORRECT;
                            }
                            else
                            {
                                tmpItems[pair.Key] = LINE_TYPE.WRONG;
                                --validLines;
                            }
                        }
                    }
                    pairs = tmpItems;
                    return validLines == totalLines;
                }
            }
        }

        public override void Draw(Screen2D screen, GameState gameState)
        {
            if (radioGroup.ActiveButton != null) screen.DrawLine(radioGroup.ActiveButton.Center, gameState.MousePos, Color.Black);
            if (matchGroup.ActiveButton != null) screen.DrawLine(matchGroup.ActiveButton.Center, gameState.MousePos, Color.Black);

            foreach (var pair in pairs)
            {
                Color c;
                switch (pair.Value)
                {
                    case LINE_TYPE.NEW: c = Color.White; break;
                    case LINE_TYPE.CORRECT: c = Color.DarkGreen; break;
                    case LINE_TYPE.WRONG: c = Color.Maroon; break;
                    default: continue;
                }
                screen.DrawLine(pair.Key.First.Center, pair.Key.Second.Center, c);
            }

            screen.DrawText("Match the images to the forms of energy that they convert", new Vector2(320, 10), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            screen.DrawText("Starts as", new Vector2(220, 60), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            screen.DrawText("and becomes", new Vector2(420, 60), TextHorizontal.CENTERED, TextVertical.TOP, Color.White);
            // While timer is under 2000 the colour alternates every 125 ms: 130 / 125 = 1 gives
            // White and 260 / 125 = 2 gives Maroon. All six matched shows DarkGreen.
            screen.DrawText(string.Format("Currently matched {0}/{1} items", validLines, totalLines), new Vector2(800, 300), TextHorizontal.CENTERED, TextVertical.TOP,
                            validLines == totalLines ? Color.DarkGreen : (timer / 125) % 2 != 0 ? Color.White : Color.Maroon);

            base.Draw(screen, gameState);
        }
    }
}
