// Stand-in for ScottPlot 4 (WinForms), written for TempPatrol - not the real library.
// Only the members that Wid_Chart.cs and chart_curve.cs call. The Plot keeps the axis limits
// and the plottables, maps pixels <-> coordinates and draws everything with GDI+ (Draw);
// FormsPlot paints with that routine and SaveFig writes the same drawing as a PNG.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using ScottPlot.Plottable;
using ScottPlot.Renderable;

namespace ScottPlot
{
    public enum LineStyle { Solid }
    public enum MarkerShape { none }

    public struct Pixel
    {
        public float X, Y;
        public Pixel(float x, float y) { X = x; Y = y; }
    }

    public struct AxisLimits
    {
        public double XMin, XMax, YMin, YMax;
    }

    public class Plot
    {
        public Axis XAxis { get; } = new Axis(true);
        public Axis YAxis { get; } = new Axis(false);

        readonly List<IDrawable> items = new List<IDrawable>();
        readonly Legend legend = new Legend();
        double xMin = -10, xMax = 10, yMin = -10, yMax = 10;
        Color figureBack = Color.White, dataBack = Color.White;
        float width, height;                 // figure size in pixels
        RectangleF lastArea; SizeF lastSize; // data area of the last drawing at the figure size

        internal static readonly Font TickFont = new Font(FontFamily.GenericSansSerif, 9f);
        internal static readonly Font LabelFont = new Font(FontFamily.GenericSansSerif, 11f);
        static Graphics measure;

        public Plot(int width = 800, int height = 600) { Resize(width, height); }

        internal void Resize(float w, float h) { if (w >= 1 && h >= 1) { width = w; height = h; } }

        /// <summary>Height of the data area in pixels (a float, so pixel offsets divide into fractions).</summary>
        public float Height => DataArea().Height;

        public AxisLimits GetAxisLimits() => new AxisLimits { XMin = xMin, XMax = xMax, YMin = yMin, YMax = yMax };

        public void SetAxisLimits(double? xMin = null, double? xMax = null, double? yMin = null, double? yMax = null)
        {
            if (xMin.HasValue) this.xMin = xMin.Value;
            if (xMax.HasValue) this.xMax = xMax.Value;
            if (yMin.HasValue) this.yMin = yMin.Value;
            if (yMax.HasValue) this.yMax = yMax.Value;
        }
        public void SetAxisLimitsX(double xMin, double xMax) => SetAxisLimits(xMin, xMax);
        public void SetAxisLimitsY(double yMin, double yMax) => SetAxisLimits(null, null, yMin, yMax);

        public void AxisScaleLock(bool enable) { } // nothing rescales here, so there is nothing to lock

        public void Style(Color? figureBackground = null, Color? dataBackground = null)
        {
            if (figureBackground.HasValue) figureBack = figureBackground.Value;
            if (dataBackground.HasValue) dataBack = dataBackground.Value;
        }

        public SignalPlot AddSignal(double[] ys, double sampleRate = 1, Color? color = null, string label = null)
            => Add(new SignalPlot(ys, sampleRate) { Color = color ?? Color.Blue, Label = label });
        public Crosshair AddCrosshair(double x, double y) => Add(new Crosshair { X = x, Y = y });
        public HSpan AddHorizontalSpan(double xMin, double xMax) => Add(new HSpan { X1 = xMin, X2 = xMax });
        public Annotation AddAnnotation(string label, double x, double y) => Add(new Annotation { Label = label, X = x, Y = y });
        public VLine AddVerticalLine(double x, Color? color = null) => Add(new VLine { X = x, Color = color ?? Color.Black });
        T Add<T>(T item) where T : IDrawable { items.Add(item); return item; }

        public void Clear() => items.Clear();

        /// <summary>Shows the legend (labels of the signals) and returns it.</summary>
        public Legend Legend() { legend.IsVisible = true; return legend; }

        public double GetCoordinateX(float xPixel) => Map(DataArea()).XCoord(xPixel);
        internal double GetCoordinateY(float yPixel) => Map(DataArea()).YCoord(yPixel);

        /// <summary>Writes the drawing as a PNG; without a size (or with 0), at the figure's current size.</summary>
        public void SaveFig(string path, int? width = null, int? height = null)
        {
            int w = Math.Max(1, width > 0 ? width.Value : (int)this.width), h = Math.Max(1, height > 0 ? height.Value : (int)this.height);
            using (var bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(bmp)) Draw(g, w, h);
                bmp.Save(path, ImageFormat.Png);
            }
        }

        // ---- layout and drawing ----

        RectangleF DataArea()
        {
            if (lastSize.Width == width && lastSize.Height == height && lastArea.Width > 0) return lastArea;
            if (measure == null) measure = Graphics.FromImage(new Bitmap(1, 1));
            return Layout(measure, width, height, out _, out _);
        }

        Dims Map(RectangleF area) => new Dims(area, xMin, xMax, yMin, yMax);

        RectangleF Layout(Graphics g, float w, float h, out List<Tick> xt, out List<Tick> yt)
        {
            xt = XAxis.GetTicks(xMin, xMax, w - 100);
            yt = YAxis.GetTicks(yMin, yMax, h - 80);
            float yw = 0, xh = g.MeasureString("0", TickFont).Height, xw = 0;
            foreach (var t in yt) yw = Math.Max(yw, g.MeasureString(t.Text, TickFont).Width);
            foreach (var t in xt) { var s = g.MeasureString(t.Text, TickFont); xh = Math.Max(xh, s.Height); xw = Math.Max(xw, s.Width); }
            float lh = g.MeasureString("Ag", LabelFont).Height;
            float left = 8 + yw + 6 + (YAxis.AxisLabel.Label.Length > 0 ? lh + 2 : 0);
            float bottom = 6 + xh + 6 + lh + 2;   // room for the axis title, given or not
            float top = 12, right = Math.Max(15, xw / 2 + 4);
            return new RectangleF(left, top, Math.Max(1, w - left - right), Math.Max(1, h - top - bottom));
        }

        /// <summary>Draws the whole figure; used for the control and for SaveFig.</summary>
        internal void Draw(Graphics g, float w, float h)
        {
            var area = Layout(g, w, h, out var xt, out var yt);
            if (w == width && h == height) { lastArea = area; lastSize = new SizeF(w, h); }
            var d = Map(area);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Color.White);
            using (var b = new SolidBrush(figureBack)) g.FillRectangle(b, 0, 0, w, h);
            using (var b = new SolidBrush(dataBack)) g.FillRectangle(b, area);

            // grid and plottables, clipped to the data area
            g.SetClip(area);
            using (var p = new Pen(XAxis.GridColor)) foreach (var t in xt) g.DrawLine(p, d.X(t.Pos), area.Top, d.X(t.Pos), area.Bottom);
            using (var p = new Pen(YAxis.GridColor)) foreach (var t in yt) g.DrawLine(p, area.Left, d.Y(t.Pos), area.Right, d.Y(t.Pos));
            foreach (var item in items) if (item.IsVisible) item.Draw(g, d);
            if (legend.IsVisible) legend.Draw(g, d, items.OfType<SignalPlot>());
            g.ResetClip();

            // frame, ticks and labels
            XAxis.DrawX(g, d, xt);
            YAxis.DrawY(g, d, yt);
            foreach (var c in items.OfType<Crosshair>()) if (c.IsVisible) c.DrawLabels(g, d);
        }
    }

    /// <summary>One drawing's data area and axis limits: converts coordinates to pixels and back.</summary>
    internal sealed class Dims
    {
        public readonly RectangleF Area;
        public readonly double XMin, YMin, XSpan, YSpan;
        public Dims(RectangleF area, double xMin, double xMax, double yMin, double yMax)
        {
            Area = area; XMin = xMin; YMin = yMin;
            XSpan = xMax - xMin; YSpan = yMax - yMin;
            if (XSpan == 0 || double.IsNaN(XSpan) || double.IsInfinity(XSpan)) XSpan = 1;
            if (YSpan == 0 || double.IsNaN(YSpan) || double.IsInfinity(YSpan)) YSpan = 1;
        }
        public double XMax => XMin + XSpan;
        public double YMax => YMin + YSpan;
        public float X(double x) => Limit(Area.Left + (x - XMin) / XSpan * Area.Width);
        public float Y(double y) => Limit(Area.Bottom - (y - YMin) / YSpan * Area.Height);
        public double XCoord(float px) => XMin + (px - Area.Left) / Area.Width * XSpan;
        public double YCoord(float py) => YMin + (Area.Bottom - py) / Area.Height * YSpan;
        // keep far-away points within what libgdiplus/cairo can draw; NaN stays NaN
        static float Limit(double v) => (float)(v > 1e5 ? 1e5 : v < -1e5 ? -1e5 : v);
    }
}
