/*
 * Plays one shared game through in the order the tests are written, so each test starts from the
 * state the test before it left. The first four walk from the main screen through the opening into
 * the entrance puzzle. Later tests either call StartPlaying, which goes back through the main
 * menu, or open a puzzle directly with Play2DGame. Each test clicks screen points and then checks
 * Visible flags, UI text or sampled pixels of rendered objects.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using oMaE.MiniGames;
using oMaE.Overworld;
using oMaE.Overworld.Objects;
using oMaE.Screens;
using oMaE.Sequence;
using oMaE.Widgets;
using Xunit;

namespace oMaE.Tests
{
    /// <summary>
    /// The jobs, played through one game in the order written: each test starts where the one
    /// before it left the game, as a player would.
    /// </summary>
    [Collection("Game")]
    [TestCaseOrderer("oMaE.Tests.InPlayOrder", "oMaE.Tests")]
    public class PlayTests
    {
        private const string DoorText = "Press the space button to open the door.";
        private readonly GameFixture game;
        private readonly GameDriver driver;

        /// <summary>
        /// xUnit hands every test the same collection fixture, so driver state carries from one
        /// test into the next.
        /// </summary>
        public PlayTests(GameFixture game)
        {
            this.game = game;
            driver = game.Driver;
        }

        /// <summary>
        /// Looked up afresh on each use; Single throws if World2D holds no Opening or more than
        /// one.
        /// </summary>
        private Opening Opening { get { return driver.World2D.Children.OfType<Opening>().Single(); } }
        private Image2D[] Images { get { return Opening.Children.OfType<Image2D>().ToArray(); } }
        private OverworldUI UI { get { return driver.World3D.UI; } }

        /// <summary>
        /// The colour of the map's room fill in layout cell (x, y), or of its centre.
        /// </summary>
        private Color MapCell(int x, int y, bool centre = false)
        {
            // Cells are 26 pixels apart from (175, 50). Inset 5 samples just inside a cell's
            // top-left corner, and 13 samples its centre. For example, cell (19, 7) reads pixel
            // (674, 237).
            int inset = centre ? 13 : 5;
            return game.Pixel(driver.Map, 175 + 26 * x + inset, 50 + 26 * y + inset);
        }

        /// <summary>
        /// The colour of a Match line half way along, where a line starts at its energy button.
        /// </summary>
        private Color LineColor(GameObject puzzle, int[] line)
        {
            Vector2 a = new Vector2(line[0], line[1]), b = new Vector2(line[2], line[3]);
            // EntranceLines list some lines from the device end, so the ends are swapped to make a
            // the energy button at x 175 or 475. For example, {389, 125, 475, 285} becomes a =
            // (475, 285), b = (389, 125).
            if (b.X == 175 || b.X == 475) { Vector2 t = a; a = b; b = t; }
            Vector2 along = Vector2.Normalize(b - a);
            // The sample point is the midpoint moved one pixel along the perpendicular (-y, x).
            // Because a is always the button end, the offset falls on the same side of the line
            // whichever way the line was written.
            Vector2 p = (a + b) / 2 + new Vector2(-along.Y, along.X);
            return game.Pixel(puzzle, (int)p.X, (int)p.Y);
        }

        private void OpenCrate(float x, float z)
        {
            // Stands 6 units from the crate's centre: inside the 10-unit reach of Crate.Near and
            // outside its 3-unit half-width walls. One idle frame runs so the UI text reflects the
            // new spot before it is asserted.
            driver.World3D.SetLocation(new Vector2(x, z + 6));
            game.Wait(16);
            Assert.Equal("Press the space button to open the crate.", UI.Text);
            game.Press(Keys.Space);
        }

        [Fact]
        public void TheGameStartsOnTheMainScreen()
        {
            // Only the fixture's single RunOneFrame has run at this point.
            Assert.True(game.MainScreen.Visible);
            Assert.False(driver.World3D.Visible);
        }

        [Fact]
        public void PlayShowsTheOpeningAndHidesTheMainScreen()
        {
            // (500, 200) lies inside the Play button's rectangle, 400 to 600 across and 175 to 225
            // down.
            game.Click(500, 200);
            Assert.True(Opening.Visible);
            Assert.False(game.MainScreen.Visible);
        }

        [Fact]
        public void TheOpeningShowsItsImagesInTimePausesAndSkipsToTheEntrancePuzzle()
        {
            game.Wait(100);
            Assert.True(Images[0].Visible);
            // Four more seconds of idle frames move the opening from its first image to its
            // second.
            for (int i = 0; i < 4; i++) game.Wait(999);
            Assert.True(Images[1].Visible);
            Assert.False(Images[0].Visible);

            // Space pauses the opening, so ten seconds later the second image still shows. A
            // second Space resumes it.
            game.Press(Keys.Space);
            for (int i = 0; i < 10; i++) game.Wait(999);
            Assert.True(Images[1].Visible);
            game.Press(Keys.Space);
            for (int i = 0; i < 3; i++) game.Wait(999);
            Assert.True(Images[2].Visible);

            // Enter skips what remains of the opening.
            game.Press(Keys.Enter);
            Assert.False(Opening.Visible);
            Assert.True(driver.Map.Entrance.DoorLock.Visible);
            // The first time it opens, the entrance puzzle shows no Back button.
            Assert.False(driver.Map.Entrance.DoorLock.Back.Visible);
            Assert.False(driver.World3D.Visible);
        }

        [Fact]
        public void TheMatchPuzzleMarksLinesAndOpensOnlyWhenAllAreRight()
        {
            MiniGame entrance = driver.Map.Entrance.DoorLock;
            int[][] lines = GameFixture.EntranceLines;
            // Shares its start (405, 365) with lines[5] but ends at (475, 325), a point that no
            // right line uses.
            int[] wrong = { 405, 365, 475, 325 };

            game.LinkEntrance(lines[0]);
            // A linked line stays White until the check button at (837, 410) is clicked.
            Assert.Equal(Color.White, LineColor(entrance, lines[0]));
            game.Click(837, 410);
            Assert.False(entrance.Completed);

            // Five right lines and one wrong line still fail the check, which then marks the wrong
            // line Maroon and the right ones DarkGreen.
            game.LinkEntrance(lines[1], lines[2], lines[3], lines[4], wrong);
            game.Click(837, 410);
            Assert.False(entrance.Completed);
            Assert.Equal(Color.Maroon, LineColor(entrance, wrong));
            Assert.Equal(Color.DarkGreen, LineColor(entrance, lines[0]));

            // lines[5] starts at the same point as the wrong line, and the puzzle is expected to
            // complete after it, so the new link must take the wrong one's place.
            game.LinkEntrance(lines[5]);
            game.Click(837, 410);
            Assert.True(entrance.Completed);
            Assert.False(entrance.Visible);
            Assert.True(driver.World3D.Visible);
            Assert.True(entrance.Back.Visible);
        }

        [Fact]
        public void MainMenuReturnsToTheMainScreenAndPlayReplaysTheOpening()
        {
            // (900, 25) opens the game menu and (500, 275) is its Main Menu button.
            game.Click(900, 25);
            game.Click(500, 275);
            Assert.True(game.MainScreen.Visible);
            Assert.False(driver.World3D.Visible);

            game.Click(500, 200);
            // About seventy seconds with no input let the opening run out by itself. With the
            // entrance already solved, it ends in the 3D world.
            for (int i = 0; i < 70; i++) game.Wait(999);
            Assert.False(Opening.Visible);
            Assert.True(driver.World3D.Visible);
            Assert.True(driver.Map.Entrance.DoorLock.Back.Visible);

            game.Click(900, 25);
            game.Click(500, 275);
            game.Click(500, 200);
            game.Wait(16);
            Assert.True(Opening.Visible);
            Assert.True(Images[0].Visible);

            // Pausing on the second image and skipping with Enter must not carry over: replaying
            // starts unpaused at the first image.
            for (int i = 0; i < 4; i++) game.Wait(999);
            game.Press(Keys.Space);
            game.Press(Keys.Enter);
            game.Click(900, 25);
            game.Click(500, 275);
            game.Click(500, 200);
            game.Wait(16);
            Assert.True(Images[0].Visible);
            Assert.False(Images[1].Visible);
        }

        [Fact]
        public void ArrowKeysMoveTheElephantAndAWallBouncesIt()
        {
            game.StartPlaying();
            Assert.Equal("Use the arrow keys to move.", UI.Text);
            // Holding Up for 60 frames moves the camera toward negative z.
            game.Hold(Keys.Up, 60);
            Assert.True(driver.World3D.CameraPosition.Z < -5);
            // About three more seconds of idle frames clear the movement hint.
            for (int i = 0; i < 190; i++) game.Wait(16);
            Assert.Equal("", UI.Text);

            // The big room's north wall stands at z = -260.
            driver.World3D.SetLocation(new Vector2(0, -250));
            // Tracks the smallest z reached while Up is held. The closest approach must stop
            // within 5 units of the wall, and the final z above it shows a bounce back.
            float nearest = 0;
            for (int i = 0; i < 120; i++)
            {
                game.Frame(new[] { Keys.Up }, GameFixture.Mouse(0, 0, false));
                nearest = Math.Min(nearest, driver.World3D.CameraPosition.Z);
            }
            Assert.InRange(nearest, -260, -255);
            Assert.True(driver.World3D.CameraPosition.Z > nearest);
        }

        [Fact]
        public void BothFacesOfEachDoorShareOnePuzzle()
        {
            Door[] doors = driver.World3D.Children.OfType<Door>().ToArray();
            // 22 door faces and 11 puzzles, each puzzle shared by exactly two faces.
            Assert.Equal(22, doors.Length);
            Assert.Equal(11, doors.Select(d => d.DoorLock).Distinct().Count());
            Assert.All(doors.GroupBy(d => d.DoorLock), face => Assert.Equal(2, face.Count()));
        }

        [Fact]
        public void ADoorOpensItsPuzzleAndSolvedLetsTheElephantThrough()
        {
            // The south face of the door 'I' in row 9, column 20, whose puzzle is Balance(1).
            Balance puzzle = driver.Minigames.Children.OfType<Balance>().ElementAt(1);
            game.StartPlaying();
            driver.World3D.SetLocation(new Vector2(160, -110));
            game.Wait(16);
            Assert.Equal(DoorText, UI.Text);
            // The locked door is red at this pixel; after solving, the same pixel turns green.
            Color door = game.Pixel(driver.World3D, 700, 250, true);
            Assert.True(door.R > 150 && door.G < 50);

            game.Press(Keys.Space);
            Assert.True(puzzle.Visible);
            Assert.False(driver.World3D.Visible);
            // (837, 460) leaves the puzzle unsolved, so the map cell it guards stays Gray.
            game.Click(837, 460);
            Assert.False(puzzle.Visible);
            Assert.True(driver.World3D.Visible);
            Assert.Equal(Color.Gray, MapCell(19, 7));

            game.Press(Keys.Space);
            // Moves the loose weight and clicks the check button, as in the entrance puzzle.
            game.Drag(100, 110, 250, 260);
            game.Click(837, 410);
            Assert.True(puzzle.Completed);
            // Solving carries the elephant through the door from z -110 to -140 and turns the
            // cells on both sides Blue, while a cell further off stays Gray.
            Assert.Equal(-140, driver.World3D.CameraPosition2D.Y, 0);
            Assert.Equal(Color.Blue, MapCell(19, 7));
            Assert.Equal(Color.Blue, MapCell(19, 11));
            Assert.Equal(Color.Green, MapCell(20, 9, true));
            Assert.Equal(Color.Gray, MapCell(22, 7));

            // Back at the same face, the door is green and Space passes without reopening the
            // puzzle.
            driver.World3D.SetLocation(new Vector2(160, -110));
            game.Wait(16);
            door = game.Pixel(driver.World3D, 700, 250, true);
            Assert.True(door.G > 100 && door.R < 50);
            game.Press(Keys.Space);
            Assert.False(puzzle.Visible);
            Assert.Equal(-140, driver.World3D.CameraPosition2D.Y, 0);
        }

        [Fact]
        public void TheBalancePuzzleTiltsUntilTheTorquesMatch()
        {
            // The west face of the door 'd' in row 11, column 18, whose puzzle is Balance(0):
            // a loose 5 against a fixed 3 on right peg 5.
            Balance puzzle = driver.Minigames.Children.OfType<Balance>().First();
            game.StartPlaying();
            driver.World3D.SetLocation(new Vector2(110, -80));
            game.Wait(16);
            game.Press(Keys.Space);
            Assert.True(puzzle.Visible);

            // The first placement fails, and the balance tilts with Dir -1.
            game.Drag(100, 110, 250, 260);
            game.Click(837, 410);
            Assert.False(puzzle.Completed);
            Assert.Equal(-1, puzzle.Dir);

            // The tilt moved left peg 5 down to y 350; the weight goes to left peg 3.
            game.Drag(250, 360, 350, 340);
            // A 5 on left peg 3 gives 5 × 3 = 15, matching the fixed 3 on right peg 5, 3 × 5 = 15,
            // so Dir returns to 0.
            game.Click(837, 410);
            Assert.True(puzzle.Completed);
            Assert.Equal(0, puzzle.Dir);
            Assert.True(driver.World3D.Visible);
        }

        [Fact]
        public void AWeightHungUnderAnotherCountsAtItsPeg()
        {
            // Balance(2): a fixed 5 on right peg 3 and 2 on left peg 1; a loose 3 above a loose 5.
            Balance puzzle = driver.Minigames.Children.OfType<Balance>().ElementAt(2);
            // Opens the puzzle without a door. Correct is read without the check button, so the
            // puzzle stays open until the Back click at (837, 460).
            driver.Play2DGame(puzzle, driver.World3D.CameraPosition2D, driver.Map.mStart);
            game.Drag(100, 140, 400, 290);
            Assert.False(puzzle.Correct);
            Assert.Equal(1, puzzle.Dir);
            game.Drag(100, 110, 450, 330);
            Assert.True(puzzle.Correct);
            game.Click(837, 460);
        }

        [Fact]
        public void CratesHoldTheMapAndThenTheFiveCarParts()
        {
            game.StartPlaying();
            Assert.False(UI.MapVisible);
            Assert.Equal(Color.Yellow, MapCell(20, 12, true));

            // The crate at (0, -40) holds the map, so the map button and the map appear once it is
            // opened.
            OpenCrate(0, -40);
            Assert.True(UI.MapVisible);
            Assert.True(driver.Map.Visible);
            game.Click(500, 300);
            // An opened crate is hidden, so the prompt no longer shows at the same spot.
            game.Wait(16);
            Assert.NotEqual("Press the space button to open the crate.", UI.Text);

            Vector2[] parts = { new Vector2(160, -60), new Vector2(220, -60), new Vector2(160, -280), new Vector2(220, -280), new Vector2(-160, -140) };
            foreach (Vector2 part in parts)
            {
                // The inventory shows no white pixel before each of the five parts, and shows one
                // after the last.
                Assert.DoesNotContain(game.Render(driver.Screens.Inventory), c => c == Color.White);
                OpenCrate(part.X, part.Y);
                Assert.True(driver.Screens.Inventory.Visible);
                game.Click(900, 25);
            }
            Assert.Contains(game.Render(driver.Screens.Inventory), c => c == Color.White);
            // Opening all the crates turns the centre of cell (20, 12) from Yellow to Blue.
            Assert.Equal(Color.Blue, MapCell(20, 12, true));
        }

        [Fact]
        public void TheMapButtonShowsTheMapAndAClickClosesIt()
        {
            game.StartPlaying();
            // (100, 25) is the map button; the 3D world stops updating while the map shows.
            game.Click(100, 25);
            Assert.True(driver.Map.Visible);
            Assert.False(driver.World3D.Updating);
            // The white square marks the start, where the elephant stands.
            Assert.Equal(Color.White, game.Pixel(driver.Map, 497, 450));
            game.Click(500, 300);
            Assert.False(driver.Map.Visible);
            Assert.True(driver.World3D.Visible);
        }

        [Fact]
        public void TheInventoryTabsToTheEncyclophantAndBackReturns()
        {
            Encyclophant encyclophant = driver.Screens.Children.OfType<Encyclophant>().Single();
            // (100, 475) opens the inventory, (300, 25) tabs to the Encyclophant and (900, 25)
            // returns to the game.
            game.Click(100, 475);
            Assert.True(driver.Screens.Inventory.Visible);
            Assert.False(driver.World3D.Visible);
            game.Click(300, 25);
            Assert.True(encyclophant.Visible);
            Assert.False(driver.Screens.Inventory.Visible);
            game.Click(900, 25);
            Assert.False(encyclophant.Visible);
            Assert.True(driver.World3D.Visible);
        }

        [Fact]
        public void TheEncyclophantShowsItsTextAndTabsToTheInventory()
        {
            Encyclophant encyclophant = driver.Screens.Children.OfType<Encyclophant>().Single();
            game.Click(900, 475);
            Assert.True(encyclophant.Visible);
            // Rows 100 to 139 of the render must hold some white text.
            Assert.Contains(game.Render(encyclophant).Skip(100 * 1000).Take(40 * 1000), c => c == Color.White);
            game.Click(100, 25);
            Assert.True(driver.Screens.Inventory.Visible);
            Assert.False(encyclophant.Visible);
            game.Click(900, 25);
            Assert.True(driver.World3D.Visible);
        }

        [Fact]
        public void TheFractionPuzzleOpensWhenBothCarsStandAtTheirFractions()
        {
            // The first that the factory builds: 2/5 and 1/4.
            FractionalTraffic puzzle = driver.Minigames.Children.OfType<FractionalTraffic>().First();
            driver.Play2DGame(puzzle, driver.World3D.CameraPosition2D, driver.Map.mStart);
            Assert.True(puzzle.Visible);
            // Both cars start at 0, so checking right away fails.
            game.Click(837, 410);
            Assert.False(puzzle.Completed);

            // The roads start at x 200 and are 600 wide. Releasing at 440 and 350 is 240/600 = 2/5
            // and 150/600 = 1/4 of the way, and y 160 and 310 fall inside the 30-pixel tall roads
            // at 150 and 300.
            game.Drag(250, 160, 440, 160);
            game.Drag(250, 310, 350, 310);
            game.Click(837, 410);
            Assert.True(puzzle.Completed);
            Assert.True(driver.World3D.Visible);
        }

        [Fact]
        public void TheGameMenuGoesBackToTheGame()
        {
            GameMenu menu = driver.World2D.Children.OfType<GameMenu>().Single();
            // (900, 25) opens the game menu, which stops the 3D world updating; (500, 200) goes
            // back to the game.
            game.Click(900, 25);
            Assert.True(menu.Visible);
            Assert.False(driver.World3D.Updating);
            game.Click(500, 200);
            Assert.False(menu.Visible);
            Assert.True(driver.World3D.Visible);
        }

        [Fact]
        public void QuitOnTheMainScreenAndQuitGameInTheMenuEndTheGame()
        {
            int exits = 0;
            // Counts Exiting events. A frame is run after each Quit click so the exit is raised
            // before the count is checked.
            driver.Exiting += (sender, args) => exits++;
            driver.DisplayMainMenu();
            game.Click(500, 275);
            driver.RunOneFrame();
            Assert.Equal(1, exits);

            game.StartPlaying();
            game.Click(900, 25);
            // (500, 350) is the game menu's Quit Game button.
            game.Click(500, 350);
            driver.RunOneFrame();
            Assert.Equal(2, exits);
        }
    }
}
