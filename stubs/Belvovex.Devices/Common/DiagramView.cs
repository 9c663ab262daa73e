// Stand-in for the maker's device library (Belvovex.Devices.dll): the vector diagram of the measurement page.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// Draws the polar grid of a Display's diagram. Angle 0 points along BaseAngle (degrees,
    /// counter-clockwise from the right); InvertAngles turns positive angles clockwise.
    /// </summary>
    public class DiagramView : Control
    {
        private int _updating;

        public DiagramView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            GridColor = Color.Gray;
        }

        public double BaseAngle { get; set; }

        public bool InvertAngles { get; set; }

        public Color GridColor { get; set; }

        public void SetDisplay(Display display)
        {
            Invalidate();
        }

        public void BeginUpdate()
        {
            _updating++;
        }

        public void EndUpdate()
        {
            if (_updating > 0 && --_updating == 0)
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_updating > 0)
                return;

            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var center = new PointF(ClientSize.Width / 2f, ClientSize.Height / 2f);
            float radius = Math.Min(ClientSize.Width, ClientSize.Height) / 2f - 24;
            if (radius <= 0)
                return;

            using (var pen = new Pen(GridColor))
            {
                for (int i = 1; i <= 4; i++)
                {
                    float r = radius * i / 4;
                    g.DrawEllipse(pen, center.X - r, center.Y - r, 2 * r, 2 * r);
                }
                for (int angle = 0; angle < 360; angle += 30)
                    g.DrawLine(pen, center, ToPoint(center, radius, angle));
            }
        }

        private PointF ToPoint(PointF center, float length, double angle)
        {
            double degrees = BaseAngle + (InvertAngles ? -angle : angle);
            double radians = degrees * Math.PI / 180;
            return new PointF(center.X + (float)(length * Math.Cos(radians)), center.Y - (float)(length * Math.Sin(radians)));
        }
    }
}
