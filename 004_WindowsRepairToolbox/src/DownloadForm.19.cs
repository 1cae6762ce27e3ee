/*
 * Prepares a local folder and starts an asynchronous download from downloadUrl, then shows its
 * progress on the form. StartDownload3 stops at once while IsClientActive reports true. Otherwise
 * it picks settings and folder paths according to Is64BitOs. It then uses existing files, a
 * remote-size comparison, the isBusy2 and isPaused flags or a Yes/No/Cancel prompt to decide among
 * clearing and recreating the folder, launching an existing executable, or handing off to
 * retryButton2. It checks the URL with TryDownloadFile before wiring OnDownloadCompleted17 and
 * OnDownloadProgressChanged13 to a new WebClient and starting the shared stopwatch, which the
 * progress handler reads to compute speed.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Event handler. When isBusy2 is set, failures and the case where the remote file is not
    /// larger lead to a click on retryButton2 instead of a message box. From the point
    /// cancelButton12 is disabled, every early return re-enables it; the path that starts the
    /// download leaves it disabled.
    /// </summary>
    private void StartDownload3(object sender, EventArgs e)
    {
        // Any exception in the steps below reaches the outer catch, which clears webClient and
        // then either retries or shows the message.
        try
        {
            // Leaves before any flags, folders or buttons are touched, showing only a warning.
            if (IsClientActive())
            {
                ShowMessage(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2112275977", "0"), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("27903246", "0978366838665061"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // PrepareDownload runs first; isBusy2 and isInstallPending are read only after it
            // returns.
            PrepareDownload();
            // With both flags set, the interface is reset and isInstallPending cleared so the next
            // call goes further. If ResetInterface throws, the error is shown and execution falls
            // through to the rest of the method with isInstallPending still true.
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

            LoadGlobalSetting(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3642762440", "028843853783961509"));
            // In isBusy2 mode, an installPath equal to this resource string skips all folder and
            // download work and goes straight to retryButton2.
            if (isBusy2 && StringsEqual(installPath, global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1650662051", "0")))
            {
                ClickButton(retryButton2);
                return;
            }

            // Disabled while the folder checks and the URL check run.
            SetControlEnabled(cancelButton12, false);
            // The 64-bit and 32-bit branches have the same shape but use different settings
            // resources and path keys, and they differ in one case noted below.
            if (Is64BitOs())
            {
                LoadSettingsFromXml(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("465869215", "0"));
                // The folder already exists, so decide whether its contents can stay.
                if (DirectoryExists(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1348590474", "0"))))
                {
                    // Without the expected file the folder is replaced outright, with no prompt
                    // and no size check.
                    if (!FileExists(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("748108686", "0"))))
                    {
                        // Deletion is recursive. The path created afterwards is resolved from a
                        // different resource key than the one deleted.
                        DeleteDirectory(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1348590474", "0")), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2272824044", "0")));
                    }
                    else if (!IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("887954754", "0")), downloadUrl))
                    {
                        // Reached when IsRemoteSizeLarger reports that the remote file at
                        // downloadUrl is not larger than the local one. In isBusy2 mode no
                        // download happens and retryButton2 takes over.
                        if (isBusy2)
                        {
                            SetControlEnabled(cancelButton12, true);
                            ClickButton(retryButton2);
                            return;
                        }

                        // Outside isBusy2 mode this 64-bit branch clears and recreates the folder
                        // and continues to the download.
                        SetControlEnabled(cancelButton12, true);
                        DeleteDirectory(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2851531564", "0")), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2272824044", "0")));
                    }
                    else if (isBusy2 || isPaused)
                    {
                        // Either flag replaces the folder without asking the user.
                        DeleteDirectory(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3857902739", "0")), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2272824044", "0")));
                    }
                    else
                    {
                        // The message joins two resource strings with a blank line between them.
                        // No launches the existing executable and stops. Yes replaces the folder
                        // and continues to the download.
                        DialogResult dialogResult = ShowMessage(ConcatFourStrings(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2548537028", "0"), GetNewLine(), GetNewLine(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("754398716", "0")), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("164527399", "0"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton12, true);
                            LaunchExecutable(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2851531564", "0")), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2758513667", "0"));
                            return;
                        }

                        // Cancel, or closing the box, stops here with no folder changes.
                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton12, true);
                            return;
                        }

                        DeleteDirectory(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1750798833", "0")), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2851531564", "0")));
                    }
                }
                else
                {
                    // No folder yet, so it is created and the download follows.
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2851531564", "0")));
                }
            }
            else
            {
                // 32-bit counterpart, with its own settings resource and path keys.
                LoadSettingsFromXml(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3855093722", "0"));
                if (DirectoryExists(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2272824044", "0"))))
                {
                    if (!FileExists(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2067924825", "0"))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1750798833", "0")), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2851531564", "0")));
                    }
                    else if (!IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("147189819", "0")), downloadUrl))
                    {
                        if (isBusy2)
                        {
                            SetControlEnabled(cancelButton12, true);
                            ClickButton(retryButton2);
                            return;
                        }

                        // Unlike the 64-bit branch, outside isBusy2 mode the existing executable
                        // is launched instead of downloading again.
                        SetControlEnabled(cancelButton12, true);
                        LaunchExecutable(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1348590474", "0")), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1022163482", "0"));
                        return;
                    }
                    else if (isBusy2 || isPaused)
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2851531564", "0")), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2272824044", "0")));
                    }
                    else
                    {
                        DialogResult dialogResult = ShowMessage(ConcatFourStrings(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3128952025", "0"), GetNewLine(), GetNewLine(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("754398716", "0")), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("404415395", "0"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton12, true);
                            LaunchExecutable(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1750798833", "0")), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1022163482", "0"));
                            return;
                        }

                        if (dialogResult != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton12, true);
                            return;
                        }

                        // After Yes, the deleted path and the created path come from different
                        // resource keys, as in the 64-bit branch.
                        DeleteDirectory(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2272824044", "0")), true);
                        CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3857902739", "0")));
                    }
                }
                else
                {
                    // No folder yet, so it is created before the download.
                    CreateDirectoryPath(ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2272824044", "0")));
                }
            }

            // TryDownloadFile on downloadUrl must succeed before the asynchronous transfer starts.
            // The folder has already been deleted or created by this point.
            if (Is64BitOs())
            {
                LoadSettingsFromXml(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3194553416", "0"));
                if (!TryDownloadFile(downloadUrl))
                {
                    // Interactive case: an error box with an extra option string, then stop. In
                    // isBusy2 mode a line is appended to logText and retryButton2 is clicked
                    // instead.
                    if (!isBusy2)
                    {
                        ShowMessageWithOptions(ConcatFourStrings(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1867796910", "0"), GetNewLine(), GetNewLine(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1794045949", "0")), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3031670019", "0"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("4166669910", "1181399038959377"));
                        SetControlEnabled(cancelButton12, true);
                        return;
                    }

                    SetControlEnabled(cancelButton12, true);
                    logText = ConcatThreeStrings(logText, global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("382598428", "0"), GetNewLine());
                    ClickButton(retryButton2);
                    return;
                }
            }
            else
            {
                LoadSettingsFromXml(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3591771910", "0"));
                if (!TryDownloadFile(downloadUrl))
                {
                    // Same failure handling as the 64-bit branch, with its own message and log
                    // resources.
                    if (!isBusy2)
                    {
                        ShowMessageWithOptions(ConcatFourStrings(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3332844317", "0"), GetNewLine(), GetNewLine(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("1794045949", "0")), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3446774688", "0"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2836829155", "0"));
                        SetControlEnabled(cancelButton12, true);
                        return;
                    }

                    SetControlEnabled(cancelButton12, true);
                    logText = ConcatThreeStrings(logText, global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2230082435", "0"), GetNewLine());
                    ClickButton(retryButton2);
                    return;
                }
            }

            if (Is64BitOs())
            {
                LoadSettingsFromXml(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("4162363931", "0"));
                // The new client is stored in the webClient field as well as the local, so the
                // catch block can clear the field on error.
                WebClient client = webClient = CreateWebClient();
                try
                {
                    // Both handlers are attached before the transfer starts. The stopwatch is
                    // started just before it, so the speed shown by OnDownloadProgressChanged13 is
                    // measured from that moment.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted17));
                    AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged13));
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3117041669", "0")));
                }
                finally
                {
                    // The finally block disposes client once the call that starts the transfer
                    // returns; client is null only if CreateWebClient returned null.
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }
            }
            else
            {
                // Same sequence as the 64-bit branch, differing only in the settings resource and
                // target file key.
                LoadSettingsFromXml(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3409518785", "06441445133197648"));
                WebClient client = webClient = CreateWebClient();
                try
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted17));
                    AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged13));
                    StartStopwatch(stopwatch);
                    DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3292699430", "0")));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }
            }
        }
        catch (Exception ex3)
        {
            // Cleared on any failure in the steps above, including those before a client was
            // created.
            webClient = null;
            // isBusy2 mode logs the failure and retries; otherwise the exception message is shown.
            if (isBusy2)
            {
                SetControlEnabled(cancelButton12, true);
                logText = ConcatThreeStrings(logText, global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2936466823", "0"), GetNewLine());
                ClickButton(retryButton2);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex3), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            // Runs in both cases, so the button is re-enabled after any exception.
            SetControlEnabled(cancelButton12, true);
        }
    }

    /// <summary>
    /// Runs for each progress event raised by the client and refreshes the bar, three labels and
    /// totalBytes.
    /// </summary>
    private void OnDownloadProgressChanged13(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds. For example, 2,048,000
        // bytes after 4 s gives 2000 / 4 = 500. At zero elapsed seconds the double division gives
        // Infinity, or NaN if no bytes have arrived yet.
        speedLabel.Text = string.Format(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("4266235917", "0"), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("592865034", "0")));
        // The percentage is assigned directly, so the bar's Minimum and Maximum must include it or
        // the setter throws.
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("67003243", "0");
        // Sizes are bytes / 1024 / 1024. For example, 5,242,880 bytes becomes 5.0 before the
        // resource format string is applied.
        statusLabel.Text = string.Format(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("3414419902", "0"), (e.BytesReceived / 1024.0 / 1024.0).ToString(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("417742439", "12867056")), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(global::Windows_Repair_ModularRewrite_v30.Resources.Strings.Get("2946098334", "09244633")));
        // Keeps the latest total in a field, overwritten on every event.
        totalBytes = e.TotalBytesToReceive;
    }
}
