/*
 * Runs the form's tool list: RefreshList fills one list box with "Downloader"-prefixed entries
 * read from tools.xml and with ISO file names found under the sources folder. A click on an entry
 * routes it by that prefix, either to StartDownload8 or to OpenSelectedFile. StartDownload8 checks
 * the target name, prepares the Downloads folder and starts an asynchronous WebClient download.
 * The progress handler and the completion handler then update the labels, remove partial files on
 * failure and launch the result. The webClient field marks a running download, and only the
 * completion handler or a failed start clears it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form {

    private void ConfirmAndCleanUp()
    {
        // The default button is No (Button2), so pressing Enter cancels. On Yes, nothing is
        // deleted directly: tools.xml is overwritten from tools_default.xml and the list is
        // rebuilt.
        if (MessageBox.Show("This will permanently delete your items.", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

        try
        {
            if (FileExists(ConcatText(GetStartupPath(), "\\tools.xml")))
            {
                // When tools.xml is locked, the copy is skipped and only the message is shown.
                if (IsFileLocked(CreateFileInfo(ConcatText(GetStartupPath(), "\\tools.xml"))))
                {
                    ShowMessageWithDefaultButton("Please run this in the ROOT of a Windows xx.x USB", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else if (FileExists(ConcatText(GetStartupPath(), "\\tools_default.xml")))
                {
                    CopyFileOverwrite(ConcatText(GetStartupPath(), "\\tools_default.xml"), ConcatText(GetStartupPath(), "\\tools.xml"), true);
                    RefreshList();
                }
            }
        }
        catch (Exception err)
        {
            ShowMessage(GetExceptionMessage(err));
        }
    }
    /// <summary>
    /// Each download element inside a tool element becomes one list entry named "Downloader" plus
    /// its name attribute; for example, name "Foo" gives "DownloaderFoo".
    /// </summary>
    private void LoadItemsFromXml()
    {
        XmlReader xmlReader = CreateXmlReader(ConcatText(GetStartupPath(), "\\tools.xml"));
        try
        {
            while (xmlReader.Read())
            {
                if (!IsStartElement(xmlReader))
                {
                    continue;
                }
                if (!AreStringsEqual(xmlReader.Name, "tool"))
                {
                    continue;
                }
                // The inner loop keeps the reader moving forward, so every download element found
                // after a tool start element is consumed here, not by the outer loop.
                while (ReadToXmlElement(xmlReader, "download"))
                {
                    string str = GetXmlAttribute2(xmlReader, "name");
                    // EmptyTextR is a field used as scratch storage, so after loading it holds the
                    // last entry built.
                    EmptyTextR = ConcatText("Downloader", str);
                    // A name already in the list box is skipped, so duplicate download names
                    // appear once.
                    if (PrintersListBox.Items.Contains(EmptyTextR))
                    {
                        continue;
                    }
                    PrinterNames.Add(EmptyTextR);
                    // Setting DataSource to the same list object does nothing, so it is cleared
                    // first to make the box re-read PrinterNames.
                    PrintersListBox.DataSource = null;
                    PrintersListBox.DataSource = PrinterNames;
                }
            }
        }
        finally
        {
            if (xmlReader != null)
            {
                ((IDisposable)xmlReader).Dispose();
            }
        }
    }
    private void OnRefreshClicked(object sender, EventArgs e)
    {
        RefreshList();
    }
    /// <summary>
    /// The list is rebuilt from scratch, so the list, the file-name map and the box binding must
    /// all be cleared before reloading.
    /// </summary>
    private void RefreshList()
    {
        try
        {
            // The controls stay disabled until the rebuild ends, and both the success path and the
            // catch turn them back on.
            LinkTwoLabel.Enabled = false;
            LinkOneLabel.Enabled = false;
            PrintersRefreshButton.Enabled = false;
            LinkOpenButton.Enabled = false;
            LinkOpenButton.Text = "Loading...";
            SettingsDictionary.Clear();
            PrinterNames.Clear();
            PrintersListBox.DataSource = null;
            PrintersListBox.DataSource = PrinterNames;
            // A missing tools.xml is recreated from tools_default.xml before loading; with neither
            // file present, only ISO entries are listed.
            if (FileExists(ConcatText(GetStartupPath(), "\\tools.xml")))
            {
                LoadItemsFromXml();
            }
            else if (FileExists(ConcatText(GetStartupPath(), "\\tools_default.xml")))
            {
                CopyFileOverwrite(ConcatText(GetStartupPath(), "\\tools_default.xml"), ConcatText(GetStartupPath(), "\\tools.xml"), true);
                LoadItemsFromXml();
            }
            if (!DirectoryExists(ConcatText(GetStartupPath(), "\\sources")))
            {
                CreateDirectory(ConcatText(GetStartupPath(), "\\sources"));
            }

            // The search is recursive but leaves out any path containing a "\temp\" folder
            // segment.
            foreach (string file in EnumerateFilePaths(ConcatText(GetStartupPath(), "\\sources"),
                                                        "*.iso",
                                                        SearchOption.AllDirectories).Where(q => !q.Contains("\\temp\\")))
            {
                // The map is keyed by bare file name, so when two folders hold ISOs with the same
                // name, only the first one enumerated is kept.
                if (!SettingsDictionary.ContainsKey(GetFileNameOnly(file)))
                {
                    ProcessPendingEvents();
                    SettingsDictionary.Add(GetFileNameOnly(file), file);
                    PrinterNames.Add(GetFileNameOnly(file));
                    PrintersListBox.DataSource = null;
                    PrintersListBox.DataSource = PrinterNames;
                }
            }

            LinkTwoLabel.Enabled = true;
            LinkOneLabel.Enabled = true;
            PrintersRefreshButton.Enabled = true;
            LinkOpenButton.Enabled = true;
            LinkOpenButton.Text = "Download Selected";
        }
        catch (Exception err)
        {
            LinkTwoLabel.Enabled = true;
            LinkOneLabel.Enabled = true;
            PrintersRefreshButton.Enabled = true;
            LinkOpenButton.Enabled = true;
            LinkOpenButton.Text = "Download Selected";
            // Every exception during the rebuild ends here with a single error dialog, after the
            // controls are re-enabled.
            ShowMessageWithDefaultButton(ConcatStrings(new string[] { "Error:", GetNewLine(), GetNewLine(), "Error occurred in Function FileOps", GetExceptionMessage(err) }), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    private void OnListClick(object sender, EventArgs e)
    {
        // Routing depends on whether the text contains "Downloader" anywhere, not only at the
        // start, so an ISO whose name contains that word takes the download path.
        if (!ContainsText(GetListItemText(PrintersListBox, GetListBoxSelectedItem(PrintersListBox)), "Downloader"))
        {
            OpenSelectedFile();
            return;
        }
        StartDownload8();
    }
    /// <summary>
    /// Routes entries exactly like OnListClick.
    /// </summary>
    private void OnListMouseClick(object sender, MouseEventArgs e)
    {
        if (ContainsText(GetListItemText(PrintersListBox, GetListBoxSelectedItem(PrintersListBox)), "Downloader"))
        {
            StartDownload8();
            return;
        }
        OpenSelectedFile();
    }
    private void StartDownload8()
    {
        DialogResult dialogResult;
        WebClient webClient1 = null;
        try
        {
            if (FileExists(ConcatText(GetStartupPath(), "\\tools.xml")))
            {
                // A WebClient still held in the webClient field blocks a second download until the
                // completion handler clears it.
                if (HasWebClient())
                {
                    ShowMessageWithDefaultButton("Start in Downloads Folder", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
                PrintersRefreshButton.Enabled = false;
                // If the selected text lacks "Downloader", ImagePath keeps whatever value it had
                // from before.
                if (ContainsText(GetListItemText(PrintersListBox, GetListBoxSelectedItem(PrintersListBox)), "Downloader"))
                {
                    ImagePath = ReplaceText(GetListItemText(PrintersListBox, GetListBoxSelectedItem(PrintersListBox)), "Downloader", "");
                }
                LoadSecondaryConfig(ImagePath);
                // targetPath and sourceUrl are used after LoadSecondaryConfig, and a target name
                // resolving outside Downloads ends the attempt with an error.
                if (!IsInDownloadsFolder(targetPath))
                {
                    ShowMessageWithDefaultButton("Download failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    PrintersRefreshButton.Enabled = true;
                    return;
                }
                // A newly created Downloads folder cannot hold an old copy, so the overwrite
                // prompt comes up only when the folder already existed.
                if (!DirectoryExists(ConcatText(GetStartupPath(), "\\Downloads")))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), "\\Downloads"));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath)))
                {
                    dialogResult = ShowMessageWithDefaultButton("Downloading this tool directly from www.tools.example.", "Note", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // Only Yes deletes the existing file and goes on; No and Cancel both stop and
                    // re-enable refresh.
                    if (dialogResult != DialogResult.Yes)
                    {
                        PrintersRefreshButton.Enabled = true;
                        return;
                    }
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath));
                }
                if (!DownloadFile(sourceUrl))
                {
                    ShowMessageWithDefaultButton("Download failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    PrintersRefreshButton.Enabled = true;
                    return;
                }
                // The client is also stored in the webClient field; that is what the guard above
                // and the completion handler rely on.
                webClient = webClient1 = CreateWebClient();
                using (webClient1)
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted33));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress14));
                    StartStopwatch(stopwatch);
                    DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath));
                }
            }
            else if (FileExists(ConcatText(GetStartupPath(), "\\tools_default.xml")))
            {
                CopyFileOverwrite(ConcatText(GetStartupPath(), "\\tools_default.xml"), ConcatText(GetStartupPath(), "\\tools.xml"), true);
                RefreshList();
            }
        }
        catch (Exception err)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(err));
            PrintersRefreshButton.Enabled = true;
        }
    }
    /// <summary>
    /// Resolves both paths fully and checks for a prefix match. For startup C:\USB, "tool.exe"
    /// gives C:\USB\Downloads\tool.exe and passes, while "..\x.exe" gives C:\USB\x.exe and fails.
    /// </summary>
    private bool IsInDownloadsFolder(string fileName)
    {
        // The trailing separator keeps a sibling such as C:\USB\DownloadsOld from matching the
        // C:\USB\Downloads prefix.
        string baseDir = Path.GetFullPath(ConcatText(GetStartupPath(), "\\Downloads")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName));
        return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
    }
    private void OnDownloadProgress14(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed since the stopwatch started; for example, 2,048,000 bytes after 10 seconds
        // gives 2000 KB / 10 = 200.00KB/s.
        speedLabel.Text = string.Format("{0}KB/s", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        // Byte counts are divided by 1024 twice; 5,242,880 bytes shows as 5.00 MB.
        bytesLabel.Text = string.Format("    {0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
    }
    private void OnDownloadCompleted33(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The field is cleared first so a new download is allowed whatever the outcome below.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            PrintersRefreshButton.Enabled = true;
            // On cancel, the two branches differ only in the message; both delete any partial file
            // in Downloads.
            if (e.Cancelled)
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage("No internet connection. The download was cancelled.");
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath));
                    }
                }
                else
                {
                    ShowMessage("The download was cancelled.");
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath));
                    }
                }
                return;
            }
            // On error the partial file is removed as well, so a failed download leaves no file
            // behind.
            if (e.Error != null)
            {
                ShowMessage(GetExceptionMessage(e.Error));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath));
                }
                return;
            }
            bytesLabel.Text = "Completed!";
            speedLabel.Text = "...";
            percentLabel.Text = "100%";
            statusGroup.Text = "Completed";
            // The finished file is launched with the Downloads folder as its first argument.
            LaunchProcess(ConcatText(GetStartupPath(), "\\Downloads"), ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", targetPath));
        }
        catch (Exception err)
        {
            ShowMessage(GetExceptionMessage(err));
            PrintersRefreshButton.Enabled = true;
        }
    }
    private void OpenSelectedFile()
    {
        try
        {
            string ku;
            // Only ISO entries are keys in SettingsDictionary, so a selection with no entry there
            // does nothing.
            if (SettingsDictionary.TryGetValue(GetListItemText(PrintersListBox, GetListBoxSelectedItem(PrintersListBox)), out ku))
            {
                // The directory of the stored full path goes first and the bare file name second.
                LaunchProcess(GetDirectoryPath(ku), GetListItemText(PrintersListBox, GetListBoxSelectedItem(PrintersListBox)));
            }
        }
        catch (Exception err)
        {
            ShowMessage(GetExceptionMessage(err));
        }
    }
    /// <summary>
    /// Disposes the designer component container when disposing, then lets the base Form release
    /// its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (Components != null)
                Components.Dispose();
        }
        base.Dispose(disposing);
    }

}
