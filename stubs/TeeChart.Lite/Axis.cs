// Stand-in for Steema TeeChart (TeeChart.Lite.dll): axes, axis labels, grid and titles, legend, header and drawing options.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Steema.TeeChart
{
    /// <summary>What an axis labels show.</summary>
    public enum AxisLabelStyle
    {
        Auto,
        None,
        Value,
        Mark,
        Text,
        PointIndex
    }

    /// <summary>A part of a chart that repaints the chart when changed.</summary>
    public abstract class ChartPart
    {
        internal ChartPart(TChart chart) { Chart = chart; }

        internal TChart Chart { get; private set; }

        internal void Changed() { Chart.Invalidate(); }
    }

    /// <summary>The chart's left (value) and bottom (x / time) axes.</summary>
    public class Axes : ChartPart
    {
        internal Axes(TChart chart) : base(chart)
        {
            Left = new Axis(chart, false);
            Bottom = new Axis(chart, true);
        }

        /// <summary>The vertical axis of the y values.</summary>
        public Axis Left { get; private set; }

        /// <summary>The horizontal axis of the x values (dates when the series hold DateTime x values).</summary>
        public Axis Bottom { get; private set; }
    }

    /// <summary>One axis: its range (automatic from the data or fixed), labels, grid and title.</summary>
    public class Axis : ChartPart
    {
        private bool automatic = true;
        private double minimum, maximum = 1, increment;
        private int minimumOffset, maximumOffset;

        internal Axis(TChart chart, bool horizontal) : base(chart)
        {
            Horizontal = horizontal;
            Labels = new AxisLabels(chart);
            Grid = new AxisGrid(chart);
            Title = new AxisTitle(chart);
        }

        /// <summary>True for the bottom axis.</summary>
        internal bool Horizontal { get; private set; }

        /// <summary>True: the range follows the active series' data; false: Minimum..Maximum.</summary>
        public bool Automatic { get { return automatic; } set { automatic = value; Changed(); } }

        /// <summary>Lower end of the fixed range (an OLE date for a date axis).</summary>
        public double Minimum { get { return minimum; } set { minimum = value; Changed(); } }

        /// <summary>Upper end of the fixed range (an OLE date for a date axis).</summary>
        public double Maximum { get { return maximum; } set { maximum = value; Changed(); } }

        /// <summary>Pixels left free before the lower end of the range.</summary>
        public int MinimumOffset { get { return minimumOffset; } set { minimumOffset = value; Changed(); } }

        /// <summary>Pixels left free after the upper end of the range.</summary>
        public int MaximumOffset { get { return maximumOffset; } set { maximumOffset = value; Changed(); } }

        /// <summary>Smallest step between labels (days for a date axis); 0 chooses the step from the axis length.</summary>
        public double Increment { get { return increment; } set { increment = value; Changed(); } }

        /// <summary>Label style and formats.</summary>
        public AxisLabels Labels { get; private set; }

        /// <summary>Grid lines drawn across the plot at each label.</summary>
        public AxisGrid Grid { get; private set; }

        /// <summary>Text drawn beside the axis.</summary>
        public AxisTitle Title { get; private set; }

        /// <summary>Length of the axis in pixels (plot width for the bottom axis, plot height for the left axis).</summary>
        public int IAxisSize { get { return Chart.AxisSize(this); } }
    }

    /// <summary>Axis labels: style and number / date formats.</summary>
    public class AxisLabels : ChartPart
    {
        private AxisLabelStyle style = AxisLabelStyle.Auto;
        private string valueFormat = "#,##0.###";
        private string dateTimeFormat = "";

        internal AxisLabels(TChart chart) : base(chart) { }

        /// <summary>None hides the labels; the other styles show the values.</summary>
        public AxisLabelStyle Style { get { return style; } set { style = value; Changed(); } }

        /// <summary>.NET number format of value labels.</summary>
        public string ValueFormat { get { return valueFormat; } set { valueFormat = value; Changed(); } }

        /// <summary>.NET date format of date labels; empty chooses one from the step.</summary>
        public string DateTimeFormat { get { return dateTimeFormat; } set { dateTimeFormat = value; Changed(); } }
    }

    /// <summary>An axis' grid lines.</summary>
    public class AxisGrid : ChartPart
    {
        private bool visible = true;
        private DashStyle style = DashStyle.Solid;
        private Color color = Color.Gray;

        internal AxisGrid(TChart chart) : base(chart) { }

        /// <summary>Whether the grid lines are drawn.</summary>
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }

        /// <summary>Dash style of the grid lines.</summary>
        public DashStyle Style { get { return style; } set { style = value; Changed(); } }

        /// <summary>Colour of the grid lines.</summary>
        public Color Color { get { return color; } set { color = value; Changed(); } }
    }

    /// <summary>An axis title.</summary>
    public class AxisTitle : ChartPart
    {
        private string text = "";

        internal AxisTitle(TChart chart) : base(chart) { }

        /// <summary>The title; empty draws none.</summary>
        public string Text { get { return text; } set { text = value ?? ""; Changed(); } }
    }

    /// <summary>The chart's header line above the plot.</summary>
    public class ChartTitle : ChartPart
    {
        private string text = "";
        private bool visible = true;

        internal ChartTitle(TChart chart) : base(chart) { }

        /// <summary>The header text; empty draws none.</summary>
        public string Text { get { return text; } set { text = value ?? ""; Changed(); } }

        /// <summary>Whether the header is drawn.</summary>
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
    }

    /// <summary>The box listing the active series' titles and colours at the right of the plot.</summary>
    public class Legend : ChartPart
    {
        private bool visible = true;

        internal Legend(TChart chart) : base(chart) { }

        /// <summary>Whether the legend is drawn.</summary>
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
    }

    /// <summary>Drawing options of the chart.</summary>
    public class Graphics3D : ChartPart
    {
        private SmoothingMode smoothingMode = SmoothingMode.HighSpeed;

        internal Graphics3D(TChart chart) : base(chart) { }

        /// <summary>Antialiasing of the lines.</summary>
        public SmoothingMode SmoothingMode { get { return smoothingMode; } set { smoothingMode = value; Changed(); } }

        /// <summary>Paint through an off-screen buffer (double buffering).</summary>
        public bool UseBuffer { get { return Chart.Buffered; } set { Chart.Buffered = value; } }
    }
}
