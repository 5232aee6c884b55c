/*
 * Starts the built game as a separate process, then uses xdotool to find its visible window, check
 * the window's size and send a click and an Escape. The test passes only if the game exits on its
 * own within ten seconds. It is killed otherwise.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace oMaE.Tests
{
    /// <summary>
    /// Starts the game as its own program in this display and drives it with xdotool, for what
    /// only a running window shows: its size, and Escape.
    /// </summary>
    public class ProcessTests
    {
        private static string Run(string file, string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true }))
            {
                // Read all output before waiting for exit, so a full output pipe cannot block the
                // child while we wait.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                // Trim drops the trailing newline, so the result can be joined into the next
                // command.
                return output.Trim();
            }
        }

        [Fact]
        public void TheGameOpensA1000By500WindowAndEscapeClosesItFromTheOpening()
        {
            string folder = Path.GetDirectoryName(typeof(GameDriver).Assembly.Location);
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "oMaE.dll") { WorkingDirectory = folder };
            using (Process game = Process.Start(start))
            {
                try
                {
                    // --sync blocks until a visible window owned by the game's process id exists,
                    // then prints its id.
                    string window = Run("xdotool", "search --sync --onlyvisible --pid " + game.Id);
                    Assert.Contains("WIDTH=1000\nHEIGHT=500", Run("xdotool", "getwindowgeometry --shell " + window));
                    // Each sleep keeps a press down long enough for the game's per-frame input
                    // reading to see it.
                    Run("xdotool", "windowfocus --sync " + window + " mousemove --window " + window + " 500 200 mousedown 1 sleep 0.3 mouseup 1 sleep 0.5 keydown Escape sleep 0.3 keyup Escape");
                    // WaitForExit returns false on timeout, which fails the test.
                    Assert.True(game.WaitForExit(10000));
                }
                finally
                {
                    // Kill the game if an assertion threw first, so no game process is left
                    // running.
                    if (!game.HasExited) game.Kill();
                }
            }
        }
    }
}
