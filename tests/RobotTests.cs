/*
 * Tests the robot program by feeding it instruction files. Load runs the program's own file
 * reading in this process; each test then calls the program's drawing and command-running methods
 * and checks its static fields and the window size. Cases where the program must show an error and
 * quit instead start main.exe as a separate mono process, because that path ends in Halt, which
 * exits the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using main;
using Xunit;
using static GraphABC.GraphABC;

public class RobotTests
{
    /// <summary>
    /// A field of 5 rows by 6 columns, with the robot at X = 2, Y = 2 and D = 1, then START; tests
    /// append their commands after it.
    /// </summary>
    const string Parameters = "HEIGHT = 5\nWIDTH = 6\nX = 2\nY = 2\nD = 1\nSTART\n";

    static string WriteFile(string text)
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, text);
        return path;
    }

    // Opens and reads the file as SetUpGame does, its name typed on the terminal.
    static void Load(string text)
    {
        Program.InitModules();
        Program.colored_cells = null;
        Program.is_pen_active = false;
        Program.ResetState();
        // Read takes the whole first line typed on the terminal, so the temp file's path followed
        // by a newline is read as the file name.
        Console.SetIn(new StringReader(WriteFile(text) + "\n"));
        Program.file_init();
        Program.read_file();
        // Drawing is locked only after read_file, so the window is resized and shown first. After
        // this, drawing in the tests no longer sends new frames to the form.
        LockDrawing();
    }

    // Starts the program, types the file name, and expects the error shown for 3.5 s, then Halt.
    static void AssertShowsErrorAndEnds(string fileName)
    {
        var start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "main.exe")) { UseShellExecute = false, RedirectStandardInput = true };
        var clock = Stopwatch.StartNew();
        using (var program = Process.Start(start))
        {
            program.StandardInput.WriteLine(fileName);
            // A program still running after 30 s is killed and fails the test. Exit code 0 and at
            // least 3.5 s elapsed together show that the error stayed on screen before Halt,
            // rather than the process crashing.
            bool ended = program.WaitForExit(30000);
            if (!ended) program.Kill();
            Assert.True(ended);
            Assert.Equal(0, program.ExitCode);
            Assert.True(clock.ElapsedMilliseconds >= 3500);
        }
    }

    [Fact]
    public void UnopenableFileNameShowsErrorAndEnds()
    {
        AssertShowsErrorAndEnds(Path.Combine(Path.GetTempPath(), "no such instructions.txt"));
    }

    [Fact]
    public void ReadsParameters()
    {
        Load("HEIGHT = 5\nWIDTH = 6\nX = 2\nY = 3\nD = 300\n");
        // The window is expected to be 34 pixels per cell: 5 rows give 170, and 6 columns give
        // 204.
        Assert.Equal(new[] { 5 * 34, 6 * 34, 2, 3, 300 }, new[] { Window().Height, Window().Width, Program.bot_x, Program.bot_y, Program.dly });
    }

    [Theory]
    [InlineData("HEIGHT = 5\nWIDTH = six\nX = 1\nY = 1\n")]
    [InlineData("HEIGHT = 5\nWIDTH = 6\nX = 1\nD = 300\n")]
    public void BadOrMissingParameterShowsErrorAndEnds(string text)
    {
        AssertShowsErrorAndEnds(WriteFile(text));
    }

    [Fact]
    public void DrawsFieldWithRobotOnStartCell()
    {
        Load(Parameters);
        Program.render_player();
        Assert.Equal(new[] { 5 * 34, 6 * 34, 2, 2 }, new[] { Window().Height, Window().Width, Program.bot_x, Program.bot_y });
        // Before any command runs, row 2 of colored_cells must hold no painted cell.
        Assert.DoesNotContain(Program.colored_cells[2], cell => cell);
    }

    [Fact]
    public void RunsCommandsPaintingWhilePenIsDown()
    {
        // Traced from (2,2): PenDown paints (2,2), Right paints (3,2), down paints (3,3), penup
        // stops painting, and Left reaches (2,3). Jump is expected to leave the robot there.
        // Commands in lower case are accepted too.
        Load(Parameters + "PenDown\nRight\ndown\npenup\nLeft\nJump\n");
        Program.render_player();
        Program.start_exec();
        Assert.Equal(new[] { 2, 3 }, new[] { Program.bot_x, Program.bot_y });
        // colored_cells is indexed [y][x], so [2][3] is column 3 of row 2. Cell [3][2] was entered
        // after penup and must stay unpainted.
        Assert.True(Program.colored_cells[2][2] && Program.colored_cells[2][3] && Program.colored_cells[3][3]);
        Assert.False(Program.colored_cells[3][2]);
        // After the run the window is expected to be 15 pixels taller than the field's 5 rows of
        // 34.
        Assert.Equal(5 * 34 + 15, Window().Height);
    }

    [Theory]
    [InlineData("Left\nLeft\n", 1, 2)]
    [InlineData("Right\nRight\nRight\nRight\nRight\n", 6, 2)]
    [InlineData("Up\nUp\n", 2, 1)]
    [InlineData("Down\nDown\nDown\nDown\n", 2, 5)]
    public void MoveIntoTheWallStopsTheRun(string moves, int x, int y)
    {
        // Example: from x = 2, the first Left reaches 1 and the second meets the wall. The run
        // must stop there, so the trailing PenDown and Left never run and row y stays unpainted.
        Load(Parameters + moves + "PenDown\nLeft\n");
        Program.render_player();
        var run = new Thread(Program.start_exec) { IsBackground = true };
        run.Start();
        // Join returning false means the thread is still alive after 2 s, so hitting the wall is
        // expected to block the run rather than end it. Abort then stops that thread.
        Assert.False(run.Join(2000));
        Assert.Equal(new[] { x, y }, new[] { Program.bot_x, Program.bot_y });
        Assert.DoesNotContain(Program.colored_cells[y], cell => cell);
        Assert.Equal(5 * 34 + 15, Window().Height);
        run.Abort();
    }
}
