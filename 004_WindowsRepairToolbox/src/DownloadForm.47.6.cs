/*
 * A form part that unpacks zip archives on BackgroundWorker threads and then reacts on completion.
 * Each DoWork handler builds an archive path from the startup folder, a fixed segment and the
 * shared fileName2 field. It opens the archive with Ionic.Zip, extracts every entry into a folder
 * under the startup path, and then moves files or directories into place. The matching completion
 * handlers check the worker's error. On success they delete the archive file and call TouchFiles,
 * then either launch an installer or click another button, depending on isBusy2. In every outcome
 * they reset the progress bar and status labels.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Ionic.Zip;
using System.IO;

public partial class DownloadForm : Form
{
    /// <summary>
    /// DoWork handler. Any exception thrown here ends the handler early and reaches the completion
    /// handler as the worker's error, so the move step at the end runs only if every entry was
    /// extracted.
    /// </summary>
    private void ExtractArchive2(object sender, DoWorkEventArgs e)
    {
        // The 64-bit and 32-bit branches do the same steps in the same order. Only the constants
        // they pass differ, so a change to one branch usually needs the same change in the other.
        if (this.Is64BitSystem())
        {
            // LoadConfig runs before any path is built or the archive is opened.
            this.LoadConfig(Module.bz<string>(287387963u));
            // The archive path joins the startup folder, a fixed segment and fileName2. This must
            // match the path the completion handler later tests and deletes.
            string archivePath = this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1181402486u), this.fileName2);
            string extractPath = this.CombinePaths(this.GetStartupPath(), Module.bw<string>(704623385u));
            ZipFile zip = this.ReadZipFile(archivePath);
            // The nested try/finally pairs give the same cleanup as foreach plus using. The
            // enumerator is disposed before the zip, even when ExtractEntry throws partway
            // through.
            try
            {
                IEnumerator<ZipEntry> entries = this.GetZipEntries(zip);
                try
                {
                    // Each entry is extracted to the same target folder, in the order the
                    // enumerator yields them. An archive with no entries extracts nothing and
                    // still reaches the move step.
                    while (this.MoveNextEntry(entries))
                    {
                        this.ExtractEntry(entries.Current, extractPath);
                    }
                }
                finally
                {
                    if (entries != null)
                    {
                        this.DisposeResource(entries);
                    }
                }
            }
            finally
            {
                if (zip != null)
                {
                    this.DisposeResource(zip);
                }
            }

            // Reached only after the zip has been disposed. This moves one fixed file to another
            // fixed name, both under the startup folder.
            this.MoveFile(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(3783329122u)), this.CombinePaths(this.GetStartupPath(), Module.bu<string>(2130799390u)));
            // The return stops the 32-bit branch below from also running on a 64-bit system.
            return;
        }

        this.LoadConfig(Module.bz<string>(3490123062u));
        string archivePath32 = this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(572742304u), this.fileName2);
        string extractPath32 = this.CombinePaths(this.GetStartupPath(), Module.bu<string>(3853936577u));
        ZipFile zip32 = this.ReadZipFile(archivePath32);
        try
        {
            IEnumerator<ZipEntry> entries = this.GetZipEntries(zip32);
            try
            {
                while (this.MoveNextEntry(entries))
                {
                    this.ExtractEntry(entries.Current, extractPath32);
                }
            }
            finally
            {
                if (entries != null)
                {
                    this.DisposeResource(entries);
                }
            }
        }
        finally
        {
            if (zip32 != null)
            {
                this.DisposeResource(zip32);
            }
        }

        // The 32-bit counterpart of the move step, with its own pair of source and destination
        // names.
        this.MoveFile(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(367401194u)), this.CombinePaths(this.GetStartupPath(), Module.bz<string>(109504682u)));
    }

    /// <summary>
    /// RunWorkerCompleted handler for ExtractArchive2. If GetError returns null the worker
    /// finished, and the post-extraction steps run inside a try. Otherwise the worker's error is
    /// reported, and the progress reset is applied only when isBusy2 is true.
    /// </summary>
    private void OnExtractCompleted4(object sender, RunWorkerCompletedEventArgs e)
    {
        if ((this.GetError(e) == null))
        {
            try
            {
                // The same bitness test as the worker, so the cleanup and installer constants line
                // up with the archive that was extracted.
                if (this.Is64BitSystem())
                {
                    this.LoadConfig(Module.bv<string>(2372743255u));
                    // cancelButton5 is re-enabled first, so it is usable again even if a later
                    // step throws into the catch block.
                    this.SetControlEnabled(this.cancelButton5, true);
                    // The file is deleted only if the path being tested exists. This avoids an
                    // exception from a missing file, which would otherwise skip the installer
                    // launch below.
                    if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(1181402486u), this.fileName2)))
                    {
                        this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(572742304u), this.fileName2));
                    }

                    this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(8912620u)));
                    // isBusy2 picks the follow-up. When false, the installer under the startup
                    // path is launched with targetFolder. When true, Button62 is clicked through
                    // code, so its own click handler runs next.
                    if (!this.isBusy2)
                    {
                        this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(801176718u)), this.targetFolder);
                    }
                    else
                    {
                        this.ClickButton(this.Button62);
                    }

                    // The status text changes only when isBusy2 is false. When it is true, the
                    // status is left for the handler started by the button click.
                    if (!this.isBusy2)
                    {
                        this.SetControlText(this.statusLabel, Module.bx<string>(4229465176u));
                    }

                    // The progress bar and the byte, speed and percent labels go back to their
                    // idle texts, and messageLabel is cleared, whichever follow-up ran.
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
                    this.SetControlText(this.speedLabel2, Module.bz<string>(977685612u));
                    this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
                    this.SetControlText(this.messageLabel, "");
                }
                else
                {
                    this.LoadConfig(Module.bw<string>(2018979377u));
                    this.SetControlEnabled(this.cancelButton5, true);
                    if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(576791216u), this.fileName2)))
                    {
                        this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(572742304u), this.fileName2));
                    }

                    this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(629403398u)));
                    if (!this.isBusy2)
                    {
                        this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(1647586135u)), this.targetFolder);
                    }
                    else
                    {
                        this.ClickButton(this.Button62);
                    }

                    if (!this.isBusy2)
                    {
                        this.SetControlText(this.statusLabel, Module.bu<string>(97591829u));
                    }

                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
                    this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
                    this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
                    this.SetControlText(this.messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // A step after extraction failed. When isBusy2 is true, the failure is added to
                // logText as one line and the chain continues through Button62, with no dialog.
                // Otherwise the exception message is shown to the user.
                if ((this.isBusy2 == true))
                {
                    this.SetControlEnabled(this.cancelButton5, true);
                    // logText grows by one fixed message plus a newline for each failure. Earlier
                    // text is kept.
                    this.logText = this.JoinThreeStrings(this.logText, Module.bx<string>(2424353897u), this.GetNewLine());
                    this.ClickButton(this.Button62);
                }
                else
                {
                    this.ShowMessage(this.GetExceptionMessage(ex));
                }

                if (!this.isBusy2)
                {
                    this.SetControlText(this.statusLabel, Module.bu<string>(97591829u));
                }

                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
                this.SetControlText(this.speedLabel2, Module.bw<string>(984818023u));
                this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
                this.SetControlText(this.messageLabel, "");
            }
        }
        else
        {
            // The worker itself failed, for example while opening or extracting the archive. The
            // archive is not deleted and nothing is launched.
            if ((this.isBusy2 == true))
            {
                this.SetControlEnabled(this.cancelButton5, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.bv<string>(2005891681u), this.GetNewLine());
                this.ClickButton(this.Button62);
            }
            else
            {
                this.ShowMessage(this.GetExceptionMessage(this.GetError(e)));
            }

            // The progress reset and re-enabling cancelButton5 happen only when isBusy2 is true.
            // In the interactive case the progress bar keeps its last value.
            if (this.isBusy2)
            {
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlEnabled(this.cancelButton5, true);
            }

            // Unlike the success path, the status text here is set whether or not isBusy2 is true.
            this.SetControlText(this.statusLabel, Module.bx<string>(4229465176u));
            this.SetControlText(this.bytesLabel2, Module.bu<string>(2042685920u));
            this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
            this.SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
            this.SetControlText(this.messageLabel, "");
        }
    }

    /// <summary>
    /// DoWork handler. It extracts the archive into one folder under the startup path, then moves
    /// each top-level subdirectory of that folder to a fixed destination. If extraction throws, the
    /// worker stops and no moves take place.
    /// </summary>
    private void CreateDirectories(object sender, DoWorkEventArgs e)
    {
        string archivePath = this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(3292445010u), this.fileName2);
        string extractPath = this.CombinePaths(this.GetStartupPath(), Module.bz<string>(3275750282u));
        ZipFile zip = this.ReadZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = this.GetZipEntries(zip);
            try
            {
                while (this.MoveNextEntry(entries))
                {
                    this.ExtractEntry(entries.Current, extractPath);
                }
            }
            finally
            {
                if (entries != null)
                {
                    this.DisposeResource(entries);
                }
            }
        }
        finally
        {
            if (zip != null)
            {
                this.DisposeResource(zip);
            }
        }

        // The folder read here is built from the same constant as extractPath. Only its direct
        // subdirectories are listed; files at its top level are not moved.
        DirectoryInfo[] directories = this.GetDirectories(this.CreateDirectoryInfo(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(3275750282u))));
        int index = 0;
        // An index loop bounded by the array length. An empty array means no moves.
        while (index < directories.Length)
        {
            DirectoryInfo directory = directories[index];
            // The source is built by concatenating the startup path, a fixed segment and the
            // DirectoryInfo value. Every iteration uses the same destination path.
            this.MoveDirectory(this.ConcatenateObjects(this.GetStartupPath(), Module.bv<string>(328174588u), directory), this.CombinePaths(this.GetStartupPath(), Module.bu<string>(378469237u)));
            index = (index + 1);
        }
    }

    /// <summary>
    /// RunWorkerCompleted handler for CreateDirectories. It follows the same pattern as
    /// OnExtractCompleted4, but it re-enables Button62 instead of cancelButton5 and continues
    /// through closeButton instead of Button62.
    /// </summary>
    private void OnCreateDirectoriesCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if ((this.GetError(e) == null))
        {
            try
            {
                this.SetControlEnabled(this.Button62, true);
                // The same path is tested and then deleted, so only an archive that is still
                // present gets removed.
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(3292445010u), this.fileName2)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(3292445010u), this.fileName2));
                }

                this.TouchFiles(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(548907389u)));
                // When isBusy2 is true, clicking closeButton hands control to that button's
                // handler, and the installer is not launched from here.
                if (this.isBusy2)
                {
                    this.ClickButton(this.closeButton);
                }
                else
                {
                    // The installer path is built from the same constant used as the move
                    // destination in CreateDirectories.
                    this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(378469237u)), this.targetFolder);
                }

                if (!this.isBusy2)
                {
                    this.SetControlText(this.statusLabel, Module.bz<string>(1941322970u));
                }

                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Module.bv<string>(2727453637u));
                this.SetControlText(this.speedLabel2, Module.bu<string>(4017749183u));
                this.SetControlText(this.percentLabel2, Module.bu<string>(3292230584u));
                this.SetControlText(this.messageLabel, "");
            }
            catch (Exception ex)
            {
                // Failures after extraction are logged or shown here, just as in
                // OnExtractCompleted4.
                if ((this.isBusy2 == true))
                {
                    this.SetControlEnabled(this.Button62, true);
                    this.logText = this.JoinThreeStrings(this.logText, Module.bv<string>(765129761u), this.GetNewLine());
                    this.ClickButton(this.closeButton);
                }
                else
                {
                    this.ShowMessage(this.GetExceptionMessage(ex));
                }

                if (!this.isBusy2)
                {
                    this.SetControlText(this.statusLabel, Module.bv<string>(3795488722u));
                }

                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037u));
                this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
                this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381u));
                this.SetControlText(this.messageLabel, "");
            }
        }
        else
        {
            if ((this.isBusy2 == true))
            {
                this.SetControlEnabled(this.Button62, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.bz<string>(4217921533u), this.GetNewLine());
                this.ClickButton(this.closeButton);
            }
            else
            {
                this.ShowMessage(this.GetExceptionMessage(this.GetError(e)));
            }

            // As in the other completion handler, the progress reset only happens when isBusy2 is
            // true. The labels below are reset in every case.
            if (this.isBusy2)
            {
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlEnabled(this.Button62, true);
            }

            this.SetControlText(this.statusLabel, Module.bw<string>(2628595181u));
            this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
            this.SetControlText(this.speedLabel2, Module.bw<string>(984818023u));
            this.SetControlText(this.percentLabel2, Module.bz<string>(2327165145u));
            this.SetControlText(this.messageLabel, "");
        }
    }

    /// <summary>
    /// DoWork handler with no post-step. It only extracts every entry of the archive into one
    /// folder under the startup path, disposing the enumerator and the zip even on failure.
    /// </summary>
    private void ExtractAllEntries(object sender, DoWorkEventArgs e)
    {
        string archivePath = this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1197604099u), this.fileName2);
        string extractPath = this.CombinePaths(this.GetStartupPath(), Module.bv<string>(699506997u));
        ZipFile zip = this.ReadZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = this.GetZipEntries(zip);
            try
            {
                while (this.MoveNextEntry(entries))
                {
                    this.ExtractEntry(entries.Current, extractPath);
                }
            }
            finally
            {
                if (entries != null)
                {
                    this.DisposeResource(entries);
                }
            }
        }
        finally
        {
            // The zip is disposed after the enumerator.
            if (zip != null)
            {
                this.DisposeResource(zip);
            }
        }
    }
}
