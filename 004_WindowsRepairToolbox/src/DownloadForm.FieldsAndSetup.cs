/*
 * Builds the toolbox's main window and the work that runs behind it. The constructor binds the
 * entry list and hooks up printing. Unless CountdownForm.IsCountdownActive is set, it also opens the
 * hardware monitor with CPU readings on and keeps one CPU temperature sensor in cpuSensor.
 * Printing goes from the toolbar button through the print dialog to the PrintDocument events,
 * which share printPageIndex to walk the rich text log one page at a time. Each Ensure method
 * creates one BackgroundWorker the first time it is called, attaches its work and completion
 * handlers, and starts it. Two helpers remove a folder tree or a single file if it exists, and a
 * wait loop keeps window messages flowing for about 100 ms while isBusy is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.Security.Principal;
using Ionic.Zip;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Xml;
using System.Threading;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.CompilerServices;
using AForge.Video.DirectShow;
using OpenHardwareMonitor.Hardware;
using System.Management;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Character offset into logBox where the next printed page starts. OnBeginPrint sets it to 0
    /// and OnPrintPage moves it forward, so it is only meaningful during a print job.
    /// </summary>
    private int printPageIndex;
    /// <summary>
    /// Hardware monitor opened in the constructor with CPU readings enabled. It stays null when
    /// CountdownForm.IsCountdownActive is set or when setup throws before the assignment.
    /// </summary>
    private Computer hardwareComputer;
    /// <summary>
    /// CPU temperature sensor chosen in the constructor. If several match, the last one found wins.
    /// It stays null when no CPU hardware exposes a temperature sensor, so readers must check for
    /// null.
    /// </summary>
    private ISensor cpuSensor;
    private static string requestCookie;
    private XmlTextReader configReader;
    private bool isFinished;
    private bool exitPromptShown;
    private bool downloadFinished;
    private bool isBusy;
    private bool isPaused;
    public static bool IsDebugMode;
    public static bool IsBusy;
    private long totalBytes;
    /// <summary>
    /// Each worker field below starts null and is filled by its matching Ensure method. A non-null
    /// value is what stops that method from creating or starting a second worker.
    /// </summary>
    private BackgroundWorker cpuWorker;
    private BackgroundWorker memoryWorker;
    private BackgroundWorker loadWorker;
    private BackgroundWorker temperatureWorker;
    private BackgroundWorker connectionWorker;
    private BackgroundWorker diskWorker;
    private bool cpuFailed;
    private bool memoryFailed;
    private bool loadFailed;
    private bool temperatureFailed;
    private bool diskFailed;
    private bool isUpgrading;
    private WebClient webClient;
    private string currentLine;
    private bool isCheckingUpdate;
    private static string downloadsFolder;
    private int ShutdownScheduleButtonRetries;
    private int MinimizeButtonRetries;
    private int ActionButtonRetries;
    private int ForumButtonRetries;
    private int closeButton4Retries;
    private int DonateButtonRetries;
    private int WikiButtonRetries;
    private int PortScanButtonRetries;
    private int cancelButton7Retries;
    private int startButton7Retries;
    private int dpiY;
    private int startButton8Retries;
    private int stopButtonRetries;
    private int LogOffButtonRetries;
    private int marginTop;
    private int marginRight;
    private int marginBottom;
    private int frameWidth;
    private int NotifyMuteButtonRetries;
    private int frameX;
    private int frameY;
    private int closeButton3Retries;
    private int cancelButton11Retries;
    private int cancelButton5Retries;
    private int CameraSnapshotButtonRetries;
    private int startButton2Retries;
    private int closeButtonRetries;
    private int NotifyCloseButtonRetries;
    private int startButton6Retries;
    private int LatencyTestButtonRetries;
    private int SleepButtonRetries;
    private int memoryUsedPercent;
    private int diskUsedPercent;
    private int networkKbps;
    private int LockButtonRetries;
    private int fanSpeedRpm;
    private int ListMoveDownButtonRetries;
    private int startButton9Retries;
    private int frequencyMhz;
    private int coreCount;
    private int installButtonRetries;
    private int cacheSize;
    private int startButton4Retries;
    private int startButton5Retries;
    private int NotifyConfigButtonRetries;
    private int processCount;
    private int handleCount;
    private int StartButtonRetries;
    private int cancelButton2Retries;
    private int ioReads;
    private int ioWrites;
    private int downloadButtonRetries;
    private int bytesReceived;
    private int packetErrors;
    private int pingMs;
    private int closeButton5Retries;
    private int closeButton2Retries;
    private int NotifyDismissButtonRetries;
    private int cancelButton10Retries;
    private int browseButtonRetries;
    private int lastNetValue;
    private int historyLength;
    private int historyIndex;
    private string searchTerm;
    private string selectedPath;
    private FilterInfoCollection videoDevices;
    private VideoCaptureDevice captureDevice;
    private Version currentVersion;
    private int cpuUsage;
    private int runningProcessCount;
    private int memoryLoad;
    private int loadPercent;
    private int cpuTemperature;
    private bool isAvailable;
    private string diskSummary;
    private int updatePackageRetries;
    private int brightness;
    private int contrast;
    private int attempts;
    private int healthCheckRetries;
    private int sharpness;
    private int gamma;
    private int downloadRetries;
    private int extractRetries;
    private int installerUpdateRetries;
    private bool runAllStopRequested;
    private IContainer components;
    private GroupBox SensorsGroupBox;
    private TabControl mainTabs;
    private TabPage SensorsTabPage;
    private TabPage CameraTabPage;
    private GroupBox ConnectionGroupBox;
    private GroupBox LoggingGroupBox;
    private Button StartButton;
    private GroupBox ReportGroupBox;
    private Button ExportButton;
    private GroupBox AlertGroupBox;
    private Button startButton4;
    private GroupBox ThresholdGroupBox;
    private Button startButton5;
    private Button ResetButton;
    private Button startButton6;
    private GroupBox OptionsGroupBox;
    private CheckBox EnableSoundCheckBox;
    private CheckBox PrimaryCheckBox;
    private CheckBox RunTaskCheckBox;
    private GroupBox StartupGroupBox;
    private CheckBox cleanupCheckBox;
    private CheckBox AutoUpdateCheckBox;
    private Button browseButton;
    private Button SaveButton;
    private Button cancelButton10;
    private ProgressBar progressBar;
    private GroupBox StatusGroupBox;
    private Button CloseButton2;
    private Label StatusLabel;
    private Label VersionLabel;
    private TabPage AboutTabPage;
    private TabPage HelpTabPage;
    private Label CpuLabel;
    private Label MemoryLabel;
    private Label DiskLabel;
    private Label NetworkLabel;
    private PerformanceCounter cpuCounter;
    private Gauge cpuGauge;
    private GroupBox CountersGroupBox;
    private Label CounterValueLabel;
    private Label CounterNameLabel;
    private Gauge loadGauge;
    private PerformanceCounter loadCounter;
    private Gauge diskSeries;
    private CheckBox EnableShortcuts;
    private CheckBox EnableStartMenu;
    private CheckBox EnableDesktopIcon;
    private CheckBox EnableTaskbarPin;
    private CheckBox EnableSystemFolder;
    private CheckBox EnableRegistryEntry;
    private CheckBox EnableUpdates;
    private CheckBox EnableTelemetry;
    private CheckBox EnableIndexing;
    private CheckBox EnableFirewallRule;
    private CheckBox EnableAutoStart;
    private CheckBox ShowProcessCheckBox;
    private Button ZoomInButton;
    private Button ZoomOutButton;
    private Button FitWidthButton;
    private Button FitPageButton;
    private Button PrevPageButton;
    private Button NextPageButton;
    private Button FirstPageButton;
    private Button LastPageButton;
    private Button PrintButton;
    private ComboBox PrinterComboBox;
    private Button PrintSetupButton;
    private Button PreviewButton;
    private PictureBox LogoPictureBox;
    private GroupBox PrintOptionsGroupBox;
    private GroupBox PreviewGroupBox;
    private Button RefreshButton;
    private Button ConnectButton;
    private Button DisconnectButton;
    private Label TemperatureLabel;
    private Label FanLabel;
    private Label VoltageLabel;
    private Label PowerLabel;
    private GroupBox statusGroup;
    private System.Windows.Forms.Timer SensorPollTimer;
    private System.Windows.Forms.Timer UiRefreshTimer;
    private System.Windows.Forms.Timer ClockTimer;
    private System.Windows.Forms.Timer AlertTimer;
    private Label percentLabel;
    private Label sizeLabel;
    private Label speedLabel;
    private ToolTip toolTip;
    private Label CpuTempLabel;
    private Label GpuTempLabel;
    private Label HddTempLabel;
    private Label MoboTempLabel;
    private Label CpuLoadLabel;
    private Label RamLoadLabel;
    private Label NetLoadLabel;
    private Button ExitButton;
    private System.Windows.Forms.Timer ShutdownTimer;
    private Button MinimizeButton;
    private Button closeButton4;
    private Button cancelButton11;
    private PictureBox GraphPictureBox;
    private TabPage GraphTabPage;
    private GroupBox GraphOptionsGroupBox;
    private Label GraphMinLabel;
    private Label GraphMaxLabel;
    private Label GraphAvgLabel;
    private GroupBox ColorGroupBox;
    private Button ColorPickButton;
    private Label ColorLabel;
    private CheckBox ShowGridCheckBox;
    private CheckBox ShowLegendCheckBox;
    private CheckBox SmoothLinesCheckBox;
    private CheckBox ShowPointsCheckBox;
    private Label XAxisLabel;
    private Label YAxisLabel;
    private Label TitleLabel;
    private PictureBox LegendPictureBox;
    private Label SeriesLabel;
    private Label UnitLabel;
    private GroupBox AlarmGroupBox;
    private Button AlarmSetButton;
    private Label statusLabel;
    private Label speedLabel2;
    private Label percentLabel2;
    private Button AlarmTestButton;
    private ProgressBar progressBar2;
    private Label statusLabel2;
    private Button AlarmClearButton;
    private CheckBox AlarmEnabledCheckBox;
    private Button AlarmAddButton;
    private Button AlarmRemoveButton;
    private Button AlarmUpButton;
    private Button AlarmDownButton;
    private Button AlarmSaveButton;
    private System.Windows.Forms.Timer AlarmCheckTimer;
    private GroupBox ServerGroupBox;
    private Label ServerHostLabel;
    private Label ServerPortLabel;
    private TextBox ServerHostTextBox;
    private TextBox ServerPortTextBox;
    private GroupBox ProxyGroupBox;
    private LinkLabel SupportLinkLabel;
    private LinkLabel DonateLinkLabel;
    private Button CheckUpdateButton;
    private CheckBox CheckUpdatesOnStartCheckBox;
    private CheckBox EnableReport;
    private Button DownloadUpdateButton;
    private CheckBox AutoInstallCheckBox;
    private Button InstallUpdateButton;
    private CheckBox EnableNotifications;
    private CheckBox EnableSync;
    private Button ProxyTestButton;
    private CheckBox EnableRestart;
    private Button ActionButton2;
    private Label ProxyHostLabel;
    private Label ProxyPortLabel;
    private Label ProxyUserLabel;
    private Gauge networkSeries;
    private GroupBox LogGroupBox;
    private Button LogClearButton;
    private Label LogCountLabel;
    private Label LogSizeLabel;
    private TabPage LogTabPage;
    private Button cancelButton12;
    private GroupBox LogViewGroupBox;
    private RichTextBox LogTextBox;
    private PictureBox LogIconPictureBox;
    private Label LogFilterLabel;
    private CheckBox EnableTips;
    private Button LogExportButton;
    private GroupBox AboutGroupBox;
    private LinkLabel WebsiteLinkLabel;
    private PictureBox AboutLogoPictureBox;
    private Button startButton7;
    private Button startButton8;
    private Button retryButton2;
    private Button stopButton;
    private Button startButton9;
    private Button ReportBugButton;
    private Button WikiButton;
    private Button ForumButton;
    private Button DonateButton;
    private Button actionButton;
    private Button ShareButton;
    private FolderBrowserDialog LogFolderDialog;
    private FolderBrowserDialog folderDialog;
    private Panel ThemePanel;
    private RadioButton LightThemeRadioButton;
    private RadioButton DarkThemeRadioButton;
    private Label ThemeLabel;
    private Panel LayoutPanel;
    private RadioButton GridLayoutRadioButton;
    private RadioButton ListLayoutRadioButton;
    private Panel SizePanel;
    private RadioButton FirstOptionRadio;
    private RadioButton LargeSizeRadioButton;
    private Label SizeLabel;
    private Label SizeUnitLabel;
    private GroupBox NotifyGroupBox;
    private CheckBox NotifyOnAlarmCheckBox;
    private Button NotifyTestButton;
    private CheckBox NotifyOnUpdateCheckBox;
    private Button NotifyConfigButton;
    private PictureBox NotifyIconPictureBox;
    private Label NotifyTitleLabel;
    private Label NotifyBodyLabel;
    private Button NotifyDismissButton;
    private CheckBox FourthCheckBox;
    private Button closeButton5;
    private Button NotifyMuteButton;
    private Button cancelButton13;
    private System.Windows.Forms.Timer NotifyTimer;
    private Button NotifyCloseButton;
    private PrintDialog PrintSettingsDialog;
    private PrintDocument PrintJob;
    private RichTextBoxPrintCtrl.RichTextBoxPrintCtrl logBox;
    private ToolStripSeparator FirstToolbarSeparator;
    private ToolStripButton PrintToolButton;
    private ToolStrip MainToolStrip;
    private ToolStripButton SaveToolButton;
    private ToolStripButton OpenToolButton;
    private ToolStripComboBox ZoomToolComboBox;
    private ToolStripSeparator SecondToolbarSeparator;
    private ToolStripButton CopyToolButton;
    private ToolStripButton PasteToolButton;
    private ToolStripButton CutToolButton;
    private ToolStripButton UndoToolButton;
    private ToolStripSeparator ThirdToolbarSeparator;
    private ToolStripButton BoldToolButton;
    private ToolStripButton ItalicToolButton;
    private ToolStripButton UnderlineToolButton;
    private ToolStripButton ColorToolButton;
    private ToolStripSeparator FourthToolbarSeparator;
    private ToolStripButton AlignLeftToolButton;
    private ToolStripButton AlignCenterToolButton;
    private ToolStripButton AlignRightToolButton;
    private ToolStripSeparator FifthToolbarSeparator;
    private ToolStripButton BulletToolButton;
    private ToolStripButton NumberToolButton;
    private ToolStripSeparator SixthToolbarSeparator;
    private ToolStripButton FindToolButton;
    private ToolStripButton startButton;
    private ToolStripButton cancelButton;
    private ToolStripButton HelpToolButton;
    private ToolStripSeparator SeventhToolbarSeparator;
    private Button ActionButton;
    private TabPage ListTabPage;
    private ListBox EntryListBox;
    private Button ListAddButton;
    private GroupBox ListOptionsGroupBox;
    private CheckBox ListSortCheckBox;
    private Button cancelButton2;
    private Label messageLabel;
    private Button ListMoveUpButton;
    private Button ListMoveDownButton;
    private Button ListSortButton;
    private Button ListFilterButton;
    private GroupBox FilterGroupBox;
    private Label FilterLabel;
    private Button FilterApplyButton;
    private TextBox FilterTextBox;
    private PictureBox FilterIconPictureBox;
    private Button FilterClearButton;
    private OpenFileDialog openFileDialog;
    private TableLayoutPanel MainLayoutPanel;
    private TableLayoutPanel HeaderLayoutPanel;
    private TableLayoutPanel FooterLayoutPanel;
    private TableLayoutPanel SensorLayoutPanel;
    private TableLayoutPanel CameraLayoutPanel;
    private TableLayoutPanel LogLayoutPanel;
    private PictureBox CameraPictureBox;
    private Label CameraStatusLabel;
    private Button cancelButton3;
    private CheckBox CameraMirrorCheckBox;
    private CheckBox CameraFlipCheckBox;
    private Button CameraSnapshotButton;
    private TableLayoutPanel CameraControlLayoutPanel;
    private TableLayoutPanel SnapshotLayoutPanel;
    private PerformanceCounter diskCounter;
    private Label DiskStatusLabel;
    private Button startButton2;
    private Button cancelButton4;
    private Label DiskReadLabel;
    private Label DiskWriteLabel;
    private Label DiskQueueLabel;
    private CheckBox DiskEnabledCheckBox;
    private Label DiskTotalLabel;
    private Label DiskFreeLabel;
    private Label DiskUsageLabel;
    private ToolStripButton ExportToolButton;
    private Label infoLabel;
    private GroupBox NetworkGroupBox;
    private LinkLabel NetworkHelpLinkLabel;
    private LinkLabel NetworkSetupLinkLabel;
    private Button NetworkPingButton;
    private LinkLabel NetworkLogLinkLabel;
    private Button downloadButton;
    private Button cancelButton5;
    private Button cancelButton6;
    private Button closeButton;
    private Button WifiScanButton;
    private Button AdapterRestartButton;
    private Button PortScanButton;
    private Button BandwidthTestButton;
    private Button SpeedTestButton;
    private Button LatencyTestButton;
    private Button ConnectionListButton;
    private Button ConnectionCloseButton;
    private GroupBox ShutdownGroupBox;
    private Button closeButton2;
    private Button closeButton3;
    private TextBox searchBox;
    private LinkLabel ShutdownHelpLinkLabel;
    private Label ShutdownTimeLabel;
    private Button ShutdownScheduleButton;
    private Button cancelButton7;
    private Button CloseButton;
    private Button SleepButton;
    private Button LockButton;
    private Button LogOffButton;
    private Button startButton3;
    private Button RebootButton;
    private Button retryButton;
    private LinkLabel ShutdownLogLinkLabel;
    private Button cancelButton8;
    private Button ShutdownSnoozeButton;
    private Button ShutdownConfirmButton;
    private Button ShutdownSkipButton;
    private Button ShutdownHistoryButton;
    private Button ShutdownClearButton;
    private Button ShutdownDelayButton;
    private Button cancelButton9;
    private Button installButton;
    private Button ShutdownApplyButton;
    private Button ShutdownResetButton;
    private GroupBox AutoStartGroupBox;
    private Label AutoStartLabel;
    private Label AutoStartPathLabel;
    private CheckBox AutoStartEnabledCheckBox;
    private Label AutoStartStatusLabel;
    private CheckBox AutoStartHiddenCheckBox;
    private CheckBox AutoStartDelayCheckBox;
    private System.Windows.Forms.Timer AutoStartTimer;
    private ContextMenuStrip TrayMenu;
    private ToolStripMenuItem ShowWindowMenuItem;
    private ToolStripMenuItem ExitMenuItem;
    private Button TrayButton;

    /// <summary>
    /// Bound to EntryListBox as its data source in the constructor, so the list box shows what this
    /// list holds.
    /// </summary>
    private List<string> entryList = new List<string>();
    private string downloadUrl = "";
    private bool stopRequested = true;
    private bool updateNotDeclined = true;
    private Stopwatch downloadTimer = CreateStopwatch();
    private string headerLine = "";
    private string separatorText = "";
    private string footerText = "";
    private string fileName = "";
    private string lastToken = "";
    private string lastWord = "";
    private bool isBusy3 = true;
    private string buildTag = "";
    private string downloadUrl2 = "";
    private string fileName2 = "";
    private string archiveName = "";
    private string processName = "";
    private string configSection = "";
    private string lastSensorName = "";
    private string cameraName = "";
    private Dictionary<string, string> filePaths = new Dictionary<string, string>();
    private string displayName = "";
    private string logText = "";
    private string deviceId = "";
    private string hostNameText = "";
    private string domainText = "";
    private string importPath = "";
    private string routingText = "";
    private string languageCode = "";
    private string ipRoutingText = "";
    /// <summary>
    /// Built once per instance from empty parts and GetNewLine results, so it contains only line
    /// breaks.
    /// </summary>
    private string reportHeader = JoinStrings(new string[] { "", GetNewLine(), GetNewLine(), "", GetNewLine(), "" });

    /// <summary>
    /// Imports the Windows multimedia command-string function, which sends a text command to an MCI
    /// device and returns an error code, zero on success.
    /// </summary>
    [DllImport("winmm.dll", EntryPoint = "mciSendString")]
    private static extern int MciSendString(string command, string returnValue, int returnLength, int callback);

    public DownloadForm()
    {
        // Must run first so the designer-created controls used below, such as PrintJob,
        // EntryListBox and the group boxes, exist before they are touched.
        InitializeComponent();

        // When CountdownForm.IsCountdownActive is set, the captions of the counters and print options
        // group boxes are blanked. Any failure doing this is swallowed so the window still opens.
        if (CountdownForm.IsCountdownActive)
        {
            try
            {
                SetControlText(CountersGroupBox, "");
                SetControlText(PrintOptionsGroupBox, "");
            }
            catch (Exception)
            {
            }
        }

        // Binding the list here ties EntryListBox to entryList for the form's whole lifetime.
        SetDataSource(EntryListBox, entryList);
        // BeginPrint fires before the first page of each job, so its handler resets the page
        // offset before OnPrintPage runs.
        AddBeginPrintHandler(PrintJob, new PrintEventHandler(OnBeginPrint));
        AddPrintPageHandler(PrintJob, new PrintPageEventHandler(OnPrintPage));
        // The toolbar print button is the entry point for printing; the handler shows the print
        // dialog before anything is sent to the printer.
        AddClickHandler(PrintToolButton, new EventHandler(OnPrintToolClick));

        // Hardware setup runs only when CountdownForm.IsCountdownActive is not set. Otherwise
        // hardwareComputer and cpuSensor stay null.
        if (!CountdownForm.IsCountdownActive)
        {
            try
            {
                // The computer object is created, opened and then given CPU readings. The search
                // below depends on the hardware list this produces.
                hardwareComputer = CreateHardwareComputer();
                OpenComputer(hardwareComputer);
                SetCpuEnabled(hardwareComputer, true);
                // Scans every hardware item, and for CPU items every sensor. Each temperature
                // sensor overwrites the previous one, so with two CPU temperature sensors the
                // second one is kept.
                foreach (IHardware hardware in GetHardwareItems(hardwareComputer))
                {
                    if (GetHardwareType(hardware) == HardwareType.CPU)
                    {
                        foreach (ISensor sensor in GetSensors(hardware))
                        {
                            if (GetSensorType(sensor) == SensorType.Temperature)
                            {
                                cpuSensor = sensor;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening or scanning is shown as an error box with the
                // exception message. The form is still created, and cpuSensor keeps whatever was
                // set before the failure.
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }

    /// <summary>
    /// Prints only when the user confirms the print dialog with OK. Cancelling leaves PrintJob
    /// untouched.
    /// </summary>
    private void OnPrintToolClick(object sender, EventArgs e)
    {
        if (ShowCommonDialog(PrintSettingsDialog) == DialogResult.OK)
        {
            // Starting the job raises BeginPrint once and then PrintPage repeatedly until a page
            // reports no more pages.
            PrintDocumentNow(PrintJob);
        }
    }

    /// <summary>
    /// Resets the offset so every print job, including a second print of the same log, starts from
    /// the first character instead of where the last job stopped.
    /// </summary>
    private void OnBeginPrint(object sender, PrintEventArgs e)
    {
        printPageIndex = 0;
    }

    /// <summary>
    /// Prints one page of logBox and decides whether another page follows, using printPageIndex as
    /// the position carried between calls.
    /// </summary>
    private void OnPrintPage(object sender, PrintPageEventArgs e)
    {
        // PrintRichTextPage gets the start offset and the total length and returns the offset just
        // past the last character that fit. For example, with 5000 characters a first page might
        // return 2100, the next 4300 and the last 5000.
        printPageIndex = PrintRichTextPage(logBox, printPageIndex, GetTextLength(logBox), e);
        // More pages are requested while text remains. In the example above, 2100 and 4300 are
        // below 5000 so printing continues, and 5000 ends the job. An empty log has length 0, so
        // the first page already ends it.
        if (printPageIndex < GetTextLength(logBox))
        {
            SetHasMorePages(e, true);
        }
        else
        {
            SetHasMorePages(e, false);
        }
    }

    /// <summary>
    /// Blocks the caller for about 100 ms, but only while isBusy is true. When isBusy is false it
    /// returns at once.
    /// </summary>
    private void PauseDuringRunAll()
    {
        if (isBusy)
        {
            // The time is taken from DateTime.Now, so moving the system clock during the wait
            // changes its length.
            DateTime start = DateTime.Now;
            // Between checks of the elapsed time it processes pending window messages and sleeps 1
            // ms. The window keeps repainting and handling input, which means other event handlers
            // can run before this method returns.
            while (true)
            {
                if (DateTime.Now.Subtract(start).TotalMilliseconds >= 100d)
                {
                    break;
                }
                ProcessEvents();
                SleepThread(1);
            }
        }
    }

    /// <summary>
    /// Removes the folder at path, including everything inside it, if it exists. A missing folder
    /// is silently skipped.
    /// </summary>
    private void DeleteDirectoryIfExists(string path)
    {
        if (DirectoryExists(path))
        {
            // The true argument makes the delete recursive; without it a folder that is not empty
            // could not be removed.
            DeleteDirectory(path, true);
        }
    }

    /// <summary>
    /// Removes the single file at path if it exists; a missing file is silently skipped.
    /// </summary>
    private void DeleteFileIfExists(string path)
    {
        if (FileExists(path))
        {
            DeleteFile(path);
        }
    }

    /// <summary>
    /// Creates cpuWorker the first time only, with ReadCpuCounter as its work and OnCpuCompleted as
    /// its completion callback. While the field holds a worker, later calls do nothing, even after
    /// that worker has finished.
    /// </summary>
    private void EnsureCpuWorker()
    {
        if (cpuWorker == null)
        {
            // Both handlers are attached before the worker starts, so the work and completion
            // callbacks are in place when it begins running.
            cpuWorker = CreateBackgroundWorker();
            AddDoWorkHandler(cpuWorker, new DoWorkEventHandler(ReadCpuCounter));
            AddRunWorkerCompletedHandler(cpuWorker, new RunWorkerCompletedEventHandler(OnCpuCompleted));
            RunWorkerAsync(cpuWorker);
        }
    }

    /// <summary>
    /// Same pattern for memoryWorker: the first call creates it, runs ReadMemory and reports through
    /// OnMemoryCompleted, and later calls do nothing while the field is set.
    /// </summary>
    private void EnsureMemoryWorker()
    {
        if (memoryWorker == null)
        {
            memoryWorker = CreateBackgroundWorker();
            AddDoWorkHandler(memoryWorker, new DoWorkEventHandler(ReadMemory));
            AddRunWorkerCompletedHandler(memoryWorker, new RunWorkerCompletedEventHandler(OnMemoryCompleted));
            RunWorkerAsync(memoryWorker);
        }
    }

    /// <summary>
    /// Same pattern for loadWorker, which runs ReadLoad and finishes in OnLoadCompleted.
    /// </summary>
    private void EnsureLoadWorker()
    {
        if (loadWorker == null)
        {
            loadWorker = CreateBackgroundWorker();
            AddDoWorkHandler(loadWorker, new DoWorkEventHandler(ReadLoad));
            AddRunWorkerCompletedHandler(loadWorker, new RunWorkerCompletedEventHandler(OnLoadCompleted));
            RunWorkerAsync(loadWorker);
        }
    }

    /// <summary>
    /// Creates and starts diskWorker, which runs ReadDiskSpace and finishes in OnDiskCompleted. It
    /// is guarded by diskWorker being null, not by any network state.
    /// </summary>
    private void EnsureDiskWorker()
    {
        if (diskWorker == null)
        {
            diskWorker = CreateBackgroundWorker();
            AddDoWorkHandler(diskWorker, new DoWorkEventHandler(ReadDiskSpace));
            AddRunWorkerCompletedHandler(diskWorker, new RunWorkerCompletedEventHandler(OnDiskCompleted));
            RunWorkerAsync(diskWorker);
        }
    }

    /// <summary>
    /// Creates and starts temperatureWorker, which runs ReadSensor and finishes in OnSensorCompleted.
    /// The null check on temperatureWorker keeps it to one start.
    /// </summary>
    private void EnsureTemperatureWorker()
    {
        if (temperatureWorker == null)
        {
            temperatureWorker = CreateBackgroundWorker();
            AddDoWorkHandler(temperatureWorker, new DoWorkEventHandler(ReadSensor));
            AddRunWorkerCompletedHandler(temperatureWorker, new RunWorkerCompletedEventHandler(OnSensorCompleted));
            RunWorkerAsync(temperatureWorker);
        }
    }

    /// <summary>
    /// Creates and starts connectionWorker, which runs ProbeAgent and reports through
    /// OnDownloadCompleted. Like the others, it starts only while the field is still null.
    /// </summary>
    private void EnsureConnectionWorker()
    {
        if (connectionWorker == null)
        {
            connectionWorker = CreateBackgroundWorker();
            AddDoWorkHandler(connectionWorker, new DoWorkEventHandler(ProbeAgent));
            AddRunWorkerCompletedHandler(connectionWorker, new RunWorkerCompletedEventHandler(OnDownloadCompleted));
            RunWorkerAsync(connectionWorker);
        }
    }
}
