using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnWorkerCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessage(Module.bv<string>(982771238u));
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3955826885u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3811483409u), fileName));
                    }
                    SetProgressValue(progressBar2, 0);
                    ResetRecordingState();
                    ClickButton(ToolButtonTwo);
                    return;
                }
                ShowMessage(Module.bs<string>(1656933268u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1857318248u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1857318248u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(startButton10, true);
                return;
            }

            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(99524194u), fileName))) == totalBytes)
            {
                SetControlText(statusLabel, Module.bt<string>(789996197u));
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, ScanArchiveWork);
                AddRunWorkerCompletedHandler(worker, OnExtractCompleted4);
                RunWorkerAsync(worker);
                return;
            }

            if (OffsetX < 2)
            {
                OffsetX++;
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(181092659u))))
                {
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(4213917616u)), true);
                }
                SetControlText(messageLabel, Module.bw<string>(3626978597u));
                SetControlEnabled(startButton10, true);
                ClickButton(startButton10);
                SetControlEnabled(startButton10, false);
                return;
            }

            if (isBusy)
            {
                SetControlEnabled(startButton10, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(3356191928u), GetNewLine());
                ClickButton(ToolButtonTwo);
            }
            else
            {
                ShowMessageWithDefaultButton(Module.bs<string>(2142630551u), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            OffsetX = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
            SetControlText(speedLabel2, Module.bv<string>(4096091595u));
            SetControlText(percentLabel2, Module.bu<string>(2562652918u));
            SetControlText(messageLabel, "");
            SetControlEnabled(startButton10, true);
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton10, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(2379010128u), GetNewLine());
                ClickButton(ToolButtonTwo);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(startButton10, true);
        }
    }

    private void OnStartClicked3(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bw<string>(1512041865u), Module.bw<string>(724462111u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(ToolButtonTwo, false);
            if (!Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bw<string>(2827457745u));
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(3735673361u))))
                {
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(651550447u), targetPath)))
                    {
                        DialogResult answer = ShowMessageWithDefaultButton(Module.bt<string>(4197616395u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(ToolButtonTwo, true);
                            LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(3735673361u)), targetPath);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(ToolButtonTwo, true);
                            return;
                        }
                        DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(1881979526u)), true);
                        CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(1881979526u)));
                    }
                }
                else
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(1881979526u)));
                }
            }
            else
            {
                LoadConfigXml(Module.bv<string>(2202614616u));
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(722665997u))))
                {
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2964896008u), targetPath)))
                    {
                        DialogResult answer = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            SetControlEnabled(ToolButtonTwo, true);
                            LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(1526018226u)), targetPath);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetControlEnabled(ToolButtonTwo, true);
                            return;
                        }
                        DeleteDirectory(ConcatText(GetStartupPath(), Module.bu<string>(1526018226u)), true);
                        CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(1526018226u)));
                    }
                }
                else
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(722665997u)));
                }
            }

            if (!Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bu<string>(3405961014u));
                if (!DownloadFile(sourceUrl))
                {
                    if (isBusy)
                    {
                        SetControlEnabled(ToolButtonTwo, true);
                        logText = ConcatThreeStrings(logText, Module.bv<string>(3762101317u), GetNewLine());
                        ClickButton(LinkDeleteButton);
                    }
                    else
                    {
                        ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(3468899818u), GetNewLine(), GetNewLine(), Module.bs<string>(2927640104u)), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(1769091322u));
                        SetControlEnabled(ToolButtonTwo, true);
                    }
                    return;
                }
            }
            else
            {
                LoadConfigXml(Module.bt<string>(91763058u));
                if (!DownloadFile(sourceUrl))
                {
                    if (isBusy)
                    {
                        SetControlEnabled(ToolButtonTwo, true);
                        logText = ConcatThreeStrings(logText, Module.bw<string>(316935022u), GetNewLine());
                        ClickButton(LinkDeleteButton);
                    }
                    else
                    {
                        ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bt<string>(1347240091u)), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(1769091322u));
                        SetControlEnabled(ToolButtonTwo, true);
                    }
                    return;
                }
            }

            if (!Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bv<string>(476132776u));
                WebClient client = webClient = CreateWebClient();
                try
                {
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted9);
                    AddDownloadProgressHandler(webClient, OnDownloadProgressChanged8);
                    StartStopwatch(stopwatch);
                    DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2964896008u), fileName));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }
            }
            else
            {
                LoadConfigXml(Module.bv<string>(2202614616u));
                WebClient client = webClient = CreateWebClient();
                try
                {
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted9);
                    AddDownloadProgressHandler(webClient, OnDownloadProgressChanged8);
                    StartStopwatch(stopwatch);
                    DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(651550447u), fileName));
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
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToolButtonTwo, true);
                logText = ConcatThreeStrings(logText, Module.bt<string>(1768409181u), GetNewLine());
                ClickButton(LinkDeleteButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(ToolButtonTwo, true);
            }
        }
    }

    private void OnDownloadProgressChanged8(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bv<string>(777579660u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bu<string>(1855272471u);
        bytesLabel2.Text = string.Format(Module.bw<string>(1893890644u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(2619968794u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bt<string>(421087313u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
