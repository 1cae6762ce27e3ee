/*
 * Checks for, prompts for and downloads a tool package into a folder under the application's
 * startup path, and shows the download's progress. StartUpdate runs on a click. It chooses a
 * configuration by OS bitness and compares the installed copy's version with one matched on the
 * page at downloadUrl2. Then it runs the existing installer, asks the user, or clears the folder
 * and starts an async WebClient download. When isBusy is set, most failures are appended to
 * logText and startButton2 is clicked instead of showing dialogs. OnDownloadProgressChanged26 then
 * updates the speed, percent and size labels from the shared stopwatch.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Event handler for the update action. Every outcome other than starting the download
    /// re-enables actionButton11 before it returns, including the outer catch. The path taken
    /// depends on isBusy, isPaused, resumePending and whether the tool file already exists.
    /// </summary>
    private void StartUpdate(object sender, EventArgs e)
    {
        try
        {
            // A download already in progress blocks a second one; the user gets a warning and
            // nothing else changes.
            if (IsDownloading())
            {
                MessageBox.Show(Module.bn<string>(2758516641), Module.bp<string>(1259839719), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // With a pending resume while busy, this click only resets state and clears the flag.
            // If ResetState throws, the error is shown, resumePending stays set, and the method
            // goes on into the normal update path below.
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
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo(Module.bn<string>(2482803198));

            // Set when the installed copy still has to be version-checked by the shared block
            // after the bitness branches; the 32-bit branch does its own check and leaves it
            // false.
            bool checkInstalledTool = false;
            if (!isBusy)
            {
                // Disabled for the duration; if the download actually starts, it is left disabled
                // here.
                actionButton11.Enabled = false;
                // 32-bit systems load a different configuration and check the installed tool
                // inline rather than through checkInstalledTool.
                if (!Environment.Is64BitOperatingSystem)
                {
                    LoadConfig(Module.br<string>(102296473));
                    // Three cases: the folder is missing and gets created; the folder exists
                    // without the tool file and is wiped and recreated; or the file exists and its
                    // version is compared online.
                    if (!Directory.Exists(Application.StartupPath + Module.bo<string>(2280376838)))
                    {
                        Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1048141528));
                    }
                    else if (!File.Exists(Application.StartupPath + Module.bo<string>(971358512) + fileName))
                    {
                        Directory.Delete(Application.StartupPath + Module.bq<string>(1048141528), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(3319946243));
                    }
                    else
                    {
                        // Stays false when offline or when the page has no regex match, so the
                        // existing installer is run rather than replaced.
                        bool toolUpdateNeeded = false;
                        if (HasInternetConnection())
                        {
                            // The shared webClient field is the using variable and is nulled
                            // afterwards, so it holds a client only during the request.
                            using (webClient = new WebClient())
                            {
                                string toolPage = string.Empty;
                                toolPage = webClient.DownloadString(downloadUrl2);
                                Match toolMatch = new Regex(Module.bo<string>(379928274)).Match(toolPage);
                                if (toolMatch.Success)
                                {
                                    string toolVersion = toolMatch.Value;
                                    toolUpdateNeeded = IsDownloadNeeded(Application.StartupPath + Module.bn<string>(1726618441) + fileName, toolVersion);
                                }
                            }
                            webClient = null;
                        }

                        if (toolUpdateNeeded)
                        {
                            // While busy or paused, an outdated copy is replaced without asking:
                            // the folder is cleared and the method falls through to the download.
                            if (isBusy || isPaused)
                            {
                                Directory.Delete(Application.StartupPath + Module.bn<string>(1732168855), true);
                                Directory.CreateDirectory(Application.StartupPath + Module.br<string>(4042059265));
                            }
                            else
                            {
                                // Yes replaces the copy by downloading, No runs the installed copy
                                // as is, and Cancel or closing the dialog aborts.
                                DialogResult toolAnswer = MessageBox.Show(string.Concat(Module.br<string>(1390282254), Environment.NewLine, Environment.NewLine, Module.bq<string>(2438909440)), Module.br<string>(437581761), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                                if (toolAnswer == DialogResult.No)
                                {
                                    actionButton11.Enabled = true;
                                    RunInstaller(Application.StartupPath + Module.bq<string>(1313680283), fileName);
                                    return;
                                }
                                if (toolAnswer != DialogResult.Yes)
                                {
                                    actionButton11.Enabled = true;
                                    return;
                                }
                                // Clearing the folder here means the later download starts from an
                                // empty directory; control falls through because
                                // checkInstalledTool is still false.
                                Directory.Delete(Application.StartupPath + Module.br<string>(4042059265), true);
                                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(1732168855));
                            }
                        }
                        else
                        {
                            // No update needed: launch the existing installer, or when busy hand
                            // off by clicking startButton2.
                            actionButton11.Enabled = true;
                            if (!isBusy)
                            {
                                RunInstaller(Application.StartupPath + Module.br<string>(371928688), fileName);
                            }
                            else
                            {
                                startButton2.PerformClick();
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // 64-bit systems only ensure the folder exists; an existing folder is
                    // version-checked in the shared block below.
                    LoadConfig(Module.br<string>(1126898890));
                    if (!Directory.Exists(Application.StartupPath + Module.bq<string>(1048141528)))
                    {
                        Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1048141528));
                    }
                    else
                    {
                        checkInstalledTool = true;
                    }
                }
            }
            else
            {
                // When busy, CreateDirectory does nothing if the folder already exists, and the
                // installed copy is always checked.
                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1048141528));
                checkInstalledTool = true;
            }

            if (checkInstalledTool)
            {
                // A folder without the tool file is wiped and recreated so the download below
                // fills it.
                if (!File.Exists(Application.StartupPath + Module.bp<string>(3124629533) + fileName))
                {
                    Directory.Delete(Application.StartupPath + Module.br<string>(4042059265), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1048141528));
                }
                else
                {
                    bool updateNeeded = false;
                    // The same version comparison as the 32-bit branch, against a freshly fetched
                    // copy of the page.
                    if (HasInternetConnection())
                    {
                        using (webClient = new WebClient())
                        {
                            string sum_url = string.Empty;
                            sum_url = webClient.DownloadString(downloadUrl2);
                            Match match = new Regex(Module.bq<string>(2662033676)).Match(sum_url);
                            if (match.Success)
                            {
                                string upd_version = match.Value;
                                updateNeeded = IsDownloadNeeded(Application.StartupPath + Module.bo<string>(971358512) + fileName, upd_version);
                            }
                        }
                        webClient = null;
                    }

                    if (updateNeeded)
                    {
                        if (isBusy || isPaused)
                        {
                            Directory.Delete(Application.StartupPath + Module.bn<string>(1732168855), true);
                            Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(1048141528));
                        }
                        else
                        {
                            // Same three-way choice as the 32-bit prompt: Yes downloads, No runs
                            // the installed copy, and anything else aborts.
                            DialogResult answer = MessageBox.Show(string.Concat(Module.bq<string>(1441471425), Environment.NewLine, Environment.NewLine, Module.bn<string>(4227354975)), Module.bq<string>(1776456472), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                actionButton11.Enabled = true;
                                RunInstaller(Application.StartupPath + Module.br<string>(371928688), fileName);
                                return;
                            }
                            if (answer != DialogResult.Yes)
                            {
                                actionButton11.Enabled = true;
                                return;
                            }
                            Directory.Delete(Application.StartupPath + Module.bp<string>(3319946243), true);
                            Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(2280376838));
                        }
                    }
                    else
                    {
                        actionButton11.Enabled = true;
                        if (!isBusy)
                        {
                            RunInstaller(Application.StartupPath + Module.bo<string>(393503613), fileName);
                        }
                        else
                        {
                            startButton2.PerformClick();
                        }
                        return;
                    }
                }
            }

            // Reached only when a download is wanted; without a connection nothing is fetched.
            if (!HasInternetConnection())
            {
                // When busy, state is reset before the dialog so the batch does not wait on this
                // item.
                if (isBusy)
                {
                    ResetState();
                }
                // Answering Yes opens a file from the startup folder with Process.Start; any
                // exception is shown and the button re-enabled.
                if (MessageBox.Show(string.Concat(new string[] { Module.bq<string>(1373219905), Environment.NewLine, Environment.NewLine, Module.bn<string>(3110408392), Environment.NewLine, Environment.NewLine, Module.bn<string>(3966659412), Environment.NewLine, Module.bp<string>(2751216718), Environment.NewLine, Module.bo<string>(3149078713), Environment.NewLine, Module.bn<string>(2797258637), Environment.NewLine, Module.br<string>(3228857504), Environment.NewLine, Module.bq<string>(621457504), Environment.NewLine, Module.bo<string>(4128168358), Environment.NewLine, Module.bq<string>(822329055), Environment.NewLine, Environment.NewLine, Module.bn<string>(4017971759) }), Module.bn<string>(3221956098), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(Application.StartupPath + Module.br<string>(1736892581));
                        actionButton11.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        actionButton11.Enabled = true;
                    }
                    return;
                }
                actionButton11.Enabled = true;
                return;
            }

            // A failed check on downloadUrl2 is logged and skipped when busy; otherwise it
            // produces an error dialog followed by an offer to open a file.
            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    actionButton11.Enabled = true;
                    logText = logText + Module.bo<string>(1914657866) + Environment.NewLine;
                    startButton2.PerformClick();
                    return;
                }
                // This overload's last argument is the help file path for the dialog's Help
                // button.
                MessageBox.Show(string.Concat(Module.bp<string>(1162042295), Environment.NewLine, Environment.NewLine, Module.bo<string>(2511025225)), Module.br<string>(2268349961), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(249185520));
                actionButton11.Enabled = true;
                if (MessageBox.Show(string.Concat(new string[] { Module.bo<string>(19968579), Environment.NewLine, Environment.NewLine, Module.bp<string>(4009727122), Environment.NewLine, Module.bn<string>(896866744), Environment.NewLine, Module.bq<string>(1194601039), Environment.NewLine, Module.br<string>(2851372403), Environment.NewLine, Module.br<string>(3228857504), Environment.NewLine, Module.br<string>(2959225289), Environment.NewLine, Module.br<string>(2240206049), Environment.NewLine, Module.bq<string>(822329055), Environment.NewLine, Environment.NewLine, Module.bn<string>(4017971759) }), Module.bn<string>(3221956098), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(Application.StartupPath + Module.bp<string>(4074523183));
                        actionButton11.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                        actionButton11.Enabled = true;
                    }
                    return;
                }
                actionButton11.Enabled = true;
                return;
            }

            // The page is fetched again, and the regex match is used directly as the download
            // address.
            string downloadPage = string.Empty;
            using (webClient = new WebClient())
            {
                downloadPage = webClient.DownloadString(downloadUrl2);
                Match downloadMatch = new Regex(Module.bq<string>(2662033676)).Match(downloadPage);
                if (downloadMatch.Success)
                {
                    string downloadLink = downloadMatch.Value;
                    // Handlers are attached before DownloadFileAsync so that no early progress or
                    // completion event is missed.
                    webClient.DownloadFileCompleted += OnUpdateCompleted;
                    webClient.DownloadProgressChanged += OnDownloadProgressChanged26;
                    // Stopwatch.Start resumes without resetting, so any time already on the
                    // stopwatch counts toward the speed shown.
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadLink), Application.StartupPath + Module.bq<string>(2095212495));
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing the field means later code never sees a client left over from a failed
            // request.
            webClient = null;
            // When busy, the error is logged and the next step is triggered; when interactive,
            // only the exception message is shown.
            if (isBusy)
            {
                actionButton11.Enabled = true;
                logText = logText + Module.bp<string>(3235516247) + Environment.NewLine;
                startButton2.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
            actionButton11.Enabled = true;
        }
    }

    /// <summary>
    /// Called on each progress report from the WebClient started in StartUpdate.
    /// </summary>
    private void OnDownloadProgressChanged26(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed in KB per second since the stopwatch started: 2,048,000 bytes after 4 s
        // gives 2048000 / 1024 / 4 = 500. At zero elapsed time the double division yields infinity
        // rather than throwing.
        speedLabel3.Text = string.Format(Module.br<string>(42121179), ((double)e.BytesReceived / 1024 / stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557);
        // Sizes are shown in MB: 5,242,880 bytes gives 5242880 / 1024 / 1024 = 5.
        bytesLabel.Text = string.Format(Module.bo<string>(3353673095), ((double)e.BytesReceived / 1024 / 1024).ToString(Module.bp<string>(4106317881)), ((double)e.TotalBytesToReceive / 1024 / 1024).ToString(Module.bo<string>(3672494300)));
        // Overwritten on every report, so it holds the total from the most recent event.
        totalBytes = e.TotalBytesToReceive;
    }
}
