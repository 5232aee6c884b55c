/*
 * Feeds hand-built input frames to a GameState, with no window, and checks the rules built on it.
 * These cover one-shot presses, a radio group's single active button, slider snapping, and the
 * heat field's colours. Each test calls Frame to advance the shared state, then lets the widgets
 * read that state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.MiniGames;
using oMaE.Widgets;
using Xunit;

namespace oMaE.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts from a fresh GameState.
        /// </summary>
        private readonly GameState state = new GameState();

        private void Frame(int x, int y, bool left, params Keys[] keys)
        {
            // Each call is one 16 ms update. It passes the held keys and the mouse position and
            // left-button flag built by GameFixture.Mouse.
            state.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)), new KeyboardState(keys), GameFixture.Mouse(x, y, left));
        }

        [Fact]
        public void APressCountsOnItsFirstFrameOnlyAndOnceHandledIsNotSeenAgain()
        {
            Frame(0, 0, true, Keys.Space);
            Assert.True(state.Pressed(Keys.Space));
            Assert.True(state.Pressed(MouseButton.LEFT));
            // handle consumes the press, so Pressed reports false for the rest of this frame.
            state.handle(Keys.Space);
            state.handle(MouseButton.LEFT);
            Assert.False(state.Pressed(Keys.Space));
            Assert.False(state.Pressed(MouseButton.LEFT));

            // Still held on the next frame, so Down is true but it is no new press.
            Frame(0, 0, true, Keys.Space);
            Assert.True(state.Down(Keys.Space));
            Assert.False(state.Pressed(Keys.Space));
            Assert.False(state.Pressed(MouseButton.LEFT));

            // A frame with everything released re-arms both inputs for the next press.
            Frame(0, 0, false);
            Frame(0, 0, true, Keys.Space);
            Assert.True(state.Pressed(Keys.Space));
            Assert.True(state.Pressed(MouseButton.LEFT));
        }

        [Fact]
        public void ARadioGroupKeepsOneButtonActive()
        {
            RadioGroup group = new RadioGroup();
            RadioButton first = group.addRadioButton(new Vector2(10, 10));
            RadioButton second = group.addRadioButton(new Vector2(50, 10));

            Frame(15, 15, true);
            group.UpdateAll(state);
            Assert.Same(first, group.ActiveButton);
            // Release between clicks so the next click counts as a new press.
            Frame(15, 15, false);
            group.UpdateAll(state);
            Frame(55, 15, true);
            group.UpdateAll(state);
            Assert.Same(second, group.ActiveButton);
            Assert.True(second.Active);
            Assert.False(first.Active);

            Frame(55, 15, false);
            group.UpdateAll(state);
            // Clicking the already active button clears the group, leaving none active.
            Frame(55, 15, true);
            group.UpdateAll(state);
            Assert.Null(group.ActiveButton);
            Assert.False(second.Active);
        }

        [Fact]
        public void ASliderStartsAtItsGivenValueSnappedToAnOption()
        {
            // The five options sit at 0, .25, .5, .75 and 1. Here .6 is nearest .5, which is
            // option 2.
            Slider<int> slider = new Slider<int>(Vector2.Zero, new Vector2(100, 10), 0, new[] { 0, 1, 2, 3, 4 }, .6f);
            Assert.Equal(.5f, slider.Slide);
            Assert.Equal(2, slider.Selected);
        }

        [Fact]
        public void TheHeatFieldsColoursStayInTheirChannelsAndItsSketchpadClearsBeforeItsFirstDraw()
        {
            field_prototype field = new field_prototype();
            // Checks both ends of the range, 0 and a value past 10.
            Assert.Equal(0xFF0000FFu, field.heatColor(0, 10));
            Assert.Equal(0xFFFF0000u, field.heatColor(12, 10));
            // Passes only if clearing a sketchpad that was never drawn does not throw.
            new etch_a_sketch().clear();
        }
    }
}
