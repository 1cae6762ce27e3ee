/*
 * Handles a start request and an asynchronous download of downloadUrl2 with a WebClient. The start
 * handler uses the isBusy, isPaused and resumePending flags and checks on paths built from bdc()
 * to choose between showing a message, running an installer from an existing file, or starting the
 * download. Progress events fill the speed, percent and byte labels and store totalBytes. The
 * completion handler compares that total with a length read from a local path. On a mismatch it
 * retries through closeButton3, counted in retryCount11; on a match it hands off to a
 * BackgroundWorker. In busy mode, failures append to logText and call bic on cancelButton15
 * instead of showing message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnStartClick7(object sender, EventArgs e)
    {
        try
        {
            // A download already in progress ends the method after a warning, so the steps below
            // never run twice at once from here.
            if (IsDownloading())
            {
                bcj(Module.bn<string>(2758516641u), Module.bo<string>(3444862810u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // ResetState and the flag reset both sit in the inner try. If ResetState throws,
            // resumePending stays set, the error is shown, and execution falls through to the
            // normal start path below.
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
            ReadVersionInfo(Module.bn<string>(3889011581u));
            if (isBusy && bes(sourceUrl, Module.bp<string>(568991244u)))
            {
                bic(cancelButton15);
                return;
            }
            bdx(closeButton3, false);
            LoadConfig(Module.bp<string>(1972457321u));
            // There are five cases. The first, second and fourth fall through to the download at
            // the TryDownloadData check. The third always returns. The fifth continues only on a
            // Yes answer.
            if (!bcm(bdd(bdc(), Module.bo<string>(408313581u))))
            {
                beq(bdd(bdc(), Module.bo<string>(408313581u)));
            }
            else if (!bco(bdd(bdc(), Module.bo<string>(4280791291u))))
            {
                bcn(bdd(bdc(), Module.bo<string>(408313581u)), true);
                beq(bdd(bdc(), Module.bp<string>(2435916250u)));
            }
            else if (!IsDownloadNeeded(bdd(bdc(), Module.bq<string>(3805632509u)), downloadUrl2))
            {
                bdx(closeButton3, true);
                if (isBusy)
                {
                    bic(cancelButton15);
                }
                else
                {
                    RunInstaller(bdd(bdc(), Module.bq<string>(1929835723u)), Module.bq<string>(54038937u));
                }
                return;
            }
            else if (isBusy || isPaused)
            {
                bcn(bdd(bdc(), Module.bq<string>(281344875u)), true);
                beq(bdd(bdc(), Module.bp<string>(2435916250u)));
            }
            else
            {
                // No runs the installer from the existing file. Any result other than Yes or No
                // returns after the bdx call. Yes prepares the path and continues to the download.
                DialogResult result = bcj(bid(Module.bo<string>(3617780471u), bbu(), bbu(), Module.bp<string>(4196363995u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    bdx(closeButton3, true);
                    RunInstaller(bdd(bdc(), Module.bo<string>(3174036045u)), Module.bn<string>(1281352686u));
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    bdx(closeButton3, true);
                    return;
                }
                bcn(bdd(bdc(), Module.bq<string>(281344875u)), true);
                beq(bdd(bdc(), Module.bo<string>(408313581u)));
            }
            // TryDownloadData is checked before any WebClient is created, so a false result ends
            // the start without touching the webClient field.
            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    bdx(closeButton3, true);
                    logText = bfp(logText, Module.bn<string>(1831310049u), bbu());
                    bic(cancelButton15);
                }
                else
                {
                    bie(bid(Module.br<string>(1937755325u), bbu(), bbu(), Module.br<string>(347704356u)), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(402016335u));
                    bdx(closeButton3, true);
                }
                return;
            }
            // The webClient field is given the same instance as the using variable, so the
            // completion handler and the catch below can clear it.
            using (WebClient client = webClient = bdh())
            {
                bdi(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted39));
                bdj(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress3));
                // The stopwatch is shared. OnDownloadProgress3 divides by its elapsed seconds, and
                // OnDownloadCompleted39 passes it to bdp.
                bdk(stopwatch);
                bdm(webClient, bdl(downloadUrl2), bdd(bdc(), Module.bq<string>(1386461999u)));
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient keeps a failed start from leaving a reference to a client that
            // may not exist.
            webClient = null;
            if (isBusy)
            {
                bdx(closeButton3, true);
                logText = bfp(logText, Module.bn<string>(3362778334u), bbu());
                bic(cancelButton15);
            }
            else
            {
                bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                bdx(closeButton3, true);
            }
        }
    }

    private void OnDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is bif(e) divided by 1024 and then by the elapsed seconds. For example,
        // 2,048,000 over 4 seconds gives 2000 / 4 = 500. A zero elapsed time yields a
        // floating-point Infinity or NaN rather than an exception.
        speedLabel3.Text = string.Format(Module.br<string>(42121179u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bo<string>(773072441u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Both values are converted to megabytes. For example, 5,242,880 bytes / 1024 / 1024 = 5.
        bytesLabel.Text = string.Format(Module.br<string>(3671995678u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)));
        // totalBytes keeps the last reported total for the size check in OnDownloadCompleted39.
        // WebClient reports -1 when the length is unknown.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted39(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            bdp(stopwatch);
            webClient = null;
            // The connectivity result picks the message and cleanup: a bcp call on one of two
            // paths, then label resets. HasInternetConnection is called afresh in the second test,
            // and either way the method returns here.
            if (bih(e))
            {
                if (!HasInternetConnection())
                {
                    bcj(Module.br<string>(3510216349u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (bco(bdd(bdc(), Module.bp<string>(3409063830u))))
                    {
                        bcp(bdd(bdc(), Module.bn<string>(1156092784u)));
                    }
                    bii(progressBar2, 0);
                    bbw(bytesLabel, Module.bq<string>(176105111u));
                    bbw(speedLabel3, Module.br<string>(3851750488u));
                    bbw(percentLabel2, Module.bq<string>(205874922u));
                    bbw(messageLabel, "");
                    if (isBusy)
                    {
                        ResetState();
                    }
                    bdx(closeButton3, true);
                }
                else if (HasInternetConnection())
                {
                    bcj(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (bco(bdd(bdc(), Module.bq<string>(1386461999u))))
                    {
                        bcp(bdd(bdc(), Module.bp<string>(3409063830u)));
                    }
                    bii(progressBar2, 0);
                    bbw(bytesLabel, Module.bn<string>(106565336u));
                    bbw(speedLabel3, Module.bp<string>(4051408322u));
                    bbw(messageLabel, "");
                    if (!isBusy)
                    {
                        bdx(closeButton3, false);
                        bcj(Module.bp<string>(2692965302u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        retryCount11 = 0;
                        bii(progressBar2, 0);
                        bbw(bytesLabel, Module.bp<string>(175944494u));
                        bbw(speedLabel3, Module.bq<string>(1143773315u));
                        bbw(percentLabel2, Module.br<string>(3761873083u));
                        bbw(messageLabel, "");
                        bdx(closeButton3, true);
                    }
                }
                return;
            }
            // A length that differs from totalBytes counts as a failed transfer. For example,
            // 10,000,000 read against 10,485,760 reported takes the retry path.
            if (bdr(bdq(bdd(bdc(), Module.br<string>(635697588u)))) != totalBytes)
            {
                // Counts 0 and 1 allow a retry, so there are at most two retries. A third mismatch
                // falls to the give-up path, which zeroes retryCount11 for the next attempt.
                if (retryCount11 < 2)
                {
                    retryCount11++;
                    if (bcm(bdd(bdc(), Module.br<string>(3305064544u))))
                    {
                        bcn(bdd(bdc(), Module.bn<string>(681171884u)), true);
                    }
                    bbw(messageLabel, Module.bn<string>(4037995599u));
                    // bic runs on closeButton3 between the bdx calls with true and false, so the
                    // control is in the true state at the moment bic is called.
                    bdx(closeButton3, true);
                    bic(closeButton3);
                    bdx(closeButton3, false);
                    return;
                }
                if (bcm(bdd(bdc(), Module.bn<string>(681171884u))))
                {
                    bcn(bdd(bdc(), Module.bn<string>(681171884u)), true);
                }
                // Busy mode logs the failure and calls bic on cancelButton15, while the other mode
                // shows the error box. Both then reset the counter and labels.
                if (!isBusy)
                {
                    bcj(Module.bp<string>(2692965302u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    bdx(closeButton3, true);
                    bbw(messageLabel, "");
                    logText = bfp(logText, Module.bn<string>(1831310049u), bbu());
                    bic(cancelButton15);
                }
                retryCount11 = 0;
                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bp<string>(175944494u));
                bbw(speedLabel3, Module.bq<string>(1143773315u));
                bbw(percentLabel2, Module.br<string>(3761873083u));
                bbw(messageLabel, "");
                bdx(closeButton3, true);
                return;
            }
            // A matching length is the only path that reaches the worker. bcr and bcs attach
            // RunUpdate and azv before bct is called with the worker.
            if (!isBusy)
            {
                bbw(statusLabel2, Module.bn<string>(2682174494u));
            }
            BackgroundWorker worker = bcq();
            bcr(worker, new DoWorkEventHandler(DelegateCache.FileFilters.RunUpdate));
            bcs(worker, new RunWorkerCompletedEventHandler(azv));
            bct(worker);
        }
        catch (Exception ex)
        {
            // The catch clears webClient and resets retryCount11 and every label, like the give-up
            // path. A later start therefore begins with the full retry count.
            webClient = null;
            if (isBusy)
            {
                bdx(closeButton3, true);
                logText = bfp(logText, Module.bp<string>(8013029u), bbu());
                bic(cancelButton15);
            }
            else
            {
                bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            retryCount11 = 0;
            bii(progressBar2, 0);
            bbw(bytesLabel, Module.br<string>(3923652412u));
            bbw(speedLabel3, Module.br<string>(3851750488u));
            bbw(percentLabel2, Module.bn<string>(3113728053u));
            bbw(messageLabel, "");
            bdx(closeButton3, true);
        }
    }
}
