/*
 * Four BackgroundWorker job pairs unpack a downloaded zip archive and then react to the outcome on
 * the UI thread. Each DoWork handler builds the archive path from the startup folder, a stored
 * path piece and the shared fileName field, and extracts every entry into a folder under the
 * startup path. Each matching Completed handler removes the archive. It then either launches a
 * program with targetPath, or, while isBusy is set, passes a button to ClickButton so the next
 * step of a batch runs. Failures are appended to logText during a batch or shown in a message
 * otherwise, and the progress controls are reset in every case.
 */
using Ionic.Zip;
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs on the worker thread and sets no control text itself. Any exception thrown here ends
    /// the job and reaches ExtractEntriesCompleted as its error.
    /// </summary>
    private void ExtractEntriesWork(object sender, DoWorkEventArgs e)
    {
        // The archive path is the startup folder, then a stored piece, then fileName. The
        // Completed handler reads fileName again to find the file to delete, so fileName must not
        // change while the job runs.
        string _NETZipFilePath = ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1250146311u), fileName);
        string _ExtractToDirectoryPath = ConcatText(GetStartupPath(), Module.bs<string>(3648840047u));
        // Declared null before the try so the finally block can tell whether the entry enumerator
        // was ever obtained.
        System.Collections.Generic.IEnumerator<ZipEntry> _Enumerator = null;
        // Opened outside the try. If opening fails there is nothing to release, and the exception
        // goes straight to the worker as the job's error.
        Ionic.Zip.ZipFile _Zip = OpenZipFile(_NETZipFilePath);
        try
        {
            _Enumerator = GetZipEntries(_Zip);
            // Walks the entries one by one. An archive with no entries extracts nothing, and the
            // job still completes without an error.
            while (MoveToNextItem(_Enumerator))
            {
                // Every entry is written under the same target folder. The first entry that fails
                // stops the loop and leaves the entries already written in place; its exception
                // becomes the job's error.
                ExtractZipEntry(_Enumerator.Current, _ExtractToDirectoryPath);
            }
        }
        finally
        {
            // The enumerator is disposed before the archive it walks, and only if it was created.
            if (_Enumerator != null)
            {
                DisposeObject(_Enumerator);
            }
            if (_Zip != null)
            {
                // Disposing the archive here, on success or failure, releases it before the
                // Completed handler tries to delete the file.
                DisposeObject(_Zip);
            }
        }
    }
    /// <summary>
    /// Called on the UI thread after ExtractEntriesWork ends. The error read from e decides between
    /// the success path and the failure path.
    /// </summary>
    private void ExtractEntriesCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A null error means the loop above finished for every entry.
        if (GetAsyncError(e) == null)
        {
            try
            {
                // LinkNewButton is enabled first, before the delete and launch steps below that
                // may throw.
                SetControlEnabled(LinkNewButton, true);
                // Once the archive has been unpacked, it is removed if it still exists.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1250146311u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2098500697u), fileName));
                }
                // isBusy picks between a single run and a batch. Outside a batch, a program under
                // the startup folder is started with targetPath. Inside a batch nothing is
                // launched, and BrowseButton2 is handed to ClickButton to move on.
                if (!isBusy)
                {
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(2172820974u)), targetPath);
                }
                else
                {
                    ClickButton(BrowseButton2);
                }
                // Whichever branch ran, the status, byte, speed and percent labels get fixed texts
                // and the bar drops back to 0 for the next job.
                SetControlText(statusLabel, Module.bt<string>(2163688915u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                // A failure in the delete or launch steps is handled like a failed extraction. In
                // a batch it is logged and the batch continues with BrowseButton2; otherwise the
                // exception message is shown.
                if (isBusy)
                {
                    SetControlEnabled(LinkNewButton, true);
                    // Each logged failure adds one line: the current log, a stored message, then a
                    // line break.
                    logText = ConcatThreeStrings(logText, Module.bv<string>(3931846208u), GetNewLine());
                    ClickButton(BrowseButton2);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SetControlText(statusLabel, Module.bu<string>(4146478717u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // The worker threw, so the archive is not deleted on this path and nothing is
            // launched.
            if (isBusy)
            {
                SetControlEnabled(LinkNewButton, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(2760098206u), GetNewLine());
                ClickButton(BrowseButton2);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
            SetControlText(statusLabel, Module.bu<string>(4146478717u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
            SetControlText(speedLabel2, Module.bv<string>(4096091595u));
            SetControlText(percentLabel2, Module.bv<string>(3087092840u));
            SetControlText(messageLabel, "");
            // Enabled again after the resets so the button also returns outside a batch, where the
            // call in the busy branch did not run.
            SetControlEnabled(LinkNewButton, true);
        }
    }
    /// <summary>
    /// Same extraction loop as ExtractEntriesWork, with its own archive path piece and target
    /// folder. Its outcome goes to VerifyEntriesCompleted.
    /// </summary>
    private void VerifyEntriesWork(object sender, DoWorkEventArgs e)
    {
        string _NETZipFilePath = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(19691456u), fileName);
        string _ExtractToDirectoryPath = ConcatText(GetStartupPath(), Module.bt<string>(1131486181u));
        System.Collections.Generic.IEnumerator<ZipEntry> _Enumerator = null;
        Ionic.Zip.ZipFile _Zip = OpenZipFile(_NETZipFilePath);
        try
        {
            _Enumerator = GetZipEntries(_Zip);
            while (MoveToNextItem(_Enumerator))
            {
                // As in the other jobs, the first failing entry stops the loop and becomes the
                // job's error.
                ExtractZipEntry(_Enumerator.Current, _ExtractToDirectoryPath);
            }
        }
        finally
        {
            if (_Enumerator != null)
            {
                DisposeObject(_Enumerator);
            }
            if (_Zip != null)
            {
                DisposeObject(_Zip);
            }
        }
    }
    /// <summary>
    /// Unlike the other Completed handlers, the success path splits on whether the operating system
    /// is 64-bit. That choice sets which configuration is loaded, which path pieces the cleanup
    /// uses, and which program starts.
    /// </summary>
    private void VerifyEntriesCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    // LoadConfigXml runs before BrowseButton2 is enabled. If loading throws, the
                    // catch below enables the button only during a batch.
                    LoadConfigXml(Module.bw<string>(2835806615u));
                    SetControlEnabled(BrowseButton2, true);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1045590343u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(19691456u), fileName));
                    }
                    if (!isBusy)
                    {
                        // The launched path ends with whatever GetFileNameWithoutExtension returns
                        // for fileName, placed after the stored piece.
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2116881352u), GetFileNameWithoutExtension(fileName)), targetPath);
                    }
                    else
                    {
                        // In a batch, this job hands on to ExtractButton instead of launching
                        // anything.
                        ClickButton(ExtractButton);
                    }
                    SetControlText(statusLabel, Module.bt<string>(2163688915u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                    SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                    SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    // The other branch repeats the same steps with a different configuration,
                    // different path pieces and its own status text.
                    LoadConfigXml(Module.bv<string>(3300687215u));
                    SetControlEnabled(BrowseButton2, true);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2116881352u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2116881352u), fileName));
                    }
                    if (!isBusy)
                    {
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1045590343u), GetFileNameWithoutExtension(fileName)), targetPath);
                    }
                    else
                    {
                        ClickButton(ExtractButton);
                    }
                    SetControlText(statusLabel, Module.bv<string>(347794699u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bw<string>(933747176u));
                    SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // In a batch, the failure is logged and the batch continues with ExtractButton.
                // Outside one, only the exception message is shown.
                if (isBusy)
                {
                    SetControlEnabled(BrowseButton2, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(213094539u), GetNewLine());
                    ClickButton(ExtractButton);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SetControlText(statusLabel, Module.bw<string>(297177768u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                // BrowseButton2 is enabled here only during a batch; the call after the resets
                // covers the other case.
                SetControlEnabled(BrowseButton2, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(3684582136u), GetNewLine());
                ClickButton(ExtractButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
            SetControlText(statusLabel, Module.bs<string>(1096461824u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
            SetControlText(speedLabel2, Module.bw<string>(933747176u));
            SetControlText(percentLabel2, Module.bu<string>(2562652918u));
            SetControlText(messageLabel, "");
            // Enabled after the resets so the button comes back whichever way the error was
            // reported.
            SetControlEnabled(BrowseButton2, true);
        }
    }
    /// <summary>
    /// Third copy of the extraction job, with its own archive and target paths.
    /// ScanEntriesCompleted receives its result.
    /// </summary>
    private void ScanEntriesWork(object sender, DoWorkEventArgs e)
    {
        string _NETZipFilePath = ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1355780176u), fileName);
        string _ExtractToDirectoryPath = ConcatText(GetStartupPath(), Module.bu<string>(1794784505u));
        System.Collections.Generic.IEnumerator<ZipEntry> _Enumerator = null;
        Ionic.Zip.ZipFile _Zip = OpenZipFile(_NETZipFilePath);
        try
        {
            _Enumerator = GetZipEntries(_Zip);
            while (MoveToNextItem(_Enumerator))
            {
                ExtractZipEntry(_Enumerator.Current, _ExtractToDirectoryPath);
            }
        }
        finally
        {
            if (_Enumerator != null)
            {
                DisposeObject(_Enumerator);
            }
            if (_Zip != null)
            {
                DisposeObject(_Zip);
            }
        }
    }
    /// <summary>
    /// ExtractButton is the control this handler re-enables, and CloseButton3 is the one it hands
    /// to ClickButton to continue a batch.
    /// </summary>
    private void ScanEntriesCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(ExtractButton, true);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3268612200u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3166235470u), fileName));
                }
                // Outside a batch, a program under the startup folder is launched with targetPath.
                // In a batch, CloseButton3 is handed on instead.
                if (!isBusy)
                {
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(2676914517u)), targetPath);
                }
                else
                {
                    ClickButton(CloseButton3);
                }
                SetControlText(statusLabel, Module.bw<string>(297177768u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                // A failure after the worker succeeded is logged and the batch continues during a
                // batch; otherwise its message is shown.
                if (isBusy)
                {
                    SetControlEnabled(ExtractButton, true);
                    logText = ConcatThreeStrings(logText, Module.bu<string>(1840567443u), GetNewLine());
                    ClickButton(CloseButton3);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SetControlText(statusLabel, Module.bu<string>(4146478717u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // The worker's error is logged during a batch or shown otherwise. ExtractButton ends
            // up enabled either way through the call after the resets.
            if (isBusy)
            {
                SetControlEnabled(ExtractButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(3743613765u), GetNewLine());
                ClickButton(CloseButton3);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
            SetControlText(statusLabel, Module.bt<string>(2163688915u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
            SetControlText(speedLabel2, Module.bv<string>(4096091595u));
            SetControlText(percentLabel2, Module.bs<string>(4265007045u));
            SetControlText(messageLabel, "");
            SetControlEnabled(ExtractButton, true);
        }
    }
    /// <summary>
    /// Fourth copy of the extraction job, differing only in its stored path pieces.
    /// CountEntriesCompleted receives its outcome.
    /// </summary>
    private void CountEntriesWork(object sender, DoWorkEventArgs e)
    {
        string _NETZipFilePath = ConcatThreeStrings(GetStartupPath(), Module.bt<string>(4023514860u), fileName);
        string _ExtractToDirectoryPath = ConcatText(GetStartupPath(), Module.bs<string>(1230001778u));
        System.Collections.Generic.IEnumerator<ZipEntry> _Enumerator = null;
        Ionic.Zip.ZipFile _Zip = OpenZipFile(_NETZipFilePath);
        try
        {
            _Enumerator = GetZipEntries(_Zip);
            while (MoveToNextItem(_Enumerator))
            {
                ExtractZipEntry(_Enumerator.Current, _ExtractToDirectoryPath);
            }
        }
        finally
        {
            // Same cleanup order as the other jobs: the enumerator first, then the archive.
            if (_Enumerator != null)
            {
                DisposeObject(_Enumerator);
            }
            if (_Zip != null)
            {
                DisposeObject(_Zip);
            }
        }
    }
    /// <summary>
    /// Last handler of the set. cancelButton is the control it re-enables, and OpenFileBrowseButton
    /// is the one it hands on during a batch.
    /// </summary>
    private void CountEntriesCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(cancelButton, true);
                // After a clean extraction, the archive named by fileName is removed so a later
                // run starts without it.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3510156962u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3510156962u), fileName));
                }
                if (!isBusy)
                {
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(1358621175u)), targetPath);
                }
                else
                {
                    ClickButton(OpenFileBrowseButton);
                }
                SetControlText(statusLabel, Module.bs<string>(1096461824u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                // During a batch, a failure in the delete or launch steps is logged and the run
                // goes on with OpenFileBrowseButton; otherwise its message is shown.
                if (isBusy)
                {
                    SetControlEnabled(cancelButton, true);
                    logText = ConcatThreeStrings(logText, Module.bv<string>(1896889563u), GetNewLine());
                    ClickButton(OpenFileBrowseButton);
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                SetControlText(statusLabel, Module.bs<string>(1096461824u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // A worker error ends here. During a batch it is written to logText and
            // OpenFileBrowseButton continues the run; otherwise the user sees the error text.
            if (isBusy)
            {
                SetControlEnabled(cancelButton, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(3893113936u), GetNewLine());
                ClickButton(OpenFileBrowseButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
            SetControlText(statusLabel, Module.bw<string>(297177768u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
            SetControlText(speedLabel2, Module.bu<string>(3038667837u));
            SetControlText(percentLabel2, Module.bt<string>(1241430882u));
            SetControlText(messageLabel, "");
            // Enabled after the resets, so cancelButton is usable whichever way the error was
            // reported.
            SetControlEnabled(cancelButton, true);
        }
    }
}
