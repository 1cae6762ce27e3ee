/*
 * Runs archive steps for a download form on BackgroundWorker threads. Each DoWork handler opens
 * the zip named by fileName2 under the startup path with Ionic.Zip and passes every entry to
 * ExtractEntry for a folder there, and ScanFolders then also moves subfolders. On success, the
 * completed handlers enable a button, delete the file at an archive path and call TouchFiles on a
 * folder. They then either call LaunchInstaller with targetFolder or, when isBusy2 is set, click
 * the next step's button. On failure they show the message, or with isBusy2 set append a line to
 * logText and still click onward, and every path resets the progress bar and labels.
 */
using System;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, completion handlers click the next button instead of calling LaunchInstaller, log
    /// failures to logText instead of showing them, and leave statusLabel unchanged.
    /// </summary>
    private bool isBusy2 = false;
    private Button Button8;
    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel;
    private Button retryButton;
    private Label messageLabel;
    private Button retryButton2;
    private Button Button110;
    /// <summary>
    /// Second argument to every LaunchInstaller call, used only while isBusy2 is false.
    /// </summary>
    private string targetFolder;
    /// <summary>
    /// Last part of each archive path, joined after the startup path and a Module value, for both
    /// extraction and deletion.
    /// </summary>
    private string fileName2;
    /// <summary>
    /// Grows by one line per failed step while isBusy2 is set; each append ends with GetNewLine().
    /// </summary>
    private string logText;
    /// <summary>
    /// Runs on the worker thread with no catch, so an exception from ReadZipFile or ExtractEntry
    /// ends the work and reaches the RunWorkerCompleted handler as its error.
    /// </summary>
    private void ExtractArchive5(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        string archivePath = JoinThreeStrings(GetStartupPath(), Module.bz<string>(2351809366U), fileName2);
        string extractDir = CombinePaths(GetStartupPath(), Module.bv<string>(3240583005U));
            // The using block disposes the ZipFile even when an extraction throws, so the archive
            // is closed before the completed handler tries to delete it.
            using (Ionic.Zip.ZipFile zip = ReadZipFile(archivePath))
            {
                foreach (Ionic.Zip.ZipEntry entry in zip)
                {
                    ExtractEntry(entry, extractDir);
                }
            }
    }
    private void OnExtractCompleted6(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        // A null error means DoWork finished without throwing; the try still guards the cleanup
        // and launch, whose own exceptions are reported the same way as a worker error.
        if (GetError(e) == null)
        {
try
{
    // Enabled first, so the button stays usable even if a later step throws.
    SetControlEnabled(retryButton2, true);
    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(388614324U), fileName2)) == true)
    {
        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(388614324U), fileName2));
    }
    TouchFiles(CombinePaths(GetStartupPath(), Module.bv<string>(3240583005U)));
    // The launch folder here is the same expression ExtractArchive5 uses as its extraction folder.
    if (isBusy2 == true)
    {
        ClickButton(retryButton);
    }
    else
    {
        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(3240583005U)), targetFolder);
    }
    if (isBusy2 == false)
    {
        SetControlText(statusLabel, Module.bw<string>(2628595181U));
    }
    // Progress and labels are reset after every outcome so the next run starts from zero;
    // messageLabel is cleared outright.
    SetProgressValue(progressBar2, 0);
    SetControlText(bytesLabel2, Module.bu<string>(2042685920U));
    SetControlText(speedLabel2, Module.bx<string>(3407628578U));
    SetControlText(percentLabel2, Module.bu<string>(3292230584U));
    SetControlText(messageLabel, "");
}
catch (Exception exc)
{
    if (isBusy2 == true)
    {
        SetControlEnabled(retryButton2, true);
        // Records the failure and keeps the chain going rather than stopping at this step.
        logText = JoinThreeStrings(logText, Module.bz<string>(2341090727U), GetNewLine());
        ClickButton(retryButton);
    }
    else
    {
        ShowMessage(GetExceptionMessage(exc));
    }
    if (isBusy2 == false)
    {
        SetControlText(statusLabel, Module.bu<string>(97591829U));
    }
    SetProgressValue(progressBar2, 0);
    SetControlText(bytesLabel2, Module.bv<string>(2727453637U));
    SetControlText(speedLabel2, Module.bw<string>(984818023U));
    SetControlText(percentLabel2, Module.bv<string>(735065229U));
    SetControlText(messageLabel, "");
}
        }
        else
        {
            // The worker threw: in chained mode the failure is logged and the chain continues,
            // otherwise the worker's exception message is shown.
            if (isBusy2 == true)
            {
                SetControlEnabled(retryButton2, true);
                this.logText = JoinThreeStrings(this.logText, Module.bv<string>(1746291699U), GetNewLine());
                ClickButton(retryButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetError(e)));
            }
            if (isBusy2 == false)
            {
                SetControlText(this.statusLabel, Module.bv<string>(3795488722U));
            }
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, Module.bu<string>(2042685920U));
            SetControlText(this.speedLabel2, Module.bx<string>(3407628578U));
            SetControlText(this.percentLabel2, Module.bu<string>(3292230584U));
            SetControlText(this.messageLabel, "");
            // retryButton2 is enabled here in both modes, after the labels are reset.
            SetControlEnabled(this.retryButton2, true);
        }
    }
    /// <summary>
    /// Runs the same extraction pattern with its own archive and folder values, then moves
    /// subfolders. Any exception ends the work and is reported by the completed handler.
    /// </summary>
    private void ScanFolders(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        System.IO.DirectoryInfo directory;
        string archivePath = JoinThreeStrings(GetStartupPath(), Module.bx<string>(1991518692U), fileName2);
        string extractDir = CombinePaths(GetStartupPath(), Module.bz<string>(455679244U));
            using (Ionic.Zip.ZipFile zip = ReadZipFile(archivePath))
            {
                foreach (Ionic.Zip.ZipEntry entry in zip)
                {
                    ExtractEntry(entry, extractDir);
                }
            }

        // For each subfolder found, a source path is built by ConcatenateObjects from the startup
        // path, a Module value and the DirectoryInfo. It is moved to one destination, which the
        // 64-bit branch of OnCheckCompleted2 launches from; with no subfolders the loop does
        // nothing.
        System.IO.DirectoryInfo[] directories = GetDirectories(CreateDirectoryInfo(CombinePaths(GetStartupPath(), Module.bv<string>(3310686604U))));
        for (int index = 0; index < directories.Length; index++)
        {
            directory = directories[index];
            MoveDirectory(ConcatenateObjects(GetStartupPath(), Module.bu<string>(397478841U), directory), CombinePaths(GetStartupPath(), Module.bz<string>(3261824700U)));
        }
    }
    private void OnCheckCompleted2(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
try
{
    // Both branches run the same cleanup and chaining; they differ in the LoadConfig argument, the
    // TouchFiles folder, the launch folder and the label texts.
    if (Is64BitSystem() == true)
    {
        LoadConfig(Module.bv<string>(3061638053U));
        // Enabled before the delete, so a failure further down leaves retryButton usable.
        SetControlEnabled(this.retryButton, true);
        if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(972311878U), fileName2)) == true)
        {
            DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(972311878U), fileName2));
        }
        TouchFiles(CombinePaths(GetStartupPath(), Module.bu<string>(1248063455U)));
        if (isBusy2 == true)
        {
            // In chained mode Button8 starts the next step.
            ClickButton(Button8);
        }
        else
        {
            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(3261824700U)), targetFolder);
        }
        if (isBusy2 == false)
        {
            SetControlText(statusLabel, Module.bz<string>(1941322970U));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bw<string>(3906266664U));
        SetControlText(speedLabel2, Module.bx<string>(3407628578U));
        SetControlText(percentLabel2, Module.bw<string>(3635302000U));
        SetControlText(messageLabel, "");
    }
    else
    {
        LoadConfig(Module.bv<string>(3690980683U));
        SetControlEnabled(this.retryButton, true);
        if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(972311878U), fileName2)) == true)
        {
            DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(972311878U), fileName2));
        }
        // This TouchFiles folder is the same expression ScanFolders extracts into.
        TouchFiles(CombinePaths(GetStartupPath(), Module.bz<string>(455679244U)));
        if (isBusy2 == true)
        {
            ClickButton(Button8);
        }
        else
        {
            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(4228193842U)), targetFolder);
        }
        if (isBusy2 == false)
        {
            SetControlText(statusLabel, Module.bw<string>(2628595181U));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bv<string>(2727453637U));
        SetControlText(speedLabel2, Module.bz<string>(977685612U));
        SetControlText(percentLabel2, Module.bz<string>(2327165145U));
        SetControlText(messageLabel, "");
    }
}
catch (Exception exc)
{
    // A failure after a clean worker run is handled like a worker error: logged and chained, or
    // shown.
    if (isBusy2 == true)
    {
        SetControlEnabled(retryButton, true);
        logText = JoinThreeStrings(logText, Module.bu<string>(2717382874U), GetNewLine());
        ClickButton(Button8);
    }
    else
    {
        ShowMessage(GetExceptionMessage(exc));
    }
    if (isBusy2 == false)
    {
        SetControlText(statusLabel, Module.bv<string>(3795488722U));
    }
    SetProgressValue(progressBar2, 0);
    SetControlText(bytesLabel2, Module.bu<string>(2042685920U));
    SetControlText(speedLabel2, Module.bv<string>(2976502188U));
    SetControlText(percentLabel2, Module.bx<string>(4014005381U));
    SetControlText(messageLabel, "");
}
        }
        else
        {
            if (isBusy2 == true)
            {
                SetControlEnabled(retryButton, true);
                // Same log entry as the catch above, so worker errors and cleanup errors read
                // alike in logText.
                logText = JoinThreeStrings(logText, Module.bu<string>(2717382874U), GetNewLine());
                ClickButton(Button8);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetError(e)));
            }
            if (isBusy2 == false)
            {
                SetControlText(statusLabel, Module.bx<string>(4229465176U));
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bx<string>(2184809037U));
            SetControlText(speedLabel2, Module.bx<string>(3407628578U));
            SetControlText(percentLabel2, Module.bz<string>(2327165145U));
            SetControlText(messageLabel, "");
            // retryButton ends up enabled in both modes after a worker error.
            SetControlEnabled(retryButton, true);
        }
    }
    /// <summary>
    /// Its archive path uses the same Module key as the file OnCopyCompleted2 deletes, so that
    /// handler cleans up after this extraction.
    /// </summary>
    private void ExtractAllEntries3(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        string archivePath = JoinThreeStrings(GetStartupPath(), Module.bz<string>(3467616803U), fileName2);
        string extractDir = CombinePaths(GetStartupPath(), Module.bx<string>(2930071350U));
            using (Ionic.Zip.ZipFile zip = ReadZipFile(archivePath))
            {
                foreach (Ionic.Zip.ZipEntry entry in zip)
                {
                    ExtractEntry(entry, extractDir);
                }
            }
    }
    private void OnCopyCompleted2(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
try
{
    SetControlEnabled(this.Button8, true);
    // The archive is deleted only if present, so a second completion does not fail on a missing
    // file.
    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3467616803U), fileName2)) == true)
    {
        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(3467616803U), fileName2));
    }
    // Unlike the other handlers, TouchFiles and LaunchInstaller receive two different folders
    // here.
    TouchFiles(CombinePaths(GetStartupPath(), Module.bv<string>(60768U)));
    if (isBusy2 == true)
    {
        // In chained mode Button110 starts the next step.
        ClickButton(Button110);
    }
    else
    {
        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(1306445452U)), targetFolder);
    }
    if (isBusy2 == false)
    {
        SetControlText(statusLabel, Module.bx<string>(4229465176U));
    }
    SetProgressValue(progressBar2, 0);
    SetControlText(bytesLabel2, Module.bx<string>(2184809037U));
    SetControlText(speedLabel2, Module.bu<string>(4017749183U));
    SetControlText(percentLabel2, Module.bz<string>(2327165145U));
    SetControlText(messageLabel, "");
}
catch (Exception exc)
{
    if (isBusy2 == true)
    {
        SetControlEnabled(Button8, true);
        // Failure text differs from the worker-error branch below, so logText shows whether
        // extraction or cleanup failed.
        logText = JoinThreeStrings(logText, Module.bv<string>(2114733034U), GetNewLine());
        ClickButton(Button110);
    }
    else
    {
        ShowMessage(GetExceptionMessage(exc));
    }
    if (isBusy2 == false)
    {
        SetControlText(statusLabel, Module.bz<string>(1941322970U));
    }
    SetProgressValue(progressBar2, 0);
    SetControlText(bytesLabel2, Module.bu<string>(2042685920U));
    SetControlText(speedLabel2, Module.bu<string>(4017749183U));
    SetControlText(percentLabel2, Module.bv<string>(735065229U));
    SetControlText(messageLabel, "");
}
        }
        else
        {
            if (isBusy2 == true)
            {
                SetControlEnabled(this.Button8, true);
                logText = JoinThreeStrings(logText, Module.bu<string>(1346797213U), GetNewLine());
                ClickButton(Button110);
            }
            else
            {
                ShowMessage(GetExceptionMessage(GetError(e)));
            }
            if (isBusy2 == false)
            {
                SetControlText(this.statusLabel, Module.bx<string>(4229465176U));
            }
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, Module.bu<string>(2042685920U));
            SetControlText(this.speedLabel2, Module.bz<string>(977685612U));
            SetControlText(this.percentLabel2, Module.bx<string>(4014005381U));
            SetControlText(this.messageLabel, "");
            // Button8 is enabled in both modes after a worker error.
            SetControlEnabled(this.Button8, true);
        }
    }
    /// <summary>
    /// Extracts every entry into a folder under the startup path; an empty archive extracts
    /// nothing. An exception from ReadZipFile or ExtractEntry ends the work as its completion
    /// error.
    /// </summary>
    private void ExtractSelectedEntries(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        string archivePath = JoinThreeStrings(GetStartupPath(), Module.bv<string>(3276429685U), fileName2);
        string extractDir = CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U));
            using (Ionic.Zip.ZipFile zip = ReadZipFile(archivePath))
            {
                foreach (Ionic.Zip.ZipEntry entry in zip)
                {
                    ExtractEntry(entry, extractDir);
                }
            }
    }
}
