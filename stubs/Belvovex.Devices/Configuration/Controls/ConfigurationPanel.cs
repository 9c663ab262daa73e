// Stand-in for the maker's device library (Belvovex.Devices.dll): the host's panel showing the editor of a config node.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Belvovex.Devices.Configuration.Controls
{
    /// <summary>
    /// Creates the editor of the node it is given, binds the node to it, and passes ResetView on.
    /// The same node again keeps the editor; null shows nothing.
    /// </summary>
    public class ConfigurationPanel : UserControl
    {
        private readonly Label _captionLabel;
        private ConfigNode _node;
        private ConfigNodeEditor _editor;

        public ConfigurationPanel()
        {
            _captionLabel = new Label
            {
                Dock = DockStyle.Top,
                AutoSize = false,
                Height = 24,
                Padding = new Padding(12, 6, 0, 0),
                Font = new Font(Font, FontStyle.Bold),
                Visible = false
            };
            Controls.Add(_captionLabel);
        }

        public ConfigNode ConfigNode
        {
            get { return _node; }
        }

        public ConfigNodeEditor Editor
        {
            get { return _editor; }
        }

        public void SetConfigNode(ConfigNode node)
        {
            if (node == _node && (node == null || _editor != null))
                return;

            SuspendLayout();
            if (_editor != null)
            {
                Controls.Remove(_editor);
                _editor.Dispose();
                _editor = null;
            }

            _node = node;
            string caption = node != null ? node.Caption : null;
            _captionLabel.Text = caption;
            _captionLabel.Visible = !string.IsNullOrEmpty(caption) && caption != "-";

            if (node != null && node.EditorType != null)
            {
                _editor = (ConfigNodeEditor)Activator.CreateInstance(node.EditorType);
                _editor.Dock = DockStyle.Fill;
                Controls.Add(_editor);
                _editor.BringToFront();
                _editor.SetConfigNode(node);
            }
            ResumeLayout(true);
        }

        public void ResetView()
        {
            if (_editor != null)
                _editor.ResetView();
        }
    }
}
