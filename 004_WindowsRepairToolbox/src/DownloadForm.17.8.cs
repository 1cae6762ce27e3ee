using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void HandleDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar, 0);
            this.SetControlEnabled(this.browseButton3, true);
            if (this.IsCancelled(e) && !this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveText<string>(3463315724u));
            }
            else if (this.IsCancelled(e) && this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveFormat<string>(2263131682u));
            }
            this.SetControlText(this.sizeLabel, Module.ResolveCaption<string>(1811476046u));
            this.SetControlText(this.speedLabel, Module.ResolvePath<string>(3016797870u));
            this.SetControlText(this.percentLabel, Module.ResolveStatus<string>(318918225u));
            this.SetControlText(this.statusGroup, Module.ResolvePath<string>(1524763531u));
            if (this.IsCancelled(e))
            {
                return;
            }
            if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(3257395706u), this.fileName))) != this.totalBytes)
            {
                if (this.buttonIndex56 >= 2)
                {
                    this.ShowMessageWithDefault(Module.ResolveFormat<string>(385664986u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.buttonIndex56 = 0;
                    this.SetProgressValue(this.progressBar, 0);
                    this.SetControlEnabled(this.browseButton3, true);
                    this.SetControlText(this.sizeLabel, Module.ResolveCaption<string>(1811476046u));
                    this.SetControlText(this.speedLabel, Module.ResolveStatus<string>(1391431720u));
                    this.SetControlText(this.percentLabel, Module.ResolvePath<string>(1004925599u));
                    this.SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
                    return;
                }
                this.buttonIndex56++;
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(4177361998u), this.fileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(3257395706u), this.fileName));
                }
                this.SetControlText(this.statusGroup, Module.ResolvePath<string>(357825301u));
                this.SetControlEnabled(this.browseButton3, true);
                this.PerformButtonClick(this.browseButton3);
                this.SetControlEnabled(this.browseButton3, false);
                return;
            }
            this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(3009625673u), this.fileName));
        }
        catch (Exception ex)
        {
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.browseButton3, true);
        }
    }

    private void OnDownloadClick2(object sender, EventArgs e)
    {
        try
        {
            if (this.IsDownloading())
            {
                this.ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveStatus<string>(2698788375u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetControlEnabled(this.buttonPreviewOpen, false);
            this.ReadPrimaryConfig(Module.ResolveText<string>(4200785175u));
            if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(2833738012u), this.fileName)))
            {
                DialogResult dialogResult = this.ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393u), Module.ResolveStatus<string>(1966256330u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.No)
                {
                    this.SetControlEnabled(this.buttonPreviewOpen, true);
                    this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(2833738012u), this.fileName));
                    return;
                }
                if (dialogResult != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.buttonPreviewOpen, true);
                    return;
                }
                this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(4177361998u), this.fileName));
            }
            if (!this.CanOpenUrl(this.sourceUrl))
            {
                this.ShowMessageFull(this.ConcatFourStrings(Module.ResolvePath<string>(1525175787u), this.GetNewLine(), this.GetNewLine(), Module.ResolvePath<string>(337966374u)), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveFormat<string>(2393679961u));
                this.SetControlEnabled(this.buttonPreviewOpen, true);
                return;
            }
            if (!this.DirectoryExists(fallbackText))
            {
                this.CreateDirectoryAt(fallbackText);
            }
            using (this.webClient = this.CreateWebClient())
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.HandleFallbackDownloadCompleted));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.HandleDownloadProgress));
                this.StartStopwatch(this.stopwatch);
                this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3296647759u), this.fileName));
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.buttonPreviewOpen, true);
        }
    }

    private void HandleDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (object) (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolvePath<string>(2468855064u);
        this.sizeLabel.Text = string.Format(Module.ResolvePath<string>(2407972530u), (object) (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveFormat<string>(2678186789u)), (object) (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void HandleFallbackDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar, 0);
            this.SetControlEnabled(this.buttonPreviewOpen, true);
            if (this.IsCancelled(e) && !this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveText<string>(3463315724u));
            }
            else if (this.IsCancelled(e) && this.HasInternetConnection())
            {
                this.ShowMessage(Module.ResolveFormat<string>(2263131682u));
            }
            this.SetControlText(this.sizeLabel, Module.ResolveText<string>(3925255183u));
            this.SetControlText(this.speedLabel, Module.ResolveFormat<string>(601370371u));
            this.SetControlText(this.percentLabel, Module.ResolveText<string>(3343629079u));
            this.SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
            if (this.IsCancelled(e))
            {
                return;
            }
            if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3296647759u), this.fileName))) != this.totalBytes)
            {
                if (this.buttonIndex57 >= 2)
                {
                    this.ShowMessageWithDefault(Module.ResolveFormat<string>(385664986u), Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.buttonIndex57 = 0;
                    this.SetProgressValue(this.progressBar, 0);
                    this.SetControlEnabled(this.buttonPreviewOpen, true);
                    this.SetControlText(this.sizeLabel, Module.ResolvePath<string>(3108121671u));
                    this.SetControlText(this.speedLabel, Module.ResolveFormat<string>(601370371u));
                    this.SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
                    this.SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
                    return;
                }
                this.buttonIndex57++;
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveCaption<string>(3296647759u), this.fileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveText<string>(4177361998u), this.fileName));
                }
                this.SetControlText(this.statusGroup, Module.ResolvePath<string>(3280186933u));
                this.SetControlEnabled(this.buttonPreviewOpen, true);
                this.PerformButtonClick(this.buttonPreviewOpen);
                this.SetControlEnabled(this.buttonPreviewOpen, false);
                return;
            }
            this.LaunchProcess(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolvePath<string>(2833738012u), this.fileName));
        }
        catch (Exception ex)
        {
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.buttonPreviewOpen, true);
        }
    }

    private void OnLaunchClick(object sender, EventArgs e)
    {
        try
        {
            if (this.IsDownloading())
            {
                this.ShowMessageWithDefault(Module.ResolveText<string>(1665979251u), Module.ResolveText<string>(57594705u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetControlEnabled(this.buttonMiscOpen, false);
            this.ReadPrimaryConfig(Module.ResolveCaption<string>(3693923578u));
            if (this.AreStringsDifferent(this.GetControlText(this.statusGroup), Module.ResolveCaption<string>(3919381318u)) && this.ShowMessageWithDefault(Module.ResolvePath<string>(2245183855u), Module.ResolveText<string>(1825390532u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                this.SetControlEnabled(this.buttonMiscOpen, true);
                return;
            }
            if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.ResolvePath<string>(3056103468u))))
            {
                DialogResult dialogResult = this.ShowMessageWithDefault(Module.ResolveText<string>(3839182780u), Module.ResolveCaption<string>(4277423391u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.No)
                {
                    this.SetControlEnabled(this.buttonMiscOpen, true);
                    ProcessStartInfo startInfo = this.CreateProcessStartInfo();
                    this.SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
                    this.SetProcessFileName(startInfo, this.ConcatStrings(this.GetStartupPath(), Module.ResolveFormat<string>(56416793u)));
                    this.StartProcess(startInfo);
                    return;
                }
                if (dialogResult != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.buttonMiscOpen, true);
                    return;
                }
                this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveFormat<string>(3009625673u), this.pendingUpdateText));
            }
            if (!this.CanOpenUrl(this.sourceUrl))
            {
                this.ShowMessageFull(this.ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), this.GetNewLine(), this.GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolveFormat<string>(3312975880u));
                this.SetControlEnabled(this.buttonMiscOpen, true);
                return;
            }
            if (!this.DirectoryExists(fallbackText))
            {
                this.CreateDirectoryAt(fallbackText);
            }
            using (this.webClient = this.CreateWebClient())
            {
                HttpWebRequest request = (HttpWebRequest) this.CreateWebRequest(this.sourceUrl);
                this.SetAllowAutoRedirect(request, false);
                HttpWebResponse response = (HttpWebResponse) this.GetWebResponse(request);
                string location = this.GetHeaderValue(this.GetResponseHeaders(response), Module.ResolveFormat<string>(3763824079u));
                this.CloseWebResponse(response);
                Match match = this.MatchRegex(this.CreateRegex(Module.ResolveText<string>(3498454027u)), location);
                if (this.IsGroupSuccessful(match))
                {
                    this.pendingUpdateText = this.ObjectToText(match);
                    this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnUpdateCompleted));
                    this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.HandleFallbackProgress));
                    this.StartStopwatch(this.stopwatch);
                    this.DownloadFileAsyncToPath(this.webClient, this.CreateUri(location), this.ConcatThreeStrings(this.GetStartupPath(), Module.ResolveStatus<string>(3257395706u), this.pendingUpdateText));
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.buttonMiscOpen, true);
        }
    }

    private void HandleFallbackProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel.Text = string.Format(Module.ResolvePath<string>(3960477147u), (object) (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveText<string>(1461238602u);
        this.sizeLabel.Text = string.Format(Module.ResolveText<string>(143667108u), (object) (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveFormat<string>(2678186789u)), (object) (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
