using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
  /// <summary>
  /// Every outcome ends by resetting the progress bar and the byte, speed, percent and message
  /// labels: worker error, an exception in the steps below, or success. When isBusy is set, nothing
  /// is shown or launched. Errors are appended to logText and cancelButton11 is clicked instead.
  /// </summary>
  private void OnBackupCompleted(object sender, RunWorkerCompletedEventArgs e)
  {
    if (GetError(e) == null)
    {
      try
      {
        SetControlEnabled(startButton17, true);
        // If this file is already present, the directory touch and the launch are skipped.
        if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(4028704993u))))
        {
          ClickButton(cancelButton11);
        }
        else
        {
          TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3235399950u)));
          if (isBusy)
          {
            ClickButton(cancelButton11);
          }
          else
          {
            LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(1866987872u)), fileName);
          }
        }
        // statusLabel4 is left unchanged when isBusy is set.
        if (!isBusy)
        {
          SetControlText(statusLabel4, Module.bp<string>(217654844u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.br<string>(2422875169u));
        SetControlText(speedLabel2, Module.bo<string>(2517493795u));
        SetControlText(percentLabel2, Module.bp<string>(3154865585u));
        SetControlText(messageLabel, "");
      }
      catch (Exception ex)
      {
        // Exceptions from the steps above are handled like a worker error: logged when isBusy is
        // set, shown in a message box otherwise.
        if (isBusy)
        {
          SetControlEnabled(startButton17, true);
          logText = ConcatThreeStrings(logText, Module.bn<string>(258790474u), GetNewLine());
          ClickButton(cancelButton11);
        }
        else
        {
          ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          SetControlText(statusLabel4, Module.bp<string>(217654844u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
        SetControlText(speedLabel2, Module.bn<string>(992591537u));
        SetControlText(percentLabel2, Module.bn<string>(2462748266u));
        SetControlText(messageLabel, "");
      }
    }
    else
    {
      if (isBusy)
      {
        SetControlEnabled(startButton17, true);
        logText = ConcatThreeStrings(logText, Module.br<string>(1799397104u), GetNewLine());
        ClickButton(cancelButton11);
      }
      else
      {
        ShowMessage(GetExceptionMessage(GetError(e)));
        SetControlText(statusLabel4, Module.bq<string>(698920819u));
      }
      SetProgressValue(progressBar2, 0);
      SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
      SetControlText(speedLabel2, Module.bq<string>(2276774881u));
      SetControlText(percentLabel2, Module.bn<string>(2462748266u));
      SetControlText(messageLabel, "");
      // startButton17 is enabled again at the end, so it is usable whichever branch ran.
      SetControlEnabled(startButton17, true);
    }
  }

  /// <summary>
  /// This handler follows the same shape as OnBackupCompleted and uses the same buttons.
  /// </summary>
  private void OnVerifyCompleted2(object sender, RunWorkerCompletedEventArgs e)
  {
    if (GetError(e) == null)
    {
      try
      {
        SetControlEnabled(startButton17, true);
        if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(979848499u))))
        {
          // The deleted path uses the same accessor and key that OnBackupCompleted tests before
          // launching.
          DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(4028704993u)));
        }
        TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2905165002u)));
        if (isBusy)
        {
          ClickButton(cancelButton11);
        }
        else
        {
          LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(995720809u)), fileName);
        }
        if (!isBusy)
        {
          SetControlText(statusLabel4, Module.bo<string>(365963673u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
        SetControlText(speedLabel2, Module.bn<string>(992591537u));
        SetControlText(percentLabel2, Module.bp<string>(3154865585u));
        SetControlText(messageLabel, "");
      }
      catch (Exception ex)
      {
        if (isBusy)
        {
          SetControlEnabled(startButton17, true);
          logText = ConcatThreeStrings(logText, Module.bo<string>(1467392552u), GetNewLine());
          ClickButton(cancelButton11);
        }
        else
        {
          ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          SetControlText(statusLabel4, Module.bn<string>(485388667u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bp<string>(356957266u));
        SetControlText(speedLabel2, Module.bo<string>(2517493795u));
        SetControlText(percentLabel2, Module.br<string>(4018017296u));
        SetControlText(messageLabel, "");
      }
    }
    else
    {
      if (isBusy)
      {
        SetControlEnabled(startButton17, true);
        logText = ConcatThreeStrings(logText, Module.br<string>(1799397104u), GetNewLine());
        ClickButton(cancelButton11);
      }
      else
      {
        ShowMessage(GetExceptionMessage(GetError(e)));
        SetControlText(statusLabel4, Module.bo<string>(365963673u));
      }
      SetProgressValue(progressBar2, 0);
      SetControlText(bytesLabel2, Module.bp<string>(356957266u));
      SetControlText(speedLabel2, Module.bp<string>(3926238014u));
      SetControlText(percentLabel2, Module.bp<string>(3154865585u));
      SetControlText(messageLabel, "");
      SetControlEnabled(startButton17, true);
    }
  }

  /// <summary>
  /// Same shape as OnBackupCompleted, but it enables cancelButton11 and clicks ToggleButton32 when
  /// isBusy is set.
  /// </summary>
  private void OnRestoreCompleted(object sender, RunWorkerCompletedEventArgs e)
  {
    if (GetError(e) == null)
    {
      try
      {
        SetControlEnabled(cancelButton11, true);
        if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3361803539u))))
        {
          DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(598358300u)));
        }
        TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(884489113u)));
        if (isBusy)
        {
          ClickButton(ToggleButton32);
        }
        else
        {
          LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(884489113u)), fileName);
        }
        if (!isBusy)
        {
          SetControlText(statusLabel4, Module.bp<string>(217654844u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
        SetControlText(speedLabel2, Module.bo<string>(2517493795u));
        SetControlText(percentLabel2, Module.bo<string>(714427400u));
        SetControlText(messageLabel, "");
      }
      catch (Exception ex)
      {
        if (isBusy)
        {
          SetControlEnabled(cancelButton11, true);
          logText = ConcatThreeStrings(logText, Module.bp<string>(1369730729u), GetNewLine());
          ClickButton(ToggleButton32);
        }
        else
        {
          ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          SetControlText(statusLabel4, Module.bq<string>(698920819u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
        SetControlText(speedLabel2, Module.bn<string>(992591537u));
        SetControlText(percentLabel2, Module.bo<string>(714427400u));
        SetControlText(messageLabel, "");
      }
    }
    else
    {
      if (isBusy)
      {
        SetControlEnabled(cancelButton11, true);
        logText = ConcatThreeStrings(logText, Module.bq<string>(1356111616u), GetNewLine());
        ClickButton(ToggleButton32);
      }
      else
      {
        ShowMessage(GetExceptionMessage(GetError(e)));
        SetControlText(statusLabel4, Module.br<string>(585908927u));
      }
      SetProgressValue(progressBar2, 0);
      SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
      SetControlText(speedLabel2, Module.bn<string>(992591537u));
      SetControlText(percentLabel2, Module.bo<string>(714427400u));
      SetControlText(messageLabel, "");
      SetControlEnabled(cancelButton11, true);
    }
  }

  /// <summary>
  /// Same shape again: it enables ToggleButton32 and clicks closeButton2 when isBusy is set.
  /// </summary>
  private void OnExportCompleted(object sender, RunWorkerCompletedEventArgs e)
  {
    if (GetError(e) == null)
    {
      try
      {
        SetControlEnabled(ToggleButton32, true);
        // On 64-bit systems with this file present, the remaining steps are skipped. The labels
        // are reset here because the shared reset below never runs after the early return.
        if (Is64BitOperatingSystem() && FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3233824961u))))
        {
          ClickButton(closeButton2);
          if (!isBusy)
          {
            SetControlText(statusLabel4, Module.br<string>(585908927u));
          }
          SetProgressValue(progressBar2, 0);
          SetControlText(bytesLabel2, Module.bp<string>(356957266u));
          SetControlText(speedLabel2, Module.bq<string>(2276774881u));
          SetControlText(percentLabel2, Module.bq<string>(1855218488u));
          SetControlText(messageLabel, "");
          return;
        }
        if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1963566981u))))
        {
          DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3233824961u)));
        }
        TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1537831040u)));
        if (isBusy)
        {
          ClickButton(closeButton2);
        }
        else
        {
          // Unlike the other handlers, the second argument is a fixed string rather than fileName.
          LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2510470185u)), Module.bn<string>(1004549003u));
        }
        if (!isBusy)
        {
          SetControlText(statusLabel4, Module.bp<string>(217654844u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
        SetControlText(speedLabel2, Module.br<string>(269765845u));
        SetControlText(percentLabel2, Module.br<string>(4018017296u));
        SetControlText(messageLabel, "");
      }
      catch (Exception ex)
      {
        if (isBusy)
        {
          SetControlEnabled(ToggleButton32, true);
          logText = ConcatThreeStrings(logText, Module.bo<string>(908452983u), GetNewLine());
          ClickButton(closeButton2);
        }
        else
        {
          ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
          SetControlText(statusLabel4, Module.bn<string>(485388667u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
        SetControlText(speedLabel2, Module.bo<string>(2517493795u));
        SetControlText(percentLabel2, Module.br<string>(4018017296u));
        SetControlText(messageLabel, "");
      }
    }
    else
    {
      if (isBusy)
      {
        SetControlEnabled(ToggleButton32, true);
        logText = ConcatThreeStrings(logText, Module.bp<string>(329530562u), GetNewLine());
        ClickButton(closeButton2);
      }
      else
      {
        ShowMessage(GetExceptionMessage(GetError(e)));
        SetControlText(statusLabel4, Module.br<string>(585908927u));
      }
      SetProgressValue(progressBar2, 0);
      SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
      SetControlText(speedLabel2, Module.br<string>(269765845u));
      SetControlText(percentLabel2, Module.bo<string>(714427400u));
      SetControlText(messageLabel, "");
      SetControlEnabled(ToggleButton32, true);
    }
  }

  /// <summary>
  /// Unpacks the archive that matches the system's bitness into a folder under the startup path. An
  /// exception thrown here ends the job and reaches the completion handler as the worker's error.
  /// </summary>
  private void ExtractArchives(object sender, DoWorkEventArgs e)
  {
    // Both branches do the same work with different names. The return below keeps the 64-bit path
    // from also running the 32-bit one.
    if (Is64BitOperatingSystem())
    {
      LoadConfigFields(Module.br<string>(390927558u));
      string text2 = ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3839380095u), fileName2);
      string text = ConcatStrings(GetStartupPath(), Module.bn<string>(2478747524u));
      using (ZipFile zipFile = OpenZipFile(text2))
      {
        IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
        try
        {
          while (MoveNextItem(enumerator))
          {
            // Entries that would land outside the target are skipped without an error, so the rest
            // of the archive is still extracted.
            if (IsEntryWithin(enumerator.Current, text))
            {
              ExtractEntry(enumerator.Current, text);
            }
          }
        }
        finally
        {
          // The enumerator is disposed even when an extraction throws. This happens before the
          // using block disposes the ZipFile itself.
          if (enumerator != null)
          {
            DisposeObject(enumerator);
          }
        }
      }
      return;
    }
    LoadConfigFields(Module.bq<string>(626432210u));
    string text3 = ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1070675279u), fileName2);
    string text4 = ConcatStrings(GetStartupPath(), Module.br<string>(3595565634u));
    using (ZipFile zipFile2 = OpenZipFile(text3))
    {
      IEnumerator<ZipEntry> enumerator2 = GetZipEntryEnumerator(zipFile2);
      try
      {
        while (MoveNextItem(enumerator2))
        {
          if (IsEntryWithin(enumerator2.Current, text4))
          {
            ExtractEntry(enumerator2.Current, text4);
          }
        }
      }
      finally
      {
        if (enumerator2 != null)
        {
          DisposeObject(enumerator2);
        }
      }
    }
  }

  /// <summary>
  /// Rejects zip entries whose name would resolve outside baseDir, for example through "..\"
  /// segments or an absolute path. The test ignores case, as Windows paths do.
  /// </summary>
  private static bool IsEntryWithin(ZipEntry entry, string baseDir)
  {
    string root = Path.GetFullPath(baseDir);
    // The trailing separator keeps a sibling folder from passing. Without it, root "C:\Tools"
    // would also be a prefix of "C:\ToolsOld\x.exe".
    if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
    {
      root += Path.DirectorySeparatorChar;
    }
    // Example: root "C:\Tools\" and entry "..\x.exe" resolve to "C:\x.exe", which fails the prefix
    // test. Path.Combine returns a rooted entry name unchanged, and the same test catches that
    // too.
    string target = Path.GetFullPath(Path.Combine(root, entry.FileName));
    return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
  }
}
