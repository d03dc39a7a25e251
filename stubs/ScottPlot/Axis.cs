// Stand-in for ScottPlot 4 (WinForms), written for TempPatrol - not the real library.
// Axes (ticks, grid colour, axis colour, label) and the legend of the signal labels.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ScottPlot.Plottable;
using ScottPlot.Ticks;
using SD = System.Drawing;

namespace ScottPlot.Ticks
{
    /// <summary>
    /// Only Second exists in this stub, while the ScottPlot 4 enum also has larger units such as
    /// Minute, Hour and Day.
    /// </summary>
    public enum DateTimeUnit { Second }
}

namespace ScottPlot.Renderable
{
    internal struct Tick
    {
        public double Pos; public string Text;
        public Tick(double pos, string text) { Pos = pos; Text = text; }
    }

    public class AxisLabel
    {
        public string Label { get; set; } = "";
        internal SD.Color Color = SD.Color.Black;
    }

    public class Axis
    {
        readonly bool isX;
        double[] manualPos; string[] manualText;
        bool dateTime;
        double spacing;                 // minimum automatic tick step (days when dateTime)
        internal SD.Color GridColor = SD.Color.FromArgb(40, 0, 0, 0);
        internal SD.Color LineColor = SD.Color.Black;
        public AxisLabel AxisLabel { get; } = new AxisLabel();

        internal Axis(bool isX) { this.isX = isX; }

        public void ManualTickPositions(double[] positions, string[] labels) { manualPos = positions; manualText = labels; }
        public void AutomaticTickPositions() { manualPos = null; manualText = null; }
        public void DateTimeFormat(bool enable) { dateTime = enable; }
        /// <summary>
        /// The unit argument is ignored and spacing is always read as seconds, then stored in days.
        /// It only sets the smallest step that the automatic date ticks may pick, whereas ScottPlot
        /// 4 honours the given unit and places ticks at that spacing.
        /// </summary>
        public void ManualTickSpacing(double spacing, DateTimeUnit unit) { this.spacing = spacing / 86400.0; }
        public void MajorGrid(Color color) { GridColor = color; }
        /// <summary>Colour of the axis line, ticks, tick labels and axis label.</summary>
        public void Color(Color color) { LineColor = color; AxisLabel.Color = color; }
        public void Label(string label, Color? color = null)
        {
            AxisLabel.Label = label ?? "";
            if (color.HasValue) AxisLabel.Color = color.Value;
        }

        static readonly double[] dateSteps = { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400 };

        internal List<Tick> GetTicks(double min, double max, float pixels)
        {
            var ticks = new List<Tick>();
            if (max < min) { var t = min; min = max; max = t; }
            if (!(max > min) || double.IsInfinity(max - min)) return ticks;
            double eps = (max - min) * 1e-9;
            if (manualPos != null)
            {
                int n = Math.Min(manualPos.Length, manualText?.Length ?? 0);
                for (int i = 0; i < n; i++)
                    if (manualPos[i] >= min - eps && manualPos[i] <= max + eps)
                        ticks.Add(new Tick(manualPos[i], (manualText[i] ?? "").Replace("\r\n", "\n")));
                return ticks;
            }
            int most = Math.Max(2, (int)(Math.Max(pixels, 1) / (isX ? (dateTime ? 110 : 80) : 40)));
            double step;
            if (dateTime)
            {
                step = dateSteps.Select(s => s / 86400.0).FirstOrDefault(s => s >= spacing && (max - min) / s <= most);
                if (step == 0) step = Math.Ceiling((max - min) / most);   // whole days
            }
            else
            {
                double raw = (max - min) / most, mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
                step = new[] { 1, 2, 5, 10 }.Select(m => m * mag).First(s => s >= raw);
            }
            string fmt = step >= 1 ? "yy-MM-dd" : (max - min) > 1 ? "yy-MM-dd\nHH:mm:ss" : "HH:mm:ss";
            for (double k = Math.Ceiling(min / step); k * step <= max + eps && ticks.Count < 200; k++)
            {
                double v = k * step;
                string text = !dateTime ? Math.Round(v, 10).ToString("G6")
                    : v > -657435 && v < 2958466 ? DateTime.FromOADate(v).ToString(fmt) : "";
                ticks.Add(new Tick(v, text));
            }
            return ticks;
        }

        internal void DrawX(Graphics g, Dims d, List<Tick> ticks)
        {
            var a = d.Area;
            using (var pen = new Pen(LineColor))
            using (var brush = new SolidBrush(LineColor))
            using (var sf = new StringFormat { Alignment = StringAlignment.Center })
            {
                g.DrawLine(pen, a.Left, a.Bottom, a.Right, a.Bottom);
                g.DrawLine(pen, a.Left, a.Top, a.Right, a.Top);
                float lastRight = float.MinValue, textBottom = a.Bottom + 6;
                foreach (var t in ticks.OrderBy(t => t.Pos))
                {
                    float x = d.X(t.Pos);
                    g.DrawLine(pen, x, a.Bottom, x, a.Bottom + 4);
                    var size = g.MeasureString(t.Text, Plot.TickFont);
                    if (x - size.Width / 2 < lastRight + 4) continue;   // no overlapping labels
                    g.DrawString(t.Text, Plot.TickFont, brush, x, a.Bottom + 6, sf);
                    lastRight = x + size.Width / 2;
                    textBottom = Math.Max(textBottom, a.Bottom + 6 + size.Height);
                }
                if (AxisLabel.Label.Length > 0)
                    using (var lb = new SolidBrush(AxisLabel.Color))
                        g.DrawString(AxisLabel.Label, Plot.LabelFont, lb, a.Left + a.Width / 2, textBottom + 2, sf);
            }
        }

        internal void DrawY(Graphics g, Dims d, List<Tick> ticks)
        {
            var a = d.Area;
            using (var pen = new Pen(LineColor))
            using (var brush = new SolidBrush(LineColor))
            using (var sf = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            {
                g.DrawLine(pen, a.Left, a.Top, a.Left, a.Bottom);
                g.DrawLine(pen, a.Right, a.Top, a.Right, a.Bottom);
                float widest = 0;
                foreach (var t in ticks)
                {
                    float y = d.Y(t.Pos);
                    g.DrawLine(pen, a.Left - 4, y, a.Left, y);
                    g.DrawString(t.Text, Plot.TickFont, brush, a.Left - 6, y, sf);
                    widest = Math.Max(widest, g.MeasureString(t.Text, Plot.TickFont).Width);
                }
                if (AxisLabel.Label.Length > 0)
                    using (var lb = new SolidBrush(AxisLabel.Color))
                    using (var cf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far })
                    {
                        var state = g.Save();
                        g.TranslateTransform(a.Left - 6 - widest - 2, a.Top + a.Height / 2);
                        g.RotateTransform(-90);
                        g.DrawString(AxisLabel.Label, Plot.LabelFont, lb, 0, 0, cf);
                        g.Restore(state);
                    }
            }
        }
    }

    /// <summary>Box in the lower right of the data area listing the labelled, visible signals.</summary>
    public class Legend
    {
        public bool IsVisible { get; set; }

        internal void Draw(Graphics g, Dims d, IEnumerable<SignalPlot> signals)
        {
            var rows = signals.Where(s => s.IsVisible && !string.IsNullOrEmpty(s.Label)).ToList();
            if (rows.Count == 0) return;
            var sizes = rows.Select(s => g.MeasureString(s.Label, Plot.TickFont)).ToList();
            float rowH = sizes.Max(s => s.Height) + 2, textW = sizes.Max(s => s.Width);
            float w = 8 + 24 + 4 + textW + 6, h = rows.Count * rowH + 8;
            float x0 = d.Area.Right - w - 8, y0 = d.Area.Bottom - h - 8;
            using (var back = new SolidBrush(SD.Color.FromArgb(230, 255, 255, 255)))
                g.FillRectangle(back, x0, y0, w, h);
            using (var border = new Pen(SD.Color.Black)) g.DrawRectangle(border, x0, y0, w, h);
            for (int i = 0; i < rows.Count; i++)
            {
                float y = y0 + 4 + i * rowH + rowH / 2;
                using (var p = new Pen(rows[i].Color, (float)Math.Min(Math.Max(rows[i].LineWidth, 1), 4)))
                    g.DrawLine(p, x0 + 8, y, x0 + 32, y);
                using (var b = new SolidBrush(SD.Color.Black))
                    g.DrawString(rows[i].Label, Plot.TickFont, b, x0 + 36, y - sizes[i].Height / 2);
            }
        }
    }
}
