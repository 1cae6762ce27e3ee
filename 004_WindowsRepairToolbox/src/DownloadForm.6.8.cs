using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    // Download of the packaged tool
    private void OnDownloadButtonClick4(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolvePath<string>(3871901995u), Module.ResolveStatus<string>(2698788375u),
                                       MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(ExtractButton, false);
            ReadPrimaryConfig(Module.ResolveText<string>(2596986962u));

            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2768113369u))))
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(1354978468u)));

            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(1483307393u), fileName)))
            {
                DialogResult result = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveFormat<string>(3076886233u),
                                                             MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.No)
                {
                    SetControlEnabled(ExtractButton, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(1483307393u), fileName));
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(ExtractButton, true);
                    return;
                }

                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(1674427345u)), true);
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(4039382634u)));
            }

            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveStatus<string>(3943749253u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(318701451u)),
                                Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button1, 0, Module.ResolvePath<string>(2283252685u));
                SetControlEnabled(ExtractButton, true);
                return;
            }

            using (WebClient client = webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted27));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress6));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(2716673607u), fileName2));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(ExtractButton, true);
        }
    }

    private void OnDownloadProgress6(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.ResolveText<string>(896419619u),
            (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveText<string>(1461238602u);
        sizeLabel2.Text = string.Format(Module.ResolveCaption<string>(1588835865u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)));
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted27(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;

            if (IsCancelled(e))
            {
                if (!HasInternetConnection())
                    ShowMessage(Module.ResolveStatus<string>(2746444204u));

                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                SetControlText(percentLabel2, Module.ResolvePath<string>(1004925599u));
                SetControlText(statusLabel, "");
                SetControlEnabled(ExtractButton, true);
                return;
            }

            // Check the downloaded file against the expected size
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(3840648726u), fileName2))) == totalBytes)
            {
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                SetControlText(statusLabel, "");
                SetControlEnabled(ExtractButton, false);

                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractWork));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(ExtractCompleted));
                RunWorkerAsyncNow(worker);
            }
            else if (attemptCount3 < 2)
            {
                attemptCount3++;

                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2768113369u))))
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(1674427345u)), true);

                if (HasInternetConnection())
                {
                    SetControlText(statusLabel, Module.ResolveCaption<string>(2933182648u));
                    SetControlEnabled(ExtractButton, true);
                    PerformButtonClick(ExtractButton);
                }
                else
                {
                    ShowMessage(Module.ResolveFormat<string>(2263131682u));
                    SetControlEnabled(ExtractButton, true);
                }
            }
            else
            {
                ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveFormat<string>(302345788u),
                                       MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                attemptCount3 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
                SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
                SetControlText(statusLabel, "");
                SetControlEnabled(ExtractButton, true);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(ExtractButton, true);
        }
    }

    // Download of the program that is started directly
    private void OnCancelButtonClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveFormat<string>(277041852u), Module.ResolveText<string>(57594705u),
                                       MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(buttonExit, false);
            ReadPrimaryConfig(Module.ResolvePath<string>(1309132141u));

            if (AreStringsDifferent(GetControlText(statusLabel), Module.ResolveStatus<string>(3010767260u)) &&
                ShowMessageWithDefault(ConcatLines(new string[] { Module.ResolveCaption<string>(329121892u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(3330895554u), GetNewLine(), GetNewLine(), Module.ResolveText<string>(3895714537u) }),
                                       Module.ResolvePath<string>(3824762706u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation,
                                       MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                SetControlEnabled(buttonExit, true);
                return;
            }

            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1345079621u))))
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2167643346u)));

            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(1021198259u), fileName)))
            {
                DialogResult result = ShowMessageWithDefault(Module.ResolveText<string>(3839182780u), Module.ResolveFormat<string>(3076886233u),
                                                             MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.No)
                {
                    SetControlEnabled(buttonExit, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3122296197u), fileName));
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(buttonExit, true);
                    return;
                }

                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2167643346u)), true);
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1345079621u)));
            }

            if (!CanOpenUrl(sourceUrl))
            {
                ShowMessageFull(ConcatFourStrings(Module.ResolveStatus<string>(3943749253u), GetNewLine(), GetNewLine(), Module.ResolvePath<string>(337966374u)),
                                Module.ResolveText<string>(3240749555u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button1, 0, Module.ResolveText<string>(969758497u));
                SetControlEnabled(buttonExit, true);
                return;
            }

            using (WebClient client = webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnRetryCompleted3));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnRetryProgress));
                StartStopwatch(stopwatch);
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1901690954u), fileName));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonExit, true);
        }
    }

    private void OnRetryProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.ResolveStatus<string>(2123963765u),
            (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolvePath<string>(2468855064u);
        sizeLabel2.Text = string.Format(Module.ResolveStatus<string>(486452292u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)));
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnRetryCompleted3(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);

            // Reset progress
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
            SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
            SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
            SetControlText(statusLabel, "");

            if (IsCancelled(e))
            {
                if (!HasInternetConnection())
                    ShowMessage(Module.ResolveText<string>(3463315724u));

                SetControlEnabled(buttonExit, true);
                return;
            }

            // Check the downloaded file against the expected size
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1901690954u), fileName))) != totalBytes)
            {
                if (buttonIndex13 < 2)
                {
                    buttonIndex13++;

                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(546126955u))))
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(239823846u)), true);

                    if (HasInternetConnection())
                    {
                        SetControlText(statusLabel, Module.ResolveFormat<string>(3599023591u));
                        SetControlEnabled(buttonExit, true);
                        PerformButtonClick(buttonExit);
                        SetControlEnabled(buttonExit, false);
                    }
                    else
                    {
                        ShowMessage(Module.ResolveFormat<string>(2263131682u));
                        SetControlEnabled(buttonExit, true);
                    }
                }
                else
                {
                    ShowMessageWithDefault(Module.ResolveCaption<string>(1580383188u), Module.ResolveText<string>(3240749555u),
                                           MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    buttonIndex13 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlEnabled(buttonExit, true);
                    SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                    SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
                    SetControlText(statusLabel, "");
                }
            }
            else
            {
                SetControlEnabled(buttonExit, true);
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(3122296197u), fileName));
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(buttonExit, true);
        }
    }
}
