/*
 * Drives MainForm end to end: each test builds the form with a scanner id, process name and
 * password, shows it and pumps messages until the tabs are loaded, then works its private controls
 * found by field name through reflection. Results are read from the controls, from messages
 * captured by ui, from the output native calls print, captured by NativeOutput, from the
 * per-scanner service log, and from registry keys the tests create under the 32-bit HKLM view and
 * delete afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ScanTrustServiceGui;
using ScanTrustServiceGui.PInvoke;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service GUI's jobs, through MainForm as Program creates it, against the stand-ins.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        private readonly Ui ui;
        private MainForm form;

        public MainFormTests()
        {
            // Installs a WinForms synchronization context on the test thread so work the form
            // posts back runs here while messages are pumped.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            ui = new Ui();
        }

        public void Dispose()
        {
            if (form != null && !form.IsDisposed)
            {
                form.Close();
            }
            ui.Dispose();
        }

        private T Get<T>(string name)
        {
            // Reads a private instance field of MainForm by name; a wrong name makes GetField
            // return null and the GetValue call throw.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private TabControl Tabs
        {
            get { return Get<TabControl>("tabControl"); }
        }

        private bool Ready()
        {
            // Treated as the idle state: the tests expect the tabs to be hidden or disabled while
            // scanners load or a test runs.
            return Tabs.Visible && Tabs.Enabled && Tabs.TabCount > 0;
        }

        private void Open(int scanner, string processName = "ScanTrustServiceGui", string password = "service")
        {
            // Scanner -1 leaves the choice to the combo box; the default password skips the
            // password dialog, as the password test's first check shows.
            form = new MainForm(scanner, processName, password);
            form.Show();
            Assert.True(Ui.PumpUntil(Ready));
        }

        private Button TestButton(string name)
        {
            // Searches every tab's button panel; Single throws when no button or several carry the
            // name.
            return Tabs.TabPages.Cast<TabPage>().SelectMany(p => p.Controls[0].Controls.Cast<Button>()).Single(b => b.Text == name);
        }

        private void Run(string test)
        {
            var button = TestButton(test);
            // Selects the button's tab first, because buttons on an unselected page are not
            // visible and PerformClick would do nothing.
            Tabs.SelectedTab = (TabPage)button.Parent.Parent;
            button.PerformClick();
        }

        private static string LogFile(int scanner)
        {
            // The per-scanner service log; scanner 1 gives ScanTrustServices/Scanner1/service.log
            // under the temp folder.
            return Path.Combine(Path.GetTempPath(), "ScanTrustServices", "Scanner" + scanner, "service.log");
        }

        [Fact]
        public void StartsOnlyWithWIDEsystemUnderItsOwnNameAndTitlesTheWindow()
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScanTrustServiceGui.exe");
            // Launched directly with scanner 1 and the service password, the exe must exit on its
            // own within 20 seconds; a process still running is killed so the failing assert
            // leaves nothing behind.
            using (var process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 1 -PSW:service") { UseShellExecute = false }))
            {
                var exited = process.WaitForExit(20000);
                if (!exited)
                {
                    process.Kill();
                }
                Assert.True(exited);
            }

            Open(-1);

            // Under the default process name the title is Service with a three-part version in
            // parentheses, and the logs button is hidden.
            Assert.Matches(new Regex(@"^Service \(\d+\.\d+\.\d+\)$"), form.Text);
            Assert.False(Get<ToolStripButton>("toolStripButtonLogs").Visible);
        }

        [Fact]
        public void ReworkVariantInstallsFactoryAddOnAndShowsLogsButton()
        {
            using (var output = new NativeOutput())
            {
                // The scanREWORK process name installs the factory add-on, puts that name in the
                // title and shows the logs button.
                Open(-1, "scanREWORK");

                Assert.Contains("FactoryAddOn: InstallFactoryAddOn", output.Text);
                Assert.StartsWith("scanREWORK (", form.Text);
                Assert.True(Get<ToolStripButton>("toolStripButtonLogs").Visible);
            }
        }

        [Fact]
        public void PasswordDialogAsksUnlessPasswordOrOemSkipsItAndCancelCloses()
        {
            Open(-1);
            form.Close();
            Assert.Empty(ui.Messages);

            const string productInfo = @"Software\Galretia\Ws\ProductInfo";
            using (var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(productInfo))
            {
                // OEM 1 in the 32-bit view of HKLM, with an empty password, must also open the
                // form without asking.
                key.SetValue("OEM", 1, RegistryValueKind.DWord);
            }
            try
            {
                Open(-1, password: "");
                form.Close();
                Assert.Empty(ui.Messages);
            }
            finally
            {
                // Removed in finally so a failing assert does not leave the key for other tests.
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).DeleteSubKeyTree(@"Software\Galretia");
            }

            // Cancelling the prompt for a wrong password makes the form dispose itself, with the
            // dialog's message as the only one recorded.
            ui.Answer = DialogResult.Cancel;
            form = new MainForm(-1, "ScanTrustServiceGui", "wrong");
            form.Show();
            Assert.True(Ui.PumpUntil(() => form.IsDisposed));
            Assert.StartsWith("EnterPasswordDialog", ui.Messages.Single());
        }

        [Fact]
        public void ScannerListFillsAndRefreshKeepsTheChosenScanner()
        {
            Open(-1);
            var comboBox = Get<ComboBox>("comboBoxScanner");
            Assert.Equal(new[] { "Scanner 1", "Scanner 2" }, comboBox.Items.Cast<object>().Select(comboBox.GetItemText));

            // Choosing index 1 reloads the tabs; refresh then takes them out of the idle state at
            // once and loads again, and the selection must still be id 2.
            comboBox.SelectedIndex = 1;
            Assert.True(Ui.PumpUntil(Ready));
            Get<Button>("buttonRefreshScanners").PerformClick();
            Assert.False(Ready());
            Assert.True(Ui.PumpUntil(Ready));

            Assert.Equal(2, comboBox.SelectedValue);
        }

        [Fact]
        public void ScannerFromCommandLineHidesSelectorAndLoadsItsTabs()
        {
            // A scanner id from the command line hides the selector and shows that scanner's name
            // and tests.
            Open(2);

            Assert.False(Get<ComboBox>("comboBoxScanner").Visible);
            Assert.Equal("Scanner 2", Get<Label>("labelScannerName").Text);
            Assert.NotNull(TestButton("Stitching check"));
        }

        [Fact]
        public void ChoosingAnotherScannerLoadsItsTestsWithToolTips()
        {
            Open(-1);
            Assert.NotNull(TestButton("Motor check"));

            Get<ComboBox>("comboBoxScanner").SelectedIndex = 1;
            // Scanner 2's layout has the single tab Checks, so the wait also needs TabCount 1 to
            // get past the old tabs.
            Assert.True(Ui.PumpUntil(() => Ready() && Tabs.TabCount == 1));

            Assert.Equal("Checks", Tabs.TabPages[0].Text);
            Assert.Equal("Checks the stitching of the cameras", Get<ToolTip>("toolTip").GetToolTip(TestButton("Stitching check")));
        }

        [Fact]
        public void RunningTestDisablesTabsAndShowsProgressUntilDone()
        {
            Open(-1);
            var label = Get<ToolStripLabel>("toolStripLabel");

            Run("Motor check");

            // While a test runs, tabs and scanner selector are disabled and progress is shown; the
            // label counts down with the test name.
            Assert.False(Tabs.Enabled);
            Assert.False(Get<ComboBox>("comboBoxScanner").Enabled);
            Assert.True(Get<ToolStripProgressBar>("toolStripProgressBar").Visible);
            Assert.True(Ui.PumpUntil(() => label.Text == "Motor check - 1 minute left"));
            Assert.True(Ui.PumpUntil(Ready));
            Assert.False(Get<ToolStripProgressBar>("toolStripProgressBar").Visible);
            Assert.Empty(ui.Messages);

            // An OEM value that can't be read makes the test call throw: its message ends the test.
            RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(@"Software\Galretia\Ws\ProductInfo").Dispose();
            try
            {
                Run("Motor check");
                Assert.True(Ui.PumpUntil(Ready));
                // The unreadable OEM value must produce exactly one message, and the form still
                // returns to idle.
                Assert.Single(ui.Messages);
            }
            finally
            {
                RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).DeleteSubKeyTree(@"Software\Galretia");
            }
        }

        [Fact]
        public void CancelStopsAsyncTestEarly()
        {
            Open(-1);
            var watch = Stopwatch.StartNew();

            Run("Camera calibration");
            // Progress above zero shows the run has started reporting before it is cancelled.
            Assert.True(Ui.PumpUntil(() => Get<ToolStripProgressBar>("toolStripProgressBar").Value > 0));
            Get<ToolStripButton>("toolStripButtonCancel").PerformClick();
            Assert.True(Ui.PumpUntil(Ready));

            // Six seconds bounds the whole run, so the cancel must cut the test short; the log's
            // last line records the cancellation.
            Assert.InRange(watch.Elapsed.TotalSeconds, 0, 6);
            Assert.EndsWith("Camera calibration: cancelled", File.ReadAllText(LogFile(1)).Trim());
        }

        [Fact]
        public void ErrorReportedByLibraryShowsItsMessage()
        {
            Open(-1);

            Run("Lamp check");
            Assert.True(Ui.PumpUntil(Ready));

            // The library's error text for Lamp check must appear in the one message shown.
            Assert.Contains("Lamp brightness is out of range.", ui.Messages.Single());
        }

        [Fact]
        public void SheetPromptOkGoesOnAndCancelEndsWithTheLibrarysError()
        {
            Open(-1);
            var label = Get<ToolStripLabel>("toolStripLabel");

            Run("Camera calibration");
            Assert.True(Ui.PumpUntil(() => label.Text == "Camera calibration - 1 minute left"));
            // The sheet prompt is the only message so far; accepting it lets the countdown go on
            // until cancel.
            Assert.Contains("Insert the calibration sheet and press OK.", ui.Messages.Single());
            Get<ToolStripButton>("toolStripButtonCancel").PerformClick();
            Assert.True(Ui.PumpUntil(Ready));

            ui.Answer = DialogResult.Cancel;
            Run("Camera calibration");
            Assert.True(Ui.PumpUntil(Ready));
            // Count 3: the earlier prompt, the new prompt refused with Cancel, then the library's
            // error for the missing sheet at index 2.
            Assert.Equal(3, ui.Messages.Count);
            Assert.Contains("The calibration sheet was not inserted.", ui.Messages[2]);
        }

        [Fact]
        public void LogsButtonOpensTheScannersLogFolderWithItsTestRuns()
        {
            using (var output = new NativeOutput())
            {
                form = new MainForm(5, "scanREWORK", "service");
                form.Show();
                var logs = Get<ToolStripButton>("toolStripButtonLogs");
                // Scanner 5 is not in the list; the logs button enables, but clicking it must not
                // reach OpenLogFolder.
                Assert.True(Ui.PumpUntil(() => logs.Enabled));
                logs.PerformClick();
                form.Close();
                Assert.DoesNotContain("OpenLogFolder", output.Text);

                Open(-1, "scanREWORK");
                Run("Lamp check");
                Assert.True(Ui.PumpUntil(Ready));

                Get<ToolStripButton>("toolStripButtonLogs").PerformClick();
                Assert.True(Ui.PumpUntil(() => output.Text.Contains("OpenLogFolder")));

                var folder = Path.GetDirectoryName(LogFile(1));
                // For scanner 1 the library gets the scanner id and its log folder, and the log
                // ends with the lamp check's error code.
                Assert.Contains("ScanTrustServices: OpenLogFolder 1 " + folder, output.Text);
                Assert.EndsWith("Lamp check: error 1001", File.ReadAllText(LogFile(1)).Trim());
            }
        }

        [Fact]
        public void OtherApplicationsAreSuspendedWhileTheWindowIsOpen()
        {
            // The expected lines use the ids RegisterWindowMessage returns for these strings, in
            // upper-case hex as they are printed.
            var suspend = "user32: BroadcastSystemMessage 0x" + User32.RegisterWindowMessage("{E83A0DFD-9057-468c-B2DA-7CFE4EA981BA}").ToString("X");
            var resume = "user32: BroadcastSystemMessage 0x" + User32.RegisterWindowMessage("{998FBBEC-3018-4400-B43B-0E436C77522D}").ToString("X");
            using (var output = new NativeOutput())
            {
                Open(-1);
                Assert.Contains(suspend, output.Text);
                Assert.DoesNotContain(resume, output.Text);

                form.Close();

                // Showing the form broadcasts suspend without resume; closing it makes resume the
                // last line printed.
                Assert.EndsWith(resume, output.Text.Trim());
            }
        }
    }
}
