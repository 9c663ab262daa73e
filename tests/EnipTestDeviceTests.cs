using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using EnipTest;
using Xunit;
using static Tests.EnipTestWindowTests;

namespace Tests
{
    /// <summary>Enip Test's device jobs, driven from the window as the user drives it, against one ЭНИП-2 (V2) 2-Eth in the device stand-in.</summary>
    public class EnipTestDeviceTests
    {
        private const string Password = "1234";
        /// <summary>
        /// Pass must match the device's password in Run.
        /// </summary>
        private static readonly object TcpDirect = new { Connect = 1, AutoScan = 0, IP = "127.0.0.1", Pass = Password };

        /// <summary>A shorter product name after a longer one (the КП after the 2-Eth) still gives its own name and type.</summary>
        [Fact]
        public void UsbListShowsTheDevicesAndTheirInfo()
        {
            // With Connect = 0 the list holds the USB devices, in the order Run lists them.
            Run(new { Connect = 0 }, form =>
            {
                Assert.Equal(new[] { "ЭНИП-2 (V2) 2-Eth S/N 140001", "ЭНИП-2-КП S/N 140002" }, Get<ComboBox>(form, "cbDevice").Items.Cast<string>());
                // These must match the productId of each device in Run.
                Assert.Equal(new[] { 0xE2E2, 0xE203 }, Get<int[]>(form, "deviceIDs"));
                Assert.Equal("140001", Info(form, "Серийный номер"));
                Assert.Equal("2.0.0.6", Info(form, "Версия firmware"));
            }, more: ", { 'name': 'ЭНИП-2-КП', 'map': 'v2', 'address': 2, 'password': '" + Password + "', 'serial': 140002, 'firmware': '2.0.0.6', "
                + "'usb': { 'productId': 'E203', 'product': 'ЭНИП-2-КП' } }");
        }

        [Fact]
        public void TcpAddressTypedInTheDeviceBoxIsUsed()
        {
            Run(new { Connect = 1, AutoScan = 0 }, form =>
            {
                // This is an address typed into the box, not an item from the list.
                Get<ComboBox>(form, "cbDevice").Text = "127.0.0.1";
                Click(form, "btUpdate");
                Assert.Equal("127.0.0.1", Get<formConfig.CfgStruct>(form, "mainCfg").ip);
                Assert.Equal("140001", Info(form, "Серийный номер"));
            });
        }

        [Fact]
        public void TcpAutoscanListsTheDevice()
        {
            Run(Autoscan(), form =>
            {
                Scan(form);
                Assert.Equal("140001", Info(form, "Серийный номер"));
            }, AdapterAddress());
        }

        [Fact]
        public void PollingFillsMeasurementsStatisticsDioAndEveryChart()
        {
            Run(TcpDirect, form =>
            {
                Click(form, "btnStartTest");
                // The text shows zeros until the first reply is parsed; phase voltage 220 V / √3.
                Until(() => Regex.IsMatch(Get<RichTextBox>(form, "tbStatus").Text, @"Ua\t12\d\.\d\d\t"), "measurements");
                // F must lie between 49.98 and 50.02 with one more digit, e.g. 50.013. T must be a
                // number.
                Assert.Matches(@"F\t(49\.9[89]|50\.0[0-2])\d\t\tT\t\d+\.\d[\s\S]*Метка времени UTC", Get<RichTextBox>(form, "tbStatus").Text);
                Tab(form, "tabPageStat");
                Until(() => Get<RichTextBox>(form, "tbStat").Text.Contains("UpTime"), "statistics");
                Assert.Contains("Ethernet:", Get<RichTextBox>(form, "tbStat").Text);
                Tab(form, "tabPageDIO");
                DataGridView dio = Get<DataGridView>(form, "dgDIO");
                // Row 10 is DIO 11, the AC TS named Door. The test waits until its quality is OK.
                Until(() => "OK".Equals(dio.Rows[10].Cells[3].Value), "DIO quality");
                // Row 12 is past the twelve configured DIO, so it shows as disabled.
                Assert.Equal(new object[] { "TU ON1 (Int)", "TU ON5 (Int)", "HW TS1", "HW TS2 AC", "Setpoint F max", "Disabled" },
                    new[] { 0, 8, 9, 10, 11, 12 }.Select(i => dio.Rows[i].Cells[1].Value));
                Assert.Equal("Door", dio.Rows[10].Cells[4].Value);
                Assert.Matches(@"^(ON|OFF) \d+V$", (string)dio.Rows[10].Cells[2].Value);
                Tab(form, "tabPageGraph");
                // Each string lists the series that need points in that mode. For example, mode 2
                // needs series 4, 5, 6 and 7.
                string[] series = "123 123 4567 4567 4567 4567 4567 4567 7 7 89".Split(); // of each mode 0..10
                for (int mode = 0; mode <= 10; mode++)
                {
                    Get<ComboBox>(form, "cbGraph").SelectedIndex = mode;
                    // c - '0' turns the digit character into a series index.
                    Until(() => series[mode].All(c => Points(form, c - '0') > 0), "chart mode " + mode);
                }
                Stop(form);
            });
        }

        [Fact]
        public void TsLogIsReadAndClearedOnlyWithTheRightPassword()
        {
            // A wrong password on purpose: reading works, clearing must be refused.
            Run(new { Connect = 1, AutoScan = 0, IP = "127.0.0.1", Pass = "0000" }, form =>
            {
                DataGridView log = TsLog(form, 3);
                Assert.Contains("DIO11 -> ON", Column(log, 1));
                int read = log.RowCount;
                Assert.Equal("Авторизация не удалась. Возможно задан неправильный пароль.", Message(form, "btClearTSLog"));
                Assert.Equal(read, log.RowCount);

                WhenOpen(form, "btCfg", "ENIP Test. Config", dialog =>
                {
                    // Only after the right password is set may the clear succeed.
                    BriroNixTests.Field<TextBox>(dialog, "tbPass").Text = Password;
                    BriroNixTests.Field<Button>(dialog, "btOk").PerformClick();
                });
                Click(form, "btClearTSLog");
                Assert.Equal(new object[] { "Журнал ТС пуст" }, Column(log, 0));
                Assert.Contains("Журнал ТС пуст", Export(form, "btTSExport"));
                Click(form, "btReadTSLog");
                // The AC TS keeps toggling after the clear, so new rows may already exist. The
                // test checks for fewer rows, not none.
                Assert.True(log.RowCount < read, log.RowCount + " rows after the clear, " + read + " before");
            });
        }

        /// <summary>Firmware before 2.0.0.6 sends no quality word: its TS log marks no channel invalid.</summary>
        [Fact]
        public void TsLogOfOlderFirmwareMarksNoChannelInvalid()
        {
            Run(new { Connect = 0 }, form =>
            {
                // Index 1 is the second device, the one with firmware 2.0.0.5.
                Get<ComboBox>(form, "cbDevice").SelectedIndex = 1;
                DataGridView log = TsLog(form, 2);
                Assert.Contains("DIO1 -> ON", Column(log, 1));
                Assert.DoesNotContain(Column(log, 5), flags => ((string)flags).Contains("DIO Invalid!"));
            }, more: ", { 'name': 'ЭНИП-2 (V2)', 'map': 'v2', 'address': 2, 'password': '" + Password + "', 'serial': 140002, 'firmware': '2.0.0.5', "
                + "'usb': { 'productId': 'E202', 'product': 'ЭНИП-2 (V2)' }, 'dio': [ { 'ts': 0, 'toggle': 1 } ] }");
        }

        /// <summary>Also exported before any read and after the clear, when the grid holds no rows or one column.</summary>
        [Fact]
        public void EventLogIsReadAndCleared()
        {
            Run(TcpDirect, form =>
            {
                DataGridView log = Get<DataGridView>(form, "dgEventLog");
                // Exported before any read, only the header is written.
                Assert.StartsWith("№;Событие;Метка времени UTC", Export(form, "btEventExport"));
                Click(form, "btReadEventLog");
                Assert.Equal(new object[] { "Включение" }, Column(log, 1));
                Click(form, "btClearEventLog");
                Click(form, "btReadEventLog");
                Assert.Equal(new object[] { "Журнал событий пуст" }, Column(log, 0));
                Assert.Contains("Журнал событий пуст", Export(form, "btEventExport"));
            });
        }

        [Fact]
        public void BothLogsAreExportedThroughExcel()
        {
            Run(TcpDirect, form =>
            {
                DataGridView ts = TsLog(form, 2);
                string csv = Export(form, "btTSExport");
                foreach (DataGridViewRow row in ts.Rows)
                    Assert.Contains(string.Join(";", row.Cells.Cast<DataGridViewCell>().Take(5).Select(cell => cell.Value)), csv);

                Click(form, "btReadEventLog");
                DataGridViewRow power = Get<DataGridView>(form, "dgEventLog").Rows[0];
                // Event numbering in the export starts at 1.
                Assert.Contains("1;Включение;" + power.Cells[2].Value, Export(form, "btEventExport"));
            });
        }

        [Fact]
        public void TelecontrolSwitchesOutputsOneToFive()
        {
            Run(TcpDirect, form =>
            {
                Get<RadioButton>(form, "rbSetTU").Checked = true;
                Get<NumericUpDown>(form, "udTimeTU").Value = 1;
                TextBox text = Get<TextBox>(form, "tbTULog");
                for (int output = 1; output <= 5; output++)
                {
                    foreach (string command in new[] { "ON", "OFF" })
                    {
                        Click(form, "bt" + command + output);
                        // The device has no TU channel for OFF5: refused with exception 2.
                        Assert.EndsWith("ТУ " + command + output + ":\t " + (output == 5 && command == "OFF"
                            ? "Ошибка ТУ (Некорректный адрес в запросе)" : "Выполнено") + "\r\n", text.Text);
                    }
                }
                Click(form, "btReadTSLog");
                object[] events = Column(Get<DataGridView>(form, "dgTSLog"), 1);
                // ON1 to ON5 and OFF1 to OFF4 each drive their own TU, so every accepted click
                // turns one DIO on. DIO10 follows output 1, so it also goes off.
                for (int dio = 1; dio <= 10; dio++)
                    Assert.Contains("DIO" + dio + " -> ON", events);
                Assert.Contains("DIO10 -> OFF", events);
            });
        }

        [Fact]
        public void ClockSyncClearsTheNoSyncDiagnostic()
        {
            Run(TcpDirect, form =>
            {
                RichTextBox stat = Get<RichTextBox>(form, "tbStat");
                Tab(form, "tabPageStat");
                Click(form, "btnStartTest");
                Until(() => stat.Text.Contains("Отсутствует синхронизация времени"), "no sync diagnostic");
                Stop(form);
                Click(form, "btSync");
                Assert.Contains("TimeSync: Выполнено (UTC: ", Get<TextBox>(form, "tbTULog").Text);
                Tab(form, "tabPageStat");
                Click(form, "btnStartTest");
                Until(() => stat.Text.Contains("Нет ошибок"), "diagnostic cleared");
                Stop(form);
            });
        }

        [Fact]
        public void UsbComSwitchIsLogged()
        {
            Run(new { Connect = 0 }, form =>
            {
                Click(form, "btUSBCOM");
                Assert.Equal("ЭНИП переведен в режим USB-COM\r\n", Get<TextBox>(form, "tbTULog").Text);
            });
        }

        /// <summary>The program shows the MAC nowhere; its network search decodes it from the discovery reply.</summary>
        [Fact]
        public void WrittenMacIsInTheNextDiscoveryReply()
        {
            string address = AdapterAddress();
            Run(Autoscan(), form =>
            {
                Scan(form);
                // An empty MAC must be refused.
                Get<Control>(form, "tbMAC").Text = "";
                Assert.NotEqual("MAC-адрес записан", Message(form, "btSetMAC"));
                Get<Control>(form, "tbMAC").Text = "02-00-5E-10-20-30";
                Assert.Equal("MAC-адрес записан", Message(form, "btSetMAC"));
                Scan(form);
                var records = (IEnumerable)BriroNixTests.Field<object>(Get<TCPTransport>(form, "tcpTransport"), "records");
                // The record is picked by this machine's address, since other devices may also
                // answer the search.
                Assert.Equal("02-00-5E-10-20-30", Value(records.Cast<object>().Single(r => Value(r, "IPstr") == address), "MAC"));
            }, address);
        }

        /// <summary>With the log window shown, polling floods it with records; Стоп, queued as a click is, must still stop polling.</summary>
        [Fact]
        public void PollingWithTheLogShownStopsOnStop()
        {
            Run(TcpDirect, form =>
            {
                Click(form, "btLog");
                Click(form, "btnStartTest");
                ListBox records = BriroNixTests.Field<ListBox>(Get<log>(form, "app_log"), "lbLog");
                Until(() => records.Items.Cast<string>().Any(record => record.Contains("Ответ получен")), "log records");
                // The wait lets the log flood build up before Стоп is clicked.
                Thread.Sleep(2000);
                // BeginInvoke queues the click behind the pending messages, as a real click would
                // be.
                form.BeginInvoke(new Action(Get<Button>(form, "btnStartTest").PerformClick));
                Until(() => Get<Button>(form, "btnStartTest").Text == "Старт", "stopped");
            });
        }

        [Fact]
        public void ThreeFailedExchangesStopPolling()
        {
            Run(TcpDirect, (form, device) =>
            {
                Click(form, "btnStartTest");
                Until(() => Get<RichTextBox>(form, "tbStatus").Text.Contains("Метка времени UTC"), "measurements");
                // Once the device process is gone, every exchange fails.
                BriroNixTests.Field<Process>(device, "_process").Kill();
                Until(() => Get<Button>(form, "btnStartTest").Text == "Старт", "stop after errors");
                Assert.False(Get<bool>(form, "started"));
                Assert.True(form.sumErrorCount >= 3);
                Assert.True(Get<Button>(form, "btUpdate").Enabled);
                Assert.Equal("Статус: устройство отключено", Get<ToolStripStatusLabel>(form, "lStatus").Text);
            });
        }

        private static void Run(object settings, Action<MainForm> check, string address = "127.0.0.1", string more = "") => Run(settings, (form, device) => check(form), address, more);

        /// <summary>
        /// Starts one ЭНИП-2 (V2) 2-Eth in the device stand-in, on TCP port 80 of the address with discovery, on the virtual USB
        /// (WIN32STANDIN_HID_PORT set meanwhile) and a serial line, with DIO 1-9 TU 0-8 (no OFF5), 10 a TS following output 1,
        /// 11 an AC TS toggling every second, 12 a setpoint F &gt; 50.01 Hz; then opens the window (closed also when the check fails:
        /// that ends polling). <paramref name="more"/> adds devices to the list.
        /// </summary>
        private static void Run(object settings, Action<MainForm, StandIn> check, string address = "127.0.0.1", string more = "")
        {
            // A free port for the virtual USB, so runs side by side never clash.
            int hidPort = StandIn.FreePort();
            // The setpoint level 50010 is the 50.01 Hz threshold given in the summary.
            string dio = string.Join(", ", Enumerable.Range(0, 9).Select(k => "{ 'tu': " + k + " }"))
                + ", { 'ts': 0, 'follows': 0 }, { 'ts': 1, 'power': 'AC', 'toggle': 1, 'name': 'Door' }, { 'sp': 52, 'mode': 1, 'level': 50010 }";
            // A random serial file name keeps runs side by side apart.
            using (var device = new StandIn("{ 'modbus': { 'serial': '" + Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + "', 'hidPort': " + hidPort
                + ", 'devices': [ { 'name': 'ЭНИП-2 (V2) 2-Eth', 'map': 'v2', 'address': 1, 'password': '" + Password + "', 'serial': 140001, "
                + "'firmware': '2.0.0.6', 'deviceType': 3, 'mac': '02-00-00-00-14-01', 'usb': { 'productId': 'E2E2', 'product': 'ЭНИП-2 (V2) 2-Eth' }, "
                + "'tcp': { 'address': '" + address + "', 'discoveryId': '4070E20E' }, 'dio': [ " + dio + " ] }" + more + " ] } }"))
            {
                // Set only while the window is open, and cleared in finally, so later tests never
                // inherit this device's USB port.
                Environment.SetEnvironmentVariable("WIN32STANDIN_HID_PORT", hidPort.ToString());
                try
                {
                    WithWindow(settings, form =>
                    {
                        // Closing on failure ends polling before the device is disposed.
                        try { check(form, device); }
                        catch { form.Close(); throw; }
                    });
                }
                finally
                {
                    Environment.SetEnvironmentVariable("WIN32STANDIN_HID_PORT", null);
                }
            }
        }

        /// <summary>The first adapter formConfig lists (up, not loopback); 001 broadcasts from its first IPv4 address.</summary>
        private static NetworkInterface Adapter() => NetworkInterface.GetAllNetworkInterfaces()
            .First(a => a.NetworkInterfaceType != NetworkInterfaceType.Loopback && a.OperationalStatus == OperationalStatus.Up);

        /// <summary>This machine's address on that adapter: the search keeps only devices of the adapter's subnet.</summary>
        private static string AdapterAddress() => Adapter().GetIPProperties().UnicastAddresses
            .First(u => u.Address.AddressFamily == AddressFamily.InterNetwork).Address.ToString();

        private static object Autoscan() => new { Connect = 1, AutoScan = 1, Interface = Adapter().Name, Pass = Password };

        /// <summary>Обновить in autoscan mode; selects this test's device (another stand-in may answer too).</summary>
        private static void Scan(MainForm form)
        {
            string address = AdapterAddress();
            Click(form, "btUpdate");
            ComboBox device = Get<ComboBox>(form, "cbDevice");
            int index = device.Items.IndexOf(address.PadRight(15) + "ЭНИП-2 (V2) 2-Eth S/N 140001");
            // On failure, the message lists every item found.
            Assert.True(index >= 0, string.Join(" | ", device.Items.Cast<object>()));
            device.SelectedIndex = index;
        }

        /// <summary>A public field of an object of a private type.</summary>
        private static string Value(object owner, string name) => (string)owner.GetType().GetField(name).GetValue(owner);

        private static T Get<T>(MainForm form, string name) => BriroNixTests.Field<T>(form, name);

        /// <summary>Clicks the button as the user does: on its tab page (a hidden button takes no clicks).</summary>
        private static void Click(MainForm form, string button) => Reveal(form, button).PerformClick();

        private static Button Reveal(MainForm form, string button)
        {
            Button target = Get<Button>(form, button);
            Control page = target.Parent;
            // A button placed straight on the form ends the walk at the Form, and no tab is
            // switched.
            while (!(page is TabPage || page is Form))
                page = page.Parent;
            if (page is TabPage)
                Tab(form, page.Name);
            return target;
        }

        private static void Tab(MainForm form, string page) => Get<TabControl>(form, "tabControl1").SelectedTab = Get<TabControl>(form, "tabControl1").TabPages[page];

        private static void Stop(MainForm form)
        {
            Click(form, "btnStartTest");
            Until(() => Get<Button>(form, "btnStartTest").Text == "Старт", "stopped");
        }

        /// <summary>Pumps the window's messages until the condition holds (at most 15 s).</summary>
        private static void Until(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails the test after 15 s rather than waiting forever.
                Assert.True(watch.Elapsed.TotalSeconds < 15, "timed out waiting for " + what);
                // The check runs on the window's own thread, so without pumping its messages the
                // window would never change.
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        private static string Info(MainForm form, string key)
        {
            var table = (DataTable)Get<DataGridView>(form, "dgInfo").DataSource;
            // Single fails on a missing or repeated key.
            return table.Rows.Cast<DataRow>().Single(row => (string)row[0] == key)[1].ToString();
        }

        private static object[] Column(DataGridView grid, int column) => grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[column].Value).ToArray();

        /// <summary>Reads the TS log until it holds at least <paramref name="rows"/> rows (one TS toggles every second).</summary>
        private static DataGridView TsLog(MainForm form, int rows)
        {
            DataGridView log = Get<DataGridView>(form, "dgTSLog");
            // Read is clicked again each round, because the toggling TS adds rows over time.
            Until(() => { Click(form, "btReadTSLog"); return log.RowCount >= rows; }, "TS log rows");
            return log;
        }

        /// <summary>Points of tChart1.Series[index] (the TeeChart stand-in keeps the count internal).</summary>
        private static int Points(MainForm form, int index)
        {
            object chart = Get<object>(form, "tChart1");
            object series = ((IEnumerable)chart.GetType().GetProperty("Series").GetValue(chart)).Cast<object>().ElementAt(index);
            // Count is not public, so it is read through reflection.
            return (int)series.GetType().GetProperty("Count", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(series);
        }

        /// <summary>Clicks the button and closes the message box it shows; returns the message text.</summary>
        private static string Message(MainForm form, string button)
        {
            string text = null;
            // WhenOpen clicks the button without switching tabs, so the button's page is selected
            // first.
            Reveal(form, button);
            WhenOpen(form, button, "ENIP Test", box =>
            {
                text = BriroNixTests.Field<string>(box, "msgbox_text");
                box.Close();
            });
            return text;
        }

        /// <summary>Clicks an export button; returns the CSV the Excel stand-in wrote.</summary>
        private static string Export(MainForm form, string button)
        {
            // The files already present are noted, so only the file this click writes is picked.
            // Single fails if there is none or more than one.
            string[] before = Directory.GetFiles(Path.GetTempPath(), "Excel-*.csv");
            Click(form, button);
            string written = Directory.GetFiles(Path.GetTempPath(), "Excel-*.csv").Except(before).Single();
            string csv = File.ReadAllText(written);
            // Deleted so a later export in the same test is not confused with this one.
            File.Delete(written);
            return csv;
        }
    }
}
