/*
 * Refreshes a downloaded tool kept under the application's startup folder and then starts it. The
 * click handler checks the local folder and file, reads a version from a web page, decides whether
 * to download again, and either launches the existing copy or starts a download. The progress
 * handler then fills the speed, percent and size labels. Both rely on shared form state:
 * webClient, stopwatch, totalBytes, and isBusy, which switches between silent chained runs and
 * interactive dialogs.
 */
using OpenHardwareMonitor.Hardware;
using OpenHardwareMonitor.Hardware.CPU;
using System;

public partial class DownloadForm : System.Windows.Forms.Form
{
    private void StartDownload5(object sender, System.EventArgs e)
    {
        bool needsUpdate = false;
        try
        {
            // If HasWebClient reports true, the user sees a warning and the method stops before
            // changing any state.
            if (HasWebClient())
            {
                ShowMessageBox(Module.cb<string>(3731355809u), Module.bx<string>(691040174u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }
            // The button stays disabled during the whole check, and each exit path below turns it
            // back on.
            SetControlEnabled(this.ViewActionButton9, false);
            LoadConfig(Module.bx<string>(3184320398u));
            // A missing folder is created and control falls through to the download. A folder
            // without the target file is deleted and recreated instead.
            if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(2295626649u))))
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(2295626649u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.ca<string>(903555255u), this.targetPath)))
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3098299695u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(2909395167u)));
            }
            else
            {
                // Without a connection, needsUpdate stays false, so the existing local copy is
                // used.
                if (IsInternetAvailable())
                {
                    System.Net.WebClient client = this.webClient = CreateWebClient();
                    try
                    {
                        string page = string.Empty;
                        page = DownloadText(this.webClient, this.sourceUrl);
                        // A regex match against the downloaded page gives the remote version,
                        // which NeedsUpdate compares with the local file. A page with no match
                        // leaves needsUpdate false.
                        System.Text.RegularExpressions.Match match = MatchText(CreateRegex(Module.bx<string>(2121107629u)), page);
                        if (IsSuccess(match))
                        {
                            string remoteVersion = ObjectToText(match);
                            needsUpdate = NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.cb<string>(3794496737u), this.targetPath), remoteVersion);
                        }
                    }
                    finally
                    {
                        if (client != null)
                        {
                            DisposeResource(client);
                        }
                    }
                    // The field is cleared only after the client has been disposed in the finally
                    // block, so it never points at a disposed client once this block ends.
                    this.webClient = null;
                }
                if (!needsUpdate)
                {
                    SetControlEnabled(this.ViewActionButton9, true);
                    // In busy mode, clicking NetworkActionButton42 moves on to the next step
                    // without launching anything.
                    if (this.isBusy)
                    {
                        ClickButton(this.NetworkActionButton42);
                    }
                    else
                    {
                        RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(1713421945u)), this.targetPath);
                    }
                    return;
                }
                // Busy mode resets the folder silently. Interactive mode asks first.
                if (this.isBusy)
                {
                    DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(3181512650u)), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(3181512650u)));
                }
                else
                {
                    System.Windows.Forms.DialogResult answer = ShowMessageBox(JoinFourStrings(Module.bz<string>(3355341926u), GetNewLine(), GetNewLine(), Module.cb<string>(2061277153u)), Module.cc<string>(685437449u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    // No launches the current copy without updating.
                    if (answer == System.Windows.Forms.DialogResult.No)
                    {
                        SetControlEnabled(this.ViewActionButton9, true);
                        RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(3098299695u)), this.targetPath);
                        return;
                    }
                    // Cancel, or any result other than Yes, re-enables the button and stops
                    // without downloading.
                    if (answer != System.Windows.Forms.DialogResult.Yes)
                    {
                        SetControlEnabled(this.ViewActionButton9, true);
                        return;
                    }
                    DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(2909395167u)), true);
                    EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(2909395167u)));
                }
            }
            // A false result is handled the same way as an exception: busy mode appends to logText
            // and moves on, while interactive mode shows an error.
            if (!DownloadFile(this.sourceUrl))
            {
                if (this.isBusy)
                {
                    SetControlEnabled(this.ViewActionButton9, true);
                    this.logText = JoinThreeStrings(this.logText, Module.ca<string>(740435986u), GetNewLine());
                    ClickButton(this.NetworkActionButton42);
                }
                else
                {
                    ShowMessageWithOptions(JoinFourStrings(Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.cc<string>(3684825448u)), Module.bz<string>(3695206019u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.bx<string>(4264379655u));
                    SetControlEnabled(this.ViewActionButton9, true);
                }
            }
        }
        catch (System.Exception ex)
        {
            // The field is cleared here because an exception inside the using block skips the
            // normal reset.
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.ViewActionButton9, true);
                this.logText = JoinThreeStrings(this.logText, Module.cb<string>(1357807090u), GetNewLine());
                ClickButton(this.NetworkActionButton42);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), string.Empty, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(this.ViewActionButton9, true);
        }
    }

    private void OnDownloadProgressChanged19(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // The speed is kilobytes per elapsed second on the stopwatch. For example, 2,097,152 bytes
        // after 4 seconds gives 2048 / 4 = 512.
        this.speedLabel2.Text = string.Format(Module.bz<string>(3378851969u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1532440851u);
        // Both sizes are shown in megabytes, so 5,242,880 bytes appears as 5.
        this.sizeLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cb<string>(556354636u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)));
        // The expected total is saved on each progress event, so later code on this form can read
        // the last reported size.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
