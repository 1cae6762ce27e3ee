/*
 * Runs the follow-up work after the unpack, verify and install background steps, and extracts a
 * zip archive on a worker thread. Each completed handler first checks whether bra(e) yields an
 * object, and then whether isBusy is set. When isBusy is set, the handler adds an entry to logText
 * and hands off to bic with the next button. Otherwise it reports to the user, or calls
 * RunInstaller. bdf() chooses between two sets of keys in several places. The state these methods
 * share is isBusy, logText, fileName and fileName2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completed handler for the unpack step. A non-null bra(e) takes the first branch. A null
    /// result runs the post-unpack steps inside a try block.
    /// </summary>
    private void OnUnpackCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (bra(e) != null)
        {
            // In busy mode the result goes into logText (bfp with a key and bbu()) and bic is
            // called with cancelButton5, so nothing is shown to the user. Outside busy mode, bje
            // receives bci of the result instead.
            if (isBusy)
            {
                bdx(cancelButton26, true);
                logText = bfp(logText, Module.bn<string>(2336430548u), bbu());
                bic(cancelButton5);
            }
            else
            {
                bje(bci(bra(e)));
            }

            // The status label is written only when not busy, so a busy run keeps whatever status
            // it already shows.
            if (!isBusy)
            {
                bbw(statusLabel2, Module.bq<string>(2207421800u));
            }

            // This branch ends by passing 0 for progressBar2 and new values to the bytes, speed
            // and percent labels. messageLabel gets the empty string.
            bii(progressBar2, 0);
            bbw(bytesLabel, Module.bp<string>(175944494u));
            bbw(speedLabel3, Module.bp<string>(4051408322u));
            bbw(percentLabel2, Module.bo<string>(1928096644u));
            bbw(messageLabel, "");
            bdx(cancelButton26, true);
        }
        else
        {
            // An exception from bcp, TouchFiles or RunInstaller is caught below instead of leaving
            // the completed event.
            try
            {
                bdx(cancelButton26, true);
                // bcp runs only when bco returns true for the path built from bdc() and the first
                // key. The path it receives is built from a separate key.
                if (bco(bdd(bdc(), Module.bq<string>(3099570250u))))
                {
                    bcp(bdd(bdc(), Module.bn<string>(2273800597u)));
                }

                TouchFiles(bdd(bdc(), Module.br<string>(807645348u)));
                // Busy mode moves on through bic. Otherwise RunInstaller is called with the path
                // and fileName.
                if (isBusy)
                {
                    bic(cancelButton5);
                }
                else
                {
                    RunInstaller(bdd(bdc(), Module.bp<string>(2316210630u)), fileName);
                }

                if (!isBusy)
                {
                    bbw(statusLabel2, Module.bp<string>(1243825779u));
                }

                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bp<string>(175944494u));
                bbw(speedLabel3, Module.bp<string>(4051408322u));
                bbw(percentLabel2, Module.br<string>(3761873083u));
                bbw(messageLabel, "");
            }
            catch (Exception ex)
            {
                // Outside busy mode, bcj gets bci(ex), an empty caption, an OK button, the Hand
                // icon and the first default button. In busy mode the failure is logged instead
                // and the run continues through bic.
                if (!isBusy)
                {
                    bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    bdx(cancelButton26, true);
                    logText = bfp(logText, Module.bn<string>(2336430548u), bbu());
                    bic(cancelButton5);
                }

                if (!isBusy)
                {
                    bbw(statusLabel2, Module.br<string>(1375069745u));
                }

                // The exception path resets the same progress bar and labels, but reads some of
                // the label values through different keys.
                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bo<string>(502520193u));
                bbw(speedLabel3, Module.bq<string>(1143773315u));
                bbw(percentLabel2, Module.bp<string>(1589297073u));
                bbw(messageLabel, "");
            }
        }
    }

    /// <summary>
    /// Completed handler for the verify step. It works like OnUnpackCompleted but uses
    /// cancelButton5 and cancelButton11, and bdf() selects between two sets of keys.
    /// </summary>
    private void OnVerifyCompleted4(object sender, RunWorkerCompletedEventArgs e)
    {
        if (bra(e) != null)
        {
            if (isBusy)
            {
                bdx(cancelButton5, true);
                logText = bfp(logText, Module.bo<string>(173962702u), bbu());
                bic(cancelButton11);
            }
            else
            {
                bje(bci(bra(e)));
            }

            if (!isBusy)
            {
                bbw(statusLabel2, Module.bq<string>(2207421800u));
            }

            bii(progressBar2, 0);
            bbw(bytesLabel, Module.bo<string>(502520193u));
            bbw(speedLabel3, Module.bn<string>(2438510788u));
            bbw(percentLabel2, Module.bo<string>(1928096644u));
            bbw(messageLabel, "");
            bdx(cancelButton5, true);
            // Returning here keeps the try block below from running after bra(e) has yielded an
            // object.
            return;
        }

        try
        {
            // Both bdf() branches run the same sequence: bdx, a conditional bcp, TouchFiles, then
            // bic or RunInstaller, followed by the label reset. Only the keys they read differ.
            if (bdf())
            {
                bdx(cancelButton5, true);
                if (bco(bdd(bdc(), Module.bo<string>(2255419506u))))
                {
                    bcp(bdd(bdc(), Module.br<string>(663054373u)));
                }

                TouchFiles(bdd(bdc(), Module.bn<string>(2964199581u)));
                if (isBusy)
                {
                    bic(cancelButton11);
                }
                else
                {
                    // In this branch the second argument to RunInstaller comes from a key, not
                    // from fileName.
                    RunInstaller(bdd(bdc(), Module.bn<string>(2964199581u)), Module.bp<string>(4165636893u));
                }

                if (!isBusy)
                {
                    bbw(statusLabel2, Module.br<string>(1375069745u));
                }

                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bq<string>(176105111u));
                bbw(speedLabel3, Module.bn<string>(2438510788u));
                bbw(percentLabel2, Module.bp<string>(1589297073u));
                bbw(messageLabel, "");
                // This return stops the second key set from running as well.
                return;
            }

            bdx(cancelButton5, true);
            if (bco(bdd(bdc(), Module.br<string>(663054373u))))
            {
                bcp(bdd(bdc(), Module.bn<string>(1160173675u)));
            }

            TouchFiles(bdd(bdc(), Module.bp<string>(3729563209u)));
            if (isBusy)
            {
                bic(cancelButton11);
            }
            else
            {
                // Like the branch above, this passes a key-based name rather than fileName.
                RunInstaller(bdd(bdc(), Module.bp<string>(3729563209u)), Module.bq<string>(3419819738u));
            }

            if (!isBusy)
            {
                bbw(statusLabel2, Module.bp<string>(1243825779u));
            }

            bii(progressBar2, 0);
            bbw(bytesLabel, Module.bo<string>(502520193u));
            bbw(speedLabel3, Module.bq<string>(1143773315u));
            bbw(percentLabel2, Module.bn<string>(3113728053u));
            bbw(messageLabel, "");
        }
        catch (Exception ex)
        {
            // Same reporting split as the unpack handler: a message box when not busy, a log entry
            // and bic(cancelButton11) when busy.
            if (!isBusy)
            {
                bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                bdx(cancelButton5, true);
                logText = bfp(logText, Module.br<string>(1310171689u), bbu());
                bic(cancelButton11);
            }

            if (!isBusy)
            {
                bbw(statusLabel2, Module.bq<string>(2207421800u));
            }

            bii(progressBar2, 0);
            bbw(bytesLabel, Module.bn<string>(106565336u));
            bbw(speedLabel3, Module.bo<string>(971633029u));
            bbw(percentLabel2, Module.br<string>(3761873083u));
            bbw(messageLabel, "");
        }
    }

    /// <summary>
    /// DoWork handler. It opens the archive through boh and passes every ZipEntry from boi to boj,
    /// together with a target folder under bdc().
    /// </summary>
    private void ExtractArchiveWork2(object sender, DoWorkEventArgs e)
    {
        // bdf() selects the LoadConfig key and the key for the archive path. The target folder key
        // is the same in both branches.
        if (bdf())
        {
            LoadConfig(Module.bn<string>(3673152882u));

            // The archive path is bfp of bdc(), a key and fileName2.
            string text = bfp(bdc(), Module.bo<string>(679551424u), fileName2);
            string text2 = bdd(bdc(), Module.bp<string>(2680804539u));
            ZipFile zipFile = boh(text);
            // The nested finally blocks pass the enumerator to bdn before the zip file, even if
            // boj throws. An exception still leaves DoWork, and BackgroundWorker reports it
            // through the completed event's Error.
            try
            {
                IEnumerator<ZipEntry> enumerator = boi(zipFile);
                try
                {
                    // bgq drives the loop, and each Current entry is handled before the next call.
                    while (bgq(enumerator))
                    {
                        boj(enumerator.Current, text2);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        bdn(enumerator);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    bdn(zipFile);
                }
            }

            // Returning here keeps the second branch from extracting the archive a second time.
            return;
        }

        LoadConfig(Module.bo<string>(697789367u));

        // Same as the branch above, apart from the LoadConfig key and the key used for the archive
        // path.
        string text3 = bfp(bdc(), Module.bp<string>(3026832109u), fileName2);
        string text4 = bdd(bdc(), Module.bp<string>(2680804539u));
        ZipFile zipFile2 = boh(text3);
        try
        {
            IEnumerator<ZipEntry> enumerator2 = boi(zipFile2);
            try
            {
                while (bgq(enumerator2))
                {
                    boj(enumerator2.Current, text4);
                }
            }
            finally
            {
                if (enumerator2 != null)
                {
                    bdn(enumerator2);
                }
            }
        }
        finally
        {
            if (zipFile2 != null)
            {
                bdn(zipFile2);
            }
        }
    }

    /// <summary>
    /// Completed handler for the install step. Unlike the other two, it writes statusLabel2 whether
    /// or not isBusy is set, and busy mode hands off to bic with startButton.
    /// </summary>
    private void OnInstallCompleted3(object sender, RunWorkerCompletedEventArgs e)
    {
        // Busy mode logs through bfp and bbu() and calls bic(startButton). Otherwise bje receives
        // bci of the result.
        if (bra(e) != null)
        {
            if (isBusy)
            {
                bdx(cancelButton11, true);
                logText = bfp(logText, Module.bn<string>(297066557u), bbu());
                bic(startButton);
            }
            else
            {
                bje(bci(bra(e)));
            }

            bbw(statusLabel2, Module.bo<string>(178487350u));
            bii(progressBar2, 0);
            bbw(bytesLabel, Module.bp<string>(175944494u));
            bbw(speedLabel3, Module.bo<string>(971633029u));
            bbw(percentLabel2, Module.bp<string>(1589297073u));
            bbw(messageLabel, "");
            bdx(cancelButton11, true);
        }
        else
        {
            try
            {
                // Here bdf() also chooses the key passed to LoadConfig, which is called before any
                // file work.
                if (bdf())
                {
                    LoadConfig(Module.bp<string>(984224328u));
                    bdx(cancelButton11, true);
                    // The checked path and the path given to bcp are both built by bfp with
                    // fileName2, rather than with bdd.
                    if (bco(bfp(bdc(), Module.bq<string>(4149329454u), fileName2)))
                    {
                        bcp(bfp(bdc(), Module.br<string>(4274953391u), fileName2));
                    }

                    TouchFiles(bdd(bdc(), Module.bq<string>(862005536u)));
                    // The test is written as !isBusy here, but the meaning is the same as in the
                    // other handlers: run the installer when not busy, otherwise call bic.
                    if (!isBusy)
                    {
                        RunInstaller(bdd(bdc(), Module.bn<string>(19666815u)), fileName);
                    }
                    else
                    {
                        bic(startButton);
                    }

                    bbw(statusLabel2, Module.bo<string>(178487350u));
                    bii(progressBar2, 0);
                    bbw(bytesLabel, Module.bp<string>(175944494u));
                    bbw(speedLabel3, Module.br<string>(3851750488u));
                    bbw(percentLabel2, Module.bn<string>(3113728053u));
                    bbw(messageLabel, "");
                    // This return keeps the non-bdf branch from also running.
                    return;
                }

                LoadConfig(Module.bq<string>(4179099265u));
                bdx(cancelButton11, true);
                if (bco(bfp(bdc(), Module.bo<string>(679551424u), fileName2)))
                {
                    bcp(bfp(bdc(), Module.bn<string>(3366859225u), fileName2));
                }

                TouchFiles(bdd(bdc(), Module.bo<string>(1606258542u)));
                if (!isBusy)
                {
                    RunInstaller(bdd(bdc(), Module.bp<string>(2680804539u)), fileName);
                }
                else
                {
                    bic(startButton);
                }

                bbw(statusLabel2, Module.bo<string>(178487350u));
                bii(progressBar2, 0);
                bbw(bytesLabel, Module.bo<string>(502520193u));
                bbw(speedLabel3, Module.bn<string>(2438510788u));
                bbw(percentLabel2, Module.br<string>(3761873083u));
                bbw(messageLabel, "");
            }
            catch (Exception ex)
            {
                // In busy mode the failure is logged and the run moves on to bic(startButton).
                // Otherwise bcj shows bci(ex) with the Hand icon. Both cases then reset the
                // progress bar and labels.
                if (isBusy)
                {
                    bdx(cancelButton11, true);
                    logText = bfp(logText, Module.bn<string>(297066557u), bbu());
                    bic(startButton);
                }
                else
                {
                    bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                bbw(statusLabel2, Module.bo<string>(178487350u));
                bii(progressBar2, 0);
                bbw(bytesLabel, Module.br<string>(3923652412u));
                bbw(speedLabel3, Module.bn<string>(2438510788u));
                bbw(percentLabel2, Module.bp<string>(1589297073u));
                bbw(messageLabel, "");
            }
        }
    }
}
