// Stand-in for the maker's device library (Belvovex.Devices.dll): the base of every configuration view.
using System.Windows.Forms;

namespace Belvovex.Devices.Configuration.Controls
{
    /// <summary>
    /// A view of one ConfigNode. SetConfigNode binds the node; ResetView makes the view show the
    /// node's current values again (e.g. objects replaced by a read).
    /// </summary>
    public class ConfigNodeEditor : UserControl
    {
        public virtual void SetConfigNode(ConfigNode node)
        {
        }

        public virtual void ResetView()
        {
        }
    }
}
