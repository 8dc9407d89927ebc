// Stand-in for PascalABC.NET's graphics module GraphABC: only the members that Simple robot calls.
// The program draws into a picture; a Windows Forms window, running on its own thread, shows it.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace GraphABC
{
    public class GraphABCWindow
    {
        public string Title
        {
            set { GraphABC.OnForm(() => GraphABC.form.Text = value); }
        }

        public bool IsFixedSize
        {
            set
            {
                GraphABC.OnForm(() =>
                {
                    GraphABC.form.FormBorderStyle = value ? FormBorderStyle.FixedSingle : FormBorderStyle.Sizable;
                    GraphABC.form.MaximizeBox = !value;
                });
            }
        }

        public int Width
        {
            get { return GraphABC.picture.Width; }
            set { GraphABC.SetSize(value, Height); }
        }

        public int Height
        {
            get { return GraphABC.picture.Height; }
            set { GraphABC.SetSize(Width, value); }
        }
    }

    public class GraphABCBrush
    {
        public Color Color;
    }

    public static class GraphABC
    {
        public static readonly Color clRed = Color.Red;
        public static readonly Color clGreen = Color.Green;
        public static readonly Color clBlue = Color.Blue;

        internal static Form form;
        internal static Bitmap picture;
        static Graphics canvas;
        static PictureBox view;
        static bool locked;
        static GraphABCWindow window = new GraphABCWindow();
        static GraphABCBrush brush = new GraphABCBrush();

        // Opens the window; the program goes on on its own thread. Closing the window ends the program.
        public static void __InitModule__()
        {
            var ready = new ManualResetEvent(false);
            picture = new Bitmap(640, 480);
            canvas = Graphics.FromImage(picture);
            canvas.Clear(Color.White);
            new Thread(() =>
            {
                form = new Form { ClientSize = picture.Size };
                view = new PictureBox { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Shown += (sender, e) => ready.Set();
                form.FormClosed += (sender, e) => Environment.Exit(0);
                Application.Run(form);
            }).Start();
            ready.WaitOne();
            Redraw();
        }

        internal static void OnForm(Action action)
        {
            form.Invoke(action);
        }

        // Gives the picture a new size, keeping what is drawn on it.
        internal static void SetSize(int width, int height)
        {
            var resized = new Bitmap(width, height);
            var resizedCanvas = Graphics.FromImage(resized);
            resizedCanvas.Clear(Color.White);
            resizedCanvas.DrawImage(picture, 0, 0, picture.Width, picture.Height);
            canvas.Dispose();
            picture.Dispose();
            picture = resized;
            canvas = resizedCanvas;
            OnForm(() => form.ClientSize = new Size(width, height));
            Drawn();
        }

        static void Drawn()
        {
            if (!locked) Redraw();
        }

        public static GraphABCWindow Window()
        {
            return window;
        }

        public static GraphABCBrush Brush()
        {
            return brush;
        }

        public static void LockDrawing()
        {
            locked = true;
        }

        public static void Redraw()
        {
            var shown = (Bitmap)picture.Clone();
            OnForm(() =>
            {
                if (view.Image != null) view.Image.Dispose();
                view.Image = shown;
            });
        }

        public static void ClearWindow()
        {
            canvas.Clear(Color.White);
            Drawn();
        }

        public static void TextOut(int x, int y, string s)
        {
            canvas.DrawString(s, SystemFonts.DefaultFont, Brushes.Black, x, y);
            Drawn();
        }

        // The outline of the rectangle from (x1, y1) up to, not including, (x2, y2).
        public static void DrawRectangle(int x1, int y1, int x2, int y2)
        {
            canvas.DrawRectangle(Pens.Black, x1, y1, x2 - x1 - 1, y2 - y1 - 1);
            Drawn();
        }

        public static void FillRectangle(int x1, int y1, int x2, int y2)
        {
            using (var fill = new SolidBrush(brush.Color)) canvas.FillRectangle(fill, x1, y1, x2 - x1, y2 - y1);
            Drawn();
        }

        public static void FillCircle(int x, int y, int r)
        {
            using (var fill = new SolidBrush(brush.Color)) canvas.FillEllipse(fill, x - r, y - r, 2 * r, 2 * r);
            Drawn();
        }

        // Angles in degrees, counter-clockwise from the x axis as on paper; System.Drawing counts them clockwise.
        public static void FillPie(int x, int y, int r, int a1, int a2)
        {
            using (var fill = new SolidBrush(brush.Color)) canvas.FillPie(fill, x - r, y - r, 2 * r, 2 * r, -a2, a2 - a1);
            Drawn();
        }
    }
}
