using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{	
	private void OnFileListClick(object sender, EventArgs e)
	{
		if (!StringContains(GetItemText(EntryListBox, GetSelectedItem(EntryListBox)), Module.br<string>(2511684637u)))
		{
			LaunchSelectedFile();
		}
		else
		{
			DownloadSelectedFile();
		}
	}

	private void OnFileListMouseDoubleClick(object sender, MouseEventArgs e)
	{
		if (!StringContains(GetItemText(EntryListBox, GetSelectedItem(EntryListBox)), Module.bq<string>(2847324158u)))
		{
			LaunchSelectedFile();
		}
		else
		{
			DownloadSelectedFile();
		}
	}

	private void OnFileListKeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Return)
		{
			if (!StringContains(GetItemText(EntryListBox, GetSelectedItem(EntryListBox)), Module.bp<string>(4251836102u)))
			{
				LaunchSelectedFile();
			}
			else
			{
				DownloadSelectedFile();
			}
		}
		else if (GetKeyCode(e) == Keys.Escape)
		{
			FocusControl(searchBox);
		}
	}

	private void DownloadSelectedFile()
	{
		try
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(4139733169u))))
			{
				if (IsDownloading())
				{
					ShowMessageBox(Module.bn<string>(1509011126u), Module.bq<string>(3859934073u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					return;
				}
				SetControlEnabled(ListAddButton, false);
				if (StringContains(GetItemText(EntryListBox, GetSelectedItem(EntryListBox)), Module.bq<string>(2847324158u)))
				{
					selectedPath = ReplaceText(GetItemText(EntryListBox, GetSelectedItem(EntryListBox)), Module.br<string>(2511684637u), "");
				}
				LoadConfig(selectedPath);
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(133133258u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1068451311u)));
				}
				else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3525895763u), fileName2)))
				{
					DialogResult result = ShowMessageBox(Module.bp<string>(3518238823u), Module.br<string>(2685134780u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.No)
					{
						SetControlEnabled(ListAddButton, true);
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(2903541692u)), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1026609538u), fileName2));
						return;
					}
					if (result != DialogResult.Yes)
					{
						SetControlEnabled(ListAddButton, true);
						return;
					}
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3088330521u), fileName2));
				}
				if (!TryFetchContent(downloadUrl2))
				{
					ShowMessageBox(Module.bp<string>(2424875513u), Module.bo<string>(4080762198u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SetControlEnabled(ListAddButton, true);
					return;
				}
				webClient = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnToolsListDownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnToolsListDownloadProgress));
					StartStopwatch(downloadTimer);
					StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bo<string>(477423254u), fileName2));
				}
				finally
				{
					if (webClient != null)
					{
						DisposeObject(webClient);
					}
				}
			}
			else if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3141358449u))))
			{
				CopyFile(ConcatStrings(GetStartupPath(), Module.br<string>(2149845934u)), ConcatStrings(GetStartupPath(), Module.br<string>(2661139566u)), true);
				RefreshFileList();
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlEnabled(ListAddButton, true);
		}
	}

	private void OnToolsListDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bn<string>(1697462786u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
		sizeLabel.Text = string.Format(Module.bo<string>(1795729404u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)));
	}

	private void OnToolsListDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(downloadTimer);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(ListAddButton, true);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(1233332792u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1026609538u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(477423254u), fileName2));
				}
			}
			else if (IsCancelled(e))
			{
				ShowMessageBox(Module.bn<string>(3275971376u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(3549089210u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3088330521u), fileName2));
				}
			}
			SetControlText(sizeLabel, Module.bn<string>(2653990523u));
			SetControlText(speedLabel, Module.bp<string>(3118066190u));
			SetControlText(percentLabel, Module.bp<string>(1649964981u));
			SetControlText(statusGroup, Module.br<string>(3482469465u));
			if (!IsCancelled(e) && e.Error == null)
			{
				LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(2903541692u)), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3525895763u), fileName2));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlEnabled(ListAddButton, true);
		}
	}

	private void LaunchSelectedFile()
	{
		try
		{
			string filePath;
			if (filePaths.TryGetValue(GetItemText(EntryListBox, GetSelectedItem(EntryListBox)), out filePath))
			{
				LaunchInstaller(GetDirectoryNameFromPath(filePath), GetItemText(EntryListBox, GetSelectedItem(EntryListBox)));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void RefreshFileList()
	{
		try
		{
			SetControlEnabled(NetworkSetupLinkLabel, false);
			SetControlEnabled(NetworkHelpLinkLabel, false);
			SetControlEnabled(NetworkLogLinkLabel, false);
			SetControlEnabled(ListAddButton, false);
			SetControlEnabled(NetworkPingButton, false);
			SetControlText(NetworkPingButton, Module.bq<string>(2058945196u));
			filePaths.Clear();
			// A new list, not the old one emptied: bound again, the old one keeps its chosen
			// position, which Mono's ListBox then selects in the emptied list and throws.
			entryList = new System.Collections.Generic.List<string>();
			SetDataSource(EntryListBox, null);
			SetDataSource(EntryListBox, entryList);
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3754280432u))))
			{
				LoadEntries();
			}
			else if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(2149845934u))))
			{
				CopyFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3141358449u)), ConcatStrings(GetStartupPath(), Module.bn<string>(3754280432u)), true);
				LoadEntries();
			}
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1299351123u))))
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3306737433u)));
			}
			foreach (string path in EnumerateFilePaths(ConcatStrings(GetStartupPath(), Module.bq<string>(308326786u)), Module.bp<string>(1924922764u), SearchOption.AllDirectories).Where((string val) => val.EndsWith(Module.br<string>(2552483048u))))
			{
				if (!filePaths.ContainsKey(GetFileNameOf(path)))
				{
					ProcessEvents();
					filePaths.Add(GetFileNameOf(path), path);
					entryList.Add(GetFileNameOf(path));
					SetDataSource(EntryListBox, null);
					SetDataSource(EntryListBox, entryList);
				}
			}
			SetControlEnabled(NetworkSetupLinkLabel, true);
			SetControlEnabled(NetworkHelpLinkLabel, true);
			SetControlEnabled(NetworkLogLinkLabel, true);
			SetControlEnabled(ListAddButton, true);
			SetControlEnabled(NetworkPingButton, true);
			SetControlText(NetworkPingButton, Module.bp<string>(3283687642u));
		}
		catch (Exception ex)
		{
			SetControlEnabled(NetworkSetupLinkLabel, true);
			SetControlEnabled(NetworkHelpLinkLabel, true);
			SetControlEnabled(NetworkLogLinkLabel, true);
			SetControlEnabled(ListAddButton, true);
			SetControlEnabled(NetworkPingButton, true);
			SetControlText(NetworkPingButton, Module.br<string>(3523684985u));
			ShowMessageBox(JoinStrings(new string[]
			{
				Module.bp<string>(1159568447u),
				GetNewLine(),
				GetNewLine(),
				Module.bp<string>(489460991u),
				GetExceptionMessage(ex)
			}), Module.bp<string>(3439752879u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
