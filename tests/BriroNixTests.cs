using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BriroNix;
using Xunit;

namespace Tests
{
    /// <summary>The host's own jobs, with the window opened as Program.Main opens it.</summary>
    public class BriroNixTests
    {
        /// <summary>
        /// Folder beside the executable that the window scans for module assemblies. Tests add
        /// files here, so each one deletes what it wrote.
        /// </summary>
        private static readonly string Devices = Path.Combine(Application.StartupPath, "Devices");

        [Fact]
        public void WindowOpensWithNoModulesPlaceholder()
        {
            WithWindow(form =>
            {
                Assert.Equal("ES Конфигуратор", form.Text);
                Assert.Equal(new[] { "Модули устройств не обнаружены" }, Combos(form).Select(x => x.Text));
                Assert.Empty(Field<CommandPanel>(form, "commandPanel").Controls);
            });
        }

        [Fact]
        public void BrokenDllInDevicesIsLoggedAndSkipped()
        {
            string broken = Path.Combine(Devices, "broken.dll");
            Directory.CreateDirectory(Devices);
            // Plain text under a .dll name, so loading it as an assembly fails. The window must
            // log that and still show only the placeholder.
            File.WriteAllText(broken, "not an assembly");
            try
            {
                WithWindow(form =>
                {
                    var log = (IEnumerable<string>)Field<LogListBox>(form, "logListBox").DataSource;
                    // The expected line carries the full path, so it must be the same path the
                    // window scans.
                    Assert.Contains("Ошибка загрузки сборки из файла " + broken, log);
                    Assert.Equal("Модули устройств не обнаружены", Combos(form).Single().Text);
                });
            }
            finally
            {
                // Deleted even when the check fails, or every later window would log the same
                // error.
                File.Delete(broken);
            }
        }

        [Fact]
        public void LogPanelOpensFromMenuAndStatusBarAndSelectsCopiesClears()
        {
            WithWindow(form =>
            {
                var split = Field<SplitContainer>(form, "splitContainer");
                var logList = Field<LogListBox>(form, "logListBox");
                form.Report("первая");
                form.Report("вторая");

                Field<ToolStripMenuItem>(form, "toggleLogMenuItem").PerformClick();
                Assert.False(split.Panel2Collapsed);

                // A real double click on the status label: the window messages the status strip receives
                // (move, down, up, double click, up).
                var strip = Field<StatusStrip>(form, "statusStrip");
                var label = Field<ToolStripItem>(form, "statusLabel");
                // Mouse lParam has y in the high word and x in the low word. Five pixels in from
                // the label's corner lands inside it.
                var at = (IntPtr)((label.Bounds.Y + 5) << 16 | (label.Bounds.X + 5));
                // wParam is message & 1: it is 1 (left button held) for the down and double-click
                // messages, and 0 for move and up.
                foreach (int message in new[] { 0x200, 0x201, 0x202, 0x203, 0x202 })
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(strip, new object[] { Message.Create(strip.Handle, message, (IntPtr)(message & 1), at) });
                // The double click toggles the panel again, so it ends collapsed after the menu
                // opened it.
                Assert.True(split.Panel2Collapsed);

                // Items by position are select all, copy and clear; reordering the menu breaks
                // these indices.
                var menu = logList.ContextMenuStrip.Items;
                menu[0].PerformClick();
                Assert.Equal(2, logList.SelectedItems.Count);
                menu[1].PerformClick();
                // The clipboard needs the STA thread WithWindow runs on.
                string copied = Clipboard.GetText();
                Assert.Contains("первая", copied);
                Assert.Contains("вторая", copied);
                menu[2].PerformClick();
                Assert.Empty(logList.Items);
            });
        }

        [Fact]
        public void AboutBoxOpensFromHelpMenu()
        {
            WithWindow(form =>
            {
                string shown = null;
                // If the box is shown modally, the click does not return until it closes. A
                // WinForms timer ticks on this thread's message loop, so it can find the box by
                // title and close it; if the box never appears, WithWindow's one-minute limit
                // fails the test.
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var about = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "О программе");
                    if (about == null)
                        return;
                    timer.Stop();
                    // The box must hold exactly one label; Single throws otherwise.
                    shown = about.Controls.OfType<Label>().Single().Text;
                    about.Close();
                };
                timer.Start();
                Field<ToolStripMenuItem>(form, "aboutMenuItem").PerformClick();
                timer.Dispose();
                Assert.Contains("Версия", shown);
            });
        }

        [Fact]
        public void SelectedModuleIsSavedOnExitAndRestoredAtStart()
        {
            string modules = Path.Combine(Devices, "TestModules.dll");
            string state = Path.Combine(Application.StartupPath, "Autosave",
                Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".state.json");
            CompileModules(modules);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(state));
                // Written before the window opens, because the selection is restored at start.
                File.WriteAllText(state, "{\"SelectedModule\": \"Модуль Б\"}");
                WithWindow(form =>
                {
                    var combo = Combos(form).First();
                    Assert.Equal("Модуль Б", combo.Text);
                    // The test relies on "Модуль А" being listed first.
                    combo.SelectedIndex = 0;
                });
                // Read after WithWindow returns, because the state is saved when the window
                // closes. The match assumes exactly one space after the colon.
                Assert.Contains("\"SelectedModule\": \"Модуль А\"", File.ReadAllText(state));
            }
            finally
            {
                File.Delete(modules);
                File.Delete(state);
            }
        }

        [Fact]
        public void LogLinesGoToTimeNamedFileInLogs()
        {
            WithWindow(form =>
            {
                form.Report("строка журнала");
                // Private static field read by reflection, so renaming it breaks this test.
                string file = (string)typeof(MainForm).GetField("LogFileName", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                Assert.Equal(Path.Combine(Application.StartupPath, "Logs"), Path.GetDirectoryName(file));
                Assert.Matches(@"^\d\d-\d\d-\d{4}_\d\d-\d\d-\d\d\.log$", Path.GetFileName(file));
                // Read straight after Report, so the line must be on disk before Report returns.
                // The text follows a prefix and a single space.
                Assert.EndsWith(" строка журнала", File.ReadAllLines(file).Last());
            });
        }

        /// <summary>Opens the main window on an STA thread of its own, runs the check, closes the window.</summary>
        internal static void WithWindow(Action<MainForm> check)
        {
            // Created first so every window starts with the folder present.
            Directory.CreateDirectory(Devices);
            WithWindow<MainForm>(check);
        }

        /// <summary>Opens a window as EsApplication.Run opens it, on an STA thread of its own, runs the check, closes the window.</summary>
        internal static void WithWindow<TForm>(Action<TForm> check) where TForm : Form, new()
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (var form = new TForm())
                    {
                        form.Show();
                        // Pumps pending messages so the window's startup work is done before the
                        // check looks at it.
                        Application.DoEvents();
                        check(form);
                        // Closed before disposal so the closing handlers run; the save test reads
                        // what they write.
                        form.Close();
                    }
                }
                catch (Exception e)
                {
                    // Caught here because an unhandled exception on this thread would end the
                    // process instead of failing the test.
                    error = e;
                }
            });
            // WinForms controls and the clipboard need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A hung window fails the test after a minute, and the thread is left running.
            Assert.True(thread.Join(TimeSpan.FromMinutes(1)), "the window hangs");
            // Rethrown on the test thread with its original stack trace.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        private static IEnumerable<ComboBox> Combos(MainForm form)
        {
            Control panel = Field<ConnectionPanel>(form, "connectionPanel");
            var stack = new Stack<Control>(new[] { panel });
            var found = new List<ComboBox>();
            while (stack.Count > 0)
            {
                var control = stack.Pop();
                if (control is ComboBox && control.Visible)
                    found.Add((ComboBox)control);
                // Pushed in reverse so children pop in collection order. Only visible combo boxes
                // are collected.
                foreach (Control child in control.Controls.Cast<Control>().Reverse())
                    stack.Push(child);
            }
            return found;
        }

        internal static T Field<T>(object owner, string name)
        {
            // GetField returns null for a wrong name, so a misspelt field shows up as a
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        internal static void Invoke(object target, string method, EventArgs e)
        {
            // The parameter type must equal e's runtime type exactly.
            target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(target, new object[] { e });
        }

        /// <summary>A module assembly declaring two modules, built as a module author would build one.</summary>
        private static void CompileModules(string path)
        {
            const string source = @"
using Belvovex.Devices.Common;
[assembly: ModuleDeclaration(typeof(TestModules.A))]
[assembly: ModuleDeclaration(typeof(TestModules.B))]
namespace TestModules
{
    public class M : DeviceControllerSelector, IModule
    {
        public M(string name) : base(name, ""Устройство"") { }
        public void Register(IApplication application) { }
        public void Load(string path) { }
        public void Save(string path) { }
        public string DefaultExtension { get { return "".json""; } }
        public string FileFilter { get { return ""*.json|*.json""; } }
        public void Dispose() { }
    }
    public class A : M { public A() : base(""Модуль А"") { } }
    public class B : M { public B() : base(""Модуль Б"") { } }
}";
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // References come from the test output folder, and the assembly is written straight
            // into Devices for the window to find.
            var options = new CompilerParameters(new[] { Path.Combine(dir, "Belvovex.Devices.dll"), Path.Combine(dir, "EsApplication.dll") }, path);
            using (var compiler = CodeDomProvider.CreateProvider("CSharp"))
            {
                var result = compiler.CompileAssemblyFromSource(options, source);
                // The compiler errors become the failure message.
                Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<CompilerError>()));
            }
        }
    }
}
