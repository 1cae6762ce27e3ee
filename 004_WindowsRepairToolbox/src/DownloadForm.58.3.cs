/*
 * Fills a list box with autounattend XML entries and acts on the user's choice: entries containing
 * "Download New..." start a download, and any other entry is passed to RunInstaller.
 * RebuildFileList loads the backup autounattend.xml, restoring it from autounattend_DEFAULT.xml
 * when it is missing, then adds the XML files found under the AutoUnattend folder, keyed by file
 * name in pathsByName. Selection change, double-click and Enter all use the same dispatch.
 * StartDownload7 starts an async WebClient transfer, and its progress and completion handlers
 * share the fileName, webClient and stopwatch fields with it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void RebuildFileList()
	{
		try
		{
			// Action controls stay hidden while the list rebuilds, and they come back either at
			// the end or in the catch.
			networkHelpLinkLabel.Visible = false;
			browseLink.Visible = false;
			act.Visible = false;
			StartButtonAbc.Visible = false;
			StartButtonAcs.Visible = false;
			StartButtonAcs.Text = "&Wait";
			pathsByName.Clear();
			fileNames.Clear();
			// Clearing DataSource before assigning the same list again makes the list box rebind
			// and show the changed collection.
			fileList.DataSource = null;
			fileList.DataSource = fileNames;
			// The live backup file is used first. If only the DEFAULT copy exists, it is copied
			// over (overwrite true) and then loaded, so the DEFAULT file itself is left unchanged.
			// If neither exists, nothing is loaded from Backup.
			if (File.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend.xml"))
			{
				LoadItemsFromXml();
			}
			else if (File.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend_DEFAULT.xml"))
			{
				File.Copy(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend_DEFAULT.xml", Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend.xml", true);
				LoadItemsFromXml();
			}
			// The folder is created before enumeration because Directory.GetFiles throws when the
			// directory is missing.
			if (!Directory.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend"))
			{
				Directory.CreateDirectory(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend");
			}
			// The recursive search also covers the Backup and Downloads subfolders, and only files
			// that pass ShouldProcess are listed.
			foreach (string text3 in Directory.GetFiles(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend", "*.xml", SearchOption.AllDirectories).Where(DelegateCache.FileFilters.ShouldProcess))
			{
				// Entries are keyed by bare file name, so the first path found wins. For example,
				// a.xml in both AutoUnattend and Downloads appears once, mapped to whichever path
				// GetFiles returns first.
				if (!pathsByName.ContainsKey(Path.GetFileName(text3)))
				{
					pathsByName.Add(Path.GetFileName(text3), text3);
					fileNames.Add(Path.GetFileName(text3));
					fileList.DataSource = null;
					fileList.DataSource = fileNames;
					// DoEvents lets the list repaint after each addition during a long scan.
					Application.DoEvents();
				}
			}
			networkHelpLinkLabel.Visible = true;
			browseLink.Visible = true;
			act.Visible = true;
			StartButtonAbc.Visible = true;
			StartButtonAcs.Visible = true;
			StartButtonAcs.Text = "&Select";
		}
		catch (Exception ex)
		{
			networkHelpLinkLabel.Visible = true;
			browseLink.Visible = true;
			act.Visible = true;
			StartButtonAbc.Visible = true;
			StartButtonAcs.Visible = true;
			// On failure the button reads "&Cancel" instead of "&Select", and the exception
			// message is shown.
			StartButtonAcs.Text = "&Cancel";
			MessageBox.Show("Error Initializing Browser." + Environment.NewLine + Environment.NewLine + "Error is as follows: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}
	private void OnSelectionChanged(object eventSender, EventArgs eventArgs)
	{
		// The substring test means any item text containing the marker, not only an exact match,
		// starts a download.
		if (fileList.GetItemText(fileList.SelectedItem).Contains("Download New..."))
		{
			StartDownload7();
		}
		else
		{
			CopySelectedFile();
		}
	}
	private void OnListDoubleClick(object eventSender, MouseEventArgs eventArgs)
	{
		if (fileList.GetItemText(fileList.SelectedItem).Contains("Download New..."))
		{
			StartDownload7();
		}
		else
		{
			CopySelectedFile();
		}
	}
	private void OnListKeyDown(object eventSender, KeyEventArgs eventArgs)
	{
		if (eventArgs.KeyCode == Keys.Return)
		{
			if (fileList.GetItemText(fileList.SelectedItem).Contains("Download New..."))
			{
				StartDownload7();
			}
			else
			{
				CopySelectedFile();
			}
		}
		else if (eventArgs.KeyCode == Keys.Escape)
		{
			// Escape clears fanSpeedTextBox, and every other key is ignored.
			fanSpeedTextBox.Clear();
		}
	}
	private void StartDownload7()
	{
		try
		{
			// A download starts only when the backup autounattend.xml exists. Otherwise the file
			// is restored from DEFAULT and the list is rebuilt, with no download.
			if (File.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend.xml"))
			{
				// Only one transfer may run at a time.
				if (IsDownloading())
				{
					MessageBox.Show("A download is already in progress.", "Please Wait", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				StartButtonAbc.Visible = false;
				if (fileList.GetItemText(fileList.SelectedItem).Contains("Download New..."))
				{
					// With the marker removed, the remaining text becomes logFilePath for
					// ReadXmlSettings. If the item lacks the marker, logFilePath keeps its earlier
					// value.
					logFilePath = fileList.GetItemText(fileList.SelectedItem).Replace("Download New...", "");
				}
				ReadXmlSettings(logFilePath);
				if (!Directory.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads"))
				{
					Directory.CreateDirectory(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads");
				}
				if (File.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName))
				{
					// Yes falls through to the download, No runs the existing file, and Cancel or
					// closing the box returns. Both early exits restore StartButtonAbc.
					DialogResult dialogResult = MessageBox.Show("Found existing unattended installation file.  'Yes' to overwrite, 'No' to run the existing file, 'Cancel' to cancel download.", "Found Existing File!", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
					if (dialogResult == DialogResult.No)
					{
						StartButtonAbc.Visible = true;
						RunInstaller(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads", Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						StartButtonAbc.Visible = true;
						return;
					}
				}
				// The URL is checked before anything is deleted, so a failure leaves the existing
				// download in place.
				if (!TryDownloadData(downloadUrl2))
				{
					MessageBox.Show("Unattend File Could Not Be Downloaded, Nothing Changed", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					StartButtonAbc.Visible = true;
					return;
				}
				File.Delete(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName);
				webClient = new WebClient();
				using (WebClient client = webClient)
				{
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted58);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged57);
					// The stopwatch runs from just before the transfer starts, because the
					// progress handler divides by its elapsed time. The completion handler resets
					// it.
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName);
				}
			}
			else if (File.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend_DEFAULT.xml"))
			{
				File.Copy(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend_DEFAULT.xml", Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Backup\\autounattend.xml", true);
				RebuildFileList();
			}
		}
		catch (Exception ex)
		{
			// Any exception drops the webClient reference so a later attempt starts from a fresh
			// client.
			webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			StartButtonAbc.Visible = true;
		}
	}
	private void OnDownloadProgressChanged57(object eventSender, DownloadProgressChangedEventArgs eventArgs)
	{
		// The figure is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes
		// after 4 seconds shows 500.00.
		speedLabel.Text = string.Format("progress->  ({0} MB/s)", (eventArgs.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		progressBar.Value = eventArgs.ProgressPercentage;
		percentLabel.Text = eventArgs.ProgressPercentage + "%";
		// Both sizes are divided by 1024 twice. For example, 5,242,880 bytes shows as 5.00.
		sizeLabel.Text = string.Format("data transfer => len={0} MB  peer={1} MB", (eventArgs.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (eventArgs.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
	}
	private void OnDownloadCompleted58(object eventSender, AsyncCompletedEventArgs eventArgs)
	{
		try
		{
			// These resets run for every outcome, before any cancellation message.
			webClient = null;
			stopwatch.Reset();
			progressBar.Value = 0;
			StartButtonAbc.Visible = true;
			if (eventArgs.Cancelled)
			{
				// When cancelled, HasInternetConnection only chooses which message is shown. Both
				// branches delete the partial file.
				if (HasInternetConnection())
				{
					MessageBox.Show("The file transfer has been canceled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					if (File.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName))
					{
						File.Delete(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName);
					}
				}
				else
				{
					MessageBox.Show("The file transfer has failed.   Please Check The URL & Download Link", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
					if (File.Exists(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName))
					{
						File.Delete(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName);
					}
				}
			}
			sizeLabel.Text = "data transfer-> 0MB/s";
			speedLabel.Text = "transfer->> done";
			percentLabel.Text = "0%";
			statusGroup.Text = "Download Progress";
			// The installer runs only after a transfer that was not cancelled and did not fail.
			if (!eventArgs.Cancelled && eventArgs.Error == null)
			{
				RunInstaller(Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads", Application.StartupPath + "\\tools\\Winsetup\\AutoUnattend\\Downloads\\" + fileName);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			StartButtonAbc.Visible = true;
		}
	}
	private void CopySelectedFile()
	{
		try
		{
			string value;
			// Lookup uses the displayed text, so text with no pathsByName entry does nothing.
			// RunInstaller receives the folder of the stored path and the displayed file name.
			if (pathsByName.TryGetValue(fileList.GetItemText(fileList.SelectedItem), out value))
			{
				RunInstaller(Path.GetDirectoryName(value), fileList.GetItemText(fileList.SelectedItem));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}
}
