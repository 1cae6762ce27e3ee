using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted8(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            bdp(stopwatch);
            webClient = null;
            if (bih(e) && !HasInternetConnection())
            {
                bcj(Module.bq<string>(146335300u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (bco(bdd(bdc(), Module.bq<string>(3473335699u))))
                {
                    bcp(bdd(bdc(), Module.bn<string>(3969054004u)));
                }

                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bn<string>(106565336u));
                bbw(speedLabel3, Module.br<string>(3851750488u));
                bbw(percentLabel2, Module.bq<string>(205874922u));
                bbw(messageLabel, "");
                if (isBusy)
                {
                    ResetState();
                }

                bdx(cancelButton22, true);
            }
            else if (bih(e) && HasInternetConnection())
            {
                bcj(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (bco(bdd(bdc(), Module.bp<string>(1155497650u))))
                {
                    bcp(bdd(bdc(), Module.bn<string>(3969054004u)));
                }

                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bp<string>(175944494u));
                bbw(speedLabel3, Module.bq<string>(1143773315u));
                bbw(percentLabel2, Module.bp<string>(1589297073u));
                bbw(messageLabel, "");
                if (isBusy)
                {
                    ResetState();
                }

                bdx(cancelButton22, true);
            }

            if (bih(e))
            {
                return;
            }

            if (bdr(bdq(bdd(bdc(), Module.bo<string>(1263440117u)))) != totalBytes)
            {
                if (diskReadReading < 2)
                {
                    diskReadReading++;
                    if (bcm(bdd(bdc(), Module.bp<string>(3226558272u))))
                    {
                        bcn(bdd(bdc(), Module.bp<string>(3226558272u)), true);
                    }

                    bbw(messageLabel, Module.br<string>(129653258u));
                    bdx(cancelButton22, true);
                    bic(cancelButton22);
                    bdx(cancelButton22, false);
                }
                else
                {
                    if (bcm(bdd(bdc(), Module.bn<string>(1786092570u))))
                    {
                        bcn(bdd(bdc(), Module.br<string>(2784948258u)), true);
                    }

                    if (isBusy)
                    {
                        bdx(cancelButton22, true);
                        bbw(messageLabel, "");
                        logText = bfp(logText, Module.bo<string>(138446928u), bbu());
                        bic(closeButton);
                    }
                    else
                    {
                        bcj(Module.bo<string>(3845411961u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    diskReadReading = 0;
                    bii(progressBar2, 0);
                    bbw(bytesLabel, Module.bp<string>(175944494u));
                    bbw(speedLabel3, Module.bo<string>(971633029u));
                    bbw(percentLabel2, Module.br<string>(3761873083u));
                    bbw(messageLabel, "");
                    bdx(cancelButton22, true);
                }
            }
            else
            {
                if (!isBusy)
                {
                    bbw(statusLabel2, Module.bn<string>(2682174494u));
                }

                BackgroundWorker backgroundWorker = bcq();
                bcr(backgroundWorker, new DoWorkEventHandler(DelegateCache.FileFilters.ExtractArchive));
                bcs(backgroundWorker, new RunWorkerCompletedEventHandler(OnUpdateCompleted2));
                bct(backgroundWorker);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                bdx(cancelButton22, true);
                logText = bfp(logText, Module.bo<string>(138446928u), bbu());
                bic(closeButton);
            }
            else
            {
                bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                diskReadReading = 0;
                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bo<string>(502520193u));
                bbw(speedLabel3, Module.bq<string>(1143773315u));
                bbw(percentLabel2, Module.bo<string>(1928096644u));
                bbw(messageLabel, "");
                bdx(cancelButton22, true);
            }
        }
    }

    private void OnDownloadButtonClick2(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                bcj(Module.bp<string>(3986612261u), Module.bo<string>(3444862810u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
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

            ReadVersionInfo(Module.bp<string>(2382074287u));
            if (isBusy && bes(sourceUrl, Module.bo<string>(1650825007u)))
            {
                bic(closeButton5);
                return;
            }

            bdx(closeButton, false);
            LoadConfig(Module.br<string>(3543821985u));
            if (!bcm(bdd(bdc(), Module.bq<string>(2818997243u))))
            {
                beq(bdd(bdc(), Module.bo<string>(2785279965u)));
            }
            else if (!bco(bdd(bdc(), Module.bq<string>(1448689858u))))
            {
                bcn(bdd(bdc(), Module.br<string>(2173781904u)), true);
                beq(bdd(bdc(), Module.bp<string>(1138927434u)));
            }
            else if (!IsDownloadNeeded(bdd(bdc(), Module.br<string>(3579772947u)), downloadUrl2))
            {
                if (isBusy)
                {
                    bdx(closeButton, true);
                    bic(closeButton5);
                }
                else
                {
                    bdx(closeButton, true);
                    RunInstaller(bdd(bdc(), Module.bq<string>(2818997243u)), Module.bn<string>(3168576837u));
                }

                return;
            }
            else if (isBusy || isPaused)
            {
                bcn(bdd(bdc(), Module.br<string>(2173781904u)), true);
                beq(bdd(bdc(), Module.bp<string>(1138927434u)));
            }
            else
            {
                DialogResult dialogResult = bcj(bid(Module.bn<string>(3183214102u), bbu(), bbu(), Module.bp<string>(4196363995u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dialogResult == DialogResult.No)
                {
                    bdx(closeButton, true);
                    RunInstaller(bdd(bdc(), Module.br<string>(2173781904u)), Module.bp<string>(2049414145u));
                    return;
                }

                if (dialogResult != DialogResult.Yes)
                {
                    bdx(closeButton, true);
                    return;
                }

                bcn(bdd(bdc(), Module.bp<string>(1138927434u)), true);
                beq(bdd(bdc(), Module.bn<string>(1660832668u)));
            }

            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    bdx(closeButton, true);
                    logText = bfp(logText, Module.bp<string>(1629910677u), bbu());
                    bic(closeButton5);
                }
                else
                {
                    bie(bid(Module.bn<string>(716377443u), bbu(), bbu(), Module.br<string>(347704356u)), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bq<string>(3413796077u));
                    bdx(closeButton, true);
                }

                return;
            }

            using (webClient = bdh())
            {
                bdi(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted9));
                bdj(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged5));
                bdk(stopwatch);
                bdm(webClient, bdl(downloadUrl2), bdd(bdc(), Module.bo<string>(2087850044u)));
            }
        }
        catch (Exception ex2)
        {
            webClient = null;
            if (isBusy)
            {
                bdx(closeButton, true);
                logText = bfp(logText, Module.bp<string>(1629910677u), bbu());
                bic(closeButton5);
            }
            else
            {
                bcj(bci(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            bdx(closeButton, true);
        }
    }

    private void OnDownloadProgressChanged5(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel3.Text = string.Format(Module.bo<string>(315752676u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bn<string>(4042620944u)));
        progressBar2.Value = e.ProgressPercentage;
        Label label = percentLabel2;
        int percent = e.ProgressPercentage;
        label.Text = percent.ToString() + Module.bq<string>(4166454557u);
        bytesLabel.Text = string.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
