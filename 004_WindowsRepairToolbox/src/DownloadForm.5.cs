/*
 * Backs a WinForms download window for a repair toolbox. A link opens a fixed target, and tab
 * changes move one shared set of panels onto the selected tab page. StartUpdate checks the local
 * copy under the startup folder against downloadUrl and either launches it, deletes and recreates
 * the folder, or asks the user. It then posts form data and starts an asynchronous WebClient
 * download whose progress events drive the labels. The fields isBusy2, isPaused, isInstallPending,
 * webClient, stopwatch, logText and totalBytes are shared, and isBusy2 makes failures append to
 * logText and click startButton8 instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Every click hands the same fixed string to StartProcessByPath, so which link was clicked
        // in e makes no difference.
        StartProcessByPath(Module.bu<string>(1942743881u));
    }

    private void UpdateTabLayout(object sender, EventArgs e)
    {
        // The shared panels live on one tab page at a time; a WinForms control has a single
        // parent, so adding it to another page's collection moves it there.
        int index = GetTabControlSelectedIndex(mainTabs);
        Control.ControlCollection controls = GetControlCollection(GetTabPageAt(GetTabPages(mainTabs), index));

        // Tabs 0 to 3 all receive the common panels; any other index moves nothing and leaves the
        // panels on the page they were last added to.
        if (index == 0 || index == 1 || index == 2 || index == 3)
        {
            AddControlToCollection(controls, statusLabel6);
            AddControlToCollection(controls, headerPanel);
            AddControlToCollection(controls, versionPanel);
            AddControlToCollection(controls, infoPanel);
            AddControlToCollection(controls, statusPanel);
            AddControlToCollection(controls, optionsPanel);
            AddControlToCollection(controls, filePanel);
            AddControlToCollection(controls, pathPanel);
            AddControlToCollection(controls, progressPanel);
            AddControlToCollection(controls, retryButton3);
        }

        // Tabs 1 and 2 also get the option and status groups and size/speed/percent labels, so
        // switching from tab 0 to tab 2 moves fifteen controls.
        if (index == 1 || index == 2)
        {
            AddControlToCollection(controls, optionsGroup);
            AddControlToCollection(controls, statusGroup);
            AddControlToCollection(controls, sizeLabel);
            AddControlToCollection(controls, speedLabel2);
            AddControlToCollection(controls, percentLabel2);
        }
    }

    private void StartUpdate(object sender, EventArgs e)
    {
        try
        {
            // An active client blocks the whole update: warn and stop before any files or flags
            // change.
            if (IsClientActive())
            {
                ShowMessage(Module.bt<string>(3531151380u), Module.bu<string>(387575809u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareClient();

            // In busy mode with an install pending, only the interface is reset and the flag
            // cleared; if the reset throws, the error is shown and the method falls through to the
            // normal update path.
            if (isBusy2 && isInstallPending)
            {
                try
                {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadGlobalSetting(Module.bv<string>(3975910841u));

            // In busy mode, when installPath matches a stored value, this step is skipped by
            // clicking startButton8, before actionButton2 is disabled.
            if (isBusy2 && StringsEqual(installPath, Module.bt<string>(1650662051u)))
            {
                ClickButton(startButton8);
                return;
            }

            // actionButton2 stays disabled while work is under way; every early return below
            // re-enables it, and so does the catch block.
            SetControlEnabled(actionButton2, false);

            // Both branches share one decision chain and differ only in the settings file loaded
            // and the keys passed to Module.
            if (Is64BitOs())
            {
                LoadSettingsFromXml(Module.bw<string>(2374028069u));

                // Missing folder: create it and download. Folder present but file missing: delete
                // and recreate the folder, then download. Remote not larger: keep the local file.
                // Otherwise, refresh without asking in busy or paused mode, or ask the user.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(3025995109u))))
                {
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(1240106848u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(570330938u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(2969659974u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(951102120u)));
                }
                else if (!IsRemoteSizeLargerWithHeader(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1357333222u), fileName), downloadUrl, Module.bw<string>(1670217691u)))
                {
                    SetControlEnabled(actionButton2, true);
                    // Busy mode never launches the program; it advances to the next step through
                    // startButton8.
                    if (isBusy2)
                    {
                        ClickButton(startButton8);
                        return;
                    }
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(1240106848u)), fileName);
                    return;
                }
                else if (isBusy2 || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bt<string>(951102120u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(1240106848u)));
                }
                else
                {
                    // Yes deletes and recreates the folder and goes on to download; No launches
                    // the existing copy; Cancel, or closing the box, only re-enables the button.
                    DialogResult answer = ShowMessage(ConcatFourStrings(Module.bs<string>(281884275u), GetNewLine(), GetNewLine(), Module.bw<string>(754398716u)), Module.bu<string>(3037549820u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(actionButton2, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(951102120u)), fileName);
                        return;
                    }
                    // Any answer other than Yes or No, such as Cancel, ends here without touching
                    // files.
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(actionButton2, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(2969659974u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(1240106848u)));
                }
            }
            else
            {
                // The non-64-bit path repeats the chain above with its own settings file and keys.
                LoadSettingsFromXml(Module.bs<string>(3148480u));

                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(2969659974u))))
                {
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(1240106848u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1357333222u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1025173599u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(951102120u)));
                }
                else if (!IsRemoteSizeLargerWithHeader(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(58367717u), fileName), downloadUrl, Module.bu<string>(2946196896u)))
                {
                    SetControlEnabled(actionButton2, true);
                    if (isBusy2)
                    {
                        ClickButton(startButton8);
                        return;
                    }
                    LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(2969659974u)), fileName);
                    return;
                }
                else if (isBusy2 || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1025173599u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(951102120u)));
                }
                else
                {
                    DialogResult answer = ShowMessage(ConcatFourStrings(Module.bv<string>(2034126694u), GetNewLine(), GetNewLine(), Module.bs<string>(1843444283u)), Module.bt<string>(4051848773u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(actionButton2, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(2969659974u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(actionButton2, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(3025995109u)), true);
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bs<string>(3025995109u)));
                }
            }

            // The download starts only if PostFormData succeeds; on failure, busy mode logs a line
            // and moves on, while interactive mode shows an error.
            if (!PostFormData(downloadUrl, Module.bs<string>(1912528648u)))
            {
                if (isBusy2)
                {
                    SetControlEnabled(actionButton2, true);
                    logText = ConcatThreeStrings(logText, Module.bu<string>(2854843972u), GetNewLine());
                    ClickButton(startButton8);
                    return;
                }
                ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(4157379272u), GetNewLine(), GetNewLine(), Module.bv<string>(1075625832u)), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bt<string>(2369885945u));
                SetControlEnabled(actionButton2, true);
                return;
            }

            // The client is also stored in webClient so the rest of the form can reach the running
            // download; the catch block resets the field to null.
            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                // Three request headers are set before the download; one of them carries
                // requestHeaderValue.
                AddNameValue(GetWebClientHeaders(webClient), Module.bt<string>(1542824733u), Module.bv<string>(1703669032u));
                AddNameValue(GetWebClientHeaders(webClient), Module.bu<string>(2579011084u), requestHeaderValue);
                AddNameValue(GetWebClientHeaders(webClient), Module.bw<string>(2968219827u), Module.bu<string>(2946196896u));
                // Handlers are attached before DownloadFileAsyncToPath so that no progress or
                // completion event is missed.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted));
                AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress));
                // The stopwatch starts right before the request, so OnDownloadProgress measures
                // speed from the start of the transfer.
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bt<string>(2470092631u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the checks, the post or the download setup lands here; the
            // failure path is again chosen by isBusy2.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(actionButton2, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(2854843972u), GetNewLine());
                ClickButton(startButton8);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(actionButton2, true);
            }
        }
    }

    private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the bytes received divided by 1024, then by elapsed seconds: 2,097,152 bytes
        // after 4 seconds gives 2048 / 4 = 512.
        speedLabel.Text = string.Format(Module.bs<string>(2467724074u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bt<string>(3198834028u)));
        // ProgressPercentage is copied straight into the bar's Value, so the bar is expected to
        // keep its range covering 0 to 100.
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638u);
        // Received and total sizes are shown in megabytes: 5,242,880 bytes / 1024 / 1024 = 5.
        statusLabel.Text = string.Format(Module.bs<string>(3143678363u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(749163905u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(975062149u)));
        // Each progress event overwrites totalBytes with the size the download reports as its
        // total, for use outside this handler.
        totalBytes = e.TotalBytesToReceive;
    }
}
