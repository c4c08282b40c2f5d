/*
 * Windows Forms front end that lists scanners, builds test tabs from layout XML and runs the
 * chosen test through ScanTrustServices. After the form is shown, a one-shot timer runs
 * Initialize. Initialize checks the password, broadcasts a suspend message, opens the library on a
 * worker, then registers the error, progress and sheet-change callbacks before fetching the
 * scanner list. Each library call runs on a BackgroundWorker, and its completion handler updates
 * controls on the UI thread, while callbacks from the library marshal themselves onto the UI
 * thread with Invoke. ControlState and ProgressState hold the enable and visibility rules, and
 * closing the form closes the library and broadcasts resume.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using System.Reflection;
using ScanTrustServiceGui.ExtensionMethods;
using ScanTrustServiceGui.PInvoke;
using ScanTrustServiceGui.XmlParsers;
using ScanTrustServiceGui.DataTypes;
using System.Threading;
using ScanTrustServiceGui.Dialogs;
using Microsoft.Win32;
using ScanTrustServiceGui.CommonDataTypes;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace ScanTrustServiceGui
{
    public class MainForm : Form
    {
        /// <summary>
        /// Called from the constructor for every process name other than ScanTrustServiceGui; a
        /// result of 0 is the only one that lets construction go on.
        /// </summary>
        [DllImportAttribute("FactoryAddOn.dll", EntryPoint = "InstallFactoryAddOn")]
        public static extern int InstallFactoryAddOn();

        /// <summary>
        /// Parses layout XML into tabs of tabControl; its StartTest delegate, set in
        /// MainForm_Shown, is the route by which a tab starts a test.
        /// </summary>
        private ParseLayout parserLayout = new ParseLayout();
        /// <summary>
        /// Fills comboBoxScanner and labelScannerName from scanner XML; CurrentScanner is set from
        /// the command-line id or, before each refresh, from the combo box selection.
        /// </summary>
        private ParseScanners parserScanners = new ParseScanners();

        private string processName;
        /// <summary>
        /// True for scanREWORK or when the _IsRework_Debug.on file sits beside the executable;
        /// ControlState copies it to the Logs button's visibility in every state.
        /// </summary>
        private bool bShowLogsButton = false;
        /// <summary>
        /// Password from the command line, empty when none was given; compared in HandlePassword.
        /// </summary>
        private string passWord;
        
        /// <summary>
        /// The callback delegates are held in fields so they stay referenced for as long as the
        /// form lives after being handed to ScanTrustServices.
        /// </summary>
        private ScanTrustServices.ErrorOccurredHandler errorOccurredHandler;
        private ScanTrustServices.ProgressHandler progressHandler;
        private ScanTrustServices.ChangeSheetHandler changeSheetHandler;
        /// <summary>
        /// Both strings are registered as window messages in BroadcastToApplications; suspend is
        /// sent in Initialize and resume in OnClosing.
        /// </summary>
        private const string WM_RESUME = "{998FBBEC-3018-4400-B43B-0E436C77522D}";
        private const string WM_SUSPEND = "{E83A0DFD-9057-468c-B2DA-7CFE4EA981BA}";
        /// <summary>
        /// Test name kept so OnProgress can rebuild the label with the time left appended.
        /// </summary>
        private string progressText;
        private eProgressState progressState;
        private eControlState controlState;

        /// <summary>
        /// A scannerId above zero preselects that scanner and hides the scanner combo box. Program
        /// passes -1 when no id is given.
        /// </summary>
        public MainForm(int scannerId, string processName, string passWord)
        {
            this.processName = processName;
            this.passWord = passWord;

            // check for debug flag in Rework (scanREWORK)
            if (processName.Equals("scanREWORK")) { bShowLogsButton = true; } //only for Rework
            // The flag file is looked for in the executable's folder whatever the process name.
            if (File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "_IsRework_Debug.on"))) { bShowLogsButton = true; } //for service with _IsRework_Debug flag file

            if (processName.Equals("ScanTrustServiceGui") == false)
            {
                //Rework, all variants
                try
                {
                    // Any nonzero result or exception returns at once, before the scanner
                    // preselection and before InitializeComponent run.
                    if (InstallFactoryAddOn() != 0)
                    {
                        return;
                    }
                }
                catch
                {
                    return;
                }
            }

            // Only ids above zero are taken, so the -1 from Program sets no scanner here.
            if(scannerId > 0)
            {
                parserScanners.CurrentScanner = new Scanner { Id = scannerId };
            }

            InitializeComponent();
            // The release-note and close buttons stay hidden; nothing in this form shows them
            // again.
            toolStripButtonReleaseNote.Visible = false;
            toolStripButtonClose.Visible = false;
        }

        /// <summary>
        /// Chosen in StartTest from the test's async flag and reset to Off by OnTestDone.
        /// </summary>
        enum eProgressState
        {
            Off,
            Async,
            Sync
        }

        eProgressState ProgressState
        {
            set
            {
                progressState = value;

                switch (progressState)
                {
                    case eProgressState.Off:
                        toolStripProgressBar.Visible = false;
                        toolStripLabel.Visible = false;
                        toolStripButtonCancel.Visible = false;
                        break;
                    case eProgressState.Async:
                        toolStripProgressBar.Style = ProgressBarStyle.Continuous;
                        toolStripProgressBar.Visible = true;
                        toolStripLabel.Visible = true;
                        toolStripButtonCancel.Visible = true;
                        break;
                    case eProgressState.Sync:
                        toolStripProgressBar.Style = ProgressBarStyle.Marquee;
                        toolStripProgressBar.Visible = true;
                        toolStripLabel.Visible = true;
                        toolStripButtonCancel.Visible = false;
                        break;
                }

                // Every state change resets the range to 0..1, so the Math.Max in OnProgress
                // starts again from 1 for each test and the bar widens to the first seconds value
                // reported.
                toolStripProgressBar.Minimum = 0;
                toolStripProgressBar.Maximum = 1;
                toolStripProgressBar.Value = 0;
                toolStripProgressBar.Step = 1;
            }

            get
            {
                return this.progressState;
            }
        }

        /// <summary>
        /// Updating hides the tabs while the list or layout loads, RunningTest keeps tabs visible
        /// but disabled, and Ready enables everything.
        /// </summary>
        enum eControlState
        {
            Updating,
            RunningTest,
            Ready
        }

        eControlState ControlState
        {
            set
            {
                controlState = value;

                switch (controlState)
                {
                    case eControlState.Updating:
                        comboBoxScanner.Enabled = false;
                        buttonRefreshScanners.Enabled = false;
                        tabControl.Enabled = false;
                        tabControl.Visible = false;
                        //rework
                        toolStripButtonLogs.Enabled = false;
                        toolStripButtonLogs.Visible = bShowLogsButton;
                        break;
                    case eControlState.RunningTest:
                        comboBoxScanner.Enabled = false;
                        buttonRefreshScanners.Enabled = false;
                        tabControl.Enabled = false;
                        tabControl.Visible = true;
                        //rework
                        toolStripButtonLogs.Enabled = false;
                        toolStripButtonLogs.Visible = bShowLogsButton;
                        break;
                    case eControlState.Ready:
                        comboBoxScanner.Enabled = true;
                        buttonRefreshScanners.Enabled = true;
                        tabControl.Enabled = true;
                        tabControl.Visible = true;
                        //rework
                        toolStripButtonLogs.Enabled = true;
                        toolStripButtonLogs.Visible = bShowLogsButton;
                        break;
                }
            }

            get
            {
                return this.controlState;
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            ProgressState = eProgressState.Off;
            ControlState = eControlState.Updating;

            // The parsers get their target controls here, before Initialize can trigger any parse.
            parserLayout.StartTest = new StartTestHandler(StartTest);
            parserLayout.TabControl = tabControl;
            parserLayout.ToolTip = toolTip;
            parserScanners.ComboBox = comboBoxScanner;
            parserScanners.Label = labelScannerName;

            SetProgramTitle();

            // Initialize runs once, about 100 ms after the first Shown, from the message loop
            // rather than inside the Shown handler; the captured timer stops itself on its first
            // tick.
            System.Windows.Forms.Timer startTimer = new System.Windows.Forms.Timer();
            startTimer.Interval = 100;
            startTimer.Tick += delegate (object _, EventArgs __)
            {
                startTimer.Stop();
                Initialize();
            };

            startTimer.Start();
        }

        private void SetProgramTitle()
        {
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            var name = processName;
            if (processName.Equals("ScanTrustServiceGui", StringComparison.OrdinalIgnoreCase))
            {
                name = "Service";
            }
            Text = name + " (" + versionInfo.ProductVersion + ")";
        }

        private void Initialize()
        {
            // HandlePassword can close the form when the dialog is cancelled; a closed form is
            // disposed, and this check then stops all library work.
            HandlePassword();
            if (IsDisposed)
            {
                return;
            }

            // Sent before the library is opened; OnClosing sends the matching resume.
            BroadcastToApplications(WM_SUSPEND, 0, 0);

            // A scanner given on the command line is shown in labelScannerName, not the selector.
            if (parserScanners.CurrentScanner != null)
            {
                comboBoxScanner.Visible = false;
                labelScanner.Visible = false;
                buttonRefreshScanners.Visible = false;
                labelScannerName.Visible = true;
            }
            else
            {
                comboBoxScanner.Visible = true;
                labelScannerName.Visible = false;
                labelScanner.Text = "Scanner: ";
            }

            // OpenLibrary runs off the UI thread so the form stays responsive while it loads.
            var start = new BackgroundWorker();
            start.DoWork += delegate (object _, DoWorkEventArgs e)
            {
                ScanTrustServices.OpenLibrary();
            };

            // Runs on the UI thread after OpenLibrary has returned, so the callbacks are
            // registered only once the library is open and before the scanner list is fetched.
            // If OpenLibrary threw, only its message is shown.
            start.RunWorkerCompleted += delegate (object _, RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    MessageBox.Show(e.Error.Message);
                    return;
                }

                errorOccurredHandler = new ScanTrustServices.ErrorOccurredHandler(OnErrorOccurred);
                ScanTrustServices.SetCallbackErrorOccurred(errorOccurredHandler);

                progressHandler = new ScanTrustServices.ProgressHandler(OnProgress);
                ScanTrustServices.SetCallbackProgress(progressHandler);

                changeSheetHandler = new ScanTrustServices.ChangeSheetHandler(OnChangeSheet);
                ScanTrustServices.SetCallbackChangeSheet(changeSheetHandler);
                UpdateComboBoxScanner();
            };
            start.RunWorkerAsync();
        }

        private eOEM GetOEM()
        {
            // Defaults to eGALRETIA when the ProductInfo key is missing; the 32-bit registry view
            // is read whatever the process bitness, and an existing OEM value is cast directly to
            // eOEM.
            eOEM ret = eOEM.eGALRETIA;
            using (RegistryKey theKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey productInfo = theKey.OpenSubKey(@"Software\Galretia\Ws\ProductInfo"))
            {
                if (productInfo != null)
                {
                    ret = (eOEM)productInfo.GetValue("OEM");
                }
            }
            return ret;
        }

        private void HandlePassword()
        {
            // Checks run in order, and the first that passes skips the dialog: a command-line
            // password matching any entry of EnterPasswordDialog.passwords ignoring case, an eHP
            // OEM, or a password.txt beside the executable. Only the file's presence counts; it is
            // not read.
            if (EnterPasswordDialog.passwords.Any(x => passWord.Equals(x, StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }
            if (GetOEM() == eOEM.eHP)
            {
                return;
            }
            var filePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "password.txt");
            if (File.Exists(filePath))
            {
                return;
            }
            var enterPasswordDialog = new EnterPasswordDialog();
            // Any result other than OK closes the form.
            if (enterPasswordDialog.ShowDialog() != DialogResult.OK)
            {
                Close();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // The library is closed before the resume broadcast, and both run before
            // base.OnClosing raises Closing.
            ScanTrustServices.CloseLibrary();
            BroadcastToApplications(WM_RESUME, 0, 0);

            base.OnClosing(e);
        }

        /// <summary>
        /// Registers guid as a system-wide message id, the same one every process gets for the same
        /// string, and sends it to application windows. BSF_QUERY sends to each recipient in turn,
        /// BSF_IGNORECURRENTTASK skips this process and BSF_FORCEIFHUNG goes on past hung ones. The
        /// result is returned, but neither caller reads it.
        /// </summary>
        private static int BroadcastToApplications(string guid, int wParam, int lParam)
        {
            const int BSF_QUERY = 0x00000001;
            const int BSF_IGNORECURRENTTASK = 0x00000002;
            const int BSF_FORCEIFHUNG = 0x00000020;
            const int BSM_APPLICATIONS = 0x00000008;

            uint message = User32.RegisterWindowMessage(guid);
            int destinations = BSM_APPLICATIONS;

            return User32.BroadcastSystemMessage(
                BSF_QUERY | BSF_IGNORECURRENTTASK | BSF_FORCEIFHUNG,
                ref destinations,
                message,
                wParam,
                lParam
                );
        }

        /// <summary>
        /// Runs on the UI thread after GetScanners. Selection changes raised while Parse runs are
        /// dropped by comboBoxScanner_SelectedIndexChanged because the state is still Updating, so
        /// the layout for the resulting selection is requested here explicitly once Ready is set.
        /// </summary>
        private void UpdateComboBoxScanner(string xml)
        {
            parserScanners.Parse(xml);
            ControlState = eControlState.Ready;
            UpdateTabControl();
        }

        private void UpdateComboBoxScanner()
        {
            ControlState = eControlState.Updating;

            // With a command-line scanner the combo box is hidden and CurrentScanner keeps the
            // constructor's value; otherwise the selection is saved before clearing the DataSource
            // loses it.
            if (comboBoxScanner.Visible)
            {
                parserScanners.CurrentScanner = comboBoxScanner.SelectedItem as Scanner;
            }

            comboBoxScanner.DataSource = null;

            var update = new BackgroundWorker();
            // Written on the worker thread and read only in RunWorkerCompleted on the UI thread;
            // if GetScanners throws, the error is not inspected and Parse receives the empty
            // string.
            string scannerXml = "";
            update.DoWork += delegate (object _, DoWorkEventArgs e)
            {
                scannerXml = ScanTrustServices.GetScanners();
            };

            update.RunWorkerCompleted += delegate (object _, RunWorkerCompletedEventArgs e)
            {
                UpdateComboBoxScanner(scannerXml);
            };
            update.RunWorkerAsync();
        }

        private void UpdateTabControl(string xml)
        {
            // The old tabs are removed even if parsing fails. On failure the message is shown,
            // and the controls are ready again with no tabs.
            tabControl.Controls.Clear();
            try
            {
                parserLayout.Parse(xml);
                ControlState = eControlState.Ready;
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(exception.Message);
                ControlState = eControlState.Ready;
            }
        }

        private void UpdateTabControl(int scanner)
        {
            ControlState = eControlState.Updating;

            var drawLayout = new BackgroundWorker();
            
            string layoutXml = "";
            drawLayout.DoWork += delegate (object _, DoWorkEventArgs e)
            {
                // GetOEM reads the registry on the worker thread.
                layoutXml = ScanTrustServices.GetTabLayout(scanner, GetOEM());
            };

            drawLayout.RunWorkerCompleted += delegate (object _, RunWorkerCompletedEventArgs e)
            {
                UpdateTabControl(layoutXml);
            };
            drawLayout.RunWorkerAsync();
        }

        /// <summary>
        /// Loads a layout only when SelectedValue is a boxed int other than 0; null, as while the
        /// DataSource is cleared, or any other type loads nothing.
        /// </summary>
        private void UpdateTabControl()
        {
            if (comboBoxScanner.SelectedValue is int == false)
            {
                return;
            }

            int id = (int)comboBoxScanner.SelectedValue;

            if (id == 0)
            {
                return;
            }
            UpdateTabControl(id);
        }

        /// <summary>
        /// Called by the layout parser when a test is started. The UI treats the test as finished
        /// when OnProgress receives 0, or when the call throws, which sends no 0.
        /// </summary>
        private void StartTest(int id, string name, bool async)
        {
            // A refresh that loses the chosen scanner leaves its tabs: they start nothing.
            if (comboBoxScanner.SelectedValue is int == false)
            {
                return;
            }

            // Async shows the Cancel button and a continuous bar; otherwise a marquee without
            // Cancel.
            ControlState = eControlState.RunningTest;
            ProgressState = async ? eProgressState.Async : eProgressState.Sync;
            SetProgressText(name);

            var run = new BackgroundWorker();

            // The id is read on the UI thread before the worker starts, so the running test keeps
            // the scanner it began with.
            int scanner = (int)comboBoxScanner.SelectedValue;
            run.DoWork += delegate (object _, DoWorkEventArgs e)
            {
                ScanTrustServices.RunTest(scanner, GetOEM(), id);
            };

            run.RunWorkerCompleted += delegate (object _, RunWorkerCompletedEventArgs e)
            {
                // A normal return leaves the controls in RunningTest; only an exception ends the
                // test here.
                if (e.Error != null)
                {
                    MessageBox.Show(e.Error.Message);
                    OnTestDone();
                }
            };

            run.RunWorkerAsync();
        }

        private void OnTestDone()
        {
            ProgressState = eProgressState.Off;
            ControlState = eControlState.Ready;
        }

        private void SetProgressText(string text)
        {
            progressText = text;
            toolStripLabel.Text = text;
        }

        private void OnProgress(int secondsLeft)
        {
            // May be called off the UI thread; it reposts itself with Invoke, which blocks the
            // caller until handled.
            if (InvokeRequired)
            {
                Invoke(new ScanTrustServices.ProgressHandler(OnProgress), new object[] { secondsLeft });
                return;
            }

            if (secondsLeft == 0)
            {
                OnTestDone();
                return;
            }

            // Example: Maximum starts at 1. A first report of 300 raises it to 300 with Value 0
            // and (300+59)/60 = 5 minutes left; 61 gives Value 239 and 2 minutes; 30 gives 1
            // minute; 0 ends the test. Minutes are rounded up.
            toolStripProgressBar.Maximum = Math.Max(toolStripProgressBar.Maximum, secondsLeft);
            toolStripProgressBar.Value = toolStripProgressBar.Maximum - secondsLeft;
            int minutesLeft = (secondsLeft + 59) / 60;
            string timeUnit = minutesLeft > 1 ? "minutes" : "minute";
            toolStripLabel.Text = progressText + " - " + minutesLeft + " " + timeUnit + " left";
        }

        private void comboBoxScanner_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes raised while the list is rebuilt or a test runs are dropped;
            // UpdateComboBoxScanner(string) requests the layout itself.
            if (ControlState != eControlState.Ready)
            {
                return;
            }
            UpdateTabControl();
        }

        private void buttonRefreshScanners_Click(object sender, EventArgs e)
        {
            UpdateComboBoxScanner();
        }

        private void toolStripButtonCancel_Click(object sender, EventArgs e)
        {
            // CancelTest runs on a worker so the UI stays live; the controls return to Ready only
            // through OnProgress(0) or the RunTest error path.
            var cancel = new BackgroundWorker();
            cancel.DoWork += delegate (object _, DoWorkEventArgs __)
            {
                ScanTrustServices.CancelTest();
            };
            cancel.RunWorkerAsync();
        }

        private void OnErrorOccurred(int galretiaResult)
        {
            // Marshals to the UI thread, then fetches the message text on a worker while the loop
            // below sleeps in 100 ms steps and pumps messages with DoEvents, so the form keeps
            // repainting and other events can run until the worker finishes; the box then shows
            // errorText.
            if (InvokeRequired)
            {
                Invoke(new ScanTrustServices.ErrorOccurredHandler(OnErrorOccurred), new object[] { galretiaResult });
                return;
            }

            string errorText = null;
            var worker = new BackgroundWorker();
            worker.DoWork += delegate (object _, DoWorkEventArgs e)
            {
                errorText = ScanTrustServices.GetErrorMessage(galretiaResult);
            };
            worker.RunWorkerAsync();

            while (worker.IsBusy)
            {
                Thread.Sleep(100);
                Application.DoEvents();
            }
            MessageBox.Show(errorText);
        }

        private bool OnChangeSheet(int sheet)
        {
            // Blocks the caller until the user answers; off the UI thread it goes through Invoke
            // and unboxes the result. The sheet number is cast to SheetType for its display name,
            // and OK returns true, Cancel false.
            if (InvokeRequired)
            {
                return (bool)Invoke(new ScanTrustServices.ChangeSheetHandler(OnChangeSheet), new object[] { sheet });
            }
            var sheetName = ((SheetType)sheet).Name();
            var result = MessageBox.Show("Insert " + sheetName + " and press OK.", "", MessageBoxButtons.OKCancel);
            return (result == DialogResult.OK);
        }

        private void toolStripButtonLogs_Click(object sender, EventArgs e)
        {
            // No scanner selected opens no folder.
            if (comboBoxScanner.SelectedValue is int == false)
            {
                return;
            }

            // Id taken on the UI thread; OpenLogFolder runs on a worker.
            int scanner = (int)comboBoxScanner.SelectedValue;
            var logfolder = new BackgroundWorker();
            logfolder.DoWork += delegate (object _, DoWorkEventArgs __)
            {
                ScanTrustServices.OpenLogFolder(scanner);
            };
            logfolder.RunWorkerAsync();
        }

        private void toolStripButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void toolStripButtonReleaseNote_Click(object sender, EventArgs e)
        {
            // The form is shown before its file is chosen; two paths built from the executable's
            // folder are tried, and the second is used without an existence check.
            var release_notes = new ReleaseNotes();
            release_notes.StartPosition = FormStartPosition.CenterScreen;
            release_notes.Show();

            string fname;
            fname = Path.GetDirectoryName(Application.ExecutablePath) + ".\\service.htm";

            if (File.Exists(fname))
            {
                release_notes.SetHTM(fname);
                return;
            }
            else//Debug case
            {
                fname = Path.GetDirectoryName(Application.ExecutablePath) + "\\..\\..\\Data\\WIDEsystem\\service.htm";
                release_notes.SetHTM(fname);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns toolTip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a three-column table holds the label, combo box and refresh button in
        /// row one, labelScannerName spanning row two and tabControl filling row three, with a tool
        /// strip docked at the bottom. tabControl, comboBoxScanner, labelScannerName and Logs start
        /// hidden and are shown by Initialize and ControlState.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.tableLayoutPanelScanners = new System.Windows.Forms.TableLayoutPanel();
            this.labelScanner = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.comboBoxScanner = new System.Windows.Forms.ComboBox();
            this.labelScannerName = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonRefreshScanners = new System.Windows.Forms.Button();
            this.toolStripButtonCancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonLogs = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReleaseNote = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanelScanners.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanelScanners
            // 
            this.tableLayoutPanelScanners.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelScanners.AutoSize = true;
            this.tableLayoutPanelScanners.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanelScanners.ColumnCount = 3;
            this.tableLayoutPanelScanners.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelScanners.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelScanners.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelScanners.Controls.Add(this.labelScanner, 0, 0);
            this.tableLayoutPanelScanners.Controls.Add(this.tabControl, 0, 2);
            this.tableLayoutPanelScanners.Controls.Add(this.comboBoxScanner, 1, 0);
            this.tableLayoutPanelScanners.Controls.Add(this.buttonRefreshScanners, 2, 0);
            this.tableLayoutPanelScanners.Controls.Add(this.labelScannerName, 0, 1);
            this.tableLayoutPanelScanners.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanelScanners.Name = "tableLayoutPanelScanners";
            this.tableLayoutPanelScanners.RowCount = 3;
            this.tableLayoutPanelScanners.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelScanners.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelScanners.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelScanners.Size = new System.Drawing.Size(561, 512);
            this.tableLayoutPanelScanners.TabIndex = 0;
            // 
            // labelScanner
            // 
            this.labelScanner.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelScanner.AutoSize = true;
            this.labelScanner.Location = new System.Drawing.Point(3, 12);
            this.labelScanner.Name = "labelScanner";
            this.labelScanner.Size = new System.Drawing.Size(0, 13);
            this.labelScanner.TabIndex = 0;
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelScanners.SetColumnSpan(this.tabControl, 3);
            this.tabControl.ItemSize = new System.Drawing.Size(0, 40);
            this.tabControl.Location = new System.Drawing.Point(3, 66);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(555, 443);
            this.tabControl.TabIndex = 1;
            this.tabControl.Visible = false;
            // 
            // comboBoxScanner
            // 
            this.comboBoxScanner.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxScanner.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScanner.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxScanner.FormattingEnabled = true;
            this.comboBoxScanner.ItemHeight = 24;
            this.comboBoxScanner.Location = new System.Drawing.Point(9, 3);
            this.comboBoxScanner.Name = "comboBoxScanner";
            this.comboBoxScanner.Size = new System.Drawing.Size(511, 32);
            this.comboBoxScanner.TabIndex = 1;
            this.comboBoxScanner.Visible = false;
            this.comboBoxScanner.SelectedIndexChanged += new System.EventHandler(this.comboBoxScanner_SelectedIndexChanged);
            // 
            // labelScannerName
            // 
            this.labelScannerName.AutoSize = true;
            this.tableLayoutPanelScanners.SetColumnSpan(this.labelScannerName, 3);
            this.labelScannerName.Location = new System.Drawing.Point(3, 44);
            this.labelScannerName.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.labelScannerName.Name = "labelScannerName";
            this.labelScannerName.Size = new System.Drawing.Size(0, 13);
            this.labelScannerName.TabIndex = 3;
            this.labelScannerName.Visible = false;
            // 
            // toolStrip
            // 
            this.toolStrip.AutoSize = false;
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCancel,
            this.toolStripProgressBar,
            this.toolStripLabel,
            this.toolStripButtonLogs,
            this.toolStripButtonClose,
            this.toolStripButtonReleaseNote});
            this.toolStrip.Location = new System.Drawing.Point(0, 522);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(584, 40);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.AutoSize = false;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(100, 22);
            // 
            // toolStripLabel
            // 
            this.toolStripLabel.Name = "toolStripLabel";
            this.toolStripLabel.Size = new System.Drawing.Size(159, 37);
            this.toolStripLabel.Text = "Show status messages here...";
            // 
            // buttonRefreshScanners
            // 
            this.buttonRefreshScanners.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonRefreshScanners.Image = ((System.Drawing.Image)(resources.GetObject("buttonRefreshScanners.Image")));
            this.buttonRefreshScanners.Location = new System.Drawing.Point(526, 3);
            this.buttonRefreshScanners.Name = "buttonRefreshScanners";
            this.buttonRefreshScanners.Size = new System.Drawing.Size(32, 32);
            this.buttonRefreshScanners.TabIndex = 2;
            this.buttonRefreshScanners.UseVisualStyleBackColor = true;
            this.buttonRefreshScanners.Click += new System.EventHandler(this.buttonRefreshScanners_Click);
            // 
            // toolStripButtonCancel
            // 
            this.toolStripButtonCancel.BackColor = System.Drawing.SystemColors.Control;
            this.toolStripButtonCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonCancel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCancel.Image")));
            this.toolStripButtonCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCancel.Name = "toolStripButtonCancel";
            this.toolStripButtonCancel.Size = new System.Drawing.Size(47, 30);
            this.toolStripButtonCancel.Text = "Cancel";
            this.toolStripButtonCancel.Click += new System.EventHandler(this.toolStripButtonCancel_Click);
            // 
            // toolStripButtonLogs
            // 
            this.toolStripButtonLogs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonLogs.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLogs.Image")));
            this.toolStripButtonLogs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLogs.Name = "toolStripButtonLogs";
            this.toolStripButtonLogs.Size = new System.Drawing.Size(36, 37);
            this.toolStripButtonLogs.Text = "Logs";
            this.toolStripButtonLogs.Visible = false;
            this.toolStripButtonLogs.Click += new System.EventHandler(this.toolStripButtonLogs_Click);
            // 
            // toolStripButtonClose
            // 
            this.toolStripButtonClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonClose.AutoSize = false;
            this.toolStripButtonClose.BackColor = System.Drawing.SystemColors.ControlDark;
            this.toolStripButtonClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonClose.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonClose.Image")));
            this.toolStripButtonClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonClose.Margin = new System.Windows.Forms.Padding(12, 5, 12, 5);
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Size = new System.Drawing.Size(40, 30);
            this.toolStripButtonClose.Text = "Close";
            this.toolStripButtonClose.Click += new System.EventHandler(this.toolStripButtonClose_Click);
            // 
            // toolStripButtonReleaseNote
            // 
            this.toolStripButtonReleaseNote.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButtonReleaseNote.AutoSize = false;
            this.toolStripButtonReleaseNote.BackColor = System.Drawing.SystemColors.ControlDark;
            this.toolStripButtonReleaseNote.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButtonReleaseNote.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonReleaseNote.Image")));
            this.toolStripButtonReleaseNote.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReleaseNote.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.toolStripButtonReleaseNote.Name = "toolStripButtonReleaseNote";
            this.toolStripButtonReleaseNote.Size = new System.Drawing.Size(80, 30);
            this.toolStripButtonReleaseNote.Text = "Release Note";
            this.toolStripButtonReleaseNote.Click += new System.EventHandler(this.toolStripButtonReleaseNote_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 562);
            this.Controls.Add(this.tableLayoutPanelScanners);
            this.Controls.Add(this.toolStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "xxx";
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.tableLayoutPanelScanners.ResumeLayout(false);
            this.tableLayoutPanelScanners.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelScanners;
        private System.Windows.Forms.Label labelScanner;
        private System.Windows.Forms.ComboBox comboBoxScanner;
        private System.Windows.Forms.Button buttonRefreshScanners;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.ToolStripButton toolStripButtonCancel;
        private System.Windows.Forms.ToolStripLabel toolStripLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label labelScannerName;
        private System.Windows.Forms.ToolStripButton toolStripButtonLogs;
        private System.Windows.Forms.ToolStripButton toolStripButtonReleaseNote;
        private System.Windows.Forms.ToolStripButton toolStripButtonClose;
    }
}
