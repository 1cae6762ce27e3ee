/*
 * Handles the end of a file download and the start of a new one for the download window, updating
 * progress labels while bytes arrive. The progress handler stores the expected total size in
 * totalBytes, and the completion handler compares the downloaded file's size with it. The
 * completion handler then chooses, through a state loop, whether to launch the file, delete it,
 * retry, or report an error, and always resets the UI on the way. The click handler refuses to
 * start while a client is active, and only creates a WebClient and starts DownloadFileAsyncToPath
 * when isBusy2 is set.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when an asynchronous download ends, whether it finished, failed or was cancelled; the
    /// outcome is read from e through IsAsyncCancelled and from the file on disk, not from the
    /// event's error.
    /// </summary>
    private void OnDownloadCompleted34(object sender, AsyncCompletedEventArgs e)
    {
        // state is shared by both loops below, each of which derives it from next and only ever
        // reads it.
        uint state;
        try
        {
            // The finished client is dropped first so the field no longer points at a completed
            // download, even if a later step throws.
            this.webClient = null;
            // Each case sets next; XORing it with the fixed key and taking the remainder picks the
            // following case, and a remainder with no case falls to default and ends the handler.
            int next = -1953551480;
            while (true)
            {
                state = (uint)(next ^ -1749674789);
                switch (state % 53u)
                {
                    // Landing here reloads the starting value, so the walk starts over from its
                    // entry step.
                    case 43u:
                        next = -1953551480;
                        continue;
                    case 15u:
                        SetControlEnabled(this.cancelButton5, true);
                        next = (int)state * 606614143 ^ -931740321;
                        continue;
                    case 28u:
                        // The path is startup folder plus a fixed segment plus fileName, the same
                        // layout used to save the download, so this removes the file just fetched.
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), this.fileName));
                        next = (int)state * 901472619 ^ 1135110744;
                        continue;
                    case 46u:
                        // Branches on isBusy2, which also gates whether the click handler starts a
                        // download at all.
                        next = (this.isBusy2 ? 2028421663 : 884199689) ^ (int)state * -1594360111;
                        continue;
                    case 11u:
                        ClickButton(this.cancelButton5);
                        next = (int)state * 742456066 ^ -354199672;
                        continue;
                    case 19u:
                        next = this.isBusy2 ? -208507469 : -1020781361;
                        // Limits retries: retryCount44 is raised in the step that checks for the
                        // partial file and cleared on success or error, so only counts 0 and 1
                        // take the retry branch.
                        continue;
                    case 18u:
                        SetControlText(this.percentLabel2, Module.bt<string>(1729317903u));
                        // The reachability check decides whether a failed transfer is treated as a
                        // network loss or as some other failure.
                        next = (int)state * -1016800768 ^ -1663352204;
                        continue;
                    case 41u:
                        next = (this.retryCount44 < 2) ? -493487455 : -579027866;
                        continue;
                    case 30u:
                        SetControlText(this.statusGroup, Module.bu<string>(1755750586u));
                        this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(3867242474u), GetNewLine());
                        next = (int)state * -1337009212 ^ -1998718582;
                        continue;
                    case 3u:
                        ShowMessage(Module.bu<string>(2398818567u), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        next = -1928037409;
                        continue;
                    case 38u:
                        SetControlText(this.statusGroup, Module.bt<string>(2655244739u));
                        next = -184309039;
                        continue;
                    case 42u:
                        SetControlText(this.statusGroup, Module.bs<string>(789280257u));
                        next = (int)state * -225009744 ^ -1956787005;
                        continue;
                    case 14u:
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964u), this.fileName));
                        next = (int)state * 566180160 ^ 1251966669;
                        continue;
                    case 26u:
                        SetControlEnabled(this.cancelButton5, true);
                        next = (int)state * -1481016992 ^ 717186594;
                        continue;
                    case 36u:
                        next = (int)state * -1706090151 ^ 568683058;
                        continue;
                    case 39u:
                        next = IsAsyncCancelled(e) ? -649093636 : -1020781361;
                        continue;
                    case 17u:
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), this.fileName));
                        next = (int)state * -1222990057 ^ 404140590;
                        continue;
                    case 49u:
                        SetControlText(this.percentLabel2, Module.bw<string>(251061805u));
                        next = (int)state * 1483715786 ^ 563191722;
                        continue;
                    case 24u:
                        ClickButton(this.ExportButton2);
                        next = (int)state * -310727455 ^ 444748482;
                        continue;
                    case 44u:
                        next = (CanReachInternet() ? 926110340 : 1189238802) ^ (int)state * -2135324340;
                        continue;
                    case 22u:
                        next = (int)state * -444574046 ^ 593335455;
                        continue;
                    case 20u:
                        SetControlText(this.sizeLabel, Module.bv<string>(1842166688u));
                        next = (int)state * -1012818408 ^ 157500816;
                        continue;
                    case 32u:
                        SetControlText(this.speedLabel2, Module.bw<string>(3638864962u));
                        next = (int)state * -480273044 ^ 1339538942;
                        continue;
                    case 12u:
                        // Starts a program found under the startup folder and passes the
                        // downloaded file name to it as its argument.
                        LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(3000835134u)), this.fileName);
                        next = (int)state * -1312157575 ^ 1036966545;
                        continue;
                    case 51u:
                        this.ResetInterface();
                        next = (int)state * -1459368905 ^ 1810164119;
                        continue;
                    case 21u:
                        this.ResetInterface();
                        next = (int)state * 424212662 ^ -1650497755;
                        continue;
                    case 27u:
                        next = (this.isBusy2 ? -914845490 : -1368167256) ^ (int)state * -1246774587;
                        continue;
                    case 34u:
                        next = this.isBusy2 ? -1230131847 : -1350217907;
                        continue;
                    case 0u:
                        SetControlEnabled(this.cancelButton5, true);
                        next = (int)state * 1789471823 ^ 385365340;
                        continue;
                    case 45u:
                        // The stopwatch is cleared so the next download's speed is measured from
                        // zero and not from this one's elapsed time.
                        ResetStopwatch(this.stopwatch);
                        next = (int)state * -924351569 ^ 1641410460;
                        continue;
                    case 47u:
                        SetControlEnabled(this.cancelButton5, true);
                        next = (IsAsyncCancelled(e) ? 419701277 : 132876706) ^ (int)state * -557475955;
                        continue;
                    case 9u:
                        next = (this.isBusy2 ? 206119050 : 586170635) ^ (int)state * 580857592;
                        continue;
                    case 40u:
                        next = IsAsyncCancelled(e) ? -184309039 : -233226339;
                        continue;
                    case 2u:
                        SetControlText(this.statusGroup, Module.bu<string>(200730357u));
                        next = -1795534219;
                        continue;
                    case 7u:
                        next = (int)state * -908445171 ^ -925324029;
                        continue;
                    case 35u:
                        SetControlText(this.statusGroup, Module.bt<string>(2123142972u));
                        next = (int)state * -1792201259 ^ -1815571715;
                        continue;
                    case 33u:
                        ShowMessage(Module.bv<string>(327371559u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        // After the error message, checks whether the partial file is still on
                        // disk, so a leftover file can be deleted before the UI is reset.
                        next = (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665u), this.fileName)) ? -1116059185 : -1094904335) ^ (int)state * -599304356;
                        continue;
                    case 1u:
                        SetControlText(this.speedLabel2, Module.bv<string>(2992627556u));
                        next = (int)state * -1102434739 ^ -859338116;
                        continue;
                    case 6u:
                        next = this.isBusy2 ? -1830687948 : -1020781361;
                        continue;
                    case 10u:
                        // Success path: clearing the retry count here means a later download gets
                        // its full set of retries.
                        this.retryCount44 = 0;
                        SetProgressBarValue(this.progressBar2, 0);
                        next = -901665394;
                        continue;
                    case 29u:
                        ShowMessage(Module.bt<string>(888336489u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        next = (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665u), this.fileName)) ? 1038757634 : 1447050889) ^ (int)state * -1544952531;
                        continue;
                    case 23u:
                        SetProgressBarValue(this.progressBar2, 0);
                        next = (int)state * -773812860 ^ 1398361997;
                        continue;
                    case 50u:
                        ClickButton(this.ExportButton2);
                        next = -849066578;
                        continue;
                    case 8u:
                        next = (CanReachInternet() ? 2091378354 : 779568444) ^ (int)state * 137801813;
                        continue;
                    case 13u:
                        // Compares the saved file's length with totalBytes from the last progress
                        // event; for example, 10,485,760 bytes on disk against 10,485,760 expected
                        // takes the matching branch, and any other length takes the other branch.
                        next = ((GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2722099339u), this.fileName))) == this.totalBytes) ? 256845583 : 322603800) ^ (int)state * -1043261105;
                        continue;
                    case 52u:
                        SetControlText(this.statusGroup, Module.bu<string>(1755750586u));
                        next = -2093296253;
                        continue;
                    case 48u:
                        next = FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), this.fileName)) ? -1505850025 : -668838948;
                        continue;
                    case 5u:
                        SetControlText(this.sizeLabel, Module.bv<string>(1842166688u));
                        next = -195917525;
                        continue;
                    case 37u:
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665u), this.fileName));
                        next = (int)state * -1078391955 ^ 1894795508;
                        continue;
                    case 16u:
                        SetControlEnabled(this.cancelButton5, false);
                        next = (int)state * 1750812139 ^ 719240021;
                        continue;
                    case 25u:
                        next = (int)state * -537301374 ^ 1452870075;
                        continue;
                    case 4u:
                        this.retryCount44++;
                        // Counts this attempt before checking for the partial file, so the limit
                        // check sees the new count.
                        next = (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2345107178u), this.fileName)) ? -739271068 : -43284329) ^ (int)state * -1582771866;
                        continue;
                    // Reached for any remainder without a case, which is the only way the loop
                    // stops.
                    default:
                        return;
                }
            }
        }
        catch (Exception ex)
        {
            // Same state mechanism with its own start value and modulus 11, used only to report
            // the error and restore the controls.
            int next = -663804902;
            while (true)
            {
                state = (uint)(next ^ -1749674789);
                switch (state % 11u)
                {
                    case 0u:
                        next = -663804902;
                        continue;
                    case 7u:
                        this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(3867242474u), GetNewLine());
                        ClickButton(this.ExportButton2);
                        next = (int)state * -1747702351 ^ -902731712;
                        continue;
                    case 3u:
                        SetControlEnabled(this.cancelButton5, true);
                        next = (int)state * 1158198767 ^ 1320339644;
                        continue;
                    case 8u:
                        next = (int)state * -936131464 ^ -953134252;
                        continue;
                    case 10u:
                        SetControlEnabled(this.cancelButton5, true);
                        SetControlText(this.sizeLabel, Module.bv<string>(1842166688u));
                        SetControlText(this.speedLabel2, Module.bw<string>(3638864962u));
                        next = (int)state * -230178547 ^ 381021573;
                        continue;
                    case 2u:
                        this.retryCount44 = 0;
                        SetProgressBarValue(this.progressBar2, 0);
                        next = (int)state * -873566678 ^ -884578271;
                        continue;
                    case 6u:
                        SetControlText(this.statusGroup, Module.bt<string>(2123142972u));
                        next = (int)state * 288624671 ^ -223338580;
                        continue;
                    case 4u:
                        // Shows the caught exception's message with an error icon and no caption.
                        ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        next = -1869577481;
                        continue;
                    case 9u:
                        SetControlText(this.percentLabel2, Module.bv<string>(3663837993u));
                        next = (int)state * -53909331 ^ -1180628841;
                        continue;
                    case 1u:
                        // Clears the client again, because the exception may have been thrown
                        // before the first step did so.
                        this.webClient = null;
                        next = (this.isBusy2 ? -1220497804 : -1506119004) ^ (int)state * -1154242803;
                        continue;
                    default:
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Starts a download of downloadUrl into the startup folder, or stops early in the cases below.
    /// </summary>
    private void OnUpdateButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Only one transfer at a time: if a client is already active, a warning is shown and
            // nothing else runs.
            if (IsClientActive())
            {
                ShowMessage(Module.bu<string>(2672088843u), Module.bs<string>(2987977595u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Runs before the flags are read, so isBusy2 and isInstallPending below reflect the
            // prepared state.
            PrepareDownload();
            // A pending install is consumed here: the UI is reset and the flag cleared, so the
            // next click goes on to the download path.
            if (this.isBusy2 && this.isInstallPending)
            {
                // A failure while resetting is shown to the user and execution falls through to
                // the normal path instead of returning.
                try
                {
                    this.ResetInterface();
                    this.isInstallPending = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            // Loads a global setting before installPath is compared below.
            LoadGlobalSetting(Module.bv<string>(1963578698u));
            // When installPath equals the fixed value, no download starts and the cancel button is
            // clicked instead.
            if (this.isBusy2 && StringsEqual(installPath, Module.bs<string>(1925508358u)))
            {
                ClickButton(this.cancelButton10);
                return;
            }
            // Without isBusy2 nothing is downloaded; the export button is re-enabled and the
            // cancel button clicked.
            if (!this.isBusy2)
            {
                SetControlEnabled(this.ExportButton2, true);
                ClickButton(this.cancelButton10);
                return;
            }
            // The same instance is kept in the field so the completion and progress handlers, and
            // the catch block, can reach it.
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                // Completion goes to OnDownloadCompleted35 and progress to
                // OnDownloadProgressChanged39; the stopwatch starts just before the transfer so
                // the speed figures count from this moment.
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted35));
                AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged39));
                StartStopwatch(this.stopwatch);
                // Saves to startup folder plus a fixed segment plus fileName, the layout the
                // completion logic checks and deletes.
                DownloadFileAsyncToPath(this.webClient, CreateUri(this.downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662u), this.fileName));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure while setting up or starting clears the client, so IsClientActive does
            // not block the next click.
            this.webClient = null;
            if (this.isBusy2)
            {
                SetControlEnabled(this.ExportButton2, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bv<string>(3389735710u), GetNewLine());
                ClickButton(this.cancelButton10);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // Runs on both branches, so the export button always ends up enabled after a setup
            // error.
            SetControlEnabled(this.ExportButton2, true);
        }
    }

    /// <summary>
    /// Updates speed, percentage and size labels on each progress event and records the expected
    /// total for the completion check.
    /// </summary>
    private void OnDownloadProgressChanged39(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds; for example 2,048,000 bytes after 4 s
        // gives 500. At zero elapsed time the double division yields infinity rather than
        // throwing.
        speedLabel2.Text = string.Format(Module.bt<string>(1539050991u), (object)(GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bw<string>(592865034u)));
        // ProgressPercentage is 0 to 100 when the total is known, matching the bar's range if it
        // uses the default maximum.
        this.progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(2210687370u);
        // Both sizes are shown in megabytes, bytes / 1024 / 1024; for example 5,242,880 bytes
        // shows as 5 before formatting.
        this.sizeLabel.Text = string.Format(Module.bt<string>(838233146u), (object)((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)), (object)((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)));
        // Overwritten on every event, so the completion size check uses the last reported total;
        // WebClient reports -1 when the server sends no length, which can never equal a real file
        // size.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
