/*
 * Starts a file download only after a chain of checks, then shows its progress. StartDownload4
 * returns early on an in-progress check or a pending reset. Otherwise it walks a check sequence,
 * picked by bdf(), that either runs an installer from an existing path, asks the user
 * Yes/No/Cancel, or moves on to ContinueWithDownload. ContinueWithDownload calls TryDownloadData
 * and, if that succeeds, StartWebDownload, which wires the WebClient events to
 * OnDownloadProgressChanged10. The isBusy flag is shared by every step: it decides whether
 * failures show a dialog or are appended to logText and followed by bic(cancelButton21).
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using Module = __DecryptedStringReplaced_agPAtzQKOqEt52pO5hLELfm4iVF_P__3.Module;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, failures and finished checks skip the dialogs: they append to logText and call
    /// bic(cancelButton21). With resumePending, it also triggers the early reset in StartDownload4.
    /// </summary>
    private bool isBusy;
    /// <summary>
    /// Only read here; together with isBusy it skips the Yes/No/Cancel prompt and goes straight to
    /// ResetFolderAndDownload.
    /// </summary>
    private bool isPaused;
    /// <summary>
    /// Overwritten on each progress event with the size the server reports.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Replaced in StartWebDownload and set to null when StartDownload4 catches an exception.
    /// </summary>
    private WebClient webClient;
    /// <summary>
    /// Static, so it is shared by every form instance; StartDownload4 compares it with bes while
    /// isBusy is set.
    /// </summary>
    public static string sourceUrl;
    /// <summary>
    /// Cleared only after ResetState returns normally. If ResetState throws, the flag stays set and
    /// the normal checks run after the error is shown.
    /// </summary>
    private bool resumePending;
    private Label bytesLabel;
    private Label speedLabel3;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Button cancelButton20;
    private Button cancelButton21;
    /// <summary>
    /// Passed to bdk just before the transfer starts; its elapsed seconds are the divisor for the
    /// speed label.
    /// </summary>
    private Stopwatch stopwatch;
    /// <summary>
    /// The same value feeds IsDownloadNeeded, TryDownloadData and, through bdl, the call to bdm.
    /// </summary>
    private string downloadUrl2;
    /// <summary>
    /// Grows through bfp in busy mode instead of showing a message box.
    /// </summary>
    private string logText;
    
    private void StartDownload4(object sender, EventArgs e)
    {
        DialogResult updateChoice;
        DialogResult repairChoice;
        try
        {
            // When a download is already running, the user is warned and nothing else runs, not
            // even the timer update.
            if (IsDownloading()) 
            {
                bcj(Module.bn<string>(2758516641u), Module.br<string>(1803718317u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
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
            ReadVersionInfo(Module.bp<string>(1333315617u));

            // This exit comes before the bdx(cancelButton20, false) call below, so it leaves that
            // control untouched.
            if (isBusy && bes(sourceUrl, Module.bn<string>(137145550u)))
            {
                bic(cancelButton21);
                return;
            }
            // Each later exit that does not go on to a download calls bdx(cancelButton20, true)
            // again, and so does the catch block.
            bdx(cancelButton20, false);

            // If this branch's first bcm check fails, the beq at its end runs and control falls
            // through into the second sequence below.
            if (bdf())
            {
                LoadConfig(Module.bo<string>(1922748445u));
                if (bcm(bdd(bdc(), Module.br<string>(2209732866u))))
                {
                    // When the bco check fails, bcn and beq prepare the paths and the download
                    // restarts without asking.
                    if (!bco(bdd(bdc(), Module.br<string>(1565346412u))))
                    {
                        bcn(bdd(bdc(), Module.bn<string>(310398138u)), true);
                        beq(bdd(bdc(), Module.br<string>(2209732866u)));
                        ContinueWithDownload();
                        return;
                    }
                    // If no download is needed, nothing is fetched: idle mode runs the installer,
                    // busy mode only calls bic.
                    if (!IsDownloadNeeded(bdd(bdc(), Module.br<string>(1565346412u)), downloadUrl2))
                    {
                        bdx(cancelButton20, true);
                        if (!isBusy)
                        {
                            RunInstaller(bdd(bdc(), Module.bq<string>(1486574181u)), Module.bo<string>(3366562839u));
                            return;
                        }
                        bic(cancelButton21);
                        return;
                    }
                    // In busy or paused mode the prompt is skipped and the Yes path is taken.
                    if (isBusy || isPaused)
                    {
                        ResetFolderAndDownload();
                        return;
                    }
                    // Yes downloads again after bcn and beq, No runs the installer with what is
                    // already there, and Cancel or any other result stops.
                    updateChoice = bcj(bid(Module.bp<string>(3202514884u), bbu(), bbu(), Module.bo<string>(2023674446u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (updateChoice == DialogResult.No)
                    {
                        bdx(cancelButton20, true);
                        RunInstaller(bdd(bdc(), Module.bq<string>(1486574181u)), Module.bq<string>(1529287393u));
                        return;
                    }
                    if (updateChoice != DialogResult.Yes)
                    {
                        bdx(cancelButton20, true);
                        return;
                    }
                    bcn(bdd(bdc(), Module.br<string>(2209732866u)), true);
                    beq(bdd(bdc(), Module.bn<string>(310398138u)));
                    ContinueWithDownload();
                    return;
                }
                beq(bdd(bdc(), Module.bo<string>(2953809539u)));
            }

            // This mirrors the sequence above with a different set of keys. Its No path passes a
            // different key to RunInstaller than its Yes path does.
            LoadConfig(Module.bn<string>(2852107421u));
            if (!bcm(bdd(bdc(), Module.bo<string>(2953809539u))))
            {
                beq(bdd(bdc(), Module.bn<string>(310398138u)));
                ContinueWithDownload();
                return;
            }
            if (!bco(bdd(bdc(), Module.bo<string>(4154496880u))))
            {
                bcn(bdd(bdc(), Module.bq<string>(1486574181u)), true);
                beq(bdd(bdc(), Module.bp<string>(2287618720u)));
                ContinueWithDownload();
                return;
            }
            if (!IsDownloadNeeded(bdd(bdc(), Module.bq<string>(1075223102u)), downloadUrl2))
            {
                bdx(cancelButton20, true);
                if (!isBusy)
                {
                    RunInstaller(bdd(bdc(), Module.bq<string>(1486574181u)), Module.bq<string>(1864272440u));
                    return;
                }
                bic(cancelButton21);
                return;
            }
            if (isBusy || isPaused)
            {
                ResetFolderAndDownload();
                return;
            }
            repairChoice = bcj(bid(Module.bp<string>(3202514884u), bbu(), bbu(), Module.bp<string>(4196363995u)), Module.bo<string>(1085448774u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (repairChoice == DialogResult.No)
            {
                bdx(cancelButton20, true);
                RunInstaller(bdd(bdc(), Module.bp<string>(2287618720u)), Module.br<string>(936204577u));
                return;
            }
            if (repairChoice != DialogResult.Yes)
            {
                bdx(cancelButton20, true);
                return;
            }
            bcn(bdd(bdc(), Module.br<string>(2209732866u)), true);
            beq(bdd(bdc(), Module.bq<string>(1486574181u)));
            ContinueWithDownload();
        }
        catch (Exception ex)
        {
            // The reference is dropped before reporting, so a later start gets a fresh client from
            // bdh.
            webClient = null;
            if (isBusy)
            {
                bdx(cancelButton20, true);
                logText = bfp(logText, Module.bq<string>(442539945u), bbu());
                bic(cancelButton21);
            }
            else
            {
                bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            bdx(cancelButton20, true);
        }
    }

    /// <summary>
    /// Same bcn, beq and ContinueWithDownload steps as a Yes answer, but reached without a prompt.
    /// </summary>
    private void ResetFolderAndDownload()
    {
        bcn(bdd(bdc(), Module.bq<string>(1486574181u)), true);
        beq(bdd(bdc(), Module.bo<string>(2953809539u)));
        ContinueWithDownload();
    }

    /// <summary>
    /// Both arms differ only in the LoadConfig key and the message strings. A false result from
    /// TryDownloadData ends the call before StartWebDownload.
    /// </summary>
    private void ContinueWithDownload()
    {
        if (bdf())
        {
            LoadConfig(Module.bn<string>(2914737372u));
            if (!TryDownloadData(downloadUrl2))
            {
                if (!isBusy)
                {
                    bie(bid(Module.bp<string>(1162042295u), bbu(), bbu(), Module.bp<string>(2892830534u)), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(826455626u));
                    bdx(cancelButton20, true);
                    return;
                }
                bdx(cancelButton20, true);
                logText = bfp(logText, Module.br<string>(882278134u), bbu());
                bic(cancelButton21);
                return;
            }
        }
        else
        {
            LoadConfig(Module.bp<string>(3785679433u));
            if (!TryDownloadData(downloadUrl2))
            {
                if (!isBusy)
                {
                    bie(bid(Module.bp<string>(1162042295u), bbu(), bbu(), Module.bn<string>(4164725024u)), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2636988147u));
                    bdx(cancelButton20, true);
                    return;
                }
                bdx(cancelButton20, true);
                logText = bfp(logText, Module.bq<string>(442539945u), bbu());
                bic(cancelButton21);
                return;
            }
        }

        // bdf() is evaluated again here instead of reusing the earlier result, so the key is
        // chosen by its current value.
        if (!bdf())
        {
            LoadConfig(Module.bo<string>(3685384044u));
        }
        else
        {
            LoadConfig(Module.bq<string>(1469747771u));
        }
        StartWebDownload();
    }

    private void StartWebDownload()
    {
        WebClient client;
        // The local copy keeps a reference for the finally block even if the field is reassigned
        // meanwhile.
        webClient = client = bdh();
        try
        {
            // Both handlers are attached before bdm starts the transfer, so no early event is
            // missed.
            bdi(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted14));
            bdj(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged10));
            // The stopwatch starts before the transfer so that the first progress event has a
            // nonzero divisor.
            bdk(stopwatch);
            bdm(webClient, bdl(downloadUrl2), bdd(bdc(), Module.bp<string>(4050340726u)));
        }
        finally
        {
            // The finally block runs even when bdm returns normally, so bdn always receives the
            // client.
            if (client != null)
            {
                bdn(client);
            }
        }
    }
    
    private void OnDownloadProgressChanged10(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is bif(e) / 1024 / elapsed seconds. For example, 204800 after 2 s gives 100.0
        // before formatting.
        speedLabel3.Text = string.Concat(new string[]
        {
            string.Format(Module.bo<string>(315752676u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bo<string>(773072441u)))
        });
        // ProgressBar.Value throws if the percentage falls outside the bar's Minimum to Maximum
        // range.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + Module.bq<string>(4166454557u);
        // Both counts are divided by 1024 twice. For example, 5242880 bytes shows as 5.0 before
        // formatting.
        bytesLabel.Text = string.Concat(new string[]
        {
            string.Format(Module.bp<string>(2063710100u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)))
        });
        totalBytes = e.TotalBytesToReceive;
        return;
    }
}
