/*
 * Downloads a file chosen by a regex match against the text fetched from downloadUrl, reports
 * progress on the form's labels, and checks the finished file. StartDownload picks a target folder
 * if none is set, wires OnDownloadProgressChanged and OnDownloadCompleted to the client, and
 * starts the timer and transfer. The handlers share targetFolder, totalBytes, retryCount and
 * downloadClient with it. The completion handler compares the file length against the totalBytes
 * recorded by the progress handler, and retries on a mismatch.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    private void StartDownload()
    {
        System.Windows.Forms.DialogResult num;

        string text;

        System.Net.WebClient client;

        string text2;

        System.Text.RegularExpressions.Match match;

        try
        {
            // startButton gets false here and true on every exit that does not go on to a
            // download, so the button state follows whether a transfer is pending.
            bdx(startButton, false);
            // A folder is asked for only while targetFolder matches the empty string. Each failure
            // path below resets it to "", so the next attempt asks again.
            if (bes(targetFolder, ""))
            {
                num = bbl(folderDialog);
                if (num == DialogResult.OK)
                {
                    targetFolder = bis(folderDialog);
                }
                else if (num == DialogResult.Cancel)
                {
                    bdx(startButton, true);
                    // On Cancel, the labels are reset and nothing is downloaded.
                    bbt(bytesLabel, Module.bp<string>(356957266u));
                    bbt(speedLabel, Module.bp<string>(3926238014u));
                    bbt(percentLabel, Module.bp<string>(3154865585u));
                    bbt(statusLabel, "");
                    return;
                }
            }

            agq(Module.bq<string>(3647013860u));
            // If agm rejects the URL, the user is told, and the folder is cleared before
            // returning.
            if (!agm(downloadUrl))
            {
                bid(bic(Module.bq<string>(3985913145u), bbr(), bbr(), Module.bo<string>(1232373503u)), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.br<string>(1107964918u));
                bdx(startButton, true);
                targetFolder = "";
                return;
            }

            text2 = "";
            client = downloadClient = bdi();
            try
            {
                // text2 holds what bii returns for the URL. The regex below is matched against it
                // to find the real download target.
                text2 = bii(downloadClient, downloadUrl);
                match = bik(bij(Module.bn<string>(3669816742u)), text2);
                // With no match, the button is re-enabled and no transfer or timer starts.
                if (bil(match))
                {
                    text = bfr(match);
                    // Both handlers and the timer are set up before bdn starts the transfer. The
                    // progress handler divides by the timer's elapsed seconds, and the completion
                    // handler stops it.
                    bdj(downloadClient, new AsyncCompletedEventHandler(OnDownloadCompleted));
                    bdk(downloadClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged));
                    bdl(downloadTimer);
                    bdn(downloadClient, bdm(text), bfp(targetFolder, Module.br<string>(702416935u), fileName));
                }
                else
                {
                    bdx(startButton, true);
                }
            }
            finally
            {
                if (client != null)
                {
                    bcg(client);
                }
            }
        }
        catch (Exception ex)
        {
            downloadClient = null;
            // Any exception clears downloadClient and the folder, so the form can be used to start
            // again.
            bci(bch(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            bdx(startButton, true);
            targetFolder = "";
        }
    }

    private void OnDownloadProgressChanged(object obj, DownloadProgressChangedEventArgs dpceagrs)
    {
        // Speed is bie's value over 1024, divided by the timer's elapsed seconds. For example,
        // 2,097,152 over 4 seconds gives 2048 / 4 = 512.
        speedLabel.Text = string.Format(Module.bo<string>(3516039784u), (bie(dpceagrs) / 1024.0 / bif(downloadTimer).TotalSeconds).ToString(Module.bn<string>(899768254u)));
        downloadProgress.Value = dpceagrs.ProgressPercentage;
        percentLabel.Text = dpceagrs.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        bytesLabel.Text = string.Format(Module.bq<string>(1410975419u), (dpceagrs.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), (dpceagrs.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)));
        // Stored for OnDownloadCompleted, which compares the file's length to the last total seen
        // here.
        totalBytes = dpceagrs.TotalBytesToReceive;
    }

    private void OnDownloadCompleted(object obj, AsyncCompletedEventArgs dpceagrs)
    {
        try
        {
            // These resets run first on every completion, so later early returns still leave the
            // form ready.
            downloadClient = null;
            bdp(downloadTimer);
            bih(downloadProgress, 0);
            bdx(startButton, true);

            // When big is true, agj picks which message is shown. In both cases the file may be
            // removed and the folder cleared.
            if (big(dpceagrs) && !agj())
            {
                bci(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (bcn(bfp(targetFolder, Module.bo<string>(2485048513u), fileName)))
                {
                    bco(bfp(targetFolder, Module.br<string>(702416935u), fileName));
                }

                targetFolder = "";
            }
            else if (big(dpceagrs) && agj())
            {
                bci(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (bcn(bfp(targetFolder, Module.bp<string>(3566532996u), fileName)))
                {
                    bco(bfp(targetFolder, Module.bn<string>(2082837843u), fileName));
                }

                targetFolder = "";
            }

            bbt(bytesLabel, Module.bn<string>(3327349861u));
            bbt(speedLabel, Module.bn<string>(992591537u));
            bbt(percentLabel, Module.bo<string>(714427400u));
            bbt(statusLabel, "");
            // Only completions where big is false go on to the length check below.
            if (big(dpceagrs))
            {
                return;
            }

            if (bdr(bdq(bfp(targetFolder, Module.bp<string>(3566532996u), fileName))) != totalBytes)
            {
                // retryCount values 0 and 1 take the retry path. A first mismatch moves 0 to 1, a
                // second moves 1 to 2, and a third falls through to the failure message, which
                // sets retryCount back to 0.
                if (retryCount < 2)
                {
                    retryCount++;
                    if (bcn(bfp(targetFolder, Module.bn<string>(2082837843u), fileName)))
                    {
                        // bck(3000) runs before bco on the path.
                        bck(3000);
                        bco(bfp(targetFolder, Module.bn<string>(2082837843u), fileName));
                    }

                    bbt(statusLabel, Module.br<string>(448735553u));
                    bdx(startButton, true);
                    bib(startButton);
                    return;
                }

                if (bcn(bfp(targetFolder, Module.bp<string>(3566532996u), fileName)))
                {
                    bck(3000);
                    bco(bfp(targetFolder, Module.bn<string>(2082837843u), fileName));
                }

                bci(Module.br<string>(1916564329u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount = 0;
                bih(downloadProgress, 0);
                bdx(startButton, true);
                targetFolder = "";
                bbt(bytesLabel, Module.bq<string>(4008373805u));
                bbt(speedLabel, Module.br<string>(269765845u));
                bbt(percentLabel, Module.br<string>(4018017296u));
                bbt(statusLabel, "");
                return;
            }

            // The length matched totalBytes, so the download is marked finished and handed to agn
            // with the folder and file name.
            downloadFinished = true;
            bdx(startButton, true);
            agn(targetFolder, fileName);
            targetFolder = "";
        }
        catch (Exception ex)
        {
            // Failures inside the handler reset the retry count, progress and labels in the same
            // way as the final mismatch path.
            bci(bch(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryCount = 0;
            bih(downloadProgress, 0);
            bdx(startButton, true);
            targetFolder = "";
            bbt(bytesLabel, Module.br<string>(2422875169u));
            bbt(speedLabel, Module.bo<string>(2517493795u));
            bbt(percentLabel, Module.bq<string>(1855218488u));
            bbt(statusLabel, "");
        }
    }
}
