/*
 * Downloads a file with a WebClient and reacts to its progress and completion. OnDownloadClick2 is
 * the entry point: it runs a chain of checks (an active download, a pending resume, version and
 * config reads, an existing local copy, TryDownloadData), attaches OnDownloadProgress5 and
 * OnDownloadCompleted54 to a new client, then starts the transfer. The three methods share the
 * webClient, stopwatch, totalBytes, retryCount20, isBusy and logText fields. The progress handler
 * records totalBytes, which the completion handler then compares with the saved file's size to
 * choose between success, a retry and failure.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadClick2(object sender, EventArgs e)
    {
        // Stays at its default unless the three-way prompt about an existing file is shown further
        // down.
        DialogResult answer = default(DialogResult);
        System.Net.WebClient client = default(System.Net.WebClient);
        try
        {
            // Returns before any state is touched, so a second click cannot start a parallel
            // transfer.
            if (IsDownloading())
            {
                bcj(Module.bp<string>(3986612261u), Module.bp<string>(1259839719u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // Clears resumePending only when ResetState succeeds; if ResetState throws, the flag
            // stays set and execution falls through to a normal download attempt.
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception resetError)
                {
                    bcj(bci(resetError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo(Module.bo<string>(2589050679u));
            if (isBusy && bes(sourceUrl, Module.bn<string>(137145550u)))
            {
                bic(SaveButtonAeg);
                return;
            }
            bdx(ControlButtonSl, false);
            // Only when not busy: a Cancel answer restores ControlButtonSl, which was set false
            // just above, and stops here.
            if (!isBusy && bes(bin(loadLabel), Module.br<string>(3084668120u)))
            {
                if (bcj(bbv(new string[]{Module.br<string>(1169098703u), bbu(), bbu(), Module.bp<string>(1669595754u), bbu(), bbu(), Module.bq<string>(255806567u), bbu(), bbu(), Module.bq<string>(1483885944u)}), Module.bp<string>(3247677010u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
                {
                    bdx(ControlButtonSl, true);
                    return;
                }
            }
            LoadConfig(Module.bp<string>(156310559u));
            // An existing local copy is checked first; if IsDownloadNeeded says it is current, no
            // transfer happens at all.
            if (bco(bfp(bdc(), Module.bn<string>(2689411207u), fileName)))
            {
                if (!IsDownloadNeeded(bfp(bdc(), Module.bo<string>(514724342u), fileName), downloadUrl2))
                {
                    bdx(ControlButtonSl, true);
                    if (isBusy)
                    {
                        bic(SaveButtonAeg);
                    }
                    else
                    {
                        RunInstaller(bdd(bdc(), Module.bq<string>(504767804u)), fileName);
                    }
                    return;
                }
                // In busy or paused mode bcp is applied to the old file without asking; otherwise
                // the user chooses among three answers.
                if (isBusy || isPaused)
                {
                    bcp(bfp(bdc(), Module.br<string>(4061978481u), fileName));
                }
                else
                {
                    answer = bcj(bid(Module.bo<string>(3617780471u), bbu(), bbu(), Module.bp<string>(4196363995u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No keeps the existing file and goes straight to RunInstaller; any answer
                    // other than Yes (that is, Cancel) just stops; Yes falls through to bcp and a
                    // fresh download.
                    if (answer == DialogResult.No)
                    {
                        bdx(ControlButtonSl, true);
                        RunInstaller(bdd(bdc(), Module.bo<string>(3395908258u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        bdx(ControlButtonSl, true);
                        return;
                    }
                    bcp(bfp(bdc(), Module.bq<string>(1059591464u), fileName));
                }
            }
            // A failed TryDownloadData ends the click before a client is created; busy mode
            // appends to logText instead of using the interactive bie path.
            if (!TryDownloadData(downloadUrl2))
            {
                if (!isBusy)
                {
                    bie(bid(Module.bq<string>(266609316u), bbu(), bbu(), Module.bp<string>(2892830534u)), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.br<string>(3972101076u));
                    bdx(ControlButtonSl, true);
                }
                else
                {
                    bdx(ControlButtonSl, true);
                    logText = bfp(logText, Module.bp<string>(3822022653u), bbu());
                    bic(SaveButtonAeg);
                }
                return;
            }
            // The bdd path is checked with bcm, and beq runs on it when that check is false,
            // before the download target inside it is used.
            if (!bcm(bdd(bdc(), Module.bq<string>(504767804u))))
            {
                beq(bdd(bdc(), Module.bo<string>(3395908258u)));
            }
            // The client is kept in the webClient field, which both handlers and the catch block
            // reset to null when the transfer ends or fails.
            client = bdh();
            webClient = client;
            try
            {
                // Both handlers are attached before bdm starts the transfer, so no progress or
                // completion event can arrive unobserved.
                bdi(webClient, OnDownloadCompleted54);
                bdj(webClient, OnDownloadProgress5);
                // The progress handler computes speed from this same stopwatch through big.
                bdk(stopwatch);
                bdm(webClient, bdl(downloadUrl2), bfp(bdc(), Module.bo<string>(514724342u), fileName));
            }
            finally
            {
                if (client != null)
                {
                    bdn(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception from the checks above or from starting the transfer ends up here; busy
            // mode also logs it before the message is shown.
            webClient = null;
            if (isBusy)
            {
                bdx(ControlButtonSl, true);
                logText = bfp(logText, Module.bq<string>(1543425566u), bbu());
                bic(SaveButtonAeg);
            }
            bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            bdx(ControlButtonSl, true);
        }
    }

    private void OnDownloadProgress5(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed is bif(e) divided by 1024 and by elapsed seconds: 2,097,152 over 4 s gives 512.
        // With zero elapsed seconds the double division yields Infinity or NaN rather than
        // throwing.
        speedLabel.Text = string.Format(Module.bo<string>(315752676u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.br<string>(1900631700u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Both sizes are divided by 1024 twice: 5,242,880 received bytes shows as 5.
        sizeLabel.Text = string.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)));
        // Overwritten on every event, so the completion handler sees the last reported total.
        totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted54(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Cleared first, so the field is reset even if a later step throws (the catch clears
            // it too).
            webClient = null;
            bdp(stopwatch);
            bii(progressBar, 0);
            bdx(ControlButtonSl, true);
            // bih(e) is already true inside this block, so the else-if below depends only on
            // HasInternetConnection; the two branches differ just in the message shown.
            if (bih(e))
            {
                if (!HasInternetConnection())
                {
                    bcj(Module.bq<string>(146335300u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (bco(bfp(bdc(), Module.bp<string>(4031774387u), fileName)))
                    {
                        bcp(bfp(bdc(), Module.bn<string>(2689411207u), fileName));
                    }
                    if (isBusy)
                    {
                        ResetState();
                    }
                }
                else if (bih(e) && HasInternetConnection())
                {
                    bcj(Module.bq<string>(1553332236u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (bco(bfp(bdc(), Module.bp<string>(4031774387u), fileName)))
                    {
                        bcp(bfp(bdc(), Module.bn<string>(2689411207u), fileName));
                    }
                    if (isBusy)
                    {
                        ResetState();
                    }
                }
            }
            bbw(sizeLabel, Module.bq<string>(176105111u));
            bbw(speedLabel, Module.bo<string>(971633029u));
            bbw(percentLabel, Module.bq<string>(205874922u));
            if (isBusy)
            {
                bbw(statusGroup, Module.bn<string>(2367555216u));
            }
            else
            {
                bbw(statusGroup, Module.br<string>(2728676489u));
            }
            // Once the labels are reset, a bih(e) outcome stops here and never reaches the size
            // check or a retry.
            if (bih(e))
            {
                return;
            }
            // Success means the saved file's size equals totalBytes from the last progress event;
            // busy mode calls bic on SaveButtonAeg, otherwise RunInstaller runs.
            if (bdr(bdq(bfp(bdc(), Module.bo<string>(514724342u), fileName))) == totalBytes)
            {
                if (isBusy)
                {
                    bic(SaveButtonAeg);
                }
                else
                {
                    RunInstaller(bdd(bdc(), Module.bn<string>(2560995483u)), fileName);
                }
                return;
            }
            // The counter goes 0 to 1 to 2, so this branch runs at most twice; after that the
            // failure path below sets it back to 0.
            if (retryCount20 < 2)
            {
                retryCount20++;
                if (bco(bfp(bdc(), Module.br<string>(4061978481u), fileName)))
                {
                    bcp(bfp(bdc(), Module.bp<string>(4031774387u), fileName));
                }
                bbw(statusGroup, Module.bq<string>(1878410613u));
                bdx(ControlButtonSl, true);
                // ControlButtonSl is set true, passed to bic, then set false again; this is how
                // the retry is started.
                bic(ControlButtonSl);
                bdx(ControlButtonSl, false);
                return;
            }
            if (bco(bfp(bdc(), Module.bn<string>(2689411207u), fileName)))
            {
                bcp(bfp(bdc(), Module.bp<string>(4031774387u), fileName));
            }
            if (!isBusy)
            {
                bcj(Module.br<string>(3204633172u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                bdx(ControlButtonSl, true);
                bbw(statusGroup, Module.bo<string>(2969030585u));
                logText = bfp(logText, Module.br<string>(4026027519u), bbu());
                bic(SaveButtonAeg);
            }
            // Resetting the counter lets the next click get its two retries again.
            retryCount20 = 0;
            bii(progressBar, 0);
            bdx(ControlButtonSl, true);
            bbw(sizeLabel, Module.bn<string>(106565336u));
            bbw(speedLabel, Module.bp<string>(4051408322u));
            bbw(percentLabel, Module.br<string>(3761873083u));
            if (isBusy)
            {
                bbw(statusGroup, Module.bn<string>(2367555216u));
            }
            else
            {
                bbw(statusGroup, Module.bo<string>(3732967406u));
            }
        }
        catch (Exception ex)
        {
            // In busy mode the error is only logged to logText; otherwise it is shown and the
            // counter, progress bar and labels are reset as on failure.
            webClient = null;
            if (isBusy)
            {
                bdx(ControlButtonSl, true);
                logText = bfp(logText, Module.bq<string>(1543425566u), bbu());
                bic(SaveButtonAeg);
            }
            else
            {
                bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount20 = 0;
                bii(progressBar, 0);
                bdx(ControlButtonSl, true);
                bbw(sizeLabel, Module.bo<string>(502520193u));
                bbw(speedLabel, Module.bq<string>(1143773315u));
                bbw(percentLabel, Module.bq<string>(205874922u));
                bbw(statusGroup, Module.bo<string>(3732967406u));
            }
        }
    }
}
