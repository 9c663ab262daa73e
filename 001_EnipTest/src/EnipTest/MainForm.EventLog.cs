/*
 * Handles the event-log, time-sync and USB-COM buttons by building Modbus frames in a 256-byte
 * buffer and exchanging them through OpenDevice, WriteModbus, ReadModbus and CloseDevice; each
 * handler closes the device on every exit after a successful open. Event records are fetched one
 * at a time into dgEventLog, with a background colour per event type, and the export handlers copy
 * dgEventLog or dgTSLog, colours included, into a new Excel workbook. Form load and closing
 * restore and save settings under an HKLM registry key, and load then picks the USB or TCP
 * transport. The remaining methods move device constants between const_device and the settings
 * combo boxes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Excel=Microsoft.Office.Interop.Excel;
using Microsoft.Win32;




namespace EnipTest
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Reads the event count from the device, then fetches each record by index and fills
        /// dgEventLog with number, description and UTC time. A failed exchange leaves the grid as
        /// it was for the count request, or partly filled if it fails during the record loop.
        /// </summary>
        private void btReadEventLog_Click(object sender, EventArgs e)
        {
            byte[] packet=new byte[256];
            int rlen;

            // Modbus read-holding-registers request (function 0x03) to slave 1 for one register at
            // address 0xEA64, with address and count sent high byte first.
            packet[0] = 0x01;
            packet[1] = 0x03;
            packet[2] = 0xEA;
            packet[3] = 0x64;
            packet[4] = 0;
            packet[5] = 1;

            try
            {
                OpenDevice();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The same buffer is reused for the reply, so the request bytes are overwritten by
            // ReadModbus.
            if (!WriteModbus(packet, 6))
            {
                CloseDevice();
                return;
            }
            if (!ReadModbus(packet, out rlen))
            {
                CloseDevice();
                return;
            }
            uint event_count = packet[3];               
            // The reply carries slave, function and byte count in packet[0..2], so the register
            // value sits big-endian in packet[3..4]; for example 0x00, 0x05 gives five events.
            event_count = (UInt16)((packet[3] << 8) + packet[4]);

            // An empty log replaces the table with a single full-width cell holding the "log is
            // empty" message, the same layout btClearEventLog leaves behind.
            if (event_count == 0)
            {
                dgEventLog.Rows.Clear();
                dgEventLog.Columns.Clear();
                dgEventLog.Columns.Add("cl1", "");
                dgEventLog.Rows.Add();
                dgEventLog.Rows[0].Cells[0].Value = "Журнал событий пуст";
                dgEventLog.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                CloseDevice();
                return;
            }

            dgEventLog.Columns.Clear();
            dgEventLog.Columns.Add("clEvent1", "№");
            dgEventLog.Columns.Add("clEvent2", "Событие");
            dgEventLog.Columns.Add("clEvent3", "Метка времени UTC");

            dgEventLog.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgEventLog.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dgEventLog.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // The time column is not sortable because its cells hold culture-formatted strings,
            // which would not sort chronologically.
            dgEventLog.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
            dgEventLog.Columns[1].SortMode = DataGridViewColumnSortMode.Automatic;
            dgEventLog.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgEventLog.Columns[0].MinimumWidth = 40;
            dgEventLog.Columns[1].MinimumWidth = 100;
            dgEventLog.Columns[2].MinimumWidth = 150;

            // Rows are cleared after the columns are rebuilt, so row j added in the loop below is
            // always grid row j.
            dgEventLog.Rows.Clear();

            for (int j = 0; j < event_count; j++)
            {
                // Modbus read-file-record request (function 0x14): byte count 7, reference type 6,
                // file 1, record number j big-endian, length 4 registers, i.e. eight data bytes
                // per event.
                packet[0] = 0x01;
                packet[1] = 0x14;
                packet[2] = 0x07;
                packet[3] = 0x06;
                packet[4] = 0;   
                packet[5] = 1;  
                // Splits the index into two bytes; for j = 300 this gives 0x01 and 0x2C.
                packet[6] = (byte)(j >> 8);
                packet[7] = (byte)j;
                packet[8] = 0;
                packet[9] = 4;

                if (!WriteModbus(packet, 10))
                {
                    CloseDevice();
                    return;
                }

                if (!ReadModbus(packet, out rlen))
                {
                    CloseDevice();
                    return;
                }

                // Any reply length other than 15 aborts the whole read, leaving the rows gathered
                // so far in the grid.
                if (rlen != 15)
                {
                    CloseDevice();
                    MessageBox.Show("Некорретная длина ответа", "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                DIO.TEventRec eventr;
                // The eight record bytes at packet[5..12] are little-endian, unlike the big-endian
                // register value above: two bytes of event type, two of milliseconds, four of
                // seconds.
                eventr.event_type = (UInt16)((UInt16)packet[5] | ((UInt16)packet[6] << 8));
                eventr.millisecond = (UInt16)((UInt16)packet[7] | ((UInt16)packet[8] << 8)); ;
                eventr.second = (UInt32)packet[9] | ((UInt32)packet[10] << 8) | ((UInt32)packet[11] << 16) | ((UInt32)packet[12] << 24);
                // The timestamp is UtcStart plus the record's seconds; a value of 86400 lands
                // exactly one day after UtcStart. The millisecond field is decoded but not added
                // to the shown time.
                DateTime ev_time=UtcStart;
                ev_time = ev_time.AddSeconds(eventr.second);

                string ev_desc="";
                switch (eventr.event_type)
                {
                    case 0: ev_desc = "Сброс"; break;
                    case 1: ev_desc = "Включение"; break;
                    case 2: ev_desc = "Выключение"; break;
                    case 3: ev_desc = "Обновление прошивки"; break;
                    case 4: ev_desc = "Изменение настроек"; break;
                    default: ev_desc = "Неизвестное событие"; break;
                }     

                dgEventLog.Rows.Add();
                dgEventLog.Rows[j].Cells[0].Value = j + 1;
                dgEventLog.Rows[j].Cells[1].Value = ev_desc;
                // The cell receives the DateTime's default ToString text in the current culture.
                dgEventLog.Rows[j].Cells[2].Value = string.Format("{0:0}", ev_time.ToString());

                // Every cell of the row gets the same colour; the Excel export later reads only
                // the first cell's colour to paint the whole row.
                foreach(DataGridViewCell cell in dgEventLog.Rows[j].Cells)
                {
                    switch (eventr.event_type)
                    {
                        case 0: cell.Style.BackColor = Color.FromArgb(255, 255, 170); break;
                        case 1: cell.Style.BackColor = Color.FromArgb(210, 255, 200); break;
                        case 2: cell.Style.BackColor = Color.FromArgb(255, 200, 210); break;
                        case 3: cell.Style.BackColor = Color.FromArgb(210, 210, 255); break;
                        case 4: cell.Style.BackColor = Color.FromArgb(210, 255, 255); break;
                        default: cell.Style.BackColor = Color.FromArgb(255, 100, 100); break;
                    }
                }
            }
            CloseDevice();
        }


        /// <summary>
        /// Authorizes with the stored password and writes a clear command to the device, then
        /// resets the grid to the empty-log message. Authorization happens after opening and before
        /// the write, and a failure there closes the device and shows the error.
        /// </summary>
        private void btClearEventLog_Click(object sender, EventArgs e)
        {
            byte[] packet = new byte[256];
            int rlen;

            // Modbus write-single-register (function 0x06) to address 0xEA64, with the register
            // value made of the bytes 'E' and 'S'.
            packet[0] = 0x01;
            packet[1] = 0x06;
            packet[2] = 0xEA;
            packet[3] = 0x64;
            packet[4] = (byte)'E';
            packet[5] = (byte)'S';

            try
            {
                OpenDevice();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                Authorize(mainCfg.pass);
            }
            catch (Exception ex)
            {
                CloseDevice();
                MessageBox.Show(ex.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }            
            if (!WriteModbus(packet, 6))
            {
                CloseDevice();
                return;
            }
            if (!ReadModbus(packet, out rlen))
            {
                CloseDevice();
                return;
            }
            CloseDevice();
            // The grid is reset only after both write and read have succeeded; the reply bytes
            // themselves are not examined.
            dgEventLog.Rows.Clear();
            dgEventLog.Columns.Clear();
            dgEventLog.Columns.Add("clEvent1", "");
            dgEventLog.Rows.Add();
            dgEventLog.Rows[0].Cells[0].Value = "Журнал событий пуст";
            dgEventLog.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>
        /// Opens a new Excel workbook, writes a header row, then copies up to three columns of each
        /// dgEventLog row below it, painting each row with the grid row's colour, and finally shows
        /// Excel to the user.
        /// </summary>
        private void btEventExport_Click(object sender, EventArgs e)
        {
            Excel.Application oXL;
            Excel._Workbook oWB;
            Excel._Worksheet oSheet;
            Excel.Range oRng;

            oXL = new Excel.Application();
            oWB = (Excel._Workbook)(oXL.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet));
            oSheet = (Excel._Worksheet)oWB.Worksheets[1];

            (oSheet.Cells[1, 1] as Excel.Range).Value2 = "№";
            (oSheet.Cells[1, 2] as Excel.Range).Value2 = "Событие";
            (oSheet.Cells[1, 3] as Excel.Range).Value2 = "Метка времени UTC";

            (oSheet.Cells[1, 1] as Excel.Range).ColumnWidth = 5;
            (oSheet.Cells[1, 2] as Excel.Range).ColumnWidth = 40;
            (oSheet.Cells[1, 3] as Excel.Range).ColumnWidth = 40;

            // The bordered range spans the header plus RowCount data rows, so five grid rows give
            // A1:C6.
            oRng = oSheet.get_Range(oSheet.Cells[1, 1], oSheet.Cells[dgEventLog.RowCount+1, 3]);

            oRng.HorizontalAlignment = Excel.Constants.xlLeft;
            oRng.Borders[Excel.XlBordersIndex.xlInsideHorizontal].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlInsideVertical].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeBottom].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeLeft].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeRight].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeTop].LineStyle = Excel.XlLineStyle.xlContinuous;

            // Maximum is RowCount minus one, clamped at zero, so setting Value to the loop index i
            // never exceeds it.
            toolStripProgressBar1.Maximum = Math.Max(dgEventLog.RowCount-1, 0);
            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Visible = true;


            for (int i = 0; i < dgEventLog.RowCount; i++)
            {
                // When the grid holds only the single empty-log column, the ColumnCount bound
                // stops the copy after the first cell.
                for (int j = 0; j < 3 && j < dgEventLog.ColumnCount; j++)
                {
                    (oSheet.Cells[i + 2, j + 1] as Excel.Range).Value2 = dgEventLog.Rows[i].Cells[j].Value;
                }
                // Grid row i goes to sheet row i + 2, below the header in row 1.
                oRng = oSheet.get_Range(oSheet.Cells[i + 2, 1], oSheet.Cells[i + 2, 3]);
                oRng.Interior.Color = ColorTranslator.ToOle(dgEventLog.Rows[i].Cells[0].Style.BackColor);
                toolStripProgressBar1.Value = i;
            }
            toolStripProgressBar1.Visible = false;

            // Making Excel visible hands the workbook to the user, and only the Application
            // reference is released below.
            oXL.Visible = true;


            if (Marshal.IsComObject(oXL)) Marshal.ReleaseComObject(oXL);

            // Passing true makes GetTotalMemory run a garbage collection before returning, which
            // lets the released interop wrappers be finalized.
            GC.GetTotalMemory(true);

        }

        /// <summary>
        /// Same export flow as btEventExport_Click, but for up to six columns of dgTSLog.
        /// </summary>
        private void btTSExport_Click(object sender, EventArgs e)
        {
            Excel.Application oXL;
            Excel._Workbook oWB;
            Excel._Worksheet oSheet;
            Excel.Range oRng;

            oXL = new Excel.Application();
            oWB = (Excel._Workbook)(oXL.Workbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet));
            oSheet = (Excel._Worksheet)oWB.Worksheets[1];

            (oSheet.Cells[1, 1] as Excel.Range).Value2 = "№";
            (oSheet.Cells[1, 2] as Excel.Range).Value2 = "Событие";
            (oSheet.Cells[1, 3] as Excel.Range).Value2 = "Описание";
            (oSheet.Cells[1, 4] as Excel.Range).Value2 = "Метка времени UTC";
            (oSheet.Cells[1, 5] as Excel.Range).Value2 = "Состояние ТС";
            (oSheet.Cells[1, 6] as Excel.Range).Value2 = "Флаги ТС";

            (oSheet.Cells[1, 1] as Excel.Range).ColumnWidth = 5;
            (oSheet.Cells[1, 2] as Excel.Range).ColumnWidth = 20;
            (oSheet.Cells[1, 3] as Excel.Range).ColumnWidth = 20;
            (oSheet.Cells[1, 4] as Excel.Range).ColumnWidth = 30;
            (oSheet.Cells[1, 5] as Excel.Range).ColumnWidth = 20;
            (oSheet.Cells[1, 6] as Excel.Range).ColumnWidth = 20;            

            // Range covers the header plus every dgTSLog row across six columns.
            oRng = oSheet.get_Range(oSheet.Cells[1, 1], oSheet.Cells[dgTSLog.RowCount+1, 6]);

            oRng.HorizontalAlignment = Excel.Constants.xlLeft;
            oRng.Borders[Excel.XlBordersIndex.xlInsideHorizontal].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlInsideVertical].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeBottom].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeLeft].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeRight].LineStyle = Excel.XlLineStyle.xlContinuous;
            oRng.Borders[Excel.XlBordersIndex.xlEdgeTop].LineStyle = Excel.XlLineStyle.xlContinuous;

            toolStripProgressBar1.Maximum = Math.Max(dgTSLog.RowCount - 1, 0);
            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Visible = true;

            for (int i = 0; i < dgTSLog.RowCount; i++)
            {
                // Each value is prefixed with an apostrophe so that Excel stores it as literal
                // text instead of converting it to a number or date; a null cell becomes just the
                // apostrophe.
                for (int j = 0; j < 6 && j < dgTSLog.ColumnCount; j++)
                {
                    (oSheet.Cells[i + 2, j + 1] as Excel.Range).Value2 ="'"+dgTSLog.Rows[i].Cells[j].Value;
                }
                oRng = oSheet.get_Range(oSheet.Cells[i + 2, 1], oSheet.Cells[i + 2, 6]);
                oRng.Interior.Color = ColorTranslator.ToOle(dgTSLog.Rows[i].Cells[0].Style.BackColor);
                toolStripProgressBar1.Value = i;

            }
            toolStripProgressBar1.Visible = false;

            oXL.Visible = true;

            if (Marshal.IsComObject(oXL)) Marshal.ReleaseComObject(oXL);
            GC.GetTotalMemory(true);
        }

        

        #region Методы доступа

            /// <summary>
            /// Selects the transport from mainCfg. TCP without autoscan uses an editable combo box
            /// holding the configured IP and also refreshes device info; every other case uses a
            /// drop-down list filled by scanDevices.
            /// </summary>
            void setTransport()
            {
                if ((mainCfg.connect == formConfig.Connect.cbTCP) && !mainCfg.autoscan)
                {
                    cbDevice.DropDownStyle = ComboBoxStyle.Simple;
                    cbDevice.Text = mainCfg.ip;
                    cbDevice.Enabled = true;
                    btnStartTest.Enabled = true;
                    transport = tcpTransport;
                    // The Ethernet interface is set before scanDevices so the scan uses the
                    // configured interface.
                    tcpTransport.currentIf = mainCfg.ethInterface;
                    scanDevices();
                    updateDeviceInfo();
                }
                else
                {
                    cbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
                    if (mainCfg.connect == formConfig.Connect.cnUSB)
                    {
                        transport = usbTransport;
                    }
                    else
                    {
                        transport = tcpTransport;
                        tcpTransport.currentIf = mainCfg.ethInterface;
                    }
                    scanDevices();
                }
            }

        #endregion

        #region события формы
         
        /// <summary>
        /// Sets defaults, overrides them from the registry if the key exists, applies chart
        /// settings, then chooses the transport and restores the last selected device.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Four counters each for incoming and outgoing statistics.
            statistic.rs_in = new UInt64[4];
            statistic.rs_out = new UInt64[4];
             
            cbQU.SelectedIndex = 0;
            cbQI.SelectedIndex = 0;
            cbPowerType.SelectedIndex = 0;
            cbDevType.SelectedIndex = 0;
            cbGraph.SelectedIndex = 0;
            tabControl1.SelectedIndex = 0;

            pPointBack.BackgroundImage = btBac;
            UpdatePointBack();
            
//---------------------------------------------------------
            scGraph.Panel1Collapsed = true;
            // Defaults used when no registry key exists; the registry block below overwrites them.
            tbMAC.Text = "00-00-00-00-00-01";
            mainCfg.connect = formConfig.Connect.cnUSB;
            mainCfg.pass = "admin";  
//---------------------------------------------------------
            RegistryKey key;
            string b="";
            mainCfg.ip = "192.168.0.10";

            key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\ENS\\ENIP Test");
            if (key != null)
            {
                try
                {
                    // Each GetValue result is cast directly, so a value of the wrong type throws;
                    // the empty catch then keeps whatever was read before the failing entry.
                    tabControl1.SelectedIndex = (int)key.GetValue("CurrentPage", 0);
                    cbGraph.SelectedIndex = (int)key.GetValue("CurrentGraph", 0);
                    udGraphUpdTm.Value = (int)key.GetValue("GraphUpdateTime", 50);
                    udPoingCnt.Value = (int)key.GetValue("GraphCount", 100);
                    cbGraphA.Checked = (int)key.GetValue("GraphA", 1) == 0 ? false : true;
                    cbGraphB.Checked = (int)key.GetValue("GraphB", 1) == 0 ? false : true;
                    cbGraphC.Checked = (int)key.GetValue("GraphC", 1) == 0 ? false : true;
                    cbGraphSumm.Checked = (int)key.GetValue("GraphSumm", 1) == 0 ? false : true;
                    cbShowLegend.Checked = (int)key.GetValue("GraphLegend", 1) == 0 ? false : true;
                    cbAAGraph.Checked = (int)key.GetValue("GraphAA", 1) == 0 ? false : true;
                    mainCfg.pass = (string)key.GetValue("Pass", "admin");
                    // Closing stores Connect as an int, which unboxes directly to the enum here.
                    mainCfg.connect = (formConfig.Connect)key.GetValue("Connect", formConfig.Connect.cnUSB);
                    mainCfg.ethInterface = (string)key.GetValue("Interface", "");
                    mainCfg.autoscan = (int)key.GetValue("AutoScan", 0) == 0 ? false : true;
                    mainCfg.ip = (string)key.GetValue("IP", "192.168.0.10");
                    tbMAC.Text = (string)key.GetValue("LastMAC", "00-00-00-00-00-01");
                    b = (string)key.GetValue("LastDevice", "");
                   
                }
                catch
                {
                }
                // Chart settings are applied from the checkboxes after the registry read, so they
                // reflect restored or default values.
                tChart1.Legend.Visible = cbShowLegend.Checked;
                tChart1.Graphics3D.UseBuffer = true;
                if (cbAAGraph.Checked)
                    tChart1.Graphics3D.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                else
                    tChart1.Graphics3D.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                
                // When logging was on at the last close, the log window is shown docked to the
                // right edge of the main form.
                if((int)key.GetValue("LogOn", 0)!=0)
                {
                    app_log.Show();
                    app_log.Visible = true;
                    app_log.Left = this.Left + this.Width;
                    app_log.Top = this.Top;
                }
                key.Close();

            }
            else
            {
                tabControl1.SelectedIndex = 0;
            }

            // USB goes through setTransport; for TCP the transport is set here directly, and with
            // autoscan the device list and buttons stay disabled behind a placeholder item.
            if (mainCfg.connect == formConfig.Connect.cnUSB)
            {
                setTransport();    
            }
            else 
            {
                transport = tcpTransport;
                tcpTransport.currentIf = mainCfg.ethInterface;
                if (mainCfg.autoscan)
                {
                    cbDevice.DropDownStyle = ComboBoxStyle.DropDownList;
                    cbDevice.Items.Clear();
                    cbDevice.Items.Add("Устройств не обнаружено");
                    cbDevice.Enabled = false;
                    btnStartTest.Enabled = false;
                    foreach (Button bt in buttons)
                    {
                        bt.Enabled = false;
                    }
                }
                else
                {
                    cbDevice.DropDownStyle = ComboBoxStyle.Simple;
                    cbDevice.Text = mainCfg.ip;
                }
            }

            // A fixed TCP address has no list to pick from, so device 0 is selected and the
            // last-device restore is skipped.
            if ((mainCfg.connect == formConfig.Connect.cbTCP) && !mainCfg.autoscan)
            {
                selectedDevice = 0;
                return;
            }           
            // Restores the last device by its text; if it is no longer in the list the first entry
            // is chosen, which needs the list to hold at least one item.
            int i=cbDevice.Items.IndexOf(b);
            if (i < 0)
                cbDevice.SelectedIndex = 0;
            else
                cbDevice.SelectedIndex = i;
            selectedDevice = cbDevice.SelectedIndex;
        }

        /// <summary>
        /// Saves the UI and connection settings to the same registry key that MainForm_Load reads,
        /// then hides the log window.
        /// </summary>
        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Any exception while writing the key is swallowed, so closing the form always
                // proceeds.
                RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\ENS\\ENIP Test");
                key.SetValue("CurrentPage", tabControl1.SelectedIndex);
                key.SetValue("CurrentGraph", cbGraph.SelectedIndex);                              
                key.SetValue("GraphA", cbGraphA.Checked ? 1 : 0);
                key.SetValue("GraphB", cbGraphB.Checked ? 1 : 0);
                key.SetValue("GraphC", cbGraphC.Checked ? 1 : 0);
                key.SetValue("GraphSumm", cbGraphSumm.Checked ? 1 : 0);
                key.SetValue("GraphLegend", cbShowLegend.Checked ? 1 : 0);
                key.SetValue("GraphAA", cbAAGraph.Checked ? 1 : 0);
                key.SetValue("GraphCount", (int)udPoingCnt.Value);
                key.SetValue("GraphUpdateTime", (int)udGraphUpdTm.Value);

                // Records whether the log window was open so the next load can reopen it.
                key.SetValue("LogOn", app_log.Visible?1:0);
                key.SetValue("Pass", mainCfg.pass);
                key.SetValue("Connect", (int)mainCfg.connect);
                key.SetValue("IP", mainCfg.ip);
                key.SetValue("AutoScan", mainCfg.autoscan ? 1 : 0);
                key.SetValue("Interface", mainCfg.ethInterface??"");
                key.SetValue("LastDevice", cbDevice.Text??"");
                // The MAC is saved only when the field's background is white.
                if(tbMAC.BackColor==Color.White)
                    key.SetValue("LastMAC", tbMAC.Text);                            
                key.Close();
                
            }
            catch (Exception)
            {
            }
            app_log.Visible = false;
            app_log.Hide();
        }

        #endregion


        /// <summary>
        /// Stores the chosen graph mode and sets graph_clear to 1 together with the new mode.
        /// </summary>
        private void cbGraph_SelectedIndexChanged(object sender, EventArgs e)
        {
            graph_mode = cbGraph.SelectedIndex;
            graph_clear = 1;
        }

        /// <summary>
        /// Sends the current UTC time to the device as whole seconds plus milliseconds counted from
        /// UtcStart, and logs whether the device accepted it.
        /// </summary>
        private void btSync_Click(object sender, EventArgs e)
        {
            byte[] packet = new byte[256];
            int rlen;
            UInt32 now;
            UInt16 now_ms;
            double dt;
            try
            {
                OpenDevice();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DateTime utc = System.DateTime.UtcNow;
            TimeSpan delta = utc.Subtract(UtcStart);
            dt = delta.TotalSeconds;
            // Truncates to whole seconds and takes the fraction as milliseconds; dt = 1000.2567
            // gives now = 1000 and now_ms = 256.
            now = (UInt32)dt;
            now_ms = (UInt16)((dt - now) * 1000);
       
            // Function 0x65 frame laid out as address 0x9C40, register count 3, byte count 6, then
            // the seconds and milliseconds big-endian.
            packet[0] = 0x01;
            packet[1] = 0x65;
            packet[2] = 0x9c;
            packet[3] = 0x40;
            packet[4] = 0;
            packet[5] = 3;

            packet[6] = 6;
            packet[7] = (byte)(now >> 24);
            packet[8] = (byte)(now >> 16);
            packet[9] = (byte)(now >> 8);
            packet[10] = (byte)now;
            packet[11] = (byte)(now_ms >> 8);
            packet[12] = (byte)now_ms;
                                   
            if (!WriteModbus(packet, 13))
            {
                CloseDevice();
                return;
            }
            if (!ReadModbus(packet, out rlen))
            {
                CloseDevice();
                return;
            }
            CloseDevice();
            // A set high bit in the reply's function code is the Modbus exception flag, so the
            // sync is logged as failed.
            if ((packet[1] & 0x80) != 0)
            {
                tbTULog.Text += "TimeSync: Не выплнено\r\n";
                return;
            }
            // Logs the UTC time text followed by the milliseconds padded to three digits, e.g.
            // ":056".
            tbTULog.Text += "TimeSync: Выполнено (UTC: " + utc.ToString() + ":" + now_ms.ToString().PadLeft(3,'0') + ")\r\n";
            return;
        }

        /// <summary>
        /// Asks the device to switch into USB-COM mode with a one-register function 0x65 write and
        /// logs the outcome from the reply's exception bit.
        /// </summary>
        private void btUSBCOM_Click(object sender, EventArgs e)
        {
            byte[] packet = new byte[256];
            int rlen;
            UInt32 now;
            double dt;

            dt = System.DateTime.UtcNow.Subtract(UtcStart).TotalSeconds;
            now = (UInt32)dt;

            // Address 0xFA18, one register, byte count 2, value bytes 'E' and 'S'.
            packet[0] = 0x01;
            packet[1] = 0x65;
            packet[2] = 0xFA;
            packet[3] = 0x18;
            packet[4] = 0;
            packet[5] = 1;
            packet[6] = 2;
            packet[7] = (byte)'E';
            packet[8] = (byte)'S';

            try
            {
                OpenDevice();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "ENIP Test", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!WriteModbus(packet, 9))
            {
                CloseDevice();
                return;
            }
            if (!ReadModbus(packet, out rlen))
            {
                CloseDevice();
                return;
            }
            CloseDevice();
            if ((packet[1] & 0x80) != 0)
            {
                tbTULog.Text += "Не удалось переключить ЭНИП в режим USB-COM\r\n";
                return;
            }
            tbTULog.Text += "ЭНИП переведен в режим USB-COM" + "\r\n";
            return;
        }

        #region Настройки ЭНИП

        /// <summary>
        /// Copies the combo-box choices into const_device. Any index outside the known range,
        /// including -1 when nothing is selected, resets the combo to its first entry and stores
        /// the matching default.
        /// </summary>
        private void form_to_const()
        {
            switch (cbQU.SelectedIndex)
            {
                case 0:
                    // The three voltage choices map to 10, 20 and 40; const_to_form maps the same
                    // values back to indexes 0, 1 and 2.
                    const_device.U_quant = 10;
                    break;
                case 1:
                    const_device.U_quant = 20;
                    break;
                case 2:
                    const_device.U_quant = 40;
                    break;
                default:
                    const_device.U_quant = 10;
                    cbQU.SelectedIndex = 0;
                    break;
            }
            switch (cbQI.SelectedIndex)
            {
                case 0:
                    // Index 0 maps to 1000 and index 1 to 200, the reverse order of
                    // const_to_form's case list but the same pairing.
                    const_device.I_quant = 1000;
                    break;
                case 1:
                    const_device.I_quant = 200;
                    break;
                default:
                    cbQI.SelectedIndex = 0;
                    const_device.I_quant = 1000;
                    break;
            }

            // PowerType is the index plus one, so index 2 gives 3; valid values run from 1 to 4.
            if (cbPowerType.SelectedIndex >= 0 && cbPowerType.SelectedIndex <= 3)
                const_device.PowerType = (UInt16)(cbPowerType.SelectedIndex + 1);
            else
            {
                cbPowerType.SelectedIndex = 0;
                const_device.PowerType = 1;
            }
            // DevType equals the index directly, over the range 0 to 6.
            if (cbDevType.SelectedIndex >= 0 && cbDevType.SelectedIndex <= 6)
                const_device.DevType = (UInt16)cbDevType.SelectedIndex;
            else
            {
                cbDevType.SelectedIndex = 0;
                const_device.DevType = 0;
            }
        }

        /// <summary>
        /// Selects the combo entries matching const_device, replacing any unknown constant with its
        /// default, then builds the model designation shown in lbENIPType.
        /// </summary>
        private void const_to_form()
        {
            string s;
            switch (const_device.U_quant)
            {
                case 10:
                    cbQU.SelectedIndex = 0;
                    break;
                case 20:
                    cbQU.SelectedIndex = 1;
                    break;
                case 40:
                    cbQU.SelectedIndex = 2;
                    break;
                default:
                    cbQU.SelectedIndex = 0;
                    const_device.U_quant = 10;
                    break;
            }
            switch (const_device.I_quant)
            {
                case 200:
                    cbQI.SelectedIndex = 1;
                    break;
                case 1000:
                    cbQI.SelectedIndex = 0;
                    break;
                default:
                    cbQI.SelectedIndex = 0;
                    const_device.I_quant = 1000;
                    break;
            }


            if (const_device.PowerType >= 1 && const_device.PowerType <= 4)
                cbPowerType.SelectedIndex = const_device.PowerType - 1;
            else
            {
                const_device.PowerType = 1;
                cbPowerType.SelectedIndex = 0;
            }
            // No lower bound is tested; values above 6 are reset to 0.
            if (const_device.DevType <= 6)
                cbDevType.SelectedIndex = const_device.DevType;
            else
            {
                const_device.DevType = 0;
                cbDevType.SelectedIndex = 0;
            }

            // The designation is built in parts: family, current (5 or 1), voltage, supply
            // voltage, then variant. DevType 2 with I_quant 1000, U_quant 20 and PowerType 1 gives
            // "ЭНИП-2-45/220-220-A3E4-X1".
            if (const_device.DevType == 6)
                s = "ЭНИП-2-1";
            else
                s = "ЭНИП-2-4";
            if (const_device.I_quant == 1000)
                s += "5/";
            else
                s += "1/";

            // DevType 6 uses "0-" for the voltage part regardless of U_quant.
            if (const_device.DevType == 6)
                s += "0-";
            else
            {
                // U_quant 10 gives "100-", 20 gives "220-", and 40 falls to "380-".
                if (const_device.U_quant == 10)
                    s += "100-";
                else if (const_device.U_quant == 20)
                    s += "220-";
                else
                    s += "380-";
            }
            // Only PowerType 1 gives "220-"; values 2 to 4 all give "24-".
            if (const_device.PowerType == 1)
                s += "220-";
            else
                s += "24-";

            // DevType has already been clamped to 0 through 6 above, so one of the explicit cases
            // always applies; types 5 and 6 share the same variant text.
            switch (const_device.DevType)
            {
                case 0: s += "A1E0-01"; break;
                case 1: s += "A2E0-X1"; break;
                case 2: s += "A3E4-X1"; break;
                case 3: s += "A2E4x2-X1"; break;
                case 4: s += "A2E4x2FX-X1"; break;
                case 5: s += "A2E0-32"; break;
                case 6: s += "A2E0-32"; break;
                default: s += "UNCNOWN"; break;
            }
            lbENIPType.Text = s;
        }
        #endregion
 
    }
}
