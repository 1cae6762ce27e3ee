using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Net;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using RichTextBoxPrintCtrl;

using System.Media;
using Ionic.Zip;
using AForge.Video;
using Microsoft.VisualBasic;
using AForge.Video.DirectShow;
using BCrypt.Net;
using System.Security.Cryptography.X509Certificates;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted42(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            bdp(stopwatch);
            bii(progressBar, 0);
            bdx(ConfirmButtonZi, true);
            if (bih(e))
            {
                if (HasInternetConnection())
                {
                    bcj(Module.bn<string>(656522699u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (bco(bfp(bdc(), "adwcleaner.exe", fileName)))
                    {
                        bcp(bfp(bdc(), Module.bq<string>(2160775778u), fileName));
                    }
                }

                if (isBusy)
                {
                    ResetState();
                }
            }

            bbw(sizeLabel, Module.br<string>(3923652412u));
            bbw(speedLabel, Module.bq<string>(1143773315u));
            bbw(percentLabel, Module.bp<string>(1589297073u));
            if (isBusy)
            {
                bbw(statusGroup, Module.bn<string>(2367555216u));
            }
            else
            {
                bbw(statusGroup, Module.bp<string>(3464507u));
            }

            if (bih(e))
            {
                return;
            }

            if (bdr(bdq(bfp(bdc(), Module.bo<string>(3852542428u), fileName))) != totalBytes)
            {
                if (padding < 2)
                {
                    padding++;
                    if (bco(bfp(bdc(), "adwcleaner.exe", fileName)))
                    {
                        bcp(bfp(bdc(), Module.bn<string>(2291213069u), fileName));
                    }

                    bbw(statusGroup, Module.br<string>(2358998438u));
                    bdx(ConfirmButtonZi, true);
                    bic(ConfirmButtonZi);
                    bdx(ConfirmButtonZi, false);
                    return;
                }

                if (bco(bfp(bdc(), Module.bo<string>(3852542428u), fileName)))
                {
                    bcp(bfp(bdc(), Module.bq<string>(2160775778u), fileName));
                }

                if (isBusy)
                {
                    bdx(ConfirmButtonZi, true);
                    bbw(statusGroup, Module.br<string>(2054587924u));
                    logText = bfp(logText, " Error: ", bbu());
                    bic(startButton4);
                }
                else
                {
                    bcj(Module.bq<string>(1158807567u), Module.bo<string>(1550859118u), MessageBoxButtons.OK,
                        MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                padding = 0;
                bii(progressBar, 0);
                bdx(ConfirmButtonZi, true);
                bbw(sizeLabel, string.Empty);
                bbw(speedLabel, string.Empty);
                bbw(percentLabel, "Error");
                if (isBusy)
                {
                    bbw(statusGroup, Module.bo<string>(2969030585u));
                }
                else
                {
                    bbw(statusGroup, Module.bq<string>(4256361376u));
                }

                return;
            }

            bdx(ConfirmButtonZi, true);

            using (StreamWriter streamWriter = new StreamWriter(bdd(bdc(), "temp.cmd"), false))
            {
                bix(streamWriter, bfp(bdc(), "@echo off", biw(biv())));
                bix(streamWriter, bdd(bdc(), "if not exist "));
                bix(streamWriter, bdd(bdc(), "temp.txt"));
                biy(streamWriter);
            }

            using (StreamWriter streamWriter2 = new StreamWriter(bdd(bdc(), "bypass.cmd"), false))
            {
                bix(streamWriter2, bfp("cmd /c \"", bdc(), @"""echo. | powershell Set-ExecutionPolicy RemoteSigned -Scope CurrentUser"""));
                bix(streamWriter2, bbv(new string[]
                {
                    fileName,
                    @" | powershell -noprofile -executionpolicy Bypass -file ",
                    bdc(),
                    @"""",
                    bdc(),
                    "exit"
                }));
                biy(streamWriter2);
            }

            if (isBusy)
            {
                bic(startButton4);
                return;
            }

            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            biz(processStartInfo, ProcessWindowStyle.Normal);
            bez(processStartInfo, bdd(bdc(), "temp.cmd"));
            bfg(processStartInfo);
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                bdx(ConfirmButtonZi, true);
                logText = bfp(logText, " Error: ", bbu());
                bic(startButton4);
                return;
            }

            bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            padding = 0;
            bii(progressBar, 0);
            bdx(ConfirmButtonZi, true);
            bbw(sizeLabel, string.Empty);
            bbw(speedLabel, string.Empty);
            bbw(percentLabel, "Error");
            bbw(statusGroup, "Error");
        }
    }

    private void OnStartClicked6(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                bcj(Module.bp<string>(3986612261u), Module.bn<string>(3371103955u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            UpdateElapsedTimer();
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception ex)
                {
                    bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            ReadVersionInfo("https://downloads.malwarebytes.com/file/adwcleaner");
            if (isBusy && bes(sourceUrl, Module.bn<string>(137145550u)))
            {
                bic(ActionButtonWr);
                return;
            }

            bdx(startButton4, false);
            LoadConfig("result");

            if (bco(bfp(bdc(), Module.bn<string>(2291213069u), fileName)))
            {
                bool downloadNeeded = false;
                if (HasInternetConnection())
                {
                    webClient = bdh();
                    using (WebClient client = webClient)
                    {
                        string url = string.Empty;
                        url = bij(webClient, "result");
                        Match match = bil(bik("\\/.*."), url);
                        if (bim(match))
                        {
                            string link = bfr(match);
                            downloadNeeded = IsDownloadNeeded(bfp(bdc(), "adwcleaner.exe", fileName), link);
                        }
                    }

                    webClient = null;
                }

                if (!downloadNeeded)
                {
                    bdx(startButton4, true);
                    if (isBusy)
                    {
                        bic(ActionButtonWr);
                    }
                    else
                    {
                        RunInstaller(bdd(bdc(), Module.bo<string>(2336461857u)), fileName);
                    }

                    return;
                }

                if (!isBusy && !isPaused)
                {
                    DialogResult dialogResult = bcj(bid("AdwCleaner download has completed. Do you want to run AdwCleaner? ", bbu(), bbu(),
                        "Finished Downloading"), "Completed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        bdx(startButton4, true);
                        RunInstaller(bdd(bdc(), "desktop"), fileName);
                        return;
                    }

                    if (dialogResult != DialogResult.Yes)
                    {
                        bdx(startButton4, true);
                        return;
                    }

                    bcp(bfp(bdc(), "adwcleaner.exe", fileName));
                }
            }

            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    bdx(startButton4, true);
                    logText = bfp(logText, " Error Code: 2 Warning: AdwCleaner.exe could not be downloaded. Check if your proxy is blocking the connection.", bbu());
                    bic(ActionButtonWr);
                    return;
                }

                bie(bid("AdwCleaner.exe could not be downloaded. Check if your proxy is blocking the connection. ",
                    bbu(), bbu(), "Error"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(3012675223u));
                bdx(startButton4, true);
                return;
            }

            if (!bcm(targetPath))
            {
                beq(targetPath);
            }

            webClient = bdh();
            using (WebClient client = webClient)
            {
                bdi(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted43));
                bdj(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged42));
                bdk(stopwatch);
                bdm(webClient, bdl(downloadUrl2), bfp(bdc(), Module.bo<string>(3852542428u), fileName));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                bdx(startButton4, true);
                logText = bfp(logText, " Error: ", bbu());
                bic(ActionButtonWr);
            }

            bdx(startButton4, true);
        }
    }

    private void OnDownloadProgressChanged42(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bn<string>(294455189u), ((double)e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        Label label = percentLabel;
        int percent = e.ProgressPercentage;
        label.Text = percent.ToString() + "%";
        sizeLabel.Text = string.Format("{0}" + " MB / {1}" + " MB", ((double)e.BytesReceived / 1048576.0).ToString("0.00"), ((double)e.TotalBytesToReceive / 1048576.0).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
    }
}
