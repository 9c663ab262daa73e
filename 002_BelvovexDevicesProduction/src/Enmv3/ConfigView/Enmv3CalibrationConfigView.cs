/*
 * Windows Forms editor for a calibration node. SetConfigNode takes the node's view model and makes
 * it the current item of bindingSource. Two-way bindings then push edits to the coefficients to
 * write, the reference values and the write flags, while the reading and current-coefficient
 * labels only display. Each recalculate button calls its channel's CalculateCoefficientToWrite
 * method with false. SetConfigNode must run before any click, since _viewModel is null until then.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enmv3.ConfigView
{
    public class Enmv3CalibrationConfigView : ConfigNodeEditor
    {
        private Enmv3CalibrationConfigNode _configNode;
        /// <summary>
        /// Taken from the node's ViewModel and read by the button handlers at click time.
        /// </summary>
        private Enmv3CalibrationConfigViewModel _viewModel;

        private IContainer components;
        private TableLayoutPanel basicSettingsPanel;
        private BindingSource bindingSource;
        private NumericUpDown coefficient1NumericUpDown;
        private NumericUpDown coefficient2NumericUpDown;
        private NumericUpDown ucNumericUpDown;
        private NumericUpDown iaNumericUpDown;
        private NumericUpDown ibNumericUpDown;
        private NumericUpDown icNumericUpDown;
        private Button calculateCoefficient1Button;
        private Label coefficientsToWriteLabel;
        private Label value1Label;
        private Label value2Label;
        private Label coefficient1Label;
        private Label currentCoefficientsLabel;
        private Label enmvMeasurementLabel;
        private Label coefficient2Label;
        private CheckBox shouldWriteCoefficient1CheckBox;
        private CheckBox shouldWriteCoefficient2CheckBox;
        private Button calculateCoefficient2Button;
        private NumericUpDown etalonValue1NumericUpDown;
        private Label etalonMeasurementLabel;
        private NumericUpDown etalonValue2NumericUpDown;

        public Enmv3CalibrationConfigView()
        {
            InitializeComponent();

            // The lambdas read _viewModel when clicked, so a later SetConfigNode redirects them
            // without resubscribing.
            calculateCoefficient1Button.Click += (s, e) => _viewModel.CalculateCoefficientToWrite1(false);
            calculateCoefficient2Button.Click += (s, e) => _viewModel.CalculateCoefficientToWrite2(false);
        }

        public override void SetConfigNode(ConfigNode node)
        {
            _configNode = (Enmv3CalibrationConfigNode)node;
            _viewModel = _configNode.ViewModel;
            bindingSource.ReplaceCurrentWith(_viewModel);
        }

        /// <summary>
        /// Re-fetches the view model from the stored node and rebinds, so a node must have been set
        /// earlier.
        /// </summary>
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
        /// Builds an eight-column grid: row 0 holds headers, and rows 1 and 2 hold AI-1 and AI-2.
        /// Coefficients to write range from 0 to 65535, and reference values from -9999999 to
        /// 9999999 with five decimals.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.basicSettingsPanel = new TableLayoutPanel();
            this.calculateCoefficient1Button = new Button();
            this.coefficient1NumericUpDown = new NumericUpDown();
            this.bindingSource = new BindingSource(this.components);
            this.coefficient2NumericUpDown = new NumericUpDown();
            this.coefficientsToWriteLabel = new Label();
            this.shouldWriteCoefficient1CheckBox = new CheckBox();
            this.shouldWriteCoefficient2CheckBox = new CheckBox();
            this.value2Label = new Label();
            this.value1Label = new Label();
            this.enmvMeasurementLabel = new Label();
            this.currentCoefficientsLabel = new Label();
            this.coefficient1Label = new Label();
            this.coefficient2Label = new Label();
            this.ucNumericUpDown = new NumericUpDown();
            this.iaNumericUpDown = new NumericUpDown();
            this.ibNumericUpDown = new NumericUpDown();
            this.icNumericUpDown = new NumericUpDown();
            this.calculateCoefficient2Button = new Button();
            this.etalonValue2NumericUpDown = new NumericUpDown();
            this.etalonMeasurementLabel = new Label();
            this.etalonValue1NumericUpDown = new NumericUpDown();
            Label ucLabel = new Label();
            Label iaLabel = new Label();
            Label ibLabel = new Label();
            Label icLabel = new Label();
            this.basicSettingsPanel.SuspendLayout();
            ((ISupportInitialize)this.coefficient1NumericUpDown).BeginInit();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            ((ISupportInitialize)this.coefficient2NumericUpDown).BeginInit();
            ((ISupportInitialize)this.ucNumericUpDown).BeginInit();
            ((ISupportInitialize)this.iaNumericUpDown).BeginInit();
            ((ISupportInitialize)this.ibNumericUpDown).BeginInit();
            ((ISupportInitialize)this.icNumericUpDown).BeginInit();
            ((ISupportInitialize)this.etalonValue2NumericUpDown).BeginInit();
            ((ISupportInitialize)this.etalonValue1NumericUpDown).BeginInit();
            this.SuspendLayout();
            // 
            // ucLabel
            // 
            ucLabel.Location = new Point(0, 0);
            ucLabel.Name = "ucLabel";
            ucLabel.Size = new Size(100, 23);
            ucLabel.TabIndex = 0;
            // 
            // iaLabel
            // 
            iaLabel.Location = new Point(0, 0);
            iaLabel.Name = "iaLabel";
            iaLabel.Size = new Size(100, 23);
            iaLabel.TabIndex = 0;
            // 
            // ibLabel
            // 
            ibLabel.Location = new Point(0, 0);
            ibLabel.Name = "ibLabel";
            ibLabel.Size = new Size(100, 23);
            ibLabel.TabIndex = 0;
            // 
            // icLabel
            // 
            icLabel.Location = new Point(0, 0);
            icLabel.Name = "icLabel";
            icLabel.Size = new Size(100, 23);
            icLabel.TabIndex = 0;
            // 
            // basicSettingsPanel
            // 
            this.basicSettingsPanel.AutoSize = true;
            this.basicSettingsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.basicSettingsPanel.ColumnCount = 8;
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            this.basicSettingsPanel.ColumnStyles.Add(new ColumnStyle());
            this.basicSettingsPanel.Controls.Add(this.coefficient1NumericUpDown, 6, 1);
            this.basicSettingsPanel.Controls.Add(this.coefficient2NumericUpDown, 6, 2);
            this.basicSettingsPanel.Controls.Add(this.coefficientsToWriteLabel, 6, 0);
            this.basicSettingsPanel.Controls.Add(this.shouldWriteCoefficient1CheckBox, 0, 1);
            this.basicSettingsPanel.Controls.Add(this.shouldWriteCoefficient2CheckBox, 0, 2);
            this.basicSettingsPanel.Controls.Add(this.value2Label, 1, 2);
            this.basicSettingsPanel.Controls.Add(this.value1Label, 1, 1);
            this.basicSettingsPanel.Controls.Add(this.enmvMeasurementLabel, 1, 0);
            this.basicSettingsPanel.Controls.Add(this.etalonValue1NumericUpDown, 4, 1);
            this.basicSettingsPanel.Controls.Add(this.etalonMeasurementLabel, 4, 0);
            this.basicSettingsPanel.Controls.Add(this.currentCoefficientsLabel, 2, 0);
            this.basicSettingsPanel.Controls.Add(this.coefficient1Label, 2, 1);
            this.basicSettingsPanel.Controls.Add(this.coefficient2Label, 2, 2);
            this.basicSettingsPanel.Controls.Add(this.etalonValue2NumericUpDown, 4, 2);
            this.basicSettingsPanel.Controls.Add(this.calculateCoefficient1Button, 7, 1);
            this.basicSettingsPanel.Controls.Add(this.calculateCoefficient2Button, 7, 2);
            this.basicSettingsPanel.Dock = DockStyle.Top;
            this.basicSettingsPanel.Location = new Point(0, 0);
            this.basicSettingsPanel.Name = "basicSettingsPanel";
            this.basicSettingsPanel.RowCount = 5;
            this.basicSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            this.basicSettingsPanel.RowStyles.Add(new RowStyle());
            this.basicSettingsPanel.RowStyles.Add(new RowStyle());
            this.basicSettingsPanel.RowStyles.Add(new RowStyle());
            this.basicSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 15F));
            this.basicSettingsPanel.Size = new Size(732, 101);
            this.basicSettingsPanel.TabIndex = 0;
            // 
            // calculateCoefficient1Button
            // 
            this.calculateCoefficient1Button.Location = new Point(604, 29);
            this.calculateCoefficient1Button.Name = "calculateCoefficient1Button";
            this.calculateCoefficient1Button.Size = new Size(120, 24);
            this.calculateCoefficient1Button.TabIndex = 6;
            this.calculateCoefficient1Button.Text = "Пересчитать";
            this.calculateCoefficient1Button.UseVisualStyleBackColor = true;
            // 
            // coefficient1NumericUpDown
            // 
            this.coefficient1NumericUpDown.Anchor = AnchorStyles.Left;
            this.coefficient1NumericUpDown.CausesValidation = false;
            this.coefficient1NumericUpDown.DataBindings.Add(new Binding("Value", this.bindingSource, "CoefficientToWrite1", true, DataSourceUpdateMode.OnPropertyChanged));
            this.coefficient1NumericUpDown.Location = new Point(478, 31);
            this.coefficient1NumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.coefficient1NumericUpDown.Name = "coefficient1NumericUpDown";
            this.coefficient1NumericUpDown.Size = new Size(120, 20);
            this.coefficient1NumericUpDown.TabIndex = 2;
            // 
            // bindingSource
            // 
            this.bindingSource.AllowNew = false;
            this.bindingSource.DataSource = typeof(Enmv3CalibrationConfigViewModel);
            // 
            // coefficient2NumericUpDown
            // 
            this.coefficient2NumericUpDown.Anchor = AnchorStyles.Left;
            this.coefficient2NumericUpDown.CausesValidation = false;
            this.coefficient2NumericUpDown.DataBindings.Add(new Binding("Value", this.bindingSource, "CoefficientToWrite2", true, DataSourceUpdateMode.OnPropertyChanged));
            this.coefficient2NumericUpDown.Location = new Point(478, 61);
            this.coefficient2NumericUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.coefficient2NumericUpDown.Name = "coefficient2NumericUpDown";
            this.coefficient2NumericUpDown.Size = new Size(120, 20);
            this.coefficient2NumericUpDown.TabIndex = 5;
            // 
            // coefficientsToWriteLabel
            // 
            this.coefficientsToWriteLabel.Anchor = AnchorStyles.Left;
            this.coefficientsToWriteLabel.AutoSize = true;
            this.basicSettingsPanel.SetColumnSpan(this.coefficientsToWriteLabel, 2);
            this.coefficientsToWriteLabel.Location = new Point(478, 6);
            this.coefficientsToWriteLabel.Name = "coefficientsToWriteLabel";
            this.coefficientsToWriteLabel.Size = new Size(187, 13);
            this.coefficientsToWriteLabel.TabIndex = 0;
            this.coefficientsToWriteLabel.Text = "Калибр. коэффициенты для записи";
            // 
            // shouldWriteCoefficient1CheckBox
            // 
            this.shouldWriteCoefficient1CheckBox.Anchor = AnchorStyles.Left;
            this.shouldWriteCoefficient1CheckBox.AutoSize = true;
            this.shouldWriteCoefficient1CheckBox.DataBindings.Add(new Binding("CheckState", this.bindingSource, "ShouldWriteCoefficient1", true, DataSourceUpdateMode.OnPropertyChanged));
            this.shouldWriteCoefficient1CheckBox.Location = new Point(12, 32);
            this.shouldWriteCoefficient1CheckBox.Margin = new Padding(12, 3, 3, 3);
            this.shouldWriteCoefficient1CheckBox.Name = "shouldWriteCoefficient1CheckBox";
            this.shouldWriteCoefficient1CheckBox.Size = new Size(45, 17);
            this.shouldWriteCoefficient1CheckBox.TabIndex = 0;
            this.shouldWriteCoefficient1CheckBox.Text = "AI-1";
            this.shouldWriteCoefficient1CheckBox.UseVisualStyleBackColor = true;
            // 
            // shouldWriteCoefficient2CheckBox
            // 
            this.shouldWriteCoefficient2CheckBox.Anchor = AnchorStyles.Left;
            this.shouldWriteCoefficient2CheckBox.AutoSize = true;
            this.shouldWriteCoefficient2CheckBox.DataBindings.Add(new Binding("CheckState", this.bindingSource, "ShouldWriteCoefficient2", true, DataSourceUpdateMode.OnPropertyChanged));
            this.shouldWriteCoefficient2CheckBox.Location = new Point(12, 62);
            this.shouldWriteCoefficient2CheckBox.Margin = new Padding(12, 3, 3, 3);
            this.shouldWriteCoefficient2CheckBox.Name = "shouldWriteCoefficient2CheckBox";
            this.shouldWriteCoefficient2CheckBox.Size = new Size(45, 17);
            this.shouldWriteCoefficient2CheckBox.TabIndex = 3;
            this.shouldWriteCoefficient2CheckBox.Text = "AI-2";
            this.shouldWriteCoefficient2CheckBox.UseVisualStyleBackColor = true;
            // 
            // value2Label
            // 
            this.value2Label.Anchor = AnchorStyles.Left;
            this.value2Label.DataBindings.Add(new Binding("Text", this.bindingSource, "Value2", true, DataSourceUpdateMode.Never, "-", "N5"));
            this.value2Label.Location = new Point(63, 64);
            this.value2Label.Name = "value2Label";
            this.value2Label.Size = new Size(120, 13);
            this.value2Label.TabIndex = 0;
            this.value2Label.Text = "-";
            // 
            // value1Label
            // 
            this.value1Label.Anchor = AnchorStyles.Left;
            this.value1Label.DataBindings.Add(new Binding("Text", this.bindingSource, "Value1", true, DataSourceUpdateMode.Never, "-", "N5"));
            this.value1Label.Location = new Point(63, 34);
            this.value1Label.Name = "value1Label";
            this.value1Label.Size = new Size(120, 13);
            this.value1Label.TabIndex = 0;
            this.value1Label.Text = "-";
            // 
            // enmvMeasurementLabel
            // 
            this.enmvMeasurementLabel.Anchor = AnchorStyles.Left;
            this.enmvMeasurementLabel.AutoSize = true;
            this.enmvMeasurementLabel.Location = new Point(63, 6);
            this.enmvMeasurementLabel.Name = "enmvMeasurementLabel";
            this.enmvMeasurementLabel.Size = new Size(106, 13);
            this.enmvMeasurementLabel.TabIndex = 0;
            this.enmvMeasurementLabel.Text = "Показания ЭНМВ-3";
            // 
            // currentCoefficientsLabel
            // 
            this.currentCoefficientsLabel.Anchor = AnchorStyles.Left;
            this.currentCoefficientsLabel.AutoSize = true;
            this.currentCoefficientsLabel.Location = new Point(189, 6);
            this.currentCoefficientsLabel.Name = "currentCoefficientsLabel";
            this.currentCoefficientsLabel.Size = new Size(127, 13);
            this.currentCoefficientsLabel.TabIndex = 0;
            this.currentCoefficientsLabel.Text = "Калибр. коэффициенты";
            // 
            // coefficient1Label
            // 
            this.coefficient1Label.Anchor = AnchorStyles.Left;
            this.coefficient1Label.DataBindings.Add(new Binding("Text", this.bindingSource, "Coefficient1", true, DataSourceUpdateMode.Never));
            this.coefficient1Label.Location = new Point(189, 34);
            this.coefficient1Label.Name = "coefficient1Label";
            this.coefficient1Label.Size = new Size(120, 13);
            this.coefficient1Label.TabIndex = 0;
            this.coefficient1Label.Text = "65535";
            // 
            // coefficient2Label
            // 
            this.coefficient2Label.Anchor = AnchorStyles.Left;
            this.coefficient2Label.DataBindings.Add(new Binding("Text", this.bindingSource, "Coefficient2", true, DataSourceUpdateMode.Never));
            this.coefficient2Label.Location = new Point(189, 64);
            this.coefficient2Label.Name = "coefficient2Label";
            this.coefficient2Label.Size = new Size(120, 13);
            this.coefficient2Label.TabIndex = 0;
            this.coefficient2Label.Text = "65535";
            // 
            // ucNumericUpDown
            // 
            this.ucNumericUpDown.Location = new Point(0, 0);
            this.ucNumericUpDown.Name = "ucNumericUpDown";
            this.ucNumericUpDown.Size = new Size(120, 20);
            this.ucNumericUpDown.TabIndex = 0;
            // 
            // iaNumericUpDown
            // 
            this.iaNumericUpDown.Location = new Point(0, 0);
            this.iaNumericUpDown.Name = "iaNumericUpDown";
            this.iaNumericUpDown.Size = new Size(120, 20);
            this.iaNumericUpDown.TabIndex = 0;
            // 
            // ibNumericUpDown
            // 
            this.ibNumericUpDown.Location = new Point(0, 0);
            this.ibNumericUpDown.Name = "ibNumericUpDown";
            this.ibNumericUpDown.Size = new Size(120, 20);
            this.ibNumericUpDown.TabIndex = 0;
            // 
            // icNumericUpDown
            // 
            this.icNumericUpDown.Location = new Point(0, 0);
            this.icNumericUpDown.Name = "icNumericUpDown";
            this.icNumericUpDown.Size = new Size(120, 20);
            this.icNumericUpDown.TabIndex = 0;
            // 
            // calculateCoefficient2Button
            // 
            this.calculateCoefficient2Button.Location = new Point(604, 59);
            this.calculateCoefficient2Button.Name = "calculateCoefficient2Button";
            this.calculateCoefficient2Button.Size = new Size(120, 24);
            this.calculateCoefficient2Button.TabIndex = 6;
            this.calculateCoefficient2Button.Text = "Пересчитать";
            this.calculateCoefficient2Button.UseVisualStyleBackColor = true;
            // 
            // etalonValue2NumericUpDown
            // 
            this.etalonValue2NumericUpDown.Anchor = AnchorStyles.Left;
            this.etalonValue2NumericUpDown.CausesValidation = false;
            this.etalonValue2NumericUpDown.DataBindings.Add(new Binding("Value", this.bindingSource, "EtalonValue2", true, DataSourceUpdateMode.OnPropertyChanged));
            this.etalonValue2NumericUpDown.DecimalPlaces = 5;
            this.etalonValue2NumericUpDown.Location = new Point(342, 61);
            this.etalonValue2NumericUpDown.Maximum = new decimal(new int[] { 9999999, 0, 0, 0 });
            this.etalonValue2NumericUpDown.Minimum = new decimal(new int[] { 9999999, 0, 0, int.MinValue });
            this.etalonValue2NumericUpDown.Name = "etalonValue2NumericUpDown";
            this.etalonValue2NumericUpDown.Size = new Size(120, 20);
            this.etalonValue2NumericUpDown.TabIndex = 4;
            // 
            // etalonMeasurementLabel
            // 
            this.etalonMeasurementLabel.Anchor = AnchorStyles.Left;
            this.etalonMeasurementLabel.AutoSize = true;
            this.etalonMeasurementLabel.Location = new Point(342, 6);
            this.etalonMeasurementLabel.Name = "etalonMeasurementLabel";
            this.etalonMeasurementLabel.Size = new Size(107, 13);
            this.etalonMeasurementLabel.TabIndex = 0;
            this.etalonMeasurementLabel.Text = "Показания эталона";
            // 
            // etalonValue1NumericUpDown
            // 
            this.etalonValue1NumericUpDown.Anchor = AnchorStyles.Left;
            this.etalonValue1NumericUpDown.CausesValidation = false;
            this.etalonValue1NumericUpDown.DataBindings.Add(new Binding("Value", this.bindingSource, "EtalonValue1", true, DataSourceUpdateMode.OnPropertyChanged));
            this.etalonValue1NumericUpDown.DecimalPlaces = 5;
            this.etalonValue1NumericUpDown.Location = new Point(342, 31);
            this.etalonValue1NumericUpDown.Maximum = new decimal(new int[] { 9999999, 0, 0, 0 });
            this.etalonValue1NumericUpDown.Minimum = new decimal(new int[] { 9999999, 0, 0, int.MinValue });
            this.etalonValue1NumericUpDown.Name = "etalonValue1NumericUpDown";
            this.etalonValue1NumericUpDown.Size = new Size(120, 20);
            this.etalonValue1NumericUpDown.TabIndex = 1;
            // 
            // Enmv3CalibrationConfigView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.basicSettingsPanel);
            this.Name = "Enmv3CalibrationConfigView";
            this.Size = new Size(732, 182);
            this.basicSettingsPanel.ResumeLayout(false);
            this.basicSettingsPanel.PerformLayout();
            ((ISupportInitialize)this.coefficient1NumericUpDown).EndInit();
            ((ISupportInitialize)this.bindingSource).EndInit();
            ((ISupportInitialize)this.coefficient2NumericUpDown).EndInit();
            ((ISupportInitialize)this.ucNumericUpDown).EndInit();
            ((ISupportInitialize)this.iaNumericUpDown).EndInit();
            ((ISupportInitialize)this.ibNumericUpDown).EndInit();
            ((ISupportInitialize)this.icNumericUpDown).EndInit();
            ((ISupportInitialize)this.etalonValue2NumericUpDown).EndInit();
            ((ISupportInitialize)this.etalonValue1NumericUpDown).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
