/*
 * Reacts to background work in a Windows Forms window. One completion handler updates the
 * connection icon, labels, tooltips and button groups depending on whether the machine is online.
 * A second pair of handlers extracts a zip archive into a folder under the startup path on a
 * worker thread, then resets the download progress controls. The archive, target folder and config
 * entry are chosen by whether the operating system is 64-bit. When extraction finishes, the busy
 * flag decides between launching a process and clicking ActionButton052, which lets a multi-step
 * run carry on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class AppConfig
{
  /// <summary>
  /// Runs when the connection check worker completes, and reads isOnline as that worker left it.
  /// Every setter is guarded by a comparison, so a control is written only when its current value
  /// differs and repeated checks leave unchanged controls untouched.
  /// </summary>
  private void ShowConnectionStatus(
    object sender,
    RunWorkerCompletedEventArgs e)
  {
    // An error raised inside the worker skips all control updates. The else branch stops the
    // progress timer, clears the worker reference and shows the error text.
    if (GetAsyncError(e) == null)
    {
      try
      {
        if (this.isOnline)
        {
          if (GetPictureBoxImage(this.statusIcon) != ImageResources.Bitmap04)
            SetPictureBoxImage(this.statusIcon, ImageResources.Bitmap04);
          if (StringNotEquals(GetToolTipText(this.toolTip, this.statusIcon), downloadToolTipText))
            SetToolTipText(this.toolTip, this.statusIcon, downloadToolTipText);
          // While busy, the status label gets the busy text. Otherwise it is overwritten only if
          // it shows neither of two accepted texts, so an existing message of either kind survives
          // a later online check.
          if (isBusy)
          {
            if (StringNotEquals(GetControlText(this.statusLabel5), Module.bq<string>(3251548352U)))
              SetControlText(this.statusLabel5, Module.bm<string>(1537113848U));
          }
          else if (StringNotEquals(GetControlText(this.statusLabel5), Module.bm<string>(742342726U)) && StringNotEquals(GetControlText(this.statusLabel5), Module.bo<string>(855117314U)))
          {
            SetControlText(this.statusLabel5, Module.bq<string>(3777308918U));
          }
          if (StringNotEquals(GetControlText(this.titleLabel), Module.bp<string>(504460333U)))
            SetControlText(this.titleLabel, Module.bq<string>(35395310U));
          if (StringNotEquals(GetToolTipText(this.toolTip, this.titleLabel), downloadToolTipText))
            SetToolTipText(this.toolTip, this.titleLabel, downloadToolTipText);
        }
        else
        {
          // Going offline cancels any download in progress and drops the client, so no later step
          // reuses it.
          if (this.webClient != null)
          {
            CancelDownload(this.webClient);
            this.webClient = null;
          }
          // Controls are reset only when the window is idle: start and cancel are both disabled
          // and no run has started.
          if (!IsControlEnabled(this.startButton3) && !IsControlEnabled(this.cancelButton4) && !hasStarted)
            ResetControlStates();
          if (GetPictureBoxImage(this.statusIcon) != ImageResources.Bitmap08)
            SetPictureBoxImage(this.statusIcon, ImageResources.Bitmap08);
          if (StringNotEquals(GetToolTipText(this.toolTip, this.statusIcon), ""))
            SetToolTipText(this.toolTip, this.statusIcon, "");
          if (StringNotEquals(GetControlText(this.statusLabel5), Module.bn<string>(2486875509U)) && StringNotEquals(GetControlText(this.statusLabel5), Module.bm<string>(2621869730U)))
            SetControlText(this.statusLabel5, Module.bo<string>(2025358780U));
          if (StringNotEquals(GetControlText(this.titleLabel), Module.bo<string>(4036339596U)))
            SetControlText(this.titleLabel, Module.bm<string>(1562704316U));
          if (StringNotEquals(GetToolTipText(this.toolTip, this.titleLabel), ""))
            SetToolTipText(this.toolTip, this.titleLabel, "");
          // The button groups are refreshed after the labels change. Option buttons are skipped
          // only when start and cancel are both disabled after a run has started.
          SyncButtonVisibility();
          RefreshSecondaryButtons();
          RefreshPrimaryButtons();
          RefreshToolBarButtons();
          if (IsControlEnabled(this.startButton3) || IsControlEnabled(this.cancelButton4) || !hasStarted)
            RefreshOptionButtons();
        }
      }
      catch (Exception ex)
      {
        // A failure while updating controls stops the progress timer and discards the worker
        // before the message box is shown.
        StopTimer(this.progressTimer);
        this.connectionWorker = null;
        ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
      }
    }
    else
    {
      StopTimer(this.progressTimer);
      this.connectionWorker = null;
      ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
    }
  }

  /// <summary>
  /// Runs on the worker thread. Each branch reads its config entry, opens the archive, extracts
  /// every entry into the target folder, and disposes the enumerator and the archive in finally
  /// blocks. The archive is therefore released even if an entry fails. Under BackgroundWorker, an
  /// exception thrown here reaches the completed event's error instead of ending the thread.
  /// </summary>
  private void OnExtractWork(object sender, DoWorkEventArgs e)
  {
    if (Is64BitOperatingSystem())
    {
      ReadConfig(Module.bo<string>(150970092U));
      string archivePath = JoinStrings(GetStartupPath(), Module.bo<string>(1709936129U));
      string targetPath = JoinStrings(GetStartupPath(), Module.bp<string>(3763674935U));
      ZipFile zipFile = OpenZipFile(archivePath);
      try
      {
        IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
        try
        {
          // Each entry is written under targetPath. With three entries, ExtractZipEntry runs three
          // times; an empty archive extracts nothing.
          while (MoveNext(enumerator))
            ExtractZipEntry(enumerator.Current, targetPath);
        }
        finally
        {
          if (enumerator != null)
            DisposeObject(enumerator);
        }
      }
      finally
      {
        if (zipFile != null)
          DisposeObject(zipFile);
      }
    }
    else
    {
      // Same sequence as the 64-bit branch, using the non-64-bit config entry, archive and target
      // folder.
      ReadConfig(Module.bo<string>(2873562431U));
      string archivePath = JoinStrings(GetStartupPath(), Module.bn<string>(3202417594U));
      string targetPath = JoinStrings(GetStartupPath(), Module.bm<string>(4168887088U));
      ZipFile zipFile = OpenZipFile(archivePath);
      try
      {
        IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
        try
        {
          while (MoveNext(enumerator))
            ExtractZipEntry(enumerator.Current, targetPath);
        }
        finally
        {
          if (enumerator != null)
            DisposeObject(enumerator);
        }
      }
      finally
      {
        if (zipFile != null)
          DisposeObject(zipFile);
      }
    }
  }

  /// <summary>
  /// Runs after extraction. ActionButton112 is re-enabled on every path, whether extraction
  /// succeeded, threw here, or failed in the worker.
  /// </summary>
  private void OnExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
  {
    if (GetAsyncError(e) == null)
    {
      try
      {
        if (Is64BitOperatingSystem())
        {
          ReadConfig(Module.bq<string>(2414181092U));
          SetEnabled(this.ActionButton112, true);
          // The archive is deleted only when a check file exists under the startup path. Then the
          // extracted folder is passed to TouchFilesRecursive.
          if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2380132373U))))
            DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(1709936129U)));
          TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bo<string>(653715296U)));
          // When busy, the next step starts by clicking ActionButton052 instead of launching a
          // program, and the status label is left for that step to set.
          if (isBusy)
            PerformButtonClick(this.ActionButton052);
          else
            LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(4168887088U)), launchArguments);
          if (!isBusy)
            SetControlText(this.statusLabel5, Module.bn<string>(3347792195U));
          // The progress bar and the bytes, speed and percent labels return to their idle values
          // and the message label is cleared, as on each other exit path.
          SetProgressValue(this.progressBar2, 0);
          SetControlText(this.bytesLabel2, Module.bp<string>(1182964755U));
          SetControlText(this.speedLabel2, Module.bn<string>(3275398497U));
          SetControlText(this.percentLabel2, Module.bn<string>(26204178U));
          SetControlText(this.messageLabel, "");
        }
        else
        {
          ReadConfig(Module.bn<string>(775245476U));
          SetEnabled(this.ActionButton112, true);
          if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2380132373U))))
            DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(2525290057U)));
          TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bm<string>(4168887088U)));
          // Same choice as the 64-bit branch with the test written the other way round.
          if (!isBusy)
            LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(1533334792U)), launchArguments);
          else
            PerformButtonClick(this.ActionButton052);
          if (!isBusy)
            SetControlText(this.statusLabel5, Module.bo<string>(2413234214U));
          SetProgressValue(this.progressBar2, 0);
          SetControlText(this.bytesLabel2, Module.bm<string>(2440205788U));
          SetControlText(this.speedLabel2, Module.bq<string>(3950612616U));
          SetControlText(this.percentLabel2, Module.bp<string>(3675375548U));
          SetControlText(this.messageLabel, "");
        }
      }
      catch (Exception ex)
      {
        // During a busy run, a failure is appended to logText with a newline and the run moves on
        // through ActionButton052 without a dialog. Outside a run, the user gets a message box and
        // the status label changes.
        if (isBusy)
        {
          SetEnabled(this.ActionButton112, true);
          logText = JoinThreeStrings(logText, Module.bm<string>(2894365643U), GetNewLine());
          PerformButtonClick(this.ActionButton052);
        }
        else
        {
          SetEnabled(this.ActionButton112, true);
          ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          SetControlText(this.statusLabel5, Module.bm<string>(742342726U));
        }
        SetProgressValue(this.progressBar2, 0);
        SetControlText(this.bytesLabel2, Module.bq<string>(536491620U));
        SetControlText(this.speedLabel2, Module.bp<string>(2562673335U));
        SetControlText(this.percentLabel2, Module.bq<string>(1390021869U));
        SetControlText(this.messageLabel, "");
      }
    }
    else
    {
      // Worker errors follow the same split: when busy, they are logged and the run continues;
      // otherwise the error message is shown.
      if (isBusy)
      {
        SetEnabled(this.ActionButton112, true);
        logText = JoinThreeStrings(logText, Module.bn<string>(887120864U), GetNewLine());
        PerformButtonClick(this.ActionButton052);
      }
      else
      {
        ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
        SetControlText(this.statusLabel5, Module.bn<string>(3347792195U));
      }
      SetProgressValue(this.progressBar2, 0);
      SetControlText(this.bytesLabel2, Module.bn<string>(3163523109U));
      SetControlText(this.speedLabel2, Module.bm<string>(3354273200U));
      SetControlText(this.percentLabel2, Module.bo<string>(2442420873U));
      SetControlText(this.messageLabel, "");
      SetEnabled(this.ActionButton112, true);
    }
  }
}
