/*
 * Runs a download workflow on the form. StartButtonClick looks at an existing web client, a loaded
 * setting, OS bitness, two Yes/No/Cancel prompts and files under the startup path. From these it
 * launches a program, clicks closeButton6, or prepares folders and starts an asynchronous
 * WebClient download. While that download runs, HandleProgressChanged updates the speed, byte and
 * percent labels and progressBar2, and stores the expected size in totalBytes.
 * OnCancelButton5DownloadCompleted checks cancellation, connectivity, a retry counter and the
 * saved file's length against totalBytes, then either resets the UI or starts a BackgroundWorker.
 * The methods share webClient, downloadStopwatch, logText, isBusy and cancelButton5Retries.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Reacts to the end of a download. The body is a loop over an int state. Each pass XORs state
    /// with a fixed key, casts the result to uint and takes it modulo 48 to pick a case. The case
    /// does its work and stores the next state: either a constant, or one of two constants picked
    /// by a condition and mixed with current. A residue with no case reaches default and returns,
    /// and that is how the handler ends.
    /// </summary>
    private void OnCancelButton5DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        // Any exception thrown by a step below is handled by the catch block, which runs its own
        // smaller loop of cleanup steps.
        try
        {
            // Resets downloadStopwatch before any branch runs, so the next transfer's speed
            // reading in HandleProgressChanged does not include this one's elapsed time.
            ResetStopwatch(downloadStopwatch);
            // Seed value; XORed with the key it selects the first case.
            int state = -1918470599;
            while (true)
            {
                // The cast to uint keeps the remainder below in 0 to 47; a negative int would give
                // a negative remainder that matches no case.
                uint current = (uint)(state ^ -1311871224);
                switch (current % 48u)
                {
                    // Puts the seed back, which restarts the sequence from the first case.
                    case 16:
                        state = -1918470599;
                        continue;
                    case 42:
                        // Counts one more pass for the cancelButton5 download; case 27 compares
                        // this count with 2.
                        cancelButton5Retries++;
                        // Branches on whether a directory under the startup path exists; the
                        // chosen constant is mixed with current, so the next case depends on both
                        // the test and the case that ran it.
                        state = (DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(2491935106u))) ? 699849540 : 914034706) ^ (int)current * 1431143871;
                        continue;
                    case 36:
                        // Removes a directory under the startup path, with true passed as the
                        // second argument.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(728358306u)), true);
                        state = (int)current * 921164298 ^ -1320838872;
                        continue;
                    case 25:
                        // Same existence test as case 42, but here the next state is a plain
                        // constant with no mixing.
                        state = DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(528988194u))) ? -59066564 : -1453513952;
                        continue;
                    case 1:
                        // Drops the form's reference to the client so this finished transfer is no
                        // longer held in webClient.
                        webClient = null;
                        state = (int)current * -1040378052 ^ -931263466;
                        continue;
                    case 47:
                        // Resets the percent label and clears the message label.
                        SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                        SetControlText(messageLabel, "");
                        state = (int)current * -1238253855 ^ 1182999089;
                        continue;
                    case 43:
                        // Deletes a file under the startup path; case 37 deletes the same file
                        // from another branch.
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(1245938188u)));
                        state = (int)current * -505272241 ^ 765327667;
                        continue;
                    case 30:
                        // Resets the retry counter, so the limit in case 27 starts counting again
                        // from zero.
                        cancelButton5Retries = 0;
                        state = -1239679567;
                        continue;
                    case 10:
                        // Same directory removal as case 36, reached from another branch.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(728358306u)), true);
                        state = (int)current * -1851432243 ^ 16166038;
                        continue;
                    case 34:
                        // Re-enables cancelButton5 and appends a line to logText; each append adds
                        // the text plus one newline, so the log grows by one line per visit.
                        SetEnabled(cancelButton5, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bn<string>(4174779719u), GetNewLine());
                        state = (int)current * -2079520078 ^ 2126712326;
                        continue;
                    case 13:
                        // Shows an information message with an empty title and an OK button.
                        ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        state = (int)current * 1652143608 ^ -1488664039;
                        continue;
                    case 37:
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(1245938188u)));
                        state = (int)current * -555617255 ^ 1836308560;
                        continue;
                    case 0:
                        // Re-enables cancelButton5 on this branch.
                        SetEnabled(cancelButton5, true);
                        state = (int)current * 630722663 ^ -1704804193;
                        continue;
                    case 28:
                        // Compares the length of the saved file with totalBytes, which
                        // HandleProgressChanged last set. For example, a file of 1,048,000 bytes
                        // against a reported total of 1,048,576 differs and takes the first
                        // constant, while equal sizes take the second.
                        state = (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bn<string>(2754486093u)))) != totalBytes ? 1557647023 : 1652986754) ^ (int)current * -573024039;
                        continue;
                    case 38:
                        // Resets the byte label text.
                        SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
                        state = (int)current * 1511733554 ^ -1520940999;
                        continue;
                    case 15:
                        // Branches on whether the async operation reports cancellation; the
                        // cancelled branch uses the same constant that case 40 stores after it
                        // starts the worker.
                        state = IsCancelled(e) ? -2141209020 : -1658869404;
                        continue;
                    case 32:
                        // Returns the form's controls to their idle state through ResetInterface.
                        ResetInterface();
                        state = (int)current * 10732508 ^ -1541309621;
                        continue;
                    case 22:
                        // Clears the retry counter, then branches on isBusy.
                        cancelButton5Retries = 0;
                        state = (!isBusy ? -236220925 : -1471320534) ^ (int)current * 740854991;
                        continue;
                    case 35:
                        // Re-enables cancelButton5, then moves to the state that case 19 also
                        // picks when the download was not cancelled.
                        SetEnabled(cancelButton5, true);
                        state = -2049368585;
                        continue;
                    case 6:
                        // Branches on isBusy, with the constant mixed with current.
                        state = (isBusy ? -89046673 : -894657727) ^ (int)current * 1397088147;
                        continue;
                    case 11:
                        SetEnabled(cancelButton5, true);
                        state = -701512560;
                        continue;
                    case 40:
                        // Starts a background step. The DoWork handler is stored in HandlerCache
                        // the first time through the ?? assignment, so later visits reuse the same
                        // delegate instead of creating a new one. OnInstallCompleted runs when the
                        // worker finishes.
                        BackgroundWorker worker = CreateBackgroundWorker();
                        AddDoWorkHandler(worker, HandlerCache.CachedUnzipCancelButton5Archive ?? (HandlerCache.CachedUnzipCancelButton5Archive = new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesSilently)));
                        AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnInstallCompleted));
                        StartWorkerAsync(worker);
                        state = -2141209020;
                        continue;
                    case 27:
                        // Retry gate: counts of 0 and 1 take the first constant; 2 or more take
                        // the second.
                        state = cancelButton5Retries < 2 ? -624718654 : -539677951;
                        continue;
                    case 4:
                        // Shows an error message that has both a text and a title, using the Hand
                        // icon.
                        ShowMessageBoxWithDefault(Module.bq<string>(3172297852u), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        state = -418765210;
                        continue;
                    case 46:
                        // Zeroes progressBar2 before the labels are reset in later cases.
                        SetProgressValue(progressBar2, 0);
                        state = -694355531;
                        continue;
                    case 12:
                        // Sets a message label text and moves to a fixed state.
                        SetControlText(messageLabel, Module.bn<string>(2044339280u));
                        state = -848001432;
                        continue;
                    case 29:
                        // Resets the byte, speed and percent labels together; the percent text is
                        // the same one cases 20 and 9 of the catch block use.
                        SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
                        SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                        SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                        state = (int)current * -1419951290 ^ 2018663561;
                        continue;
                    case 45:
                        // Resets the speed label text.
                        SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                        state = (int)current * -29337070 ^ -865742451;
                        continue;
                    case 41:
                        // Zeroes the progress bar and resets the byte label in one step.
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                        state = (int)current * 1127147464 ^ 1739784644;
                        continue;
                    case 26:
                        // Simulates a click on cancelButton12 through PerformButtonClick.
                        PerformButtonClick(cancelButton12);
                        state = (int)current * -87135271 ^ -1264606084;
                        continue;
                    case 9:
                        // Branches on whether a file under the startup path exists.
                        state = (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(453704235u))) ? 592321825 : 478231924) ^ (int)current * 1850084434;
                        continue;
                    case 19:
                        // A second cancellation test; when the download was not cancelled, it
                        // leads to the same state that case 35 moves to.
                        state = IsCancelled(e) ? -542281777 : -2049368585;
                        continue;
                    case 24:
                        // Only moves to the next state; no work is done here.
                        state = (int)current * -385409183 ^ 1017672047;
                        continue;
                    case 3:
                        // Shows an error message with an empty title.
                        ShowMessageBoxWithDefault(Module.bq<string>(454543467u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        state = (int)current * 621456005 ^ 2082903670;
                        continue;
                    case 2:
                        // Another cancellation test, this one mixed with current.
                        state = (IsCancelled(e) ? 684833796 : 497009925) ^ (int)current * 1510460791;
                        continue;
                    case 23:
                        // Clears the message label and re-enables cancelButton5.
                        SetControlText(messageLabel, "");
                        SetEnabled(cancelButton5, true);
                        state = (int)current * 1372820475 ^ -1633790695;
                        continue;
                    case 14:
                        // Branches on isBusy with its own pair of constants.
                        state = (isBusy ? -792315814 : -1481633751) ^ (int)current * 459749599;
                        continue;
                    case 5:
                        // Second place that calls ResetInterface, reached from a different state
                        // than case 32.
                        ResetInterface();
                        state = (int)current * -1811984549 ^ 1263607524;
                        continue;
                    case 8:
                        // Branches on isBusy with unmixed constants.
                        state = isBusy ? -1501566422 : -1744988148;
                        continue;
                    case 17:
                        // Sets the text of statusLabel5.
                        SetControlText(statusLabel5, Module.bm<string>(2621869730u));
                        state = (int)current * 435534467 ^ -1737822461;
                        continue;
                    case 39:
                        // Branches on the connectivity check; the unavailable case takes the first
                        // constant.
                        state = (!IsInternetAvailable() ? 1327247 : 816106989) ^ (int)current * -1608044856;
                        continue;
                    case 7:
                        // Simulates a click on cancelButton5. If a client is still held after that
                        // click, the button is disabled.
                        PerformButtonClick(cancelButton5);
                        if (HasWebClient())
                        {
                            SetEnabled(cancelButton5, false);
                        }
                        state = (int)current * 966617439 ^ 1855825709;
                        continue;
                    case 33:
                        // Branches on whether another file under the startup path exists.
                        state = (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(3036926932u))) ? -532321318 : -959648870) ^ (int)current * -1175576937;
                        continue;
                    case 21:
                        // Zeroes the progress bar on a third branch.
                        SetProgressValue(progressBar2, 0);
                        state = -1259381874;
                        continue;
                    case 18:
                        // Connectivity check with the branches the other way round from case 39:
                        // the available case takes the first constant.
                        state = (IsInternetAvailable() ? -1902525873 : -214675185) ^ (int)current * 1934164322;
                        continue;
                    case 20:
                        // Resets the speed and percent labels.
                        SetControlText(speedLabel2, Module.bn<string>(3275398497u));
                        SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                        state = (int)current * -398878866 ^ -539455817;
                        continue;
                    case 31:
                        // Clears the message label.
                        SetControlText(messageLabel, "");
                        state = (int)current * 435322775 ^ 1745156015;
                        continue;
                    default:
                        // Any residue without a case ends the handler here.
                        return;
                }
            }
        }
        catch (Exception ex)
        {
            // Seed for the recovery loop. It uses the same XOR key as the main loop, but the
            // remainder is taken modulo 10.
            int state = -1165803504;
            while (true)
            {
                uint current = (uint)(state ^ -1311871224);
                switch (current % 10u)
                {
                    // Puts the recovery seed back, restarting this loop.
                    case 7:
                        state = -1165803504;
                        continue;
                    case 6:
                        // Only moves to the next state.
                        state = (int)current * 342433469 ^ 209386851;
                        continue;
                    case 1:
                        // Re-enables cancelButton5 on one recovery branch.
                        SetEnabled(cancelButton5, true);
                        state = (int)current * -1828368965 ^ 966231386;
                        continue;
                    case 0:
                        // Shows the exception's message, clears the retry counter, zeroes the bar
                        // and resets the byte label, so a failed pass leaves no partial progress
                        // on screen.
                        ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        cancelButton5Retries = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                        state = -1474321415;
                        continue;
                    case 9:
                        // Resets the speed, percent and message labels.
                        SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                        SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                        SetControlText(messageLabel, "");
                        state = (int)current * 251695016 ^ -1344983087;
                        continue;
                    case 3:
                        // Appends a recovery line to logText.
                        logText = JoinThreeStrings(logText, Module.bq<string>(4052373394u), GetNewLine());
                        state = (int)current * 1961843451 ^ -948880855;
                        continue;
                    case 4:
                        // Drops the client reference, then branches on isBusy.
                        webClient = null;
                        state = (isBusy ? 1445614928 : 35373806) ^ (int)current * 617833930;
                        continue;
                    case 2:
                        // Simulates a click on cancelButton12 from the recovery path.
                        PerformButtonClick(cancelButton12);
                        state = (int)current * -144488247 ^ -875667436;
                        continue;
                    case 8:
                        // Re-enables cancelButton5 on another recovery branch.
                        SetEnabled(cancelButton5, true);
                        state = (int)current * 1249335693 ^ -1362904139;
                        continue;
                    default:
                        // A residue with no case ends the recovery loop and the handler.
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Handles the start button with a loop of the same shape, modulo 74 and with a different key.
    /// firstAnswer, secondAnswer and createdClient are declared before try, so every pass and the
    /// finally blocks can see them. Several cases end the method by returning directly after
    /// launching a process or clicking closeButton6. When no case matches, default starts the
    /// download.
    /// </summary>
    private void StartButtonClick(object sender, EventArgs e)
    {
        // Both answers start as DialogResult.None (value 0), so the tests in cases 14, 50 and 55
        // see None until a prompt has been shown.
        DialogResult firstAnswer = default(DialogResult);
        DialogResult secondAnswer = default(DialogResult);
        // Set only when this method creates a client; if webClient already existed, it stays null
        // and the finally blocks dispose nothing.
        WebClient createdClient = null;
        try
        {
            int state;
            // With no client held, LoadSetting runs before the loop and the loop starts at one
            // seed; otherwise it starts at the other seed.
            if (!HasWebClient())
            {
                LoadSetting(Module.bm<string>(908688946u));
                state = 1242092509;
            }
            else
            {
                state = 1425408712;
            }
            while (true)
            {
                // The uint cast keeps the remainder in 0 to 73, so every value can reach either a
                // case or default.
                uint current = (uint)(state ^ 426342331);
                switch (current % 74u)
                {
                    case 23:
                        // Sets the seed used when a client already exists.
                        state = 1425408712;
                        continue;
                    case 51:
                        // Creates a directory under the startup path.
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2211583993u)));
                        state = (int)current * -313303007 ^ -2116094759;
                        continue;
                    case 14:
                        // Yes and Cancel both differ from No, so they share one branch here; case
                        // 55 later separates Yes.
                        state = (secondAnswer != DialogResult.No ? -1328382402 : -993784892) ^ (int)current * -467680576;
                        continue;
                    case 62:
                        // Stores the new client both in webClient and in createdClient, so default
                        // both uses it and disposes it.
                        webClient = createdClient = CreateWebClient();
                        state = (int)current * 27542282 ^ 1682886856;
                        continue;
                    case 53:
                        // Re-enables cancelButton12.
                        SetEnabled(cancelButton12, true);
                        state = (int)current * -2100904550 ^ -1917819426;
                        continue;
                    case 52:
                        // Ends the handler with no further work.
                        return;
                    case 6:
                        // Launches a program from the startup folder with an argument string, then
                        // ends the handler.
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1187837386u)), Module.bn<string>(2788572511u));
                        return;
                    case 40:
                        // Re-enables cancelButton12 and moves to a fixed state.
                        SetEnabled(cancelButton12, true);
                        state = 1496266637;
                        continue;
                    case 71:
                        SetEnabled(cancelButton12, true);
                        state = (int)current * -373986790 ^ 987103049;
                        continue;
                    case 72:
                        // Re-enables cancelButton12 and ends the handler.
                        SetEnabled(cancelButton12, true);
                        return;
                    case 2:
                        // Branches on isBusy, taking the first constant when not busy.
                        state = (!isBusy ? -1841628012 : -839045077) ^ (int)current * -1938253261;
                        continue;
                    case 28:
                        // First prompt: two message parts separated by two newlines, so a blank
                        // line appears between them, with Yes, No and Cancel buttons and Yes as
                        // the default. A No answer takes the second constant.
                        firstAnswer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(768585066u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        state = (firstAnswer != DialogResult.No ? -250554049 : -1277668969) ^ (int)current * 1323565415;
                        continue;
                    case 54:
                        // Branches on isBusy.
                        state = (isBusy ? -1448105508 : -185035427) ^ (int)current * -18912207;
                        continue;
                    case 37:
                        // Branches on OS bitness; a 32-bit system takes the first constant.
                        state = !Is64BitOperatingSystem() ? 692940052 : 114593385;
                        continue;
                    case 60:
                        // Removes the folder that cases 45, 35 and 31 create.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1187837386u)), true);
                        state = 440294988;
                        continue;
                    case 30:
                        // Removes a directory under the startup path; case 12 removes the same
                        // directory and then recreates it.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2211583993u)), true);
                        state = 1285390212;
                        continue;
                    case 5:
                        // Reads a configuration entry, then moves on.
                        ReadConfig(Module.bo<string>(685092182u));
                        state = (int)current * 1303985760 ^ -1102041520;
                        continue;
                    case 32:
                        // Clicks closeButton6 and ends the handler.
                        PerformButtonClick(closeButton6);
                        return;
                    case 59:
                        // Re-enables cancelButton12 and moves to a fixed state.
                        SetEnabled(cancelButton12, true);
                        state = 679521355;
                        continue;
                    case 27:
                        // Appends a line to logText.
                        logText = JoinThreeStrings(logText, Module.bo<string>(1920322130u), GetNewLine());
                        state = (int)current * -1725694240 ^ -1987507364;
                        continue;
                    case 19:
                        // Launches another program from the startup folder and ends the handler.
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3042674634u)), Module.bm<string>(3315170547u));
                        return;
                    case 55:
                        // Only an explicit Yes to the second prompt takes the first constant; No,
                        // Cancel and None all take the second.
                        state = secondAnswer == DialogResult.Yes ? 623586346 : 1152020264;
                        continue;
                    case 15:
                        // Removes the folder that case 58 creates.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1446067855u)), true);
                        state = 1489640043;
                        continue;
                    case 44:
                        // Only moves to the next state.
                        state = (int)current * 797273455 ^ 1746262928;
                        continue;
                    case 0:
                        // Creates the folder that case 21 later launches from.
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1082041882u)));
                        state = (int)current * 1527905033 ^ -786528106;
                        continue;
                    case 69:
                        // Another exit through closeButton6.
                        PerformButtonClick(closeButton6);
                        return;
                    case 47:
                        state = (int)current * -113559348 ^ -991911294;
                        continue;
                    case 67:
                        // Removes the same folder as case 60, from another branch.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1187837386u)), true);
                        state = (int)current * 1784892899 ^ -254669407;
                        continue;
                    case 68:
                        // Reads a configuration entry first; the result of DownloadFile on
                        // downloadUrl then picks the branch, and a false result takes the first
                        // constant.
                        ReadConfig(Module.bp<string>(831875413u));
                        state = (!DownloadFile(downloadUrl) ? 1137381995 : 1757095644) ^ (int)current * 1396545511;
                        continue;
                    case 45:
                        // Creates the folder that case 60 removes.
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1187837386u)));
                        state = (int)current * -1257164509 ^ 1799658967;
                        continue;
                    case 9:
                        // Re-enables cancelButton12.
                        SetEnabled(cancelButton12, true);
                        state = (int)current * -1499644154 ^ -2091099050;
                        continue;
                    case 70:
                        // Repeats the pre-loop setup for the no-client path, then jumps to its
                        // seed.
                        LoadSetting(Module.bm<string>(908688946u));
                        state = 1242092509;
                        continue;
                    case 3:
                        // Only moves to the next state.
                        state = (int)current * -1811179300 ^ -1208236030;
                        continue;
                    case 41:
                        // Shows a warning with the Exclamation icon and ends the handler.
                        ShowMessageBoxWithDefault(Module.bo<string>(4022260131u), Module.bn<string>(3270590430u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return;
                    case 43:
                        // Another exit through closeButton6.
                        PerformButtonClick(closeButton6);
                        return;
                    case 56:
                        // Only moves to the next state.
                        state = (int)current * 722864553 ^ 55816872;
                        continue;
                    case 20:
                        // Branches on isBusy, taking the first constant when not busy.
                        state = (!isBusy ? 1137142105 : 852255956) ^ (int)current * 1935427914;
                        continue;
                    case 24:
                        // Ends the handler.
                        return;
                    case 61:
                        return;
                    case 35:
                        // Creates the same folder as case 45, from another branch.
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1187837386u)));
                        state = (int)current * -1849224337 ^ 316120165;
                        continue;
                    case 18:
                        // Branches on isBusy, mixed with current.
                        state = (!isBusy ? 2011264160 : 1370477195) ^ (int)current * 562659276;
                        continue;
                    case 63:
                        // Branches on isBusy with unmixed constants.
                        state = isBusy ? 1701678869 : 765012718;
                        continue;
                    case 65:
                        // Bitness test mixed with current; a 32-bit system takes the first
                        // constant.
                        state = (!Is64BitOperatingSystem() ? 1602439073 : 609564124) ^ (int)current * -1204590818;
                        continue;
                    case 12:
                        // Deleting and then recreating the directory leaves it empty before the
                        // next step.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2211583993u)), true);
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2211583993u)));
                        state = 388449478;
                        continue;
                    case 21:
                        SetEnabled(cancelButton12, true);
                        // Re-enables cancelButton12 and launches a program from the folder that
                        // case 0 creates.
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(1082041882u)), Module.bq<string>(2597890023u));
                        state = (int)current * -1429731508 ^ -2024136773;
                        continue;
                    case 1:
                        // Disables cancelButton12 while the following steps run; most other paths
                        // enable it again before they return.
                        SetEnabled(cancelButton12, false);
                        state = 1009055760;
                        continue;
                    case 26:
                        // Shows an error dialog through ShowMessageBoxExtended. The text is built
                        // like the prompts, and an extra string is passed after the default
                        // MessageBoxOptions. cancelButton12 is re-enabled afterwards.
                        ShowMessageBoxExtended(JoinFourStrings(Module.bp<string>(1841845639u), GetNewLine(), GetNewLine(), Module.bm<string>(3166861556u)), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(2676697123u));
                        SetEnabled(cancelButton12, true);
                        state = 1318963921;
                        continue;
                    case 34:
                        // Reads a configuration entry, then branches on whether a folder under the
                        // startup path is missing.
                        ReadConfig(Module.bm<string>(2219439193u));
                        state = !DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(3042674634u))) ? 825663072 : 1869267889;
                        continue;
                    case 10:
                        // Re-enables cancelButton12.
                        SetEnabled(cancelButton12, true);
                        state = (int)current * 528735875 ^ -1408325025;
                        continue;
                    case 17:
                        // Branches on whether the folder removed in cases 15 and 8 exists.
                        state = (DirectoryExists(JoinStrings(GetStartupPath(), Module.bn<string>(1446067855u))) ? 873008307 : 1332496617) ^ (int)current * -1511817151;
                        continue;
                    case 64:
                        // Second error dialog shaped like case 26, with different texts.
                        ShowMessageBoxExtended(JoinFourStrings(Module.bo<string>(2991337456u), GetNewLine(), GetNewLine(), Module.bp<string>(2118014091u)), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(3058333942u));
                        state = 987076162;
                        continue;
                    case 50:
                        // Only an explicit Yes to the first prompt takes the first constant.
                        state = firstAnswer == DialogResult.Yes ? 1651492421 : 4259187;
                        continue;
                    case 25:
                        // Re-enables cancelButton12 and ends the handler.
                        SetEnabled(cancelButton12, true);
                        return;
                    case 66:
                        // Re-enables cancelButton12 and moves to a fixed state.
                        SetEnabled(cancelButton12, true);
                        state = 37565865;
                        continue;
                    case 11:
                        // Same configuration read as case 5, from another branch.
                        ReadConfig(Module.bo<string>(685092182u));
                        state = (int)current * 794129763 ^ 1791900106;
                        continue;
                    case 7:
                        // Re-enables cancelButton12 and launches a program from the folder created
                        // in case 58.
                        SetEnabled(cancelButton12, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(1446067855u)), Module.bq<string>(3396788170u));
                        state = (int)current * -339728272 ^ -484513126;
                        continue;
                    case 42:
                        // Ends the handler.
                        return;
                    case 38:
                        // Branches on isBusy with unmixed constants.
                        state = !isBusy ? 986788040 : 1838870989;
                        continue;
                    case 73:
                        // On a 32-bit system this case handles the download itself and returns, so
                        // default is never reached. Both handlers are attached before the transfer
                        // starts, so no progress or completion event fires before they are
                        // attached. The stopwatch is started just before the request, so elapsed
                        // time counts from this transfer. The finally block disposes the client
                        // the way a using block would.
                        if (!Is64BitOperatingSystem())
                        {
                            ReadConfig(Module.bm<string>(2219439193u));
                            webClient = createdClient = CreateWebClient();
                            WebClient client32 = createdClient;
                            try
                            {
                                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton12DownloadCompleted));
                                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleProgressChanged));
                                StartStopwatch(downloadStopwatch);
                                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bq<string>(2120051820u)));
                            }
                            finally
                            {
                                if (client32 != null)
                                {
                                    DisposeObject(client32);
                                }
                            }
                            return;
                        }
                        // On a 64-bit system the case only moves to the next state.
                        state = 1984931874;
                        continue;
                    case 16:
                        // Appends a line to logText, then exits through closeButton6.
                        logText = JoinThreeStrings(logText, Module.bq<string>(91931378u), GetNewLine());
                        PerformButtonClick(closeButton6);
                        return;
                    case 36:
                        // Branches on isBusy, mixed with current.
                        state = (isBusy ? -2062975788 : -1709773253) ^ (int)current * 331807500;
                        continue;
                    case 49:
                        // Creates the folder whose absence case 34 tests.
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3042674634u)));
                        state = (int)current * -1006347550 ^ 1524549131;
                        continue;
                    case 29:
                        // Branches on whether a file under the startup path is outdated compared
                        // with downloadUrl; a file that is not outdated takes the first constant.
                        state = (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bp<string>(1365888147u)), downloadUrl) ? 1614851291 : 2099417346) ^ (int)current * -479901975;
                        continue;
                    case 48:
                        // Branches on whether a file under the startup path is missing.
                        state = !FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(3133506605u))) ? 302976833 : 1042227755;
                        continue;
                    case 58:
                        // Creates the folder that case 7 launches from.
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1446067855u)));
                        state = (int)current * 1014765138 ^ -380661943;
                        continue;
                    case 22:
                        // Another exit through closeButton6.
                        PerformButtonClick(closeButton6);
                        return;
                    case 8:
                        // Removes the same folder as case 15, from another branch.
                        DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(1446067855u)), true);
                        state = (int)current * 690520380 ^ -1697439313;
                        continue;
                    case 46:
                        // Branches on whether a different file is outdated compared with
                        // downloadUrl; an outdated file takes the first constant.
                        state = (IsFileOutdated(JoinStrings(GetStartupPath(), Module.bq<string>(9983225u)), downloadUrl) ? -52342609 : -1225081977) ^ (int)current * 462156153;
                        continue;
                    case 4:
                        // Compares settingValue, which the earlier LoadSetting calls appear to
                        // fill, with a fixed string; a mismatch takes the first constant.
                        state = (!StringEquals(settingValue, Module.bn<string>(1471827986u)) ? -1453135632 : -1740465062) ^ (int)current * -1152104787;
                        continue;
                    case 13:
                        // Same shape as case 68, but with another configuration entry and unmixed
                        // constants.
                        ReadConfig(Module.bm<string>(2219439193u));
                        state = !DownloadFile(downloadUrl) ? 525152393 : 661286050;
                        continue;
                    case 39:
                        // Second Yes/No/Cancel prompt, built the same way as the first; cases 14
                        // and 55 test its answer.
                        secondAnswer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bp<string>(1382428953u), GetNewLine(), GetNewLine(), Module.bn<string>(2409673744u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        state = (int)current * 1690996801 ^ -149970928;
                        continue;
                    case 31:
                        // Creates the same folder as case 45, from another branch.
                        CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1187837386u)));
                        state = (int)current * 969781520 ^ -229214634;
                        continue;
                    case 33:
                        // Branches on whether a file under the startup path is missing.
                        state = !FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(255827684u))) ? 751683415 : 1784860104;
                        continue;
                    default:
                        // Any unmatched residue starts the download into a different target file
                        // than the 32-bit path. It uses webClient, which may be a client that
                        // existed before this call; only createdClient is disposed, so that
                        // earlier client is left as it is.
                        WebClient client = createdClient;
                        try
                        {
                            AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton12DownloadCompleted));
                            AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleProgressChanged));
                            StartStopwatch(downloadStopwatch);
                            StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bp<string>(1099935883u)));
                        }
                        finally
                        {
                            if (client != null)
                            {
                                DisposeObject(client);
                            }
                        }
                        return;
                }
            }
        }
        catch (Exception ex)
        {
            // The recovery loop ends with a running flag instead of return, so the line after the
            // loop runs once every case has finished.
            int state = 658240351;
            bool running = true;
            while (running)
            {
                uint current = (uint)(state ^ 426342331);
                switch (current % 7u)
                {
                    case 5:
                        state = 658240351;
                        break;
                    case 4:
                        // Shows the exception's message in an error box with an empty title.
                        ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        state = 1040267557;
                        break;
                    case 0:
                        // Appends a recovery line to logText.
                        logText = JoinThreeStrings(logText, Module.bn<string>(2564821735u), GetNewLine());
                        state = (int)current * 1517982133 ^ 1367222744;
                        break;
                    case 6:
                        // Clicks closeButton6 from the recovery path.
                        PerformButtonClick(closeButton6);
                        state = (int)current * -764067111 ^ 437944939;
                        break;
                    case 1:
                        // Re-enables cancelButton12 inside the loop.
                        SetEnabled(cancelButton12, true);
                        state = (int)current * 962005848 ^ -1587170118;
                        break;
                    case 2:
                        // Drops the client reference, then branches on isBusy.
                        webClient = null;
                        state = (isBusy ? -1997833248 : -1579339379) ^ (int)current * -1101095880;
                        break;
                    default:
                        // A residue with no case stops the loop.
                        running = false;
                        break;
                }
            }
            // Runs after every recovery pass, so cancelButton12 ends up enabled whichever cases
            // ran.
            SetEnabled(cancelButton12, true);
        }
    }

    /// <summary>
    /// Runs for each progress event of the download. It writes the speed, the byte counts and the
    /// percent to the form, and keeps the size the server reported for the length check in
    /// OnCancelButton5DownloadCompleted.
    /// </summary>
    private void HandleProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kilobytes received divided by the seconds since the stopwatch started. For
        // example, 3,145,728 bytes after 6 s is 3072 KB / 6 = 512. At zero elapsed time the double
        // division gives Infinity, or NaN if no bytes have arrived yet.
        speedLabel2.Text = string.Format(Module.bo<string>(2715426537u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
        // The event's percentage is assigned to the bar unchanged.
        progressBar2.Value = e.ProgressPercentage;
        // Both counts are converted to megabytes by dividing by 1024 twice. For example,
        // 10,485,760 bytes shows as 10 and 52,428,800 as 50, each formatted with its own format
        // string.
        bytesLabel2.Text = string.Format(Module.bq<string>(2134287914u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bm<string>(2349373817u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3720916945u)));
        // The percent label is the integer percentage followed by a fixed suffix.
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3286988182u);
        // Overwritten on every event, so the last reported total is the value the completion
        // handler compares with the file's length.
        totalBytes = e.TotalBytesToReceive;
    }
}
