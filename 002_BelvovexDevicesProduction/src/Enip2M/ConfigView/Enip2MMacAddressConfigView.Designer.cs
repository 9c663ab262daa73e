using System.ComponentModel;
using System.Windows.Forms;

using Belvovex.Common;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M.ConfigView
{

    partial class Enip2MMacAddressConfigView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            bindingSource = new System.Windows.Forms.BindingSource(components);
            basicSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            macAddressTextBox = new Belvovex.Common.MacAddressTextBox();
            System.Windows.Forms.Label macAddressLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).BeginInit();
            basicSettingsPanel.SuspendLayout();
            SuspendLayout();
            // 
            // macAddressLabel
            // 
            macAddressLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            macAddressLabel.AutoSize = true;
            macAddressLabel.Location = new System.Drawing.Point(12, 6);
            macAddressLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            macAddressLabel.Name = "fullNameLabel";
            macAddressLabel.Size = new System.Drawing.Size(63, 13);
            macAddressLabel.TabIndex = 0;
            macAddressLabel.Text = "MAC-адрес";
            // 
            // bindingSource
            // 
            bindingSource.AllowNew = false;
            bindingSource.DataSource = typeof(Enip2MMacAddressConfigNode);
            // 
            // basicSettingsPanel
            // 
            basicSettingsPanel.AutoSize = true;
            basicSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            basicSettingsPanel.ColumnCount = 2;
            basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            basicSettingsPanel.Controls.Add(macAddressLabel, 0, 0);
            basicSettingsPanel.Controls.Add(macAddressTextBox, 1, 0);
            basicSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            basicSettingsPanel.Location = new System.Drawing.Point(0, 0);
            basicSettingsPanel.Name = "basicSettingsPanel";
            basicSettingsPanel.RowCount = 2;
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            basicSettingsPanel.Size = new System.Drawing.Size(594, 41);
            basicSettingsPanel.TabIndex = 0;
            // 
            // macAddressTextBox
            // 
            macAddressTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", bindingSource, "MacAddress", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            macAddressTextBox.Location = new System.Drawing.Point(123, 3);
            macAddressTextBox.Name = "macAddressTextBox";
            macAddressTextBox.Size = new System.Drawing.Size(140, 20);
            macAddressTextBox.TabIndex = 1;
            // 
            // Enip2MProductionConfigView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(basicSettingsPanel);
            Name = "Enip2MProductionConfigView";
            Size = new System.Drawing.Size(594, 342);
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).EndInit();
            basicSettingsPanel.ResumeLayout(false);
            basicSettingsPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private TableLayoutPanel basicSettingsPanel;
        private BindingSource bindingSource;
        private MacAddressTextBox macAddressTextBox;
    }
}
