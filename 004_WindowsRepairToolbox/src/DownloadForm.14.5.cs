using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
  private const string BusyMessage = "[busy message]";
  private const string BusyTitle = "[busy title]";
  private const string ConfigName = "[config]";
  private const string DownloadFolder = "DownloadFolder";
  private const string DownloadFolderPrefix = "\\DownloadFolder\\";
  private const string ArchiveFile = "DownloadFolder\\Archive";
  private const string ToolLauncher = "ToolLauncher";
  private const string HashPattern = "[hash pattern]";
  private const string LinkPattern = "[link pattern]";
  private const string UpdateQuestion = "[update question]";
  private const string UpdateHint = "[update hint]";
  private const string UpdateTitle = "[update title]";
  private const string DownloadFailedMessage = "[download failed message]";
  private const string DownloadFailedHint = "[download failed hint]";
  private const string DownloadFailedTitle = "[download failed title]";
  private const string DownloadFailedHelp = "[download failed help]";
  private const string DownloadErrorLog = "[download error log]";
  private const string NoInternetMessage = "[no internet message]";
  private const string CancelledMessage = "[cancelled message]";
  private const string SizeErrorMessage = "[size error message]";
  private const string SizeErrorTitle = "[size error title]";
  private const string SizeErrorLog = "[size error log]";
  private const string CompletionErrorLog = "[completion error log]";
  private const string RetryMessage = "[retry message]";
  private const string ExtractingText = "[extracting]";
  private const string SizeLabelText = "[size]";
  private const string SpeedLabelText = "[speed]";
  private const string PercentLabelText = "[percent]";

  private void DownloadUpdate()
  {
    bool needsUpdate = false;

    try
    {
      if (HasWebClient())
      {
        ShowMessageBox(BusyMessage, BusyTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }

      SetControlEnabled(startButton7, false);
      LoadConfig(ConfigName);

      if (!DirectoryExists(JoinPaths(GetStartupPath(), DownloadFolder)))
      {
        EnsureDirectory(JoinPaths(GetStartupPath(), DownloadFolder));
      }
      else if (!FileExists(JoinThreeStrings(GetStartupPath(), DownloadFolderPrefix, targetPath)))
      {
        DeleteDirectory(JoinPaths(GetStartupPath(), DownloadFolder), true);
        EnsureDirectory(JoinPaths(GetStartupPath(), DownloadFolder));
      }
      else
      {
        if (IsInternetAvailable())
        {
          using (webClient = CreateWebClient())
          {
            string response = string.Empty;
            response = DownloadText(webClient, sourceUrl);
            Match hashData = MatchText(CreateRegex(HashPattern), response);
            if (IsSuccess(hashData))
            {
              string hash = ObjectToText(hashData);
              needsUpdate = NeedsUpdate(JoinThreeStrings(GetStartupPath(), DownloadFolderPrefix, targetPath), hash);
            }
          }
          webClient = null;
        }

        if (!needsUpdate)
        {
          SetControlEnabled(startButton7, true);
          if (!isBusy)
          {
            RunProcess(JoinPaths(GetStartupPath(), ToolLauncher), targetPath);
          }
          else
          {
            ClickButton(cancelButton11);
          }
          return;
        }

        if (!isBusy)
        {
          DialogResult drUpdate = ShowMessageBox(JoinFourStrings(UpdateQuestion, GetNewLine(), GetNewLine(), UpdateHint),
          UpdateTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

          if (drUpdate == DialogResult.No)
          {
            SetControlEnabled(startButton7, true);
            RunProcess(JoinPaths(GetStartupPath(), ToolLauncher), targetPath);
            return;
          }
          else if (drUpdate != DialogResult.Yes)
          {
            SetControlEnabled(startButton7, true);
            return;
          }
        }

        DeleteDirectory(JoinPaths(GetStartupPath(), DownloadFolder), true);
        EnsureDirectory(JoinPaths(GetStartupPath(), DownloadFolder));
      }

      if (!DownloadFile(sourceUrl))
      {
        if (!isBusy)
        {
          ShowMessageWithOptions(JoinFourStrings(DownloadFailedMessage, GetNewLine(), GetNewLine(), DownloadFailedHint), DownloadFailedTitle,
            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, DownloadFailedHelp);
          SetControlEnabled(startButton7, true);
        }
        else
        {
          SetControlEnabled(startButton7, true);
          logText = JoinThreeStrings(logText, DownloadErrorLog, GetNewLine());
          ClickButton(cancelButton11);
        }
        return;
      }

      string page = string.Empty;
      using (webClient = CreateWebClient())
      {
        page = DownloadText(webClient, sourceUrl);
        Match link = MatchText(CreateRegex(LinkPattern), page);
        if (IsSuccess(link))
        {
          string sUrl = ObjectToText(link);
          AddDownloadCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted12));
          AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged12));
          StartStopwatch(stopwatch);
          DownloadFileAsyncTo(webClient, CreateUri(sUrl), JoinPaths(GetStartupPath(), ArchiveFile));
        }
      }
    }
    catch (Exception ex)
    {
      webClient = null;
      if (!isBusy)
      {
        ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        SetControlEnabled(startButton7, true);
      }
      else
      {
        SetControlEnabled(startButton7, true);
        logText = JoinThreeStrings(logText, DownloadErrorLog, GetNewLine());
        ClickButton(cancelButton11);
      }
    }
  }

  private void OnDownloadCompleted12(object sender, AsyncCompletedEventArgs e)
  {
    try
    {
      ResetStopwatch(stopwatch);
      webClient = null;

      if (IsCancelled(e))
      {
        if (!IsInternetAvailable())
        {
          ShowMessageBox(NoInternetMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        else
        {
          ShowMessageBox(CancelledMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        if (FileExists(JoinPaths(GetStartupPath(), ArchiveFile)))
        {
          DeleteFile(JoinPaths(GetStartupPath(), ArchiveFile));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(sizeLabel, SizeLabelText);
        SetControlText(speedLabel2, SpeedLabelText);
        SetControlText(percentLabel2, PercentLabelText);
        SetControlText(messageLabel, "");
        if (isBusy)
        {
          ResetStatusLabels();
        }
        SetControlEnabled(startButton7, true);
        return;
      }

      if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), ArchiveFile))) != totalBytes)
      {
        if (retryCount < 2)
        {
          retryCount++;
          if (DirectoryExists(JoinPaths(GetStartupPath(), DownloadFolder)))
          {
            DeleteDirectory(JoinPaths(GetStartupPath(), DownloadFolder), true);
          }
          SetControlText(messageLabel, RetryMessage);
          SetControlEnabled(startButton7, true);
          ClickButton(startButton7);
          SetControlEnabled(startButton7, false);
          return;
        }

        if (!isBusy)
        {
          ShowMessageBox(SizeErrorMessage, SizeErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        else
        {
          SetControlEnabled(startButton7, true);
          SetControlText(messageLabel, "");
          logText = JoinThreeStrings(logText, SizeErrorLog, GetNewLine());
          ClickButton(cancelButton11);
        }

        retryCount = 0;
        SetProgressValue(progressBar2, 0);
        SetControlText(sizeLabel, SizeLabelText);
        SetControlText(speedLabel2, SpeedLabelText);
        SetControlText(percentLabel2, PercentLabelText);
        SetControlText(messageLabel, "");
        SetControlEnabled(startButton7, true);
        return;
      }

      if (!isBusy)
      {
        SetControlText(statusLabel, ExtractingText);
      }
      BackgroundWorker worker = CreateWorker();
      AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractAllEntries));
      AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnUpdateCompleted));
      StartWorker(worker);
    }
    catch (Exception ex)
    {
      webClient = null;
      if (!isBusy)
      {
        ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        SetControlEnabled(startButton7, true);
      }
      else
      {
        SetControlEnabled(startButton7, true);
        logText = JoinThreeStrings(logText, CompletionErrorLog, GetNewLine());
        ClickButton(cancelButton11);
      }
    }
  }

  private void OnDownloadProgressChanged12(object sender, DownloadProgressChangedEventArgs e)
  {
    speedLabel2.Text = string.Format(@"{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString("0.00"));
    progressBar2.Value = e.ProgressPercentage;
    percentLabel2.Text = e.ProgressPercentage + @"%";
    sizeLabel.Text = string.Format(@"{0}_Mbs_/_{1}_Mbs", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
    totalBytes = e.TotalBytesToReceive;
  }
}
