using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Belvovex.Common;
using Belvovex.Devices.Common;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip3;
using Belvovex.Devices.Enmv3;
using Belvovex.Devices.Pdc;
using Belvovex.Devices.Production;
using BriroNix;
using Es.Common.Selectors;
using Newtonsoft.Json;
using Xunit;
using static Tests.BriroNixTests;

namespace Tests
{
    /// <summary>The module "[Производство]" (002) joined to the host (003) as MainForm joins them.</summary>
    public class ProductionModuleTests
    {
        private static readonly string Devices = Path.Combine(Application.StartupPath, "Devices");
        /// <summary>
        /// This file is deleted before and after every WithModule, so no window starts with
        /// settings left by an earlier test.
        /// </summary>
        private static readonly string Autosave = Path.Combine(Application.StartupPath, "Autosave", "Belvovex.Devices.Production.json");

        /// <summary>ЭНИП-2 (PMU) on port 2404 of a loopback address of its own, ЭНМВ-3 beside it, the ES PDC on 127.0.0.2:80.</summary>
        private static readonly string Address = "127.0." + new Random().Next(1, 255) + "." + new Random().Next(2, 255);
        /// <summary>
        /// The password "0000" must match Enmv3Leaf and PmuLeaf. The wrong-password test passes
        /// "1111" to differ from it. Port 2405 must match Enmv3Leaf.
        /// </summary>
        private static readonly string Settings = "{ \"iec104\": { "
            + "\"pmu\": { \"address\": \"" + Address + "\", \"asduAddress\": 1, \"password\": \"0000\", \"serialNumber\": 2001, \"mac\": \"02-00-00-00-20-01\" }, "
            + "\"enmv3\": { \"address\": \"" + Address + "\", \"port\": 2405, \"asduAddress\": 1, \"password\": \"0000\", \"serialNumber\": 3001, \"mac\": \"02-00-00-00-30-01\" } }, "
            + "\"pdc\": { \"password\": \"admin\" } }";

        [Fact]
        public void ModuleIsFoundAndListsDevicesFunctionsAndTransports()
        {
            // Single requires the test folder to yield exactly one module.
            var module = (CascadingSelector)new ModuleLoader().LoadDirectory(AppDomain.CurrentDomain.BaseDirectory).Single();

            // The order of devices, functions and transports is part of the assertion, so
            // reordering any of them fails it.
            Assert.Equal("[Производство](ЭНИП-2 (2012)(Модификация(USB,RS-485),MAC-адрес(USB,RS-485),Калибр. коэффициенты(USB,RS-485)),"
                + "ЭНМВ(USB,RS-485),ЭНИП-2 (PMU)(Настройка по RS-232,S/N и MAC-адрес,Калибр. коэффициенты,Фазные коэффициенты),"
                + "ЭНМВ-3(S/N и MAC-адрес,Калибр. коэффициенты),ES PDC)", Tree(module));
            ((IModule)module).Dispose();

            // The same folder written otherwise than the assembly's location still gives the module.
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            // Going to ".." and then back into the folder's own name leads to the same directory.
            new ModuleLoader().LoadDirectory(Path.Combine(bin, "..", Path.GetFileName(bin))).Single().Dispose();
        }

        [Fact]
        public void EachFunctionsViewOpensInTheConfigPanelAndEditsItsNode()
        {
            WithModule(form =>
            {
                // Several paths can share one node. Each node is edited only once, because a
                // second edit with the same digit could leave the snapshot unchanged and fail the
                // check.
                var seen = new HashSet<ConfigNode>();
                foreach (string[] path in Leaves(Module(form)).ToList())
                {
                    ConfigNode node = Select(form, path).ConfigNode;
                    if (!seen.Add(node))
                        continue;
                    var panel = Field<ConfigurationPanel>(form, "configPanel");
                    // Selecting a leaf must have put the node's own editor type into the panel.
                    Assert.IsType(node.EditorType, panel.Editor);
                    string before = Snapshot(node);
                    Edit(panel.Editor, 9);
                    // The joined path in the message names the leaf that failed.
                    Assert.True(before != Snapshot(node), string.Join(" → ", path));
                }
            });
        }

        [Fact]
        public void IdentifyShowsTheDescriptionAndTurnsIntoReset()
        {
            // The station outlives the window, since it is disposed only after WithModule returns.
            using (new StandIn(Settings))
                WithModule(form =>
                {
                    Enmv3Leaf(form, "0000");
                    var grid = Field<DataGridView>(Field<ConnectionPanel>(form, "connectionPanel"), "descriptionDataGridView");

                    // Click returns only after the worker has finished, so the grid's state is
                    // final.
                    Click(form, "Идентифицировать");
                    Assert.True(grid.Visible);
                    Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[0].Value == "Серийный номер" && (string)r.Cells[1].Value == "3001");

                    Click(form, "Сбросить вид");
                    Assert.False(grid.Visible);
                    // After a reset, the first command button is back to its starting caption.
                    Assert.Equal("Идентифицировать", Buttons(form).First().Text);
                });
        }

        [Fact]
        public void WrongPasswordShowsTheWrongPasswordMessage()
        {
            using (new StandIn(Settings))
                WithModule(form =>
                {
                    Enmv3Leaf(form, "1111");
                    Click(form, "Идентифицировать");
                    // Only the line's ending is matched.
                    Assert.Contains(Field<LogListBox>(form, "logListBox").Items.Cast<string>(), line => line.EndsWith(" Неверный пароль"));
                    Assert.Equal("Идентифицировать", Buttons(form).First().Text);
                });
        }

        [Fact]
        public void CommandRunsWhenItsFunctionIsShownAgain()
        {
            using (new StandIn(Settings))
                WithModule(form =>
                {
                    Enmv3Leaf(form, "0000");
                    // Moving to another function and then back through Enmv3Leaf checks that a
                    // command still runs on a view shown again.
                    Select(form, "ЭНМВ-3", "Калибр. коэффициенты");
                    Enmv3Leaf(form, "0000");
                    Click(form, "Прочитать");
                    Assert.Equal("Конфигурация прочитана", Field<ToolStripItem>(form, "statusLabel").Text);
                });
        }

        /// <summary>
        /// For each device one function: the value entered in its view is written, the view is
        /// overtyped, and a read brings the written value back from the device.
        /// </summary>
        [Fact]
        public void EachDeviceWritesAndReadsOneFunction()
        {
            using (var modbus = new ModbusStandIn())
            using (new StandIn(Settings))
                WithModule(form =>
                {
                    // Each entry selects one leaf and sets its connection. They run in order
                    // against both stations.
                    var leaves = new List<Action>
                    {
                        () => modbus.Leaf(Module(form), ModbusStandIn.Enip2M, "ЭНИП-2 (2012)", "MAC-адрес", "USB"),
                        () => modbus.Leaf(Module(form), ModbusStandIn.Enmv, "ЭНМВ", "RS-485"),
                        () => PmuLeaf(form),
                        () => Enmv3Leaf(form, "0000"),
                        () => PdcLeaf(form),
                    };
                    foreach (Action leaf in leaves)
                    {
                        leaf();
                        Control editor = Field<ConfigurationPanel>(form, "configPanel").Editor;
                        // The value is entered with digit 9 and then overtyped with digit 1, so
                        // only a real read can bring back the text of the 9s.
                        string written = Edit(editor, 9);
                        Click(form, "Записать");
                        Assert.Equal("Конфигурация записана", Field<ToolStripItem>(form, "statusLabel").Text);
                        Edit(editor, 1);
                        Click(form, "Прочитать");
                        Assert.Equal("Конфигурация прочитана", Field<ToolStripItem>(form, "statusLabel").Text);
                        Assert.Equal(written, Editable(editor).Text);
                        // Resetting the view lets the next device start from the identify state.
                        Click(form, "Сбросить вид");
                    }
                });
        }

        /// <summary>Save writes the entered settings; a dropped file opens them through the same IModule.Load as the menu.</summary>
        [Fact]
        public void SavedFileOpensTheEnteredSettingsAgain()
        {
            string saved = Path.GetTempFileName() + ".json", again = Path.GetTempFileName();
            WithModule(form =>
            {
                Select(form, "ES PDC");
                Control editor = Field<ConfigurationPanel>(form, "configPanel").Editor;
                string entered = Edit(editor, 9);
                ((IModule)Module(form)).Save(saved);
                var other = new ProductionModuleSelector();
                other.Load(saved);
                other.Save(again);
                Assert.Equal(File.ReadAllText(saved), File.ReadAllText(again));

                Edit(editor, 1);
                var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { saved }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                // DragEnter comes before DragDrop, the order a real drag delivers them in.
                Invoke(form, "OnDragEnter", drop);
                Invoke(form, "OnDragDrop", drop);
                Assert.Equal(entered, Editable(editor).Text);
                Assert.StartsWith("Загружена конфигурация из файла", Field<ToolStripItem>(form, "statusLabel").Text);
            });
            File.Delete(saved);
            File.Delete(again);
        }

        [Fact]
        public void EnteredSettingsComeBackAfterRestart()
        {
            string entered = null;
            // Each action gets its own window, one after the other. The second window sees only
            // what the first left in the autosave file.
            WithModule(
                form => entered = Edit(Field<ConfigurationPanel>(form, "configPanel").Editor, 9),
                form => Assert.Equal(entered, Editable(Field<ConfigurationPanel>(form, "configPanel").Editor).Text));
        }

        [Fact]
        public void FileWithBadSectionsStillRestoresTheOthers()
        {
            string file = Path.GetTempFileName();
            // The Enip2M and Enmv3 sections hold bad values. The Pdc and Enmv sections are valid
            // and must survive the load.
            File.WriteAllText(file, "{ \"Enip2M\": { \"Production\": {}, \"Calibration\": {}, \"MacAddress\": \"zz\" }, \"Enmv3\": { \"WriteOnce\": null }, "
                + "\"Pdc\": { \"Details\": { \"serial_no\": 77, \"platform_type\": 1 } }, \"Enmv\": { \"MacAddress\": \"02-00-00-00-00-77\" } }");
            var module = new ProductionModuleSelector();
            module.Load(file);
            // Saving over the same file shows what Load kept.
            module.Save(file);

            string restored = File.ReadAllText(file);
            Assert.Contains("\"serial_no\": 77", restored);
            Assert.Contains("\"MacAddress\": \"02-00-00-00-00-77\"", restored);
            Assert.Contains("\"VoltageResolution\": 10", restored); // the bad section keeps its defaults
            File.Delete(file);
        }

        /// <summary>
        /// The main window with the module in Devices/, opened once per check (a restart between
        /// them), starting with no autosaved settings. The test folder has already loaded 002's
        /// assembly and the host refuses a second copy, so a declaration assembly names the module.
        /// </summary>
        private static void WithModule(params Action<MainForm>[] windows)
        {
            string declaration = Path.Combine(Devices, "ProductionDeclaration.dll");
            Directory.CreateDirectory(Devices);
            // These are the assemblies the one-line attribute source needs in order to compile.
            var options = new CompilerParameters(new[] { typeof(CascadingSelector), typeof(IModule), typeof(ProductionModuleSelector) }.Select(x => x.Assembly.Location).ToArray(), declaration);
            using (var compiler = CodeDomProvider.CreateProvider("CSharp"))
            {
                var result = compiler.CompileAssemblyFromSource(options,
                    "[assembly: Belvovex.Devices.Common.ModuleDeclaration(typeof(Belvovex.Devices.Production.ProductionModuleSelector))]");
                // The compiler errors become the failure message.
                Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<CompilerError>()));
            }
            File.Delete(Autosave);
            try
            {
                // Each check gets its own window, so a window closing and the next opening stands
                // for a restart.
                foreach (Action<MainForm> check in windows)
                    WithWindow(check);
            }
            finally
            {
                File.Delete(declaration);
                File.Delete(Autosave);
            }
        }

        private static CascadingSelector Module(MainForm form)
        {
            return Field<ModuleSelector>(form, "root").SelectedOption;
        }

        private static DeviceController Select(MainForm form, params string[] path)
        {
            CascadingSelector selector = Module(form);
            foreach (string name in path)
            {
                // Single requires sibling names to be unique, and it throws when a name is
                // missing.
                selector.SelectedOption = selector.Options.Single(x => x.DisplayName == name);
                selector = selector.SelectedOption;
            }
            // Pumping lets the window react to the selection before DeviceController is read.
            Application.DoEvents();
            return Field<ModuleSelector>(form, "root").DeviceController;
        }

        private static void Enmv3Leaf(MainForm form, string password)
        {
            var connection = (Enmv3Iec104ConnectionSelector)Select(form, "ЭНМВ-3", "S/N и MAC-адрес").ConnectionSelector;
            connection.IPAddress = IPAddress.Parse(Address);
            connection.Port = 2405;
            connection.Password = password;
        }

        private static void PmuLeaf(MainForm form)
        {
            var connection = (Enip3Iec104ConnectionSelector)Select(form, "ЭНИП-2 (PMU)", "S/N и MAC-адрес").ConnectionSelector;
            connection.IPAddress = IPAddress.Parse(Address);
            connection.Password = "0000";
        }

        private static void PdcLeaf(MainForm form)
        {
            var connection = (PdcEthernetConnectionSelector)Select(form, "ES PDC").ConnectionSelector;
            connection.IPAddress = IPAddress.Parse("127.0.0.2");
            connection.Password = "admin";
        }

        private static IEnumerable<Button> Buttons(MainForm form)
        {
            return Field<CommandPanel>(form, "commandPanel").Controls.OfType<Button>();
        }

        /// <summary>Clicks a command button and pumps the window until the command has finished.</summary>
        private static void Click(MainForm form, string caption)
        {
            // The context is set on every click because the worker posts its completion through
            // the current context.
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            Buttons(form).Single(x => x.Text == caption).PerformClick();
            var worker = Field<BackgroundWorker>(form, "worker");
            // The 20-second limit turns a hung command into a failed test rather than a stuck run.
            var end = DateTime.Now.AddSeconds(20);
            while (worker.IsBusy)
            {
                Assert.True(DateTime.Now < end, caption + " did not finish");
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // One more pump runs the completion that was posted as the worker ended.
            Application.DoEvents();
        }

        /// <summary>
        /// Posts to the window, as the program's context does. Mono's WindowsFormsSynchronizationContext
        /// posts through one control made on the first UI thread of the process, which in a test
        /// run is an earlier test's, long ended: the worker's completion would never run.
        /// </summary>
        private sealed class WindowContext : SynchronizationContext
        {
            private readonly Control _window;

            public WindowContext(Control window) => _window = window;

            /// <summary>
            /// BeginInvoke needs the window's handle to exist.
            /// </summary>
            public override void Post(SendOrPostCallback callback, object state) => _window.BeginInvoke(callback, state);
        }

        private static string Tree(CascadingSelector selector)
        {
            // A leaf gives its bare name, and a parent gives "ЭНМВ(USB,RS-485)".
            return selector.DisplayName + (selector.Options.Count == 0 ? "" : "(" + string.Join(",", selector.Options.Select(Tree)) + ")");
        }

        private static IEnumerable<string[]> Leaves(CascadingSelector selector)
        {
            // A leaf yields one empty path, so the prefix built above it becomes the whole path.
            // For example, ЭНМВ gives [ЭНМВ, USB] and [ЭНМВ, RS-485].
            return selector.Options.Count == 0
                ? new[] { new string[0] }
                : selector.Options.SelectMany(x => Leaves(x).Select(p => new[] { x.DisplayName }.Concat(p).ToArray()));
        }

        /// <summary>The first number box of a view, else its MAC address box, else its first combo.</summary>
        private static Control Editable(Control view)
        {
            List<Control> all = All(view).ToList();
            // First throws when a view has none of these three kinds of control.
            return all.OfType<NumericUpDown>().FirstOrDefault() ?? all.OfType<MacAddressTextBox>().FirstOrDefault() ?? (Control)all.OfType<ComboBox>().First();
        }

        private static IEnumerable<Control> All(Control control) => new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(All));

        /// <summary>Enters a value made of <paramref name="digit"/> into the view as a user would and returns its text.</summary>
        private static string Edit(Control view, int digit)
        {
            Control control = Editable(view);
            var number = control as NumericUpDown;
            var combo = control as ComboBox;
            if (number != null)
                number.Value = Math.Min(number.Maximum, Math.Max(number.Minimum, 1111 * digit));
            else if (combo != null)
                combo.SelectedIndex = (combo.SelectedIndex + 1) % combo.Items.Count;
            else
            {
                control.Text = "02-0"; // half typed: the binding refuses it, the window stays
                // Digit 9 gives "02-00-00-00-00-09".
                control.Text = "02-00-00-00-00-0" + digit;
            }
            // Pumping lets the binding take the value before the text is returned.
            Application.DoEvents();
            return control.Text;
        }

        private static string Snapshot(ConfigNode node)
        {
            // Loops are ignored and errors are swallowed, so a property that throws drops out of
            // the snapshot instead of failing it.
            return JsonConvert.SerializeObject(node, new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                Error = (s, e) => e.ErrorContext.Handled = true
            });
        }
    }
}
