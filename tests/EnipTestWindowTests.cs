using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EnipTest;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    /// <summary>Enip Test's window jobs, with the window opened as Program's EsApplication.Run opens it.</summary>
    public class EnipTestWindowTests
    {
        internal const string SettingsKey = @"SOFTWARE\ENS\ENIP Test";

        [Fact]
        public void CaptionShowsVersionAndBuildDate()
        {
            WithWindow(null, form =>
            {
                // The caption must be exactly "Enip Test 1.0 (date)".
                Match caption = Regex.Match(form.Text, @"^Enip Test 1\.0 \((.+)\)$");
                Assert.True(caption.Success, form.Text);
                DateTime built = DateTime.Parse(caption.Groups[1].Value, CultureInfo.CurrentCulture);
                // The build date must fall within two days before today or one day after it.
                Assert.InRange((DateTime.Today - built).TotalDays, -1, 2);
            });
        }

        [Fact]
        public void SettingsDialogChoiceIsKeptAndApplied()
        {
            WithWindow(new { Connect = 0, IP = "127.0.0.1" }, form =>
            {
                string shownPassword = null;
                WhenOpen(form, "btCfg", "ENIP Test. Config", dialog =>
                {
                    shownPassword = BriroNixTests.Field<TextBox>(dialog, "tbPass").Text;
                    BriroNixTests.Field<RadioButton>(dialog, "rbConnectTCP").Checked = true;
                    BriroNixTests.Field<TextBox>(dialog, "tbPass").Text = "secret";
                    BriroNixTests.Field<Button>(dialog, "btOk").PerformClick();
                });
                // With no password stored, the dialog shows "admin".
                Assert.Equal("admin", shownPassword);
                var config = BriroNixTests.Field<formConfig.CfgStruct>(form, "mainCfg");
                Assert.Equal(formConfig.Connect.cbTCP, config.connect);
                Assert.Equal("secret", config.pass);
                var device = BriroNixTests.Field<ComboBox>(form, "cbDevice");
                // TCP without autoscan turns the device box into a text field that holds the
                // stored IP.
                Assert.Equal(ComboBoxStyle.Simple, device.DropDownStyle);
                Assert.Equal("127.0.0.1", device.Text);
            });
        }

        [Fact]
        public void AboutBoxOpens()
        {
            WithWindow(null, form => WhenOpen(form, "btAbout", "О программе", about => about.Close()));
        }

        [Fact]
        public void LogWindowShowsAndHides()
        {
            WithWindow(null, form =>
            {
                var log = BriroNixTests.Field<Form>(form, "app_log");
                Button button = BriroNixTests.Field<Button>(form, "btLog");
                button.PerformClick();
                Assert.True(log.Visible);
                // The log window sits against the main window's right edge.
                Assert.Equal(form.Right, log.Left);
                button.PerformClick();
                Assert.False(log.Visible);
            });
        }

        [Fact]
        public void SettingsAreSavedAtCloseAndReadAtStart()
        {
            WithWindow(new { GraphCount = 100 }, form =>
            {
                BriroNixTests.Field<ComboBox>(form, "cbGraph").SelectedIndex = 5;
                BriroNixTests.Field<NumericUpDown>(form, "udPoingCnt").Value = 7;
                BriroNixTests.Field<CheckBox>(form, "cbShowLegend").Checked = false;
                BriroNixTests.Field<Button>(form, "btLog").PerformClick();
            });
            // Read after the window has closed, since the settings are saved at close.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SettingsKey))
            {
                Assert.Equal(5, key.GetValue("CurrentGraph"));
                // LogOn is 1 because the log was still shown when the window closed.
                Assert.Equal(1, key.GetValue("LogOn"));
            }
            // Opened without WithWindow(settings), which would delete the saved key first.
            BriroNixTests.WithWindow<MainForm>(form =>
            {
                Assert.Equal(5, BriroNixTests.Field<ComboBox>(form, "cbGraph").SelectedIndex);
                Assert.Equal(7, BriroNixTests.Field<NumericUpDown>(form, "udPoingCnt").Value);
                Assert.False(BriroNixTests.Field<CheckBox>(form, "cbShowLegend").Checked);
                Assert.True(BriroNixTests.Field<Form>(form, "app_log").Visible);
            });
        }

        [Fact]
        public void StartsFromFolderHoldingOnlyTheExe()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // Only the exe, its config and the native library are copied: the program must start
            // without anything else beside it.
            foreach (string file in new[] { "EnipTest.exe", "EnipTest.exe.config", "libwin32standin.so" })
                File.Copy(Path.Combine(bin, file), Path.Combine(folder, file));
            var start = new ProcessStartInfo("mono", "EnipTest.exe") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                // Still running after 8 s means it started. An exit within that time counts as a
                // failure.
                bool ended = process.WaitForExit(8000);
                if (!ended)
                    process.Kill();
                string errors = process.StandardError.ReadToEnd();
                Assert.False(ended, errors + (ended ? " exit " + process.ExitCode : ""));
                Assert.DoesNotContain("Exception", errors);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>Clicks the button and hands the modal window with that caption to <paramref name="act"/>, which must close it.</summary>
        internal static void WhenOpen(MainForm form, string button, string caption, Action<Form> act)
        {
            bool seen = false;
            // PerformClick blocks until the modal window closes. A Windows Forms timer still ticks
            // inside the modal loop, so it can find the window.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Modal keeps a non-modal window with the same caption from being taken.
                Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == caption && x.Modal);
                if (open == null)
                    return;
                // Stopped before act, so the window is handed over only once.
                timer.Stop();
                seen = true;
                act(open);
            };
            timer.Start();
            BriroNixTests.Field<Button>(form, button).PerformClick();
            timer.Dispose();
            // Fails when no window with that caption ever opened.
            Assert.True(seen, caption);
        }

        /// <summary>Opens the window on an STA thread with the given registry settings (null: none stored), runs the check, closes it.</summary>
        internal static void WithWindow(object settings, Action<MainForm> check)
        {
            // The whole key is removed, so each window starts from only the given settings.
            // Passing false means a missing key raises no error.
            Registry.LocalMachine.DeleteSubKeyTree(SettingsKey, false);
            if (settings != null)
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SettingsKey))
                    foreach (PropertyInfo value in settings.GetType().GetProperties())
                        key.SetValue(value.Name, value.GetValue(settings));
            BriroNixTests.WithWindow(check);
        }

    }
}
