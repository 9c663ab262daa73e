// Stand-in for the maker's shared library (EsApplication.dll): the status bar text, permanent or transient.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Es.Common
{
    /// <summary>
    /// A status bar label whose text, unless Permanent, is cleared a few seconds after it was
    /// set. It keeps its height while empty; a double click on it goes to the status bar (Mono
    /// would raise it on both when the label took double clicks too).
    /// </summary>
    public class StatusLabel : ToolStripStatusLabel
    {
        private readonly Timer _clearTimer = new Timer { Interval = 10000 };
        private bool _permanent;

        public StatusLabel()
        {
            Spring = true;
            TextAlign = ContentAlignment.MiddleLeft;
            _clearTimer.Tick += (s, e) =>
            {
                _clearTimer.Stop();
                Text = string.Empty;
            };
        }

        /// <summary>A permanent text stays until replaced; a transient one is cleared after a while.</summary>
        public bool Permanent
        {
            get { return _permanent; }
            set
            {
                _permanent = value;
                RestartClearTimer();
            }
        }

        /// <summary>Keeps the height of one line of text while empty, so the status bar does not collapse.</summary>
        public override Size GetPreferredSize(Size constrainingSize)
        {
            Size size = base.GetPreferredSize(constrainingSize);
            return new Size(size.Width, Math.Max(size.Height, Font.Height + Padding.Vertical));
        }

        /// <summary>
        /// On a status bar with a transparent background the label fills its own area with the
        /// window's colour first (Mono leaves a transparent strip black, hiding the text).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            var owner = Owner;
            if (owner != null && owner.BackColor.A < 255)
            {
                Color back = owner.Parent != null ? owner.Parent.BackColor : SystemColors.Control;
                using (var brush = new SolidBrush(back))
                    e.Graphics.FillRectangle(brush, new Rectangle(Point.Empty, Size));
            }
            base.OnPaint(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            RestartClearTimer();
        }

        private void RestartClearTimer()
        {
            _clearTimer.Stop();
            if (!_permanent && !string.IsNullOrEmpty(Text))
                _clearTimer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _clearTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
