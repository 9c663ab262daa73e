using System.ComponentModel;
using System.Windows.Forms;

using Belvovex.Common;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M.ConfigView
{

    partial class Enip2MProductionConfigView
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
            basicSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            ratedVoltageComboBox = new System.Windows.Forms.ComboBox();
            ratedCurrentComboBox = new System.Windows.Forms.ComboBox();
            powerTypeComboBox = new System.Windows.Forms.ComboBox();
            deviceTypeComboBox = new System.Windows.Forms.ComboBox();
            bindingSource = new System.Windows.Forms.BindingSource(components);
            System.Windows.Forms.Label fullNameLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ratedVoltageLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label ratedCurrentLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label powerTypeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label deviceTypeLabel = new System.Windows.Forms.Label();
            System.Windows.Forms.Label fullNameValueLabel = new System.Windows.Forms.Label();
            basicSettingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).BeginInit();
            SuspendLayout();
            // 
            // fullNameLabel
            // 
            fullNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            fullNameLabel.AutoSize = true;
            fullNameLabel.Location = new System.Drawing.Point(12, 6);
            fullNameLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            fullNameLabel.Name = "fullNameLabel";
            fullNameLabel.Size = new System.Drawing.Size(125, 13);
            fullNameLabel.TabIndex = 0;
            fullNameLabel.Text = "Условное обозначение";
            // 
            // ratedVoltageLabel
            // 
            ratedVoltageLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ratedVoltageLabel.AutoSize = true;
            ratedVoltageLabel.Location = new System.Drawing.Point(12, 52);
            ratedVoltageLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ratedVoltageLabel.Name = "ratedVoltageLabel";
            ratedVoltageLabel.Size = new System.Drawing.Size(155, 13);
            ratedVoltageLabel.TabIndex = 2;
            ratedVoltageLabel.Text = "Номинальное напряжение, В";
            // 
            // ratedCurrentLabel
            // 
            ratedCurrentLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ratedCurrentLabel.AutoSize = true;
            ratedCurrentLabel.Location = new System.Drawing.Point(12, 78);
            ratedCurrentLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ratedCurrentLabel.Name = "ratedCurrentLabel";
            ratedCurrentLabel.Size = new System.Drawing.Size(112, 13);
            ratedCurrentLabel.TabIndex = 4;
            ratedCurrentLabel.Text = "Номинальный ток, А";
            // 
            // powerTypeLabel
            // 
            powerTypeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            powerTypeLabel.AutoSize = true;
            powerTypeLabel.Location = new System.Drawing.Point(12, 119);
            powerTypeLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            powerTypeLabel.Name = "powerTypeLabel";
            powerTypeLabel.Size = new System.Drawing.Size(50, 13);
            powerTypeLabel.TabIndex = 6;
            powerTypeLabel.Text = "Питание";
            // 
            // deviceTypeLabel
            // 
            deviceTypeLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            deviceTypeLabel.AutoSize = true;
            deviceTypeLabel.Location = new System.Drawing.Point(12, 145);
            deviceTypeLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            deviceTypeLabel.Name = "deviceTypeLabel";
            deviceTypeLabel.Size = new System.Drawing.Size(78, 13);
            deviceTypeLabel.TabIndex = 8;
            deviceTypeLabel.Text = "Модификация";
            // 
            // basicSettingsPanel
            // 
            basicSettingsPanel.AutoSize = true;
            basicSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            basicSettingsPanel.ColumnCount = 2;
            basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            basicSettingsPanel.Controls.Add(fullNameLabel, 0, 0);
            basicSettingsPanel.Controls.Add(ratedVoltageLabel, 0, 2);
            basicSettingsPanel.Controls.Add(ratedCurrentLabel, 0, 3);
            basicSettingsPanel.Controls.Add(powerTypeLabel, 0, 5);
            basicSettingsPanel.Controls.Add(deviceTypeLabel, 0, 6);
            basicSettingsPanel.Controls.Add(ratedVoltageComboBox, 1, 2);
            basicSettingsPanel.Controls.Add(fullNameValueLabel, 1, 0);
            basicSettingsPanel.Controls.Add(ratedCurrentComboBox, 1, 3);
            basicSettingsPanel.Controls.Add(powerTypeComboBox, 1, 5);
            basicSettingsPanel.Controls.Add(deviceTypeComboBox, 1, 6);
            basicSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            basicSettingsPanel.Location = new System.Drawing.Point(0, 0);
            basicSettingsPanel.Name = "basicSettingsPanel";
            basicSettingsPanel.RowCount = 8;
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            basicSettingsPanel.Size = new System.Drawing.Size(594, 180);
            basicSettingsPanel.TabIndex = 0;
            // 
            // ratedVoltageComboBox
            // 
            ratedVoltageComboBox.CausesValidation = false;
            ratedVoltageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ratedVoltageComboBox.FormattingEnabled = true;
            ratedVoltageComboBox.Location = new System.Drawing.Point(183, 49);
            ratedVoltageComboBox.Name = "ratedVoltageComboBox";
            ratedVoltageComboBox.Size = new System.Drawing.Size(183, 21);
            ratedVoltageComboBox.TabIndex = 3;
            // 
            // ratedCurrentComboBox
            // 
            ratedCurrentComboBox.CausesValidation = false;
            ratedCurrentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ratedCurrentComboBox.FormattingEnabled = true;
            ratedCurrentComboBox.Location = new System.Drawing.Point(183, 75);
            ratedCurrentComboBox.Name = "ratedCurrentComboBox";
            ratedCurrentComboBox.Size = new System.Drawing.Size(183, 21);
            ratedCurrentComboBox.TabIndex = 5;
            // 
            // powerTypeComboBox
            // 
            powerTypeComboBox.CausesValidation = false;
            powerTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            powerTypeComboBox.FormattingEnabled = true;
            powerTypeComboBox.Location = new System.Drawing.Point(183, 116);
            powerTypeComboBox.Name = "powerTypeComboBox";
            powerTypeComboBox.Size = new System.Drawing.Size(183, 21);
            powerTypeComboBox.TabIndex = 7;
            // 
            // deviceTypeComboBox
            // 
            deviceTypeComboBox.CausesValidation = false;
            deviceTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            deviceTypeComboBox.FormattingEnabled = true;
            deviceTypeComboBox.Location = new System.Drawing.Point(183, 142);
            deviceTypeComboBox.Name = "deviceTypeComboBox";
            deviceTypeComboBox.Size = new System.Drawing.Size(183, 21);
            deviceTypeComboBox.TabIndex = 9;
            // 
            // fullNameValueLabel
            // 
            fullNameValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            fullNameValueLabel.AutoSize = true;
            fullNameValueLabel.DataBindings.Add(new System.Windows.Forms.Binding("Text", bindingSource, "FullName", true, System.Windows.Forms.DataSourceUpdateMode.Never));
            fullNameValueLabel.Location = new System.Drawing.Point(183, 6);
            fullNameValueLabel.Name = "fullNameValueLabel";
            fullNameValueLabel.Size = new System.Drawing.Size(151, 13);
            fullNameValueLabel.TabIndex = 1;
            fullNameValueLabel.Text = "ЭНИП-2-45/100-220-A3E4-X1";
            // 
            // bindingSource
            // 
            bindingSource.AllowNew = false;
            bindingSource.DataSource = typeof(Enip2MProductionConfigNode);
            // 
            // Enip2MProductionConfigView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(basicSettingsPanel);
            Name = "Enip2MProductionConfigView";
            Size = new System.Drawing.Size(594, 342);
            basicSettingsPanel.ResumeLayout(false);
            basicSettingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(bindingSource)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private TableLayoutPanel basicSettingsPanel;
        private BindingSource bindingSource;
        private ComboBox ratedVoltageComboBox;
        private ComboBox ratedCurrentComboBox;
        private ComboBox powerTypeComboBox;
        private ComboBox deviceTypeComboBox;
    }
}
