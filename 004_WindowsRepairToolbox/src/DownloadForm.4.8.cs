using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadClick4(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolvePath<string>(3871901995U), Module.ResolveText<string>(57594705U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.RunButton, false);
            ReadPrimaryConfig(Module.ResolveStatus<string>(3350748710U));
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1953617943U))))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(1455243638U), this.fileName)))
                {
                    DialogResult dialogResult = ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393U), Module.ResolvePath<string>(1372969452U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(this.RunButton, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(1148239259U), this.fileName));
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(this.RunButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(3212227308U)), true);
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(215995178U)));
                }
            }
            else
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(2785750732U)));
            }
            if (!TrySendRequest(this.sourceUrl, Module.ResolveStatus<string>(4030711610U)))
            {
                MessageBox.Show(ConcatFourStrings(Module.ResolveFormat<string>(2437177468U), GetNewLine(), GetNewLine(), Module.ResolveStatus<string>(951225296U)), Module.ResolveFormat<string>(302345788U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveStatus<string>(4030711610U));
                SetControlEnabled(this.RunButton, true);
                return;
            }
            this.webClient = CreateWebClient();
            WebClient webClient = this.webClient;
            try
            {
                webClient.Headers.Add(Module.ResolveText<string>(4287370315U), Module.ResolveText<string>(163529426U));
                webClient.Headers.Add(Module.ResolveFormat<string>(2487785340U), Module.ResolveText<string>(283216071U));
                webClient.Headers.Add(Module.ResolveText<string>(1994480141U), Module.ResolveText<string>(525644558U));
                webClient.DownloadFileCompleted += this.OnDownloadCompleted25;
                webClient.DownloadProgressChanged += this.OnDownloadProgressChanged21;
                StartStopwatch(this.stopwatch);
                webClient.DownloadFileAsync(new Uri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(1455243638U), this.fileName2));
            }
            finally
            {
                if (webClient != null)
                {
                    DisposeResource(webClient);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.RunButton, true);
        }
    }

    private void OnDownloadProgressChanged21(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147U), (object)((double)e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298U)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643U);
        this.sizeLabel2.Text = string.Format(Module.ResolvePath<string>(2407972530U), (object)((double)e.BytesReceived / 1048576.0).ToString(Module.ResolveStatus<string>(3311442182U)), (object)((double)e.TotalBytesToReceive / 1048576.0).ToString(Module.ResolveCaption<string>(4074506123U)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted25(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (e.Cancelled && !HasInternetConnection())
            {
                ShowMessage(Module.ResolveCaption<string>(2039751345U));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolvePath<string>(3108121671U);
                this.speedLabel2.Text = Module.ResolveText<string>(2778810096U);
                this.percentLabel2.Text = Module.ResolveFormat<string>(1523748056U);
                this.statusLabel.Text = string.Empty;
                SetControlEnabled(this.RunButton, true);
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                ShowMessage(Module.ResolveFormat<string>(2263131682U));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolveStatus<string>(2803926665U);
                this.speedLabel2.Text = Module.ResolveFormat<string>(601370371U);
                this.percentLabel2.Text = Module.ResolveText<string>(3343629079U);
                this.statusLabel.Text = string.Empty;
                SetControlEnabled(this.RunButton, true);
            }
            else if (!e.Cancelled)
            {
                if (new FileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(1455243638U), this.fileName2)).Length == this.totalBytes)
                {
                    BackgroundWorker backgroundWorker = CreateBackgroundWorker();
                    backgroundWorker.DoWork += this.ExtractAll;
                    backgroundWorker.RunWorkerCompleted += this.OnRunCompleted;
                    backgroundWorker.RunWorkerAsync();
                }
                else if (this.buttonIndex8 < 2)
                {
                    this.buttonIndex8++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1953617943U))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1953617943U)), true);
                    }
                    this.statusLabel.Text = Module.ResolveText<string>(3845293174U);
                    SetControlEnabled(this.RunButton, true);
                    PerformButtonClick(this.RunButton);
                    SetControlEnabled(this.RunButton, false);
                }
                else
                {
                    ShowMessageWithDefault(Module.ResolveStatus<string>(1788895631U), Module.ResolveText<string>(3240749555U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.buttonIndex8 = 0;
                    this.progressBar2.Value = 0;
                    this.sizeLabel2.Text = Module.ResolveCaption<string>(1811476046U);
                    this.speedLabel2.Text = Module.ResolveFormat<string>(601370371U);
                    this.percentLabel2.Text = Module.ResolveFormat<string>(1523748056U);
                    this.statusLabel.Text = string.Empty;
                    SetControlEnabled(this.RunButton, true);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.RunButton, true);
        }
    }

    private void OnSaveClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveFormat<string>(277041852U), Module.ResolveText<string>(57594705U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(this.CompressButton, false);
            ReadPrimaryConfig(Module.ResolveFormat<string>(873550135U));
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3415076862U))))
            {
                if (FileExists(ConcatLines(new string[]
                {
                    GetStartupPath(),
                    Module.ResolveStatus<string>(3298179565U),
                    GetFileNameWithoutExt(this.fileName2),
                    Module.ResolveText<string>(4238985750U),
                    this.fileName
                })))
                {
                    DialogResult dialogResult = ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393U), Module.ResolveStatus<string>(1966256330U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(this.CompressButton, true);
                        StreamWriter streamWriter = OpenTextWriter(ConcatFourStrings(GetStartupPath(), Module.ResolveStatus<string>(3298179565U), GetFileNameWithoutExt(this.fileName2), Module.ResolvePath<string>(3902137134U)), false);
                        WriteTextLine(streamWriter, ConcatFourStrings(Module.ResolveCaption<string>(2693637113U), GetStartupPath(), Module.ResolveText<string>(2408035035U), GetFileNameWithoutExt(this.fileName2)));
                        WriteTextLine(streamWriter, this.fileName);
                        CloseTextWriter(streamWriter);
                        ProcessStartInfo processStartInfo = CreateProcessStartInfo();
                        processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        processStartInfo.FileName = ConcatFourStrings(GetStartupPath(), Module.ResolveCaption<string>(887157634U), GetFileNameWithoutExt(this.fileName2), Module.ResolveText<string>(2921414256U));
                        Process.Start(processStartInfo);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(this.CompressButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1205721720U)), true);
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1205721720U)));
                }
            }
            else
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1205721720U)));
            }
            if (!CanOpenUrl(this.sourceUrl))
            {
                MessageBox.Show(ConcatFourStrings(Module.ResolveText<string>(2453364403U), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451U)), Module.ResolveFormat<string>(302345788U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveStatus<string>(3355662026U));
                SetControlEnabled(this.CompressButton, true);
                return;
            }
            this.webClient = CreateWebClient();
            WebClient webClient = this.webClient;
            try
            {
                this.webClient.DownloadFileCompleted += this.OnSaveCompleted;
                this.webClient.DownloadProgressChanged += this.OnSaveProgressChanged;
                StartStopwatch(this.stopwatch);
                this.webClient.DownloadFileAsync(new Uri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3298179565U), this.fileName2));
            }
            finally
            {
                if (webClient != null)
                {
                    DisposeResource(webClient);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.CompressButton, true);
        }
    }

    private void OnSaveProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.ResolveFormat<string>(842379692U), (object)((double)e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.ResolvePath<string>(3296266571U)));
        this.progressBar2.Value = e.ProgressPercentage;
        Label label = this.percentLabel2;
        int progressPercentage = e.ProgressPercentage;
        label.Text = progressPercentage.ToString() + Module.ResolveStatus<string>(1051450270U);
        this.sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865U), (object)((double)e.BytesReceived / 1048576.0).ToString(Module.ResolveCaption<string>(4074506123U)), (object)((double)e.TotalBytesToReceive / 1048576.0).ToString(Module.ResolvePath<string>(2712385200U)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnSaveCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(this.stopwatch);
            this.webClient = null;
            if (e.Cancelled && !HasInternetConnection())
            {
                ShowMessage(Module.ResolveFormat<string>(1000069815U));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolveText<string>(3925255183U);
                this.speedLabel2.Text = Module.ResolveCaption<string>(3167040045U);
                this.percentLabel2.Text = Module.ResolveCaption<string>(2262391526U);
                this.statusLabel.Text = string.Empty;
                SetControlEnabled(this.CompressButton, true);
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                ShowMessage(Module.ResolveFormat<string>(2263131682U));
                this.progressBar2.Value = 0;
                this.sizeLabel2.Text = Module.ResolveCaption<string>(1811476046U);
                this.speedLabel2.Text = Module.ResolvePath<string>(3016797870U);
                this.percentLabel2.Text = Module.ResolvePath<string>(1004925599U);
                this.statusLabel.Text = string.Empty;
                SetControlEnabled(this.CompressButton, true);
            }
            else if (!e.Cancelled)
            {
                if (new FileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(3628165731U), this.fileName2)).Length != this.totalBytes)
                {
                    if (this.buttonIndex9 >= 2)
                    {
                        ShowMessageWithDefault(Module.ResolveFormat<string>(385664986U), Module.ResolveFormat<string>(302345788U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        this.buttonIndex9 = 0;
                        this.progressBar2.Value = 0;
                        this.sizeLabel2.Text = Module.ResolveText<string>(3925255183U);
                        this.speedLabel2.Text = Module.ResolveText<string>(2778810096U);
                        this.percentLabel2.Text = Module.ResolvePath<string>(1004925599U);
                        this.statusLabel.Text = string.Empty;
                        SetControlEnabled(this.CompressButton, true);
                    }
                    else
                    {
                        this.buttonIndex9++;
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1205721720U))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(1566348413U)), true);
                        }
                        this.statusLabel.Text = Module.ResolveFormat<string>(2776320767U);
                        SetControlEnabled(this.CompressButton, true);
                        PerformButtonClick(this.CompressButton);
                        SetControlEnabled(this.CompressButton, false);
                    }
                }
                else
                {
                    BackgroundWorker backgroundWorker = CreateBackgroundWorker();
                    backgroundWorker.DoWork += this.ExtractSelected;
                    backgroundWorker.RunWorkerCompleted += this.OnCompressCompleted;
                    backgroundWorker.RunWorkerAsync();
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(this.CompressButton, true);
        }
    }
}
