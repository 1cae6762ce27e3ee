using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void DownloadWithPrompt()
    {
        DialogResult result;
        Match match;
        string link;
        try
        {
            SetControlEnabled(ToolButtonFourteen, false);
            result = ShowCommonDialog(ExportFolderDialog);
            if (result == DialogResult.OK)
            {
                EmptyTextM = GetSelectedFolderPath(ExportFolderDialog);
            }
            else if (result == DialogResult.Cancel)
            {
                SetControlEnabled(ToolButtonFourteen, true);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");
                return;
            }
            LoadConfigXml(Module.bu<string>(2668532330u));
            if (!DownloadFile(sourceUrl))
            {
                ShowMessageWithOptions(ConcatFourStrings(Module.bw<string>(428895189u), GetNewLine(), GetNewLine(), Module.bv<string>(3426736163u)),
                    Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1, 0, Module.bu<string>(1310387399u));
                SetControlEnabled(ToolButtonFourteen, true);
                return;
            }
            string pageText = string.Empty;
            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                pageText = DownloadText(webClient, sourceUrl);
                match = MatchRegex(CreateRegex(Module.bt<string>(1381910279u)), pageText);
                if (IsGroupSuccess(match))
                {
                    link = ConvertToString(match);
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted15));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress5));
                    StartStopwatch(stopwatch);
                    DownloadFileAsync(webClient, CreateUri(link), ConcatThreeStrings(EmptyTextM, Module.bt<string>(438677331u), targetPath));
                }
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(ToolButtonFourteen, true);
        }
    }

    private void OnDownloadProgress5(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bt<string>(3730659438u), (object)(GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(4063548201u);
        bytesLabel2.Text = string.Format(Module.bv<string>(1959226599u), (object)(e.BytesReceived / 1024d / 1024d).ToString(Module.bt<string>(421087313u)),
                                                           (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(421087313u)));
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted15(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToolButtonFourteen, true);
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bt<string>(1669582159u));
                    if (FileExists(ConcatThreeStrings(EmptyTextM, Module.bt<string>(438677331u), targetPath)))
                    {
                        DeleteFile(ConcatThreeStrings(EmptyTextM, Module.bt<string>(438677331u), targetPath));
                    }
                }
                else if (IsInternetAvailable())
                {
                    ShowMessage(Module.bu<string>(4141330352u));
                    if (FileExists(ConcatThreeStrings(EmptyTextM, Module.bu<string>(594624765u), targetPath)))
                    {
                        DeleteFile(ConcatThreeStrings(EmptyTextM, Module.bw<string>(1084224808u), targetPath));
                    }
                }
            }
            SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
            SetControlText(speedLabel2, Module.bs<string>(3939600832u));
            SetControlText(percentLabel2, Module.bv<string>(3087092840u));
            SetControlText(messageLabel, "");
            if (IsCancelled(e))
            {
                return;
            }
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(EmptyTextM, Module.bt<string>(438677331u), targetPath))) == totalBytes)
            {
                IsConnected = true;
                SetControlEnabled(ToolButtonFourteen, true);
                LaunchProcess(EmptyTextM, targetPath);
            }
            else if (Threshold < 2)
            {
                Threshold++;
                if (FileExists(ConcatThreeStrings(EmptyTextM, Module.bu<string>(594624765u), targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(EmptyTextM, Module.bs<string>(3136171904u), targetPath));
                }
                SetControlText(messageLabel, Module.bs<string>(4038932787u));
                SetControlEnabled(ToolButtonFourteen, true);
                ClickButton(ToolButtonFourteen);
            }
            else
            {
                ShowMessageWithDefaultButton(Module.bs<string>(2142630551u), Module.bt<string>(2301590718u),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Threshold = 0;
                SetProgressValue(progressBar2, 0);
                SetControlEnabled(ToolButtonFourteen, true);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(ToolButtonFourteen, true);
        }
    }

    private void DownloadToSelectedFolder()
    {
        DialogResult result;
        string pageText;
        Match match;
        string link;
        try
        {
            SetControlEnabled(ToolButtonFourteen, false);
            LoadConfigXml(Module.bu<string>(2122617585u));
            result = ShowCommonDialog(ExportFolderDialog);
            if (result == DialogResult.OK)
            {
                EmptyTextM = GetSelectedFolderPath(ExportFolderDialog);
            }
            else if (result == DialogResult.Cancel)
            {
                SetControlEnabled(ToolButtonFourteen, true);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(messageLabel, "");
                return;
            }
            if (!DownloadFile(sourceUrl))
            {
                ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(3468899818u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)),
                     Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1, 0, Module.bs<string>(1430859010u));
                SetControlEnabled(ToolButtonFourteen, true);
                return;
            }
            pageText = string.Empty;
            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                pageText = DownloadText(webClient, sourceUrl);
                match = MatchRegex(CreateRegex(Module.bu<string>(1380287225u)), pageText);
                if (IsGroupSuccess(match))
                {
                    link = ConvertToString(match);
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnTransferCompleted2));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnTransferProgress2));
                    StartStopwatch(stopwatch);
                    DownloadFileAsync(webClient, CreateUri(link), ConcatThreeStrings(EmptyTextM, Module.bv<string>(1806440843u), targetPath));
                }
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(ToolButtonFourteen, true);
        }
    }

    private void OnTransferProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bu<string>(3213417402u), (object)(GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(4063548201u);
        bytesLabel2.Text = string.Format(Module.bw<string>(1893890644u), (object)(e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)),
                                                           (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)));
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnTransferCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToolButtonFourteen, true);
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bt<string>(1669582159u));
                    if (FileExists(ConcatThreeStrings(EmptyTextM, Module.bw<string>(1084224808u), targetPath)))
                    {
                        DeleteFile(ConcatThreeStrings(EmptyTextM, Module.bv<string>(1806440843u), targetPath));
                    }
                }
                else if (IsInternetAvailable())
                {
                    ShowMessage(Module.bw<string>(3444269899u));
                    if (FileExists(ConcatThreeStrings(EmptyTextM, Module.bs<string>(3136171904u), targetPath)))
                    {
                        DeleteFile(ConcatThreeStrings(EmptyTextM, Module.bw<string>(1084224808u), targetPath));
                    }
                }
            }
            SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
            SetControlText(speedLabel2, Module.bv<string>(4096091595u));
            SetControlText(percentLabel2, Module.bw<string>(4170348049u));
            SetControlText(messageLabel, "");
            if (IsCancelled(e))
            {
                return;
            }
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(EmptyTextM, Module.bv<string>(1806440843u), targetPath))) == totalBytes)
            {
                IsConnected = true;
                SetControlEnabled(ToolButtonFourteen, true);
                LaunchProcess(EmptyTextM, targetPath);
            }
            else if (Threshold < 2)
            {
                Threshold++;
                if (FileExists(ConcatThreeStrings(EmptyTextM, Module.bs<string>(3136171904u), targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(EmptyTextM, Module.bu<string>(594624765u), targetPath));
                }
                SetControlText(messageLabel, Module.bs<string>(4038932787u));
                SetControlEnabled(ToolButtonFourteen, true);
                ClickButton(ToolButtonFourteen);
            }
            else
            {
                ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bw<string>(3739836821u),
                        MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                Threshold = 0;
                SetProgressValue(progressBar2, 0);
                SetControlEnabled(ToolButtonFourteen, true);
                SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(speedLabel2, Module.bu<string>(3038667837u));
                SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(ToolButtonFourteen, true);
        }
    }
}
