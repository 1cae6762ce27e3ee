/*
 * Handles the click that gets the SGAnalysis tool into the Dl folder under the startup path: it
 * either launches a copy already there or downloads a new one. When a local copy exists and the
 * internet is reachable, a version string fetched from the web decides whether that copy is
 * outdated. In busy mode the choices are made without prompts and failures are logged to logText
 * before cancelButton10 is clicked. The click handler and the progress handler share webClient,
 * downloadStopwatch and the progress labels.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// These widgets are written only by the progress handler, which uses them without null checks,
    /// so they must exist before a download starts.
    /// </summary>
    private ProgressBar progressBar;
    private Label percentLabel;
    private Label bytesLabel;
    private Label speedLabel;

    private void OnDownloadButton2Click(object sender, EventArgs e) //Download application
    {
        try
        {
            // An active client means a transfer or version check is already running, so a second
            // click only shows a warning.
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault("Download gi\u00e0 in corso . . .", "Aggiorna", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadSetting("Download Process");
            // In busy mode, a setting value of "a" skips the download entirely and passes control
            // to the cancel button.
            if (isBusy && StringEquals(settingValue, "a"))
            {
                PerformButtonClick(cancelButton10);
                return;
            }

            // Every early exit below turns the button back on, except the path that starts a
            // download, which leaves it off while the transfer runs.
            SetEnabled(downloadButton2, false); //Disable the button
            if (Is64BitOperatingSystem())
                ReadConfig("r/SGAnalysis_x64.zip");
            else
                ReadConfig("SGAnalysis.zip");

            if (FileExists(JoinThreeStrings(GetStartupPath(), "Dl", toolFileName)))
            {
                bool performdownload = false;
                if (IsInternetAvailable())
                {
                    // The client is kept in the shared field as well as the local variable, so the
                    // guard above blocks clicks during the version check; the field is cleared
                    // again afterwards.
                    WebClient client = webClient = CreateWebClient();
                    try
                    {
                        string downloaded_value = String.Empty;
                        downloaded_value = DownloadString(webClient, "http://www.majorgeeks.com/files/administrative/sgaversion.xml");
                        Match versionMatch = MatchRegex(CreateRegex("Versions.xml"), downloaded_value);
                        if (IsSuccess(versionMatch))
                        {
                            // performdownload stays false when offline or when the regex finds no
                            // match, so in those cases the existing copy is used.
                            performdownload = IsFileOutdated(JoinThreeStrings(GetStartupPath(), "Dl", toolFileName), ObjectToString(versionMatch));
                        }
                    }
                    finally { if (client != null) DisposeObject(client); }
                    webClient = null;
                }

                if (performdownload)
                {
                    if (isBusy)
                    {
                        // Busy mode replaces an outdated copy without asking.
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "Dl", toolFileName));
                    }
                    else
                    {
                        DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings("Elimina i file mancanti e copia quelli nuovi di SGAnalysis", GetNewLine(), GetNewLine(), "Update"), "Aggiorna", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        // No keeps and launches the old copy. Cancel, or any answer other than
                        // Yes, just gives the button back.
                        if (answer == DialogResult.No)
                        {
                            SetEnabled(downloadButton2, true);
                            LaunchProcess(JoinStrings(GetStartupPath(), "Dl"), toolFileName); //Launch the utility
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            SetEnabled(downloadButton2, true);
                            return;
                        }
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "Dl", toolFileName));
                    }
                }
                else
                {
                    SetEnabled(downloadButton2, true);
                    if (isBusy)
                    {
                        PerformButtonClick(cancelButton10);
                        return;
                    }
                    LaunchProcess(JoinStrings(GetStartupPath(), "Dl"), toolFileName); //Launch the utility
                    return;
                }
            }

            // The code reaches here when the file was missing or an outdated copy was deleted.
            if (!DirectoryExists(outputPath))
                CreateDirectory(outputPath);

            if (DownloadFile(downloadUrl))
            {
                if (Is64BitOperatingSystem())
                    ReadConfig("Trovati SGAnalysis. Download in corso . . .");
                else
                    ReadConfig("Download in corso di SGAnalysis . . .");

                WebClient client = webClient = CreateWebClient();
                try
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadButton2DownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadButton2DownloadProgress));
                    // The stopwatch starts just before the transfer, so the speed shown by the
                    // progress handler is measured from this point.
                    StartStopwatch(downloadStopwatch);
                    StartDownloadFile(webClient, CreateUri(downloadUrl), JoinThreeStrings(GetStartupPath(), "Dl", toolFileName));
                }
                finally { if (client != null) DisposeObject(client); }
            }
            else if (!isBusy)
            {
                // The extra link argument points the user to the tool's public download page when
                // the server check fails.
                ShowMessageBoxExtended(JoinFourStrings("Il server di download non \u00e8 raggiungibile.", GetNewLine(), GetNewLine(), "Riprova pi\u00f9 tardi."), "Errore", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "http://www.majorgeeks.com/files/details/sga_scan_results_analyzer.html");
                SetEnabled(downloadButton2, true);
            }
            else
            {
                SetEnabled(downloadButton2, true);
                logText = JoinThreeStrings(logText, "Download non disponibile", GetNewLine());
                PerformButtonClick(cancelButton10);
            }
        }
        catch (Exception ex)
        {
            // The shared field is cleared so the guard does not block later clicks after a
            // failure.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetEnabled(downloadButton2, true);
            }
            else
            {
                SetEnabled(downloadButton2, true);
                logText = JoinThreeStrings(logText, "Download non riuscito", GetNewLine());
                PerformButtonClick(cancelButton10);
            }
        }
    }
    private void OnDownloadButton2DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the average since the start, not the current rate: 2,097,152 bytes received
        // after 4 seconds gives 2048 KB / 4 = "Dl 512.00 KB/s".
        speedLabel.Text = String.Format("Dl {0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        // The byte counts are shown in MB with two decimals, for example 5,242,880 of 10,485,760
        // bytes gives "5.00/10.00 MB".
        bytesLabel.Text = String.Format("{0}/{1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // The expected size is stored in the form's totalBytes field on every progress event.
        totalBytes = e.TotalBytesToReceive;
    }
}
