namespace EnipTest
{
    partial class MainForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbDevice = new System.Windows.Forms.ComboBox();
            this.btUpdate = new System.Windows.Forms.Button();
            this.btnStartTest = new System.Windows.Forms.Button();
            this.cbGraph = new System.Windows.Forms.ComboBox();
            this.btGraphCfg = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.btCfg = new System.Windows.Forms.Button();
            this.btLog = new System.Windows.Forms.Button();
            this.btAbout = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageMeasurments = new System.Windows.Forms.TabPage();
            this.tbStatus = new System.Windows.Forms.RichTextBox();
            this.tabPageGraph = new System.Windows.Forms.TabPage();
            this.scGraph = new System.Windows.Forms.SplitContainer();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cbGraphA = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbGraphB = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbGraphC = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbGraphSumm = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbShowLegend = new System.Windows.Forms.CheckBox();
            this.cbAAGraph = new System.Windows.Forms.CheckBox();
            this.label11 = new System.Windows.Forms.Label();
            this.udGraphUpdTm = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.udPoingCnt = new System.Windows.Forms.NumericUpDown();
            this.btLoadGraph = new System.Windows.Forms.Button();
            this.btSaveGraph = new System.Windows.Forms.Button();
            this.btClearGraph = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lbDrawTime = new System.Windows.Forms.Label();
            this.lbPointsCnt = new System.Windows.Forms.Label();
            this.lbMaxValue = new System.Windows.Forms.Label();
            this.lbMinValue = new System.Windows.Forms.Label();
            this.tChart1 = new Steema.TeeChart.TChart();
            this.line1 = new Steema.TeeChart.Styles.Line();
            this.line3 = new Steema.TeeChart.Styles.Line();
            this.line4 = new Steema.TeeChart.Styles.Line();
            this.fastLine1 = new Steema.TeeChart.Styles.FastLine();
            this.fastLine2 = new Steema.TeeChart.Styles.FastLine();
            this.fastLine3 = new Steema.TeeChart.Styles.FastLine();
            this.fastLine4 = new Steema.TeeChart.Styles.FastLine();
            this.fastLine5 = new Steema.TeeChart.Styles.FastLine();
            this.fastLine6 = new Steema.TeeChart.Styles.FastLine();
            this.fastLine7 = new Steema.TeeChart.Styles.FastLine();
            this.scPointSelector = new System.Windows.Forms.SplitContainer();
            this.pPointBack = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.PictureBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.panel7 = new System.Windows.Forms.Panel();
            this.tabPageDIO = new System.Windows.Forms.TabPage();
            this.dgDIO = new System.Windows.Forms.DataGridView();
            this.clIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clQuality = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageCmd = new System.Windows.Forms.TabPage();
            this.scCommand = new System.Windows.Forms.SplitContainer();
            this.panel6 = new System.Windows.Forms.Panel();
            this.btSync = new System.Windows.Forms.Button();
            this.btUSBCOM = new System.Windows.Forms.Button();
            this.gbMAC = new System.Windows.Forms.GroupBox();
            this.tbMAC = new System.Windows.Forms.DomainUpDown();
            this.btGetMAC = new System.Windows.Forms.Button();
            this.btSetMAC = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btON1 = new System.Windows.Forms.Button();
            this.btOFF1 = new System.Windows.Forms.Button();
            this.btON2 = new System.Windows.Forms.Button();
            this.btOFF2 = new System.Windows.Forms.Button();
            this.btON3 = new System.Windows.Forms.Button();
            this.btOFF3 = new System.Windows.Forms.Button();
            this.btON4 = new System.Windows.Forms.Button();
            this.btOFF4 = new System.Windows.Forms.Button();
            this.btON5 = new System.Windows.Forms.Button();
            this.btOFF5 = new System.Windows.Forms.Button();
            this.rbSetTU = new System.Windows.Forms.RadioButton();
            this.rbResetTU = new System.Windows.Forms.RadioButton();
            this.lbTimeTU = new System.Windows.Forms.Label();
            this.udTimeTU = new System.Windows.Forms.NumericUpDown();
            this.tbTULog = new System.Windows.Forms.TextBox();
            this.tabPageDIOMagaz = new System.Windows.Forms.TabPage();
            this.dgTSLog = new System.Windows.Forms.DataGridView();
            this.cl1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cl2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cl3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cl4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btReadTSLog = new System.Windows.Forms.Button();
            this.btClearTSLog = new System.Windows.Forms.Button();
            this.btTSExport = new System.Windows.Forms.Button();
            this.tabPageEventMagaz = new System.Windows.Forms.TabPage();
            this.dgEventLog = new System.Windows.Forms.DataGridView();
            this.clEvent1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clEvent2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clEvent3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btReadEventLog = new System.Windows.Forms.Button();
            this.btClearEventLog = new System.Windows.Forms.Button();
            this.btEventExport = new System.Windows.Forms.Button();
            this.tabPageStat = new System.Windows.Forms.TabPage();
            this.tbStat = new System.Windows.Forms.RichTextBox();
            this.tabPageInfo = new System.Windows.Forms.TabPage();
            this.dgInfo = new System.Windows.Forms.DataGridView();
            this.tabPageService = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbQU = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbQI = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbPowerType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbDevType = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lbENIPType = new System.Windows.Forms.Label();
            this.btReadConst = new System.Windows.Forms.Button();
            this.btSetConst = new System.Windows.Forms.Button();
            this.btRstEnergy = new System.Windows.Forms.Button();
            this.btDevReset = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lbUa = new System.Windows.Forms.Label();
            this.udUA = new System.Windows.Forms.NumericUpDown();
            this.lbUb = new System.Windows.Forms.Label();
            this.udUB = new System.Windows.Forms.NumericUpDown();
            this.lbUc = new System.Windows.Forms.Label();
            this.udUC = new System.Windows.Forms.NumericUpDown();
            this.lbIa1 = new System.Windows.Forms.Label();
            this.udIA1 = new System.Windows.Forms.NumericUpDown();
            this.ibIb1 = new System.Windows.Forms.Label();
            this.udIB1 = new System.Windows.Forms.NumericUpDown();
            this.lbIc1 = new System.Windows.Forms.Label();
            this.udIC1 = new System.Windows.Forms.NumericUpDown();
            this.lbIa2 = new System.Windows.Forms.Label();
            this.udIA2 = new System.Windows.Forms.NumericUpDown();
            this.lbIb2 = new System.Windows.Forms.Label();
            this.udIB2 = new System.Windows.Forms.NumericUpDown();
            this.lbIc2 = new System.Windows.Forms.Label();
            this.udIC2 = new System.Windows.Forms.NumericUpDown();
            this.lbF = new System.Windows.Forms.Label();
            this.udF = new System.Windows.Forms.NumericUpDown();
            this.btReadCoeff = new System.Windows.Forms.Button();
            this.btWriteCoeff = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageMeasurments.SuspendLayout();
            this.tabPageGraph.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scGraph)).BeginInit();
            this.scGraph.Panel1.SuspendLayout();
            this.scGraph.Panel2.SuspendLayout();
            this.scGraph.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udGraphUpdTm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPoingCnt)).BeginInit();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scPointSelector)).BeginInit();
            this.scPointSelector.Panel1.SuspendLayout();
            this.scPointSelector.Panel2.SuspendLayout();
            this.scPointSelector.SuspendLayout();
            this.pPointBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panel9)).BeginInit();
            this.tabPageDIO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgDIO)).BeginInit();
            this.tabPageCmd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scCommand)).BeginInit();
            this.scCommand.Panel1.SuspendLayout();
            this.scCommand.Panel2.SuspendLayout();
            this.scCommand.SuspendLayout();
            this.panel6.SuspendLayout();
            this.gbMAC.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeTU)).BeginInit();
            this.tabPageDIOMagaz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgTSLog)).BeginInit();
            this.panel4.SuspendLayout();
            this.tabPageEventMagaz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgEventLog)).BeginInit();
            this.panel2.SuspendLayout();
            this.tabPageStat.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgInfo)).BeginInit();
            this.tabPageService.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIA1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIB1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIC1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIA2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIB2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIC2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udF)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lStatus,
            this.toolStripStatusLabel2,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 618);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(960, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lStatus
            // 
            this.lStatus.Name = "lStatus";
            this.lStatus.Size = new System.Drawing.Size(181, 17);
            this.lStatus.Text = "Статус: устройство отключено";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(764, 17);
            this.toolStripStatusLabel2.Spring = true;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(200, 16);
            this.toolStripProgressBar1.Visible = false;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 50;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.cbDevice);
            this.panel1.Controls.Add(this.btUpdate);
            this.panel1.Controls.Add(this.btnStartTest);
            this.panel1.Controls.Add(this.cbGraph);
            this.panel1.Controls.Add(this.btGraphCfg);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(960, 34);
            this.panel1.TabIndex = 0;
            // 
            // cbDevice
            // 
            this.cbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevice.FormattingEnabled = true;
            this.cbDevice.Location = new System.Drawing.Point(6, 6);
            this.cbDevice.Name = "cbDevice";
            this.cbDevice.Size = new System.Drawing.Size(220, 21);
            this.cbDevice.TabIndex = 0;
            this.cbDevice.SelectedIndexChanged += new System.EventHandler(this.cbDevice_SelectedIndexChanged);
            this.cbDevice.TextChanged += new System.EventHandler(this.cbDevice_TextChanged);
            // 
            // btUpdate
            // 
            this.btUpdate.Location = new System.Drawing.Point(232, 4);
            this.btUpdate.Name = "btUpdate";
            this.btUpdate.Size = new System.Drawing.Size(80, 26);
            this.btUpdate.TabIndex = 1;
            this.btUpdate.Text = "Обновить";
            this.btUpdate.UseVisualStyleBackColor = true;
            this.btUpdate.Click += new System.EventHandler(this.btUpdate_Click);
            // 
            // btnStartTest
            // 
            this.btnStartTest.Location = new System.Drawing.Point(316, 4);
            this.btnStartTest.Name = "btnStartTest";
            this.btnStartTest.Size = new System.Drawing.Size(80, 26);
            this.btnStartTest.TabIndex = 2;
            this.btnStartTest.Text = "Старт";
            this.btnStartTest.UseVisualStyleBackColor = true;
            this.btnStartTest.Click += new System.EventHandler(this.btnStartTest_Click);
            // 
            // cbGraph
            // 
            this.cbGraph.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGraph.FormattingEnabled = true;
            this.cbGraph.Items.AddRange(new object[] {
            "Ток (осциллограмма)",
            "Напряжение (осциллограмма)",
            "Напряжение фазное U",
            "Напряжение линейное Ul",
            "Ток I",
            "Активная мощность P",
            "Реактивная мощность Q",
            "Полная мощность S",
            "Частота F",
            "Температура T",
            "Трафик Ethernet"});
            this.cbGraph.Location = new System.Drawing.Point(410, 6);
            this.cbGraph.MaxDropDownItems = 11;
            this.cbGraph.Name = "cbGraph";
            this.cbGraph.Size = new System.Drawing.Size(190, 21);
            this.cbGraph.TabIndex = 3;
            this.cbGraph.SelectedIndexChanged += new System.EventHandler(this.cbGraph_SelectedIndexChanged);
            // 
            // btGraphCfg
            // 
            this.btGraphCfg.Location = new System.Drawing.Point(604, 4);
            this.btGraphCfg.Name = "btGraphCfg";
            this.btGraphCfg.Size = new System.Drawing.Size(120, 26);
            this.btGraphCfg.TabIndex = 4;
            this.btGraphCfg.Text = "Настройка графика";
            this.btGraphCfg.UseVisualStyleBackColor = true;
            this.btGraphCfg.Visible = false;
            this.btGraphCfg.Click += new System.EventHandler(this.btGraphCfg_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.btCfg);
            this.panel5.Controls.Add(this.btLog);
            this.panel5.Controls.Add(this.btAbout);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(730, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(230, 34);
            this.panel5.TabIndex = 5;
            // 
            // btCfg
            // 
            this.btCfg.Location = new System.Drawing.Point(4, 4);
            this.btCfg.Name = "btCfg";
            this.btCfg.Size = new System.Drawing.Size(80, 26);
            this.btCfg.TabIndex = 0;
            this.btCfg.Text = "Настройки";
            this.btCfg.UseVisualStyleBackColor = true;
            this.btCfg.Click += new System.EventHandler(this.btCfg_Click);
            // 
            // btLog
            // 
            this.btLog.Location = new System.Drawing.Point(88, 4);
            this.btLog.Name = "btLog";
            this.btLog.Size = new System.Drawing.Size(50, 26);
            this.btLog.TabIndex = 1;
            this.btLog.Text = "Лог";
            this.btLog.UseVisualStyleBackColor = true;
            this.btLog.Click += new System.EventHandler(this.btLog_Click);
            // 
            // btAbout
            // 
            this.btAbout.Location = new System.Drawing.Point(142, 4);
            this.btAbout.Name = "btAbout";
            this.btAbout.Size = new System.Drawing.Size(84, 26);
            this.btAbout.TabIndex = 2;
            this.btAbout.Text = "О программе";
            this.btAbout.UseVisualStyleBackColor = true;
            this.btAbout.Click += new System.EventHandler(this.btAbout_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageMeasurments);
            this.tabControl1.Controls.Add(this.tabPageGraph);
            this.tabControl1.Controls.Add(this.tabPageDIO);
            this.tabControl1.Controls.Add(this.tabPageCmd);
            this.tabControl1.Controls.Add(this.tabPageDIOMagaz);
            this.tabControl1.Controls.Add(this.tabPageEventMagaz);
            this.tabControl1.Controls.Add(this.tabPageStat);
            this.tabControl1.Controls.Add(this.tabPageInfo);
            this.tabControl1.Controls.Add(this.tabPageService);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 34);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(960, 584);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageMeasurments
            // 
            this.tabPageMeasurments.Controls.Add(this.tbStatus);
            this.tabPageMeasurments.Location = new System.Drawing.Point(4, 22);
            this.tabPageMeasurments.Name = "tabPageMeasurments";
            this.tabPageMeasurments.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMeasurments.Size = new System.Drawing.Size(952, 558);
            this.tabPageMeasurments.TabIndex = 0;
            this.tabPageMeasurments.Text = "Измерения";
            this.tabPageMeasurments.UseVisualStyleBackColor = true;
            // 
            // tbStatus
            // 
            this.tbStatus.BackColor = System.Drawing.SystemColors.Window;
            this.tbStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbStatus.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbStatus.Location = new System.Drawing.Point(3, 3);
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            this.tbStatus.Size = new System.Drawing.Size(946, 552);
            this.tbStatus.TabIndex = 0;
            this.tbStatus.Text = "";
            // 
            // tabPageGraph
            // 
            this.tabPageGraph.Controls.Add(this.scGraph);
            this.tabPageGraph.Location = new System.Drawing.Point(4, 22);
            this.tabPageGraph.Name = "tabPageGraph";
            this.tabPageGraph.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGraph.Size = new System.Drawing.Size(952, 558);
            this.tabPageGraph.TabIndex = 1;
            this.tabPageGraph.Text = "График";
            this.tabPageGraph.UseVisualStyleBackColor = true;
            // 
            // scGraph
            // 
            this.scGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scGraph.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scGraph.Location = new System.Drawing.Point(3, 3);
            this.scGraph.Name = "scGraph";
            // 
            // scGraph.Panel1
            // 
            this.scGraph.Panel1.Controls.Add(this.groupBox3);
            this.scGraph.Panel1.Controls.Add(this.groupBox4);
            // 
            // scGraph.Panel2
            // 
            this.scGraph.Panel2.Controls.Add(this.tChart1);
            this.scGraph.Panel2.Controls.Add(this.scPointSelector);
            this.scGraph.Size = new System.Drawing.Size(946, 552);
            this.scGraph.SplitterDistance = 240;
            this.scGraph.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.cbGraphA);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.cbGraphB);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.cbGraphC);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.cbGraphSumm);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.cbShowLegend);
            this.groupBox3.Controls.Add(this.cbAAGraph);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.udGraphUpdTm);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.udPoingCnt);
            this.groupBox3.Controls.Add(this.btLoadGraph);
            this.groupBox3.Controls.Add(this.btSaveGraph);
            this.groupBox3.Controls.Add(this.btClearGraph);
            this.groupBox3.Controls.Add(this.button1);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(240, 452);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Настройка графика";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(115, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Отображаемые линии:";
            // 
            // cbGraphA
            // 
            this.cbGraphA.AutoSize = true;
            this.cbGraphA.Checked = true;
            this.cbGraphA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGraphA.Location = new System.Drawing.Point(8, 40);
            this.cbGraphA.Name = "cbGraphA";
            this.cbGraphA.Size = new System.Drawing.Size(63, 17);
            this.cbGraphA.TabIndex = 1;
            this.cbGraphA.Text = "Фаза A";
            this.cbGraphA.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Yellow;
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label7.Location = new System.Drawing.Point(150, 42);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(24, 12);
            this.label7.TabIndex = 2;
            // 
            // cbGraphB
            // 
            this.cbGraphB.AutoSize = true;
            this.cbGraphB.Checked = true;
            this.cbGraphB.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGraphB.Location = new System.Drawing.Point(8, 62);
            this.cbGraphB.Name = "cbGraphB";
            this.cbGraphB.Size = new System.Drawing.Size(63, 17);
            this.cbGraphB.TabIndex = 3;
            this.cbGraphB.Text = "Фаза B";
            this.cbGraphB.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Lime;
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label8.Location = new System.Drawing.Point(150, 64);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(24, 12);
            this.label8.TabIndex = 4;
            // 
            // cbGraphC
            // 
            this.cbGraphC.AutoSize = true;
            this.cbGraphC.Checked = true;
            this.cbGraphC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGraphC.Location = new System.Drawing.Point(8, 84);
            this.cbGraphC.Name = "cbGraphC";
            this.cbGraphC.Size = new System.Drawing.Size(63, 17);
            this.cbGraphC.TabIndex = 5;
            this.cbGraphC.Text = "Фаза C";
            this.cbGraphC.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Red;
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label9.Location = new System.Drawing.Point(150, 86);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(24, 12);
            this.label9.TabIndex = 6;
            // 
            // cbGraphSumm
            // 
            this.cbGraphSumm.AutoSize = true;
            this.cbGraphSumm.Checked = true;
            this.cbGraphSumm.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbGraphSumm.Location = new System.Drawing.Point(8, 106);
            this.cbGraphSumm.Name = "cbGraphSumm";
            this.cbGraphSumm.Size = new System.Drawing.Size(111, 17);
            this.cbGraphSumm.TabIndex = 7;
            this.cbGraphSumm.Text = "Сумма / среднее";
            this.cbGraphSumm.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Cyan;
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label10.Location = new System.Drawing.Point(150, 108);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(24, 12);
            this.label10.TabIndex = 8;
            // 
            // cbShowLegend
            // 
            this.cbShowLegend.AutoSize = true;
            this.cbShowLegend.Checked = true;
            this.cbShowLegend.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowLegend.Location = new System.Drawing.Point(8, 136);
            this.cbShowLegend.Name = "cbShowLegend";
            this.cbShowLegend.Size = new System.Drawing.Size(71, 17);
            this.cbShowLegend.TabIndex = 9;
            this.cbShowLegend.Text = "Легенда";
            this.cbShowLegend.UseVisualStyleBackColor = true;
            // 
            // cbAAGraph
            // 
            this.cbAAGraph.AutoSize = true;
            this.cbAAGraph.Checked = true;
            this.cbAAGraph.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAAGraph.Location = new System.Drawing.Point(8, 158);
            this.cbAAGraph.Name = "cbAAGraph";
            this.cbAAGraph.Size = new System.Drawing.Size(90, 17);
            this.cbAAGraph.TabIndex = 10;
            this.cbAAGraph.Text = "Сглаживание";
            this.cbAAGraph.UseVisualStyleBackColor = true;
            this.cbAAGraph.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 190);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(94, 13);
            this.label11.TabIndex = 11;
            this.label11.Text = "Обновление, мс:";
            // 
            // udGraphUpdTm
            // 
            this.udGraphUpdTm.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udGraphUpdTm.Location = new System.Drawing.Point(125, 188);
            this.udGraphUpdTm.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.udGraphUpdTm.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udGraphUpdTm.Name = "udGraphUpdTm";
            this.udGraphUpdTm.Size = new System.Drawing.Size(65, 20);
            this.udGraphUpdTm.TabIndex = 12;
            this.udGraphUpdTm.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 218);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(110, 13);
            this.label12.TabIndex = 13;
            this.label12.Text = "Пикселей на точку:";
            // 
            // udPoingCnt
            // 
            this.udPoingCnt.Location = new System.Drawing.Point(125, 216);
            this.udPoingCnt.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.udPoingCnt.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udPoingCnt.Name = "udPoingCnt";
            this.udPoingCnt.Size = new System.Drawing.Size(65, 20);
            this.udPoingCnt.TabIndex = 14;
            this.udPoingCnt.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // btLoadGraph
            // 
            this.btLoadGraph.Location = new System.Drawing.Point(8, 250);
            this.btLoadGraph.Name = "btLoadGraph";
            this.btLoadGraph.Size = new System.Drawing.Size(88, 26);
            this.btLoadGraph.TabIndex = 15;
            this.btLoadGraph.Text = "Загрузить";
            this.btLoadGraph.UseVisualStyleBackColor = true;
            // 
            // btSaveGraph
            // 
            this.btSaveGraph.Location = new System.Drawing.Point(102, 250);
            this.btSaveGraph.Name = "btSaveGraph";
            this.btSaveGraph.Size = new System.Drawing.Size(88, 26);
            this.btSaveGraph.TabIndex = 16;
            this.btSaveGraph.Text = "Сохранить";
            this.btSaveGraph.UseVisualStyleBackColor = true;
            // 
            // btClearGraph
            // 
            this.btClearGraph.Location = new System.Drawing.Point(8, 282);
            this.btClearGraph.Name = "btClearGraph";
            this.btClearGraph.Size = new System.Drawing.Size(88, 26);
            this.btClearGraph.TabIndex = 17;
            this.btClearGraph.Text = "Очистить";
            this.btClearGraph.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(102, 282);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(88, 26);
            this.button1.TabIndex = 18;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lbDrawTime);
            this.groupBox4.Controls.Add(this.lbPointsCnt);
            this.groupBox4.Controls.Add(this.lbMaxValue);
            this.groupBox4.Controls.Add(this.lbMinValue);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox4.Location = new System.Drawing.Point(0, 452);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(240, 100);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Отладка";
            // 
            // lbDrawTime
            // 
            this.lbDrawTime.AutoSize = true;
            this.lbDrawTime.Location = new System.Drawing.Point(8, 20);
            this.lbDrawTime.Name = "lbDrawTime";
            this.lbDrawTime.Size = new System.Drawing.Size(118, 13);
            this.lbDrawTime.TabIndex = 0;
            this.lbDrawTime.Text = "Время отрисовки, мс:";
            // 
            // lbPointsCnt
            // 
            this.lbPointsCnt.AutoSize = true;
            this.lbPointsCnt.Location = new System.Drawing.Point(8, 39);
            this.lbPointsCnt.Name = "lbPointsCnt";
            this.lbPointsCnt.Size = new System.Drawing.Size(77, 13);
            this.lbPointsCnt.TabIndex = 1;
            this.lbPointsCnt.Text = "Число точек:";
            // 
            // lbMaxValue
            // 
            this.lbMaxValue.AutoSize = true;
            this.lbMaxValue.Location = new System.Drawing.Point(8, 58);
            this.lbMaxValue.Name = "lbMaxValue";
            this.lbMaxValue.Size = new System.Drawing.Size(60, 13);
            this.lbMaxValue.TabIndex = 2;
            this.lbMaxValue.Text = "Максимум:";
            // 
            // lbMinValue
            // 
            this.lbMinValue.AutoSize = true;
            this.lbMinValue.Location = new System.Drawing.Point(8, 77);
            this.lbMinValue.Name = "lbMinValue";
            this.lbMinValue.Size = new System.Drawing.Size(54, 13);
            this.lbMinValue.TabIndex = 3;
            this.lbMinValue.Text = "Минимум:";
            // 
            // tChart1
            // 
            this.tChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChart1.Location = new System.Drawing.Point(0, 0);
            this.tChart1.Name = "tChart1";
            this.tChart1.Series.Add(this.line1);
            this.tChart1.Series.Add(this.line3);
            this.tChart1.Series.Add(this.line4);
            this.tChart1.Series.Add(this.fastLine1);
            this.tChart1.Series.Add(this.fastLine2);
            this.tChart1.Series.Add(this.fastLine3);
            this.tChart1.Series.Add(this.fastLine4);
            this.tChart1.Series.Add(this.fastLine5);
            this.tChart1.Series.Add(this.fastLine6);
            this.tChart1.Series.Add(this.fastLine7);
            this.tChart1.Size = new System.Drawing.Size(702, 516);
            this.tChart1.TabIndex = 0;
            // 
            // line1
            // 
            this.line1.Color = System.Drawing.Color.Silver;
            this.line1.Title = "Опорная";
            // 
            // line3
            // 
            this.line3.Color = System.Drawing.Color.Yellow;
            this.line3.Title = "Ia";
            // 
            // line4
            // 
            this.line4.Color = System.Drawing.Color.Lime;
            this.line4.Title = "Ib";
            // 
            // fastLine1
            // 
            this.fastLine1.Color = System.Drawing.Color.Red;
            this.fastLine1.Title = "Ic";
            // 
            // fastLine2
            // 
            this.fastLine2.Active = false;
            this.fastLine2.Color = System.Drawing.Color.Yellow;
            this.fastLine2.Title = "A";
            // 
            // fastLine3
            // 
            this.fastLine3.Active = false;
            this.fastLine3.Color = System.Drawing.Color.Lime;
            this.fastLine3.Title = "B";
            // 
            // fastLine4
            // 
            this.fastLine4.Active = false;
            this.fastLine4.Color = System.Drawing.Color.Red;
            this.fastLine4.Title = "C";
            // 
            // fastLine5
            // 
            this.fastLine5.Active = false;
            this.fastLine5.Color = System.Drawing.Color.Cyan;
            this.fastLine5.Title = "Сумма";
            // 
            // fastLine6
            // 
            this.fastLine6.Active = false;
            this.fastLine6.Color = System.Drawing.Color.DodgerBlue;
            this.fastLine6.Title = "Передача";
            // 
            // fastLine7
            // 
            this.fastLine7.Active = false;
            this.fastLine7.Color = System.Drawing.Color.Lime;
            this.fastLine7.Title = "Приём";
            // 
            // scPointSelector
            // 
            this.scPointSelector.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.scPointSelector.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.scPointSelector.IsSplitterFixed = true;
            this.scPointSelector.Location = new System.Drawing.Point(0, 516);
            this.scPointSelector.Name = "scPointSelector";
            // 
            // scPointSelector.Panel1
            // 
            this.scPointSelector.Panel1.Controls.Add(this.pPointBack);
            // 
            // scPointSelector.Panel2
            // 
            this.scPointSelector.Panel2.Controls.Add(this.panel7);
            this.scPointSelector.Size = new System.Drawing.Size(702, 36);
            this.scPointSelector.SplitterDistance = 650;
            this.scPointSelector.TabIndex = 1;
            // 
            // pPointBack
            // 
            this.pPointBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pPointBack.Controls.Add(this.panel9);
            this.pPointBack.Controls.Add(this.splitter2);
            this.pPointBack.Controls.Add(this.splitter1);
            this.pPointBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pPointBack.Location = new System.Drawing.Point(0, 0);
            this.pPointBack.Name = "pPointBack";
            this.pPointBack.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
            this.pPointBack.Size = new System.Drawing.Size(650, 36);
            this.pPointBack.TabIndex = 0;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel9.Location = new System.Drawing.Point(4, 4);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(642, 28);
            this.panel9.TabIndex = 2;
            this.panel9.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.BackColor = System.Drawing.Color.SteelBlue;
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter2.Location = new System.Drawing.Point(646, 4);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(4, 28);
            this.splitter2.TabIndex = 1;
            this.splitter2.TabStop = false;
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.SteelBlue;
            this.splitter1.Location = new System.Drawing.Point(0, 4);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(4, 28);
            this.splitter1.TabIndex = 0;
            this.splitter1.TabStop = false;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(48, 36);
            this.panel7.TabIndex = 0;
            // 
            // tabPageDIO
            // 
            this.tabPageDIO.Controls.Add(this.dgDIO);
            this.tabPageDIO.Location = new System.Drawing.Point(4, 22);
            this.tabPageDIO.Name = "tabPageDIO";
            this.tabPageDIO.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDIO.Size = new System.Drawing.Size(952, 558);
            this.tabPageDIO.TabIndex = 2;
            this.tabPageDIO.Text = "ТС/ТУ";
            this.tabPageDIO.UseVisualStyleBackColor = true;
            // 
            // dgDIO
            // 
            this.dgDIO.AllowUserToAddRows = false;
            this.dgDIO.AllowUserToDeleteRows = false;
            this.dgDIO.AllowUserToResizeRows = false;
            this.dgDIO.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgDIO.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgDIO.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clIndex,
            this.clType,
            this.clState,
            this.clQuality,
            this.clDescription});
            this.dgDIO.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgDIO.Location = new System.Drawing.Point(3, 3);
            this.dgDIO.Name = "dgDIO";
            this.dgDIO.ReadOnly = true;
            this.dgDIO.RowHeadersVisible = false;
            this.dgDIO.Size = new System.Drawing.Size(946, 552);
            this.dgDIO.TabIndex = 0;
            // 
            // clIndex
            // 
            this.clIndex.HeaderText = "№";
            this.clIndex.Name = "clIndex";
            this.clIndex.ReadOnly = true;
            // 
            // clType
            // 
            this.clType.HeaderText = "Тип";
            this.clType.Name = "clType";
            this.clType.ReadOnly = true;
            // 
            // clState
            // 
            this.clState.HeaderText = "Состояние";
            this.clState.Name = "clState";
            this.clState.ReadOnly = true;
            // 
            // clQuality
            // 
            this.clQuality.HeaderText = "Качество";
            this.clQuality.Name = "clQuality";
            this.clQuality.ReadOnly = true;
            // 
            // clDescription
            // 
            this.clDescription.HeaderText = "Описание";
            this.clDescription.Name = "clDescription";
            this.clDescription.ReadOnly = true;
            // 
            // tabPageCmd
            // 
            this.tabPageCmd.Controls.Add(this.scCommand);
            this.tabPageCmd.Location = new System.Drawing.Point(4, 22);
            this.tabPageCmd.Name = "tabPageCmd";
            this.tabPageCmd.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCmd.Size = new System.Drawing.Size(952, 558);
            this.tabPageCmd.TabIndex = 3;
            this.tabPageCmd.Text = "Команды";
            this.tabPageCmd.UseVisualStyleBackColor = true;
            // 
            // scCommand
            // 
            this.scCommand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scCommand.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.scCommand.Location = new System.Drawing.Point(3, 3);
            this.scCommand.Name = "scCommand";
            // 
            // scCommand.Panel1
            // 
            this.scCommand.Panel1.Controls.Add(this.panel6);
            this.scCommand.Panel1.Controls.Add(this.panel3);
            // 
            // scCommand.Panel2
            // 
            this.scCommand.Panel2.Controls.Add(this.tbTULog);
            this.scCommand.Size = new System.Drawing.Size(946, 552);
            this.scCommand.SplitterDistance = 330;
            this.scCommand.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btSync);
            this.panel6.Controls.Add(this.btUSBCOM);
            this.panel6.Controls.Add(this.gbMAC);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 250);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(330, 302);
            this.panel6.TabIndex = 1;
            // 
            // btSync
            // 
            this.btSync.Location = new System.Drawing.Point(10, 8);
            this.btSync.Name = "btSync";
            this.btSync.Size = new System.Drawing.Size(210, 26);
            this.btSync.TabIndex = 0;
            this.btSync.Text = "Синхронизация времени";
            this.btSync.UseVisualStyleBackColor = true;
            this.btSync.Click += new System.EventHandler(this.btSync_Click);
            // 
            // btUSBCOM
            // 
            this.btUSBCOM.Location = new System.Drawing.Point(10, 40);
            this.btUSBCOM.Name = "btUSBCOM";
            this.btUSBCOM.Size = new System.Drawing.Size(210, 26);
            this.btUSBCOM.TabIndex = 1;
            this.btUSBCOM.Text = "Режим USB-COM";
            this.btUSBCOM.UseVisualStyleBackColor = true;
            this.btUSBCOM.Click += new System.EventHandler(this.btUSBCOM_Click);
            // 
            // gbMAC
            // 
            this.gbMAC.Controls.Add(this.tbMAC);
            this.gbMAC.Controls.Add(this.btGetMAC);
            this.gbMAC.Controls.Add(this.btSetMAC);
            this.gbMAC.Location = new System.Drawing.Point(10, 78);
            this.gbMAC.Name = "gbMAC";
            this.gbMAC.Size = new System.Drawing.Size(230, 88);
            this.gbMAC.TabIndex = 2;
            this.gbMAC.TabStop = false;
            this.gbMAC.Text = "MAC-адрес";
            // 
            // tbMAC
            // 
            this.tbMAC.BackColor = System.Drawing.Color.White;
            this.tbMAC.Location = new System.Drawing.Point(10, 22);
            this.tbMAC.Name = "tbMAC";
            this.tbMAC.Size = new System.Drawing.Size(200, 20);
            this.tbMAC.TabIndex = 0;
            this.tbMAC.Text = "00-00-00-00-00-01";
            // 
            // btGetMAC
            // 
            this.btGetMAC.Location = new System.Drawing.Point(10, 50);
            this.btGetMAC.Name = "btGetMAC";
            this.btGetMAC.Size = new System.Drawing.Size(97, 26);
            this.btGetMAC.TabIndex = 1;
            this.btGetMAC.Text = "Прочитать";
            this.btGetMAC.UseVisualStyleBackColor = true;
            // 
            // btSetMAC
            // 
            this.btSetMAC.Location = new System.Drawing.Point(113, 50);
            this.btSetMAC.Name = "btSetMAC";
            this.btSetMAC.Size = new System.Drawing.Size(97, 26);
            this.btSetMAC.TabIndex = 2;
            this.btSetMAC.Text = "Записать";
            this.btSetMAC.UseVisualStyleBackColor = true;
            this.btSetMAC.Click += new System.EventHandler(this.btSetMAC_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btON1);
            this.panel3.Controls.Add(this.btOFF1);
            this.panel3.Controls.Add(this.btON2);
            this.panel3.Controls.Add(this.btOFF2);
            this.panel3.Controls.Add(this.btON3);
            this.panel3.Controls.Add(this.btOFF3);
            this.panel3.Controls.Add(this.btON4);
            this.panel3.Controls.Add(this.btOFF4);
            this.panel3.Controls.Add(this.btON5);
            this.panel3.Controls.Add(this.btOFF5);
            this.panel3.Controls.Add(this.rbSetTU);
            this.panel3.Controls.Add(this.rbResetTU);
            this.panel3.Controls.Add(this.lbTimeTU);
            this.panel3.Controls.Add(this.udTimeTU);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(330, 250);
            this.panel3.TabIndex = 0;
            // 
            // btON1
            // 
            this.btON1.Location = new System.Drawing.Point(10, 8);
            this.btON1.Name = "btON1";
            this.btON1.Size = new System.Drawing.Size(102, 26);
            this.btON1.TabIndex = 0;
            this.btON1.Text = "ТУ ВКЛ 1";
            this.btON1.UseVisualStyleBackColor = true;
            this.btON1.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btOFF1
            // 
            this.btOFF1.Location = new System.Drawing.Point(118, 8);
            this.btOFF1.Name = "btOFF1";
            this.btOFF1.Size = new System.Drawing.Size(102, 26);
            this.btOFF1.TabIndex = 1;
            this.btOFF1.Text = "ТУ ОТКЛ 1";
            this.btOFF1.UseVisualStyleBackColor = true;
            this.btOFF1.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btON2
            // 
            this.btON2.Location = new System.Drawing.Point(10, 40);
            this.btON2.Name = "btON2";
            this.btON2.Size = new System.Drawing.Size(102, 26);
            this.btON2.TabIndex = 2;
            this.btON2.Text = "ТУ ВКЛ 2";
            this.btON2.UseVisualStyleBackColor = true;
            this.btON2.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btOFF2
            // 
            this.btOFF2.Location = new System.Drawing.Point(118, 40);
            this.btOFF2.Name = "btOFF2";
            this.btOFF2.Size = new System.Drawing.Size(102, 26);
            this.btOFF2.TabIndex = 3;
            this.btOFF2.Text = "ТУ ОТКЛ 2";
            this.btOFF2.UseVisualStyleBackColor = true;
            this.btOFF2.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btON3
            // 
            this.btON3.Location = new System.Drawing.Point(10, 72);
            this.btON3.Name = "btON3";
            this.btON3.Size = new System.Drawing.Size(102, 26);
            this.btON3.TabIndex = 4;
            this.btON3.Text = "ТУ ВКЛ 3";
            this.btON3.UseVisualStyleBackColor = true;
            this.btON3.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btOFF3
            // 
            this.btOFF3.Location = new System.Drawing.Point(118, 72);
            this.btOFF3.Name = "btOFF3";
            this.btOFF3.Size = new System.Drawing.Size(102, 26);
            this.btOFF3.TabIndex = 5;
            this.btOFF3.Text = "ТУ ОТКЛ 3";
            this.btOFF3.UseVisualStyleBackColor = true;
            this.btOFF3.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btON4
            // 
            this.btON4.Location = new System.Drawing.Point(10, 104);
            this.btON4.Name = "btON4";
            this.btON4.Size = new System.Drawing.Size(102, 26);
            this.btON4.TabIndex = 6;
            this.btON4.Text = "ТУ ВКЛ 4";
            this.btON4.UseVisualStyleBackColor = true;
            this.btON4.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btOFF4
            // 
            this.btOFF4.Location = new System.Drawing.Point(118, 104);
            this.btOFF4.Name = "btOFF4";
            this.btOFF4.Size = new System.Drawing.Size(102, 26);
            this.btOFF4.TabIndex = 7;
            this.btOFF4.Text = "ТУ ОТКЛ 4";
            this.btOFF4.UseVisualStyleBackColor = true;
            this.btOFF4.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btON5
            // 
            this.btON5.Location = new System.Drawing.Point(10, 136);
            this.btON5.Name = "btON5";
            this.btON5.Size = new System.Drawing.Size(102, 26);
            this.btON5.TabIndex = 8;
            this.btON5.Text = "ТУ ВКЛ 5";
            this.btON5.UseVisualStyleBackColor = true;
            this.btON5.Click += new System.EventHandler(this.btTU_Click);
            // 
            // btOFF5
            // 
            this.btOFF5.Location = new System.Drawing.Point(118, 136);
            this.btOFF5.Name = "btOFF5";
            this.btOFF5.Size = new System.Drawing.Size(102, 26);
            this.btOFF5.TabIndex = 9;
            this.btOFF5.Text = "ТУ ОТКЛ 5";
            this.btOFF5.UseVisualStyleBackColor = true;
            this.btOFF5.Click += new System.EventHandler(this.btTU_Click);
            // 
            // rbSetTU
            // 
            this.rbSetTU.AutoSize = true;
            this.rbSetTU.Checked = true;
            this.rbSetTU.Location = new System.Drawing.Point(10, 174);
            this.rbSetTU.Name = "rbSetTU";
            this.rbSetTU.Size = new System.Drawing.Size(98, 17);
            this.rbSetTU.TabIndex = 10;
            this.rbSetTU.TabStop = true;
            this.rbSetTU.Text = "Установить ТУ";
            this.rbSetTU.UseVisualStyleBackColor = true;
            // 
            // rbResetTU
            // 
            this.rbResetTU.AutoSize = true;
            this.rbResetTU.Location = new System.Drawing.Point(118, 174);
            this.rbResetTU.Name = "rbResetTU";
            this.rbResetTU.Size = new System.Drawing.Size(93, 17);
            this.rbResetTU.TabIndex = 11;
            this.rbResetTU.Text = "Сбросить ТУ";
            this.rbResetTU.UseVisualStyleBackColor = true;
            // 
            // lbTimeTU
            // 
            this.lbTimeTU.AutoSize = true;
            this.lbTimeTU.Location = new System.Drawing.Point(10, 206);
            this.lbTimeTU.Name = "lbTimeTU";
            this.lbTimeTU.Size = new System.Drawing.Size(58, 13);
            this.lbTimeTU.TabIndex = 12;
            this.lbTimeTU.Text = "Время ТУ:";
            // 
            // udTimeTU
            // 
            this.udTimeTU.Location = new System.Drawing.Point(118, 204);
            this.udTimeTU.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.udTimeTU.Name = "udTimeTU";
            this.udTimeTU.Size = new System.Drawing.Size(70, 20);
            this.udTimeTU.TabIndex = 13;
            this.udTimeTU.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // tbTULog
            // 
            this.tbTULog.BackColor = System.Drawing.SystemColors.Window;
            this.tbTULog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTULog.Location = new System.Drawing.Point(0, 0);
            this.tbTULog.Multiline = true;
            this.tbTULog.Name = "tbTULog";
            this.tbTULog.ReadOnly = true;
            this.tbTULog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbTULog.Size = new System.Drawing.Size(612, 552);
            this.tbTULog.TabIndex = 0;
            this.tbTULog.TextChanged += new System.EventHandler(this.tbTULog_TextChanged);
            // 
            // tabPageDIOMagaz
            // 
            this.tabPageDIOMagaz.Controls.Add(this.dgTSLog);
            this.tabPageDIOMagaz.Controls.Add(this.panel4);
            this.tabPageDIOMagaz.Location = new System.Drawing.Point(4, 22);
            this.tabPageDIOMagaz.Name = "tabPageDIOMagaz";
            this.tabPageDIOMagaz.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDIOMagaz.Size = new System.Drawing.Size(952, 558);
            this.tabPageDIOMagaz.TabIndex = 4;
            this.tabPageDIOMagaz.Text = "Журнал ТС";
            this.tabPageDIOMagaz.UseVisualStyleBackColor = true;
            // 
            // dgTSLog
            // 
            this.dgTSLog.AllowUserToAddRows = false;
            this.dgTSLog.AllowUserToDeleteRows = false;
            this.dgTSLog.AllowUserToResizeRows = false;
            this.dgTSLog.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgTSLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTSLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.cl1,
            this.cl2,
            this.cl3,
            this.cl4});
            this.dgTSLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgTSLog.Location = new System.Drawing.Point(3, 37);
            this.dgTSLog.Name = "dgTSLog";
            this.dgTSLog.ReadOnly = true;
            this.dgTSLog.RowHeadersVisible = false;
            this.dgTSLog.Size = new System.Drawing.Size(946, 518);
            this.dgTSLog.TabIndex = 1;
            // 
            // cl1
            // 
            this.cl1.HeaderText = "№";
            this.cl1.Name = "cl1";
            this.cl1.ReadOnly = true;
            // 
            // cl2
            // 
            this.cl2.HeaderText = "Событие";
            this.cl2.Name = "cl2";
            this.cl2.ReadOnly = true;
            // 
            // cl3
            // 
            this.cl3.HeaderText = "Описание";
            this.cl3.Name = "cl3";
            this.cl3.ReadOnly = true;
            // 
            // cl4
            // 
            this.cl4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cl4.HeaderText = "Метка времени UTC";
            this.cl4.Name = "cl4";
            this.cl4.ReadOnly = true;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btReadTSLog);
            this.panel4.Controls.Add(this.btClearTSLog);
            this.panel4.Controls.Add(this.btTSExport);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(946, 34);
            this.panel4.TabIndex = 0;
            // 
            // btReadTSLog
            // 
            this.btReadTSLog.Location = new System.Drawing.Point(3, 4);
            this.btReadTSLog.Name = "btReadTSLog";
            this.btReadTSLog.Size = new System.Drawing.Size(160, 26);
            this.btReadTSLog.TabIndex = 0;
            this.btReadTSLog.Text = "Чтение журнала ТС";
            this.btReadTSLog.UseVisualStyleBackColor = true;
            this.btReadTSLog.Click += new System.EventHandler(this.btReadTSLog_Click);
            // 
            // btClearTSLog
            // 
            this.btClearTSLog.Location = new System.Drawing.Point(169, 4);
            this.btClearTSLog.Name = "btClearTSLog";
            this.btClearTSLog.Size = new System.Drawing.Size(100, 26);
            this.btClearTSLog.TabIndex = 1;
            this.btClearTSLog.Text = "Очистить";
            this.btClearTSLog.UseVisualStyleBackColor = true;
            this.btClearTSLog.Click += new System.EventHandler(this.btClearTSLog_Click);
            // 
            // btTSExport
            // 
            this.btTSExport.Location = new System.Drawing.Point(275, 4);
            this.btTSExport.Name = "btTSExport";
            this.btTSExport.Size = new System.Drawing.Size(130, 26);
            this.btTSExport.TabIndex = 2;
            this.btTSExport.Text = "Экспорт в Excel";
            this.btTSExport.UseVisualStyleBackColor = true;
            this.btTSExport.Click += new System.EventHandler(this.btTSExport_Click);
            // 
            // tabPageEventMagaz
            // 
            this.tabPageEventMagaz.Controls.Add(this.dgEventLog);
            this.tabPageEventMagaz.Controls.Add(this.panel2);
            this.tabPageEventMagaz.Location = new System.Drawing.Point(4, 22);
            this.tabPageEventMagaz.Name = "tabPageEventMagaz";
            this.tabPageEventMagaz.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageEventMagaz.Size = new System.Drawing.Size(952, 558);
            this.tabPageEventMagaz.TabIndex = 5;
            this.tabPageEventMagaz.Text = "Журнал событий";
            this.tabPageEventMagaz.UseVisualStyleBackColor = true;
            // 
            // dgEventLog
            // 
            this.dgEventLog.AllowUserToAddRows = false;
            this.dgEventLog.AllowUserToDeleteRows = false;
            this.dgEventLog.AllowUserToResizeRows = false;
            this.dgEventLog.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgEventLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgEventLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clEvent1,
            this.clEvent2,
            this.clEvent3});
            this.dgEventLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgEventLog.Location = new System.Drawing.Point(3, 37);
            this.dgEventLog.Name = "dgEventLog";
            this.dgEventLog.ReadOnly = true;
            this.dgEventLog.RowHeadersVisible = false;
            this.dgEventLog.Size = new System.Drawing.Size(946, 518);
            this.dgEventLog.TabIndex = 1;
            // 
            // clEvent1
            // 
            this.clEvent1.HeaderText = "№";
            this.clEvent1.Name = "clEvent1";
            this.clEvent1.ReadOnly = true;
            // 
            // clEvent2
            // 
            this.clEvent2.HeaderText = "Событие";
            this.clEvent2.Name = "clEvent2";
            this.clEvent2.ReadOnly = true;
            // 
            // clEvent3
            // 
            this.clEvent3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.clEvent3.HeaderText = "Метка времени UTC";
            this.clEvent3.Name = "clEvent3";
            this.clEvent3.ReadOnly = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btReadEventLog);
            this.panel2.Controls.Add(this.btClearEventLog);
            this.panel2.Controls.Add(this.btEventExport);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(946, 34);
            this.panel2.TabIndex = 0;
            // 
            // btReadEventLog
            // 
            this.btReadEventLog.Location = new System.Drawing.Point(3, 4);
            this.btReadEventLog.Name = "btReadEventLog";
            this.btReadEventLog.Size = new System.Drawing.Size(180, 26);
            this.btReadEventLog.TabIndex = 0;
            this.btReadEventLog.Text = "Чтение журнала событий";
            this.btReadEventLog.UseVisualStyleBackColor = true;
            this.btReadEventLog.Click += new System.EventHandler(this.btReadEventLog_Click);
            // 
            // btClearEventLog
            // 
            this.btClearEventLog.Location = new System.Drawing.Point(189, 4);
            this.btClearEventLog.Name = "btClearEventLog";
            this.btClearEventLog.Size = new System.Drawing.Size(100, 26);
            this.btClearEventLog.TabIndex = 1;
            this.btClearEventLog.Text = "Очистить";
            this.btClearEventLog.UseVisualStyleBackColor = true;
            this.btClearEventLog.Click += new System.EventHandler(this.btClearEventLog_Click);
            // 
            // btEventExport
            // 
            this.btEventExport.Location = new System.Drawing.Point(295, 4);
            this.btEventExport.Name = "btEventExport";
            this.btEventExport.Size = new System.Drawing.Size(130, 26);
            this.btEventExport.TabIndex = 2;
            this.btEventExport.Text = "Экспорт в Excel";
            this.btEventExport.UseVisualStyleBackColor = true;
            this.btEventExport.Click += new System.EventHandler(this.btEventExport_Click);
            // 
            // tabPageStat
            // 
            this.tabPageStat.Controls.Add(this.tbStat);
            this.tabPageStat.Location = new System.Drawing.Point(4, 22);
            this.tabPageStat.Name = "tabPageStat";
            this.tabPageStat.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStat.Size = new System.Drawing.Size(952, 558);
            this.tabPageStat.TabIndex = 6;
            this.tabPageStat.Text = "Статистика";
            this.tabPageStat.UseVisualStyleBackColor = true;
            // 
            // tbStat
            // 
            this.tbStat.BackColor = System.Drawing.SystemColors.Window;
            this.tbStat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbStat.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tbStat.Location = new System.Drawing.Point(3, 3);
            this.tbStat.Name = "tbStat";
            this.tbStat.ReadOnly = true;
            this.tbStat.Size = new System.Drawing.Size(946, 552);
            this.tbStat.TabIndex = 0;
            this.tbStat.Text = "";
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.dgInfo);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 22);
            this.tabPageInfo.Name = "tabPageInfo";
            this.tabPageInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageInfo.Size = new System.Drawing.Size(952, 558);
            this.tabPageInfo.TabIndex = 7;
            this.tabPageInfo.Text = "Информация";
            this.tabPageInfo.UseVisualStyleBackColor = true;
            // 
            // dgInfo
            // 
            this.dgInfo.AllowUserToAddRows = false;
            this.dgInfo.AllowUserToDeleteRows = false;
            this.dgInfo.AllowUserToResizeRows = false;
            this.dgInfo.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgInfo.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgInfo.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgInfo.ColumnHeadersVisible = false;
            this.dgInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgInfo.Location = new System.Drawing.Point(3, 3);
            this.dgInfo.Name = "dgInfo";
            this.dgInfo.ReadOnly = true;
            this.dgInfo.RowHeadersVisible = false;
            this.dgInfo.Size = new System.Drawing.Size(946, 552);
            this.dgInfo.TabIndex = 0;
            // 
            // tabPageService
            // 
            this.tabPageService.Controls.Add(this.groupBox1);
            this.tabPageService.Controls.Add(this.btRstEnergy);
            this.tabPageService.Controls.Add(this.btDevReset);
            this.tabPageService.Controls.Add(this.groupBox2);
            this.tabPageService.Location = new System.Drawing.Point(4, 22);
            this.tabPageService.Name = "tabPageService";
            this.tabPageService.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageService.Size = new System.Drawing.Size(952, 558);
            this.tabPageService.TabIndex = 8;
            this.tabPageService.Text = "Сервис";
            this.tabPageService.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cbQU);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbQI);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cbPowerType);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cbDevType);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.lbENIPType);
            this.groupBox1.Controls.Add(this.btReadConst);
            this.groupBox1.Controls.Add(this.btSetConst);
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(440, 200);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Исполнение устройства";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Номинальное напряжение:";
            // 
            // cbQU
            // 
            this.cbQU.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbQU.FormattingEnabled = true;
            this.cbQU.Items.AddRange(new object[] {
            "57,7/100 В",
            "127/220 В",
            "220/380 В"});
            this.cbQU.Location = new System.Drawing.Point(170, 22);
            this.cbQU.Name = "cbQU";
            this.cbQU.Size = new System.Drawing.Size(260, 21);
            this.cbQU.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Номинальный ток:";
            // 
            // cbQI
            // 
            this.cbQI.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbQI.FormattingEnabled = true;
            this.cbQI.Items.AddRange(new object[] {
            "5 А",
            "1 А"});
            this.cbQI.Location = new System.Drawing.Point(170, 49);
            this.cbQI.Name = "cbQI";
            this.cbQI.Size = new System.Drawing.Size(260, 21);
            this.cbQI.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 79);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(114, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Напряжение питания:";
            // 
            // cbPowerType
            // 
            this.cbPowerType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPowerType.FormattingEnabled = true;
            this.cbPowerType.Items.AddRange(new object[] {
            "~/= 110 - 220 В",
            "От измерит. цепи",
            "=24 В",
            "=12 В"});
            this.cbPowerType.Location = new System.Drawing.Point(170, 76);
            this.cbPowerType.Name = "cbPowerType";
            this.cbPowerType.Size = new System.Drawing.Size(260, 21);
            this.cbPowerType.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 106);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Тип устройства:";
            // 
            // cbDevType
            // 
            this.cbDevType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDevType.FormattingEnabled = true;
            this.cbDevType.Items.AddRange(new object[] {
            "A1E0-01 (ЭНИП-2-4)",
            "A2E0 (без ТУ/ТС)",
            "A3E4 (ЭНИП-3)",
            "A2E4x2 (2 Ethernet)",
            "A2E4x2FX (2 опт. модуля)",
            "A2E0-32 (обнуление вторичных)",
            "ЭНИП-2-1 A2E0-32"});
            this.cbDevType.Location = new System.Drawing.Point(170, 103);
            this.cbDevType.Name = "cbDevType";
            this.cbDevType.Size = new System.Drawing.Size(260, 21);
            this.cbDevType.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 134);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Обозначение:";
            // 
            // lbENIPType
            // 
            this.lbENIPType.AutoSize = true;
            this.lbENIPType.Location = new System.Drawing.Point(170, 134);
            this.lbENIPType.Name = "lbENIPType";
            this.lbENIPType.Size = new System.Drawing.Size(0, 13);
            this.lbENIPType.TabIndex = 9;
            // 
            // btReadConst
            // 
            this.btReadConst.Location = new System.Drawing.Point(10, 160);
            this.btReadConst.Name = "btReadConst";
            this.btReadConst.Size = new System.Drawing.Size(100, 26);
            this.btReadConst.TabIndex = 10;
            this.btReadConst.Text = "Прочитать";
            this.btReadConst.UseVisualStyleBackColor = true;
            // 
            // btSetConst
            // 
            this.btSetConst.Location = new System.Drawing.Point(116, 160);
            this.btSetConst.Name = "btSetConst";
            this.btSetConst.Size = new System.Drawing.Size(100, 26);
            this.btSetConst.TabIndex = 11;
            this.btSetConst.Text = "Записать";
            this.btSetConst.UseVisualStyleBackColor = true;
            // 
            // btRstEnergy
            // 
            this.btRstEnergy.Location = new System.Drawing.Point(8, 218);
            this.btRstEnergy.Name = "btRstEnergy";
            this.btRstEnergy.Size = new System.Drawing.Size(200, 26);
            this.btRstEnergy.TabIndex = 1;
            this.btRstEnergy.Text = "Сброс счётчиков энергии";
            this.btRstEnergy.UseVisualStyleBackColor = true;
            // 
            // btDevReset
            // 
            this.btDevReset.Location = new System.Drawing.Point(214, 218);
            this.btDevReset.Name = "btDevReset";
            this.btDevReset.Size = new System.Drawing.Size(200, 26);
            this.btDevReset.TabIndex = 2;
            this.btDevReset.Text = "Перезагрузка устройства";
            this.btDevReset.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lbUa);
            this.groupBox2.Controls.Add(this.udUA);
            this.groupBox2.Controls.Add(this.lbUb);
            this.groupBox2.Controls.Add(this.udUB);
            this.groupBox2.Controls.Add(this.lbUc);
            this.groupBox2.Controls.Add(this.udUC);
            this.groupBox2.Controls.Add(this.lbIa1);
            this.groupBox2.Controls.Add(this.udIA1);
            this.groupBox2.Controls.Add(this.ibIb1);
            this.groupBox2.Controls.Add(this.udIB1);
            this.groupBox2.Controls.Add(this.lbIc1);
            this.groupBox2.Controls.Add(this.udIC1);
            this.groupBox2.Controls.Add(this.lbIa2);
            this.groupBox2.Controls.Add(this.udIA2);
            this.groupBox2.Controls.Add(this.lbIb2);
            this.groupBox2.Controls.Add(this.udIB2);
            this.groupBox2.Controls.Add(this.lbIc2);
            this.groupBox2.Controls.Add(this.udIC2);
            this.groupBox2.Controls.Add(this.lbF);
            this.groupBox2.Controls.Add(this.udF);
            this.groupBox2.Controls.Add(this.btReadCoeff);
            this.groupBox2.Controls.Add(this.btWriteCoeff);
            this.groupBox2.Location = new System.Drawing.Point(456, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(420, 200);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Калибровочные коэффициенты";
            // 
            // lbUa
            // 
            this.lbUa.AutoSize = true;
            this.lbUa.Location = new System.Drawing.Point(10, 25);
            this.lbUa.Name = "lbUa";
            this.lbUa.Size = new System.Drawing.Size(21, 13);
            this.lbUa.TabIndex = 0;
            this.lbUa.Text = "Ua";
            // 
            // udUA
            // 
            this.udUA.Location = new System.Drawing.Point(42, 23);
            this.udUA.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udUA.Name = "udUA";
            this.udUA.Size = new System.Drawing.Size(80, 20);
            this.udUA.TabIndex = 1;
            // 
            // lbUb
            // 
            this.lbUb.AutoSize = true;
            this.lbUb.Location = new System.Drawing.Point(10, 52);
            this.lbUb.Name = "lbUb";
            this.lbUb.Size = new System.Drawing.Size(21, 13);
            this.lbUb.TabIndex = 2;
            this.lbUb.Text = "Ub";
            // 
            // udUB
            // 
            this.udUB.Location = new System.Drawing.Point(42, 50);
            this.udUB.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udUB.Name = "udUB";
            this.udUB.Size = new System.Drawing.Size(80, 20);
            this.udUB.TabIndex = 3;
            // 
            // lbUc
            // 
            this.lbUc.AutoSize = true;
            this.lbUc.Location = new System.Drawing.Point(10, 79);
            this.lbUc.Name = "lbUc";
            this.lbUc.Size = new System.Drawing.Size(21, 13);
            this.lbUc.TabIndex = 4;
            this.lbUc.Text = "Uc";
            // 
            // udUC
            // 
            this.udUC.Location = new System.Drawing.Point(42, 77);
            this.udUC.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udUC.Name = "udUC";
            this.udUC.Size = new System.Drawing.Size(80, 20);
            this.udUC.TabIndex = 5;
            // 
            // lbIa1
            // 
            this.lbIa1.AutoSize = true;
            this.lbIa1.Location = new System.Drawing.Point(140, 25);
            this.lbIa1.Name = "lbIa1";
            this.lbIa1.Size = new System.Drawing.Size(22, 13);
            this.lbIa1.TabIndex = 6;
            this.lbIa1.Text = "Ia1";
            // 
            // udIA1
            // 
            this.udIA1.Location = new System.Drawing.Point(172, 23);
            this.udIA1.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udIA1.Name = "udIA1";
            this.udIA1.Size = new System.Drawing.Size(80, 20);
            this.udIA1.TabIndex = 7;
            // 
            // ibIb1
            // 
            this.ibIb1.AutoSize = true;
            this.ibIb1.Location = new System.Drawing.Point(140, 52);
            this.ibIb1.Name = "ibIb1";
            this.ibIb1.Size = new System.Drawing.Size(22, 13);
            this.ibIb1.TabIndex = 8;
            this.ibIb1.Text = "Ib1";
            // 
            // udIB1
            // 
            this.udIB1.Location = new System.Drawing.Point(172, 50);
            this.udIB1.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udIB1.Name = "udIB1";
            this.udIB1.Size = new System.Drawing.Size(80, 20);
            this.udIB1.TabIndex = 9;
            // 
            // lbIc1
            // 
            this.lbIc1.AutoSize = true;
            this.lbIc1.Location = new System.Drawing.Point(140, 79);
            this.lbIc1.Name = "lbIc1";
            this.lbIc1.Size = new System.Drawing.Size(22, 13);
            this.lbIc1.TabIndex = 10;
            this.lbIc1.Text = "Ic1";
            // 
            // udIC1
            // 
            this.udIC1.Location = new System.Drawing.Point(172, 77);
            this.udIC1.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udIC1.Name = "udIC1";
            this.udIC1.Size = new System.Drawing.Size(80, 20);
            this.udIC1.TabIndex = 11;
            // 
            // lbIa2
            // 
            this.lbIa2.AutoSize = true;
            this.lbIa2.Location = new System.Drawing.Point(270, 25);
            this.lbIa2.Name = "lbIa2";
            this.lbIa2.Size = new System.Drawing.Size(22, 13);
            this.lbIa2.TabIndex = 12;
            this.lbIa2.Text = "Ia2";
            // 
            // udIA2
            // 
            this.udIA2.Location = new System.Drawing.Point(302, 23);
            this.udIA2.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udIA2.Name = "udIA2";
            this.udIA2.Size = new System.Drawing.Size(80, 20);
            this.udIA2.TabIndex = 13;
            // 
            // lbIb2
            // 
            this.lbIb2.AutoSize = true;
            this.lbIb2.Location = new System.Drawing.Point(270, 52);
            this.lbIb2.Name = "lbIb2";
            this.lbIb2.Size = new System.Drawing.Size(22, 13);
            this.lbIb2.TabIndex = 14;
            this.lbIb2.Text = "Ib2";
            // 
            // udIB2
            // 
            this.udIB2.Location = new System.Drawing.Point(302, 50);
            this.udIB2.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udIB2.Name = "udIB2";
            this.udIB2.Size = new System.Drawing.Size(80, 20);
            this.udIB2.TabIndex = 15;
            // 
            // lbIc2
            // 
            this.lbIc2.AutoSize = true;
            this.lbIc2.Location = new System.Drawing.Point(270, 79);
            this.lbIc2.Name = "lbIc2";
            this.lbIc2.Size = new System.Drawing.Size(22, 13);
            this.lbIc2.TabIndex = 16;
            this.lbIc2.Text = "Ic2";
            // 
            // udIC2
            // 
            this.udIC2.Location = new System.Drawing.Point(302, 77);
            this.udIC2.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udIC2.Name = "udIC2";
            this.udIC2.Size = new System.Drawing.Size(80, 20);
            this.udIC2.TabIndex = 17;
            // 
            // lbF
            // 
            this.lbF.AutoSize = true;
            this.lbF.Location = new System.Drawing.Point(10, 106);
            this.lbF.Name = "lbF";
            this.lbF.Size = new System.Drawing.Size(13, 13);
            this.lbF.TabIndex = 18;
            this.lbF.Text = "F";
            // 
            // udF
            // 
            this.udF.Location = new System.Drawing.Point(42, 104);
            this.udF.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udF.Name = "udF";
            this.udF.Size = new System.Drawing.Size(80, 20);
            this.udF.TabIndex = 19;
            // 
            // btReadCoeff
            // 
            this.btReadCoeff.Location = new System.Drawing.Point(10, 160);
            this.btReadCoeff.Name = "btReadCoeff";
            this.btReadCoeff.Size = new System.Drawing.Size(100, 26);
            this.btReadCoeff.TabIndex = 20;
            this.btReadCoeff.Text = "Прочитать";
            this.btReadCoeff.UseVisualStyleBackColor = true;
            // 
            // btWriteCoeff
            // 
            this.btWriteCoeff.Location = new System.Drawing.Point(116, 160);
            this.btWriteCoeff.Name = "btWriteCoeff";
            this.btWriteCoeff.Size = new System.Drawing.Size(100, 26);
            this.btWriteCoeff.TabIndex = 21;
            this.btWriteCoeff.Text = "Записать";
            this.btWriteCoeff.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(960, 640);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.MinimumSize = new System.Drawing.Size(960, 560);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Enip Test";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPageMeasurments.ResumeLayout(false);
            this.tabPageGraph.ResumeLayout(false);
            this.scGraph.Panel1.ResumeLayout(false);
            this.scGraph.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scGraph)).EndInit();
            this.scGraph.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udGraphUpdTm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udPoingCnt)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.scPointSelector.Panel1.ResumeLayout(false);
            this.scPointSelector.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scPointSelector)).EndInit();
            this.scPointSelector.ResumeLayout(false);
            this.pPointBack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panel9)).EndInit();
            this.tabPageDIO.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgDIO)).EndInit();
            this.tabPageCmd.ResumeLayout(false);
            this.scCommand.Panel1.ResumeLayout(false);
            this.scCommand.Panel2.ResumeLayout(false);
            this.scCommand.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scCommand)).EndInit();
            this.scCommand.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.gbMAC.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udTimeTU)).EndInit();
            this.tabPageDIOMagaz.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgTSLog)).EndInit();
            this.panel4.ResumeLayout(false);
            this.tabPageEventMagaz.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgEventLog)).EndInit();
            this.panel2.ResumeLayout(false);
            this.tabPageStat.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgInfo)).EndInit();
            this.tabPageService.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udUA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udUC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIA1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIB1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIC1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIA2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIB2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udIC2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udF)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
