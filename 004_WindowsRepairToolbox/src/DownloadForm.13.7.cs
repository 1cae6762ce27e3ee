using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnTransferCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    if (IsInternetAvailable())
                    {
                        ShowMessage(Module.bs<string>(350484343u));
                        if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2885977281u), this.fileName)))
                        {
                            DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2885977281u), this.fileName));
                        }
                        SetProgressValue(this.progressBar2, 0);
                        SetControlText(this.bytesLabel2, Module.bv<string>(2914444656u));
                        SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
                        SetControlText(this.percentLabel2, Module.bu<string>(2562652918u));
                        SetControlText(this.messageLabel, "");
                        if (this.isBusy)
                        {
                            ResetRecordingState();
                        }
                        SetControlEnabled(this.FilterEditButton, true);
                    }
                    return;
                }
                ShowMessage(Module.bt<string>(1669582159u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3995988221u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1858693124u), this.fileName));
                }
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(this.percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(this.messageLabel, "");
                if (!this.isBusy)
                {
                    SetControlEnabled(this.FilterEditButton, true);
                    return;
                }
                ResetRecordingState();
            }
            else if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2885977281u), this.fileName))) == this.totalBytes)
            {
                SetControlText(this.statusLabel, Module.bu<string>(3224250427u));
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractNewEntriesWork));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnSaveCompleted));
                RunWorkerAsync(worker);
                return;
            }
            if (this.Padding < 2)
            {
                this.Padding++;
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(1799259381u))))
                {
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(1799259381u)), true);
                }
                SetControlText(this.messageLabel, Module.bv<string>(245425725u));
                SetControlEnabled(this.FilterEditButton, true);
                ClickButton(this.FilterEditButton);
                SetControlEnabled(this.FilterEditButton, false);
                return;
            }
            if (!this.isBusy)
            {
                ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(this.FilterEditButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(2178191491u), GetNewLine());
                ClickButton(this.FilterSaveButton);
            }
            this.Padding = 0;
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
            SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
            SetControlText(this.percentLabel2, Module.bt<string>(1241430882u));
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.FilterEditButton, true);
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.FilterEditButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(820888952u), GetNewLine());
                ClickButton(this.FilterSaveButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(this.FilterEditButton, true);
            }
        }
    }
    private void StartDownload2()
    {
        DialogResult result = default(DialogResult);
        Match match = null;
        string link = null;
        string page;
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bw<string>(724462111u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.FilterEditButton, false);
            LoadConfigXml(Module.bt<string>(2637387312u));
            if (DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(2601137230u))))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(765502327u), this.targetPath)))
                {
                    result = ShowMessageWithDefaultButton(Module.bs<string>(2386904440u), Module.bv<string>(459173641u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(this.FilterEditButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(277969119u)), this.targetPath);
                        return;
                    }
                    else if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(this.FilterEditButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(1667514413u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(3798644254u)));
                }
            }
            else
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(1799259381u)));
            }
            if (!DownloadFile(this.sourceUrl))
            {
                if (this.isBusy)
                {
                    SetControlEnabled(this.FilterEditButton, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bw<string>(820888952u), GetNewLine());
                    ClickButton(this.FilterSaveButton);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bu<string>(835402153u));
                    SetControlEnabled(this.FilterEditButton, true);
                }
                return;
            }
            page = string.Empty;
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                page = DownloadText(this.webClient, this.sourceUrl);
                match = MatchRegex(CreateRegex(Module.bt<string>(2712151977u)), page);
                if (IsGroupSuccess(match))
                {
                    link = ConvertToString(match);
                    AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted7));
                    AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged7));
                    StartStopwatch(this.stopwatch);
                    DownloadFileAsync(this.webClient, CreateUri(link), ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1858693124u), this.fileName));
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
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.FilterEditButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(277903504u), GetNewLine());
                ClickButton(this.FilterSaveButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(this.FilterEditButton, true);
        }
    }
    private void OnDownloadProgressChanged7(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format("{0}" + " KB/s", ((double)e.BytesReceived / 1024 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        this.progressBar2.Value = e.ProgressPercentage;
        this.totalBytes = e.TotalBytesToReceive;
        this.bytesLabel2.Text = string.Format("{0}" + " MB / {1}" + " MB", ((double)e.BytesReceived / 1024 / 1024).ToString("0.00"), ((double)e.TotalBytesToReceive / 1024 / 1024).ToString("0.00"));
        Label label = this.percentLabel2;
        int? increment = e.ProgressPercentage;
        label.Text =  (increment.ToString() ?? "") + "%";
    }
    private void OnDownloadCompleted7(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    if (IsInternetAvailable())
                    {
                        ShowMessage(Module.bw<string>(3444269899u));
                        if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2885977281u), this.fileName)))
                        {
                            DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1381316898u), this.fileName));
                        }
                        SetProgressValue(this.progressBar2, 0);
                        SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                        SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
                        SetControlText(this.percentLabel2, Module.bs<string>(4265007045u));
                        SetControlText(this.messageLabel, "");
                        if (this.isBusy)
                        {
                            ResetRecordingState();
                        }
                        SetControlEnabled(this.FilterEditButton, true);
                    }
                    return;
                }
                ShowMessage(Module.bv<string>(1441282047u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2885977281u), this.fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(297688086u), this.fileName));
                }
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(this.speedLabel2, Module.bw<string>(933747176u));
                SetControlText(this.percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(this.messageLabel, "");
                if (!this.isBusy)
                {
                    SetControlEnabled(this.FilterEditButton, true);
                    return;
                }
                ResetRecordingState();
            }
            else if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1858693124u), this.fileName))) == this.totalBytes)
            {
                SetControlText(this.statusLabel, Module.bv<string>(1560149533u));
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(this.SaveArchiveWork));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnVerifyCompleted2));
                RunWorkerAsync(worker);
                return;
            }
            if (this.Padding < 2)
            {
                this.Padding++;
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(1667514413u))))
                {
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bu<string>(3946974083u)), true);
                }
                SetControlText(this.messageLabel, Module.bw<string>(4205273286u));
                SetControlEnabled(this.FilterEditButton, true);
                ClickButton(this.FilterEditButton);
                SetControlEnabled(this.FilterEditButton, false);
                return;
            }
            if (!this.isBusy)
            {
                ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(this.FilterEditButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(277903504u), GetNewLine());
                ClickButton(this.FilterSaveButton);
            }
            this.Padding = 0;
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
            SetControlText(this.speedLabel2, Module.bv<string>(4096091595u));
            SetControlText(this.percentLabel2, Module.bu<string>(2562652918u));
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.FilterEditButton, true);
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                this.logText = ConcatThreeStrings(this.logText, Module.bu<string>(4248239437u), GetNewLine());
                ClickButton(this.FilterSaveButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(this.FilterEditButton, true);
        }
    }
}
