using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using oMaE.Screens;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace oMaE.Tests
{
    /// <summary>
    /// MonoGame runs one game at a time, so every test shares this driver. A test feeds its own
    /// input frames to the driver's two worlds, as GameDriver.Update does.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly GameDriver Driver = new GameDriver();
        public readonly GameState State = new GameState();
        private Screen2D screen;

        public GameFixture()
        {
            Driver.RunOneFrame();
            screen = new Screen2D(1000, 500);
            screen.LoadContent(new SpriteBatch(Driver.GraphicsDevice), Driver.Content);
        }

        public void Frame(Keys[] keys, MouseState mouse, int milliseconds = 16)
        {
            State.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)), new KeyboardState(keys), mouse);
            Driver.World2D.UpdateAll(State);
            Driver.World3D.UpdateAll(State);
        }

        public void Wait(int milliseconds)
        {
            Frame(new Keys[0], Mouse(0, 0, false), milliseconds);
        }

        public void Hold(Keys key, int frames)
        {
            for (int i = 0; i < frames; i++) Frame(new[] { key }, Mouse(0, 0, false));
            Wait(16);
        }

        public void Press(Keys key)
        {
            Hold(key, 1);
        }

        public void Click(int x, int y)
        {
            Frame(new Keys[0], Mouse(x, y, true));
            Frame(new Keys[0], Mouse(x, y, false));
        }

        public void Drag(int x, int y, int toX, int toY)
        {
            Frame(new Keys[0], Mouse(x, y, true));
            Frame(new Keys[0], Mouse(toX, toY, true));
            Frame(new Keys[0], Mouse(toX, toY, false));
        }

        public static MouseState Mouse(int x, int y, bool left)
        {
            return new MouseState(x, y, 0, left ? ButtonState.Pressed : ButtonState.Released, ButtonState.Released,
                ButtonState.Released, ButtonState.Released, ButtonState.Released);
        }

        /// <summary>
        /// Draws one object (not its children) on black, or with its children when all is set.
        /// </summary>
        public Color[] Render(GameObject drawn, bool all = false)
        {
            GraphicsDevice device = Driver.GraphicsDevice;
            using (RenderTarget2D target = new RenderTarget2D(device, 1000, 500, false, SurfaceFormat.Color, DepthFormat.Depth24))
            {
                device.SetRenderTarget(target);
                device.Clear(Color.Black);
                device.DepthStencilState = DepthStencilState.Default;
                if (all) drawn.DrawAll(screen, State);
                else drawn.Draw(screen, State);
                device.SetRenderTarget(null);
                Color[] data = new Color[1000 * 500];
                target.GetData(data);
                return data;
            }
        }

        public Color Pixel(GameObject drawn, int x, int y, bool all = false)
        {
            return Render(drawn, all)[y * 1000 + x];
        }

        public MainScreen MainScreen { get { return Driver.World2D.Children.OfType<MainScreen>().Single(); } }

        /// <summary>
        /// Clicks energy-to-device lines on the entrance's Match(3): lightbulb, windmill, drum.
        /// </summary>
        public void LinkEntrance(params int[][] lines)
        {
            foreach (int[] line in lines)
            {
                Click(line[0], line[1]);
                Click(line[2], line[3]);
            }
        }

        public static readonly int[][] EntranceLines = {
            new[] { 175, 165, 261, 125 }, new[] { 389, 125, 475, 285 },
            new[] { 175, 365, 270, 245 }, new[] { 380, 245, 475, 165 },
            new[] { 175, 125, 245, 365 }, new[] { 405, 365, 475, 245 } };

        /// <summary>
        /// Main Menu, Play, enter to skip the opening and, the first time, the entrance puzzle:
        /// the elephant stands at the start in the maze.
        /// </summary>
        public void StartPlaying()
        {
            Driver.DisplayMainMenu();
            Click(500, 200);
            Press(Keys.Enter);
            if (!Driver.Map.Entrance.DoorLock.Completed)
            {
                LinkEntrance(EntranceLines);
                Click(837, 410);
            }
        }

        public void Dispose()
        {
            Driver.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>
    /// Runs a class's tests in the order they are written, so that they play the game through.
    /// </summary>
    public class InPlayOrder : ITestCaseOrderer
    {
        public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
        {
            return testCases.OrderBy(t => ((IReflectionMethodInfo)t.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }
}
