namespace Belvovex.Devices.Production.Pdc
{
    partial class PdcProductionConfigView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel basicSettingsPanel;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.NumericUpDown serialNumberNumericUpDown;
        private System.Windows.Forms.ComboBox platformComboBox;
        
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
            this.components = new System.ComponentModel.Container();
            this.basicSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label serialNumberLabel = new System.Windows.Forms.Label();
            this.serialNumberNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            System.Windows.Forms.Label platformLabel = new System.Windows.Forms.Label();
            this.platformComboBox = new System.Windows.Forms.ComboBox();
            this.basicSettingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serialNumberNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // serialNumberLabel
            // 
            serialNumberLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            serialNumberLabel.AutoSize = true;
            serialNumberLabel.Location = new System.Drawing.Point(12, 6);
            serialNumberLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            serialNumberLabel.Name = "serialNumberLabel";
            serialNumberLabel.Size = new System.Drawing.Size(93, 13);
            serialNumberLabel.TabIndex = 0;
            serialNumberLabel.Text = "Серийный номер";
            // 
            // basicSettingsPanel
            // 
            this.basicSettingsPanel.AutoSize = true;
            this.basicSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.basicSettingsPanel.ColumnCount = 2;
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.basicSettingsPanel.Controls.Add(serialNumberLabel, 0, 0);
            this.basicSettingsPanel.Controls.Add(this.serialNumberNumericUpDown, 1, 0);
            this.basicSettingsPanel.Controls.Add(platformLabel, 0, 1);
            this.basicSettingsPanel.Controls.Add(this.platformComboBox, 1, 1);
            this.basicSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.basicSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.basicSettingsPanel.Name = "basicSettingsPanel";
            this.basicSettingsPanel.RowCount = 3;
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.basicSettingsPanel.Size = new System.Drawing.Size(594, 67);
            this.basicSettingsPanel.TabIndex = 0;
            // 
            // serialNumberNumericUpDown
            // 
            this.serialNumberNumericUpDown.CausesValidation = false;
            this.serialNumberNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "SerialNumber", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.serialNumberNumericUpDown.Location = new System.Drawing.Point(113, 3);
            this.serialNumberNumericUpDown.Maximum = new decimal(new int[] {
            -2,
            0,
            0,
            0});
            this.serialNumberNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.serialNumberNumericUpDown.Name = "serialNumberNumericUpDown";
            this.serialNumberNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.serialNumberNumericUpDown.TabIndex = 1;
            this.serialNumberNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(Belvovex.Devices.Production.Pdc.PdcProductionDetailsViewModel);
            // 
            // platformLabel
            // 
            platformLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            platformLabel.AutoSize = true;
            platformLabel.Location = new System.Drawing.Point(12, 32);
            platformLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            platformLabel.Name = "platformLabel";
            platformLabel.Size = new System.Drawing.Size(66, 13);
            platformLabel.TabIndex = 2;
            platformLabel.Text = "Платформа";
            // 
            // platformComboBox
            // 
            this.platformComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.bindingSource, "Platform", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.platformComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.platformComboBox.FormattingEnabled = true;
            this.platformComboBox.Location = new System.Drawing.Point(113, 29);
            this.platformComboBox.Name = "platformComboBox";
            this.platformComboBox.Size = new System.Drawing.Size(120, 21);
            this.platformComboBox.TabIndex = 3;
            this.platformComboBox.ValueMember = "Key";
            // 
            // PdcProductionConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.basicSettingsPanel);
            this.Name = "PdcProductionConfigView";
            this.Size = new System.Drawing.Size(594, 342);
            this.basicSettingsPanel.ResumeLayout(false);
            this.basicSettingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.serialNumberNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
            
        }

        #endregion      
    }
}
