// Stand-in for Steema TeeChart (TeeChart.Lite.dll): the chart control and its series collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart
{
    /// <summary>The series of a chart, in drawing order.</summary>
    public class SeriesCollection : IEnumerable<Series>
    {
        private readonly List<Series> items = new List<Series>();
        private readonly TChart chart;

        internal SeriesCollection(TChart chart) { this.chart = chart; }

        /// <summary>The series at <paramref name="index"/>.</summary>
        public Series this[int index] { get { return items[index]; } }

        /// <summary>Number of series.</summary>
        public int Count { get { return items.Count; } }

        /// <summary>Adds a series to the chart.</summary>
        public Series Add(Series series)
        {
            if (series == null)
                throw new ArgumentNullException("series");
            items.Add(series);
            series.Chart = chart;
            chart.Invalidate();
            return series;
        }

        public IEnumerator<Series> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>
    /// A chart control: each active series is drawn as a polyline over the left and bottom axes,
    /// with labels, grid, axis titles, an optional header and a legend.
    /// </summary>
    public class TChart : Control
    {
        private static readonly Color[] Palette =
        {
            Color.Red, Color.Green, Color.Yellow, Color.Blue, Color.White, Color.Gray, Color.Fuchsia,
            Color.Teal, Color.Navy, Color.Maroon, Color.Lime, Color.Olive, Color.Purple, Color.Silver
        };

        /// <summary>Creates an empty chart (black plot, white text: the series colours the program picks are light).</summary>
        public TChart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            Buffered = true;
            BackColor = Color.Black;
            ForeColor = Color.White;
            Series = new SeriesCollection(this);
            Axes = new Axes(this);
            Legend = new Legend(this);
            Header = new ChartTitle(this);
            Graphics3D = new Graphics3D(this);
        }

        /// <summary>The chart's series.</summary>
        public SeriesCollection Series { get; private set; }

        /// <summary>Left and bottom axes.</summary>
        public Axes Axes { get; private set; }

        /// <summary>The legend box.</summary>
        public Legend Legend { get; private set; }

        /// <summary>The header line above the plot.</summary>
        public ChartTitle Header { get; private set; }

        /// <summary>Drawing options.</summary>
        public Graphics3D Graphics3D { get; private set; }

        internal bool Buffered
        {
            get { return DoubleBuffered; }
            set { DoubleBuffered = value; }
        }

        /// <summary>Pixel length of an axis in the current layout.</summary>
        internal int AxisSize(Axis axis)
        {
            PlotLayout l = MakeLayout();
            return Math.Max(1, axis.Horizontal ? l.Plot.Width : l.Plot.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            PlotLayout l = MakeLayout();
            if (l.Plot.Width < 2 || l.Plot.Height < 2)
                return;
            g.SmoothingMode = Graphics3D.SmoothingMode;
            using (Brush text = new SolidBrush(ForeColor))
            using (Pen axisPen = new Pen(ForeColor))
            {
                DrawAxis(g, l, l.X, text);
                DrawAxis(g, l, l.Y, text);
                g.DrawLine(axisPen, l.Plot.Left, l.Plot.Top, l.Plot.Left, l.Plot.Bottom);
                g.DrawLine(axisPen, l.Plot.Left, l.Plot.Bottom, l.Plot.Right, l.Plot.Bottom);
                if (Header.Visible && Header.Text.Length > 0)
                {
                    SizeF hs = g.MeasureString(Header.Text, Font);
                    g.DrawString(Header.Text, Font, text, l.Plot.Left + (l.Plot.Width - hs.Width) / 2, 4);
                }
                DrawSeries(g, l);
                DrawLegend(g, l, text, axisPen);
            }
        }

        private sealed class AxisScale
        {
            public Axis Axis;
            public double Min, Max;
            public bool Date;
            public int Start, Length;
            public readonly List<double> Ticks = new List<double>();
            public readonly List<string> Labels = new List<string>();

            public float ToPixel(double v)
            {
                int span = Math.Max(1, Length - Axis.MinimumOffset - Axis.MaximumOffset);
                double p = Axis.MinimumOffset + (v - Min) / (Max - Min) * span;
                p = Math.Max(-100000, Math.Min(100000, p));
                return Axis.Horizontal ? (float)(Start + p) : (float)(Start - p);
            }
        }

        private sealed class PlotLayout
        {
            public Rectangle Plot;
            public AxisScale X, Y;
            public int LegendWidth;
        }

        private PlotLayout MakeLayout()
        {
            int fh = Font.Height;
            PlotLayout l = new PlotLayout();
            l.LegendWidth = LegendWidth();
            int top = 8 + (Header.Visible && Header.Text.Length > 0 ? fh + 6 : 0);
            int bottom = 8 + (Axes.Bottom.Labels.Style == AxisLabelStyle.None ? 0 : fh + 4)
                + (Axes.Bottom.Title.Text.Length > 0 ? fh + 4 : 0);
            int height = Math.Max(0, ClientSize.Height - top - bottom);
            l.Y = MakeScale(Axes.Left, top + height, height, fh * 2 + 4);
            int labelWidth = 0;
            foreach (string s in l.Y.Labels)
                labelWidth = Math.Max(labelWidth, TextRenderer.MeasureText(s, Font).Width);
            int left = 8 + labelWidth + 4 + (Axes.Left.Title.Text.Length > 0 ? fh + 4 : 0);
            int width = Math.Max(0, ClientSize.Width - left - 12 - l.LegendWidth);
            l.Plot = new Rectangle(left, top, width, height);
            l.X = MakeScale(Axes.Bottom, left, width, 0);
            return l;
        }

        private AxisScale MakeScale(Axis axis, int start, int length, int labelSpacing)
        {
            AxisScale s = new AxisScale { Axis = axis, Start = start, Length = length };
            bool any = false;
            double min = 0, max = 0;
            foreach (Series series in Series)
            {
                if (!series.Active || series.Count == 0)
                    continue;
                if (axis.Horizontal && series.XIsDateTime)
                    s.Date = true;
                double a = axis.Horizontal ? series.MinXValue() : series.MinYValue();
                double b = axis.Horizontal ? series.MaxXValue() : series.MaxYValue();
                min = any ? Math.Min(min, a) : a;
                max = any ? Math.Max(max, b) : b;
                any = true;
            }
            if (!axis.Automatic)
            {
                min = axis.Minimum;
                max = axis.Maximum;
            }
            else if (!any)
            {
                min = 0;
                max = 1;
            }
            if (!(max > min))
            {
                double pad = s.Date ? 1.0 / 24 / 60 : Math.Max(1, Math.Abs(min) * 0.1);
                min -= pad;
                max += pad;
            }
            s.Min = min;
            s.Max = max;
            if (axis.Labels.Style == AxisLabelStyle.None || length < 2)
                return s;
            if (labelSpacing == 0)
            {
                string sample = s.Date ? DateTime.Now.ToString(DateFormat(axis, 1)) : Format(axis, max);
                labelSpacing = TextRenderer.MeasureText(sample + "  ", Font).Width + 8;
            }
            double step = (max - min) / Math.Max(1, length / labelSpacing);
            step = s.Date ? DateStep(step) : NiceStep(step);
            if (axis.Increment > step)
                step = axis.Increment;
            double first = Math.Ceiling(min / step - 1e-9) * step;
            for (int i = 0; i < 1000; i++)
            {
                double v = first + i * step;
                if (v > max + step * 1e-9)
                    break;
                s.Ticks.Add(v);
                s.Labels.Add(s.Date ? SafeDate(v).ToString(DateFormat(axis, step)) : Format(axis, Math.Abs(v) < step * 1e-9 ? 0 : v));
            }
            return s;
        }

        private static DateTime SafeDate(double oa)
        {
            oa = Math.Max(-657434, Math.Min(2958465, oa));
            return DateTime.FromOADate(oa).AddMilliseconds(1);
        }

        private static string DateFormat(Axis axis, double step)
        {
            if (axis.Labels.DateTimeFormat.Length > 0)
                return axis.Labels.DateTimeFormat;
            return step >= 1 ? "dd.MM.yyyy" : step >= 1.0 / 24 / 60 ? "HH:mm" : "HH:mm:ss";
        }

        private static string Format(Axis axis, double v)
        {
            try { return v.ToString(axis.Labels.ValueFormat); }
            catch (FormatException) { return v.ToString(); }
        }

        private static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw))
                return 1;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            foreach (double m in new[] { 1.0, 2.0, 5.0 })
                if (m * p >= raw)
                    return m * p;
            return 10 * p;
        }

        private static double DateStep(double raw)
        {
            double[] seconds = { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400, 172800, 604800 };
            foreach (double sec in seconds)
                if (sec / 86400 >= raw)
                    return sec / 86400;
            return Math.Max(7, NiceStep(raw));
        }

        private void DrawAxis(Graphics g, PlotLayout l, AxisScale s, Brush text)
        {
            Rectangle p = l.Plot;
            Axis a = s.Axis;
            using (Pen grid = new Pen(a.Grid.Color) { DashStyle = a.Grid.Style })
            {
                float lastEnd = float.MinValue;
                for (int i = 0; i < s.Ticks.Count; i++)
                {
                    float px = s.ToPixel(s.Ticks[i]);
                    SizeF size = g.MeasureString(s.Labels[i], Font);
                    if (a.Horizontal)
                    {
                        if (px < p.Left - 1 || px > p.Right + 1)
                            continue;
                        if (a.Grid.Visible)
                            g.DrawLine(grid, px, p.Top, px, p.Bottom);
                        float x = px - size.Width / 2;
                        if (x < lastEnd + 4)
                            continue;
                        g.DrawString(s.Labels[i], Font, text, x, p.Bottom + 3);
                        lastEnd = x + size.Width;
                    }
                    else
                    {
                        if (px < p.Top - 1 || px > p.Bottom + 1)
                            continue;
                        if (a.Grid.Visible)
                            g.DrawLine(grid, p.Left, px, p.Right, px);
                        g.DrawString(s.Labels[i], Font, text, p.Left - 4 - size.Width, px - size.Height / 2);
                    }
                }
            }
            if (a.Title.Text.Length == 0)
                return;
            SizeF ts = g.MeasureString(a.Title.Text, Font);
            if (a.Horizontal)
            {
                g.DrawString(a.Title.Text, Font, text, p.Left + (p.Width - ts.Width) / 2, p.Bottom + Font.Height + 6);
                return;
            }
            GraphicsState state = g.Save();
            g.TranslateTransform(4, p.Top + (p.Height + ts.Width) / 2);
            g.RotateTransform(-90);
            g.DrawString(a.Title.Text, Font, text, 0, 0);
            g.Restore(state);
        }

        private void DrawSeries(Graphics g, PlotLayout l)
        {
            g.SetClip(l.Plot);
            for (int i = 0; i < Series.Count; i++)
            {
                Series s = Series[i];
                if (!s.Active || s.Count == 0)
                    continue;
                PointF[] pts = new PointF[s.Count];
                for (int k = 0; k < pts.Length; k++)
                    pts[k] = new PointF(l.X.ToPixel(s.XValue(k)), l.Y.ToPixel(s.YValue(k)));
                using (Pen pen = new Pen(SeriesColor(i)))
                {
                    if (pts.Length == 1)
                        g.DrawRectangle(pen, pts[0].X - 1, pts[0].Y - 1, 2, 2);
                    else
                        g.DrawLines(pen, pts);
                }
            }
            g.ResetClip();
        }

        private Color SeriesColor(int index)
        {
            Color c = Series[index].Color;
            return c.IsEmpty ? Palette[index % Palette.Length] : c;
        }

        private int LegendWidth()
        {
            if (!Legend.Visible)
                return 0;
            int w = 0;
            foreach (Series s in Series)
                if (s.Active)
                    w = Math.Max(w, TextRenderer.MeasureText(s.Title, Font).Width);
            return w == 0 ? 0 : w + 40;
        }

        private void DrawLegend(Graphics g, PlotLayout l, Brush text, Pen border)
        {
            if (l.LegendWidth == 0)
                return;
            int row = Font.Height + 4;
            int x = ClientSize.Width - 6 - l.LegendWidth + 8;
            int y = l.Plot.Top;
            int rows = 0;
            for (int i = 0; i < Series.Count; i++)
            {
                if (!Series[i].Active)
                    continue;
                int ry = y + 4 + rows * row + row / 2;
                using (Pen pen = new Pen(SeriesColor(i), 2))
                    g.DrawLine(pen, x + 4, ry, x + 20, ry);
                g.DrawString(Series[i].Title, Font, text, x + 24, ry - Font.Height / 2);
                rows++;
            }
            g.DrawRectangle(border, x, y, l.LegendWidth - 8, rows * row + 8);
        }
    }
}
