// Stand-in for Steema TeeChart (TeeChart.Lite.dll): the series base class holding x/y points.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Steema.TeeChart.Styles
{
    /// <summary>
    /// A series of (x, y) points drawn by its chart. DateTime x values are kept as OLE Automation dates.
    /// </summary>
    public abstract class Series
    {
        private readonly List<double> xValues = new List<double>();
        private readonly List<double> yValues = new List<double>();
        private string title = "";
        private bool active = true;
        private Color color = Color.Empty;
        private int updating;

        /// <summary>The chart the series belongs to (set by TChart.Series.Add).</summary>
        internal TChart Chart { get; set; }

        /// <summary>Name shown in the legend.</summary>
        public string Title
        {
            get { return title; }
            set { title = value ?? ""; Changed(); }
        }

        /// <summary>Only active series are drawn, listed in the legend and used for the automatic axis range.</summary>
        public bool Active
        {
            get { return active; }
            set { if (active != value) { active = value; Changed(); } }
        }

        /// <summary>Line colour; Color.Empty takes the chart's palette colour for the series' position.</summary>
        public Color Color
        {
            get { return color; }
            set { color = value; Changed(); }
        }

        /// <summary>Number of points.</summary>
        internal int Count { get { return yValues.Count; } }

        /// <summary>True when the x values were added as DateTime (the bottom axis then shows dates).</summary>
        internal bool XIsDateTime { get; private set; }

        /// <summary>X value of point <paramref name="index"/>.</summary>
        internal double XValue(int index) { return xValues[index]; }

        /// <summary>Y value of point <paramref name="index"/>.</summary>
        internal double YValue(int index) { return yValues[index]; }

        /// <summary>Removes every point.</summary>
        public void Clear()
        {
            xValues.Clear();
            yValues.Clear();
            XIsDateTime = false;
            Changed();
        }

        /// <summary>Suspends repainting until the matching EndUpdate.</summary>
        public void BeginUpdate() { updating++; }

        /// <summary>Ends a BeginUpdate; the chart repaints when the last one ends.</summary>
        public void EndUpdate()
        {
            if (updating > 0)
                updating--;
            Changed();
        }

        /// <summary>Largest y value (0 when empty).</summary>
        public double MaxYValue() { return Extreme(yValues, true); }

        /// <summary>Smallest y value (0 when empty).</summary>
        public double MinYValue() { return Extreme(yValues, false); }

        /// <summary>Largest x value (0 when empty).</summary>
        internal double MaxXValue() { return Extreme(xValues, true); }

        /// <summary>Smallest x value (0 when empty).</summary>
        internal double MinXValue() { return Extreme(xValues, false); }

        /// <summary>Adds y at x = the point's index.</summary>
        public int Add(double y) { return AddPoint(xValues.Count, y); }

        /// <summary>Adds the point (x, y).</summary>
        public int Add(double x, double y) { return AddPoint(x, y); }

        /// <summary>Adds the point (x, y) with a date x value.</summary>
        public int Add(DateTime x, double y)
        {
            XIsDateTime = true;
            return AddPoint(x.ToOADate(), y);
        }

        /// <summary>Adds the pairs of two arrays (numbers or DateTime for x, numbers for y), up to the shorter length.</summary>
        public void Add(Array x, Array y)
        {
            if (x == null || y == null)
                throw new ArgumentNullException(x == null ? "x" : "y");
            int n = Math.Min(x.Length, y.Length);
            for (int i = 0; i < n; i++)
            {
                object xv = x.GetValue(i);
                if (xv is DateTime)
                {
                    XIsDateTime = true;
                    xValues.Add(((DateTime)xv).ToOADate());
                }
                else
                    xValues.Add(Convert.ToDouble(xv));
                yValues.Add(Convert.ToDouble(y.GetValue(i)));
            }
            Changed();
        }

        private int AddPoint(double x, double y)
        {
            xValues.Add(x);
            yValues.Add(y);
            Changed();
            return yValues.Count - 1;
        }

        private static double Extreme(List<double> values, bool max)
        {
            if (values.Count == 0)
                return 0;
            double r = values[0];
            foreach (double v in values)
                if (max ? v > r : v < r)
                    r = v;
            return r;
        }

        private void Changed()
        {
            if (updating == 0 && Chart != null)
                Chart.Invalidate();
        }
    }
}
