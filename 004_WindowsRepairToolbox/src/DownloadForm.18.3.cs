/*
 * Decides whether to reuse a local installer or fetch a fresh one, then shows how the fetch is
 * going. StartDownload5 takes one of two near-identical branches on bdf(), loads settings with
 * LoadConfig, and checks local paths built from bdc() and fileName. When online, it pulls a
 * version string from a web page and passes it with the local path to IsDownloadNeeded. Paths that
 * keep the local copy call RunInstaller and return; the rest fall through to an asynchronous
 * download, whose progress events reach OnDownloadProgressChanged13, which reads the shared
 * stopwatch.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void StartDownload5(object sender, EventArgs e)
    {
        try
        {
            // A transfer already in flight blocks a second one before any state is touched.
            if (this.IsDownloading())
            {
                MessageBox.Show(Module.bp<string>(3986612261u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.UpdateElapsedTimer();
            // With isBusy and resumePending both set, a successful ResetState ends the click and
            // clears the flag so the next click runs the full flow; if ResetState throws, the
            // error is shown and execution continues into the normal flow below.
            if (this.isBusy && this.resumePending)
            {
                try
                {
                    this.ResetState();
                    this.resumePending = false;
                    return;
                }
                catch (Exception exception1)
                {
                    MessageBox.Show(bci(exception1), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            this.ReadVersionInfo(Module.bp<string>(4160020775u));
            // While isBusy, a match from bes on sourceUrl hands off to cancelButton3 and stops
            // before any file checks.
            if (this.isBusy && bes(sourceUrl, Module.bp<string>(568991244u)))
            {
                bic(this.cancelButton3);
                return;
            }
            bdx(this.actionButton7, false);
            if (bdf())
            {
                this.LoadConfig(Module.br<string>(1995585293u));
                // Each failed check here only does file work and does not return, so control falls
                // through to the download step at the end of the method.
                if (!bcm(bdd(bdc(), Module.bo<string>(3163888681u))))
                {
                    beq(bdd(bdc(), Module.bo<string>(3163888681u)));
                }
                else if (!bco(bfp(bdc(), Module.bn<string>(2462615519u), this.fileName)))
                {
                    bcn(bdd(bdc(), Module.bn<string>(2908425728u)), true);
                    beq(bdd(bdc(), Module.bp<string>(3255150182u)));
                }
                else
                {
                    // Stays false when there is no connection or the regex finds nothing, so being
                    // offline or getting an unexpected page both lead to reusing the local file.
                    bool updateNeeded = false;
                    if (this.HasInternetConnection())
                    {
                        // The field is assigned inside the using and nulled right after it, so it
                        // never points at a disposed client once the version check is done.
                        using (this.webClient = new WebClient())
                        {
                            string page = this.webClient.DownloadString(Module.bo<string>(1590077384u));
                            Match match = new Regex(Module.br<string>(1582149230u)).Match(page);
                            if (match.Success)
                            {
                                string version = bfr(match);
                                // IsDownloadNeeded gets the local file path and the scraped
                                // version and decides whether the local copy is out of date.
                                updateNeeded = this.IsDownloadNeeded(bfp(bdc(), Module.bp<string>(459311195u), this.fileName), version);
                            }
                        }
                        this.webClient = null;
                    }
                    if (!updateNeeded)
                    {
                        bdx(this.actionButton7, true);
                        // When no update is needed and isBusy is set, the flow goes to
                        // cancelButton3 instead of launching the installer.
                        if (this.isBusy)
                        {
                            bic(this.cancelButton3);
                            return;
                        }
                        this.RunInstaller(bdd(bdc(), Module.bn<string>(2908425728u)), this.fileName);
                        return;
                    }
                    // Busy or paused runs skip the prompt and go straight to the file work and the
                    // download.
                    if (this.isBusy || this.isPaused)
                    {
                        bcn(bdd(bdc(), Module.bo<string>(3163888681u)), true);
                        beq(bdd(bdc(), Module.bn<string>(2908425728u)));
                    }
                    else
                    {
                        DialogResult answer = MessageBox.Show(string.Format(Module.br<string>(1390282254u), bbu(), bbu(), Module.bp<string>(4196363995u)), Module.bo<string>(1085448774u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No keeps the existing copy and runs it; anything other than Yes or No
                        // (Cancel or closing the box) just restores the button; Yes falls through
                        // to the file work and the download.
                        if (answer == DialogResult.No)
                        {
                            bdx(this.actionButton7, true);
                            this.RunInstaller(bdd(bdc(), Module.br<string>(1382860740u)), this.fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            bdx(this.actionButton7, true);
                            return;
                        }
                        bcn(bdd(bdc(), Module.bo<string>(3163888681u)), true);
                        beq(bdd(bdc(), Module.bq<string>(1859443551u)));
                    }
                }
            }
            else
            {
                // Mirrors the branch above with a different LoadConfig key, version page and
                // paths; a change to one branch usually has to be made in the other as well.
                this.LoadConfig(Module.bq<string>(2601299282u));
                if (!bcm(bdd(bdc(), Module.bn<string>(2908425728u))))
                {
                    beq(bdd(bdc(), Module.bp<string>(3255150182u)));
                }
                else if (!bco(bfp(bdc(), Module.br<string>(1923683369u), this.fileName)))
                {
                    bcn(bdd(bdc(), Module.bn<string>(2908425728u)), true);
                    beq(bdd(bdc(), Module.bn<string>(2908425728u)));
                }
                else
                {
                    // Same fallback as above: without a connection or a regex match, the local
                    // copy is treated as current.
                    bool newerVersionAvailable = false;
                    if (this.HasInternetConnection())
                    {
                        using (this.webClient = new WebClient())
                        {
                            string page = this.webClient.DownloadString(Module.bp<string>(2666647653u));
                            Match match = new Regex(Module.br<string>(1582149230u)).Match(page);
                            if (match.Success)
                            {
                                string version = bfr(match);
                                newerVersionAvailable = this.IsDownloadNeeded(bfp(bdc(), Module.bq<string>(4171880832u), this.fileName), version);
                            }
                        }
                        this.webClient = null;
                    }
                    if (!newerVersionAvailable)
                    {
                        bdx(this.actionButton7, true);
                        if (this.isBusy)
                        {
                            bic(this.cancelButton3);
                            return;
                        }
                        this.RunInstaller(bdd(bdc(), Module.br<string>(1382860740u)), this.fileName);
                        return;
                    }
                    // Same rule as the first branch: no prompt while busy or paused.
                    if (this.isBusy || this.isPaused)
                    {
                        bcn(bdd(bdc(), Module.bp<string>(3255150182u)), true);
                        beq(bdd(bdc(), Module.br<string>(1382860740u)));
                    }
                    else
                    {
                        DialogResult answer = MessageBox.Show(string.Format(Module.bp<string>(3202514884u), bbu(), bbu(), Module.br<string>(1156601001u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            bdx(this.actionButton7, true);
                            this.RunInstaller(bdd(bdc(), Module.bq<string>(1859443551u)), this.fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            bdx(this.actionButton7, true);
                            return;
                        }
                        bcn(bdd(bdc(), Module.bn<string>(2908425728u)), true);
                        beq(bdd(bdc(), Module.bn<string>(2908425728u)));
                    }
                }
            }
            // Only reached by paths that did not return, meaning a fresh copy is wanted;
            // TryDownloadData decides whether downloadUrl2 is usable.
            if (this.TryDownloadData(this.downloadUrl2))
            {
                using (this.webClient = new WebClient())
                {
                    // Both handlers are attached before DownloadFileAsync starts, so no early
                    // progress or completion event can fire unhandled.
                    this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted17);
                    this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged13);
                    // OnDownloadProgressChanged13 divides by this stopwatch's elapsed time, so
                    // this call on it comes just before the transfer begins.
                    bdk(this.stopwatch);
                    this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), bdd(bdc(), Module.bn<string>(1905802058u)));
                }
                // The method returns right away; finishing the job is left to
                // OnDownloadCompleted17.
                return;
            }
            // On failure a busy run appends to logText and hands off to cancelButton3 instead of
            // showing a dialog; otherwise the dialog below is shown.
            if (this.isBusy)
            {
                bdx(this.actionButton7, true);
                this.logText = bfp(this.logText, Module.bp<string>(149626845u), bbu());
                bic(this.cancelButton3);
                return;
            }
            MessageBox.Show(string.Format(Module.bq<string>(266609316u), bbu(), bbu(), Module.bq<string>(838558079u)), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(1562979424u));
            bdx(this.actionButton7, true);
        }
        catch (Exception exception5)
        {
            // Cleared first so a failed client is not left in the field, whatever the busy state.
            this.webClient = null;
            // Follows the same split as the failure path above: a dialog when idle, a log entry
            // plus cancelButton3 when busy.
            if (!this.isBusy)
            {
                MessageBox.Show(bci(exception5), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                bdx(this.actionButton7, true);
            }
            else
            {
                bdx(this.actionButton7, true);
                this.logText = bfp(this.logText, Module.bp<string>(149626845u), bbu());
                bic(this.cancelButton3);
            }
        }
    }

    private void OnDownloadProgressChanged13(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed is total bytes over total elapsed time, not per-event: 2,097,152 bytes
        // after 4 seconds gives 2048 KB / 4 = 512 KB per second.
        this.speedLabel3.Text = string.Format(Module.bo<string>(315752676u), (e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.br<string>(1900631700u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Both counts go from bytes to megabytes by dividing twice by 1024, so 2,097,152 received
        // of 10,485,760 total shows as 2 and 10.
        this.bytesLabel.Text = string.Format(Module.bn<string>(3788945318u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)));
        // Overwritten on every progress event, so it always holds the total from the latest event.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
