using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void ResetUiState(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.webClient = null;
            this.ResetStopwatch(this.downloadTimer);
            this.SetProgressValue(this.progressBar, 0);
            this.SetControlEnabled(this.closeButton2, true);
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.bp<string>(2930243915U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1111568483u))))
                {
                    this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1111568483u)));
                }
                if (this.isBusy)
                {
                    this.ShowIdleState();
                }
            }
            else if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.bp<string>(3008729859u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1111568483u))))
                {
                    this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1111568483u)));
                }
                if (this.isBusy)
                {
                    this.ShowIdleState();
                }
            }
            this.SetControlText(this.sizeLabel, Module.bq<string>(124780922U));
            this.SetControlText(this.speedLabel, Module.bq<string>(1867163510U));
            this.SetControlText(this.percentLabel, Module.br<string>(2712800484U));
            if (this.isBusy)
            {
                this.SetControlText(this.statusGroup, Module.bn<string>(2232367590u));
            }
            else
            {
                this.SetControlText(this.statusGroup, Module.bq<string>(1946652226u));
            }
            if (this.IsCancelled(e))
            {
                return;
            }
            if (this.GetFileLength(this.CreateFileInfo(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(4128880825u)))) == this.totalBytes)
            {
                if (!this.isBusy)
                {
                    this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(375847614U)), Module.bq<string>(1718519315U));
                }
                else
                {
                    this.ClickButton(this.cancelButton10);
                }
            }
            else if (this.dropRate >= 2)
            {
                if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1114626948u))))
                {
                    this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(1114626948u)));
                }
                if (!this.isBusy)
                {
                    this.ShowMessageBox(Module.br<string>(2398058921U), Module.bq<string>(2494976450U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    this.SetControlEnabled(this.closeButton2, true);
                    this.SetControlText(this.statusGroup, Module.bo<string>(2406516433u));
                    this.logText = this.JoinThree(this.logText, Module.bn<string>(3400918507u), this.GetNewLine());
                    this.ClickButton(this.cancelButton10);
                }
                this.dropRate = 0;
                this.SetProgressValue(this.progressBar, 0);
                this.SetControlEnabled(this.closeButton2, true);
                this.SetControlText(this.sizeLabel, Module.bp<string>(2680720866u));
                this.SetControlText(this.speedLabel, Module.br<string>(2350961781u));
                this.SetControlText(this.percentLabel, Module.bo<string>(4093824365u));
                if (this.isBusy)
                {
                    this.SetControlText(this.statusGroup, Module.bn<string>(2232367590u));
                }
                else
                {
                    this.SetControlText(this.statusGroup, Module.bp<string>(1768833274U));
                }
            }
            else
            {
                this.dropRate++;
                if (this.FileExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3658401288u))))
                {
                    this.DeleteFile(this.ConcatStrings(this.GetStartupPath(), Module.bn<string>(4128880825u)));
                }
                this.SetControlText(this.statusGroup, Module.bq<string>(220093423U));
                this.SetControlEnabled(this.closeButton2, true);
                this.ClickButton(this.closeButton2);
                this.SetControlEnabled(this.closeButton2, false);
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetControlEnabled(this.closeButton2, true);
                this.logText = this.JoinThree(this.logText, Module.bq<string>(2894656479u), this.GetNewLine());
                this.ClickButton(this.cancelButton10);
            }
            else
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.dropRate = 0;
                this.SetProgressValue(this.progressBar, 0);
                this.SetControlEnabled(this.closeButton2, true);
                this.SetControlText(this.sizeLabel, Module.bn<string>(2653990523u));
                this.SetControlText(this.speedLabel, Module.bq<string>(1867163510u));
                this.SetControlText(this.percentLabel, Module.br<string>(2712800484u));
                this.SetControlText(this.statusGroup, Module.bp<string>(1768833274u));
            }
        }
    }

    private void OpenDownloadLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            this.LoadConfiguration(Module.bp<string>(3820347630u));
            this.StartProcessFromPath(this.downloadUrl2);
        }
        catch (Exception ex)
        {
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void StartDownload11(object sender, EventArgs e)
    {
        try
        {
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.bq<string>(4211849875u), Module.bq<string>(3859934073u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            else
            {
                this.PollSensorsIfDue();
            }
            if (this.isBusy)
            {
                if (this.isRetryPending)
                {
                    try
                    {
                        this.ShowIdleState();
                        this.isRetryPending = false;
                        return;
                    }
                    catch (Exception ex)
                    {
                        this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            try
            {
                Process[] array = this.GetProcessesByName(Module.br<string>(2843858783u));
                for (int i = 0; i < array.Length; i++)
                {
                    this.KillProcess(array[i]);
                }
            }
            catch (Exception)
            {
            }
            this.SetControlEnabled(this.NotifyDismissButton, false);
            this.LoadConfiguration(Module.bo<string>(3723723580u));
            if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(2252000853u))))
            {
                if (!this.FileExists(this.JoinThree(this.GetStartupPath(), Module.bo<string>(1651991504u), this.fileName2)))
                {
                    this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bo<string>(2145687437u)), true);
                    this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1867404612u)));
                }
                else if (this.IsDownloadNeeded(this.JoinThree(this.GetStartupPath(), Module.bo<string>(1651991504u), this.fileName2), this.downloadUrl2))
                {
                    DialogResult dialogResult = this.ShowMessageBox(this.ConcatFour(Module.br<string>(3698382211u), this.GetNewLine(), this.GetNewLine(), Module.bq<string>(2361508181u)), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        this.SetControlEnabled(this.NotifyDismissButton, true);
                        this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.bp<string>(3970066310u)), this.fileName2);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        this.SetControlEnabled(this.NotifyDismissButton, true);
                        return;
                    }
                    this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1867404612u)), true);
                    this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(197838359u)));
                }
                else
                {
                    this.SetControlEnabled(this.NotifyDismissButton, true);
                    this.LaunchProcess(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(3132181725u)), this.fileName2);
                    return;
                }
            }
            else
            {
                this.CreateDirectory(this.ConcatStrings(this.GetStartupPath(), Module.br<string>(1867404612u)));
            }
            if (!this.TryDownloadFile(this.downloadUrl2))
            {
                this.ShowMessageBoxFull(this.ConcatFour(Module.bn<string>(2489110383u), this.GetNewLine(), this.GetNewLine(), Module.bq<string>(3121632706u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2242910090u));
                this.SetControlEnabled(this.NotifyDismissButton, true);
                return;
            }
            WebClient client = this.CreateWebClient();
            this.webClient = client;
            try
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted43));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged47));
                this.StartStopwatch(this.downloadTimer);
                this.StartFileDownload(this.webClient, this.CreateUri(this.downloadUrl2), this.JoinThree(this.GetStartupPath(), Module.bp<string>(4126131547u), this.archiveName));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeObject(client);
                }
            }
        }
        catch (Exception ex2)
        {
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.NotifyDismissButton, true);
        }
    }

    private void OnDownloadProgressChanged47(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel.Text = string.Format(Module.bp<string>(2446169685u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
        this.sizeLabel.Text = string.Format(Module.bq<string>(3831679636u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted43(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.downloadTimer);
            this.webClient = null;
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.bq<string>(1107038985u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinThree(this.GetStartupPath(), Module.bo<string>(9221059u), this.archiveName)))
                {
                    this.DeleteFile(this.JoinThree(this.GetStartupPath(), Module.bp<string>(4126131547u), this.archiveName));
                }
                this.SetProgressValue(this.progressBar, 0);
                this.SetControlText(this.sizeLabel, Module.bn<string>(2653990523u));
                this.SetControlText(this.speedLabel, Module.bp<string>(3118066190u));
                this.SetControlText(this.percentLabel, Module.bq<string>(2505309687u));
                this.SetControlText(this.statusGroup, Module.bn<string>(3219466003u));
                this.SetControlEnabled(this.NotifyDismissButton, true);
            }
            else if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinThree(this.GetStartupPath(), Module.br<string>(3299891766u), this.archiveName)))
                {
                    this.DeleteFile(this.JoinThree(this.GetStartupPath(), Module.br<string>(3299891766u), this.archiveName));
                }
                this.SetProgressValue(this.progressBar, 0);
                this.SetControlText(this.sizeLabel, Module.bq<string>(124780922u));
                this.SetControlText(this.speedLabel, Module.br<string>(2350961781u));
                this.SetControlText(this.percentLabel, Module.bn<string>(2861317474u));
                this.SetControlText(this.statusGroup, Module.bp<string>(1768833274u));
                this.SetControlEnabled(this.NotifyDismissButton, true);
            }
            else if (!this.IsCancelled(e))
            {
                if (this.GetFileLength(this.CreateFileInfo(this.JoinThree(this.GetStartupPath(), Module.bn<string>(2819021288u), this.archiveName))) == this.totalBytes)
                {
                    this.SetControlText(this.statusGroup, Module.br<string>(2109735979u));
                    BackgroundWorker worker = this.CreateBackgroundWorker();
                    this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractAllWork));
                    this.AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnExtractCompleted2));
                    this.StartWorker(worker);
                }
                else if (this.failCount >= 2)
                {
                    if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(197838359u))))
                    {
                        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(197838359u)), true);
                    }
                    this.ShowMessageBox(Module.bq<string>(368737618u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.failCount = 0;
                    this.SetProgressValue(this.progressBar, 0);
                    this.SetControlText(this.sizeLabel, Module.bo<string>(278914302u));
                    this.SetControlText(this.speedLabel, Module.bp<string>(3118066190u));
                    this.SetControlText(this.percentLabel, Module.bp<string>(1649964981u));
                    this.SetControlText(this.statusGroup, Module.bn<string>(3219466003u));
                    this.SetControlEnabled(this.NotifyDismissButton, true);
                }
                else
                {
                    this.failCount++;
                    if (this.DirectoryExists(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(197838359u))))
                    {
                        this.DeleteDirectory(this.ConcatStrings(this.GetStartupPath(), Module.bq<string>(197838359u)), true);
                    }
                    this.SetControlText(this.statusGroup, Module.bn<string>(439472643u));
                    this.SetControlEnabled(this.NotifyDismissButton, true);
                    this.ClickButton(this.NotifyDismissButton);
                    this.SetControlEnabled(this.NotifyDismissButton, false);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.NotifyDismissButton, true);
        }
    }
}
