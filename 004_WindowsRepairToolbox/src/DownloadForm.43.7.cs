/*
 * Runs the unpacking work and the follow-up for several tool downloads on DownloadForm. Three
 * DoWork handlers open a zip in the startup folder, named from fileName, and extract every entry
 * into a folder there. Four RunWorkerCompleted handlers then delete that archive, re-enable a
 * button, and either launch a program with targetPath or, when isBusy is set, click another button
 * so a batch run moves on to its next step. Each completed handler also resets statusLabel,
 * progressBar2 and the byte, speed, percent and message labels. Failures are appended to logText
 * during a batch and shown in a message box otherwise.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of a background run. With no worker error it loads an XML config, re-enables
    /// startButton7, removes the downloaded archive and moves on. The 64-bit and 32-bit branches
    /// pass different Module strings but follow the same steps, so a change to one branch usually
    /// needs the same change in the other.
    /// </summary>
    private void OnExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        // GetAsyncError reads the worker's error from e. A null result means the DoWork handler
        // finished without throwing.
        if (GetAsyncError(e) == null)
        {
            // Anything thrown while loading config, deleting or launching lands in the catch
            // below, so a batch run still advances after a failed step.
            try
            {
                // The bitness check decides which config name, launch path and label texts are
                // used. Everything else in the two branches runs in the same order.
                if (Is64BitOperatingSystem())
                {
                    // A failure here skips the rest of the block. Only a batch run (isBusy) then
                    // re-enables startButton7 in the catch; outside a batch the button stays
                    // disabled.
                    LoadConfigXml(Module.bu<string>(501637724u));
                    SetControlEnabled(startButton7, true);

                    // The archive is removed only after the worker succeeded and only if it is
                    // still present. A failed run therefore leaves the archive on disk.
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(647427181u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(647427181u), fileName));
                    }

                    // isBusy marks a chained run. Clicking ToolButtonSix hands control to that
                    // button's click handler instead of starting the extracted program.
                    if (isBusy)
                    {
                        ClickButton(ToolButtonSix);
                    }
                    else
                    {
                        // The program path is the startup folder joined with a Module string, and
                        // targetPath goes along as the second argument of LaunchProcess.
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(1415766574u)), targetPath);
                    }

                    // The status text and progress labels are reset and the bar is set to 0, so
                    // the form shows an idle state after the step.
                    SetControlText(statusLabel, Module.bs<string>(1096461824u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bw<string>(933747176u));
                    SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    // Same sequence as the 64-bit branch, with its own config name, launch path
                    // and label texts.
                    LoadConfigXml(Module.bu<string>(3484243027u));
                    SetControlEnabled(startButton7, true);

                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(647427181u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(553095409u), fileName));
                    }

                    if (isBusy)
                    {
                        ClickButton(ToolButtonSix);
                    }
                    else
                    {
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(1424061359u)), targetPath);
                    }

                    SetControlText(statusLabel, Module.bt<string>(2163688915u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                    SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                    SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // In a batch, the failure is logged and the chain continues through ToolButtonSix,
                // so one broken step does not stop the rest. Outside a batch the user only sees
                // the message, and the labels keep their last values.
                if (isBusy)
                {
                    SetControlEnabled(startButton7, true);
                    // logText grows by one Module line plus a newline for each failure. The
                    // exception text itself is not recorded here.
                    logText = ConcatThreeStrings(logText, Module.bu<string>(326888159u), GetNewLine());
                    ClickButton(ToolButtonSix);
                    SetControlText(statusLabel, Module.bt<string>(2163688915u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                    SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                    SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
            }
        }
        else
        {
            // This path mirrors the catch above: a batch logs the failure and advances, otherwise
            // the worker's own error is shown. The archive is not deleted on this path.
            if (isBusy)
            {
                SetControlEnabled(startButton7, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(3945529658u), GetNewLine());
                ClickButton(ToolButtonSix);
                SetControlText(statusLabel, Module.bu<string>(4146478717u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(messageLabel, "");
                SetControlEnabled(startButton7, true);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
        }
    }

    /// <summary>
    /// DoWork body. It builds the archive path from the startup folder, a Module string and
    /// fileName, and the target folder from the startup folder and another Module string, then
    /// extracts each entry with ExtractZipEntry. It touches no controls. Any exception from opening
    /// or extracting is left uncaught, so BackgroundWorker passes it to the completed handler,
    /// where GetAsyncError reads it.
    /// </summary>
    private void ExtractArchiveEntries(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bv<string>(924712371u), fileName); //Archive to be extracted
        string extractPath = ConcatText(GetStartupPath(), Module.bs<string>(1203907835u)); //Folder where the archive will be extracted
        // An archive that cannot be opened throws here, before either try is entered, so nothing
        // needs disposing.
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            // The enumerator is walked by hand. The nested finally blocks give the same cleanup as
            // foreach: the enumerator is disposed before the zip it reads from.
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                // An empty archive skips the loop, and nothing is extracted.
                while (MoveToNextItem(entries)) //For each entry in the archive
                {
                    // A throw on one entry ends the loop. Entries already written stay in
                    // extractPath, and the rest are not extracted.
                    ExtractZipEntry(entries.Current, extractPath);
                }
            }
            finally
            {
                if (entries != null) DisposeObject(entries);
            }
        }
        finally
        {
            if (zip != null) DisposeObject(zip);
        }
    }

    /// <summary>
    /// A completion handler of the same shape, but with no OS check and no config load. It
    /// re-enables ToolButtonSix, deletes the archive, then either clicks AboutButton in a batch or
    /// launches a program whose name is derived from fileName.
    /// </summary>
    private void OnVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(ToolButtonSix, true);

                // The archive is deleted only when the worker succeeded and the file still exists.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(130634096u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(7535672u), fileName));
                }

                if (isBusy)
                {
                    ClickButton(AboutButton);
                }
                else
                {
                    // The program to start comes from fileName rather than a fixed Module string.
                    // The extension is dropped by GetFileNameWithoutExtension, and the result goes
                    // through RemoveFromIndex with 8 before being joined to the startup folder and
                    // a Module string.
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(7535672u), RemoveFromIndex(GetFileNameWithoutExtension(fileName), 8)), targetPath);
                }

                SetControlText(statusLabel, Module.bt<string>(2163688915u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                // A batch failure logs a Module line and moves on to AboutButton. ToolButtonSix is
                // re-enabled whether or not the step succeeded.
                if (isBusy)
                {
                    SetControlEnabled(ToolButtonSix, true);
                    logText = ConcatThreeStrings(logText, Module.bw<string>(2567714117u), GetNewLine());
                    ClickButton(AboutButton);
                    SetControlText(statusLabel, Module.bv<string>(347794699u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                    SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                    SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
            }
        }
        else
        {
            // The worker failed. A batch logs the failure and advances, otherwise the worker's
            // error is shown, and in both cases the archive stays.
            if (isBusy)
            {
                SetControlEnabled(ToolButtonSix, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(2414752217u), GetNewLine());
                ClickButton(AboutButton);
                SetControlText(statusLabel, Module.bu<string>(4146478717u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, "");
                SetControlEnabled(ToolButtonSix, true);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
        }
    }

    /// <summary>
    /// Extracts every entry of the archive into a folder in the startup folder. It uses the same
    /// open, iterate and dispose pattern as ExtractArchiveEntries; only the two Module path strings
    /// differ.
    /// </summary>
    private void CompressArchiveEntries(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2752745692u), fileName); //Archive to be extracted
        string extractPath = ConcatText(GetStartupPath(), Module.bv<string>(3002143624u)); //Folder where the archive will be extracted
        // Opening happens outside the try, so a failed open leaves nothing to dispose.
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveToNextItem(entries)) //For each entry in the archive
                {
                    ExtractZipEntry(entries.Current, extractPath);
                }
            }
            finally
            {
                // The enumerator is disposed first, then the zip in the outer finally, even when
                // an entry throws.
                if (entries != null) DisposeObject(entries);
            }
        }
        finally
        {
            if (zip != null) DisposeObject(zip);
        }
    }

    /// <summary>
    /// Follows the pattern of OnExtractCompleted2, with AboutButton as the control re-enabled and
    /// AboutOkButton as the next batch step. The 64-bit check again chooses between two config
    /// names, launch paths and label sets.
    /// </summary>
    private void OnCompressCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    // If loading the config throws, AboutButton is not re-enabled on this path.
                    // The catch re-enables it only during a batch.
                    LoadConfigXml(Module.bv<string>(2915819532u));
                    SetControlEnabled(AboutButton, true);

                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1814154099u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1718632759u), fileName));
                    }

                    if (isBusy)
                    {
                        // In a batch, the click on AboutOkButton starts the next step, and no
                        // program is launched here.
                        ClickButton(AboutOkButton);
                    }
                    else
                    {
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(1412175874u)), targetPath);
                    }

                    SetControlText(statusLabel, Module.bv<string>(347794699u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                    SetControlText(speedLabel2, Module.bw<string>(933747176u));
                    SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    LoadConfigXml(Module.bs<string>(2955487881u));
                    SetControlEnabled(AboutButton, true);

                    // The 32-bit branch checks for and deletes the same archive path.
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2752745692u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2752745692u), fileName));
                    }

                    if (isBusy)
                    {
                        ClickButton(AboutOkButton);
                    }
                    else
                    {
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(2194598693u)), targetPath);
                    }

                    SetControlText(statusLabel, Module.bt<string>(2163688915u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                    SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // The catch keeps AboutButton usable in a batch and resets the labels. Outside a
                // batch, only the message is shown.
                if (isBusy)
                {
                    SetControlEnabled(AboutButton, true);
                    logText = ConcatThreeStrings(logText, Module.bv<string>(1561524409u), GetNewLine());
                    ClickButton(AboutOkButton);
                    SetControlText(statusLabel, Module.bw<string>(297177768u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                    SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
            }
        }
        else
        {
            // The worker failed, so the archive is left in place. A batch still logs the failure,
            // advances to AboutOkButton and resets the labels.
            if (isBusy)
            {
                SetControlEnabled(AboutButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(1561524409u), GetNewLine());
                ClickButton(AboutOkButton);
                SetControlText(statusLabel, Module.bv<string>(347794699u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
                SetControlEnabled(AboutButton, true);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
        }
    }

    /// <summary>
    /// A third copy of the extraction routine, with its own pair of Module path strings. Its
    /// archive path string is the one OnOperationCompleted passes to DeleteFile.
    /// </summary>
    private void ExtractAllEntries(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bw<string>(377538569u), fileName); //Archive to be extracted
        string extractPath = ConcatText(GetStartupPath(), Module.bt<string>(2947053803u)); //Folder where the archive will be extracted
        // As in the other DoWork handlers, an open or extract failure is not caught here. It
        // reaches the completed handler as the worker's error.
        ZipFile zip = OpenZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zip);
            try
            {
                while (MoveToNextItem(entries)) //For each entry in the archive
                {
                    ExtractZipEntry(entries.Current, extractPath);
                }
            }
            finally
            {
                if (entries != null) DisposeObject(entries);
            }
        }
        finally
        {
            if (zip != null) DisposeObject(zip);
        }
    }

    /// <summary>
    /// Completion handler that re-enables AboutOkButton, removes the archive, then clicks
    /// AboutLinkButton in a batch or launches a program from the startup folder with targetPath.
    /// </summary>
    private void OnOperationCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(AboutOkButton, true);

                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3326202688u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(377538569u), fileName));
                }

                // With isBusy set, the batch continues through AboutLinkButton's click handler
                // instead of launching.
                if (isBusy)
                {
                    ClickButton(AboutLinkButton);
                }
                else
                {
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(2198336447u)), targetPath);
                }

                SetControlText(statusLabel, Module.bu<string>(4146478717u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                // A batch failure is logged with its own Module line, and the chain continues
                // through AboutLinkButton.
                if (isBusy)
                {
                    SetControlEnabled(AboutOkButton, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(3210153478u), GetNewLine());
                    ClickButton(AboutLinkButton);
                    SetControlText(statusLabel, Module.bu<string>(4146478717u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                    SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                }
                else
                {
                    ShowMessage(GetExceptionMessage(ex));
                }
                // Unlike the other catch blocks, messageLabel is cleared after the if/else. It is
                // emptied whether the error was logged or shown in a message box.
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // Worker error: a batch logs the failure, moves to AboutLinkButton and resets the
            // labels. Otherwise the worker's error is shown, and the archive stays on disk.
            if (isBusy)
            {
                SetControlEnabled(AboutOkButton, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(2690717325u), GetNewLine());
                ClickButton(AboutLinkButton);
                SetControlText(statusLabel, Module.bt<string>(2163688915u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");
                SetControlEnabled(AboutOkButton, true);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            }
        }
    }
}
