using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.Widgets;
using Xunit;

namespace oMaE.Tests
{
    public class RuleTests
    {
        private readonly GameState state = new GameState();

        private void Frame(int x, int y, bool left, params Keys[] keys)
        {
            state.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)), new KeyboardState(keys), GameFixture.Mouse(x, y, left));
        }

        [Fact]
        public void APressCountsOnItsFirstFrameOnlyAndOnceHandledIsNotSeenAgain()
        {
            Frame(0, 0, true, Keys.Space);
            Assert.True(state.Pressed(Keys.Space));
            Assert.True(state.Pressed(MouseButton.LEFT));
            state.handle(Keys.Space);
            state.handle(MouseButton.LEFT);
            Assert.False(state.Pressed(Keys.Space));
            Assert.False(state.Pressed(MouseButton.LEFT));

            Frame(0, 0, true, Keys.Space);
            Assert.True(state.Down(Keys.Space));
            Assert.False(state.Pressed(Keys.Space));
            Assert.False(state.Pressed(MouseButton.LEFT));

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
            Frame(15, 15, false);
            group.UpdateAll(state);
            Frame(55, 15, true);
            group.UpdateAll(state);
            Assert.Same(second, group.ActiveButton);
            Assert.True(second.Active);
            Assert.False(first.Active);
        }
    }
}
