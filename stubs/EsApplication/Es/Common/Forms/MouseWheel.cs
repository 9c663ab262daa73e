// Stand-in for the maker's shared library (EsApplication.dll): sends the mouse wheel to the control under the pointer.
using System;
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>Kinds of controls that get the wheel when the pointer is over them, focused or not.</summary>
    public enum MouseWheelReceiver
    {
        /// <summary>The wheel stays with the focused control.</summary>
        Focused,

        /// <summary>A track bar under the pointer is moved by the wheel instead of the focused control.</summary>
        TrackBar
    }

    public static class MouseWheelRedirector
    {
        public static MouseWheelReceiver RedirectTo { get; set; }

        /// <summary>Watches the wheel on the control and every control inside it, including ones added later.</summary>
        public static void Attach(Control control)
        {
            control.MouseWheel += OnMouseWheel;
            control.ControlAdded += OnControlAdded;
            foreach (Control child in control.Controls)
                Attach(child);
        }

        private static void OnControlAdded(object sender, ControlEventArgs e)
        {
            Attach(e.Control);
        }

        private static void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (RedirectTo != MouseWheelReceiver.TrackBar)
                return;

            var source = (Control)sender;
            var form = source.FindForm();
            if (form == null)
                return;

            var target = FindChildAt(form, form.PointToClient(Control.MousePosition)) as TrackBar;
            if (target == null || target == source || !target.Enabled)
                return;

            int step = Math.Sign(e.Delta) * target.SmallChange;
            target.Value = Math.Max(target.Minimum, Math.Min(target.Maximum, target.Value + step));

            var handled = e as HandledMouseEventArgs;
            if (handled != null)
                handled.Handled = true;
        }

        private static Control FindChildAt(Control parent, System.Drawing.Point point)
        {
            var child = parent.GetChildAtPoint(point, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Disabled);
            if (child == null)
                return parent;
            return FindChildAt(child, child.PointToClient(parent.PointToScreen(point)));
        }
    }
}
