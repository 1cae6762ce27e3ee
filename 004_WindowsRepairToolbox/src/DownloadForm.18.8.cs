using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Principal;
using System.Windows.Forms;


public partial class DownloadForm : Form
{


    #region [- REGION - Network Files -]

    private void OnUpdateCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(buttonMiscOpen, true);

            if (IsCancelled(e))
            {
                if (!HasInternetConnection())
                {
                    ShowMessage(Module.ResolveCaption<string>(2039751345u));
                }
                else
                {
                    ShowMessage(Module.ResolveText<string>(2026057585u));
                }
            }

            SetControlText(sizeLabel, Module.ResolveStatus<string>(2803926665u));
            SetControlText(speedLabel, Module.ResolveText<string>(2778810096u));
            SetControlText(percentLabel, Module.ResolveText<string>(3343629079u));
            SetControlText(statusGroup, Module.ResolveCaption<string>(1484533162u));

            if (IsCancelled(e))
            {
                return;
            }

            # region [- REGION - Size Check -]
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(4177361998u), pendingUpdateText))) == totalBytes)
            {
                webClient = null;

                System.IO.StreamWriter writer = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1791368970u)), false);
                WriteTextLine(writer, ConcatThreeStrings(Module.ResolveStatus<string>(3920660004u), GetStartupPath(), Module.ResolveStatus<string>(3257395706u)));
                WriteTextLine(writer, pendingUpdateText);
                CloseTextWriter(writer);

                System.Diagnostics.ProcessStartInfo info = CreateProcessStartInfo();
                SetWindowStyle(info, ProcessWindowStyle.Hidden);
                SetProcessFileName(info, ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3056103468u)));
                StartProcess(info);
            }
            else if (attemptCount8 < 2)
            {
                attemptCount8++;

                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3296647759u), pendingUpdateText)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3009625673u), pendingUpdateText));
                }

                SetControlText(statusGroup, Module.ResolvePath<string>(1758123583u));
                SetControlEnabled(buttonMiscOpen, true);
                PerformButtonClick(buttonMiscOpen);
                SetControlEnabled(buttonMiscOpen, false);
            }
            else
            {
                ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolveText<string>(3240749555u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                attemptCount8 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(buttonMiscOpen, true);
                SetControlText(sizeLabel, Module.ResolveCaption<string>(1811476046u));
                SetControlText(speedLabel, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel, Module.ResolveText<string>(3343629079u));
                SetControlText(statusGroup, Module.ResolvePath<string>(1524763531u));
            }
            # endregion
        }
        catch (System.Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonMiscOpen, true);
        }
    }

    private void OnDownloadButtonClick3(object sender, System.EventArgs e)
    {
        System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;

        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveText<string>(1665979251u), Module.ResolveStatus<string>(2698788375u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(LaunchButton, false);

            # region [- REGION - Check Existing Files -]
            if (Is64BitSystem())
            {
                ReadPrimaryConfig(Module.ResolveStatus<string>(96375036u));

                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2812930000u))))
                {
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2081982924u), fileName)))
                    {
                        result = ShowMessageWithDefault(Module.ResolveStatus<string>(721295452u), Module.ResolveCaption<string>(4277423391u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                        if (result == System.Windows.Forms.DialogResult.No)
                        {
                            SetControlEnabled(LaunchButton, true);
                            LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2081982924u), fileName));
                            return;
                        }

                        if (result != System.Windows.Forms.DialogResult.Yes)
                        {
                            SetControlEnabled(LaunchButton, true);
                            return;
                        }

                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(795800419u)), true);
                        CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2812930000u)));
                    }
                }
                else
                {
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(3798173261u)));
                }
            }
            else
            {
                ReadPrimaryConfig(Module.ResolveCaption<string>(179579185u));

                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2812930000u))))
                {
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(795800419u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1988876223u), fileName)))
                {
                    result = ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolveCaption<string>(4277423391u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                    if (result == System.Windows.Forms.DialogResult.No)
                    {
                        SetControlEnabled(LaunchButton, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2081982924u), fileName));
                        return;
                    }

                    if (result != System.Windows.Forms.DialogResult.Yes)
                    {
                        SetControlEnabled(LaunchButton, true);
                        return;
                    }

                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(795800419u)), true);
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(795800419u)));
                }
            }
            # endregion

            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)), Module.ResolveText<string>(3240749555u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, default(System.Windows.Forms.MessageBoxOptions), Module.ResolveText<string>(4062254611u));
                SetControlEnabled(LaunchButton, true);
                return;
            }

            System.Net.WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(OnDownloadCompleted14));
                AddDownloadProgressHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnDownloadProgressChanged11));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2081982924u), fileName2));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (System.Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(LaunchButton, true);
        }
    }

    private void OnDownloadProgressChanged11(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.ResolveFormat<string>(842379692u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));

        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);

        sizeLabel.Text = string.Format(Module.ResolveText<string>(143667108u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)));
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted14(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;

            if (IsCancelled(e))
            {
                if (!HasInternetConnection())
                {
                    ShowMessage(Module.ResolveText<string>(3463315724u));
                    SetProgressValue(progressBar, 0);
                    SetControlText(sizeLabel, Module.ResolveText<string>(3925255183u));
                    SetControlText(speedLabel, Module.ResolveStatus<string>(1391431720u));
                    SetControlText(percentLabel, Module.ResolvePath<string>(1004925599u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(LaunchButton, true);
                }
                else
                {
                    ShowMessage(Module.ResolveStatus<string>(4048887543u));
                    SetProgressValue(progressBar, 0);
                    SetControlText(sizeLabel, Module.ResolveStatus<string>(2803926665u));
                    SetControlText(speedLabel, Module.ResolveFormat<string>(601370371u));
                    SetControlText(percentLabel, Module.ResolveText<string>(3343629079u));
                    SetControlText(statusLabel, "");
                    SetControlEnabled(LaunchButton, true);
                }
                return;
            }

            # region [- REGION - Size Check -]
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3271316281u), fileName2))) == totalBytes)
            {
                System.ComponentModel.BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new System.ComponentModel.DoWorkEventHandler(ExtractArchiveWork2));
                AddWorkerCompletedHandler(worker, new System.ComponentModel.RunWorkerCompletedEventHandler(OnVerifyCompleted3));
                RunWorkerAsyncNow(worker);
            }
            else if (buttonIndex59 < 2)
            {
                buttonIndex59++;

                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(3798173261u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(3798173261u)), true);
                }

                SetControlText(statusLabel, Module.ResolveFormat<string>(2332582933u));
                SetControlEnabled(LaunchButton, true);
                PerformButtonClick(LaunchButton);
                SetControlEnabled(LaunchButton, false);
            }
            else
            {
                ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveStatus<string>(2348980293u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                buttonIndex59 = 0;
                SetProgressValue(progressBar, 0);
                SetControlText(sizeLabel, Module.ResolveFormat<string>(701045232u));
                SetControlText(speedLabel, Module.ResolveStatus<string>(1391431720u));
                SetControlText(percentLabel, Module.ResolveFormat<string>(1523748056u));
                SetControlText(statusLabel, "");
                SetControlEnabled(LaunchButton, true);
            }
            # endregion
        }
        catch (System.Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(LaunchButton, true);
        }
    }

    private void OnInstallButtonClick2(object sender, System.EventArgs e)
    {
        System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;

        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolvePath<string>(3871901995u), Module.ResolveFormat<string>(3292591618u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(InstallButton, false);
            ReadPrimaryConfig(Module.ResolveText<string>(3974658147u));

            # region [- REGION - Check Existing Files -]
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(2689777624u))))
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(2689777624u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(586762648u), fileName)))
            {
                result = ShowMessageWithDefault(Module.ResolveCaption<string>(1566295393u), Module.ResolveStatus<string>(1966256330u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                if (result == System.Windows.Forms.DialogResult.No)
                {
                    SetControlEnabled(InstallButton, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(2878107728u), fileName));
                    return;
                }

                if (result != System.Windows.Forms.DialogResult.Yes)
                {
                    SetControlEnabled(InstallButton, true);
                    return;
                }

                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(4142127539u)), true);
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(278134366u)));
            }
            # endregion

            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveText<string>(2453364403u), GetNewLine(), GetNewLine(), Module.ResolvePath<string>(337966374u)), Module.ResolveText<string>(3240749555u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, default(System.Windows.Forms.MessageBoxOptions), Module.ResolveFormat<string>(3393510337u));
                SetControlEnabled(InstallButton, true);
                return;
            }

            System.Net.WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(OnUpdateCheckCompleted2));
                AddDownloadProgressHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnInstallProgressChanged));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(586762648u), fileName2));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (System.Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(InstallButton, true);
        }
    }

    private void OnInstallProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.ResolvePath<string>(3960477147u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));

        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);

        sizeLabel.Text = string.Format(Module.ResolveCaption<string>(1588835865u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
    # endregion
}
