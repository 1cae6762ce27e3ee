/*
 * Runs an update or install step from a form event: it stops if a download is already under way,
 * then handles the isBusy, isPaused and resumePending flags. It may pass each process from bfm to
 * bfn after a check on messageLabel, then tests several bdd(bdc(), ...) values. From those tests
 * it either calls RunInstaller at once or starts an asynchronous WebClient download. The download
 * reports back through OnDownloadProgressChanged22, which fills the speed, percent and size labels
 * from each progress event and the shared stopwatch, and through OnDownloadCompleted25.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Has many early exits; the outcome depends on isBusy and isPaused and on which bdd(bdc(),
    /// ...) values pass bco or bcm. In most busy branches no choice is put to the user, and
    /// cancelButton7 is passed to bic instead.
    /// </summary>
    private void RunUpdateWorkflow(object sender, EventArgs e)
    {
        try
        {
            // A second run while IsDownloading reports true stops here, before the timer, flags or
            // buttons are touched.
            if (IsDownloading())
            {
                bcj(Module.bo<string>(256650760u), Module.bp<string>(1259839719u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // A busy run with resumePending set only calls ResetState and clears the flag. If
            // ResetState throws, the exception text is reported and the method goes on with the
            // normal checks below.
            if (this.isBusy && this.resumePending)
            {
                try
                {
                    ResetState();
                    this.resumePending = false;
                    return;
                }
                catch (Exception ex)
                {
                    bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo(Module.bn<string>(1563922227u));
            // In busy mode, a match on sourceUrl hands off to cancelButton7 through bic before
            // actionButton2 is changed.
            if (this.isBusy && bes(DownloadForm.sourceUrl, Module.bp<string>(568991244u)))
            {
                bic(this.cancelButton7);
                return;
            }
            // After actionButton2 is passed to bdx with false, every later exit passes it true
            // again, except the one that starts the download.
            bdx(this.actionButton2, false);
            LoadConfig(Module.br<string>(2171822114u));
            if (bex(bin(this.messageLabel), Module.bo<string>(3325698866u)))
            {
                // When busy, a running process ends the run without asking; when not busy, the
                // OKCancel call decides.
                if (this.isBusy)
                {
                    if (IsProcessRunning(Module.bn<string>(1814822646u)))
                    {
                        bdx(this.actionButton2, true);
                        bic(this.cancelButton7);
                        return;
                    }
                }
                else if (IsProcessRunning(Module.bn<string>(1814822646u)))
                {
                    // Cancel is also the default button (Button2), so accepting the default leaves
                    // the processes alone and ends the run.
                    bool cancelled = bcj(bid(Module.bn<string>(2490039911u), bbu(), bbu(), Module.bp<string>(1077612299u)), Module.bn<string>(2387198441u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel;
                    if (cancelled)
                    {
                        bdx(this.actionButton2, true);
                        return;
                    }
                    // Errors while passing processes to bfn are swallowed. If one call throws
                    // midway, later entries in the array are skipped and the run still continues
                    // to the checks below.
                    try
                    {
                        Process[] processes = bfm(Module.bo<string>(155724759u));
                        for (int i = 0; i < processes.Length; i++)
                        {
                            bfn(processes[i]);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // When bcm fails, the else branch calls beq on another value and falls through to the
            // download.
            if (bcm(bdd(bdc(), Module.bq<string>(772098717u))))
            {
                if (bco(bdd(bdc(), Module.bn<string>(424176597u))) && bco(bdd(bdc(), Module.bp<string>(2181280528u))))
                {
                    if (!bco(bdd(bdc(), Module.bn<string>(2568232196u))))
                    {
                        // If any of TouchFiles, bio or RunInstaller throws, the error is reported
                        // and control falls through to TryDownloadData instead of returning.
                        try
                        {
                            TouchFiles(bdd(bdc(), Module.bq<string>(772098717u)));
                            bio(bdd(bdc(), Module.bq<string>(70865347u)));
                            bdx(this.actionButton2, true);
                            RunInstaller(bdd(bdc(), Module.bq<string>(859914685u)), Module.bp<string>(1452092710u));
                            return;
                        }
                        catch (Exception ex2)
                        {
                            bcj(bci(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        // A false result from IsDownloadNeeded means no download follows: busy
                        // runs go to bic, other runs go straight to RunInstaller.
                        if (!IsDownloadNeeded(bdd(bdc(), Module.bo<string>(3872837156u)), this.downloadUrl2))
                        {
                            bdx(this.actionButton2, true);
                            if (this.isBusy)
                            {
                                bic(this.cancelButton7);
                            }
                            else
                            {
                                RunInstaller(bdd(bdc(), Module.br<string>(4022123994u)), Module.bq<string>(2311416991u));
                            }
                            return;
                        }
                        // Busy or paused runs skip the question, make the bcp calls, and then go
                        // on to the download.
                        if (this.isBusy || this.isPaused)
                        {
                            if (bco(bdd(bdc(), Module.bp<string>(2181280528u))))
                            {
                                bcp(bdd(bdc(), Module.bo<string>(1340505459u)));
                            }
                            if (bco(bdd(bdc(), Module.bp<string>(1132521858u))))
                            {
                                bcp(bdd(bdc(), Module.bn<string>(2568232196u)));
                            }
                        }
                        else
                        {
                            DialogResult answer = bcj(bbv(new string[]
                            {
                                Module.bo<string>(3617780471u),
                                bbu(),
                                bbu(),
                                Module.br<string>(14764394u),
                                bbu(),
                                bbu(),
                                Module.bq<string>(2438909440u)
                            }), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            // No calls RunInstaller without downloading, any result other than Yes
                            // or No ends the run, and Yes makes the bcp calls and falls through to
                            // the download.
                            if (answer == DialogResult.No)
                            {
                                bdx(this.actionButton2, true);
                                RunInstaller(bdd(bdc(), Module.bn<string>(479950450u)), Module.bn<string>(4162330432u));
                                return;
                            }
                            if (answer != DialogResult.Yes)
                            {
                                bdx(this.actionButton2, true);
                                return;
                            }
                            if (bco(bdd(bdc(), Module.br<string>(158568242u))))
                            {
                                bcp(bdd(bdc(), Module.bq<string>(1946662133u)));
                            }
                            if (bco(bdd(bdc(), Module.bo<string>(233750213u))))
                            {
                                bcp(bdd(bdc(), Module.bp<string>(1132521858u)));
                            }
                        }
                    }
                }
                else if (!bco(bdd(bdc(), Module.bo<string>(1340505459u))) || bco(bdd(bdc(), Module.bo<string>(3872837156u))) || bco(bdd(bdc(), Module.br<string>(554028824u))))
                {
                    bcn(bdd(bdc(), Module.br<string>(4136627322u)), true);
                    beq(bdd(bdc(), Module.br<string>(4136627322u)));
                }
                else if (IsDownloadNeeded(bdd(bdc(), Module.bo<string>(1340505459u)), this.downloadUrl2))
                {
                    if (this.isBusy || this.isPaused)
                    {
                        bcn(bdd(bdc(), Module.bn<string>(415089746u)), true);
                        beq(bdd(bdc(), Module.br<string>(4136627322u)));
                    }
                    else
                    {
                        DialogResult dialogResult = bcj(bid(Module.bn<string>(3183214102u), bbu(), bbu(), Module.bn<string>(4227354975u)), Module.br<string>(437581761u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            bdx(this.actionButton2, true);
                            RunInstaller(bdd(bdc(), Module.bo<string>(1459669403u)), Module.bn<string>(1886158833u));
                            return;
                        }
                        if (dialogResult != DialogResult.Yes)
                        {
                            bdx(this.actionButton2, true);
                            return;
                        }
                        bcn(bdd(bdc(), Module.bo<string>(1459669403u)), true);
                        beq(bdd(bdc(), Module.bo<string>(1459669403u)));
                    }
                }
                else
                {
                    // No download is needed, so actionButton2 gets true before either handing off
                    // to bic or running the installer.
                    bdx(this.actionButton2, true);
                    if (this.isBusy)
                    {
                        bic(this.cancelButton7);
                    }
                    else
                    {
                        RunInstaller(bdd(bdc(), Module.bn<string>(415089746u)), Module.bq<string>(2222107558u));
                    }
                    return;
                }
            }
            else
            {
                beq(bdd(bdc(), Module.bp<string>(3465969512u)));
            }
            // The client is stored in webClient so other members can reach it. Both handlers are
            // attached before the transfer starts, and bdk runs on the stopwatch that the progress
            // handler later reads for speed.
            if (TryDownloadData(this.downloadUrl2))
            {
                using (WebClient client = this.webClient = bdh())
                {
                    bdi(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted25));
                    bdj(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged22));
                    bdk(this.stopwatch);
                    bdm(this.webClient, bdl(this.downloadUrl2), bdd(bdc(), Module.bo<string>(1340505459u)));
                }
                return;
            }
            // The download could not start: busy runs append a message to logText and go to bic,
            // while other runs get the bie call with an error icon.
            if (this.isBusy)
            {
                bdx(this.actionButton2, true);
                this.logText = bfp(this.logText, Module.bp<string>(3549610050u), bbu());
                bic(this.cancelButton7);
            }
            else
            {
                bie(bid(Module.bp<string>(1162042295u), bbu(), bbu(), Module.bq<string>(838558079u)), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(3144005031u));
                bdx(this.actionButton2, true);
            }
        }
        catch (Exception ex3)
        {
            // webClient is cleared so no client from the failed run stays referenced. The rest
            // mirrors the failed-start branch, showing the exception text only when not busy.
            this.webClient = null;
            if (this.isBusy)
            {
                bdx(this.actionButton2, true);
                this.logText = bfp(this.logText, Module.br<string>(3698565336u), bbu());
                bic(this.cancelButton7);
            }
            else
            {
                bcj(bci(ex3), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                bdx(this.actionButton2, true);
            }
        }
    }

    /// <summary>
    /// Every label is recomputed from the event and the stopwatch alone, so nothing accumulates
    /// between calls.
    /// </summary>
    private void OnDownloadProgressChanged22(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bif(e) / 1024 divided by elapsed seconds; for example, bif(e) = 2,048,000 at 4
        // s gives 500 before formatting. At 0 s the double division yields Infinity (or NaN when
        // bif is also 0) instead of throwing.
        this.speedLabel3.Text = string.Format(Module.bp<string>(2528236625u), ((double)bif(e) / 1024.0 / big(this.stopwatch).TotalSeconds).ToString(Module.bn<string>(4042620944u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Both sizes are divided by 1024 twice, so 5,242,880 received shows as 5. WebClient
        // reports TotalBytesToReceive as -1 when the size is unknown, which shows as a tiny
        // negative number.
        this.bytesLabel.Text = string.Format(Module.bq<string>(116565489u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)));
        // totalBytes keeps the last reported total, including -1 when the size is unknown.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
