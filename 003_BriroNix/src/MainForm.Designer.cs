using System.Drawing;
using System.Windows.Forms;

namespace BriroNix
{
	partial class MainForm
	{
		/// <summary>
		/// Требуется переменная конструктора.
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

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			menuStrip = new MenuStrip();
			fileMenuItem = new ToolStripMenuItem();
			openFileMenuItem = new ToolStripMenuItem();
			saveFileMenuItem = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			closeMenuItem = new ToolStripMenuItem();
			viewMenuItem = new ToolStripMenuItem();
			toggleLogMenuItem = new ToolStripMenuItem();
			helpMenuItem = new ToolStripMenuItem();
			aboutMenuItem = new ToolStripMenuItem();
			statusStrip = new StatusStrip();
			progressBar = new MonitorProgressBar();
			statusLabel = new Es.Common.StatusLabel();
			tableLayoutPanel = new TableLayoutPanel();
			commandPanel = new CommandPanel();
			modePanel = new ModePanel();
			toggleConnectionPanelButton = new Es.Common.Forms.FlatButton();
			splitContainer = new SplitContainer();
			pageControl = new Es.Common.Forms.PageControl();
			configPage = new Es.Common.Forms.Page();
			configPanel = new Belvovex.Devices.Configuration.Controls.ConfigurationPanel();
			measurementPage = new Es.Common.Forms.Page();
			diagramView = new Belvovex.Devices.Common.DiagramView();
			logListBox = new LogListBox();
			fileDialogPair = new Es.Common.Forms.FileDialogPair();
			timer = new System.Windows.Forms.Timer(components);
			connectionPanel = new ConnectionPanel();
			worker = new System.ComponentModel.BackgroundWorker();
			menuStrip.SuspendLayout();
			statusStrip.SuspendLayout();
			tableLayoutPanel.SuspendLayout();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			pageControl.SuspendLayout();
			configPage.SuspendLayout();
			measurementPage.SuspendLayout();
			SuspendLayout();
			// 
			// menuStrip
			// 
			menuStrip.BackColor = Color.Transparent;
			menuStrip.Items.AddRange(new ToolStripItem[] { fileMenuItem, viewMenuItem, helpMenuItem });
			menuStrip.Location = new Point(0, 0);
			menuStrip.Name = "menuStrip";
			menuStrip.Size = new Size(976, 24);
			menuStrip.TabIndex = 0;
			menuStrip.Text = "menuStrip1";
			// 
			// fileMenuItem
			// 
			fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] { openFileMenuItem, saveFileMenuItem, toolStripSeparator1, closeMenuItem });
			fileMenuItem.Name = "fileMenuItem";
			fileMenuItem.Size = new Size(48, 20);
			fileMenuItem.Text = "Файл";
			// 
			// openFileMenuItem
			// 
			openFileMenuItem.Name = "openFileMenuItem";
			openFileMenuItem.Size = new Size(162, 22);
			openFileMenuItem.Text = "Открыть...";
			// 
			// saveFileMenuItem
			// 
			saveFileMenuItem.Name = "saveFileMenuItem";
			saveFileMenuItem.Size = new Size(162, 22);
			saveFileMenuItem.Text = "Сохранить как...";
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(159, 6);
			// 
			// closeMenuItem
			// 
			closeMenuItem.Name = "closeMenuItem";
			closeMenuItem.Size = new Size(162, 22);
			closeMenuItem.Text = "Выход";
			// 
			// viewMenuItem
			// 
			viewMenuItem.DropDownItems.AddRange(new ToolStripItem[] { toggleLogMenuItem });
			viewMenuItem.Name = "viewMenuItem";
			viewMenuItem.Size = new Size(39, 20);
			viewMenuItem.Text = "Вид";
			// 
			// toggleLogMenuItem
			// 
			toggleLogMenuItem.Name = "toggleLogMenuItem";
			toggleLogMenuItem.Size = new Size(146, 22);
			toggleLogMenuItem.Text = "Показать лог";
			// 
			// helpMenuItem
			// 
			helpMenuItem.DropDownItems.AddRange(new ToolStripItem[] { aboutMenuItem });
			helpMenuItem.Name = "helpMenuItem";
			helpMenuItem.Size = new Size(65, 20);
			helpMenuItem.Text = "Справка";
			// 
			// aboutMenuItem
			// 
			aboutMenuItem.Name = "aboutMenuItem";
			aboutMenuItem.Size = new Size(149, 22);
			aboutMenuItem.Text = "О программе";
			// 
			// statusStrip
			// 
			statusStrip.BackColor = Color.Transparent;
			statusStrip.Items.AddRange(new ToolStripItem[] { progressBar, statusLabel });
			statusStrip.Location = new Point(0, 498);
			statusStrip.Name = "statusStrip";
			statusStrip.Size = new Size(976, 22);
			statusStrip.TabIndex = 4;
			statusStrip.Text = "statusStrip";
			// 
			// progressBar
			// 
			progressBar.Margin = new Padding(6, 3, 1, 3);
			progressBar.Monitor = null;
			progressBar.Name = "progressBar";
			progressBar.Size = new Size(100, 16);
			progressBar.Style = ProgressBarStyle.Marquee;
			progressBar.Visible = false;
			// 
			// statusLabel
			// 
			statusLabel.Name = "statusLabel";
			statusLabel.Size = new Size(823, 21);
			// 
			// tableLayoutPanel
			// 
			tableLayoutPanel.AutoSize = true;
			tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			tableLayoutPanel.ColumnCount = 5;
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 9F));
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 34F));
			tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 9F));
			tableLayoutPanel.Controls.Add(commandPanel, 2, 1);
			tableLayoutPanel.Controls.Add(modePanel, 1, 1);
			tableLayoutPanel.Controls.Add(toggleConnectionPanelButton, 3, 1);
			tableLayoutPanel.Dock = DockStyle.Top;
			tableLayoutPanel.Location = new Point(0, 57);
			tableLayoutPanel.Name = "tableLayoutPanel";
			tableLayoutPanel.RowCount = 3;
			tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 7F));
			tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
			tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 12F));
			tableLayoutPanel.Size = new Size(976, 48);
			tableLayoutPanel.TabIndex = 2;
			// 
			// commandPanel
			// 
			commandPanel.DeviceIdentified = false;
			commandPanel.Dock = DockStyle.Fill;
			commandPanel.Location = new Point(85, 7);
			commandPanel.Margin = new Padding(0);
			commandPanel.Name = "commandPanel";
			commandPanel.Size = new Size(848, 29);
			commandPanel.TabIndex = 4;
			// 
			// modePanel
			// 
			modePanel.AutoSize = true;
			modePanel.Dock = DockStyle.Left;
			modePanel.Location = new Point(9, 7);
			modePanel.Margin = new Padding(0);
			modePanel.Name = "modePanel";
			modePanel.Size = new Size(76, 29);
			modePanel.TabIndex = 3;
			modePanel.WrapContents = false;
			// 
			// toggleConnectionPanelButton
			// 
			toggleConnectionPanelButton.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			toggleConnectionPanelButton.FlatStyle = FlatStyle.Flat;
			toggleConnectionPanelButton.Font = new Font("Marlett", 8.25F);
			toggleConnectionPanelButton.Location = new Point(936, 10);
			toggleConnectionPanelButton.Name = "toggleConnectionPanelButton";
			toggleConnectionPanelButton.Size = new Size(28, 23);
			toggleConnectionPanelButton.TabIndex = 2;
			toggleConnectionPanelButton.Text = "t";
			toggleConnectionPanelButton.UseVisualStyleBackColor = true;
			// 
			// splitContainer
			// 
			splitContainer.Dock = DockStyle.Fill;
			splitContainer.FixedPanel = FixedPanel.Panel2;
			splitContainer.Location = new Point(0, 105);
			splitContainer.Name = "splitContainer";
			splitContainer.Orientation = Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			splitContainer.Panel1.Controls.Add(pageControl);
			// 
			// splitContainer.Panel2
			// 
			splitContainer.Panel2.Controls.Add(logListBox);
			splitContainer.Panel2.Padding = new Padding(8, 0, 0, 0);
			splitContainer.Panel2Collapsed = true;
			splitContainer.Size = new Size(976, 393);
			splitContainer.SplitterDistance = 293;
			splitContainer.TabIndex = 5;
			// 
			// pageControl
			// 
			pageControl.BackColor = Color.Transparent;
			pageControl.Controls.Add(configPage);
			pageControl.Controls.Add(measurementPage);
			pageControl.Dock = DockStyle.Fill;
			pageControl.Location = new Point(0, 0);
			pageControl.Name = "pageControl";
			pageControl.Size = new Size(976, 393);
			// 
			// configPage
			// 
			configPage.Controls.Add(configPanel);
			configPage.Name = "configPage";
			configPage.Size = new Size(976, 393);
			configPage.Text = "configPage";
			// 
			// configPanel
			// 
			configPanel.Dock = DockStyle.Fill;
			configPanel.Location = new Point(0, 0);
			configPanel.Name = "configPanel";
			configPanel.Size = new Size(976, 393);
			configPanel.TabIndex = 5;
			// 
			// measurementPage
			// 
			measurementPage.Controls.Add(diagramView);
			measurementPage.Name = "measurementPage";
			measurementPage.Size = new Size(0, 0);
			measurementPage.Text = "measurementPage";
			// 
			// diagramView
			// 
			diagramView.BackColor = Color.FromArgb(32, 32, 32);
			diagramView.BaseAngle = 90D;
			diagramView.Dock = DockStyle.Fill;
			diagramView.Font = new Font("Tahoma", 9F);
			diagramView.ForeColor = Color.WhiteSmoke;
			diagramView.GridColor = Color.FromArgb(64, 64, 64);
			diagramView.InvertAngles = true;
			diagramView.Location = new Point(0, 0);
			diagramView.Name = "diagramView";
			diagramView.Size = new Size(0, 0);
			diagramView.TabIndex = 0;
			// 
			// logListBox
			// 
			logListBox.Dock = DockStyle.Fill;
			logListBox.FormattingEnabled = true;
			logListBox.IntegralHeight = false;
			logListBox.Location = new Point(8, 0);
			logListBox.Name = "logListBox";
			logListBox.SelectionMode = SelectionMode.MultiExtended;
			logListBox.Size = new Size(142, 46);
			logListBox.TabIndex = 0;
			// 
			// fileDialogPair
			// 
			fileDialogPair.CheckFileExists = false;
			fileDialogPair.DefaultExt = "";
			fileDialogPair.Filter = "";
			fileDialogPair.FilterIndex = 1;
			// 
			// connectionPanel
			// 
			connectionPanel.AutoSize = true;
			connectionPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			connectionPanel.DeviceSelectorEnabled = true;
			connectionPanel.Dock = DockStyle.Top;
			connectionPanel.Location = new Point(0, 24);
			connectionPanel.Name = "connectionPanel";
			connectionPanel.Size = new Size(976, 33);
			connectionPanel.TabIndex = 1;
			// 
			// MainForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(976, 520);
			Controls.Add(splitContainer);
			Controls.Add(tableLayoutPanel);
			Controls.Add(statusStrip);
			Controls.Add(connectionPanel);
			Controls.Add(menuStrip);
			DoubleBuffered = true;
			Icon = Properties.Resources.BriroNix;
			MainMenuStrip = menuStrip;
			Name = "MainForm";
			Text = "ES Конфигуратор";
			menuStrip.ResumeLayout(false);
			menuStrip.PerformLayout();
			statusStrip.ResumeLayout(false);
			statusStrip.PerformLayout();
			tableLayoutPanel.ResumeLayout(false);
			tableLayoutPanel.PerformLayout();
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.ResumeLayout(false);
			pageControl.ResumeLayout(false);
			configPage.ResumeLayout(false);
			measurementPage.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();

		}

		#endregion

		private MenuStrip menuStrip;
		private ToolStripMenuItem fileMenuItem;
		private ToolStripMenuItem openFileMenuItem;
		private ToolStripMenuItem saveFileMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem closeMenuItem;
		private ToolStripMenuItem helpMenuItem;
		private ToolStripMenuItem aboutMenuItem;
		private StatusStrip statusStrip;
		private Es.Common.StatusLabel statusLabel;
		private Es.Common.Forms.FileDialogPair fileDialogPair;
		private TableLayoutPanel tableLayoutPanel;
		private MonitorProgressBar progressBar;
		private ConnectionPanel connectionPanel;
		private Es.Common.Forms.FlatButton toggleConnectionPanelButton;
		private SplitContainer splitContainer;
		private LogListBox logListBox;
		private ToolStripMenuItem viewMenuItem;
		private ToolStripMenuItem toggleLogMenuItem;
		private Es.Common.Forms.Page configPage;
		private Es.Common.Forms.PageControl pageControl;
		private Belvovex.Devices.Configuration.Controls.ConfigurationPanel configPanel;
		private Es.Common.Forms.Page measurementPage;
		private ModePanel modePanel;
		private CommandPanel commandPanel;
		private Belvovex.Devices.Common.DiagramView diagramView;
		private System.Windows.Forms.Timer timer;
		private System.ComponentModel.BackgroundWorker worker;
	}
}
