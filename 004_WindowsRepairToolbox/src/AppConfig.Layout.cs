/*
 * The toolbox window's constructor and layout. No designer file of this window survives: the
 * controls that its code uses and that no file declares are declared here, every control that the
 * code uses is created and named in InitializeComponent and placed plainly: the buttons beside the
 * tabs of mainTabs (the batch run clicks them whichever tab it shows, and a button clicks only
 * while it can be seen), the panels that UpdatePageLayout moves on the first tab, the download's
 * progress on the second, the notes editor on the third, the system readings and settings on the
 * fourth,
 * and every handler of the window is wired there to the event its signature and name imply, the
 * load handler (OnFormLoad) to Load.
 *
 * Each tool button gets the click handler that disables and re-enables it. The handlers that
 * name no button of their own (the helper launches of AppConfig.PscpCompletionAndLinks, AppConfig.ActionButton42Download's OnValidateClick, AppConfig.UpdateCheckAndBranding's
 * update check and logo picker, AppConfig.SettingsActions' settings actions and Win10Scripts' CheckPrerequisites) are
 * wired, in file order, to the buttons that only the enable groups of AppConfig.ButtonGroups.cs name
 * (ActionButton05 on). actionButton is the button of two tools: it gets AppConfig.ActionButtonDownload's
 * OnActionButtonClick, whose tool the batch reaches (AppConfig.ActionButton38UnzipCompletions clicks actionButton);
 * AppConfig.ActionButtonPageLinkDownload's OnStartButtonClick2 stays unwired, one handler a button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    private IContainer components;

    // -- Tool buttons that no file declares
    private Button ActionButton052;
    private Button ActionButton112;
    private Button ActionButton162;
    private Button ActionButton252;
    private Button ActionButton37;
    private Button ActionButton38;
    private Button ActionButton42;
    private Button ActionButton47;
    private Button actionButton;
    private Button cancelButton2;
    private Button cancelButton3;
    private Button cancelButton7;
    private Button cancelButton8;
    private Button cancelButton11;
    private Button cancelButton12;
    private Button cancelButton15;
    private Button closeButton6;
    private Button downloadButton;
    private Button installButton;
    private Button startButton2;
    private Button startButton5;

    // -- Buttons and options that the reset enables
    private Button NextButton;
    private Button ExitButton;
    private Button RemoveButton;
    private Button AddButton;
    private Button DeleteButton;
    private Button FirstOptionButton;
    /// <summary>The cleaners' button (AppConfig.DiagnosticsAndCleanup); it hides the Form's own HelpButton flag.</summary>
    private new Button HelpButton;
    private RadioButton OptionOldest;
    private RadioButton OptionNewest;
    private RadioButton OptionDefault;
    private RadioButton OptionCustom;
    private RadioButton OptionLast;
    private RadioButton OptionNone;
    private RadioButton OptionAll;
    private CheckBox Compress;
    private CheckBox KeepOpen;
    private CheckBox AutoStart;
    private CheckBox ConfirmCheckBox;
    private CheckBox ShowHidden;
    private CheckBox ShowTips;
    private CheckBox Overwrite;
    private CheckBox Silent;
    private CheckBox Verbose;

    // -- Settings and system information
    private CheckBox autoStartCheck;
    private CheckBox backupCheck;
    private CheckBox extraOptionCheck;
    private TextBox statusBox;
    private TextBox pathBox;
    private TextBox inputBox;
    private PictureBox logoBox;
    private PictureBox statusIcon;
    private PictureBox activationIcon;
    private Label titleLabel;
    private Label activationLabel;
    private Label versionLabel;
    private Label versionLabel2;
    private Label copyrightLabel;
    private Label infoLabel;
    private Label statusLabel;
    private Label statusLabel2;
    private Label statusLabel4;
    private Label processorLabel;
    private Label ramSizeLabel;
    private Label installDateLabel;
    private Label bootTimeLabel;
    private Label titleCaptionLabel;
    private Label ramCaptionLabel;
    private Label installDateCaption;
    private Label processCaption;
    private Label bootTimeCaption;
    private Label noticeLabel;
    private ComboBox deviceComboBox;
    private OpenFileDialog imageFileDialog;
    private PerformanceCounter uptimeCounter;
    private Timer progressTimer;

    // -- Tabs and the panels that UpdatePageLayout moves onto the selected tab
    private TabPage downloadTab;
    private TabPage logTab;
    private TabPage resultsPage;
    private Label stepLabel;
    private Panel mainPanel;
    private Panel welcomePanel;
    private Panel checkPanel;
    private Panel installPanel;
    private Panel finishPanel;
    private Panel errorPanel;
    private Panel progressPanel;
    private Panel summaryPanel;
    private GroupBox optionsGroup;

    // -- The notes editor
    private RichTextBox richTextBox;
    private ToolStripComboBox fontSizeBox;
    private ToolStripButton alignLeftButton;
    private ToolStripButton alignCenterButton;
    private ToolStripButton alignRightButton;
    private ToolStripButton wordWrapButton;

    // -- Controls that no code names but that its handlers need: the three links, the notes
    // editor's toolbar (the style, alignment and margin handlers tell their buttons by name), and
    // the flow panels that lay out the pages
    private LinkLabel linkLabel;
    private LinkLabel homepageLink;
    private LinkLabel supportLink;
    private ToolStrip editorStrip;
    private ToolStripButton openFileButton;
    private ToolStripButton saveFileButton;
    private ToolStripButton fontButton;
    private ToolStripButton colorButton;
    private ToolStripButton BoldButton;
    private ToolStripButton ItalicButton;
    private ToolStripButton UnderlineButton;
    private ToolStripButton zoomoutButton;
    private ToolStripButton zoominButton;
    private ToolStripButton positionButton;
    private ToolStripButton pasteImageButton;
    private ToolStripButton dateButton;
    private FlowLayoutPanel toolsFlow;
    private FlowLayoutPanel downloadFlow;
    private FlowLayoutPanel progressFlow;
    private FlowLayoutPanel statusFlow;
    private FlowLayoutPanel optionsFlow;
    private FlowLayoutPanel resultsFlow;

    /// <summary>The hardware monitor whose processor temperature sensor the temperature monitor reads.</summary>
    private OpenHardwareMonitor.Hardware.Computer hardwareComputer;

    public AppConfig()
    {
        InitializeComponent();
        // The hardware setup of the main window's constructor (DownloadForm.FieldsAndSetup): unless the lite
        // start was chosen, the hardware monitor is opened with CPU readings on and its last CPU
        // temperature sensor kept for the temperature monitor (AppConfig.SystemMonitor).
        if (!CountdownForm.IsCountdownActive)
        {
            try
            {
                hardwareComputer = CreateHardwareComputer();
                OpenComputer(hardwareComputer);
                SetCpuEnabled(hardwareComputer, true);
                foreach (OpenHardwareMonitor.Hardware.IHardware hardware in GetHardwareItems(hardwareComputer))
                {
                    if (GetHardwareType(hardware) == OpenHardwareMonitor.Hardware.HardwareType.CPU)
                    {
                        foreach (OpenHardwareMonitor.Hardware.ISensor sensor in GetSensors(hardware))
                        {
                            if (GetSensorType(sensor) == OpenHardwareMonitor.Hardware.SensorType.Temperature)
                            {
                                CpuTemperatureSensor = sensor;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.mainTabs = new TabControl();
        this.downloadTab = new TabPage();
        this.progressTab = new TabPage();
        this.logTab = new TabPage();
        this.resultsPage = new TabPage();
        this.ActionButton01 = new Button();
        this.startButton3 = new Button();
        this.startButton4 = new Button();
        this.ActionButton04 = new Button();
        this.ActionButton05 = new Button();
        this.ActionButton06 = new Button();
        this.ActionButton07 = new Button();
        this.ActionButton08 = new Button();
        this.ActionButton09 = new Button();
        this.runButton = new Button();
        this.ActionButton11 = new Button();
        this.ActionButton12 = new Button();
        this.ActionButton13 = new Button();
        this.ActionButton14 = new Button();
        this.ActionButton15 = new Button();
        this.ActionButton16 = new Button();
        this.ActionButton17 = new Button();
        this.ActionButton18 = new Button();
        this.ActionButton19 = new Button();
        this.ActionButton20 = new Button();
        this.ActionButton21 = new Button();
        this.ActionButton22 = new Button();
        this.ActionButton23 = new Button();
        this.ActionButton082 = new Button();
        this.ActionButton25 = new Button();
        this.ActionButton26 = new Button();
        this.ActionButton272 = new Button();
        this.ActionButton28 = new Button();
        this.ActionButton292 = new Button();
        this.startButton6 = new Button();
        this.closeButton5 = new Button();
        this.ActionButton32 = new Button();
        this.ActionButton33 = new Button();
        this.ActionButton34 = new Button();
        this.ActionButton35 = new Button();
        this.ActionButton36 = new Button();
        this.downloadButton2 = new Button();
        this.ActionButton382 = new Button();
        this.ActionButton39 = new Button();
        this.startButton10 = new Button();
        this.ActionButton41 = new Button();
        this.ActionButton422 = new Button();
        this.ActionButton43 = new Button();
        this.cancelButton4 = new Button();
        this.startButton = new Button();
        this.cancelButton6 = new Button();
        this.closeButton3 = new Button();
        this.cancelButton10 = new Button();
        this.ActionButton49 = new Button();
        this.retryButton3 = new Button();
        this.cancelButton9 = new Button();
        this.cancelButton = new Button();
        this.retryButton2 = new Button();
        this.closeButton4 = new Button();
        this.startButton11 = new Button();
        this.cancelButton14 = new Button();
        this.ActionButton142 = new Button();
        this.ActionButton202 = new Button();
        this.closeButton2 = new Button();
        this.startButton8 = new Button();
        this.startButton9 = new Button();
        this.openButton = new Button();
        this.closeButton = new Button();
        this.retryButton = new Button();
        this.ActionButton062 = new Button();
        this.cancelButton13 = new Button();
        this.closeButton7 = new Button();
        this.ActionButton052 = new Button();
        this.ActionButton112 = new Button();
        this.ActionButton162 = new Button();
        this.ActionButton252 = new Button();
        this.ActionButton37 = new Button();
        this.ActionButton38 = new Button();
        this.ActionButton42 = new Button();
        this.ActionButton47 = new Button();
        this.actionButton = new Button();
        this.cancelButton2 = new Button();
        this.cancelButton3 = new Button();
        this.cancelButton7 = new Button();
        this.cancelButton8 = new Button();
        this.cancelButton11 = new Button();
        this.cancelButton12 = new Button();
        this.cancelButton15 = new Button();
        this.closeButton6 = new Button();
        this.downloadButton = new Button();
        this.installButton = new Button();
        this.startButton2 = new Button();
        this.startButton5 = new Button();
        this.NextButton = new Button();
        this.ExitButton = new Button();
        this.RemoveButton = new Button();
        this.AddButton = new Button();
        this.DeleteButton = new Button();
        this.FirstOptionButton = new Button();
        this.HelpButton = new Button();
        this.startButton7 = new Button();
        this.cancelButton5 = new Button();
        this.ActionButton45 = new Button();
        this.linkLabel = new LinkLabel();
        this.stepLabel = new Label();
        this.mainPanel = new Panel();
        this.welcomePanel = new Panel();
        this.checkPanel = new Panel();
        this.installPanel = new Panel();
        this.finishPanel = new Panel();
        this.errorPanel = new Panel();
        this.progressPanel = new Panel();
        this.versionLabel = new Label();
        this.summaryPanel = new Panel();
        this.statusGroup = new GroupBox();
        this.optionsGroup = new GroupBox();
        this.progressBar = new ProgressBar();
        this.bytesLabel = new Label();
        this.speedLabel = new Label();
        this.percentLabel = new Label();
        this.progressBar2 = new ProgressBar();
        this.bytesLabel2 = new Label();
        this.speedLabel2 = new Label();
        this.percentLabel2 = new Label();
        this.messageLabel = new Label();
        this.statusLabel5 = new Label();
        this.Compress = new CheckBox();
        this.KeepOpen = new CheckBox();
        this.AutoStart = new CheckBox();
        this.ConfirmCheckBox = new CheckBox();
        this.ShowHidden = new CheckBox();
        this.ShowTips = new CheckBox();
        this.Overwrite = new CheckBox();
        this.Silent = new CheckBox();
        this.Verbose = new CheckBox();
        this.OptionOldest = new RadioButton();
        this.OptionNewest = new RadioButton();
        this.OptionDefault = new RadioButton();
        this.OptionCustom = new RadioButton();
        this.OptionLast = new RadioButton();
        this.OptionNone = new RadioButton();
        this.OptionAll = new RadioButton();
        this.editorStrip = new ToolStrip();
        this.richTextBox = new RichTextBox();
        this.openFileButton = new ToolStripButton();
        this.saveFileButton = new ToolStripButton();
        this.fontSizeBox = new ToolStripComboBox();
        this.fontButton = new ToolStripButton();
        this.colorButton = new ToolStripButton();
        this.BoldButton = new ToolStripButton();
        this.ItalicButton = new ToolStripButton();
        this.UnderlineButton = new ToolStripButton();
        this.alignLeftButton = new ToolStripButton();
        this.alignCenterButton = new ToolStripButton();
        this.alignRightButton = new ToolStripButton();
        this.zoomoutButton = new ToolStripButton();
        this.zoominButton = new ToolStripButton();
        this.positionButton = new ToolStripButton();
        this.wordWrapButton = new ToolStripButton();
        this.pasteImageButton = new ToolStripButton();
        this.dateButton = new ToolStripButton();
        this.ToolBarButton01 = new ToolStripButton();
        this.ToolBarButton02 = new ToolStripButton();
        this.ToolBarButton03 = new ToolStripButton();
        this.launchButton = new ToolStripButton();
        this.titleLabel = new Label();
        this.statusIcon = new PictureBox();
        this.logoBox = new PictureBox();
        this.activationIcon = new PictureBox();
        this.activationLabel = new Label();
        this.versionLabel2 = new Label();
        this.copyrightLabel = new Label();
        this.infoLabel = new Label();
        this.statusLabel = new Label();
        this.statusLabel2 = new Label();
        this.statusLabel4 = new Label();
        this.noticeLabel = new Label();
        this.processorLabel = new Label();
        this.ramCaptionLabel = new Label();
        this.ramSizeLabel = new Label();
        this.installDateCaption = new Label();
        this.installDateLabel = new Label();
        this.bootTimeCaption = new Label();
        this.bootTimeLabel = new Label();
        this.processCaption = new Label();
        this.processLabel = new Label();
        this.titleCaptionLabel = new Label();
        this.cpuCheck = new CheckBox();
        this.CounterSensor = new Gauge();
        this.cpuLabel = new Label();
        this.memoryCheck = new CheckBox();
        this.memoryGauge = new Gauge();
        this.memoryLabel = new Label();
        this.secondaryCheck = new CheckBox();
        this.secondaryGauge = new Gauge();
        this.secondaryLabel = new Label();
        this.diskCheck = new CheckBox();
        this.diskLabel = new Label();
        this.temperatureCheck = new CheckBox();
        this.temperatureGauge = new Gauge();
        this.temperatureLabel = new Label();
        this.temperatureValueLabel = new Label();
        this.temperatureNoteLabel = new Label();
        this.sensorLabel = new Label();
        this.temperatureIcon = new PictureBox();
        this.unitCheck = new CheckBox();
        this.autoStartCheck = new CheckBox();
        this.backupCheck = new CheckBox();
        this.extraOptionCheck = new CheckBox();
        this.statusBox = new TextBox();
        this.pathBox = new TextBox();
        this.inputBox = new TextBox();
        this.deviceComboBox = new ComboBox();
        this.homepageLink = new LinkLabel();
        this.supportLink = new LinkLabel();
        this.toolsFlow = new FlowLayoutPanel();
        this.downloadFlow = new FlowLayoutPanel();
        this.progressFlow = new FlowLayoutPanel();
        this.statusFlow = new FlowLayoutPanel();
        this.optionsFlow = new FlowLayoutPanel();
        this.resultsFlow = new FlowLayoutPanel();
        this.cpuCounter = new System.Diagnostics.PerformanceCounter();
        this.secondaryCounter = new System.Diagnostics.PerformanceCounter();
        this.cpuTimer = new System.Windows.Forms.Timer(this.components);
        this.memoryTimer = new System.Windows.Forms.Timer(this.components);
        this.secondaryTimer = new System.Windows.Forms.Timer(this.components);
        this.temperatureTimer = new System.Windows.Forms.Timer(this.components);
        this.toolTip = new ToolTip(this.components);
        this.DelayTimer = new System.Windows.Forms.Timer(this.components);
        this.imageFileDialog = new OpenFileDialog();
        this.uptimeCounter = new System.Diagnostics.PerformanceCounter();
        this.progressTimer = new System.Windows.Forms.Timer(this.components);
        ((System.ComponentModel.ISupportInitialize)(this.cpuCounter)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.secondaryCounter)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.uptimeCounter)).BeginInit();
        this.mainTabs.SuspendLayout();
        this.downloadTab.SuspendLayout();
        this.progressTab.SuspendLayout();
        this.logTab.SuspendLayout();
        this.resultsPage.SuspendLayout();
        this.statusGroup.SuspendLayout();
        this.optionsGroup.SuspendLayout();
        this.editorStrip.SuspendLayout();
        this.toolsFlow.SuspendLayout();
        this.downloadFlow.SuspendLayout();
        this.progressFlow.SuspendLayout();
        this.statusFlow.SuspendLayout();
        this.optionsFlow.SuspendLayout();
        this.resultsFlow.SuspendLayout();
        this.SuspendLayout();
        // 
        // mainTabs
        // 
        this.mainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
        this.mainTabs.SelectedIndex = 0;
        this.mainTabs.Size = new System.Drawing.Size(624, 661);
        this.mainTabs.TabIndex = 0;
        this.mainTabs.Name = "mainTabs";
        this.mainTabs.Controls.Add(this.downloadTab);
        this.mainTabs.Controls.Add(this.progressTab);
        this.mainTabs.Controls.Add(this.logTab);
        this.mainTabs.Controls.Add(this.resultsPage);
        this.mainTabs.SelectedIndexChanged += new System.EventHandler(this.UpdatePageLayout);
        // 
        // downloadTab
        // 
        this.downloadTab.Text = "downloadTab";
        this.downloadTab.UseVisualStyleBackColor = true;
        this.downloadTab.TabIndex = 0;
        this.downloadTab.Name = "downloadTab";
        this.downloadTab.Controls.Add(this.downloadFlow);
        // 
        // progressTab
        // 
        this.progressTab.Text = "progressTab";
        this.progressTab.UseVisualStyleBackColor = true;
        this.progressTab.TabIndex = 1;
        this.progressTab.Name = "progressTab";
        this.progressTab.Controls.Add(this.progressFlow);
        // 
        // logTab
        // 
        this.logTab.Text = "logTab";
        this.logTab.UseVisualStyleBackColor = true;
        this.logTab.TabIndex = 2;
        this.logTab.Name = "logTab";
        this.logTab.Controls.Add(this.richTextBox);
        this.logTab.Controls.Add(this.editorStrip);
        // 
        // resultsPage
        // 
        this.resultsPage.Text = "resultsPage";
        this.resultsPage.UseVisualStyleBackColor = true;
        this.resultsPage.TabIndex = 3;
        this.resultsPage.Name = "resultsPage";
        this.resultsPage.Controls.Add(this.resultsFlow);
        // 
        // toolsFlow
        // 
        this.toolsFlow.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolsFlow.AutoScroll = true;
        this.toolsFlow.Size = new System.Drawing.Size(360, 661);
        this.toolsFlow.Name = "toolsFlow";
        this.toolsFlow.Controls.Add(this.ActionButton01);
        this.toolsFlow.Controls.Add(this.startButton3);
        this.toolsFlow.Controls.Add(this.startButton4);
        this.toolsFlow.Controls.Add(this.ActionButton04);
        this.toolsFlow.Controls.Add(this.ActionButton05);
        this.toolsFlow.Controls.Add(this.ActionButton06);
        this.toolsFlow.Controls.Add(this.ActionButton07);
        this.toolsFlow.Controls.Add(this.ActionButton08);
        this.toolsFlow.Controls.Add(this.ActionButton09);
        this.toolsFlow.Controls.Add(this.runButton);
        this.toolsFlow.Controls.Add(this.ActionButton11);
        this.toolsFlow.Controls.Add(this.ActionButton12);
        this.toolsFlow.Controls.Add(this.ActionButton13);
        this.toolsFlow.Controls.Add(this.ActionButton14);
        this.toolsFlow.Controls.Add(this.ActionButton15);
        this.toolsFlow.Controls.Add(this.ActionButton16);
        this.toolsFlow.Controls.Add(this.ActionButton17);
        this.toolsFlow.Controls.Add(this.ActionButton18);
        this.toolsFlow.Controls.Add(this.ActionButton19);
        this.toolsFlow.Controls.Add(this.ActionButton20);
        this.toolsFlow.Controls.Add(this.ActionButton21);
        this.toolsFlow.Controls.Add(this.ActionButton22);
        this.toolsFlow.Controls.Add(this.ActionButton23);
        this.toolsFlow.Controls.Add(this.ActionButton082);
        this.toolsFlow.Controls.Add(this.ActionButton25);
        this.toolsFlow.Controls.Add(this.ActionButton26);
        this.toolsFlow.Controls.Add(this.ActionButton272);
        this.toolsFlow.Controls.Add(this.ActionButton28);
        this.toolsFlow.Controls.Add(this.ActionButton292);
        this.toolsFlow.Controls.Add(this.startButton6);
        this.toolsFlow.Controls.Add(this.closeButton5);
        this.toolsFlow.Controls.Add(this.ActionButton32);
        this.toolsFlow.Controls.Add(this.ActionButton33);
        this.toolsFlow.Controls.Add(this.ActionButton34);
        this.toolsFlow.Controls.Add(this.ActionButton35);
        this.toolsFlow.Controls.Add(this.ActionButton36);
        this.toolsFlow.Controls.Add(this.downloadButton2);
        this.toolsFlow.Controls.Add(this.ActionButton382);
        this.toolsFlow.Controls.Add(this.ActionButton39);
        this.toolsFlow.Controls.Add(this.startButton10);
        this.toolsFlow.Controls.Add(this.ActionButton41);
        this.toolsFlow.Controls.Add(this.ActionButton422);
        this.toolsFlow.Controls.Add(this.ActionButton43);
        this.toolsFlow.Controls.Add(this.cancelButton4);
        this.toolsFlow.Controls.Add(this.startButton);
        this.toolsFlow.Controls.Add(this.cancelButton6);
        this.toolsFlow.Controls.Add(this.closeButton3);
        this.toolsFlow.Controls.Add(this.cancelButton10);
        this.toolsFlow.Controls.Add(this.ActionButton49);
        this.toolsFlow.Controls.Add(this.retryButton3);
        this.toolsFlow.Controls.Add(this.cancelButton9);
        this.toolsFlow.Controls.Add(this.cancelButton);
        this.toolsFlow.Controls.Add(this.retryButton2);
        this.toolsFlow.Controls.Add(this.closeButton4);
        this.toolsFlow.Controls.Add(this.startButton11);
        this.toolsFlow.Controls.Add(this.cancelButton14);
        this.toolsFlow.Controls.Add(this.ActionButton142);
        this.toolsFlow.Controls.Add(this.ActionButton202);
        this.toolsFlow.Controls.Add(this.closeButton2);
        this.toolsFlow.Controls.Add(this.startButton8);
        this.toolsFlow.Controls.Add(this.startButton9);
        this.toolsFlow.Controls.Add(this.openButton);
        this.toolsFlow.Controls.Add(this.closeButton);
        this.toolsFlow.Controls.Add(this.retryButton);
        this.toolsFlow.Controls.Add(this.ActionButton062);
        this.toolsFlow.Controls.Add(this.cancelButton13);
        this.toolsFlow.Controls.Add(this.closeButton7);
        this.toolsFlow.Controls.Add(this.ActionButton052);
        this.toolsFlow.Controls.Add(this.ActionButton112);
        this.toolsFlow.Controls.Add(this.ActionButton162);
        this.toolsFlow.Controls.Add(this.ActionButton252);
        this.toolsFlow.Controls.Add(this.ActionButton37);
        this.toolsFlow.Controls.Add(this.ActionButton38);
        this.toolsFlow.Controls.Add(this.ActionButton42);
        this.toolsFlow.Controls.Add(this.ActionButton47);
        this.toolsFlow.Controls.Add(this.actionButton);
        this.toolsFlow.Controls.Add(this.cancelButton2);
        this.toolsFlow.Controls.Add(this.cancelButton3);
        this.toolsFlow.Controls.Add(this.cancelButton7);
        this.toolsFlow.Controls.Add(this.cancelButton8);
        this.toolsFlow.Controls.Add(this.cancelButton11);
        this.toolsFlow.Controls.Add(this.cancelButton12);
        this.toolsFlow.Controls.Add(this.cancelButton15);
        this.toolsFlow.Controls.Add(this.closeButton6);
        this.toolsFlow.Controls.Add(this.downloadButton);
        this.toolsFlow.Controls.Add(this.installButton);
        this.toolsFlow.Controls.Add(this.startButton2);
        this.toolsFlow.Controls.Add(this.startButton5);
        this.toolsFlow.Controls.Add(this.NextButton);
        this.toolsFlow.Controls.Add(this.ExitButton);
        this.toolsFlow.Controls.Add(this.RemoveButton);
        this.toolsFlow.Controls.Add(this.AddButton);
        this.toolsFlow.Controls.Add(this.DeleteButton);
        this.toolsFlow.Controls.Add(this.FirstOptionButton);
        this.toolsFlow.Controls.Add(this.HelpButton);
        this.toolsFlow.Controls.Add(this.startButton7);
        this.toolsFlow.Controls.Add(this.cancelButton5);
        this.toolsFlow.Controls.Add(this.ActionButton45);
        this.toolsFlow.Controls.Add(this.linkLabel);
        // 
        // downloadFlow
        // 
        this.downloadFlow.Dock = System.Windows.Forms.DockStyle.Fill;
        this.downloadFlow.AutoScroll = true;
        this.downloadFlow.Name = "downloadFlow";
        this.downloadFlow.Controls.Add(this.stepLabel);
        this.downloadFlow.Controls.Add(this.mainPanel);
        this.downloadFlow.Controls.Add(this.welcomePanel);
        this.downloadFlow.Controls.Add(this.checkPanel);
        this.downloadFlow.Controls.Add(this.installPanel);
        this.downloadFlow.Controls.Add(this.finishPanel);
        this.downloadFlow.Controls.Add(this.errorPanel);
        this.downloadFlow.Controls.Add(this.progressPanel);
        this.downloadFlow.Controls.Add(this.versionLabel);
        this.downloadFlow.Controls.Add(this.summaryPanel);
        // 
        // progressFlow
        // 
        this.progressFlow.Dock = System.Windows.Forms.DockStyle.Fill;
        this.progressFlow.AutoScroll = true;
        this.progressFlow.Name = "progressFlow";
        this.progressFlow.Controls.Add(this.statusGroup);
        this.progressFlow.Controls.Add(this.optionsGroup);
        this.progressFlow.Controls.Add(this.autoStartCheck);
        this.progressFlow.Controls.Add(this.progressBar);
        this.progressFlow.Controls.Add(this.bytesLabel);
        this.progressFlow.Controls.Add(this.speedLabel);
        this.progressFlow.Controls.Add(this.percentLabel);
        // 
        // statusFlow
        // 
        this.statusFlow.Dock = System.Windows.Forms.DockStyle.Fill;
        this.statusFlow.AutoScroll = true;
        this.statusFlow.Name = "statusFlow";
        this.statusFlow.Controls.Add(this.progressBar2);
        this.statusFlow.Controls.Add(this.bytesLabel2);
        this.statusFlow.Controls.Add(this.speedLabel2);
        this.statusFlow.Controls.Add(this.percentLabel2);
        this.statusFlow.Controls.Add(this.messageLabel);
        this.statusFlow.Controls.Add(this.statusLabel5);
        // 
        // optionsFlow
        // 
        this.optionsFlow.Dock = System.Windows.Forms.DockStyle.Fill;
        this.optionsFlow.AutoScroll = true;
        this.optionsFlow.Name = "optionsFlow";
        this.optionsFlow.Controls.Add(this.Compress);
        this.optionsFlow.Controls.Add(this.KeepOpen);
        this.optionsFlow.Controls.Add(this.AutoStart);
        this.optionsFlow.Controls.Add(this.ConfirmCheckBox);
        this.optionsFlow.Controls.Add(this.ShowHidden);
        this.optionsFlow.Controls.Add(this.ShowTips);
        this.optionsFlow.Controls.Add(this.Overwrite);
        this.optionsFlow.Controls.Add(this.Silent);
        this.optionsFlow.Controls.Add(this.Verbose);
        this.optionsFlow.Controls.Add(this.OptionOldest);
        this.optionsFlow.Controls.Add(this.OptionNewest);
        this.optionsFlow.Controls.Add(this.OptionDefault);
        this.optionsFlow.Controls.Add(this.OptionCustom);
        this.optionsFlow.Controls.Add(this.OptionLast);
        this.optionsFlow.Controls.Add(this.OptionNone);
        this.optionsFlow.Controls.Add(this.OptionAll);
        // 
        // resultsFlow
        // 
        this.resultsFlow.Dock = System.Windows.Forms.DockStyle.Fill;
        this.resultsFlow.AutoScroll = true;
        this.resultsFlow.Name = "resultsFlow";
        this.resultsFlow.Controls.Add(this.titleLabel);
        this.resultsFlow.Controls.Add(this.statusIcon);
        this.resultsFlow.Controls.Add(this.logoBox);
        this.resultsFlow.Controls.Add(this.activationIcon);
        this.resultsFlow.Controls.Add(this.activationLabel);
        this.resultsFlow.Controls.Add(this.versionLabel2);
        this.resultsFlow.Controls.Add(this.copyrightLabel);
        this.resultsFlow.Controls.Add(this.infoLabel);
        this.resultsFlow.Controls.Add(this.statusLabel);
        this.resultsFlow.Controls.Add(this.statusLabel2);
        this.resultsFlow.Controls.Add(this.statusLabel4);
        this.resultsFlow.Controls.Add(this.noticeLabel);
        this.resultsFlow.Controls.Add(this.processorLabel);
        this.resultsFlow.Controls.Add(this.ramCaptionLabel);
        this.resultsFlow.Controls.Add(this.ramSizeLabel);
        this.resultsFlow.Controls.Add(this.installDateCaption);
        this.resultsFlow.Controls.Add(this.installDateLabel);
        this.resultsFlow.Controls.Add(this.bootTimeCaption);
        this.resultsFlow.Controls.Add(this.bootTimeLabel);
        this.resultsFlow.Controls.Add(this.processCaption);
        this.resultsFlow.Controls.Add(this.processLabel);
        this.resultsFlow.Controls.Add(this.titleCaptionLabel);
        this.resultsFlow.Controls.Add(this.cpuCheck);
        this.resultsFlow.Controls.Add(this.CounterSensor);
        this.resultsFlow.Controls.Add(this.cpuLabel);
        this.resultsFlow.Controls.Add(this.memoryCheck);
        this.resultsFlow.Controls.Add(this.memoryGauge);
        this.resultsFlow.Controls.Add(this.memoryLabel);
        this.resultsFlow.Controls.Add(this.secondaryCheck);
        this.resultsFlow.Controls.Add(this.secondaryGauge);
        this.resultsFlow.Controls.Add(this.secondaryLabel);
        this.resultsFlow.Controls.Add(this.diskCheck);
        this.resultsFlow.Controls.Add(this.diskLabel);
        this.resultsFlow.Controls.Add(this.temperatureCheck);
        this.resultsFlow.Controls.Add(this.temperatureGauge);
        this.resultsFlow.Controls.Add(this.temperatureLabel);
        this.resultsFlow.Controls.Add(this.temperatureValueLabel);
        this.resultsFlow.Controls.Add(this.temperatureNoteLabel);
        this.resultsFlow.Controls.Add(this.sensorLabel);
        this.resultsFlow.Controls.Add(this.temperatureIcon);
        this.resultsFlow.Controls.Add(this.unitCheck);
        this.resultsFlow.Controls.Add(this.backupCheck);
        this.resultsFlow.Controls.Add(this.extraOptionCheck);
        this.resultsFlow.Controls.Add(this.statusBox);
        this.resultsFlow.Controls.Add(this.pathBox);
        this.resultsFlow.Controls.Add(this.inputBox);
        this.resultsFlow.Controls.Add(this.deviceComboBox);
        this.resultsFlow.Controls.Add(this.homepageLink);
        this.resultsFlow.Controls.Add(this.supportLink);
        // 
        // statusGroup
        // 
        this.statusGroup.Text = "statusGroup";
        this.statusGroup.Size = new System.Drawing.Size(460, 170);
        this.statusGroup.Name = "statusGroup";
        this.statusGroup.Controls.Add(this.statusFlow);
        // 
        // optionsGroup
        // 
        this.optionsGroup.Text = "optionsGroup";
        this.optionsGroup.Size = new System.Drawing.Size(460, 170);
        this.optionsGroup.Name = "optionsGroup";
        this.optionsGroup.Controls.Add(this.optionsFlow);
        // 
        // editorStrip
        // 
        this.editorStrip.Dock = System.Windows.Forms.DockStyle.Top;
        this.editorStrip.Name = "editorStrip";
        this.editorStrip.Items.Add(this.openFileButton);
        this.editorStrip.Items.Add(this.saveFileButton);
        this.editorStrip.Items.Add(this.fontSizeBox);
        this.editorStrip.Items.Add(this.fontButton);
        this.editorStrip.Items.Add(this.colorButton);
        this.editorStrip.Items.Add(this.BoldButton);
        this.editorStrip.Items.Add(this.ItalicButton);
        this.editorStrip.Items.Add(this.UnderlineButton);
        this.editorStrip.Items.Add(this.alignLeftButton);
        this.editorStrip.Items.Add(this.alignCenterButton);
        this.editorStrip.Items.Add(this.alignRightButton);
        this.editorStrip.Items.Add(this.zoomoutButton);
        this.editorStrip.Items.Add(this.zoominButton);
        this.editorStrip.Items.Add(this.positionButton);
        this.editorStrip.Items.Add(this.wordWrapButton);
        this.editorStrip.Items.Add(this.pasteImageButton);
        this.editorStrip.Items.Add(this.dateButton);
        this.editorStrip.Items.Add(this.ToolBarButton01);
        this.editorStrip.Items.Add(this.ToolBarButton02);
        this.editorStrip.Items.Add(this.ToolBarButton03);
        this.editorStrip.Items.Add(this.launchButton);
        // 
        // richTextBox
        // 
        this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.richTextBox.TabIndex = 0;
        this.richTextBox.Name = "richTextBox";
        // 
        // ActionButton01
        // 
        this.ActionButton01.Text = "ActionButton01";
        this.ActionButton01.AutoSize = true;
        this.ActionButton01.UseVisualStyleBackColor = true;
        this.ActionButton01.Name = "ActionButton01";
        // 
        // startButton3
        // 
        this.startButton3.Text = "startButton3";
        this.startButton3.AutoSize = true;
        this.startButton3.UseVisualStyleBackColor = true;
        this.startButton3.Name = "startButton3";
        this.startButton3.Click += new System.EventHandler(this.OnStartButton3Click);
        // 
        // startButton4
        // 
        this.startButton4.Text = "startButton4";
        this.startButton4.AutoSize = true;
        this.startButton4.UseVisualStyleBackColor = true;
        this.startButton4.Name = "startButton4";
        // 
        // ActionButton04
        // 
        this.ActionButton04.Text = "ActionButton04";
        this.ActionButton04.AutoSize = true;
        this.ActionButton04.UseVisualStyleBackColor = true;
        this.ActionButton04.Name = "ActionButton04";
        this.ActionButton04.Click += new System.EventHandler(this.OnDownloadRequested);
        // 
        // ActionButton05
        // 
        this.ActionButton05.Text = "ActionButton05";
        this.ActionButton05.AutoSize = true;
        this.ActionButton05.UseVisualStyleBackColor = true;
        this.ActionButton05.Name = "ActionButton05";
        this.ActionButton05.Click += new System.EventHandler(this.OpenPsToolsPage);
        // 
        // ActionButton06
        // 
        this.ActionButton06.Text = "ActionButton06";
        this.ActionButton06.AutoSize = true;
        this.ActionButton06.UseVisualStyleBackColor = true;
        this.ActionButton06.Name = "ActionButton06";
        this.ActionButton06.Click += new System.EventHandler(this.OpenWalkthroughs);
        // 
        // ActionButton07
        // 
        this.ActionButton07.Text = "ActionButton07";
        this.ActionButton07.AutoSize = true;
        this.ActionButton07.UseVisualStyleBackColor = true;
        this.ActionButton07.Name = "ActionButton07";
        this.ActionButton07.Click += new System.EventHandler(this.OpenWebsite);
        // 
        // ActionButton08
        // 
        this.ActionButton08.Text = "ActionButton08";
        this.ActionButton08.AutoSize = true;
        this.ActionButton08.UseVisualStyleBackColor = true;
        this.ActionButton08.Name = "ActionButton08";
        this.ActionButton08.Click += new System.EventHandler(this.OpenSupportPage);
        // 
        // ActionButton09
        // 
        this.ActionButton09.Text = "ActionButton09";
        this.ActionButton09.AutoSize = true;
        this.ActionButton09.UseVisualStyleBackColor = true;
        this.ActionButton09.Name = "ActionButton09";
        this.ActionButton09.Click += new System.EventHandler(this.OpenChangelog);
        // 
        // runButton
        // 
        this.runButton.Text = "runButton";
        this.runButton.AutoSize = true;
        this.runButton.UseVisualStyleBackColor = true;
        this.runButton.Name = "runButton";
        // 
        // ActionButton11
        // 
        this.ActionButton11.Text = "ActionButton11";
        this.ActionButton11.AutoSize = true;
        this.ActionButton11.UseVisualStyleBackColor = true;
        this.ActionButton11.Name = "ActionButton11";
        this.ActionButton11.Click += new System.EventHandler(this.RunElevatorFix);
        // 
        // ActionButton12
        // 
        this.ActionButton12.Text = "ActionButton12";
        this.ActionButton12.AutoSize = true;
        this.ActionButton12.UseVisualStyleBackColor = true;
        this.ActionButton12.Name = "ActionButton12";
        this.ActionButton12.Click += new System.EventHandler(this.OnValidateClick);
        // 
        // ActionButton13
        // 
        this.ActionButton13.Text = "ActionButton13";
        this.ActionButton13.AutoSize = true;
        this.ActionButton13.UseVisualStyleBackColor = true;
        this.ActionButton13.Name = "ActionButton13";
        this.ActionButton13.Click += new System.EventHandler(this.OnCheckUpdateClick);
        // 
        // ActionButton14
        // 
        this.ActionButton14.Text = "ActionButton14";
        this.ActionButton14.AutoSize = true;
        this.ActionButton14.UseVisualStyleBackColor = true;
        this.ActionButton14.Name = "ActionButton14";
        this.ActionButton14.Click += new System.EventHandler(this.OnPickImageClick);
        // 
        // ActionButton15
        // 
        this.ActionButton15.Text = "ActionButton15";
        this.ActionButton15.AutoSize = true;
        this.ActionButton15.UseVisualStyleBackColor = true;
        this.ActionButton15.Name = "ActionButton15";
        this.ActionButton15.Click += new System.EventHandler(this.BeginRun);
        // 
        // ActionButton16
        // 
        this.ActionButton16.Text = "ActionButton16";
        this.ActionButton16.AutoSize = true;
        this.ActionButton16.UseVisualStyleBackColor = true;
        this.ActionButton16.Name = "ActionButton16";
        this.ActionButton16.Click += new System.EventHandler(this.ShowBackupDialog);
        // 
        // ActionButton17
        // 
        this.ActionButton17.Text = "ActionButton17";
        this.ActionButton17.AutoSize = true;
        this.ActionButton17.UseVisualStyleBackColor = true;
        this.ActionButton17.Name = "ActionButton17";
        this.ActionButton17.Click += new System.EventHandler(this.ShowOptions);
        // 
        // ActionButton18
        // 
        this.ActionButton18.Text = "ActionButton18";
        this.ActionButton18.AutoSize = true;
        this.ActionButton18.UseVisualStyleBackColor = true;
        this.ActionButton18.Name = "ActionButton18";
        this.ActionButton18.Click += new System.EventHandler(this.ConfirmReset);
        // 
        // ActionButton19
        // 
        this.ActionButton19.Text = "ActionButton19";
        this.ActionButton19.AutoSize = true;
        this.ActionButton19.UseVisualStyleBackColor = true;
        this.ActionButton19.Name = "ActionButton19";
        this.ActionButton19.Click += new System.EventHandler(this.CheckPrerequisites);
        // 
        // ActionButton20
        // 
        this.ActionButton20.Text = "ActionButton20";
        this.ActionButton20.AutoSize = true;
        this.ActionButton20.UseVisualStyleBackColor = true;
        this.ActionButton20.Name = "ActionButton20";
        // 
        // ActionButton21
        // 
        this.ActionButton21.Text = "ActionButton21";
        this.ActionButton21.AutoSize = true;
        this.ActionButton21.UseVisualStyleBackColor = true;
        this.ActionButton21.Name = "ActionButton21";
        // 
        // ActionButton22
        // 
        this.ActionButton22.Text = "ActionButton22";
        this.ActionButton22.AutoSize = true;
        this.ActionButton22.UseVisualStyleBackColor = true;
        this.ActionButton22.Name = "ActionButton22";
        // 
        // ActionButton23
        // 
        this.ActionButton23.Text = "ActionButton23";
        this.ActionButton23.AutoSize = true;
        this.ActionButton23.UseVisualStyleBackColor = true;
        this.ActionButton23.Name = "ActionButton23";
        // 
        // ActionButton082
        // 
        this.ActionButton082.Text = "ActionButton082";
        this.ActionButton082.AutoSize = true;
        this.ActionButton082.UseVisualStyleBackColor = true;
        this.ActionButton082.Name = "ActionButton082";
        // 
        // ActionButton25
        // 
        this.ActionButton25.Text = "ActionButton25";
        this.ActionButton25.AutoSize = true;
        this.ActionButton25.UseVisualStyleBackColor = true;
        this.ActionButton25.Name = "ActionButton25";
        // 
        // ActionButton26
        // 
        this.ActionButton26.Text = "ActionButton26";
        this.ActionButton26.AutoSize = true;
        this.ActionButton26.UseVisualStyleBackColor = true;
        this.ActionButton26.Name = "ActionButton26";
        // 
        // ActionButton272
        // 
        this.ActionButton272.Text = "ActionButton272";
        this.ActionButton272.AutoSize = true;
        this.ActionButton272.UseVisualStyleBackColor = true;
        this.ActionButton272.Name = "ActionButton272";
        // 
        // ActionButton28
        // 
        this.ActionButton28.Text = "ActionButton28";
        this.ActionButton28.AutoSize = true;
        this.ActionButton28.UseVisualStyleBackColor = true;
        this.ActionButton28.Name = "ActionButton28";
        // 
        // ActionButton292
        // 
        this.ActionButton292.Text = "ActionButton292";
        this.ActionButton292.AutoSize = true;
        this.ActionButton292.UseVisualStyleBackColor = true;
        this.ActionButton292.Name = "ActionButton292";
        // 
        // startButton6
        // 
        this.startButton6.Text = "startButton6";
        this.startButton6.AutoSize = true;
        this.startButton6.UseVisualStyleBackColor = true;
        this.startButton6.Name = "startButton6";
        this.startButton6.Click += new System.EventHandler(this.OnStartButton6Click);
        // 
        // closeButton5
        // 
        this.closeButton5.Text = "closeButton5";
        this.closeButton5.AutoSize = true;
        this.closeButton5.UseVisualStyleBackColor = true;
        this.closeButton5.Name = "closeButton5";
        this.closeButton5.Click += new System.EventHandler(this.OnCloseButton5Click);
        // 
        // ActionButton32
        // 
        this.ActionButton32.Text = "ActionButton32";
        this.ActionButton32.AutoSize = true;
        this.ActionButton32.UseVisualStyleBackColor = true;
        this.ActionButton32.Name = "ActionButton32";
        // 
        // ActionButton33
        // 
        this.ActionButton33.Text = "ActionButton33";
        this.ActionButton33.AutoSize = true;
        this.ActionButton33.UseVisualStyleBackColor = true;
        this.ActionButton33.Name = "ActionButton33";
        // 
        // ActionButton34
        // 
        this.ActionButton34.Text = "ActionButton34";
        this.ActionButton34.AutoSize = true;
        this.ActionButton34.UseVisualStyleBackColor = true;
        this.ActionButton34.Name = "ActionButton34";
        // 
        // ActionButton35
        // 
        this.ActionButton35.Text = "ActionButton35";
        this.ActionButton35.AutoSize = true;
        this.ActionButton35.UseVisualStyleBackColor = true;
        this.ActionButton35.Name = "ActionButton35";
        // 
        // ActionButton36
        // 
        this.ActionButton36.Text = "ActionButton36";
        this.ActionButton36.AutoSize = true;
        this.ActionButton36.UseVisualStyleBackColor = true;
        this.ActionButton36.Name = "ActionButton36";
        // 
        // downloadButton2
        // 
        this.downloadButton2.Text = "downloadButton2";
        this.downloadButton2.AutoSize = true;
        this.downloadButton2.UseVisualStyleBackColor = true;
        this.downloadButton2.Name = "downloadButton2";
        this.downloadButton2.Click += new System.EventHandler(this.OnDownloadButton2Click);
        // 
        // ActionButton382
        // 
        this.ActionButton382.Text = "ActionButton382";
        this.ActionButton382.AutoSize = true;
        this.ActionButton382.UseVisualStyleBackColor = true;
        this.ActionButton382.Name = "ActionButton382";
        // 
        // ActionButton39
        // 
        this.ActionButton39.Text = "ActionButton39";
        this.ActionButton39.AutoSize = true;
        this.ActionButton39.UseVisualStyleBackColor = true;
        this.ActionButton39.Name = "ActionButton39";
        // 
        // startButton10
        // 
        this.startButton10.Text = "startButton10";
        this.startButton10.AutoSize = true;
        this.startButton10.UseVisualStyleBackColor = true;
        this.startButton10.Name = "startButton10";
        // 
        // ActionButton41
        // 
        this.ActionButton41.Text = "ActionButton41";
        this.ActionButton41.AutoSize = true;
        this.ActionButton41.UseVisualStyleBackColor = true;
        this.ActionButton41.Name = "ActionButton41";
        // 
        // ActionButton422
        // 
        this.ActionButton422.Text = "ActionButton422";
        this.ActionButton422.AutoSize = true;
        this.ActionButton422.UseVisualStyleBackColor = true;
        this.ActionButton422.Name = "ActionButton422";
        // 
        // ActionButton43
        // 
        this.ActionButton43.Text = "ActionButton43";
        this.ActionButton43.AutoSize = true;
        this.ActionButton43.UseVisualStyleBackColor = true;
        this.ActionButton43.Name = "ActionButton43";
        // 
        // cancelButton4
        // 
        this.cancelButton4.Text = "cancelButton4";
        this.cancelButton4.AutoSize = true;
        this.cancelButton4.UseVisualStyleBackColor = true;
        this.cancelButton4.Name = "cancelButton4";
        // 
        // startButton
        // 
        this.startButton.Text = "startButton";
        this.startButton.AutoSize = true;
        this.startButton.UseVisualStyleBackColor = true;
        this.startButton.Name = "startButton";
        this.startButton.Click += new System.EventHandler(this.OnStartButtonClick);
        // 
        // cancelButton6
        // 
        this.cancelButton6.Text = "cancelButton6";
        this.cancelButton6.AutoSize = true;
        this.cancelButton6.UseVisualStyleBackColor = true;
        this.cancelButton6.Name = "cancelButton6";
        this.cancelButton6.Click += new System.EventHandler(this.OnCancelButton6Click);
        // 
        // closeButton3
        // 
        this.closeButton3.Text = "closeButton3";
        this.closeButton3.AutoSize = true;
        this.closeButton3.UseVisualStyleBackColor = true;
        this.closeButton3.Name = "closeButton3";
        this.closeButton3.Click += new System.EventHandler(this.OnCloseButton3Click);
        // 
        // cancelButton10
        // 
        this.cancelButton10.Text = "cancelButton10";
        this.cancelButton10.AutoSize = true;
        this.cancelButton10.UseVisualStyleBackColor = true;
        this.cancelButton10.Name = "cancelButton10";
        this.cancelButton10.Click += new System.EventHandler(this.OnCancelButton10Click);
        // 
        // ActionButton49
        // 
        this.ActionButton49.Text = "ActionButton49";
        this.ActionButton49.AutoSize = true;
        this.ActionButton49.UseVisualStyleBackColor = true;
        this.ActionButton49.Name = "ActionButton49";
        // 
        // retryButton3
        // 
        this.retryButton3.Text = "retryButton3";
        this.retryButton3.AutoSize = true;
        this.retryButton3.UseVisualStyleBackColor = true;
        this.retryButton3.Name = "retryButton3";
        // 
        // cancelButton9
        // 
        this.cancelButton9.Text = "cancelButton9";
        this.cancelButton9.AutoSize = true;
        this.cancelButton9.UseVisualStyleBackColor = true;
        this.cancelButton9.Name = "cancelButton9";
        this.cancelButton9.Click += new System.EventHandler(this.OnUpdateClick);
        // 
        // cancelButton
        // 
        this.cancelButton.Text = "cancelButton";
        this.cancelButton.AutoSize = true;
        this.cancelButton.UseVisualStyleBackColor = true;
        this.cancelButton.Name = "cancelButton";
        // 
        // retryButton2
        // 
        this.retryButton2.Text = "retryButton2";
        this.retryButton2.AutoSize = true;
        this.retryButton2.UseVisualStyleBackColor = true;
        this.retryButton2.Name = "retryButton2";
        // 
        // closeButton4
        // 
        this.closeButton4.Text = "closeButton4";
        this.closeButton4.AutoSize = true;
        this.closeButton4.UseVisualStyleBackColor = true;
        this.closeButton4.Name = "closeButton4";
        this.closeButton4.Click += new System.EventHandler(this.OnCloseButton4Click);
        // 
        // startButton11
        // 
        this.startButton11.Text = "startButton11";
        this.startButton11.AutoSize = true;
        this.startButton11.UseVisualStyleBackColor = true;
        this.startButton11.Name = "startButton11";
        // 
        // cancelButton14
        // 
        this.cancelButton14.Text = "cancelButton14";
        this.cancelButton14.AutoSize = true;
        this.cancelButton14.UseVisualStyleBackColor = true;
        this.cancelButton14.Name = "cancelButton14";
        this.cancelButton14.Click += new System.EventHandler(this.OnCancelButton14Click);
        // 
        // ActionButton142
        // 
        this.ActionButton142.Text = "ActionButton142";
        this.ActionButton142.AutoSize = true;
        this.ActionButton142.UseVisualStyleBackColor = true;
        this.ActionButton142.Name = "ActionButton142";
        this.ActionButton142.Click += new System.EventHandler(this.OnInstallClick);
        // 
        // ActionButton202
        // 
        this.ActionButton202.Text = "ActionButton202";
        this.ActionButton202.AutoSize = true;
        this.ActionButton202.UseVisualStyleBackColor = true;
        this.ActionButton202.Name = "ActionButton202";
        this.ActionButton202.Click += new System.EventHandler(this.OnActionButton202Click);
        // 
        // closeButton2
        // 
        this.closeButton2.Text = "closeButton2";
        this.closeButton2.AutoSize = true;
        this.closeButton2.UseVisualStyleBackColor = true;
        this.closeButton2.Name = "closeButton2";
        this.closeButton2.Click += new System.EventHandler(this.OnCloseButton2Click);
        // 
        // startButton8
        // 
        this.startButton8.Text = "startButton8";
        this.startButton8.AutoSize = true;
        this.startButton8.UseVisualStyleBackColor = true;
        this.startButton8.Name = "startButton8";
        // 
        // startButton9
        // 
        this.startButton9.Text = "startButton9";
        this.startButton9.AutoSize = true;
        this.startButton9.UseVisualStyleBackColor = true;
        this.startButton9.Name = "startButton9";
        this.startButton9.Click += new System.EventHandler(this.OnStartButton9Click);
        // 
        // openButton
        // 
        this.openButton.Text = "openButton";
        this.openButton.AutoSize = true;
        this.openButton.UseVisualStyleBackColor = true;
        this.openButton.Name = "openButton";
        this.openButton.Click += new System.EventHandler(this.OnOpenButtonClick);
        // 
        // closeButton
        // 
        this.closeButton.Text = "closeButton";
        this.closeButton.AutoSize = true;
        this.closeButton.UseVisualStyleBackColor = true;
        this.closeButton.Name = "closeButton";
        this.closeButton.Click += new System.EventHandler(this.OnCloseButtonClick);
        // 
        // retryButton
        // 
        this.retryButton.Text = "retryButton";
        this.retryButton.AutoSize = true;
        this.retryButton.UseVisualStyleBackColor = true;
        this.retryButton.Name = "retryButton";
        this.retryButton.Click += new System.EventHandler(this.OnRetryButtonClick);
        // 
        // ActionButton062
        // 
        this.ActionButton062.Text = "ActionButton062";
        this.ActionButton062.AutoSize = true;
        this.ActionButton062.UseVisualStyleBackColor = true;
        this.ActionButton062.Name = "ActionButton062";
        this.ActionButton062.Click += new System.EventHandler(this.OnActionButton062Click);
        // 
        // cancelButton13
        // 
        this.cancelButton13.Text = "cancelButton13";
        this.cancelButton13.AutoSize = true;
        this.cancelButton13.UseVisualStyleBackColor = true;
        this.cancelButton13.Name = "cancelButton13";
        // 
        // closeButton7
        // 
        this.closeButton7.Text = "closeButton7";
        this.closeButton7.AutoSize = true;
        this.closeButton7.UseVisualStyleBackColor = true;
        this.closeButton7.Name = "closeButton7";
        this.closeButton7.Click += new System.EventHandler(this.OnCloseButton7Click);
        // 
        // ActionButton052
        // 
        this.ActionButton052.Text = "ActionButton052";
        this.ActionButton052.AutoSize = true;
        this.ActionButton052.UseVisualStyleBackColor = true;
        this.ActionButton052.Name = "ActionButton052";
        // 
        // ActionButton112
        // 
        this.ActionButton112.Text = "ActionButton112";
        this.ActionButton112.AutoSize = true;
        this.ActionButton112.UseVisualStyleBackColor = true;
        this.ActionButton112.Name = "ActionButton112";
        this.ActionButton112.Click += new System.EventHandler(this.StartDownload);
        // 
        // ActionButton162
        // 
        this.ActionButton162.Text = "ActionButton162";
        this.ActionButton162.AutoSize = true;
        this.ActionButton162.UseVisualStyleBackColor = true;
        this.ActionButton162.Name = "ActionButton162";
        this.ActionButton162.Click += new System.EventHandler(this.HandleStartClick);
        // 
        // ActionButton252
        // 
        this.ActionButton252.Text = "ActionButton252";
        this.ActionButton252.AutoSize = true;
        this.ActionButton252.UseVisualStyleBackColor = true;
        this.ActionButton252.Name = "ActionButton252";
        this.ActionButton252.Click += new System.EventHandler(this.OnStartClicked);
        // 
        // ActionButton37
        // 
        this.ActionButton37.Text = "ActionButton37";
        this.ActionButton37.AutoSize = true;
        this.ActionButton37.UseVisualStyleBackColor = true;
        this.ActionButton37.Name = "ActionButton37";
        // 
        // ActionButton38
        // 
        this.ActionButton38.Text = "ActionButton38";
        this.ActionButton38.AutoSize = true;
        this.ActionButton38.UseVisualStyleBackColor = true;
        this.ActionButton38.Name = "ActionButton38";
        // 
        // ActionButton42
        // 
        this.ActionButton42.Text = "ActionButton42";
        this.ActionButton42.AutoSize = true;
        this.ActionButton42.UseVisualStyleBackColor = true;
        this.ActionButton42.Name = "ActionButton42";
        this.ActionButton42.Click += new System.EventHandler(this.OnActionButton42Click);
        // 
        // ActionButton47
        // 
        this.ActionButton47.Text = "ActionButton47";
        this.ActionButton47.AutoSize = true;
        this.ActionButton47.UseVisualStyleBackColor = true;
        this.ActionButton47.Name = "ActionButton47";
        this.ActionButton47.Click += new System.EventHandler(this.OnToolDownloadClick);
        // 
        // actionButton
        // 
        this.actionButton.Text = "actionButton";
        this.actionButton.AutoSize = true;
        this.actionButton.UseVisualStyleBackColor = true;
        this.actionButton.Name = "actionButton";
        this.actionButton.Click += new System.EventHandler(this.OnActionButtonClick);
        // 
        // cancelButton2
        // 
        this.cancelButton2.Text = "cancelButton2";
        this.cancelButton2.AutoSize = true;
        this.cancelButton2.UseVisualStyleBackColor = true;
        this.cancelButton2.Name = "cancelButton2";
        // 
        // cancelButton3
        // 
        this.cancelButton3.Text = "cancelButton3";
        this.cancelButton3.AutoSize = true;
        this.cancelButton3.UseVisualStyleBackColor = true;
        this.cancelButton3.Name = "cancelButton3";
        // 
        // cancelButton7
        // 
        this.cancelButton7.Text = "cancelButton7";
        this.cancelButton7.AutoSize = true;
        this.cancelButton7.UseVisualStyleBackColor = true;
        this.cancelButton7.Name = "cancelButton7";
        // 
        // cancelButton8
        // 
        this.cancelButton8.Text = "cancelButton8";
        this.cancelButton8.AutoSize = true;
        this.cancelButton8.UseVisualStyleBackColor = true;
        this.cancelButton8.Name = "cancelButton8";
        // 
        // cancelButton11
        // 
        this.cancelButton11.Text = "cancelButton11";
        this.cancelButton11.AutoSize = true;
        this.cancelButton11.UseVisualStyleBackColor = true;
        this.cancelButton11.Name = "cancelButton11";
        this.cancelButton11.Click += new System.EventHandler(this.OnCancelButton11Click);
        // 
        // cancelButton12
        // 
        this.cancelButton12.Text = "cancelButton12";
        this.cancelButton12.AutoSize = true;
        this.cancelButton12.UseVisualStyleBackColor = true;
        this.cancelButton12.Name = "cancelButton12";
        this.cancelButton12.Click += new System.EventHandler(this.StartButtonClick);
        // 
        // cancelButton15
        // 
        this.cancelButton15.Text = "cancelButton15";
        this.cancelButton15.AutoSize = true;
        this.cancelButton15.UseVisualStyleBackColor = true;
        this.cancelButton15.Name = "cancelButton15";
        this.cancelButton15.Click += new System.EventHandler(this.OnCancelButton15Click);
        // 
        // closeButton6
        // 
        this.closeButton6.Text = "closeButton6";
        this.closeButton6.AutoSize = true;
        this.closeButton6.UseVisualStyleBackColor = true;
        this.closeButton6.Name = "closeButton6";
        // 
        // downloadButton
        // 
        this.downloadButton.Text = "downloadButton";
        this.downloadButton.AutoSize = true;
        this.downloadButton.UseVisualStyleBackColor = true;
        this.downloadButton.Name = "downloadButton";
        // 
        // installButton
        // 
        this.installButton.Text = "installButton";
        this.installButton.AutoSize = true;
        this.installButton.UseVisualStyleBackColor = true;
        this.installButton.Name = "installButton";
        this.installButton.Click += new System.EventHandler(this.OnDownloadClicked);
        // 
        // startButton2
        // 
        this.startButton2.Text = "startButton2";
        this.startButton2.AutoSize = true;
        this.startButton2.UseVisualStyleBackColor = true;
        this.startButton2.Name = "startButton2";
        // 
        // startButton5
        // 
        this.startButton5.Text = "startButton5";
        this.startButton5.AutoSize = true;
        this.startButton5.UseVisualStyleBackColor = true;
        this.startButton5.Name = "startButton5";
        // 
        // NextButton
        // 
        this.NextButton.Text = "NextButton";
        this.NextButton.AutoSize = true;
        this.NextButton.UseVisualStyleBackColor = true;
        this.NextButton.Name = "NextButton";
        // 
        // ExitButton
        // 
        this.ExitButton.Text = "ExitButton";
        this.ExitButton.AutoSize = true;
        this.ExitButton.UseVisualStyleBackColor = true;
        this.ExitButton.Name = "ExitButton";
        // 
        // RemoveButton
        // 
        this.RemoveButton.Text = "RemoveButton";
        this.RemoveButton.AutoSize = true;
        this.RemoveButton.UseVisualStyleBackColor = true;
        this.RemoveButton.Name = "RemoveButton";
        // 
        // AddButton
        // 
        this.AddButton.Text = "AddButton";
        this.AddButton.AutoSize = true;
        this.AddButton.UseVisualStyleBackColor = true;
        this.AddButton.Name = "AddButton";
        // 
        // DeleteButton
        // 
        this.DeleteButton.Text = "DeleteButton";
        this.DeleteButton.AutoSize = true;
        this.DeleteButton.UseVisualStyleBackColor = true;
        this.DeleteButton.Name = "DeleteButton";
        // 
        // FirstOptionButton
        // 
        this.FirstOptionButton.Text = "FirstOptionButton";
        this.FirstOptionButton.AutoSize = true;
        this.FirstOptionButton.UseVisualStyleBackColor = true;
        this.FirstOptionButton.Name = "FirstOptionButton";
        // 
        // HelpButton
        // 
        this.HelpButton.Text = "HelpButton";
        this.HelpButton.AutoSize = true;
        this.HelpButton.UseVisualStyleBackColor = true;
        this.HelpButton.Name = "HelpButton";
        this.HelpButton.Click += new System.EventHandler(this.OnCleanersClick);
        // 
        // startButton7
        // 
        this.startButton7.Text = "startButton7";
        this.startButton7.AutoSize = true;
        this.startButton7.UseVisualStyleBackColor = true;
        this.startButton7.Name = "startButton7";
        this.startButton7.Click += new System.EventHandler(this.OnStartButton7Click);
        // 
        // cancelButton5
        // 
        this.cancelButton5.Text = "cancelButton5";
        this.cancelButton5.AutoSize = true;
        this.cancelButton5.UseVisualStyleBackColor = true;
        this.cancelButton5.Name = "cancelButton5";
        this.cancelButton5.Click += new System.EventHandler(this.OnCancelButton5Click);
        // 
        // ActionButton45
        // 
        this.ActionButton45.Text = "ActionButton45";
        this.ActionButton45.AutoSize = true;
        this.ActionButton45.UseVisualStyleBackColor = true;
        this.ActionButton45.Name = "ActionButton45";
        // 
        // linkLabel
        // 
        this.linkLabel.Text = "linkLabel";
        this.linkLabel.AutoSize = true;
        this.linkLabel.TabStop = true;
        this.linkLabel.Name = "linkLabel";
        this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClicked);
        // 
        // stepLabel
        // 
        this.stepLabel.Text = "stepLabel";
        this.stepLabel.AutoSize = true;
        this.stepLabel.Name = "stepLabel";
        // 
        // mainPanel
        // 
        this.mainPanel.Size = new System.Drawing.Size(10, 10);
        this.mainPanel.Name = "mainPanel";
        // 
        // welcomePanel
        // 
        this.welcomePanel.Size = new System.Drawing.Size(10, 10);
        this.welcomePanel.Name = "welcomePanel";
        // 
        // checkPanel
        // 
        this.checkPanel.Size = new System.Drawing.Size(10, 10);
        this.checkPanel.Name = "checkPanel";
        // 
        // installPanel
        // 
        this.installPanel.Size = new System.Drawing.Size(10, 10);
        this.installPanel.Name = "installPanel";
        // 
        // finishPanel
        // 
        this.finishPanel.Size = new System.Drawing.Size(10, 10);
        this.finishPanel.Name = "finishPanel";
        // 
        // errorPanel
        // 
        this.errorPanel.Size = new System.Drawing.Size(10, 10);
        this.errorPanel.Name = "errorPanel";
        // 
        // progressPanel
        // 
        this.progressPanel.Size = new System.Drawing.Size(10, 10);
        this.progressPanel.Name = "progressPanel";
        // 
        // versionLabel
        // 
        this.versionLabel.Text = "versionLabel";
        this.versionLabel.AutoSize = true;
        this.versionLabel.Name = "versionLabel";
        // 
        // summaryPanel
        // 
        this.summaryPanel.Size = new System.Drawing.Size(10, 10);
        this.summaryPanel.Name = "summaryPanel";
        // 
        // progressBar
        // 
        this.progressBar.Size = new System.Drawing.Size(200, 20);
        this.progressBar.Name = "progressBar";
        // 
        // bytesLabel
        // 
        this.bytesLabel.Text = "bytesLabel";
        this.bytesLabel.AutoSize = true;
        this.bytesLabel.Name = "bytesLabel";
        // 
        // speedLabel
        // 
        this.speedLabel.Text = "speedLabel";
        this.speedLabel.AutoSize = true;
        this.speedLabel.Name = "speedLabel";
        // 
        // percentLabel
        // 
        this.percentLabel.Text = "percentLabel";
        this.percentLabel.AutoSize = true;
        this.percentLabel.Name = "percentLabel";
        // 
        // progressBar2
        // 
        this.progressBar2.Size = new System.Drawing.Size(200, 20);
        this.progressBar2.Name = "progressBar2";
        // 
        // bytesLabel2
        // 
        this.bytesLabel2.Text = "bytesLabel2";
        this.bytesLabel2.AutoSize = true;
        this.bytesLabel2.Name = "bytesLabel2";
        // 
        // speedLabel2
        // 
        this.speedLabel2.Text = "speedLabel2";
        this.speedLabel2.AutoSize = true;
        this.speedLabel2.Name = "speedLabel2";
        // 
        // percentLabel2
        // 
        this.percentLabel2.Text = "percentLabel2";
        this.percentLabel2.AutoSize = true;
        this.percentLabel2.Name = "percentLabel2";
        // 
        // messageLabel
        // 
        this.messageLabel.Text = "messageLabel";
        this.messageLabel.AutoSize = true;
        this.messageLabel.Name = "messageLabel";
        // 
        // statusLabel5
        // 
        this.statusLabel5.Text = "statusLabel5";
        this.statusLabel5.AutoSize = true;
        this.statusLabel5.Name = "statusLabel5";
        // 
        // Compress
        // 
        this.Compress.Text = "Compress";
        this.Compress.AutoSize = true;
        this.Compress.Name = "Compress";
        // 
        // KeepOpen
        // 
        this.KeepOpen.Text = "KeepOpen";
        this.KeepOpen.AutoSize = true;
        this.KeepOpen.Name = "KeepOpen";
        // 
        // AutoStart
        // 
        this.AutoStart.Text = "AutoStart";
        this.AutoStart.AutoSize = true;
        this.AutoStart.Name = "AutoStart";
        // 
        // ConfirmCheckBox
        // 
        this.ConfirmCheckBox.Text = "ConfirmCheckBox";
        this.ConfirmCheckBox.AutoSize = true;
        this.ConfirmCheckBox.Name = "ConfirmCheckBox";
        // 
        // ShowHidden
        // 
        this.ShowHidden.Text = "ShowHidden";
        this.ShowHidden.AutoSize = true;
        this.ShowHidden.Name = "ShowHidden";
        // 
        // ShowTips
        // 
        this.ShowTips.Text = "ShowTips";
        this.ShowTips.AutoSize = true;
        this.ShowTips.Name = "ShowTips";
        // 
        // Overwrite
        // 
        this.Overwrite.Text = "Overwrite";
        this.Overwrite.AutoSize = true;
        this.Overwrite.Name = "Overwrite";
        // 
        // Silent
        // 
        this.Silent.Text = "Silent";
        this.Silent.AutoSize = true;
        this.Silent.Name = "Silent";
        // 
        // Verbose
        // 
        this.Verbose.Text = "Verbose";
        this.Verbose.AutoSize = true;
        this.Verbose.Name = "Verbose";
        // 
        // OptionOldest
        // 
        this.OptionOldest.Text = "OptionOldest";
        this.OptionOldest.AutoSize = true;
        this.OptionOldest.Name = "OptionOldest";
        // 
        // OptionNewest
        // 
        this.OptionNewest.Text = "OptionNewest";
        this.OptionNewest.AutoSize = true;
        this.OptionNewest.Name = "OptionNewest";
        // 
        // OptionDefault
        // 
        this.OptionDefault.Text = "OptionDefault";
        this.OptionDefault.AutoSize = true;
        this.OptionDefault.Name = "OptionDefault";
        // 
        // OptionCustom
        // 
        this.OptionCustom.Text = "OptionCustom";
        this.OptionCustom.AutoSize = true;
        this.OptionCustom.Name = "OptionCustom";
        // 
        // OptionLast
        // 
        this.OptionLast.Text = "OptionLast";
        this.OptionLast.AutoSize = true;
        this.OptionLast.Name = "OptionLast";
        // 
        // OptionNone
        // 
        this.OptionNone.Text = "OptionNone";
        this.OptionNone.AutoSize = true;
        this.OptionNone.Name = "OptionNone";
        // 
        // OptionAll
        // 
        this.OptionAll.Text = "OptionAll";
        this.OptionAll.AutoSize = true;
        this.OptionAll.Name = "OptionAll";
        // 
        // openFileButton
        // 
        this.openFileButton.Text = "openFileButton";
        this.openFileButton.Name = "openFileButton";
        this.openFileButton.Click += new System.EventHandler(this.OnOpenFileClick);
        // 
        // saveFileButton
        // 
        this.saveFileButton.Text = "saveFileButton";
        this.saveFileButton.Name = "saveFileButton";
        this.saveFileButton.Click += new System.EventHandler(this.OnSaveFileClick);
        // 
        // fontSizeBox
        // 
        this.fontSizeBox.Name = "fontSizeBox";
        this.fontSizeBox.SelectedIndexChanged += new System.EventHandler(this.OnFontSizeBoxChanged);
        this.fontSizeBox.Leave += new System.EventHandler(this.OnFontSizeBoxCommitted);
        // 
        // fontButton
        // 
        this.fontButton.Text = "fontButton";
        this.fontButton.Name = "fontButton";
        this.fontButton.Click += new System.EventHandler(this.OnChooseFontClick);
        // 
        // colorButton
        // 
        this.colorButton.Text = "colorButton";
        this.colorButton.Name = "colorButton";
        this.colorButton.Click += new System.EventHandler(this.OnChooseColorClick);
        // 
        // BoldButton
        // 
        this.BoldButton.Text = "BoldButton";
        this.BoldButton.Name = "BoldButton";
        this.BoldButton.Click += new System.EventHandler(this.OnFontStyleChanged);
        // 
        // ItalicButton
        // 
        this.ItalicButton.Text = "ItalicButton";
        this.ItalicButton.Name = "ItalicButton";
        this.ItalicButton.Click += new System.EventHandler(this.OnFontStyleChanged);
        // 
        // UnderlineButton
        // 
        this.UnderlineButton.Text = "UnderlineButton";
        this.UnderlineButton.Name = "UnderlineButton";
        this.UnderlineButton.Click += new System.EventHandler(this.OnFontStyleChanged);
        // 
        // alignLeftButton
        // 
        this.alignLeftButton.Text = "alignLeftButton";
        this.alignLeftButton.Name = "alignLeftButton";
        this.alignLeftButton.Click += new System.EventHandler(this.OnAlignmentChanged);
        // 
        // alignCenterButton
        // 
        this.alignCenterButton.Text = "alignCenterButton";
        this.alignCenterButton.Name = "alignCenterButton";
        this.alignCenterButton.Click += new System.EventHandler(this.OnAlignmentChanged);
        // 
        // alignRightButton
        // 
        this.alignRightButton.Text = "alignRightButton";
        this.alignRightButton.Name = "alignRightButton";
        this.alignRightButton.Click += new System.EventHandler(this.OnAlignmentChanged);
        // 
        // zoomoutButton
        // 
        this.zoomoutButton.Text = "zoomoutButton";
        this.zoomoutButton.Name = "zoomoutButton";
        this.zoomoutButton.Click += new System.EventHandler(this.OnMarginChanged);
        // 
        // zoominButton
        // 
        this.zoominButton.Text = "zoominButton";
        this.zoominButton.Name = "zoominButton";
        this.zoominButton.Click += new System.EventHandler(this.OnMarginChanged);
        // 
        // positionButton
        // 
        this.positionButton.Text = "positionButton";
        this.positionButton.Name = "positionButton";
        this.positionButton.Click += new System.EventHandler(this.OnMarginChanged);
        // 
        // wordWrapButton
        // 
        this.wordWrapButton.Text = "wordWrapButton";
        this.wordWrapButton.CheckOnClick = true;
        this.wordWrapButton.Name = "wordWrapButton";
        // 
        // pasteImageButton
        // 
        this.pasteImageButton.Text = "pasteImageButton";
        this.pasteImageButton.Name = "pasteImageButton";
        this.pasteImageButton.Click += new System.EventHandler(this.OnPasteImageClick);
        // 
        // dateButton
        // 
        this.dateButton.Text = "dateButton";
        this.dateButton.Name = "dateButton";
        this.dateButton.Click += new System.EventHandler(this.OnUpdateTitleClick);
        // 
        // ToolBarButton01
        // 
        this.ToolBarButton01.Text = "ToolBarButton01";
        this.ToolBarButton01.Name = "ToolBarButton01";
        // 
        // ToolBarButton02
        // 
        this.ToolBarButton02.Text = "ToolBarButton02";
        this.ToolBarButton02.Name = "ToolBarButton02";
        // 
        // ToolBarButton03
        // 
        this.ToolBarButton03.Text = "ToolBarButton03";
        this.ToolBarButton03.Name = "ToolBarButton03";
        this.ToolBarButton03.Click += new System.EventHandler(this.OnImageRepairClick);
        // 
        // launchButton
        // 
        this.launchButton.Text = "launchButton";
        this.launchButton.Name = "launchButton";
        this.launchButton.Click += new System.EventHandler(this.OnDiagnosticsClick);
        // 
        // titleLabel
        // 
        this.titleLabel.Text = "titleLabel";
        this.titleLabel.AutoSize = true;
        this.titleLabel.Name = "titleLabel";
        // 
        // statusIcon
        // 
        this.statusIcon.Size = new System.Drawing.Size(48, 48);
        this.statusIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.statusIcon.Name = "statusIcon";
        // 
        // logoBox
        // 
        this.logoBox.Size = new System.Drawing.Size(48, 48);
        this.logoBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.logoBox.Name = "logoBox";
        // 
        // activationIcon
        // 
        this.activationIcon.Size = new System.Drawing.Size(48, 48);
        this.activationIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.activationIcon.Name = "activationIcon";
        // 
        // activationLabel
        // 
        this.activationLabel.Text = "activationLabel";
        this.activationLabel.AutoSize = true;
        this.activationLabel.Name = "activationLabel";
        // 
        // versionLabel2
        // 
        this.versionLabel2.Text = "versionLabel2";
        this.versionLabel2.AutoSize = true;
        this.versionLabel2.Name = "versionLabel2";
        // 
        // copyrightLabel
        // 
        this.copyrightLabel.Text = "copyrightLabel";
        this.copyrightLabel.AutoSize = true;
        this.copyrightLabel.Name = "copyrightLabel";
        // 
        // infoLabel
        // 
        this.infoLabel.Text = "infoLabel";
        this.infoLabel.AutoSize = true;
        this.infoLabel.Name = "infoLabel";
        // 
        // statusLabel
        // 
        this.statusLabel.Text = "statusLabel";
        this.statusLabel.AutoSize = true;
        this.statusLabel.Name = "statusLabel";
        // 
        // statusLabel2
        // 
        this.statusLabel2.Text = "statusLabel2";
        this.statusLabel2.AutoSize = true;
        this.statusLabel2.Name = "statusLabel2";
        // 
        // statusLabel4
        // 
        this.statusLabel4.Text = "statusLabel4";
        this.statusLabel4.AutoSize = true;
        this.statusLabel4.Name = "statusLabel4";
        // 
        // noticeLabel
        // 
        this.noticeLabel.Text = "noticeLabel";
        this.noticeLabel.AutoSize = true;
        this.noticeLabel.Name = "noticeLabel";
        // 
        // processorLabel
        // 
        this.processorLabel.Text = "processorLabel";
        this.processorLabel.AutoSize = true;
        this.processorLabel.Name = "processorLabel";
        // 
        // ramCaptionLabel
        // 
        this.ramCaptionLabel.Text = "ramCaptionLabel";
        this.ramCaptionLabel.AutoSize = true;
        this.ramCaptionLabel.Name = "ramCaptionLabel";
        // 
        // ramSizeLabel
        // 
        this.ramSizeLabel.Text = "ramSizeLabel";
        this.ramSizeLabel.AutoSize = true;
        this.ramSizeLabel.Name = "ramSizeLabel";
        // 
        // installDateCaption
        // 
        this.installDateCaption.Text = "installDateCaption";
        this.installDateCaption.AutoSize = true;
        this.installDateCaption.Name = "installDateCaption";
        // 
        // installDateLabel
        // 
        this.installDateLabel.Text = "installDateLabel";
        this.installDateLabel.AutoSize = true;
        this.installDateLabel.Name = "installDateLabel";
        // 
        // bootTimeCaption
        // 
        this.bootTimeCaption.Text = "bootTimeCaption";
        this.bootTimeCaption.AutoSize = true;
        this.bootTimeCaption.Name = "bootTimeCaption";
        // 
        // bootTimeLabel
        // 
        this.bootTimeLabel.Text = "bootTimeLabel";
        this.bootTimeLabel.AutoSize = true;
        this.bootTimeLabel.Name = "bootTimeLabel";
        // 
        // processCaption
        // 
        this.processCaption.Text = "processCaption";
        this.processCaption.AutoSize = true;
        this.processCaption.Name = "processCaption";
        // 
        // processLabel
        // 
        this.processLabel.Text = "processLabel";
        this.processLabel.AutoSize = true;
        this.processLabel.Name = "processLabel";
        // 
        // titleCaptionLabel
        // 
        this.titleCaptionLabel.Text = "titleCaptionLabel";
        this.titleCaptionLabel.AutoSize = true;
        this.titleCaptionLabel.Name = "titleCaptionLabel";
        // 
        // cpuCheck
        // 
        this.cpuCheck.Text = "cpuCheck";
        this.cpuCheck.AutoSize = true;
        this.cpuCheck.Name = "cpuCheck";
        // 
        // CounterSensor
        // 
        this.CounterSensor.Size = new System.Drawing.Size(200, 20);
        this.CounterSensor.Name = "CounterSensor";
        // 
        // cpuLabel
        // 
        this.cpuLabel.Text = "cpuLabel";
        this.cpuLabel.AutoSize = true;
        this.cpuLabel.Name = "cpuLabel";
        // 
        // memoryCheck
        // 
        this.memoryCheck.Text = "memoryCheck";
        this.memoryCheck.AutoSize = true;
        this.memoryCheck.Name = "memoryCheck";
        // 
        // memoryGauge
        // 
        this.memoryGauge.Size = new System.Drawing.Size(200, 20);
        this.memoryGauge.Name = "memoryGauge";
        // 
        // memoryLabel
        // 
        this.memoryLabel.Text = "memoryLabel";
        this.memoryLabel.AutoSize = true;
        this.memoryLabel.Name = "memoryLabel";
        // 
        // secondaryCheck
        // 
        this.secondaryCheck.Text = "secondaryCheck";
        this.secondaryCheck.AutoSize = true;
        this.secondaryCheck.Name = "secondaryCheck";
        // 
        // secondaryGauge
        // 
        this.secondaryGauge.Size = new System.Drawing.Size(200, 20);
        this.secondaryGauge.Name = "secondaryGauge";
        // 
        // secondaryLabel
        // 
        this.secondaryLabel.Text = "secondaryLabel";
        this.secondaryLabel.AutoSize = true;
        this.secondaryLabel.Name = "secondaryLabel";
        // 
        // diskCheck
        // 
        this.diskCheck.Text = "diskCheck";
        this.diskCheck.AutoSize = true;
        this.diskCheck.Name = "diskCheck";
        // 
        // diskLabel
        // 
        this.diskLabel.Text = "diskLabel";
        this.diskLabel.AutoSize = true;
        this.diskLabel.Name = "diskLabel";
        // 
        // temperatureCheck
        // 
        this.temperatureCheck.Text = "temperatureCheck";
        this.temperatureCheck.AutoSize = true;
        this.temperatureCheck.Name = "temperatureCheck";
        // 
        // temperatureGauge
        // 
        this.temperatureGauge.Size = new System.Drawing.Size(200, 20);
        this.temperatureGauge.Name = "temperatureGauge";
        // 
        // temperatureLabel
        // 
        this.temperatureLabel.Text = "temperatureLabel";
        this.temperatureLabel.AutoSize = true;
        this.temperatureLabel.Name = "temperatureLabel";
        // 
        // temperatureValueLabel
        // 
        this.temperatureValueLabel.Text = "temperatureValueLabel";
        this.temperatureValueLabel.AutoSize = true;
        this.temperatureValueLabel.Name = "temperatureValueLabel";
        // 
        // temperatureNoteLabel
        // 
        this.temperatureNoteLabel.Text = "temperatureNoteLabel";
        this.temperatureNoteLabel.AutoSize = true;
        this.temperatureNoteLabel.Name = "temperatureNoteLabel";
        // 
        // sensorLabel
        // 
        this.sensorLabel.Text = "sensorLabel";
        this.sensorLabel.AutoSize = true;
        this.sensorLabel.Name = "sensorLabel";
        // 
        // temperatureIcon
        // 
        this.temperatureIcon.Size = new System.Drawing.Size(48, 48);
        this.temperatureIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.temperatureIcon.Name = "temperatureIcon";
        // 
        // unitCheck
        // 
        this.unitCheck.Text = "unitCheck";
        this.unitCheck.AutoSize = true;
        this.unitCheck.Name = "unitCheck";
        // 
        // autoStartCheck
        // 
        this.autoStartCheck.Text = "autoStartCheck";
        this.autoStartCheck.AutoSize = true;
        this.autoStartCheck.Name = "autoStartCheck";
        this.autoStartCheck.CheckedChanged += new System.EventHandler(this.ApplyOptions);
        // 
        // backupCheck
        // 
        this.backupCheck.Text = "backupCheck";
        this.backupCheck.AutoSize = true;
        this.backupCheck.Name = "backupCheck";
        this.backupCheck.CheckedChanged += new System.EventHandler(this.ExportData);
        // 
        // extraOptionCheck
        // 
        this.extraOptionCheck.Text = "extraOptionCheck";
        this.extraOptionCheck.AutoSize = true;
        this.extraOptionCheck.Name = "extraOptionCheck";
        // 
        // statusBox
        // 
        this.statusBox.Size = new System.Drawing.Size(200, 20);
        this.statusBox.Name = "statusBox";
        this.statusBox.Enter += new System.EventHandler(this.OnTargetBoxEnter);
        this.statusBox.Leave += new System.EventHandler(this.OnTargetBoxLeave);
        this.statusBox.TextChanged += new System.EventHandler(this.OnTargetBoxTextChanged);
        this.statusBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnTargetKeyDown);
        // 
        // pathBox
        // 
        this.pathBox.Size = new System.Drawing.Size(200, 20);
        this.pathBox.Name = "pathBox";
        this.pathBox.Enter += new System.EventHandler(this.OnPathBoxEnter);
        this.pathBox.Leave += new System.EventHandler(this.OnPathBoxLeave);
        this.pathBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnPathKeyDown);
        // 
        // inputBox
        // 
        this.inputBox.Size = new System.Drawing.Size(200, 20);
        this.inputBox.Name = "inputBox";
        this.inputBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnInputKeyDown);
        // 
        // deviceComboBox
        // 
        this.deviceComboBox.Size = new System.Drawing.Size(200, 21);
        this.deviceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.deviceComboBox.Name = "deviceComboBox";
        // 
        // homepageLink
        // 
        this.homepageLink.Text = "homepageLink";
        this.homepageLink.AutoSize = true;
        this.homepageLink.TabStop = true;
        this.homepageLink.Name = "homepageLink";
        this.homepageLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenHomepage);
        // 
        // supportLink
        // 
        this.supportLink.Text = "supportLink";
        this.supportLink.AutoSize = true;
        this.supportLink.TabStop = true;
        this.supportLink.Name = "supportLink";
        this.supportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenSupport);
        this.fontSizeBox.Items.AddRange(new object[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "24", "28", "36", "48", "72" });
        // 
        // cpuCounter
        // 
        this.cpuCounter.CategoryName = "Processor";
        this.cpuCounter.CounterName = "% Processor Time";
        this.cpuCounter.InstanceName = "_Total";
        // 
        // secondaryCounter
        // 
        this.secondaryCounter.CategoryName = "Processor";
        this.secondaryCounter.CounterName = "% Idle Time";
        this.secondaryCounter.InstanceName = "_Total";
        // 
        // cpuTimer
        // 
        this.cpuTimer.Interval = 1000;
        this.cpuTimer.Tick += new System.EventHandler(this.OnCpuTimerTick);
        // 
        // memoryTimer
        // 
        this.memoryTimer.Interval = 1000;
        this.memoryTimer.Tick += new System.EventHandler(this.OnMemoryTimerTick);
        // 
        // secondaryTimer
        // 
        this.secondaryTimer.Interval = 1000;
        this.secondaryTimer.Tick += new System.EventHandler(this.OnSecondaryTimerTick);
        // 
        // temperatureTimer
        // 
        this.temperatureTimer.Interval = 1000;
        this.temperatureTimer.Tick += new System.EventHandler(this.OnTemperatureTimerTick);
        // 
        // DelayTimer
        // 
        this.DelayTimer.Interval = 1000;
        this.DelayTimer.Tick += new System.EventHandler(this.OnDiskTimerTick);
        // 
        // uptimeCounter
        // 
        this.uptimeCounter.CategoryName = "System";
        this.uptimeCounter.CounterName = "System Up Time";
        // 
        // progressTimer
        // 
        this.progressTimer.Interval = 1000;
        this.progressTimer.Tick += new System.EventHandler(this.OnConnectionTimerTick);
        // 
        // AppConfig
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(984, 661);
        this.Controls.Add(this.mainTabs);
        this.Controls.Add(this.toolsFlow);
        this.Name = "AppConfig";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Load += new System.EventHandler(this.OnFormLoad);
        ((System.ComponentModel.ISupportInitialize)(this.cpuCounter)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.secondaryCounter)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.uptimeCounter)).EndInit();
        this.mainTabs.ResumeLayout(false);
        this.downloadTab.ResumeLayout(false);
        this.downloadTab.PerformLayout();
        this.progressTab.ResumeLayout(false);
        this.progressTab.PerformLayout();
        this.logTab.ResumeLayout(false);
        this.logTab.PerformLayout();
        this.resultsPage.ResumeLayout(false);
        this.resultsPage.PerformLayout();
        this.statusGroup.ResumeLayout(false);
        this.optionsGroup.ResumeLayout(false);
        this.editorStrip.ResumeLayout(false);
        this.editorStrip.PerformLayout();
        this.toolsFlow.ResumeLayout(false);
        this.toolsFlow.PerformLayout();
        this.downloadFlow.ResumeLayout(false);
        this.downloadFlow.PerformLayout();
        this.progressFlow.ResumeLayout(false);
        this.progressFlow.PerformLayout();
        this.statusFlow.ResumeLayout(false);
        this.statusFlow.PerformLayout();
        this.optionsFlow.ResumeLayout(false);
        this.optionsFlow.PerformLayout();
        this.resultsFlow.ResumeLayout(false);
        this.resultsFlow.PerformLayout();
        this.ResumeLayout(false);
    }
}
