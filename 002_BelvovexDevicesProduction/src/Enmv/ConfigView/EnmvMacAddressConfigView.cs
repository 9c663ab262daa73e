/*
 * Shows one MAC-address text box, bound through a BindingSource to an EnmvMacAddressConfigNode, as
 * a configuration editor. SetConfigNode takes the node and places it in the binding source.
 * ResetView rebinds the same node so the box shows its current values again.
 */
using System.Windows.Forms;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enmv.ConfigView
{
    /// <summary>
    ///     Пользовательский интерфейс для настройки свойств МАС-адреса ЭНМВ.v3.
    /// </summary>
    public class EnmvMacAddressConfigView : ConfigNodeEditor
    {
        /// <summary>
        /// Set by SetConfigNode and reused by ResetView, so ResetView depends on SetConfigNode
        /// having run first.
        /// </summary>
        private EnmvMacAddressConfigNode _configNode;

        #region Component Designer generated code

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel basicSettingsPanel;
        private BindingSource bindingSource;
        private Belvovex.Common.MacAddressTextBox macAddressTextBox;

        /// <summary>
        ///     Initializes a new instance of the <see cref="EnmvMacAddressConfigView"/> class.
        /// </summary>
        public EnmvMacAddressConfigView()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Инициализирует представление с указанным узлом конфигурации.
        /// </summary>
        /// <param name="node">
        ///     Настраиваемый узел конфигурации.
        ///     Должен быть экземпляром <see cref="EnmvMacAddressConfigNode"/>.
        /// </param>
        public override void SetConfigNode(ConfigNode node)
        {
            // The cast throws InvalidCastException for any other ConfigNode subtype.
            _configNode = (EnmvMacAddressConfigNode)node;

            bindingSource.ReplaceCurrentWith(_configNode);
        }

        /// <summary>
        ///     Обновляет данные в представлении.
        /// </summary>
        public override void ResetView()
        {
            // Reapplies the stored node so the binding reads its values again.
            SetConfigNode(_configNode);
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box binds Text to MacAddress with formatting on and OnPropertyChanged, so each
        /// edit is written to the node at once, not only when the box loses focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bindingSource = new BindingSource(this.components);
            this.basicSettingsPanel = new TableLayoutPanel();
            this.macAddressTextBox = new Belvovex.Common.MacAddressTextBox();
            System.Windows.Forms.Label fullNameLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.basicSettingsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // fullNameLabel
            // 
            fullNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            fullNameLabel.AutoSize = true;
            fullNameLabel.Location = new System.Drawing.Point(12, 6);
            fullNameLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            fullNameLabel.Name = "fullNameLabel";
            fullNameLabel.Size = new System.Drawing.Size(63, 13);
            fullNameLabel.TabIndex = 0;
            fullNameLabel.Text = "MAC-адрес";
            // 
            // bindingSource
            // 
            this.bindingSource.AllowNew = false;
            this.bindingSource.DataSource = typeof(EnmvMacAddressConfigNode);
            // 
            // basicSettingsPanel
            // 
            this.basicSettingsPanel.AutoSize = true;
            this.basicSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.basicSettingsPanel.ColumnCount = 2;
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.basicSettingsPanel.Controls.Add(fullNameLabel, 0, 0);
            this.basicSettingsPanel.Controls.Add(this.macAddressTextBox, 1, 0);
            this.basicSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.basicSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.basicSettingsPanel.Name = "basicSettingsPanel";
            this.basicSettingsPanel.RowCount = 2;
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.basicSettingsPanel.Size = new System.Drawing.Size(594, 41);
            this.basicSettingsPanel.TabIndex = 0;
            // 
            // macAddressTextBox
            // 
            this.macAddressTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "MacAddress", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.macAddressTextBox.Location = new System.Drawing.Point(123, 3);
            this.macAddressTextBox.Name = "macAddressTextBox";
            this.macAddressTextBox.Size = new System.Drawing.Size(140, 20);
            this.macAddressTextBox.TabIndex = 1;
            // 
            // EnmvProductionConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.basicSettingsPanel);
            this.Name = "EnmvProductionConfigView";
            this.Size = new System.Drawing.Size(594, 342);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.basicSettingsPanel.ResumeLayout(false);
            this.basicSettingsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
