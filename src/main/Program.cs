/*
 * Runs a grid robot from a text instruction file, drawn with GraphABC in 34-pixel cells. Main
 * initialises the runtime modules, resets shared state and calls SetUpGame. SetUpGame asks for a
 * file name, reads the window size, start cell and delay, draws the first frame, then replays the
 * commands that follow a START line. All state lives in static fields of Program, which every
 * routine reads and changes. CellGrid and CellRow hold the 1-based 100×100 map of painted cells.
 */
using System;
using GraphABC;
using PABCExtensions;

namespace main
{
    [UsedNamespaces(4, "\u0010__RedirectIOMode\u0008GraphABC\nPABCSystem\u000EPABCExtensions")]
    public partial class Program
    {
        /// <summary>
        /// Instruction file handle. It is opened by file_init, read once by read_file, then
        /// reopened from the start by start_exec.
        /// </summary>
        public static PABCSystem.Text InputFile;
        public static string file_name;
        /// <summary>
        /// Line buffer shared by read_file and start_exec; the parsers edit it in place with
        /// Delete.
        /// </summary>
        public static string buffer;
        /// <summary>
        /// Robot column, counted from 1. Cell 1 begins at pixel 0, so its centre is at 17 + 34 *
        /// (bot_x - 1); for example, 3 gives 85.
        /// </summary>
        public static int bot_x;
        public static int bot_y;
        /// <summary>
        /// Pause in milliseconds before each command. It defaults to 500 in SetUpGame and can be
        /// changed by a "D = " line.
        /// </summary>
        public static int dly;
        public static bool is_pen_active;
        /// <summary>
        /// Cells painted while the pen is down. They are indexed [row][column] from 1 to 100, so
        /// the robot must stay inside that range.
        /// </summary>
        public static CellGrid colored_cells;
        public static bool isInitialized;
        /// <summary>
        /// The order matters: modules must be initialised before ResetState calls TextFileInit, and
        /// the run finishes before the module is finalised.
        /// </summary>
        public static void Main()
        {
            Program.InitModules();
            Program.ResetState();
            Program.SetUpGame();
            PABCSystem.PABCSystem.__FinalizeModule__();
        }
        /// <summary>
        /// Shrinks the window to one text line, shows the message for 3.5 seconds and stops the
        /// program through Halt.
        /// </summary>
        public static void error(string mes)
        {
            GraphABC.GraphABC.Window().Height = 15;
            GraphABC.GraphABC.Window().Width = 450;
            GraphABC.GraphABC.ClearWindow();
            GraphABC.GraphABC.TextOut(0, 0, mes);
            GraphABC.GraphABC.Redraw();
            PABCSystem.PABCSystem.Sleep(3500);
            PABCSystem.PABCSystem.Halt();
            return;
        }
        /// <summary>
        /// Reads the file name from the console and opens the file for reading. If Reset throws,
        /// error is called and the program stops.
        /// </summary>
        public static void file_init()
        {
            GraphABC.GraphABC.Window().Height = 15;
            GraphABC.GraphABC.Window().Width = 300;
            GraphABC.GraphABC.TextOut(0, 0, "Введите имя файла инструкций");
            PABCSystem.PABCSystem.Read(ref Program.file_name);
            PABCSystem.PABCSystem.Readln();
            PABCSystem.PABCSystem.Assign(Program.InputFile, Program.file_name);
            try
            {
            PABCSystem.PABCSystem.Reset(Program.InputFile);
            }
            catch(Exception)
            {
            Program.error("Ошибка открытия файла");
            }
            return;
        }
        /// <summary>
        /// Scans each line for the parameter prefixes. Pos finds a prefix anywhere in the line, but
        /// Delete then removes that many characters from the start of the line. Height, width, X
        /// and Y are required; D is optional.
        /// </summary>
        public static void read_file()
        {
            bool hasHeight = false;
            bool hasWidth = false;
            bool hasX = false;
            bool hasY = false;
            while (!PABCSystem.PABCSystem.Eof(Program.InputFile))
            {
                PABCSystem.PABCSystem.Readln(Program.InputFile, ref Program.buffer);
                if (PABCSystem.PABCSystem.Pos("HEIGHT = ", Program.buffer, 1) != 0)
                {
                    // Removes the 9 characters of "HEIGHT = ", so "HEIGHT = 10" becomes "10" and
                    // the window becomes 340 pixels tall.
                    PABCSystem.PABCSystem.Delete(ref Program.buffer, 1, 9);
                    try
                    {
                    // Each cell is 34 pixels, so the window size in pixels is the cell count times
                    // 34. A non-numeric value makes StrToInt throw, which leads to error.
                    GraphABC.GraphABC.Window().Height = 34 * PABCSystem.PABCSystem.StrToInt(Program.buffer);
                    }
                    catch(Exception)
                    {
                    Program.error("В файле инструкций введенны некорректные данные");
                    }
                    hasHeight = true;
                }
                // Later checks test the buffer after earlier Delete calls have changed it, so a
                // line is parsed against its remaining text.
                if (PABCSystem.PABCSystem.Pos("WIDTH = ", Program.buffer, 1) != 0)
                {
                    PABCSystem.PABCSystem.Delete(ref Program.buffer, 1, 8);
                    try
                    {
                    GraphABC.GraphABC.Window().Width = 34 * PABCSystem.PABCSystem.StrToInt(Program.buffer);
                    }
                    catch(Exception)
                    {
                    Program.error("В файле инструкций введенны некорректные данные");
                    }
                    hasWidth = true;
                }
                if (PABCSystem.PABCSystem.Pos("X = ", Program.buffer, 1) != 0)
                {
                    PABCSystem.PABCSystem.Delete(ref Program.buffer, 1, 4);
                    try
                    {
                    Program.bot_x = PABCSystem.PABCSystem.StrToInt(Program.buffer);
                    }
                    catch(Exception)
                    {
                    Program.error("В файле инструкций введенны некорректные данные");
                    }
                    hasX = true;
                }
                if (PABCSystem.PABCSystem.Pos("Y = ", Program.buffer, 1) != 0)
                {
                    PABCSystem.PABCSystem.Delete(ref Program.buffer, 1, 4);
                    try
                    {
                    Program.bot_y = PABCSystem.PABCSystem.StrToInt(Program.buffer);
                    }
                    catch(Exception)
                    {
                    Program.error("В файле инструкций введенны некорректные данные");
                    }
                    hasY = true;
                }
                if (PABCSystem.PABCSystem.Pos("D = ", Program.buffer, 1) != 0)
                {
                    PABCSystem.PABCSystem.Delete(ref Program.buffer, 1, 4);
                    try
                    {
                    Program.dly = PABCSystem.PABCSystem.StrToInt(Program.buffer);
                    }
                    catch(Exception)
                    {
                    Program.error("В файле инструкций введенны некорректные данные");
                    }
                }
            }
            // A non-short-circuit OR is used; all four flags are tested either way, and error is
            // called if any is missing.
            if (!hasHeight | !hasWidth | !hasX | !hasY)
            {
            Program.error("Не обнаружены необходимые начальные параметры");
            }
            return;
        }
        /// <summary>
        /// Clears the window and outlines cells as 34-pixel squares from the top-left corner. The
        /// loop limits multiply the window's pixel size by 34.
        /// </summary>
        public static void render_field()
        {
            int row;
            int col;
            GraphABC.GraphABC.ClearWindow();
            row = 0;
            while (row <= GraphABC.GraphABC.Window().Height * 34)
            {
                col = 0;
                while (col <= GraphABC.GraphABC.Window().Width * 34)
                {
                    GraphABC.GraphABC.DrawRectangle(col, row, col + 34, row + 34);
                    col += 34;
                }
                row += 34;
            }
            return;
        }
        /// <summary>
        /// Spins forever so the crash picture stays on screen and no further commands run.
        /// </summary>
        public static void pr_end()
        {
            while (true)
            {
            }
        }
        /// <summary>
        /// Draws a red half-disc on the robot's cell, with its angle range chosen by the side
        /// letter. It then grows the window by 15 pixels for a caption and freezes in pr_end.
        /// Letters other than d, l, r or u draw no pie.
        /// </summary>
        public static void robot_crash(char side)
        {
            GraphABC.GraphABC.Brush().Color = GraphABC.GraphABC.clRed;
            switch (side)
            {
            case 'd':
            GraphABC.GraphABC.FillPie(17 + 34 * (Program.bot_x - 1), 17 + 34 * (Program.bot_y - 1), 5, 180, 360);
            break;
            case 'l':
            GraphABC.GraphABC.FillPie(17 + 34 * (Program.bot_x - 1), 17 + 34 * (Program.bot_y - 1), 5, 90, 270);
            break;
            case 'r':
            GraphABC.GraphABC.FillPie(17 + 34 * (Program.bot_x - 1), 17 + 34 * (Program.bot_y - 1), 5, 270, 450);
            break;
            case 'u':
            GraphABC.GraphABC.FillPie(17 + 34 * (Program.bot_x - 1), 17 + 34 * (Program.bot_y - 1), 5, 0, 180);
            break;
            }
            // The extra 15 pixels below the field make room for the caption written at Height -
            // 15.
            GraphABC.GraphABC.Window().Height = GraphABC.GraphABC.Window().Height + 15;
            GraphABC.GraphABC.TextOut(0, GraphABC.GraphABC.Window().Height - 15, "Робот разбился");
            GraphABC.GraphABC.Redraw();
            Program.pr_end();
            return;
        }
        /// <summary>
        /// Redraws one whole frame: grid, painted cells, then the robot. The fill is only shown on
        /// screen after the final Redraw, because SetUpGame called LockDrawing.
        /// </summary>
        public static void render_player()
        {
            int row;
            int col;
            Program.render_field();
            // The current cell is marked before drawing, so moving with the pen down paints each
            // cell the robot enters, and PenDown paints the cell it stands on.
            if (Program.is_pen_active) Program.colored_cells[Program.bot_y][Program.bot_x] = true;
            GraphABC.GraphABC.Brush().Color = GraphABC.GraphABC.clBlue;
            row = CellGrid.LowerIndex;
            while (row <= CellGrid.UpperIndex)
            {
                col = CellGrid.LowerIndex;
                while (col <= CellGrid.UpperIndex)
                {
                    // Each fill is inset by one pixel on every side, so the grid lines stay
                    // visible. Cell (1,1) fills pixels 1 to 33.
                    if (Program.colored_cells[row][col]) GraphABC.GraphABC.FillRectangle(34 * (col - 1) + 1, 34 * (row - 1) + 1, 34 * col - 1, 34 * row - 1);
                    ++col;
                }
                ++row;
            }
            GraphABC.GraphABC.Brush().Color = GraphABC.GraphABC.clGreen;
            GraphABC.GraphABC.FillCircle(17 + 34 * (Program.bot_x - 1), 17 + 34 * (Program.bot_y - 1), 5);
            GraphABC.GraphABC.Redraw();
            return;
        }
        /// <summary>
        /// Replays the commands against a field whose size comes from the window. For example, a
        /// 340-pixel width gives 10 columns, so Right from column 10 crashes.
        /// </summary>
        public static void start_exec()
        {
            int width = GraphABC.GraphABC.Window().Width / 34;
            int height = GraphABC.GraphABC.Window().Height / 34;
            // Reset reopens the file at its first line, which read_file has already passed.
            PABCSystem.PABCSystem.Reset(Program.InputFile);
            // The buffer is cleared so a leftover "START" from read_file cannot end the skip loop
            // before reading.
            Program.buffer = "";
            // Skips every line up to and including the exact line START. If there is none, the
            // file is used up and no commands run.
            while (!PABCSystem.PABCSystem.Eof(Program.InputFile) & (Program.buffer != "START"))
            {
                PABCSystem.PABCSystem.Readln(Program.InputFile, ref Program.buffer);
            }
            while (!PABCSystem.PABCSystem.Eof(Program.InputFile))
            {
                PABCSystem.PABCSystem.Readln(Program.InputFile, ref Program.buffer);
                // The delay comes before each command, so the previous frame stays visible for dly
                // milliseconds.
                PABCSystem.PABCSystem.Sleep(Program.dly);
                // Only the listed spellings are understood. Any other line changes nothing, but it
                // still takes a delay and a redraw.
                switch (Program.buffer)
                {
                case "Left":
                case "left":
                // A move off the field crashes instead of clamping. Here column 1 is the left
                // edge.
                if (Program.bot_x <= 1) Program.robot_crash('l'); else Program.bot_x -= 1;
                break;
                case "Right":
                case "right":
                if (Program.bot_x >= width) Program.robot_crash('r'); else Program.bot_x += 1;
                break;
                case "Up":
                case "up":
                if (Program.bot_y <= 1) Program.robot_crash('u'); else Program.bot_y -= 1;
                break;
                case "Down":
                case "down":
                if (Program.bot_y >= height) Program.robot_crash('d'); else Program.bot_y += 1;
                break;
                case "PenDown":
                case "pendown":
                Program.is_pen_active = true;
                break;
                case "PenUp":
                case "penup":
                Program.is_pen_active = false;
                break;
                }
                Program.render_player();
            }
            // After the last command, the ending caption is added below the field in the same way
            // robot_crash adds its caption.
            PABCSystem.PABCSystem.Sleep(Program.dly);
            GraphABC.GraphABC.Window().Height = GraphABC.GraphABC.Window().Height + 15;
            GraphABC.GraphABC.TextOut(0, GraphABC.GraphABC.Window().Height - 15, "Конец алгоритма");
            GraphABC.GraphABC.Redraw();
            return;
        }
        /// <summary>
        /// Sets dly to its default before read_file, so a "D = " line can override it. LockDrawing
        /// is turned on before the first frame, so each frame appears only when Redraw is called.
        /// </summary>
        public static void SetUpGame()
        {
            GraphABC.GraphABC.Window().IsFixedSize = true;
            GraphABC.GraphABC.Window().Title = "Simple robot";
            Program.dly = 500;
            Program.file_init();
            Program.read_file();
            GraphABC.GraphABC.LockDrawing();
            Program.render_player();
            GraphABC.GraphABC.Redraw();
            Program.start_exec();
            return;
        }
        /// <summary>
        /// The isInitialized flag makes repeat calls do nothing, so the locale entries are not
        /// added to __CONFIG__ twice.
        /// </summary>
        public static void InitModules()
        {
            if (!Program.isInitialized)
            {
                Program.isInitialized = true;
                PABCSystem.PABCSystem.__CONFIG__.Add("locale", "ru");
                PABCSystem.PABCSystem.__CONFIG__.Add("full_locale", "ru-RU");
                __RedirectIOMode.__RedirectIOMode.__InitModule__();
                GraphABC.GraphABC.__InitModule__();
                PABCSystem.PABCSystem.__InitModule__();
                PABCExtensions.PABCExtensions.__InitModule__();
            }
            return;
        }
        /// <summary>
        /// Prepares the file variable and empty strings. The grid is created only if none exists
        /// yet, so painted cells survive a second call.
        /// </summary>
        public static void ResetState()
        {
            PABCSystem.PABCSystem.TextFileInit(ref Program.InputFile);
            Program.file_name = "";
            Program.buffer = "";
            if (object.ReferenceEquals(Program.colored_cells, null)) Program.colored_cells = new CellGrid();
            return;
        }
    }

    public sealed partial class CellGrid
    {
        /// <summary>
        /// Rows are stored from index 0, while the indexer takes numbers from LowerIndex to
        /// UpperIndex, 1 to 100.
        /// </summary>
        public CellRow[] NullBasedArray;
        public const int LowerIndex = 1;
        public const int UpperIndex = 100;

        /// <summary>
        /// Fills all 100 slots with empty rows, so indexing never returns null after construction.
        /// </summary>
        public CellGrid()
        {
            int index;
            NullBasedArray = new CellRow[UpperIndex];
            index = 0;
            while (index < UpperIndex)
            {
                NullBasedArray[index] = new CellRow();
                ++index;
            }
        }

        /// <summary>
        /// Deep copy: each row is cloned, so changing the copy leaves this grid unchanged.
        /// </summary>
        public CellGrid Clone()
        {
            CellGrid copy;
            int index;
            copy = new CellGrid();
            index = 0;
            while (index < UpperIndex)
            {
                copy.NullBasedArray[index] = this.NullBasedArray[index].Clone();
                ++index;
            }
            return copy;
        }
        /// <summary>
        /// The indexer takes 1-based numbers: grid[1] is element 0, and grid[0] or grid[101] is out
        /// of range. The setter stores a clone, so later edits to the assigned row do not reach the
        /// grid.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("index")]
        internal CellRow this[int param]
        {
            get
            {
            return NullBasedArray[param - 1];
            }
            set
            {
                NullBasedArray[param - 1] = value.Clone();
            }
        }

        /// <summary>
        /// Grids are equal when every pair of rows is equal by value, using CellRow's operator.
        /// </summary>
        public static bool operator ==(CellGrid a, CellGrid b)
        {
            int index;
            index = 0;
            while (index < UpperIndex)
            {
                if (a.NullBasedArray[index] != b.NullBasedArray[index]){
                return false;
                }
                ++index;
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first pair of rows that differs.
        /// </summary>
        public static bool operator !=(CellGrid a, CellGrid b)
        {
            int index;
            index = 0;
            while (index < UpperIndex)
            {
                if (a.NullBasedArray[index] != b.NullBasedArray[index]){
                return true;
                }
                ++index;
            }
            return false;
        }
    }

    public sealed partial class CellRow : System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<bool>
    {
        /// <summary>
        /// Holds exactly 100 cells, stored from 0 but addressed from 1 by the indexer.
        /// </summary>
        public bool[] NullBasedArray;
        public CellRow()
        {
            this.NullBasedArray = new bool[100];
        }

        /// <summary>
        /// Array.Copy copies all 100 values into a fresh row, so the two rows share no storage.
        /// </summary>
        public CellRow Clone()
        {
            CellRow copy;
            copy = new CellRow();
            System.Array.Copy(this.NullBasedArray, copy.NullBasedArray, 100);
            return copy;
        }
        /// <summary>
        /// param 1 maps to element 0, so the valid range is 1 to 100.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("index")]
        internal bool this[int param]
        {
            get
            {
            return NullBasedArray[param - 1];
            }
            set
            {
                NullBasedArray[param - 1] = value;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.NullBasedArray.GetEnumerator();
        }

        /// <summary>
        /// Enumerates all 100 stored values in index order.
        /// </summary>
        public System.Collections.Generic.IEnumerator<bool> GetEnumerator()
        {
            return ((System.Collections.Generic.IEnumerable<bool>)this.NullBasedArray).GetEnumerator();
        }

        /// <summary>
        /// Two rows are equal only if all 100 cells match.
        /// </summary>
        public static bool operator ==(CellRow a, CellRow b)
        {
            int index;
            index = 0;
            while (index < 100)
            {
                if (!(a.NullBasedArray[index] == b.NullBasedArray[index])){
                return false;
                }
                ++index;
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first cell that differs.
        /// </summary>
        public static bool operator !=(CellRow a, CellRow b)
        {
            int index;
            index = 0;
            while (index < 100)
            {
                if (!(a.NullBasedArray[index] == b.NullBasedArray[index])){
                return true;
                }
                ++index;
            }
            return false;
        }
    }
}

public partial class UsedNamespacesAttribute : Attribute
{
    /// <summary>
    /// Holds the string passed to the constructor as it was given.
    /// </summary>
    public string Namespaces;
    public int count;
    public UsedNamespacesAttribute(int count, string namespaces)
    {
        this.count = count;
        this.Namespaces = namespaces;
    }
}
