/*
 * Main window of a test tool that finds devices over USB or TCP, opens one, and exchanges raw
 * Modbus request/response frames with it through the selected transport. scanDevices fills three
 * parallel arrays (paths, IDs, info tables) that share the index selectedDevice;
 * cbDevice_SelectedIndexChanged and OpenDevice read them through that index, and updateDeviceInfo
 * turns the chosen info table into the packed firmware version, serial and type held in device.
 * Later requests such as get_angle_type use that packed version to decide what to ask for, and
 * every failed exchange goes through OnFailure, which counts errors and reconnects. get_dio_name
 * turns the diocfg entries into short labels.
 */
namespace EnipTest
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Steema.TeeChart;
    using Steema.TeeChart.Styles;
    using System.IO.Ports;
    using System.Threading;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Both transports are created up front; transport holds whichever one is in use and is
        /// what the Device helper calls receive.
        /// </summary>
        UsbTransport usbTransport = new UsbTransport();
        TCPTransport tcpTransport = new TCPTransport();
        private SerialPort port = null;
        private ITransport transport = null;
        /// <summary>
        /// Connection settings; connect picks USB or TCP, and with TCP plus autoscan off only the
        /// single address in ip is probed.
        /// </summary>
        formConfig.CfgStruct mainCfg = new formConfig.CfgStruct();

        /// <summary>
        /// Index values for graph_mode, one per kind of chart content.
        /// </summary>
        const int GraphModeCurveI = 0;
        const int GraphModeCurveU = 1;
        const int GraphModeU = 2;
        const int GraphModeUl = 3;
        const int GraphModeI = 4;
        const int GraphModeP = 5;
        const int GraphModeQ = 6;
        const int GraphModeS = 7;
        const int GraphModeF = 8;
        const int GraphModeT = 9;
        const int GraphModeNet = 10;
        /// <summary>
        /// Windows message number sent when devices are attached or removed.
        /// </summary>
        const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// Stays -1 until updateDeviceInfo copies the ID of the selected entry from deviceIDs.
        /// </summary>
        int currentDevice = -1;
        TDevice device;
        /// <summary>
        /// Index shared by devicePaths, deviceIDs and deviceInfos; it must be a valid index into
        /// all three before OpenDevice or updateDeviceInfo run.
        /// </summary>
        int selectedDevice = -1;
        string[] devicePaths = null;
        int[] deviceIDs = null;
        DataTable[] deviceInfos = null;
        /// <summary>
        /// Device-command buttons that scanDevices enables or disables as a group; the constructor
        /// fills all 22 slots.
        /// </summary>
        private Button[] buttons = new Button[22];

        /// <summary>
        /// errorCount triggers the stop in OnFailure at 3; sumErrorCount only accumulates.
        /// </summary>
        public int errorCount;
        public int sumErrorCount;

        long bytesSent;
        long bytesRead;

        bool started = false;
        bool show_graph = false;
        bool show_statistic = false;
        bool show_dio = false;
        bool show_service = false;
        int graph_mode = 0;
        int graph_clear = 0;

        DateTime startTime;
        DateTime stamp;
        DateTime graph_update = DateTime.Now;
        DateTime text_update = DateTime.Now;
        DateTime stat_update = DateTime.Now;
        DateTime selector_update = DateTime.Now;
        /// <summary>
        /// Unix epoch, the base for converting seconds-since-1970 values to DateTime.
        /// </summary>
        DateTime UtcStart = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        public Stat statistic;
        public Tconst_device const_device;
        int delta_ms;
        double MaxValue, MinValue;
        double GraphLeft;
        bool GraphMouseDown = false;
        int GraphMouseX;
        double LastGraphLeft;

        DateTime LastTime = DateTime.Now;

        TPoints Points = new TPoints();
        Modbus.ModbusData modbusData = new Modbus.ModbusData();
        /// <summary>
        /// Six rows of 128 samples each.
        /// </summary>
        public float[,] points = new float[6, 128];
        public float max_value = 100f, old_max_value = 100f;
        log app_log = new log();
        public int[] lastACTS = new int[8];
        public int[] newACTS = new int[8];
        public DIO.TDIOState[] lastDIOState = new DIO.TDIOState[DIO_COUNT];
        public DIO.TDIOState[] newDIOState = new DIO.TDIOState[DIO_COUNT];
        public DIO.TDIOConfig[] diocfg = new DIO.TDIOConfig[DIO_COUNT];

        /// <summary>
        /// 0x780 by 0x20 is 1920 by 32 pixels.
        /// </summary>
        private Bitmap btBac = new Bitmap(0x780, 0x20);
        private DataTable dtMeasure = new DataTable();
        private double GraphInterval = 1;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lStatus;
        private System.Windows.Forms.Button btnStartTest;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbAAGraph;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageMeasurments;
        private System.Windows.Forms.RichTextBox tbStatus;
        private System.Windows.Forms.TabPage tabPageCmd;
        private Steema.TeeChart.TChart tChart1;
        private System.Windows.Forms.Button btOFF1;
        private System.Windows.Forms.Button btON1;
        private System.Windows.Forms.Button btOFF2;
        private System.Windows.Forms.Button btON2;
        private System.Windows.Forms.Button btOFF4;
        private System.Windows.Forms.Button btON4;
        private System.Windows.Forms.Button btOFF3;
        private System.Windows.Forms.Button btON3;
        private System.Windows.Forms.TextBox tbTULog;
        private System.Windows.Forms.SplitContainer scCommand;
        private System.Windows.Forms.TabPage tabPageDIOMagaz;
        private System.Windows.Forms.Button btReadTSLog;
        private System.Windows.Forms.TabPage tabPageEventMagaz;
        private System.Windows.Forms.Button btClearTSLog;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.DataGridView dgTSLog;
        private System.Windows.Forms.TabPage tabPageGraph;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.DataGridViewTextBoxColumn cl1;
        private System.Windows.Forms.DataGridViewTextBoxColumn cl2;
        private System.Windows.Forms.DataGridViewTextBoxColumn cl3;
        private System.Windows.Forms.DataGridViewTextBoxColumn cl4;
        private System.Windows.Forms.DataGridView dgEventLog;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btReadEventLog;
        private System.Windows.Forms.Button btClearEventLog;
        private System.Windows.Forms.DataGridViewTextBoxColumn clEvent1;
        private System.Windows.Forms.DataGridViewTextBoxColumn clEvent2;
        private System.Windows.Forms.DataGridViewTextBoxColumn clEvent3;
        private System.Windows.Forms.Button btEventExport;
        private System.Windows.Forms.Button btTSExport;
        private System.Windows.Forms.TabPage tabPageStat;
        private System.Windows.Forms.RichTextBox tbStat;
        private System.Windows.Forms.ComboBox cbGraph;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btSync;
        private System.Windows.Forms.Button btUSBCOM;
        private System.Windows.Forms.TabPage tabPageService;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbQU;
        private System.Windows.Forms.Button btReadConst;
        private System.Windows.Forms.Button btSetConst;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbQI;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbDevType;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbPowerType;
        private System.Windows.Forms.Label lbENIPType;
        private System.Windows.Forms.Button btRstEnergy;
        private System.Windows.Forms.Button btLog;
        private System.Windows.Forms.ComboBox cbDevice;
        private System.Windows.Forms.Button btUpdate;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button btDevReset;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown udUA;
        private System.Windows.Forms.NumericUpDown udIC2;
        private System.Windows.Forms.NumericUpDown udIB2;
        private System.Windows.Forms.NumericUpDown udIA2;
        private System.Windows.Forms.NumericUpDown udIC1;
        private System.Windows.Forms.NumericUpDown udIB1;
        private System.Windows.Forms.NumericUpDown udIA1;
        private System.Windows.Forms.NumericUpDown udUB;
        private System.Windows.Forms.NumericUpDown udUC;
        private System.Windows.Forms.Label lbIa2;
        private System.Windows.Forms.Label lbIc1;
        private System.Windows.Forms.Label ibIb1;
        private System.Windows.Forms.Label lbIa1;
        private System.Windows.Forms.Label lbUc;
        private System.Windows.Forms.Label lbUb;
        private System.Windows.Forms.Label lbUa;
        private System.Windows.Forms.NumericUpDown udF;
        private System.Windows.Forms.Label lbIb2;
        private System.Windows.Forms.Label lbIc2;
        private System.Windows.Forms.Button btWriteCoeff;
        private System.Windows.Forms.Button btReadCoeff;
        private System.Windows.Forms.Label lbF;
        private System.Windows.Forms.SplitContainer scGraph;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btGraphCfg;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbGraphC;
        private System.Windows.Forms.CheckBox cbGraphB;
        private System.Windows.Forms.CheckBox cbGraphA;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox cbGraphSumm;
        private System.Windows.Forms.NumericUpDown udGraphUpdTm;
        private System.Windows.Forms.Label label11;
        private Steema.TeeChart.Styles.Line line3;
        private Steema.TeeChart.Styles.Line line4;
        private System.Windows.Forms.NumericUpDown udPoingCnt;
        private System.Windows.Forms.Label label12;
        private Steema.TeeChart.Styles.FastLine fastLine1;
        private Steema.TeeChart.Styles.FastLine fastLine2;
        private Steema.TeeChart.Styles.FastLine fastLine3;
        private Steema.TeeChart.Styles.FastLine fastLine4;
        private Steema.TeeChart.Styles.FastLine fastLine5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Label lbDrawTime;
        private System.Windows.Forms.Label lbPointsCnt;
        private System.Windows.Forms.Label lbMaxValue;
        private System.Windows.Forms.Label lbMinValue;
        private System.Windows.Forms.CheckBox cbShowLegend;
        private System.Windows.Forms.SplitContainer scPointSelector;
        private System.Windows.Forms.Panel pPointBack;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.PictureBox panel9;
        private Steema.TeeChart.Styles.FastLine fastLine6;
        private Steema.TeeChart.Styles.FastLine fastLine7;
        private System.Windows.Forms.Button btLoadGraph;
        private System.Windows.Forms.Button btSaveGraph;
        private System.Windows.Forms.Button btClearGraph;
        private System.Windows.Forms.Label lbTimeTU;
        private System.Windows.Forms.NumericUpDown udTimeTU;
        private System.Windows.Forms.RadioButton rbResetTU;
        private System.Windows.Forms.RadioButton rbSetTU;
        private System.Windows.Forms.TabPage tabPageInfo;
        private System.Windows.Forms.DataGridView dgInfo;
        private System.Windows.Forms.Button btCfg;
        private Steema.TeeChart.Styles.Line line1;
        private System.Windows.Forms.GroupBox gbMAC;
        private System.Windows.Forms.Button btSetMAC;
        private System.Windows.Forms.Button btGetMAC;
        private System.Windows.Forms.DomainUpDown tbMAC;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btOFF5;
        private System.Windows.Forms.Button btON5;
        private System.Windows.Forms.TabPage tabPageDIO;
        private System.Windows.Forms.DataGridView dgDIO;
        private System.Windows.Forms.DataGridViewTextBoxColumn clIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn clType;
        private System.Windows.Forms.DataGridViewTextBoxColumn clState;
        private System.Windows.Forms.DataGridViewTextBoxColumn clQuality;
        private System.Windows.Forms.DataGridViewTextBoxColumn clDescription;
        private System.Windows.Forms.Button btAbout;

        public MainForm()
        {
            InitializeComponent();
            // Under the standard automatic versioning scheme Build counts days since 1 January
            // 2000 and Revision counts seconds since midnight divided by two; for example Build
            // 100 gives 10 April 2000. Only the date part reaches the caption.
            System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            DateTime BuildDate = new DateTime(2000, 1, 1).AddDays(version.Build).AddSeconds(version.Revision * 2);
            string caption = "Enip Test " + version.Major.ToString() + "." + version.Minor.ToString();
            caption += " (" + BuildDate.Date.ToShortDateString() + ")";
            this.Text = caption;

            // The service tab is taken out of the tab control, so its controls exist but are not
            // reachable from the UI.
            tabControl1.TabPages.Remove(tabControl1.TabPages["tabPageService"]);
            groupBox4.Visible = false;

            this.DoubleBuffered = true;
            // Order here is the order scanDevices walks when toggling buttons; every slot is
            // filled so that loop meets no null entry.
            buttons[0] = btON1;
            buttons[1] = btOFF1;
            buttons[2] = btON2;
            buttons[3] = btOFF2;
            buttons[4] = btON3;
            buttons[5] = btOFF3;
            buttons[6] = btON4;
            buttons[7] = btOFF4;
            buttons[8] = btON5;
            buttons[9] = btOFF5;
            buttons[10] = btReadTSLog;
            buttons[11] = btClearTSLog;
            buttons[12] = btReadEventLog;
            buttons[13] = btClearEventLog;
            buttons[14] = btSync;
            buttons[15] = btUSBCOM;
            buttons[16] = btSetConst;
            buttons[17] = btReadConst;
            buttons[18] = btRstEnergy;
            buttons[19] = btDevReset;
            buttons[20] = btReadCoeff;
            buttons[21] = btWriteCoeff;

            tChart1.Dock = DockStyle.Fill;
            // Series 0 gets two points, 0 and 1, so it has data before any measurement arrives.
            tChart1.Series[0].Add(0);
            tChart1.Series[0].Add(1);
            tChart1.Series[0].Color = Color.FromArgb(200, 200, 200);
            tChart1.Series[4].Color = Color.FromArgb(255, 255, 0);
            tChart1.Series[5].Color = Color.FromArgb(0, 255, 0);
            tChart1.Series[6].Color = Color.FromArgb(255, 0, 0);
            tChart1.Series[7].Color = Color.FromArgb(0, 255, 255);
            tChart1.Series[8].Color = Color.FromArgb(0, 128, 255);
            tChart1.Series[9].Color = Color.FromArgb(0, 255, 0);

            dgTSLog.SortCompare += new DataGridViewSortCompareEventHandler(dgTSSortCompare);
            dgEventLog.SortCompare += new DataGridViewSortCompareEventHandler(dgEventSortCompare);
            // One row per DIO entry, numbered from 1 in column 0; even row indexes get a light
            // blue background and odd ones white, giving striped rows.
            for (int i = 0; i < DIO_COUNT; i++)
            {
                dgDIO.Rows.Add();
                dgDIO.Rows[i].Cells[0].Value = (i + 1).ToString();
                foreach (DataGridViewCell c in dgDIO.Rows[i].Cells)
                {
                    if ((i & 1) == 0)
                    {
                        c.Style.BackColor = Color.FromArgb(220, 240, 255);
                    }
                    else
                    {
                        c.Style.BackColor = Color.FromArgb(255, 255, 255);
                    }
                }
            }
            // The first four columns size to their content and the description column takes the
            // remaining width; sorting is turned off on all five so row i always matches
            // diocfg[i].
            dgDIO.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgDIO.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgDIO.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgDIO.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgDIO.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            dgDIO.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgDIO.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgDIO.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgDIO.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgDIO.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;

            dgDIO.Columns[0].MinimumWidth = 40;
            dgDIO.Columns[1].MinimumWidth = 100;
            dgDIO.Columns[2].MinimumWidth = 50;
            dgDIO.Columns[3].MinimumWidth = 50;
        }

        /// <summary>
        /// Custom sort for the TS log grid. Column 0 holds an integer record number that serves
        /// both as the sort key for clTS1 and as the tie-breaker for the other columns; a column
        /// not listed here gets SortResult 0 and is still marked handled.
        /// </summary>
        private void dgTSSortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Name == "clTS1")
            {
                // Record numbers are compared as integers rather than text, so 10 sorts after 9.
                e.SortResult = (int.Parse(dgTSLog.Rows[e.RowIndex1].Cells[0].Value.ToString())
                    - int.Parse(dgTSLog.Rows[e.RowIndex2].Cells[0].Value.ToString()));
            }
            else if (e.Column.Name == "clTS2")
            {
                string s1 = e.CellValue1.ToString(); string s2 = e.CellValue2.ToString();
                // The key is the text from index 3 up to the first space: for "abc12 x" the space
                // is at 5, so Substring(3, 2) gives "12", parsed as 12. Values whose first space
                // comes before index 3, or whose key is not a number, make this throw.
                s1 = s1.Substring(3, s1.IndexOf(' ') - 3); s2 = s2.Substring(3, s2.IndexOf(' ') - 3);
                int v1 = int.Parse(s1); int v2 = int.Parse(s2);
                e.SortResult = v1 - v2;
                if (e.SortResult == 0)
                {
                    // Ties are ordered by record number, and the tie-breaker is reversed when the
                    // grid sorts descending, so once the grid inverts results rows with equal keys
                    // keep ascending record order in both directions.
                    if (dgTSLog.SortOrder == SortOrder.Ascending)
                    {
                        e.SortResult = (int.Parse(dgTSLog.Rows[e.RowIndex1].Cells[0].Value.ToString())
                            - int.Parse(dgTSLog.Rows[e.RowIndex2].Cells[0].Value.ToString()));
                    }
                    else
                    {
                        e.SortResult = (int.Parse(dgTSLog.Rows[e.RowIndex2].Cells[0].Value.ToString())
                            - int.Parse(dgTSLog.Rows[e.RowIndex1].Cells[0].Value.ToString()));
                    }
                }
            }
            else if ((e.Column.Name == "clTS4") || (e.Column.Name == "clTS3"))
            {
                // clTS3 and clTS4 compare as text with String.Compare, which uses the current
                // culture.
                e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
                if (e.SortResult == 0)
                {
                    if (dgTSLog.SortOrder == SortOrder.Ascending)
                    {
                        e.SortResult = (int.Parse(dgTSLog.Rows[e.RowIndex1].Cells[0].Value.ToString())
                            - int.Parse(dgTSLog.Rows[e.RowIndex2].Cells[0].Value.ToString()));
                    }
                    else
                    {
                        e.SortResult = (int.Parse(dgTSLog.Rows[e.RowIndex2].Cells[0].Value.ToString())
                            - int.Parse(dgTSLog.Rows[e.RowIndex1].Cells[0].Value.ToString()));
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Same scheme as dgTSSortCompare for the event log: clEvent1 sorts by the integer in
        /// column 0, and every other column sorts as text with the record number breaking ties.
        /// </summary>
        private void dgEventSortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            if (e.Column.Name == "clEvent1")
            {
                e.SortResult = (int.Parse(dgEventLog.Rows[e.RowIndex1].Cells[0].Value.ToString())
                    - int.Parse(dgEventLog.Rows[e.RowIndex2].Cells[0].Value.ToString()));
            }
            else
            {
                e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
                if (e.SortResult == 0)
                {
                    if (dgEventLog.SortOrder == SortOrder.Ascending)
                    {
                        e.SortResult = (int.Parse(dgEventLog.Rows[e.RowIndex1].Cells[0].Value.ToString())
                            - int.Parse(dgEventLog.Rows[e.RowIndex2].Cells[0].Value.ToString()));
                    }
                    else
                    {
                        e.SortResult = (int.Parse(dgEventLog.Rows[e.RowIndex2].Cells[0].Value.ToString())
                            - int.Parse(dgEventLog.Rows[e.RowIndex1].Cells[0].Value.ToString()));
                    }
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Shows the info table of the selected device and derives device.softVer, device.serial
        /// and device.type from it. Row 0, column 1 gives the type, row 1 the serial and row 2 the
        /// dotted version string; a table with fewer than two rows leaves the grid, currentDevice
        /// and device untouched.
        /// </summary>
        public void updateDeviceInfo()
        {
            DataTable tab = new DataTable();
            string ver;
            UInt32 ve;
            // With no info tables at all a one-cell table with an error message is shown instead,
            // and nothing in device is changed.
            if (deviceInfos == null || deviceInfos.Length == 0)
            {
                tab.Columns.Clear();
                tab.Columns.Add("error");
                tab.Rows.Add(new object[] { "Не удалось считать информацию об устройстве" });
                dgInfo.DataSource = tab;
                return;
            }
            tab = deviceInfos[selectedDevice];
            if (tab.Rows.Count < 2)
            {
                return;
            }
            currentDevice = deviceIDs[selectedDevice];
            dgInfo.DataSource = tab;
            if (tab.Rows.Count > 2)
            {
                // A trailing '.' is appended so every part, including the last, ends at a dot;
                // without row 2 the version falls back to 0.0.0.0.
                ver = tab.Rows[2][1].ToString() + '.';
            }
            else
            {
                ver = "0.0.0.0.";
            }
            ve = 0;
            int pos = 0;
            for (int i = 0; i < 4; i++)
            {
                string v = "";
                while (ver[pos] != '.' && pos < ver.Length)
                {
                    v += ver[pos];
                    pos++;
                }
                pos++;
                ve = ve * 256 + UInt32.Parse(v);
            }
            if (ve < 0x01000003 && (currentDevice != 0xE2E2))
            {
                udTimeTU.Enabled = false; lbTimeTU.Enabled = false;
                rbSetTU.Enabled = false; rbResetTU.Enabled = false;
                rbSetTU.Checked = true; udTimeTU.Value = 2;
            }
            else
            {
                udTimeTU.Enabled = true; lbTimeTU.Enabled = true;
                rbSetTU.Enabled = true; rbResetTU.Enabled = true;
            }
            device.softVer = ve;
            // A serial that does not parse as an unsigned number is stored as 0xFFFFFFFF.
            if (!UInt64.TryParse(tab.Rows[1][1].ToString(), out device.serial))
            {
                device.serial = 0xFFFFFFFF;
            }
            device.type = "normal";
            string tmp = tab.Rows[0][1].ToString();
            // The device counts as "kp" only when the row 0 value ends in "32"; otherwise it stays
            // "normal".
            if (tmp.Substring(tmp.Length - 2) == "32")
            {
                device.type = "kp";
            }
        }

        /// <summary>
        /// Thin wrapper that runs the device enumeration on the current transport; the three out
        /// arrays are parallel, indexed like cbDevice items.
        /// </summary>
        public string[] UpdateDeviceList(out string[] paths, out int[] ids, out DataTable[] infos)
        {
            return Device.UpdateDeviceList(transport, out paths, out ids, out infos);
        }

        /// <summary>
        /// Closes any open connection, ignoring errors from that close, then opens the selected
        /// path and refreshes device info. In TCP mode with autoscan off it first scans if no path
        /// is known; a failed scan or a failed open throws with the message "could not connect to
        /// the device".
        /// </summary>
        private void OpenDevice()
        {
            try
            {
                Device.Close(transport);
            }
            catch { }
            if (mainCfg.connect == formConfig.Connect.cbTCP && !mainCfg.autoscan)
            {
                if (devicePaths == null || devicePaths.Length == 0)
                {
                    scanDevices();
                }
                if (devicePaths == null || devicePaths.Length == 0)
                {
                    throw new Exception("Не удалось подключиться к устройству!");
                }
            }

            // Uses whatever selectedDevice currently holds; scanDevices sets it to 0 after a scan.
            string path = devicePaths[selectedDevice];
            if (!Device.Open(transport, path))
            {
                throw new Exception("Не удалось подключиться к устройству!");
            }
            updateDeviceInfo();
            lStatus.Text = "Статус: устройство подключено";
        }

        private void CloseDevice()
        {
            Device.Close(transport);
            lStatus.Text = "Статус: устройство отключено";
        }

        private void cbDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedDevice = cbDevice.SelectedIndex;
            updateDeviceInfo();
        }

        /// <summary>
        /// ReadModbus and WriteModbus pass raw frame bytes through Device on the active transport
        /// and report success as a bool; count is the number of bytes received into the buffer.
        /// </summary>
        private bool ReadModbus(byte[] bytes, out int count)
        {
            return Device.ReadModbus(transport, bytes, out count);
        }

        private bool WriteModbus(byte[] bytes, int count)
        {
            return Device.WriteModbus(transport, bytes, count);
        }

        /// <summary>
        /// Runs three request/response exchanges and throws on any unexpected reply. The first
        /// request is sent and its reply inspected: a five-byte reply with the high bit of byte 1
        /// set, which is the Modbus exception flag, or a seven-byte reply with byte 4 equal to 1,
        /// ends the method at once without sending the password. A seven-byte reply with any other
        /// byte 4 continues to the password step; any other reply throws.
        /// </summary>
        public void Authorize(string pass)
        {
            byte[] data = new byte[256];
            data[0] = 0x01;
            data[1] = 0x64;
            data[2] = 0x9E;
            data[3] = 0x28;
            data[4] = 0x00;
            data[5] = 0x01;
            if (!WriteModbus(data, 6))
            {
                throw new Exception("Не удалось отправить команду авторизации");
            }
            int count;
            if (!ReadModbus(data, out count))
            {
                throw new Exception("Не удалось принять ответ на команду авторизации");
            }
            if (count == 5)
            {
                if (data[0] == 0x01 && (data[1] & 0x80) == 0x80)
                {
                    return;
                }
                throw new Exception("Некорректный ответ на команду авторизации: " + BitConverter.ToString(data, 0, 5).Replace("-", " "));
            }
            // success works inverted here: it starts true and is cleared only by the reply that
            // lets the method continue, so a true value means the reply was rejected.
            bool success = true;
            if (count == 7 && data[0] == 0x01 && data[2] == 0x02 && data[3] == 0x00)
            {
                if (data[4] == 0x01)
                {
                    return;
                }
                success = false;
            }
            if (success)
            {
                throw new Exception("Некорректный ответ на команду авторизации: " + BitConverter.ToString(data, 0, 7).Replace("-", " "));
            }
            //разрешаем изменение уставок и конфигурации
            data[0] = 0x01;
            data[1] = 0x65;
            data[2] = 0x9E;
            data[3] = 0x28;
            data[4] = 0x00;
            data[5] = 0x11;
            data[6] = 0x22;
            data[7] = 0x00;
            // Byte 8 carries the password length and bytes 9 to 40 carry up to 32 characters, each
            // cast to byte so only its low 8 bits are sent, with zero padding after the end; the
            // frame is always 41 bytes.
            data[8] = (byte)pass.Length;
            for (int i = 0; i < 32; i++)
            {
                if (i < pass.Length)
                {
                    data[9 + i] = (byte)pass[i];
                }
                else
                {
                    data[9 + i] = 0;
                }
            }
            if (!WriteModbus(data, 9 + 32))
            {
                throw new Exception("Не удалось отправить команду авторизации");
            }
            if (!ReadModbus(data, out count))
            {
                throw new Exception("Не удалось принять ответ на команду авторизации");
            }
            success = true;
            // The password step passes only on an eight-byte reply whose first six bytes echo the
            // request header.
            if (count == 8 && data[0] == 0x01 && data[1] == 0x65 && data[2] == 0x9E && data[3] == 0x28 && data[4] == 0x00 && data[5] == 0x11)
            {
                success = false;
            }
            if (success)
            {
                throw new Exception("Некорректный ответ на команду авторизации: " + BitConverter.ToString(data, 0, 7).Replace("-", " "));
            }
            //выходим из unsec-режима
            data[0] = 0x01;
            data[1] = 0x64;
            data[2] = 0x9E;
            data[3] = 0x28;
            data[4] = 0x00;
            data[5] = 0x01;
            if (!WriteModbus(data, 6))
            {
                throw new Exception("Не удалось отправить команду авторизации");
            }
            if (!ReadModbus(data, out count))
            {
                throw new Exception("Не удалось принять ответ на команду авторизации");
            }
            // The first request is repeated; a seven-byte reply with byte 4 equal to 1 means
            // authorization succeeded, any other byte 4 throws the wrong-password message, and any
            // other reply shape throws as malformed.
            if (count == 7 && data[0] == 0x01 && data[2] == 0x02 && data[3] == 0x00)
            {
                if (data[4] == 0x01)
                {
                    return;
                }
                else
                {
                    throw new Exception("Авторизация не удалась. Возможно задан неправильный пароль.");
                }
            }
            throw new Exception("Некорректный ответ на команду авторизации: " + BitConverter.ToString(data, 0, 7).Replace("-", " "));
        }

        /// <summary>
        /// Rebuilds the device list and selection. In TCP mode with autoscan off a single device at
        /// the configured address is probed and selected directly, and the command buttons are not
        /// toggled. Otherwise every found device is listed; an empty result puts one placeholder
        /// item in the box and disables the box, the start button and all command buttons.
        /// </summary>
        private void scanDevices()
        {
            Cursor = Cursors.WaitCursor;
            cbDevice.Items.Clear();
            cbDevice.Refresh();
            dgInfo.DataSource = null;
            string[] names;
            if (mainCfg.connect == formConfig.Connect.cbTCP && !mainCfg.autoscan)
            {
                names = tcpTransport.UpdateSingleDevice(mainCfg.ip, out devicePaths, out deviceIDs, out deviceInfos);
                cbDevice.Text = mainCfg.ip;
                selectedDevice = 0;
            }
            else
            {
                names = UpdateDeviceList(out devicePaths, out deviceIDs, out deviceInfos);
                if (names != null)
                {
                    cbDevice.Items.AddRange(names);
                }
                if (cbDevice.Items.Count == 0)
                {
                    // The placeholder says the USB connection is locked when USB is configured and
                    // check_mutex reports false for the named mutex; otherwise it says no devices
                    // were found.
                    if ((mainCfg.connect == formConfig.Connect.cnUSB) && (!usbTransport.check_mutex("ESGLOBALUSBMUTEX")))
                    {
                        cbDevice.Items.Add("Соединение USB заблокировано!");
                    }
                    else
                    {
                        cbDevice.Items.Add("Устройств не обнаружено");
                    }
                    cbDevice.Enabled = false;
                    btnStartTest.Enabled = false;
                    foreach (Button btn in buttons)
                    {
                        btn.Enabled = false;
                    }
                }
                else
                {
                    cbDevice.Enabled = true;
                    btnStartTest.Enabled = true;
                    foreach (Button btn in buttons)
                    {
                        btn.Enabled = true;
                    }
                }
                // Setting SelectedIndex to 0 raises cbDevice_SelectedIndexChanged, which sets
                // selectedDevice and calls updateDeviceInfo, so the info grid is refreshed here
                // even when only the placeholder item exists.
                cbDevice.SelectedIndex = 0;
            }
            btUpdate.Enabled = true;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Reopens the USB handle kept in device for the selected path; the old handle is closed
        /// first, and errors from the reopen are swallowed, leaving device.handle as it was.
        /// </summary>
        public void ReinitializeUsb()
        {
            Kernel32.CloseHandle(device.handle);
            if (devicePaths != null && devicePaths.Length > 0)
            {
                try
                {
                    device.handle = Kernel32.CreateFile(devicePaths[selectedDevice]);
                }
                catch { }
            }
        }

        /// <summary>
        /// Called after a failed exchange. Three or more failures clear started; every failure then
        /// tries to reconnect, reopening the USB handle in USB mode or calling OpenDevice
        /// otherwise, and any exception from that attempt is ignored.
        /// </summary>
        private void OnFailure()
        {
            errorCount++;
            sumErrorCount++;
            if (errorCount >= 3)
            {
                started = false;
            }
            try
            {
                if (mainCfg.connect == formConfig.Connect.cnUSB)
                {
                    ReinitializeUsb();
                }
                else
                {
                    OpenDevice();
                }
            }
            catch (Exception)
            {
            }
        }

        void get_angle_type()
        {
            device.angle_type = 0;
            if (device.softVer < 0x02000006) return;  //не поддерживается
            byte[] data = new byte[0x100];
            data[0] = 0x01;
            data[1] = 0x64;
            data[2] = 0x9e;
            data[3] = 0x43;
            data[4] = 0x00;
            data[5] = 0x01;
            if (!WriteModbus(data, 6)) { OnFailure(); return; }
            int count;
            if (!ReadModbus(data, out count)) { OnFailure(); return; }
            if (count != 7) return;
            // Byte 4 of the seven-byte reply is the value stored.
            device.angle_type = data[4];
        }

        /// <summary>
        /// Builds the display label for diocfg[index] from its control id and the fields of the
        /// matching sub-structure; a disabled entry is "Disabled" whatever its id, and an unknown
        /// id gives "ERROR".
        /// </summary>
        string get_dio_name(int index)
        {
            if (diocfg[index].control.enabled == 0)
                return "Disabled";

            switch (diocfg[index].control.id)
            {
                case DIO.TDIOID.idTU:
                    {
                        string name = "TU ";
                        // The low bit of tu.index picks the label: even is ON, odd is OFF.
                        if ((diocfg[index].tu.index & 0x01) == 0)
                            name += "ON";
                        else name += "OFF";
                        //делаем связь tu - (int + ext)
                        int in_cnt = 0;
                        // The TU number counts enabled TU entries before this one and halves the
                        // count, so consecutive pairs share a number: the first and second enabled
                        // TU entries get 1, the third and fourth get 2.
                        for (int i = 0; i < DIO_COUNT; i++)
                        {
                            if (diocfg[i].control.enabled != 0)
                            {
                                if (diocfg[i].control.id == DIO.TDIOID.idTU)
                                {
                                    if (i == index) break;
                                    in_cnt++;
                                }
                            }
                        }
                        name += ((in_cnt >> 1) + 1).ToString();
                        // hw of -1 returns the bare name; 0 adds the external number tu.index / 2
                        // + 1 (tu.index 3 gives "Ext2"); any other value adds "(Int)". The
                        // "+Logic" suffix is added only in the last two cases.
                        if (diocfg[index].tu.hw == -1)
                            return name;
                        if (diocfg[index].tu.hw == 0)
                            name += " (Ext" + ((diocfg[index].tu.index / 2) + 1).ToString() + ")";
                        else
                            name += " (Int)";
                        if (diocfg[index].tu.autoTU != 0)
                            name += " +Logic";
                        return name;
                    }
                case DIO.TDIOID.idTS:
                    {
                        // Hardware TS entries are numbered hw_ts + 1; power_type 0 adds DC, -1
                        // adds nothing and any other value adds AC.
                        if (diocfg[index].ts.hw != 0)
                        {
                            string name = "HW TS" + (diocfg[index].ts.hw_ts + 1).ToString();
                            if (diocfg[index].ts.power_type == 0)
                                name += " DC";
                            else if (diocfg[index].ts.power_type != -1)
                                name += " AC";
                            if (diocfg[index].ts.invert != 0)
                                name += " (Invert)";
                            return name;
                        }
                        // Non-hardware TS entries with extDevIndex -1 are labelled as ExtTS with
                        // the GOOSE suffix; otherwise both the external device and TS numbers are
                        // shown, each counted from 1.
                        if (diocfg[index].ts.extDevIndex == -1)
                            return "ExtTS" + (diocfg[index].ts.extTSIndex + 1).ToString() + "/GOOSE";
                        return "ExtDev" + (diocfg[index].ts.extDevIndex + 1).ToString() + " TS" + (diocfg[index].ts.extTSIndex + 1).ToString();
                    }
                case DIO.TDIOID.idSetpoint:
                    {
                        string[] name = { "min", "max", "out", "in" };
                        // A source of -1 gives the bare "Setpoint". Sources 72 to 143 are folded
                        // down by 72, so 75 and 3 print the same spSource name; anything above 143
                        // prints ERROR.
                        int sourse = diocfg[index].sp.sourse;
                        string sss, ssm;
                        if (sourse == -1)
                        {
                            sss = "";
                            ssm = "";
                        }
                        else
                        {
                            if (sourse > 143)
                            {
                                sss = " ERROR";
                            }
                            else
                            {
                                if (sourse > 71) sourse -= 72;   //en. 2.0.1.8
                                sss = " " + DIO.DIOMethods.spSource[sourse];
                            }
                            // Modes 0 to 3 index the min, max, out and in names; a larger mode
                            // prints ERROR.
                            if (diocfg[index].sp.mode > 3)
                            {
                                ssm = " ERROR";
                            }
                            else
                            {
                                ssm = " " + name[diocfg[index].sp.mode];
                            }
                        }
                        return "Setpoint" + sss + ssm;
                    }
                case DIO.TDIOID.idGOOSE:
                    return "GOOSE";
                case DIO.TDIOID.idLogic:
                    return "Logic";
                case DIO.TDIOID.idDiagnostic:
                    return "Diagnostic";
                default:
                    return "ERROR";
            }
        }
    }
}
