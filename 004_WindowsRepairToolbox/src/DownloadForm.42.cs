/*
 * A WinForms download picker: a search box with placeholder text filters and selects entries in a
 * list box, and Return on a selected entry either starts a download or opens the entry. Link
 * handlers open a folder next to the executable, run an updater, or copy one file over another
 * after confirmation, then reload the list. LoadPageNames builds list entries from an XML file and
 * binds the fileNames list to the list box. The handlers show any exception in an error message
 * box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
public partial class DownloadForm : Form
{
    private bool isBusy2;
    private long totalBytes;
    private WebClient webClient;
    private int retryCount55;
    /// <summary>
    /// Last search text typed by the user; kept unchanged while the box shows placeholder text.
    /// </summary>
    private string filter;
    private TabControl mainTabs;
    private ProgressBar progressBar2;
    private TabPage resultsTab;
    private Button startButton6;
    private GroupBox statusGroup;
    private Label percentLabel2;
    private Label sizeLabel;
    private Label speedLabel2;
    private ListBox fileList;
    private TextBox searchBox;
    private Button actionButton6;
    /// <summary>
    /// Backing data source for fileList; entries are appended by LoadPageNames and the list box is
    /// rebound after each addition.
    /// </summary>
    private List<string> fileNames;
    private System.Diagnostics.Stopwatch stopwatch;
    private string fileName;
    private string currentName;
    private string logText;
    /// <summary>
    /// Clears the placeholder on focus so typing starts from an empty box; text the user entered is
    /// left alone.
    /// </summary>
    private void OnSearchBoxEnter(object sender, EventArgs e)
    {
        if (StringsEqual(GetControlText(this.searchBox), Module.bu<string>(4039080876U)))
        {
            SetControlText(this.searchBox, "");
            SetControlForeColor(this.searchBox, Color.Black);
        }
    }

    /// <summary>
    /// Restores gray placeholder text only when the box was left empty.
    /// </summary>
    private void OnSearchBoxLeave(object sender, EventArgs e)
    {
        if (GetStringLength(GetControlText(this.searchBox)) == 0)
        {
            SetControlText(this.searchBox, Module.bs<string>(4057275324U));
            SetControlForeColor(this.searchBox, Color.LightGray);
        }
    }
    private void OnSearchBoxKeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Return)
        {
            // The selected entry's display text decides the action: text containing the marker
            // string starts a download, anything else is opened.
            if (ContainsText(GetListItemText(this.fileList, GetListBoxSelectedItem(this.fileList)), Module.bw<string>(3080704787U)))
            {
                this.StartDownload6();
            }
            else
            {
                this.OpenSelectedEntry();
            }
            // Marks the key as handled so Return does not also reach the text box.
            SetSuppressKeyPress(e, true);
            SetKeyHandled(e, true);
        }
        else if (GetKeyCode(e) == Keys.Down)
        {
            // Down arrow moves focus into the list so the user can pick a match with the keyboard.
            FocusControl(this.fileList);
        }
    }
    private void OnSearchTextChanged(object sender, EventArgs e)
    {
        try
        {
            // Placeholder text is not treated as a filter, so the previous filter stays in use.
            if (StringsDiffer(GetControlText(this.searchBox), Module.bu<string>(4039080876U)))
            {
                this.filter = GetControlText(this.searchBox);
            }
            // Picks the first list item, in display order, whose path string passes MatchesFilter;
            // later matches are ignored.
            string match = Enumerable.FirstOrDefault<string>(Enumerable.Where<string>(Enumerable.Select<object, string>(Enumerable.Cast<object>(GetListBoxItems(this.fileList)), new Func<object, string>(HandlerCache.Instance.ToPathString)), new Func<string, bool>(this.MatchesFilter)));
            // With no match the current selection is kept.
            if (!IsNullOrEmptyText(match))
            {
                SetListBoxSelectedItem(this.fileList, match);
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    private void OnHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Opens the folder if it exists; otherwise it is created first so the process start
            // has a target.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bs<string>(2650061536U))))
            {
                StartProcessByPath(ConcatStrings(GetStartupPath(), Module.bw<string>(3591256387U)));
            }
            else
            {
                CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(3572366177U)));
                StartProcessByPath(ConcatStrings(GetStartupPath(), Module.bs<string>(2650061536U)));
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    private void OnUpdateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // The first file found wins; if neither file exists the click does nothing.
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bv<string>(3885875325U))))
            {
                StartProcessWithArguments(ConcatStrings(GetStartupPath(), Module.bv<string>(574289545U)), ConcatStrings(GetStartupPath(), Module.bt<string>(2868403547U)));
            }
            else if (FileExists(ConcatStrings(GetStartupPath(), Module.bv<string>(1782208498U))))
            {
                // Overwrites the target file, then reloads the list so it reflects the copied data
                // before the process starts.
                CopyFile(ConcatStrings(GetStartupPath(), Module.bw<string>(445746776U)), ConcatStrings(GetStartupPath(), Module.bu<string>(1120025474U)), true);
                this.LoadFileList();
                StartProcessWithArguments(ConcatStrings(GetStartupPath(), Module.bu<string>(3764923542U)), ConcatStrings(GetStartupPath(), Module.bv<string>(3885875325U)));
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    private void OnRemoveLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => this.ConfirmAndDeleteDownloads();
    /// <summary>
    /// Replaces a file under the startup path with a copy of another and reloads the list, but only
    /// after the user confirms.
    /// </summary>
    private void ConfirmAndDeleteDownloads()
    {
        // No is the default button, so pressing Enter on the prompt cancels.
        if (ShowMessage(Module.bw<string>(1198591922U), Module.bs<string>(1272193538U), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            return;
        try
        {
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bw<string>(438546041U))))
            {
                // A locked file cannot be overwritten, so the user gets a message instead of an IO
                // exception.
                if (!IsFileLocked(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bu<string>(1120025474U)))))
                {
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(566536301U))))
                    {
                        CopyFile(ConcatStrings(GetStartupPath(), Module.bv<string>(1782208498U)), ConcatStrings(GetStartupPath(), Module.bs<string>(546963086U)), true);
                        this.LoadFileList();
                    }
                }
                else
                {
                    ShowMessage(Module.bt<string>(2506821581U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    /// <summary>
    /// Adds a prefixed list entry for each matching XML element and skips names already in the
    /// list, so repeated loads add no duplicates.
    /// </summary>
    private void LoadPageNames()
    {
        XmlReader reader = CreateXmlReader(ConcatStrings(GetStartupPath(), Module.bs<string>(546963086U)));
        try
        {
            while (ReadXmlNode(reader))
            {
                // Only a start element with the expected name begins the scan; all other nodes are
                // skipped.
                if (!IsAtStartElement(reader) || !StringsEqual(GetXmlNodeName(reader), Module.bs<string>(2891579262U)))
                    continue;
                // Reads each following element with the child name; the loop ends when none
                // remain.
                while (ReadToFollowingElement(reader, Module.bv<string>(2374879469U)))
                {
                    string value = GetXmlReaderAttribute(reader, Module.bu<string>(3036712043U));
                    this.currentName = ConcatStrings(Module.bu<string>(1571763432U), value);
                    // The prefixed name is what the list stores, so the duplicate check compares
                    // it, not the raw attribute.
                    if (!ContainsListItem(GetListBoxItems(this.fileList), this.currentName))
                    {
                        this.fileNames.Add(this.currentName);
                        // Setting the data source to null first forces the list box to rebind;
                        // reassigning the same list object would not show the new item.
                        SetDataSource(this.fileList, null);
                        SetDataSource(this.fileList, this.fileNames);
                    }
                }
            }
        }
        finally
        {
            // Disposes the reader even when parsing throws.
            if (reader != null)
            {
                DisposeObject(reader);
            }
        }
    }
    /// <summary>
    /// Reload rebuilds the list from the file through LoadFileList.
    /// </summary>
    private void OnReloadClicked(object sender, EventArgs e) => this.LoadFileList();
}
