/*
 * Runs the game loop by building two trees of GameObjects and driving initialize, load, update and
 * draw down each of them. One tree is the 2D overlay of minigames, screens, menu, map, main screen
 * and opening; the other is the 3D world. Each frame, one input snapshot in gamestate goes to both
 * trees, and the 3D world is drawn first with the 2D tree over it. Child objects call the public
 * methods back to switch what is shown. Those methods share otherSide and mLoc, stored by
 * Play2DGame and read by CompleteMinigame, and currentScreen, which holds the one open screen.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using oMaE.Overworld;
using oMaE.Overworld.Objects;
using oMaE.MiniGames;
using oMaE.Widgets;
using oMaE.Screens;
using oMaE.Sequence;

namespace oMaE
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class GameDriver : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        private GameState gamestate = new GameState();
        private Screen2D display = new Screen2D(1000, 500);

        public static Matrix ProjectionMatrix;

        public Map Map = new Map(0);
        public Display3D World3D = new Display3D();
        public GameObject World2D = new GameObject();
        public MinigameFactory Minigames = new MinigameFactory();
        public ScreenFactory Screens = new ScreenFactory();
        private MainScreen mainScreen = new MainScreen();
        private GameObject gameMenu = new GameMenu();
        GameObject currentScreen = null;
        GameObject currentMinigame = null;
        GameObject openingSequence = new Opening();
        /// <summary>
        /// These fields say where the 3D world is placed and which map room is entered once the
        /// current 2D game is completed.
        /// </summary>
        Vector2 otherSide = Vector2.Zero;
        Point mLoc;

        public GameDriver()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1000;
            graphics.PreferredBackBufferHeight = 500;
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // The projection uses the 1000x500 back buffer's aspect ratio, not the display's.
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), GraphicsDevice.Viewport.AspectRatio,
                                                                    1.0f, 10000.0f);
            // Children update and draw in the order they are added, so the opening sequence, added
            // last, is painted over the rest of the 2D tree.
            World2D.Add(Minigames);
            World2D.Add(this.Screens);
            World2D.Add(gameMenu);
            World2D.Add(Map);
            World2D.Add(Play2DGame(mainScreen, new Vector2(0, 0), Map.mStart));
            World2D.Add(openingSequence);
            this.IsMouseVisible = true;
            // InitializeAll gives each object this driver before calling its Initialize, so
            // objects may call back into the driver from Initialize.
            World2D.InitializeAll(this);
            World3D.InitializeAll(this);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            display.LoadContent(spriteBatch, Content);
            World2D.LoadAllContent(Content);
            World3D.LoadAllContent(Content);
            // This is checked after the 2D tree has loaded its content; when set, the main-screen
            // speech loops until PlayGame stops it.
            if (oMaE.Screens.MainScreen.speech != null)
            {
                oMaE.Screens.MainScreen.speech.IsLooped = true;
                oMaE.Screens.MainScreen.speech.Play();
            }
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            gamestate.Update(gameTime, Keyboard.GetState(), Mouse.GetState());
            if (gamestate.CurrentKeyboardState.IsKeyDown(Keys.Escape))
                Exit();
            World2D.UpdateAll(gamestate);
            World3D.UpdateAll(gamestate);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.MediumPurple);
            // 2D drawing through a SpriteBatch can leave depth testing off, so the default depth
            // state is restored before the 3D pass.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            World3D.DrawAll(display, gamestate);
            World2D.DrawAll(display, gamestate);
            base.Draw(gameTime);
        }

        public MiniGame GetMinigame()
        {
            return Minigames.getMiniGame();
        }

        public GameObject PlayGame(GameObject mainMenu)
        {
            mainMenu.Visible = false;
            if (oMaE.Screens.MainScreen.speech != null)
                oMaE.Screens.MainScreen.speech.Stop();
            World3D.reset();
            openingSequence.Visible = true;
            return mainMenu;
        }

        /// <summary>
        /// Hides the door-lock game's Back button so that game offers no way out, then opens it at
        /// the map's start room; CompleteMinigame shows the button again.
        /// </summary>
        public void EndSequence()
        {
            World3D.Visible = true;
            Map.Entrance.DoorLock.Back.Visible = false;
            Play2DGame(Map.Entrance.DoorLock, new Vector2(0, 0), Map.mStart);
        }

        /// <summary>
        /// Shows game, hides the 3D world and records otherSide and mLoc for CompleteMinigame. If
        /// game is a MiniGame already marked Completed, it is closed again at once. For any other
        /// object the cast throws, and the exception is ignored, so the object simply stays shown.
        /// </summary>
        public GameObject Play2DGame(GameObject game, Vector2 otherSide, Point mLoc)
        {
            game.Visible = true;
            this.otherSide = otherSide;
            this.mLoc = mLoc;
            World3D.Visible = false;
            try
            {
                MiniGames.MiniGame mg = (MiniGames.MiniGame)game;
                if (mg.Completed)
                    CompleteMinigame(game);
            }
            catch (Exception) { }

            return game;
        }

        /// <summary>
        /// Only Updating is cleared, so the 3D world keeps drawing, frozen, behind the translucent
        /// menu; CloseGameMenu restores it through Visible.
        /// </summary>
        public void DisplayGameMenu()
        {
            World3D.Updating = false;
            gameMenu.Visible = true;
        }

        public void DisplayMap()
        {
            World3D.Updating = false;
            Map.Visible = true;
        }
        
        public void CloseMap()
        {
            World3D.Visible = true;
            Map.Visible = false;
        }

        public void CloseGameMenu()
        {
            World3D.Visible = true;
            gameMenu.Visible = false;
        }

        public void DisplayMainMenu()
        {
            World3D.reset();
            World3D.Visible = false;
            if (currentMinigame != null) currentMinigame.Visible = false;
            if (currentScreen != null) currentScreen.Visible = false;
            gameMenu.Visible = false;
            if (oMaE.Screens.MainScreen.speech != null)
                oMaE.Screens.MainScreen.speech.Play();
            mainScreen.Visible = true;
        }

        /// <summary>
        /// The first call only unlocks and opens the map; each later call reveals the next car part
        /// and opens the inventory to show it.
        /// </summary>
        public void GetNewItem()
        {
            if (World3D.UI.MapVisible)
            {
                Screens.Inventory.FindPart();
                DisplayScreen(Screens.Inventory);
            }
            else
            {
                World3D.UI.MapVisible = true;
                DisplayMap();
            }
        }

        /// <summary>
        /// The previous screen is closed first so that currentScreen names the only open one;
        /// CloseScreen shows the 3D world, and this method then hides it again.
        /// </summary>
        public GameObject DisplayScreen(GameObject screen)
        {
            if (currentScreen != null)
                CloseScreen();
            currentScreen = screen;
            screen.Visible = true;
            World3D.Visible = false;
            return screen;
        }

        public GameObject QuitMinigame(GameObject game)
        {
            game.Visible = false;
            World3D.Visible = true;
            return game;
        }

        /// <summary>
        /// Shows again the door-lock Back button hidden by EndSequence and hides the game. It then
        /// moves the 3D world to otherSide and the map to room mLoc, both as recorded by the last
        /// Play2DGame call.
        /// </summary>
        public GameObject CompleteMinigame(GameObject game)
        {
            Map.Entrance.DoorLock.Back.Visible = true;
            game.Visible = false;
            World3D.Visible = true;
            World3D.SetLocation(otherSide);
            Map.EnterRoom(mLoc);
            return game;
        }

        public GameObject CloseScreen()
        {
            GameObject screen = currentScreen;
            currentScreen = null;
            if (screen != null)
            {
                screen.Visible = false;
                World3D.Visible = true;
            }
            return screen;
        }
    }
}
