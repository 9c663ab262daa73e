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
                EnableFormatting(_editor);
                _editor.SetConfigNode(node);
            }
            ResumeLayout(true);
        }

        /// <summary>
        /// The views' designers create their bindings with formattingEnabled true, which Mono's
        /// Binding constructor drops: an entry that does not parse (a half-typed MAC address) then
        /// throws out of the message loop instead of being refused by the binding. Mono's formatting
        /// also lacks the bool/CheckState conversion of .NET's, so a check box bound to a bool
        /// gets it here.
        /// </summary>
        private static void EnableFormatting(Control control)
        {
            foreach (Binding binding in control.DataBindings)
            {
                binding.FormattingEnabled = true;
                if (binding.PropertyName == "CheckState")
                {
                    binding.Format += (s, e) => { if (e.Value is bool) e.Value = (bool)e.Value ? CheckState.Checked : CheckState.Unchecked; };
                    binding.Parse += (s, e) => { if (e.Value is CheckState && e.DesiredType == typeof(bool)) e.Value = (CheckState)e.Value != CheckState.Unchecked; };
                }
            }
            foreach (Control child in control.Controls)
                EnableFormatting(child);
        }

        public void ResetView()
        {
            if (_editor != null)
                _editor.ResetView();
        }
    }
}
