/*
 * Windows Forms editor for a node's production settings. SetConfigNode binds the node's Settings
 * object through bindingSource, whose two-way bindings write SerialNumber and MacAddress back on
 * each property change. ResetView repeats that binding with the stored node.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Belvovex.Common;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enmv3.ConfigView
{
    public class Enmv3SettingsConfigView : ConfigNodeEditor
    {
        private Enmv3SettingsConfigNode _configNode;

        private IContainer components;
        private TableLayoutPanel basicSettingsPanel;
        private BindingSource bindingSource;
        private NumericUpDown serialNumberNumericUpDown;
        private MacAddressTextBox macAddressTextBox;

        public Enmv3SettingsConfigView() => InitializeComponent();

        public override void SetConfigNode(ConfigNode node)
        {
            _configNode = (Enmv3SettingsConfigNode)node;
            bindingSource.ReplaceCurrentWith(_configNode.Settings);
        }

        public override void ResetView() => SetConfigNode(_configNode);

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The serial number box accepts 1 to 4294967294, because the decimal's low word -2 is read
        /// as unsigned 0xFFFFFFFE.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.basicSettingsPanel = new TableLayoutPanel();
            this.serialNumberNumericUpDown = new NumericUpDown();
            this.bindingSource = new BindingSource(this.components);
            this.macAddressTextBox = new MacAddressTextBox();
            Label serialNumberLabel = new Label();
            Label macAddressLabel = new Label();
            this.basicSettingsPanel.SuspendLayout();
            ((ISupportInitialize)this.serialNumberNumericUpDown).BeginInit();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // serialNumberLabel
            // 
            serialNumberLabel.Anchor = AnchorStyles.Left;
            serialNumberLabel.AutoSize = true;
            serialNumberLabel.Location = new Point(12, 6);
            serialNumberLabel.Margin = new Padding(12, 0, 3, 0);
            serialNumberLabel.Name = "serialNumberLabel";
            serialNumberLabel.Size = new Size(93, 13);
            serialNumberLabel.TabIndex = 0;
            serialNumberLabel.Text = "Серийный номер";
            // 
            // macAddressLabel
            // 
            macAddressLabel.Anchor = AnchorStyles.Left;
            macAddressLabel.AutoSize = true;
            macAddressLabel.Location = new Point(12, 32);
            macAddressLabel.Margin = new Padding(12, 0, 3, 0);
            macAddressLabel.Name = "macAddressLabel";
            macAddressLabel.Size = new Size(63, 13);
            macAddressLabel.TabIndex = 2;
            macAddressLabel.Text = "MAC-адрес";
            // 
            // basicSettingsPanel
            // 
            this.basicSettingsPanel.AutoSize = true;
            this.basicSettingsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.basicSettingsPanel.ColumnCount = 2;
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.basicSettingsPanel.Controls.Add(serialNumberLabel, 0, 0);
            this.basicSettingsPanel.Controls.Add(this.serialNumberNumericUpDown, 1, 0);
            this.basicSettingsPanel.Controls.Add(macAddressLabel, 0, 1);
            this.basicSettingsPanel.Controls.Add(this.macAddressTextBox, 1, 1);
            this.basicSettingsPanel.Dock = DockStyle.Top;
            this.basicSettingsPanel.Location = new Point(0, 0);
            this.basicSettingsPanel.Name = "basicSettingsPanel";
            this.basicSettingsPanel.RowCount = 3;
            this.basicSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            this.basicSettingsPanel.Size = new Size(594, 67);
            this.basicSettingsPanel.TabIndex = 0;
            // 
            // serialNumberNumericUpDown
            // 
            this.serialNumberNumericUpDown.CausesValidation = false;
            this.serialNumberNumericUpDown.DataBindings.Add(new Binding("Value", this.bindingSource, "SerialNumber", true, DataSourceUpdateMode.OnPropertyChanged));
            this.serialNumberNumericUpDown.Location = new Point(113, 3);
            this.serialNumberNumericUpDown.Maximum = new decimal(new int[] { -2, 0, 0, 0 });
            this.serialNumberNumericUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.serialNumberNumericUpDown.Name = "serialNumberNumericUpDown";
            this.serialNumberNumericUpDown.Size = new Size(120, 20);
            this.serialNumberNumericUpDown.TabIndex = 1;
            this.serialNumberNumericUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // bindingSource
            // 
            this.bindingSource.AllowNew = false;
            this.bindingSource.DataSource = typeof(Enmv3ProductionConfiguration);
            // 
            // macAddressTextBox
            // 
            this.macAddressTextBox.CausesValidation = false;
            this.macAddressTextBox.DataBindings.Add(new Binding("Text", this.bindingSource, "MacAddress", true, DataSourceUpdateMode.OnPropertyChanged));
            this.macAddressTextBox.Location = new Point(113, 29);
            this.macAddressTextBox.Name = "macAddressTextBox";
            this.macAddressTextBox.Size = new Size(120, 20);
            this.macAddressTextBox.TabIndex = 3;
            // 
            // Enmv3SettingsConfigView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.basicSettingsPanel);
            this.Name = "Enmv3SettingsConfigView";
            this.Size = new Size(594, 342);
            this.basicSettingsPanel.ResumeLayout(false);
            this.basicSettingsPanel.PerformLayout();
            ((ISupportInitialize)this.serialNumberNumericUpDown).EndInit();
            ((ISupportInitialize)this.bindingSource).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
