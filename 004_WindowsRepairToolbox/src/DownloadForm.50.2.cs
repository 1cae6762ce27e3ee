/*
 * Lists the files found under a folder beside the program in a list box. Depending on the selected
 * entry's text, it either launches the matching local file or downloads a file and launches it
 * once the transfer finishes. RefreshList rebuilds the displayed names and the name-to-path map
 * that OpenSelectedEntry reads. The click, mouse and key handlers each choose between
 * OpenSelectedEntry and StartDownload8. The webClient field marks a running download:
 * StartDownload8 sets it, and OnDownloadCompleted49 or StartDownload8's error path clears it,
 * while UpdateProgress2 fills the progress labels as events arrive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Ionic.Zip;
public partial class DownloadForm : Form
{
    /// <summary>
    /// Set when a download starts and set back to null in OnDownloadCompleted49 and in
    /// StartDownload8's catch block.
    /// </summary>
    private WebClient webClient;
    /// <summary>
    /// The selected entry's text with a marker substring removed, passed to LoadConfig; it keeps
    /// its previous value when the selected entry lacks the marker.
    /// </summary>
    private string installPath2;
    private ProgressBar progressBar;
    private GroupBox statusGroup;
    private Label percentLabel;
    private Label bytesLabel;
    private Label speedLabel;
    private ListBox fileList;
    private Button ActionButton36;
    private LinkLabel linkPrimary;
    private LinkLabel linkSecondary;
    private Button ActionButton37;
    private LinkLabel linkTertiary;
    private TextBox searchBox;
    /// <summary>
    /// The list bound to fileList; it is rebound after each change so the list box shows the new
    /// contents.
    /// </summary>
    private List<string> entryNames;
    /// <summary>
    /// Measures time since the download started; UpdateProgress2 divides bytes by its elapsed
    /// seconds to get the speed.
    /// </summary>
    private Stopwatch stopwatch;
    private string downloadUrl;
    private string fileName;
    /// <summary>
    /// Maps each listed file name to its full path; keys are unique, so it also decides which file
    /// a name opens.
    /// </summary>
    private Dictionary<string, string> pathMap;

    private void RefreshList()
    {
        // Every action control stays disabled while the list is rebuilt, so no action runs against
        // a half-filled list; both the success path and the catch block enable them again.
        try
        {
            SetControlEnabled(linkSecondary, false);
            SetControlEnabled(linkPrimary, false);
            SetControlEnabled(linkTertiary, false);
            SetControlEnabled(ActionButton36, false);
            SetControlEnabled(ActionButton37, false);
            SetControlText(ActionButton37, Module.bq<string>(3907413843u));
            // The map and the list are cleared together so they stay in step; binding null first
            // makes the list box drop the old rows before the same List instance is bound again.
            pathMap.Clear();
            entryNames.Clear();
            SetDataSource(fileList, null);
            SetDataSource(fileList, entryNames);
            // Loads entries from one file when it exists; otherwise, when a second file exists,
            // copies it over (overwriting) and loads from the copy.
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(722938796u))))
            {
                LoadFileEntries();
            }
            else if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4249566870u))))
            {
                CopyFile(ConcatStrings(GetStartupPath(), Module.br<string>(1519111926u)), ConcatStrings(GetStartupPath(), Module.bn<string>(210091083u)), true);
                LoadFileEntries();
            }
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3665044693u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3665044693u)));
            }
            // Takes every file matching the pattern in all subfolders, except paths containing
            // either of two excluded substrings.
            IEnumerator<string> entries = System.Linq.Enumerable.Where(EnumerateFilePaths(ConcatStrings(GetStartupPath(), Module.bp<string>(2384482120u)), Module.bp<string>(2236430776u), SearchOption.AllDirectories), (string file) => !ContainsAny(file, Module.bn<string>(210091083u), Module.bq<string>(387499305u))).GetEnumerator();
            try
            {
                while (MoveNextItem(entries))
                {
                    string element = entries.Current;
                    // Only the first file found with a given name is kept. For example, if a\x.exe
                    // and then b\x.exe are enumerated, only a\x.exe is listed and opened.
                    if (!pathMap.ContainsKey(GetFileNameFromPath(element)))
                    {
                        // Rebinding after each file and then processing pending events lets the
                        // list grow visibly and keeps the window responsive during a long scan.
                        SetDataSource(fileList, null);
                        entryNames.Add(GetFileNameFromPath(element));
                        SetDataSource(fileList, entryNames);
                        ProcessPendingEvents();
                        pathMap.Add(GetFileNameFromPath(element), element);
                    }
                }
            }
            finally
            {
                // The finally block disposes the enumerator even when the loop throws.
                if (entries != null)
                {
                    DisposeObject(entries);
                }
            }
            SetControlEnabled(linkSecondary, true);
            SetControlEnabled(ActionButton37, true);
            SetControlEnabled(ActionButton36, true);
            SetControlEnabled(linkPrimary, true);
            SetControlEnabled(linkTertiary, true);
            SetControlText(ActionButton37, Module.bn<string>(116734093u));
        }
        catch (Exception ex)
        {
            // Re-enables the same controls as the success path before reporting the error text, so
            // a failed scan does not leave the form locked.
            SetControlEnabled(linkSecondary, true);
            SetControlEnabled(linkPrimary, true);
            SetControlEnabled(linkTertiary, true);
            SetControlEnabled(ActionButton36, true);
            SetControlEnabled(ActionButton37, true);
            SetControlText(ActionButton37, Module.bp<string>(4262966666u));
            ShowMessageBox(ConcatStrings(new string[] { Module.br<string>(3818488826u), GetNewLine(), GetNewLine(), Module.bn<string>(276192966u), GetExceptionMessage(ex) }), Module.br<string>(3840991530u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    /// <summary>
    /// A click downloads when the selected text contains the marker and otherwise opens the local
    /// file.
    /// </summary>
    private void HandleActionClick(object sender, EventArgs e) { if (!StringContains(GetItemText(fileList, GetSelectedItem(fileList)), Module.bn<string>(379120729u))) { OpenSelectedEntry(); return; } StartDownload8(); }
    private void HandleMouseActivate(object sender, MouseEventArgs e) { if (!StringContains(GetItemText(fileList, GetSelectedItem(fileList)), Module.bq<string>(387499305u))) { OpenSelectedEntry(); return; } StartDownload8(); }
    private void HandleKeyDown(object sender, KeyEventArgs e)
    {
        // Enter acts like a mouse activation, and Escape moves focus back to the search box.
        if (GetKeyCode(e) == Keys.Return)
        {
            if (StringContains(GetItemText(fileList, GetSelectedItem(fileList)), Module.br<string>(3148008109u)))
            {
                StartDownload8();
            }
            else
            {
                OpenSelectedEntry();
            }
        }
        if (GetKeyCode(e) == Keys.Escape)
        {
            FocusControl(searchBox);
        }
    }
    private void StartDownload8()
    {
        try
        {
            // Proceeds only when a required file exists; otherwise, when a fallback file exists,
            // copies it into place and rebuilds the list.
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1130516681u))))
            {
                // Refuses to start while another download is running, because one WebClient field
                // tracks one transfer.
                if (HasWebClient())
                {
                    ShowMessageBox(Module.bn<string>(2725134902u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
                // The button stays disabled until the download completes, the user declines, or an
                // error occurs; each early return re-enables it.
                SetControlEnabled(ActionButton36, false);
                if (StringContains(GetItemText(fileList, GetSelectedItem(fileList)), Module.bq<string>(387499305u)))
                {
                    installPath2 = ReplaceString(GetItemText(fileList, GetSelectedItem(fileList)), Module.bn<string>(379120729u), "");
                }
                // downloadUrl and fileName are read after this call, so it must run first.
                LoadConfig(installPath2);
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(709967167u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(887038970u)));
                }
                // For an existing download, Yes deletes it and downloads again, No launches the
                // existing file, and Cancel or closing the dialog only re-enables the button.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1903163498u), fileName)))
                {
                    var answer = ShowMessageBox(Module.br<string>(3852242882u), Module.bn<string>(2997626018u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(ActionButton36, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(709967167u)), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2913503981u), fileName));
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(ActionButton36, true);
                        return;
                    }
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1903163498u), fileName));
                }
                // When this check fails, an error is shown and no client is created.
                if (!DownloadFile(downloadUrl))
                {
                    ShowMessageBox(Module.bo<string>(2366209132u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    SetControlEnabled(ActionButton36, true);
                    return;
                }
                // Assigning the field marks the download as running; both handlers are attached
                // before the asynchronous start so no progress or completion event is missed.
                WebClient client = webClient = CreateWebClient();
                try
                {
                    AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted49);
                    AddDownloadProgressHandler(webClient, UpdateProgress2);
                    StartStopwatch(stopwatch);
                    StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.br<string>(1141166361u), fileName));
                }
                finally
                {
                    if (client != null)
                    {
                        DisposeObject(client);
                    }
                }
            }
            else if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2454832592u))))
            {
                CopyFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3034735427u)), ConcatStrings(GetStartupPath(), Module.br<string>(736170991u)), true);
                RefreshList();
            }
        }
        catch (Exception ex)
        {
            // Clearing the field lets a later attempt start instead of being refused as a running
            // download.
            webClient = null;
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(ActionButton36, true);
        }
    }
    /// <summary>
    /// Speed is KB/s = bytes / 1024 / elapsed seconds; for example, 2,097,152 bytes after 4 s gives
    /// 2048 / 4 = 512. Sizes are bytes / 1024 / 1024, so 5,242,880 bytes gives 5. Double division
    /// means zero elapsed seconds yields Infinity, not an exception.
    /// </summary>
    private void UpdateProgress2(object sender, DownloadProgressChangedEventArgs e) { speedLabel.Text = string.Format(Module.br<string>(3973011888u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u))); progressBar.Value = e.ProgressPercentage; percentLabel.Text = e.ProgressPercentage + Module.bo<string>(4159853616u); bytesLabel.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u))); }
    private void OnDownloadCompleted49(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clears the running marker, restarts timing from zero for the next download, empties
            // the bar and re-enables the button before anything else happens.
            webClient = null; 
            ResetStopwatch(stopwatch); 
            SetProgressValue(progressBar, 0); 
            SetControlEnabled(ActionButton36, true);
            // On cancellation, the message depends on whether the internet is reachable, and the
            // partly downloaded file is deleted when present.
            if (IsDownloadCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(3086987733u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(3086987733u), fileName));
                    }
                }
                else
                {
                    ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1141166361u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1903163498u), fileName));
                    }
                }
            }
            // Labels and the group caption are reset whatever the outcome.
            SetControlText(bytesLabel, Module.bn<string>(3327349861u));
            SetControlText(speedLabel, Module.bo<string>(2517493795u));
            SetControlText(percentLabel, Module.bn<string>(2462748266u));
            SetControlText(statusGroup, Module.bq<string>(681522029u));
            // The downloaded file is launched only when the transfer was neither cancelled nor
            // failed.
            if (!IsDownloadCancelled(e) && e.Error == null)
            {
                LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(252937486u)), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(3086987733u), fileName));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(ActionButton36, true);
        }
    }
    private void OpenSelectedEntry()
    {
        try
        {
            string path;
            // Looks up the full path by the displayed name; a name missing from the map does
            // nothing. The file is launched from its directory by name.
            if (pathMap.TryGetValue(GetItemText(fileList, GetSelectedItem(fileList)), out path))
            {
                LaunchFile(GetDirectoryNameFromPath(path), GetItemText(fileList, GetSelectedItem(fileList)));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
}
