/*
 * Backs up folders under the application's startup directory into one zip archive, placed in a
 * folder the user picks, and shows progress in a small window that stays on top. Loading the form
 * asks for the destination and refuses a set of folders inside the startup directory. It then
 * enables the timer and starts a BackgroundWorker. The worker writes the archive with DotNetZip,
 * and the save-progress handler stores a percentage and an entry name in fields that the UI timer
 * copies onto the label, bar and title. Closing raises the cancel flag that the progress handler
 * passes to the zip library, and the completion handler resets the UI, reports the result and
 * closes the form.
 */
using Ionic.Zip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class ZipBackupForm : Form
{
    /// <summary>
    /// Percentage written by the save-progress handler on the worker thread and read by the timer
    /// on the UI thread; it stays at 0 until the first entry is written.
    /// </summary>
    private int progress;

    /// <summary>
    /// Set on every close; the save-progress handler turns it into a cancel request for the zip
    /// library, and the completion handler uses it to choose which message to show.
    /// </summary>
    private bool cancelRequested;

    /// <summary>
    /// Only assigned inside the worker's using block, so it is disposed once the archive has been
    /// saved or the save throws.
    /// </summary>
    private ZipFile zipFile;

    private IContainer components;

    private ProgressBar progressBar;

    private FolderBrowserDialog folderBrowserDialog;

    private Timer progressTimer;

    private Label statusLabel;

    /// <summary>
    /// Text the timer puts on the status label: the name of the last written entry, with a fixed
    /// substring removed when present.
    /// </summary>
    private string currentEntryText = "";

    private string progressText = "";

    /// <summary>
    /// Stays empty until the user confirms a folder that passes the check in the load handler.
    /// </summary>
    private string destinationPath = "";

    public ZipBackupForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs every 25 ms on the UI thread, so the worker never touches controls directly; this
    /// handler only republishes the shared fields.
    /// </summary>
    private void ProgressTimer_Tick(object sender, EventArgs e)
    {
        SetText(statusLabel, currentEntryText);
        // ProgressBar.Value throws above its Maximum, left at the default 100, so larger values
        // are clamped here.
        if (progress < 100)
        {
            SetProgress(progressBar, progress);
        }
        else
        {
            SetProgress(progressBar, 100);
        }
        // The title is the percentage text between two fixed strings; on completion it keeps the
        // last percentage, because Saving_Completed sets only progress.
        SetText(this, ConcatStrings(Module.bx<string>(966447779u), progressText, Module.bz<string>(3892086439u)));
    }

    /// <summary>
    /// Resets shared state and clears the UI, then blocks on the folder dialog before any work
    /// starts.
    /// </summary>
    private void ZipBackupForm_Load(object sender, EventArgs e)
    {
        cancelRequested = false;
        progress = 0;
        currentEntryText = "";
        progressText = "";
        cancelRequested = false;
        SetText(this, "");
        SetProgress(progressBar, 0);
        SetText(statusLabel, "");
        DialogResult result = RunDialog(folderBrowserDialog);
        if (result == DialogResult.OK)
        {
            // The chosen path is compared with six paths built under the startup directory; the
            // comparison is exact and case-sensitive, so only an identical spelling matches.
            if (IsEqual(GetSelectedPath(folderBrowserDialog), Combine(GetStartupPath(), Module.bz<string>(3295078427u)))
                || IsEqual(GetSelectedPath(folderBrowserDialog), Combine(GetStartupPath(), Module.bx<string>(339939106u)))
                || IsEqual(GetSelectedPath(folderBrowserDialog), Combine(GetStartupPath(), Module.bv<string>(1391292869u)))
                || IsEqual(GetSelectedPath(folderBrowserDialog), Combine(GetStartupPath(), Module.bv<string>(1574718656u)))
                || IsEqual(GetSelectedPath(folderBrowserDialog), Combine(GetStartupPath(), Module.bx<string>(129320717u)))
                || IsEqual(GetSelectedPath(folderBrowserDialog), Combine(GetStartupPath(), Module.bu<string>(3756657585u))))
            {
                // A rejected folder shows an error box and closes the form without starting the
                // timer or the worker.
                ShowMessage(Module.bz<string>(3209329315u), Module.bx<string>(3968133989u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                CloseForm(this);
                return;
            }
            // Only an accepted folder reaches here; the worker and the closing handler read it as
            // the destination.
            destinationPath = GetSelectedPath(folderBrowserDialog);
        }
        else if (result == DialogResult.Cancel)
        {
            // Cancelling the dialog closes the form before anything is backed up; the closing
            // handler still runs with an empty destination path, and any error it raises is
            // swallowed there.
            CloseForm(this);
            return;
        }
        // The timer is enabled before the worker starts, so progress shows from the first saved
        // entry.
        SetTimerEnabled(progressTimer, true);
        StartBackup();
    }

    /// <summary>
    /// Runs on every close, including the ones issued by the load and completion handlers. It sets
    /// the cancel flag, then deletes the files in the destination that match a search pattern.
    /// </summary>
    private void ZipBackupForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        cancelRequested = true;
        try
        {
            FileInfo[] array = GetFiles(CreateDirectoryInfo(destinationPath), Module.bz<string>(3112861564u));
            for (int i = 0; i < array.Length; i++)
            {
                FileInfo fileInfo = array[i];
                // Attributes are reset to Normal first because File.Delete throws on read-only
                // files.
                SetAttributes(fileInfo, FileAttributes.Normal);
                DeleteFile(GetFullName(fileInfo));
            }
        }
        catch (Exception)
        {
        }
        // Stops the timer so no further tick writes to controls while the form goes away.
        SetTimerEnabled(progressTimer, false);
        SetText(statusLabel, "");
        SetProgress(progressBar, 0);
        SetText(this, "");
    }

    /// <summary>
    /// The worker is created on the UI thread, so its RunWorkerCompleted handler runs back on that
    /// thread and may touch controls; an exception thrown in DoWork arrives there as the Error
    /// property.
    /// </summary>
    private void StartBackup()
    {
        BackgroundWorker backgroundWorker = CreateWorker();
        AddDoWork(backgroundWorker, Worker_DoWork);
        AddRunWorkerCompleted(backgroundWorker, Worker_RunWorkerCompleted);
        StartWorker(backgroundWorker);
    }

    /// <summary>
    /// Called by DotNetZip on the worker thread for every save phase; only after-write-entry and
    /// completed events change the shared fields.
    /// </summary>
    private void Zip_SaveProgress(object sender, SaveProgressEventArgs e)
    {
        if (cancelRequested)
        {
            // The flag is checked on every event, so cancellation takes effect at the next
            // progress event after the form starts closing.
            SetCancel(e, true);
        }
        if (GetEventType(e) == ZipProgressEventType.Saving_AfterWriteEntry)
        {
            // Integer arithmetic, multiplied before dividing: 3 of 8 entries saved gives 300 / 8 =
            // 37, and the last entry gives exactly 100.
            progress = GetEntriesSaved(e) * 100 / GetEntriesTotal(e);
            progressText = progress.ToString();
            // When the entry text contains a fixed substring, that substring is removed so the
            // label shows a shorter name.
            if (e.CurrentEntry.ToString().Contains(Module.bu<string>(597128506u)))
            {
                currentEntryText = e.CurrentEntry.ToString().Replace(Module.bu<string>(597128506u), "");
            }
            else
            {
                currentEntryText = e.CurrentEntry.ToString();
            }
        }
        else if (e.EventType == ZipProgressEventType.Saving_Completed)
        {
            progress = 100;
        }
    }

    /// <summary>
    /// Standard designer disposal: the container owns the timer, so disposing it releases the timer
    /// with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            DisposeObject(components);
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a fixed-size, centered, topmost window with a progress bar above a status label that
    /// uses an ellipsis for long text, and hooks up the timer, load and closing events. The timer
    /// is created in the components container so Dispose releases it, and its 25 ms interval gives
    /// about 40 UI refreshes per second while enabled.
    /// </summary>
    private void InitializeComponent()
    {
        components = CreateContainer();
        progressBar = CreateProgressBar();
        folderBrowserDialog = CreateFolderBrowser();
        progressTimer = CreateTimer(components);
        statusLabel = CreateLabel();
        SuspendControlLayout(this);
        progressBar.Location = new Point(12, 14);
        progressBar.Name = Module.bw<string>(1622829910u);
        progressBar.Size = new Size(459, 23);
        progressBar.TabIndex = 0;
        folderBrowserDialog.Description = Module.bx<string>(1228162089u);
        progressTimer.Interval = 25;
        progressTimer.Tick += ProgressTimer_Tick;
        statusLabel.AutoEllipsis = true;
        statusLabel.Location = new Point(12, 40);
        statusLabel.Name = Module.bz<string>(1120263691u);
        statusLabel.Size = new Size(459, 13);
        statusLabel.TabIndex = 6;
        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(483, 63);
        Controls.Add(statusLabel);
        Controls.Add(progressBar);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        base.Name = Module.bz<string>(2469743224u);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = true;
        FormClosing += ZipBackupForm_FormClosing;
        Load += ZipBackupForm_Load;
        ResumeLayout(false);
    }

    /// <summary>
    /// Runs on the worker thread; any exception here ends the work and is reported by the
    /// completion handler through its Error property.
    /// </summary>
    private void Worker_DoWork(object sender, DoWorkEventArgs e)
    {
        // When the check finds a file in the destination, a file there is made writable and
        // deleted before the new archive is written.
        if (FileExists(Combine(destinationPath, Module.bx<string>(2420783825u))))
        {
            SetReadOnly(CreateFileInfo(Combine(destinationPath, Module.bu<string>(108939500u))), false);
            DeleteFile(Combine(destinationPath, Module.bz<string>(1013077301u)));
        }
        if (FileExists(Combine(GetStartupPath(), Module.bz<string>(1257439207u))))
        {
            // Both copies overwrite an existing target, so repeated runs don't fail on files left
            // from a previous run.
            CopyFile(Combine(GetStartupPath(), Module.bz<string>(1257439207u)), Combine(GetStartupPath(), Module.bu<string>(3188017042u)), true);
        }
        if (FileExists(Combine(GetStartupPath(), Module.bv<string>(268333972u))))
        {
            CopyFile(Combine(GetStartupPath(), Module.bx<string>(2859226682u)), Combine(GetStartupPath(), Module.bu<string>(2879013331u)), true);
        }
        // The archive is written only when this directory exists; otherwise no archive is produced
        // and the worker still completes without error.
        if (DirectoryExists(Combine(GetStartupPath(), Module.bw<string>(353971u))))
        {
            string directoryName = Combine(GetStartupPath(), Module.bz<string>(2649793296u));
            string file = Combine(destinationPath, Module.bz<string>(1013077301u));
            using (zipFile = CreateZipFile())
            {
                // AsNecessary switches to Zip64 records only when sizes or entry counts exceed the
                // classic zip limits.
                SetZip64Option(zipFile, Zip64Option.AsNecessary);
                // The handler is attached before Save so every entry written raises progress
                // events.
                AddSaveProgress(zipFile, Zip_SaveProgress);
                // This directory uses the same path as one of the folders the load handler refuses
                // as a destination.
                AddDirectory(zipFile, Combine(GetStartupPath(), Module.bv<string>(1391292869u)));
                AddDirectory(zipFile, directoryName);
                // Save runs synchronously on this thread and raises Zip_SaveProgress throughout; a
                // cancel set there makes it stop early.
                WriteArchive(zipFile, file);
            }
        }
        // Cleanup of files in the startup directory runs after the archive step, whether or not an
        // archive was made.
        if (FileExists(Combine(GetStartupPath(), Module.bv<string>(1513576727u))))
        {
            DeleteFile(Combine(GetStartupPath(), Module.bv<string>(1513576727u)));
        }
        if (FileExists(Combine(GetStartupPath(), Module.bw<string>(271318635u))))
        {
            DeleteFile(Combine(GetStartupPath(), Module.bz<string>(4052866024u)));
        }
    }

    /// <summary>
    /// Runs on the UI thread after DoWork ends. With no error it resets the UI, stops the timer and
    /// shows either a success message naming the destination or a cancellation message, then
    /// closes. An error from DoWork or from this block is shown in an error box before closing.
    /// </summary>
    private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                SetText(statusLabel, "");
                SetProgress(progressBar, 0);
                SetText(this, "");
                SetTimerEnabled(progressTimer, false);
                if (!cancelRequested)
                {
                    ShowMessage(ConcatStrings(Module.bw<string>(3074206563u), destinationPath, Module.bv<string>(3090260345u)), Module.bw<string>(2435723902u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    CloseForm(this);
                }
                else
                {
                    ShowMessage(Module.bx<string>(665235975u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    CloseForm(this);
                }
            }
            catch (Exception ex)
            {
                ShowMessage(GetMessage(ex), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                CloseForm(this);
            }
        }
        else
        {
            ShowMessage(GetMessage(GetError(e)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            CloseForm(this);
        }
    }

    internal static void SetText(Control control, string text)
    {
        control.Text = text;
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for values outside the bar's Minimum to Maximum range,
    /// which is why the tick handler clamps.
    /// </summary>
    internal static void SetProgress(ProgressBar progressBar, int value)
    {
        progressBar.Value = value;
    }

    internal static string ConcatStrings(string first, string second, string third)
    {
        return first + second + third;
    }

    internal static DialogResult RunDialog(CommonDialog dialog)
    {
        return dialog.ShowDialog();
    }

    internal static string GetSelectedPath(FolderBrowserDialog dialog)
    {
        return dialog.SelectedPath;
    }

    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    /// <summary>
    /// Plain concatenation with no separator inserted, so each second part must begin with its own
    /// separator: "C:\Tool" + "\data" gives "C:\Tool\data".
    /// </summary>
    internal static string Combine(string first, string second)
    {
        return first + second;
    }

    /// <summary>
    /// Ordinal, case-sensitive comparison.
    /// </summary>
    internal static bool IsEqual(string first, string second)
    {
        return first == second;
    }

    internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void CloseForm(Form form)
    {
        form.Close();
    }

    internal static void SetTimerEnabled(Timer timer, bool enabled)
    {
        timer.Enabled = enabled;
    }

    internal static DirectoryInfo CreateDirectoryInfo(string path)
    {
        return new DirectoryInfo(path);
    }

    /// <summary>
    /// Matches only files directly in the directory, not in subfolders.
    /// </summary>
    internal static FileInfo[] GetFiles(DirectoryInfo directory, string searchPattern)
    {
        return directory.GetFiles(searchPattern);
    }

    internal static void SetAttributes(FileSystemInfo info, FileAttributes attributes)
    {
        info.Attributes = attributes;
    }

    internal static string GetFullName(FileSystemInfo info)
    {
        return info.FullName;
    }

    internal static void DeleteFile(string path)
    {
        File.Delete(path);
    }

    internal static BackgroundWorker CreateWorker()
    {
        return new BackgroundWorker();
    }

    internal static void AddDoWork(BackgroundWorker worker, DoWorkEventHandler handler)
    {
        worker.DoWork += handler;
    }

    internal static void AddRunWorkerCompleted(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
    {
        worker.RunWorkerCompleted += handler;
    }

    internal static void StartWorker(BackgroundWorker worker)
    {
        worker.RunWorkerAsync();
    }

    /// <summary>
    /// Setting Cancel on a save-progress event ends the save in progress.
    /// </summary>
    internal static void SetCancel(ZipProgressEventArgs args, bool cancel)
    {
        args.Cancel = cancel;
    }

    internal static ZipProgressEventType GetEventType(ZipProgressEventArgs args)
    {
        return args.EventType;
    }

    internal static int GetEntriesSaved(SaveProgressEventArgs args)
    {
        return args.EntriesSaved;
    }

    internal static int GetEntriesTotal(ZipProgressEventArgs args)
    {
        return args.EntriesTotal;
    }

    internal static void DisposeObject(IDisposable disposable)
    {
        disposable.Dispose();
    }

    internal static Container CreateContainer()
    {
        return new Container();
    }

    internal static ProgressBar CreateProgressBar()
    {
        return new ProgressBar();
    }

    internal static FolderBrowserDialog CreateFolderBrowser()
    {
        return new FolderBrowserDialog();
    }

    /// <summary>
    /// Passing the container makes it dispose the timer along with the form's other components.
    /// </summary>
    internal static Timer CreateTimer(IContainer container)
    {
        return new Timer(container);
    }

    internal static Label CreateLabel()
    {
        return new Label();
    }

    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static FileInfo CreateFileInfo(string path)
    {
        return new FileInfo(path);
    }

    internal static void SetReadOnly(FileInfo file, bool readOnly)
    {
        file.IsReadOnly = readOnly;
    }

    internal static void CopyFile(string source, string destination, bool overwrite)
    {
        File.Copy(source, destination, overwrite);
    }

    internal static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    internal static ZipFile CreateZipFile()
    {
        return new ZipFile();
    }

    internal static void SetZip64Option(ZipFile zip, Zip64Option option)
    {
        zip.UseZip64WhenSaving = option;
    }

    internal static void AddSaveProgress(ZipFile zip, EventHandler<SaveProgressEventArgs> handler)
    {
        zip.SaveProgress += handler;
    }

    /// <summary>
    /// Adds the directory's files and subdirectories to the archive.
    /// </summary>
    internal static ZipEntry AddDirectory(ZipFile zip, string directory)
    {
        return zip.AddDirectory(directory);
    }

    internal static void WriteArchive(ZipFile zip, string fileName)
    {
        zip.Save(fileName);
    }

    /// <summary>
    /// Null when DoWork finished without throwing.
    /// </summary>
    internal static Exception GetError(AsyncCompletedEventArgs args)
    {
        return args.Error;
    }

    internal static string GetMessage(Exception exception)
    {
        return exception.Message;
    }
}
