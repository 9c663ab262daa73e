namespace Belvovex.Devices.Production.Enip2M.ConfigView
{
    partial class Enip2MCalibrationConfigView
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label uaLabel;
            System.Windows.Forms.Label ubLabel;
            System.Windows.Forms.Label ucLabel;
            System.Windows.Forms.Label iaLabel;
            System.Windows.Forms.Label ibLabel;
            System.Windows.Forms.Label icLabel;
            System.Windows.Forms.Label range1Label;
            System.Windows.Forms.Label range2Label;
            System.Windows.Forms.Label fLabel;
            System.Windows.Forms.Label ul1Label;
            System.Windows.Forms.Label ul2Label;
            System.Windows.Forms.Label ul3Label;
            this.basicSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.uaNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ubNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ucNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ia1NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ib1NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ic1NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ia2NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ib2NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ic2NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.fNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ulSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.ul1NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ul2NumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.ul3NumericUpDown = new System.Windows.Forms.NumericUpDown();
            uaLabel = new System.Windows.Forms.Label();
            ubLabel = new System.Windows.Forms.Label();
            ucLabel = new System.Windows.Forms.Label();
            iaLabel = new System.Windows.Forms.Label();
            ibLabel = new System.Windows.Forms.Label();
            icLabel = new System.Windows.Forms.Label();
            range1Label = new System.Windows.Forms.Label();
            range2Label = new System.Windows.Forms.Label();
            fLabel = new System.Windows.Forms.Label();
            ul1Label = new System.Windows.Forms.Label();
            ul2Label = new System.Windows.Forms.Label();
            ul3Label = new System.Windows.Forms.Label();
            this.basicSettingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uaNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ubNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ia1NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ib1NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ic1NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ia2NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ib2NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ic2NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fNumericUpDown)).BeginInit();
            this.ulSettingsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ul1NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ul2NumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ul3NumericUpDown)).BeginInit();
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
            // iaLabel
            // 
            iaLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            iaLabel.AutoSize = true;
            iaLabel.Location = new System.Drawing.Point(12, 112);
            iaLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            iaLabel.Name = "iaLabel";
            iaLabel.Size = new System.Drawing.Size(16, 13);
            iaLabel.TabIndex = 8;
            iaLabel.Text = "Ia";
            // 
            // ibLabel
            // 
            ibLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ibLabel.AutoSize = true;
            ibLabel.Location = new System.Drawing.Point(12, 138);
            ibLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ibLabel.Name = "ibLabel";
            ibLabel.Size = new System.Drawing.Size(16, 13);
            ibLabel.TabIndex = 11;
            ibLabel.Text = "Ib";
            // 
            // icLabel
            // 
            icLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            icLabel.AutoSize = true;
            icLabel.Location = new System.Drawing.Point(12, 164);
            icLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            icLabel.Name = "icLabel";
            icLabel.Size = new System.Drawing.Size(16, 13);
            icLabel.TabIndex = 14;
            icLabel.Text = "Ic";
            // 
            // range1Label
            // 
            range1Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            range1Label.AutoSize = true;
            range1Label.Location = new System.Drawing.Point(47, 93);
            range1Label.Name = "range1Label";
            range1Label.Size = new System.Drawing.Size(13, 13);
            range1Label.TabIndex = 6;
            range1Label.Text = "1";
            // 
            // range2Label
            // 
            range2Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            range2Label.AutoSize = true;
            range2Label.Location = new System.Drawing.Point(173, 93);
            range2Label.Name = "range2Label";
            range2Label.Size = new System.Drawing.Size(13, 13);
            range2Label.TabIndex = 7;
            range2Label.Text = "2";
            // 
            // fLabel
            // 
            fLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            fLabel.AutoSize = true;
            fLabel.Location = new System.Drawing.Point(12, 202);
            fLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            fLabel.Name = "fLabel";
            fLabel.Size = new System.Drawing.Size(10, 13);
            fLabel.TabIndex = 17;
            fLabel.Text = "f";
            // 
            // basicSettingsPanel
            // 
            this.basicSettingsPanel.AutoSize = true;
            this.basicSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.basicSettingsPanel.ColumnCount = 3;
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.basicSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.basicSettingsPanel.Controls.Add(uaLabel, 0, 0);
            this.basicSettingsPanel.Controls.Add(this.uaNumericUpDown, 1, 0);
            this.basicSettingsPanel.Controls.Add(ubLabel, 0, 1);
            this.basicSettingsPanel.Controls.Add(ucLabel, 0, 2);
            this.basicSettingsPanel.Controls.Add(this.ubNumericUpDown, 1, 1);
            this.basicSettingsPanel.Controls.Add(this.ucNumericUpDown, 1, 2);
            this.basicSettingsPanel.Controls.Add(iaLabel, 0, 5);
            this.basicSettingsPanel.Controls.Add(ibLabel, 0, 6);
            this.basicSettingsPanel.Controls.Add(icLabel, 0, 7);
            this.basicSettingsPanel.Controls.Add(this.ia1NumericUpDown, 1, 5);
            this.basicSettingsPanel.Controls.Add(this.ib1NumericUpDown, 1, 6);
            this.basicSettingsPanel.Controls.Add(this.ic1NumericUpDown, 1, 7);
            this.basicSettingsPanel.Controls.Add(this.ia2NumericUpDown, 2, 5);
            this.basicSettingsPanel.Controls.Add(this.ib2NumericUpDown, 2, 6);
            this.basicSettingsPanel.Controls.Add(this.ic2NumericUpDown, 2, 7);
            this.basicSettingsPanel.Controls.Add(range1Label, 1, 4);
            this.basicSettingsPanel.Controls.Add(range2Label, 2, 4);
            this.basicSettingsPanel.Controls.Add(fLabel, 0, 9);
            this.basicSettingsPanel.Controls.Add(this.fNumericUpDown, 1, 9);
            this.basicSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.basicSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.basicSettingsPanel.Name = "basicSettingsPanel";
            this.basicSettingsPanel.RowCount = 11;
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.basicSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.basicSettingsPanel.Size = new System.Drawing.Size(594, 234);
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
            this.bindingSource.DataSource = typeof(Belvovex.Devices.Production.Enip2M.Enip2MCalibration);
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
            // ia1NumericUpDown
            // 
            this.ia1NumericUpDown.CausesValidation = false;
            this.ia1NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ia1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ia1NumericUpDown.Location = new System.Drawing.Point(47, 109);
            this.ia1NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ia1NumericUpDown.Name = "ia1NumericUpDown";
            this.ia1NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ia1NumericUpDown.TabIndex = 9;
            // 
            // ib1NumericUpDown
            // 
            this.ib1NumericUpDown.CausesValidation = false;
            this.ib1NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ib1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ib1NumericUpDown.Location = new System.Drawing.Point(47, 135);
            this.ib1NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ib1NumericUpDown.Name = "ib1NumericUpDown";
            this.ib1NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ib1NumericUpDown.TabIndex = 12;
            // 
            // ic1NumericUpDown
            // 
            this.ic1NumericUpDown.CausesValidation = false;
            this.ic1NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ic1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ic1NumericUpDown.Location = new System.Drawing.Point(47, 161);
            this.ic1NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ic1NumericUpDown.Name = "ic1NumericUpDown";
            this.ic1NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ic1NumericUpDown.TabIndex = 15;
            // 
            // ia2NumericUpDown
            // 
            this.ia2NumericUpDown.CausesValidation = false;
            this.ia2NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ia2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ia2NumericUpDown.Location = new System.Drawing.Point(173, 109);
            this.ia2NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ia2NumericUpDown.Name = "ia2NumericUpDown";
            this.ia2NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ia2NumericUpDown.TabIndex = 10;
            // 
            // ib2NumericUpDown
            // 
            this.ib2NumericUpDown.CausesValidation = false;
            this.ib2NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ib2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ib2NumericUpDown.Location = new System.Drawing.Point(173, 135);
            this.ib2NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ib2NumericUpDown.Name = "ib2NumericUpDown";
            this.ib2NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ib2NumericUpDown.TabIndex = 13;
            // 
            // ic2NumericUpDown
            // 
            this.ic2NumericUpDown.CausesValidation = false;
            this.ic2NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Ic2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ic2NumericUpDown.Location = new System.Drawing.Point(173, 161);
            this.ic2NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ic2NumericUpDown.Name = "ic2NumericUpDown";
            this.ic2NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ic2NumericUpDown.TabIndex = 16;
            // 
            // fNumericUpDown
            // 
            this.fNumericUpDown.CausesValidation = false;
            this.fNumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "Freq", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.fNumericUpDown.Location = new System.Drawing.Point(47, 202);
            this.fNumericUpDown.Minimum = new decimal(new int[] {
            32768,
            0,
            0,
            -2147483648});
            this.fNumericUpDown.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.fNumericUpDown.Name = "fNumericUpDown";
            this.fNumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.fNumericUpDown.TabIndex = 18;
            // 
            // ulSettingsPanel
            // 
            this.ulSettingsPanel.AutoSize = true;
            this.ulSettingsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ulSettingsPanel.ColumnCount = 3;
            this.ulSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.ulSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ulSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ulSettingsPanel.Controls.Add(ul1Label, 0, 0);
            this.ulSettingsPanel.Controls.Add(this.ul1NumericUpDown, 1, 0);
            this.ulSettingsPanel.Controls.Add(ul2Label, 0, 1);
            this.ulSettingsPanel.Controls.Add(ul3Label, 0, 2);
            this.ulSettingsPanel.Controls.Add(this.ul2NumericUpDown, 1, 1);
            this.ulSettingsPanel.Controls.Add(this.ul3NumericUpDown, 1, 2);
            this.ulSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ulSettingsPanel.Location = new System.Drawing.Point(0, 234);
            this.ulSettingsPanel.Name = "ulSettingsPanel";
            this.ulSettingsPanel.RowCount = 4;
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ulSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.ulSettingsPanel.Size = new System.Drawing.Size(594, 93);
            this.ulSettingsPanel.TabIndex = 1;
            // 
            // ul1Label
            // 
            ul1Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ul1Label.AutoSize = true;
            ul1Label.Location = new System.Drawing.Point(12, 6);
            ul1Label.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ul1Label.Name = "ul1Label";
            ul1Label.Size = new System.Drawing.Size(27, 13);
            ul1Label.TabIndex = 0;
            ul1Label.Text = "UL1";
            // 
            // ul1NumericUpDown
            // 
            this.ul1NumericUpDown.CausesValidation = false;
            this.ul1NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "UL1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ul1NumericUpDown.Location = new System.Drawing.Point(47, 3);
            this.ul1NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ul1NumericUpDown.Name = "ul1NumericUpDown";
            this.ul1NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ul1NumericUpDown.TabIndex = 1;
            // 
            // ul2Label
            // 
            ul2Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ul2Label.AutoSize = true;
            ul2Label.Location = new System.Drawing.Point(12, 32);
            ul2Label.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ul2Label.Name = "ul2Label";
            ul2Label.Size = new System.Drawing.Size(27, 13);
            ul2Label.TabIndex = 2;
            ul2Label.Text = "UL2";
            // 
            // ul3Label
            // 
            ul3Label.Anchor = System.Windows.Forms.AnchorStyles.Left;
            ul3Label.AutoSize = true;
            ul3Label.Location = new System.Drawing.Point(12, 58);
            ul3Label.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            ul3Label.Name = "ul3Label";
            ul3Label.Size = new System.Drawing.Size(27, 13);
            ul3Label.TabIndex = 4;
            ul3Label.Text = "UL3";
            // 
            // ul2NumericUpDown
            // 
            this.ul2NumericUpDown.CausesValidation = false;
            this.ul2NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "UL2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ul2NumericUpDown.Location = new System.Drawing.Point(47, 29);
            this.ul2NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ul2NumericUpDown.Name = "ul2NumericUpDown";
            this.ul2NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ul2NumericUpDown.TabIndex = 3;
            // 
            // ul3NumericUpDown
            // 
            this.ul3NumericUpDown.CausesValidation = false;
            this.ul3NumericUpDown.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.bindingSource, "UL3", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.ul3NumericUpDown.Location = new System.Drawing.Point(47, 55);
            this.ul3NumericUpDown.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.ul3NumericUpDown.Name = "ul3NumericUpDown";
            this.ul3NumericUpDown.Size = new System.Drawing.Size(120, 20);
            this.ul3NumericUpDown.TabIndex = 5;
            // 
            // Enip2MCalibrationConfigView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.ulSettingsPanel);
            this.Controls.Add(this.basicSettingsPanel);
            this.Name = "Enip2MCalibrationConfigView";
            this.Size = new System.Drawing.Size(594, 369);
            this.basicSettingsPanel.ResumeLayout(false);
            this.basicSettingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uaNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ubNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ucNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ia1NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ib1NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ic1NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ia2NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ib2NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ic2NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fNumericUpDown)).EndInit();
            this.ulSettingsPanel.ResumeLayout(false);
            this.ulSettingsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ul1NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ul2NumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ul3NumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel basicSettingsPanel;
        private System.Windows.Forms.NumericUpDown uaNumericUpDown;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.NumericUpDown ubNumericUpDown;
        private System.Windows.Forms.NumericUpDown ucNumericUpDown;
        private System.Windows.Forms.NumericUpDown ia1NumericUpDown;
        private System.Windows.Forms.NumericUpDown ib1NumericUpDown;
        private System.Windows.Forms.NumericUpDown ic1NumericUpDown;
        private System.Windows.Forms.NumericUpDown ia2NumericUpDown;
        private System.Windows.Forms.NumericUpDown ib2NumericUpDown;
        private System.Windows.Forms.NumericUpDown ic2NumericUpDown;
        private System.Windows.Forms.NumericUpDown fNumericUpDown;
        private System.Windows.Forms.TableLayoutPanel ulSettingsPanel;
        private System.Windows.Forms.NumericUpDown ul1NumericUpDown;
        private System.Windows.Forms.NumericUpDown ul2NumericUpDown;
        private System.Windows.Forms.NumericUpDown ul3NumericUpDown;
    }
}
