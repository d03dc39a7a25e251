// Stand-in for ScottPlot 4 (WinForms), written for TempPatrol - not the real library.
// The plottables the chart code adds: signal, crosshair, horizontal span, annotation, vertical line.
// Nothing here can be dragged: DragEnabled and Dragged exist because the callers set them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ScottPlot.Plottable
{
    internal interface IDrawable
    {
        bool IsVisible { get; }
        void Draw(Graphics g, Dims d);
    }

    /// <summary>Evenly spaced values: x of point i = OffsetX + i / SampleRate, y = value * ScaleY + OffsetY.</summary>
    public class SignalPlot : IDrawable
    {
        readonly double[] ys;
        public double SampleRate { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double ScaleY { get; set; } = 1;
        public int MinRenderIndex { get; set; }
        public int MaxRenderIndex { get; set; }
        public Color Color { get; set; }
        public double LineWidth { get; set; } = 1;
        public LineStyle LineStyle { get; set; } = LineStyle.Solid;
        public MarkerShape MarkerShape { get; set; } = MarkerShape.none;
        public bool Smooth { get; set; }            // always drawn as straight segments
        public string Label { get; set; }
        public bool IsVisible { get; set; } = true;

        internal SignalPlot(double[] ys, double sampleRate)
        {
            this.ys = ys ?? new double[0];
            SampleRate = sampleRate;
            MaxRenderIndex = this.ys.Length - 1;
        }

        double X(int i) => OffsetX + i / SampleRate;
        double Y(int i) => ys[i] * ScaleY + OffsetY;
        int First => Math.Max(MinRenderIndex, 0);
        int Last => Math.Min(MaxRenderIndex, ys.Length - 1);
        int Index(double x) { double i = (x - OffsetX) * SampleRate; return i > int.MaxValue / 2 ? int.MaxValue / 2 : i < int.MinValue / 2 ? int.MinValue / 2 : double.IsNaN(i) ? 0 : (int)Math.Round(i); }

        /// <summary>The rendered point whose x is nearest to x: (x, y, index).</summary>
        public (double x, double y, int index) GetPointNearestX(double x)
        {
            int i = Math.Max(Math.Min(Index(x), Last), First);
            i = Math.Max(Math.Min(i, ys.Length - 1), 0);
            return ys.Length == 0 ? (x, 0, 0) : (X(i), Y(i), i);
        }

        /// <summary>Min and max of the data values (as stored, not scaled) of the rendered points
        /// with xMin &lt;= x &lt;= xMax; if none lies inside, of the rendered points nearest to it.</summary>
        public (double yMin, double yMax) GetYDataRange(double xMin, double xMax)
        {
            if (Last < First) return (0, 0);
            int a = Math.Max(Math.Min(Index(xMin), Last), First), b = Math.Max(Math.Min(Index(xMax), Last), First);
            if (a > b) { var t = a; a = b; b = t; }
            if (a < b && X(a) < Math.Min(xMin, xMax)) a++;
            if (a < b && X(b) > Math.Max(xMin, xMax)) b--;
            double lo = double.PositiveInfinity, hi = double.NegativeInfinity;
            for (int i = a; i <= b; i++)
                if (!double.IsNaN(ys[i])) { lo = Math.Min(lo, ys[i]); hi = Math.Max(hi, ys[i]); }
            return lo > hi ? (0, 0) : (lo, hi);
        }

        void IDrawable.Draw(Graphics g, Dims d)
        {
            if (!(SampleRate > 0) || Last < First) return;
            // only the points inside the view, plus one on each side
            int a = Math.Max(First, Index(Math.Min(d.XMin, d.XMax)) - 2), b = Math.Min(Last, Index(Math.Max(d.XMin, d.XMax)) + 2);
            var pts = new List<PointF>();
            using (var pen = new Pen(Color, (float)Math.Max(LineWidth, 0.5)) { LineJoin = LineJoin.Round })
            {
                if (b - a > 2 * d.Area.Width)
                {
                    // more points than pixels: one low and one high point per pixel column
                    int col = int.MinValue; float lo = 0, hi = 0;
                    for (int i = a; i <= b + 1; i++)
                    {
                        float px = i <= b ? d.X(X(i)) : float.MaxValue, py = i <= b ? d.Y(Y(i)) : 0;
                        if (float.IsNaN(py)) continue;
                        int c = px >= int.MaxValue ? int.MaxValue : (int)px;
                        if (c == col) { lo = Math.Min(lo, py); hi = Math.Max(hi, py); continue; }
                        if (col != int.MinValue) { pts.Add(new PointF(col, lo)); pts.Add(new PointF(col, hi)); }
                        col = c; lo = hi = py;
                    }
                    var smoothing = g.SmoothingMode;
                    g.SmoothingMode = SmoothingMode.None;   // anti-aliasing dense columns is slow in libgdiplus
                    if (pts.Count > 1) g.DrawLines(pen, pts.ToArray());
                    g.SmoothingMode = smoothing;
                    return;
                }
                for (int i = a; i <= b + 1; i++)
                {
                    var p = i <= b ? new PointF(d.X(X(i)), d.Y(Y(i))) : new PointF(float.NaN, float.NaN);
                    if (!float.IsNaN(p.X) && !float.IsNaN(p.Y)) { pts.Add(p); continue; }
                    if (pts.Count > 1) g.DrawLines(pen, pts.ToArray());   // a gap ends the line
                    pts.Clear();
                }
            }
        }
    }

    /// <summary>A line of the crosshair; only its visibility is used.</summary>
    public class HLine
    {
        public bool IsVisible { get; set; } = true;
    }

    /// <summary>Vertical line at X with its value on the X axis; horizontal line at Y.</summary>
    public class Crosshair : IDrawable
    {
        public double X { get; set; }
        public double Y { get; set; }
        public bool IsVisible { get; set; } = true;
        public HLine HorizontalLine { get; } = new HLine();
        public bool IsVisibleY { get => HorizontalLine.IsVisible; set => HorizontalLine.IsVisible = value; }
        public bool IsDateTimeX { get; set; }
        public string StringFormatX { get; set; } = "F2";
        internal Color Color = Color.FromArgb(200, Color.Red);

        bool InX(Dims d) => X >= Math.Min(d.XMin, d.XMax) && X <= Math.Max(d.XMin, d.XMax);
        bool InY(Dims d) => Y >= Math.Min(d.YMin, d.YMax) && Y <= Math.Max(d.YMin, d.YMax);

        void IDrawable.Draw(Graphics g, Dims d)
        {
            using (var pen = new Pen(Color) { DashStyle = DashStyle.Dash })
            {
                if (InX(d)) g.DrawLine(pen, d.X(X), d.Area.Top, d.X(X), d.Area.Bottom);
                if (HorizontalLine.IsVisible && InY(d)) g.DrawLine(pen, d.Area.Left, d.Y(Y), d.Area.Right, d.Y(Y));
            }
        }

        // value boxes over the axes, drawn after the axes
        internal void DrawLabels(Graphics g, Dims d)
        {
            if (InX(d))
            {
                string text = !IsDateTimeX ? X.ToString(StringFormatX)
                    : X > -657435 && X < 2958466 ? DateTime.FromOADate(X).ToString(StringFormatX) : "";
                var s = g.MeasureString(text, Plot.TickFont);
                Box(g, text, d.X(X) - s.Width / 2, d.Area.Bottom + 1, s);
            }
            if (HorizontalLine.IsVisible && InY(d))
            {
                string text = Y.ToString("G6");
                var s = g.MeasureString(text, Plot.TickFont);
                Box(g, text, d.Area.Left - s.Width - 1, d.Y(Y) - s.Height / 2, s);
            }
        }

        void Box(Graphics g, string text, float x, float y, SizeF s)
        {
            using (var b = new SolidBrush(Color)) g.FillRectangle(b, x, y, s.Width, s.Height);
            using (var b = new SolidBrush(Color.White)) g.DrawString(text, Plot.TickFont, b, x, y);
        }
    }

    /// <summary>Shaded band between X1 and X2 over the full height.</summary>
    public class HSpan : IDrawable
    {
        public double X1 { get; set; }
        public double X2 { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool DragEnabled { get; set; }
        public event EventHandler Dragged { add { } remove { } }   // never raised: no dragging here
        internal Color Color = Color.FromArgb(60, Color.DodgerBlue);

        void IDrawable.Draw(Graphics g, Dims d)
        {
            float a = Math.Min(d.X(X1), d.X(X2)), b = Math.Max(d.X(X1), d.X(X2));
            using (var br = new SolidBrush(Color)) g.FillRectangle(br, a, d.Area.Top, b - a, d.Area.Height);
            using (var p = new Pen(Color.FromArgb(160, Color))) { g.DrawLine(p, a, d.Area.Top, a, d.Area.Bottom); g.DrawLine(p, b, d.Area.Top, b, d.Area.Bottom); }
        }
    }

    /// <summary>Text box whose top-left corner is at the coordinate (X, Y), kept inside the data area.</summary>
    public class Annotation : IDrawable
    {
        public string Label { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public bool IsVisible { get; set; } = true;

        void IDrawable.Draw(Graphics g, Dims d)
        {
            if (string.IsNullOrEmpty(Label)) return;
            var s = g.MeasureString(Label, Plot.TickFont);
            float w = s.Width + 8, h = s.Height + 8;
            float x = Math.Max(d.Area.Left + 4, Math.Min(d.X(X), d.Area.Right - w - 4));
            float y = Math.Max(d.Area.Top + 4, Math.Min(d.Y(Y), d.Area.Bottom - h - 4));
            using (var b = new SolidBrush(Color.FromArgb(230, 255, 255, 225))) g.FillRectangle(b, x, y, w, h);
            using (var p = new Pen(Color.Black)) g.DrawRectangle(p, x, y, w, h);
            using (var b = new SolidBrush(Color.Black)) g.DrawString(Label, Plot.TickFont, b, x + 4, y + 4);
        }
    }

    /// <summary>Vertical line at X.</summary>
    public class VLine : IDrawable
    {
        public double X { get; set; }
        public Color Color { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool DragEnabled { get; set; }      // stored only: no dragging here

        void IDrawable.Draw(Graphics g, Dims d)
        {
            using (var p = new Pen(Color)) g.DrawLine(p, d.X(X), d.Area.Top, d.X(X), d.Area.Bottom);
        }
    }
}
