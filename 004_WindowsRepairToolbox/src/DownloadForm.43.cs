/*
 * Builds a list of driver installers (.inf, .exe and .msi files) found under a folder beneath the
 * startup path, and acts on the entry the user picks. LoadFileList clears and refills two shared
 * collections: fileMap, which maps each file name to its full path, and fileNames, which is bound
 * to the list box. The click, mouse-down and Enter handlers send a selection whose name contains
 * ".exe" to StartDownload6, and any other selection to OpenSelectedEntry. StartDownload6 starts an
 * asynchronous WebClient download, and its progress and completion handlers update the labels and
 * hand the finished file to LaunchExecutable.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
  /// <summary>
  /// Every action control is disabled while the list is rebuilt. The catch block enables them
  /// again, so an exception does not leave them locked.
  /// </summary>
  private void LoadFileList()
  {
    try
    {
      this.SetControlEnabled(this.loadLink, false);
      this.SetControlEnabled(this.refreshLink, false);
      this.SetControlEnabled(this.removeLink, false);
      this.SetControlEnabled(this.EnableToggleButton, false);
      this.SetControlEnabled(this.age, false);
      this.SetControlText(this.age, "label28.Visible = false;");
      this.fileMap.Clear();
      this.fileNames.Clear();
      // Setting the data source to null before rebinding makes the list box re-read fileNames.
      // Assigning the same object a second time would not refresh the displayed items.
      this.SetDataSource(this.fileList, null);
      this.SetDataSource(this.fileList, this.fileNames);
      // Which marker file exists under the startup path picks the branch. The second branch first
      // copies one file over another, overwriting it, and then loads the page names.
      if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), "Use_Mega")))
      {
        this.LoadPageNames();
      }
      else if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), "Get_Drivers")))
      {
        this.CopyFile(this.ConcatStrings(this.GetStartupPath(), "CruiseControlKey"), this.ConcatStrings(this.GetStartupPath(), "Modern_Apps_Setting"), true);
        this.LoadPageNames();
      }
      if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), "Lite_Mode")))
        this.CreateDirectoryPath(this.ConcatStrings(this.GetStartupPath(), "General_Verification"));
      // Matching uses the lower-cased path, so "Setup.EXE" is taken and "readme.txt" is skipped.
      // All subdirectories are searched.
      foreach (string path in this.EnumerateFilePaths(this.ConcatStrings(this.GetStartupPath(), "Drivers_Folder"), "*.*", SearchOption.AllDirectories).Where<string>(v => v.ToLower().EndsWith(".inf") || v.ToLower().EndsWith(".exe") || v.ToLower().EndsWith(".msi")))
      {
        // Entries are keyed on the bare file name. If two subfolders both hold "net.inf", the
        // first one enumerated is kept and later ones are skipped.
        if (this.fileMap.ContainsKey(this.GetFileNameFromPath(path)))
          continue;
        this.ProcessEvents();
        this.fileMap.Add(this.GetFileNameFromPath(path), path);
        this.fileNames.Add(this.GetFileNameFromPath(path));
        // The list is rebound after each new entry, so it grows on screen while the scan runs.
        this.SetDataSource(this.fileList, null);
        this.SetDataSource(this.fileList, this.fileNames);
      }
      this.SetControlEnabled(this.loadLink, true);
      this.SetControlEnabled(this.refreshLink, true);
      this.SetControlEnabled(this.removeLink, true);
      this.SetControlEnabled(this.EnableToggleButton, true);
      this.SetControlEnabled(this.age, true);
      this.SetControlText(this.age, "label28.Visible = true;");
    }
    catch (Exception ex)
    {
      this.SetControlEnabled(this.loadLink, true);
      this.SetControlEnabled(this.refreshLink, true);
      this.SetControlEnabled(this.removeLink, true);
      this.SetControlEnabled(this.EnableToggleButton, true);
      this.SetControlEnabled(this.age, true);
      this.SetControlText(this.age, "label28.Visible = false;");
      // The message is five parts joined: the explanation, two line breaks, a label, and the
      // exception text.
      this.ShowMessage(this.JoinLines(new string[5]
      {
        "There was a problem getting the driver list and / or it could not be loaded into the list view.",
        this.GetNewLine(),
        this.GetNewLine(),
        "Support No: ",
        this.GetExceptionMessage(ex)
      }), "Problem Loading The Driver List.", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }

  /// <summary>
  /// ContainsText matches ".exe" anywhere in the name, not only at the end.
  /// </summary>
  private void OnDownloadClick7(object sender, EventArgs e)
  {
    if (!this.ContainsText(this.GetListItemText(this.fileList, this.GetListBoxSelectedItem(this.fileList)), ".exe"))
      this.OpenSelectedEntry();
    else
      this.StartDownload6();
  }

  /// <summary>
  /// Uses the same routing as the click handler and runs for any mouse button.
  /// </summary>
  private void OnListMouseDown(object sender, MouseEventArgs e)
  {
    if (!this.ContainsText(this.GetListItemText(this.fileList, this.GetListBoxSelectedItem(this.fileList)), ".exe"))
      this.OpenSelectedEntry();
    else
      this.StartDownload6();
  }

  /// <summary>
  /// Enter routes the selection the same way as a click and then returns focus to the search box.
  /// Escape only moves focus, and other keys are ignored.
  /// </summary>
  private void OnListKeyDown(object sender, KeyEventArgs e)
  {
    if (this.GetKeyCode(e) == Keys.Return)
    {
      if (this.ContainsText(this.GetListItemText(this.fileList, this.GetListBoxSelectedItem(this.fileList)), ".exe"))
        this.StartDownload6();
      else
        this.OpenSelectedEntry();
      this.FocusControl(this.searchBox);
    }
    else
    {
      if (this.GetKeyCode(e) != Keys.Escape)
        return;
      this.FocusControl(this.searchBox);
    }
  }

  /// <summary>
  /// Does nothing unless the "Use_Mega" marker file exists, and refuses to start while
  /// IsClientActive reports true. fileName and downloadUrl are read only after LoadSettingsFromXml2
  /// has run with the selected name.
  /// </summary>
  private void StartDownload6()
  {
    DialogResult dialogResult = DialogResult.None;
    try
    {
      if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), "Use_Mega")))
      {
        if (this.IsClientActive())
        {
          this.ShowMessage("Another Cleaner Is Running, Please wait for it to finish.", "File(s) cannot be deleted.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
          return;
        }
        this.SetControlEnabled(this.EnableToggleButton, false);
        // "Tool.exe" becomes "Tool". A name without ".exe" leaves selectedName at its previous
        // value.
        if (this.ContainsText(this.GetListItemText(this.fileList, this.GetListBoxSelectedItem(this.fileList)), ".exe"))
          this.selectedName = this.ReplaceText(this.GetListItemText(this.fileList, this.GetListBoxSelectedItem(this.fileList)), ".exe", "");
        this.LoadSettingsFromXml2(this.selectedName);
        if (!this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), "Bypass_Checks")))
          this.CreateDirectoryPath(this.ConcatStrings(this.GetStartupPath(), "Bypass_Checks"));
        // If a local copy already exists, No passes that copy to LaunchExecutable without
        // downloading. Cancel, or closing the box, just returns. Yes deletes the copy and
        // downloads it again.
        if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), "WCPU_Location", this.fileName)))
        {
          dialogResult = this.ShowMessage("Scan with antivirus for peace of mind?", "Optional Download Scan", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          if (dialogResult == DialogResult.No)
          {
            this.SetControlEnabled(this.EnableToggleButton, true);
            this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), "Bypass_Checks"), this.ConcatThreeStrings(this.GetStartupPath(), "SC_Simple_Location", this.fileName));
            return;
          }
          if (dialogResult != DialogResult.Yes)
          {
            this.SetControlEnabled(this.EnableToggleButton, true);
            return;
          }
          this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), "WCPU_Location", this.fileName));
        }
        // TryDownloadFile is checked before the WebClient is created, so a failure here shows the
        // connection message and starts no download.
        if (!this.TryDownloadFile(this.downloadUrl))
        {
          this.ShowMessage("Network Connection is down.", "Problem With Your Connection", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          this.SetControlEnabled(this.EnableToggleButton, true);
          return;
        }
        // The webClient field and the using variable refer to the same instance. The using block
        // disposes it as soon as the asynchronous download has been started.
        using (WebClient client = this.webClient = this.CreateWebClient())
        {
          this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted45));
          this.AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged49));
          // The stopwatch starts just before the download so the progress handler can divide the
          // bytes received by the elapsed time.
          this.StartStopwatch(this.stopwatch);
          this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.downloadUrl), this.ConcatThreeStrings(this.GetStartupPath(), "SC_Image_File_Location", this.fileName));
        }
      }
      else if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), "Get_Drivers")))
      {
        this.CopyFile(this.ConcatStrings(this.GetStartupPath(), "CruiseControlKey"), this.ConcatStrings(this.GetStartupPath(), "Modern_Apps_Setting"), true);
        this.LoadFileList();
      }
    }
    catch (Exception ex)
    {
      // Clearing the field and re-enabling the toggle lets the user try again after any error.
      this.webClient = null;
      this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
      this.SetControlEnabled(this.EnableToggleButton, true);
    }
  }

  private void OnDownloadProgressChanged49(object sender, DownloadProgressChangedEventArgs e)
  {
    // Speed is bytes / 1024 / seconds. For example, 2,048,000 bytes after 4 s shows "500 Kb/s".
    // Sizes are bytes / 1024 / 1024, so 5,242,880 bytes shows "5.00".
    this.speedLabel2.Text = string.Format("P.R.A {0} Kb/s", (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString("n0"));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + " %";
    this.sizeLabel.Text = string.Format("{0} / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("n2"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("n2"));
  }

  /// <summary>
  /// Resets the shared state first, so the toggle is usable again whatever the outcome.
  /// </summary>
  private void OnDownloadCompleted45(object sender, AsyncCompletedEventArgs e)
  {
    try
    {
      this.webClient = null;
      this.ResetStopwatch(this.stopwatch);
      this.SetProgressBarValue(this.progressBar2, 0);
      this.SetControlEnabled(this.EnableToggleButton, true);
      // A cancelled download is reported as failed when the internet cannot be reached, and that
      // branch deletes the WCPU_Location copy. When it can be reached, it is reported as cancelled
      // and the SC_Simple_Location copy is deleted instead.
      if (this.IsAsyncCancelled(e) && !this.CanReachInternet())
      {
        this.ShowMessage("Download failed.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), "WCPU_Location", this.fileName)))
          this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), "WCPU_Location", this.fileName));
      }
      if (this.IsAsyncCancelled(e) && this.CanReachInternet())
      {
        this.ShowMessage("Download cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), "SC_Simple_Location", this.fileName)))
          this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), "SC_Simple_Location", this.fileName));
      }
      this.SetControlText(this.sizeLabel, "label5.Visible = false;");
      this.SetControlText(this.speedLabel2, "label4.Visible = false;");
      this.SetControlText(this.percentLabel2, "label3.Visible = true;");
      this.SetControlText(this.statusGroup, "groupBox1.Text = \"Download Progress...\";");
      // Only a download that was neither cancelled nor errored is passed to LaunchExecutable. An
      // error without cancellation shows no message.
      if (!this.IsAsyncCancelled(e) && e.Error == null)
        this.LaunchExecutable(this.ConcatStrings(this.GetStartupPath(), "Bypass_Checks"), this.ConcatThreeStrings(this.GetStartupPath(), "WCPU_Location", this.fileName));
    }
    catch (Exception ex)
    {
      this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
      this.SetControlEnabled(this.EnableToggleButton, true);
    }
  }

  /// <summary>
  /// A name that is not in fileMap returns silently. Otherwise the file's folder and its bare name
  /// are passed to LaunchExecutable.
  /// </summary>
  private void OpenSelectedEntry()
  {
    try
    {
      string path;
      if (!this.fileMap.TryGetValue(this.GetListItemText(this.fileList, this.GetListBoxSelectedItem(this.fileList)), out path))
        return;
      this.LaunchExecutable(this.GetDirectoryNameFromPath(path), this.GetListItemText(this.fileList, this.GetListBoxSelectedItem(this.fileList)));
    }
    catch (Exception ex)
    {
      this.ShowMessage(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
    }
  }
}
