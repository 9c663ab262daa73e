namespace Belvovex.Devices.Production.Enip3.ConfigView
{
    partial class Enip3CalibrationConfigView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel basicSettingsPanel;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.NumericUpDown uaNumericUpDown;
        private System.Windows.Forms.NumericUpDown ubNumericUpDown;
        private System.Windows.Forms.NumericUpDown ucNumericUpDown;
        private System.Windows.Forms.NumericUpDown iaNumericUpDown;
        private System.Windows.Forms.NumericUpDown ibNumericUpDown;
        private System.Windows.Forms.NumericUpDown icNumericUpDown;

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
            var uaLabel = new System.Windows.Forms.Label();
            this.uaNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            var ubLabel = new System.Windows.Forms.Label();
            this.ubNumericUpDown = new System.Windows.Forms.NumericUpDown();
            var ucLabel = new System.Windows.Forms.Label();
            this.ucNumericUpDown = new System.Windows.Forms.NumericUpDown();
            var iaLabel = new System.Windows.Forms.Label();
            this.iaNumericUpDown = new System.Windows.Forms.NumericUpDown();
            var ibLabel = new System.Windows.Forms.Label();
            this.ibNumericUpDown = new System.Windows.Forms.NumericUpDown();
            var icLabel = new System.Windows.Forms.Label();
            this.icNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.basicSettingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uaNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ubNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.iaNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ibNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.icNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // uaLabel
            // 
            uaLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            uaLabel.AutoSize = true;
            uaLabel.Location = new System.Drawing.Point(12, 6);
            uaLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            uaLabel.Name = "uaLabel";
            uaLabel.Size = new System.Drawing.Size(21, 13);
            uaLabel.TabIndex = 0;
            uaLabel.Text = "Ua";
            // 
            // basicSettingsPanel
            // 
            this.basicSettingsPanel.AutoSize = true;
            this.basicSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.basicSettingsPanel.ColumnCount = 2;
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.basicSettingsPanel.Controls.Add(uaLabel, 0, 0);
            this.basicSettingsPanel.Controls.Add(this.uaNumericUpDown, 1, 0);
            this.basicSettingsPanel.Controls.Add(ubLabel, 0, 1);
            this.basicSettingsPanel.Controls.Add(ucLabel, 0, 2);
            this.basicSettingsPanel.Controls.Add(this.ubNumericUpDown, 1, 1);
            this.basicSettingsPanel.Controls.Add(this.ucNumericUpDown, 1, 2);
            this.basicSettingsPanel.Controls.Add(iaLabel, 0, 4);
            this.basicSettingsPanel.Controls.Add(ibLabel, 0, 5);
            this.basicSettingsPanel.Controls.Add(icLabel, 0, 6);
            this.basicSettingsPanel.Controls.Add(this.iaNumericUpDown, 1, 4);
            this.basicSettingsPanel.Controls.Add(this.ibNumericUpDown, 1, 5);
            this.basicSettingsPanel.Controls.Add(this.icNumericUpDown, 1, 6);
            this.basicSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.basicSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.basicSettingsPanel.Name = "basicSettingsPanel";
            this.basicSettingsPanel.RowCount = 8;
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.basicSettingsPanel.Size = new System.Drawing.Size(594, 186);
            this.basicSettingsPanel.TabIndex = 0;
            // 
            // uaNumericUpDown
            // 
            this.uaNumericUpDown.CausesValidation = false;
            this.uaNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ua", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uaNumericUpDown.Location = new System.Drawing.Point(47, 3);
            this.uaNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.uaNumericUpDown.Name = "uaNumericUpDown";
            this.uaNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.uaNumericUpDown.TabIndex = 1;
            // 
            // bindingSource
            // 
            this.bindingSource.AllowNew = false;
            this.bindingSource.DataSource = typeof(Enip3Calibration);
            // 
            // ubLabel
            // 
            ubLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ubLabel.AutoSize = true;
            ubLabel.Location = new System.Drawing.Point(12, 32);
            ubLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ubLabel.Name = "ubLabel";
            ubLabel.Size = new System.Drawing.Size(21, 13);
            ubLabel.TabIndex = 2;
            ubLabel.Text = "Ub";
            // 
            // ubNumericUpDown
            // 
            this.ubNumericUpDown.CausesValidation = false;
            this.ubNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ub", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ubNumericUpDown.Location = new System.Drawing.Point(47, 29);
            this.ubNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ubNumericUpDown.Name = "ubNumericUpDown";
            this.ubNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ubNumericUpDown.TabIndex = 3;
            // 
            // ucLabel
            // 
            ucLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ucLabel.AutoSize = true;
            ucLabel.Location = new System.Drawing.Point(12, 58);
            ucLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ucLabel.Name = "ucLabel";
            ucLabel.Size = new System.Drawing.Size(21, 13);
            ucLabel.TabIndex = 4;
            ucLabel.Text = "Uc";
            // 
            // ucNumericUpDown
            // 
            this.ucNumericUpDown.CausesValidation = false;
            this.ucNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Uc", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ucNumericUpDown.Location = new System.Drawing.Point(47, 55);
            this.ucNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ucNumericUpDown.Name = "ucNumericUpDown";
            this.ucNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ucNumericUpDown.TabIndex = 5;
            // 
            // iaLabel
            // 
            iaLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            iaLabel.AutoSize = true;
            iaLabel.Location = new System.Drawing.Point(12, 99);
            iaLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            iaLabel.Name = "iaLabel";
            iaLabel.Size = new System.Drawing.Size(16, 13);
            iaLabel.TabIndex = 6;
            iaLabel.Text = "Ia";
            // 
            // iaNumericUpDown
            // 
            this.iaNumericUpDown.CausesValidation = false;
            this.iaNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ia", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.iaNumericUpDown.Location = new System.Drawing.Point(47, 96);
            this.iaNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.iaNumericUpDown.Name = "iaNumericUpDown";
            this.iaNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.iaNumericUpDown.TabIndex = 7;
            // 
            // ibLabel
            // 
            ibLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ibLabel.AutoSize = true;
            ibLabel.Location = new System.Drawing.Point(12, 125);
            ibLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ibLabel.Name = "ibLabel";
            ibLabel.Size = new System.Drawing.Size(16, 13);
            ibLabel.TabIndex = 8;
            ibLabel.Text = "Ib";
            // 
            // ibNumericUpDown
            // 
            this.ibNumericUpDown.CausesValidation = false;
            this.ibNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ib", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ibNumericUpDown.Location = new System.Drawing.Point(47, 122);
            this.ibNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ibNumericUpDown.Name = "ibNumericUpDown";
            this.ibNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ibNumericUpDown.TabIndex = 9;
            // 
            // icLabel
            // 
            icLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            icLabel.AutoSize = true;
            icLabel.Location = new System.Drawing.Point(12, 151);
            icLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            icLabel.Name = "icLabel";
            icLabel.Size = new System.Drawing.Size(16, 13);
            icLabel.TabIndex = 10;
            icLabel.Text = "Ic";
            // 
            // icNumericUpDown
            // 
            this.icNumericUpDown.CausesValidation = false;
            this.icNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ic", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.icNumericUpDown.Location = new System.Drawing.Point(47, 148);
            this.icNumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.icNumericUpDown.Name = "icNumericUpDown";
            this.icNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.icNumericUpDown.TabIndex = 11;
            // 
            // Enip3CalibrationConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.basicSettingsPanel);
            this.Name = "Enip3CalibrationConfigView";
            this.Size = new System.Drawing.Size(594, 342);
            this.basicSettingsPanel.ResumeLayout(false);
            this.basicSettingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uaNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ubNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.iaNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ibNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.icNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion        
    }
}
