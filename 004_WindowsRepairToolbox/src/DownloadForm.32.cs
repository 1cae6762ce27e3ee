using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form {
    private void OnDownloadCompleted32(object sender, AsyncCompletedEventArgs e) {
        try {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressBarValue(progressBar2, 0);
            SetControlEnabled(cancelButton18, true);
            if (IsAsyncCancelled(e) && !CanReachInternet()) {
                ShowMessage(Module.bv<string>(327371559u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2722099339u), fileName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
                }
                if (isBusy2) {
                    ResetInterface();
                }
            } else if (IsAsyncCancelled(e) && CanReachInternet()) {
                ShowMessage(Module.bt<string>(888336489u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), fileName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
                }
                if (isBusy2) {
                    ResetInterface();
                }
            }
            SetControlText(sizeLabel, Module.bt<string>(2800523112u));
            SetControlText(speedLabel2, Module.bv<string>(2992627556u));
            SetControlText(percentLabel2, Module.bu<string>(4042727670u));
            if (!isBusy2) {
                SetControlText(statusGroup, Module.bt<string>(2123142972u));
            } else {
                SetControlText(statusGroup, Module.bu<string>(1755750586u));
            }
            if (IsAsyncCancelled(e)) {
                return;
            }
            if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), fileName))) == totalBytes) {
                StartDownload3();
                return;
            }
            if (retryCount42 < 2) {
                retryCount42++;
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), fileName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
                }
                SetControlText(statusGroup, Module.bu<string>(4130187395u));
                SetControlEnabled(cancelButton18, true);
                ClickButton(cancelButton18);
                SetControlEnabled(cancelButton18, false);
                return;
            }
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), fileName))) {
                DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
            }
            if (isBusy2) {
                SetControlEnabled(cancelButton18, true);
                SetControlText(statusGroup, Module.bt<string>(2655244739u));
                logText = ConcatThreeStrings(logText, Module.bu<string>(4221589600u), GetNewLine());
                ClickButton(cancelButton5);
            } else {
                ShowMessage(Module.bu<string>(2398818567u), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            retryCount42 = 0;
            SetProgressBarValue(progressBar2, 0);
            SetControlEnabled(cancelButton18, true);
            SetControlText(sizeLabel, Module.bs<string>(360872741u));
            SetControlText(speedLabel2, Module.bt<string>(2239868836u));
            SetControlText(percentLabel2, Module.bt<string>(1729317903u));
            if (!isBusy2) {
                SetControlText(statusGroup, Module.bv<string>(2545954556u));
            } else {
                SetControlText(statusGroup, Module.bs<string>(459547238u));
            }
        } catch (Exception ex) {
            webClient = null;
            if (isBusy2) {
                SetControlEnabled(cancelButton18, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(1051161288u), GetNewLine());
                ClickButton(cancelButton5);
                return;
            }
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryCount42 = 0;
            SetProgressBarValue(progressBar2, 0);
            SetControlEnabled(cancelButton18, true);
            SetControlText(sizeLabel, Module.bs<string>(360872741u));
            SetControlText(speedLabel2, Module.bv<string>(2992627556u));
            SetControlText(percentLabel2, Module.bs<string>(718597002u));
            SetControlText(statusGroup, Module.bt<string>(2123142972u));
        }
    }
    private void StartDownload3() {
        try {
            if (IsClientActive()) {
                ShowMessage(Module.bt<string>(3531151380u), Module.bv<string>(1573162846u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PrepareForDownload();
            if (isBusy2 && isInstallPending) {
                try {
                    ResetInterface();
                    isInstallPending = false;
                    return;
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            SetControlEnabled(cancelButton18, false);
            LoadSettingsFromXml(Module.bw<string>(3620101189u));
            if (!TryDownloadFile(downloadUrl)) {
                if (!isBusy2) {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bt<string>(631447056u), GetNewLine(), GetNewLine(), Module.bw<string>(1573588302u)), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bs<string>(2045345605u));
                    SetControlEnabled(cancelButton18, true);
                    return;
                }
                SetControlEnabled(cancelButton18, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(2295433759u), GetNewLine());
                ClickButton(cancelButton5);
                return;
            }
            if (!DirectoryExists(installerPath)) {
                CreateDirectoryPath(installerPath);
            }
            WebClient client;
            webClient = client = CreateWebClient();
            try {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted33));
                AddDownloadProgressChangedHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged37));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), fileName));
            } finally {
                if (client != null) {
                    DisposeObject(client);
                }
            }
        } catch (Exception ex) {
            webClient = null;
            SetControlEnabled(cancelButton18, true);
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    private void OnDownloadProgressChanged37(object sender, DownloadProgressChangedEventArgs e) {
        speedLabel2.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(592865034u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(43978638u);
        sizeLabel.Text = string.Format(Module.bt<string>(838233146u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(1831264018u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(749163905u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
