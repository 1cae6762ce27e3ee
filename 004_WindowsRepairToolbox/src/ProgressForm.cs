/*
 * Startup splash that shows a progress bar and a label. Other code writes the static StatusText,
 * ProgressValue and TitleSuffix fields, and a 25 ms timer copies them into the controls while it
 * runs. When first shown, the form resets its display, opens a DownloadForm, hides itself and
 * stops the timer. Later changes to the statics therefore stay unseen unless the timer is
 * restarted. A close by the user shows a farewell message and then kills the whole process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

#nullable disable

public class ProgressForm : Form
{
    /// <summary>
    /// These fields are shared by every instance and are only read on timer ticks, so a change
    /// appears within one interval, not immediately.
    /// </summary>
    public static string StatusText = "";
    public static int ProgressValue;
    public static string TitleSuffix = "";

    private IContainer components;
    private ProgressBar loadingProgressBar;
    private Timer refreshTimer;
    private Label loadingLabel;

    public ProgressForm()
    {
        this.InitializeComponent();
    }

    private void RefreshTimer_Tick(object sender, EventArgs e)
    {
        try
        {
            this.loadingLabel.Text = StatusText;
            // A value outside the bar's range (default 0–100), such as 150, throws. The catch then
            // stops the timer, so the error box appears once instead of every 25 ms.
            this.loadingProgressBar.Value = ProgressValue;
            // The title becomes just TitleSuffix, and a null suffix gives an empty title.
            this.Text = "" + TitleSuffix;
        }
        catch (Exception ex)
        {
            if (this.refreshTimer.Enabled)
                this.refreshTimer.Stop();
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void ProgressForm_Load(object sender, EventArgs e)
    {
        try
        {
            // The icon is replaced only when the .ico file exists. A load error from either file
            // is shown in a message box and leaves the designer icon in place.
            if (System.IO.File.Exists(Application.StartupPath + "\\iPcLT_CICompileRes_MXA8.ico"))
            {
                if (System.IO.File.Exists(Application.StartupPath + "\\Pig_Astro_Pilot_2.png"))
                {
                    Bitmap img = new Bitmap(Application.StartupPath + "\\Pig_Astro_Pilot_2.png");
                    try
                    {
                        new Bitmap(img).Dispose();
                    }
                    finally
                    {
                        if (img != null)
                            img.Dispose();
                    }
                }
                this.Icon = new Icon(Application.StartupPath + "\\iPcLT_CICompileRes_MXA8.ico");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void ProgressForm_Shown(object sender, EventArgs e)
    {
        try
        {
            this.Text = "Windows Repair Toolbox";
            this.loadingProgressBar.Value = 0;
            this.loadingLabel.Text = "?.. ";
            this.refreshTimer.Enabled = true;
            // Refresh paints the reset state before DownloadForm is built and shown.
            this.Refresh();
            new DownloadForm().Show();
            // The splash is hidden, not closed, so its FormClosing handler does not run here.
            this.Hide();
            this.refreshTimer.Stop();
        }
        catch (Exception ex)
        {
            try
            {
                if (this.refreshTimer.Enabled)
                    this.refreshTimer.Stop();
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // If the error box or Exit itself throws, the nested catch kills the process
                // instead.
                Application.Exit();
            }
            catch (Exception)
            {
                try
                {
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception)
                {
                }
            }
        }
    }

    private void ProgressForm_FormClosing(
      object sender,
      FormClosingEventArgs e)
    {
        // Closes from Application.Exit, Windows shutdown or similar reasons return here, without
        // the message and without the kill.
        if (e.CloseReason != CloseReason.UserClosing)
            return;
        try
        {
            MessageBox.Show("Thank you for using the Windows Repair Toolbox", "Please read me!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
        catch (Exception)
        {
        }
        try
        {
            // Kill ends the process at once, so no other closing handlers or disposal run after
            // it.
            Process.GetCurrentProcess().Kill();
        }
        catch (Exception)
        {
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ProgressForm));
        this.loadingProgressBar = new ProgressBar();
        this.refreshTimer = new Timer(this.components);
        this.loadingLabel = new Label();
        this.SuspendLayout();
        this.loadingProgressBar.Location = new System.Drawing.Point(9, 10);
        this.loadingProgressBar.Name = "pbLoading";
        this.loadingProgressBar.Size = new System.Drawing.Size(338, 23);
        this.loadingProgressBar.TabIndex = 2;

        this.refreshTimer.Interval = 25;

        this.loadingLabel.Name = "lblLoading";
        this.loadingLabel.Size = new System.Drawing.Size(338, 19);
        this.loadingLabel.TabIndex = 3;
        this.Controls.Add(this.loadingLabel);
        this.Controls.Add(this.loadingProgressBar);
        this.loadingLabel.Location = new System.Drawing.Point(9, 34);
        this.loadingLabel.TextAlign = ContentAlignment.MiddleCenter;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = SystemColors.Control;
        this.ClientSize = new System.Drawing.Size(356, 55);
        this.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
        this.Name = "dlgLoading";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;


        loadingProgressBar.Anchor = AnchorStyles.Bottom;
        FormBorderStyle = FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;


        Load += new EventHandler(ProgressForm_Load);
        Shown += new EventHandler(ProgressForm_Shown);
        refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
        FormClosing += new FormClosingEventHandler(ProgressForm_FormClosing);
        this.ResumeLayout(false);
    }
}
