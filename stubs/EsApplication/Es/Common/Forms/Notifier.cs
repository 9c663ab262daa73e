// Stand-in for the maker's shared library (EsApplication.dll): short pop-up messages over the status bar.
using System.Windows.Forms;

namespace Es.Common.Forms
{
    /// <summary>
    /// Shows a message for a few seconds in a tooltip above the status bar item set with Set;
    /// before Set nothing is shown.
    /// </summary>
    public static class Notifier
    {
        private const int Duration = 5000;

        private static ToolStripItem _item;
        private static ToolTip _toolTip;

        public static void Set(ToolStripItem item)
        {
            _item = item;
        }

        public static void Show(string message)
        {
            var owner = _item != null ? _item.Owner : null;
            if (owner == null || owner.IsDisposed || !owner.IsHandleCreated)
                return;

            if (_toolTip == null)
                _toolTip = new ToolTip();
            _toolTip.Show(message, owner, _item.Bounds.Left, -24, Duration);
        }
    }
}
