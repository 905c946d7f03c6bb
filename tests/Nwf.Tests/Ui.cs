using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Opens the example host's screen and drives its controls the way the window system would.
static class Ui
{
    public static ExampleScreen Open()
    {
        ExampleScreen f = new ExampleScreen { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0) };
        f.Show();
        Pump();
        return f;
    }

    public static void Pump()
    {
        for (int i = 0; i < 6; i++)
        {
            Application.DoEvents();
            Thread.Sleep(25);
        }
    }

    // Raises an event through the control's own On* method, so only attached handlers run.
    public static void Raise(Control c, string method, EventArgs e)
    {
        typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
            .Invoke(c, new object[] { e });
    }

    public static KeyEventArgs Key(Keys k) => new KeyEventArgs(k);

    public static Color Pixel(Control c, int x, int y)
    {
        Point p = c.PointToScreen(new Point(x, y));
        using (Bitmap b = new Bitmap(1, 1))
        {
            using (Graphics g = Graphics.FromImage(b))
                g.CopyFromScreen(p, Point.Empty, new Size(1, 1));
            return b.GetPixel(0, 0);
        }
    }

    public static bool Same(Color a, Color b) => a.R == b.R && a.G == b.G && a.B == b.B;
}
