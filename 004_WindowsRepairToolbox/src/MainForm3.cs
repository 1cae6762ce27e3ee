/*
 * A small fixed-size progress window that mirrors three static fields, written elsewhere, into its
 * label, progress bar and title. A 25 ms timer copies the fields into the controls on each tick.
 * When the form is first shown, it opens DownloadForm and hides itself. Load may replace the icon
 * with icon.png from the startup folder. A user close shows a warning and then kills the whole
 * process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public class MainForm3 : Form
{
    // Variables to hold logging
    public static string StatusText = ""; // To put into string and log in textbox
    /// <summary>
    /// Must stay within the bar's default range of 0 to 100; a value such as 150 makes the tick
    /// throw, which stops the timer for good.
    /// </summary>
    public static int ProgressValue = 0; // Use for progress bar
    public static string TitleSuffix = ""; // Appended to the window title

    private IContainer components;
    private ProgressBar progressBar1;
    private Timer timer1;
    private Label statu;

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr handle);

    /// <summary>
    /// Windows Repair Toolbox progress bar form.
    /// </summary>
    public MainForm3()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs on the UI thread. Any exception, such as an out-of-range ProgressValue, stops the timer
    /// and shows the message, so the display freezes at its last values.
    /// </summary>
    private void Timer1_Tick(object sender, EventArgs e)
    {
        // Place this into tick event so label will self update
        try
        {
            this.statu.Text = MainForm3.StatusText; // Update label to show what is being done
            this.progressBar1.Value = MainForm3.ProgressValue; // Update progress bar
            // Replaces the title set in Something_Shown; a suffix of " (2)" gives "Toolbox Scans
            // Finished (2)".
            this.Text = "Toolbox Scans Finished" + MainForm3.TitleSuffix;
        }
        catch (Exception ex)
        {
            // Stop the timer
            if (timer1.Enabled == true)
                timer1.Stop();

            // Error with timer
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void Something_Load(object sender, EventArgs e)
    {
        try
        {
            // Added just in case it becomes necessary to return to program path
            string folderregrest = Application.StartupPath;
            if (File.Exists(folderregrest + "\\icon.png"))
            {
                // Set Icon Form
                using (Bitmap bm = new Bitmap(folderregrest + "\\icon.png"))
                {
                    // GetHicon creates an unmanaged icon handle that the caller owns, and
                    // Icon.FromHandle does not take ownership of it, so the finally block below
                    // must destroy it.
                    IntPtr hIcon = bm.GetHicon();
                    try
                    {
                        using (Icon tmp = Icon.FromHandle(hIcon))
                        {
                            // A clone is kept because tmp is disposed and hIcon is destroyed right
                            // after this line.
                            this.Icon = (Icon)tmp.Clone();
                        }
                    }
                    finally
                    {
                        DestroyIcon(hIcon);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void Something_Shown(object sender, EventArgs e)
    {
        try
        {
            // Reset title bar of label and progress bar
            this.Text = "Please wait, scans are running.";
            this.progressBar1.Value = 0;
            this.statu.Text = "Please wait...";

            // Start timer
            timer1.Enabled = true;

            // Call Windows Repair Toolbox main application
            this.Refresh();
            DownloadForm downloadForm = new DownloadForm();
            downloadForm.Show();
            // Hide does not close the form, so Something_FormClosing is not raised here.
            this.Hide();

            // Stops the timer started above before this handler returns.
            timer1.Stop();
        }
        catch (Exception ex)
        {
            try
            {
                // Stop the timer
                if (timer1.Enabled == true)
                    timer1.Stop();

                // Error with toolbox start
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // If showing the message or exiting throws, the nested catch falls back to killing
                // the process.
                Application.Exit();
            }
            catch (Exception)
            {
                try
                {
                    Process currentProc = Process.GetCurrentProcess();
                    currentProc.Kill();
                }
                catch (Exception)
                { }
            }
        }
    }

    /// <summary>
    /// Only UserClosing is handled; closes for other reasons, such as Application.Exit, go ahead
    /// normally.
    /// </summary>
    private void Something_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Prevent Process from being closed
        if (e.CloseReason == CloseReason.UserClosing)
        {
            // Return final message
            try
            {
                MessageBox.Show("Warning!\n\nPlease wait while the Windows Toolbox scans your computer.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            catch (Exception)
            { }
            try
            {
                Process currentProc = Process.GetCurrentProcess();
                // Killing the process ends it immediately, so e.Cancel is never set and the close
                // never completes.
                currentProc.Kill();
            }
            catch (Exception)
            { }
        }
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the timer through the components container.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm3));
        this.progressBar1 = new ProgressBar();
        this.timer1 = new Timer(this.components);
        this.statu = new Label();
        this.SuspendLayout();
        // 
        // progressBar1
        // 
        this.progressBar1.Anchor = AnchorStyles.Bottom;
        this.progressBar1.Location = new Point(9, 10);
        this.progressBar1.Name = "progressBar1";
        this.progressBar1.Size = new Size(338, 23);
        this.progressBar1.TabIndex = 2;
        // 
        // timer1
        // 
        this.timer1.Interval = 25;
        this.timer1.Tick += new EventHandler(this.Timer1_Tick);
        // 
        // statu
        // 
        this.statu.Location = new Point(9, 34);
        this.statu.Name = "statu";
        this.statu.Size = new Size(338, 19);
        this.statu.TabIndex = 3;
        this.statu.TextAlign = ContentAlignment.MiddleCenter;
        // 
        // MainForm3
        // 
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = SystemColors.Control;
        this.ClientSize = new Size(356, 55);
        this.Controls.Add(this.statu);
        this.Controls.Add(this.progressBar1);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "MainForm3";
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.FormClosing += new FormClosingEventHandler(this.Something_FormClosing);
        this.Load += new EventHandler(this.Something_Load);
        this.Shown += new EventHandler(this.Something_Shown);
        this.ResumeLayout(false);
    }
}
