// Stand-in for the maker's device library (Belvovex.Devices.dll): the editor of the ЭНИП-2 (PMU) network settings.
using System.Windows.Forms;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Enip3.ConfigView
{
    /// <summary>IP address, subnet mask, gateway and ASDU address of the node's Configuration, bound as they are edited.</summary>
    public class Enip3ServiceConfigView : ConfigNodeEditor
    {
        private readonly BindingSource _bindingSource = new BindingSource { DataSource = typeof(Enip3ServiceConfiguration) };
        private readonly TableLayoutPanel _panel = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Top };
        private Enip3ServiceConfigNode _configNode;

        public Enip3ServiceConfigView()
        {
            _panel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            _panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow("IP-адрес", new TextBox(), "Text", "IPAddress");
            AddRow("Маска подсети", new TextBox(), "Text", "SubnetMask");
            AddRow("Шлюз", new TextBox(), "Text", "Gateway");
            AddRow("Адрес ASDU", new NumericUpDown { Minimum = 1, Maximum = 65534 }, "Value", "AsduAddress");
            Controls.Add(_panel);
        }

        public override void SetConfigNode(ConfigNode node)
        {
            _configNode = (Enip3ServiceConfigNode)node;
            _bindingSource.ReplaceCurrentWith(_configNode.Configuration);
        }

        public override void ResetView()
        {
            SetConfigNode(_configNode);
        }

        private void AddRow(string caption, Control editor, string editorProperty, string dataMember)
        {
            editor.Width = 120;
            editor.DataBindings.Add(new Binding(editorProperty, _bindingSource, dataMember, true, DataSourceUpdateMode.OnPropertyChanged));
            _panel.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(12, 0, 3, 0) });
            _panel.Controls.Add(editor);
        }
    }
}
