using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form
{
	private void StartUpdate3(object sender, EventArgs e)
	{
		DialogResult answer;
		if (!warningShown)
		{
			warningShown = true;
			if (ShowMessageWithDefault(Module.ResolveFormat<string>(488124588u), Module.ResolveFormat<string>(3786343274u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				return;
			}
		}
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveStatus<string>(548848069u), Module.ResolveFormat<string>(3292591618u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetEnabled(actionButton4, false);
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3171344395u))))
			{
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(249597350u)));
			}
			ReadPrimaryConfig(Module.ResolvePath<string>(3423735065u));
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(876044564u), fileName)))
			{
				answer = ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolvePath<string>(1372969452u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.No)
				{
					SetEnabled(actionButton4, true);
					Process[] processes = GetProcessesNamed(Module.ResolvePath<string>(1206607616u));
					for (int i = 0; i < processes.Length; i++)
					{
						KillProcess(processes[i]);
					}
					StreamWriter writer = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3038958208u)), false);
					WriteTextLine(writer, ConcatThreeStrings(Module.ResolveText<string>(679963844u), GetStartupPath(), Module.ResolveText<string>(585231512u)));
					WriteTextLine(writer, ConcatFourStrings(fileName, Module.ResolveCaption<string>(72458923u), GetStartupPath(), Module.ResolveFormat<string>(1801200277u)));
					CloseTextWriter(writer);
					ProcessStartInfo startInfo = CreateProcessStartInfo();
					SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
					SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1114399455u)));
					StartProcess(startInfo);
					while (!File.Exists(Application.StartupPath + Module.ResolveFormat<string>(1801200277u)))
					{
						DateTime waitStart = DateTime.Now;
						DateTime now = DateTime.Now;
						TimeSpan elapsed = now.Subtract(waitStart);
						while (elapsed.Seconds < 2)
						{
							ProcessPendingEvents();
							SleepMilliseconds(1);
							now = DateTime.Now;
							elapsed = now.Subtract(waitStart);
						}
					}
					while (IsFileLocked(new FileInfo(Application.StartupPath + Module.ResolveCaption<string>(4153238715u))))
					{
						DateTime lockWaitStart = DateTime.Now;
						DateTime now = DateTime.Now;
						TimeSpan elapsed = now.Subtract(lockWaitStart);
						while (elapsed.Seconds < 2)
						{
							Application.DoEvents();
							Thread.Sleep(1);
							now = DateTime.Now;
							elapsed = now.Subtract(lockWaitStart);
						}
					}
					StreamReader streamReader = new StreamReader(Application.StartupPath + Module.ResolveFormat<string>(1801200277u));
					try
					{
						logBox.Text += Environment.NewLine;
						logBox.Text += Module.ResolveCaption<string>(760102379u);
						logBox.Text = logBox.Text + Environment.NewLine + streamReader.ReadToEnd();
						streamReader.Close();
					}
					finally
					{
						if (streamReader != null)
						{
							streamReader.Dispose();
						}
					}
					return;
				}
				if (answer != DialogResult.Yes)
				{
					actionButton4.Enabled = true;
					return;
				}
				Directory.Delete(Application.StartupPath + Module.ResolveText<string>(585231512u), true);
				Directory.CreateDirectory(Application.StartupPath + Module.ResolveCaption<string>(3054125605u));
			}
			ReadPrimaryConfig(Module.ResolveStatus<string>(4245420183u));
			if (!TrySendRequest(Module.ResolveStatus<string>(3292784926u), Module.ResolveStatus<string>(3857782904u)))
			{
				MessageBox.Show(Module.ResolveText<string>(2453364403u) + Environment.NewLine + Environment.NewLine + Module.ResolveFormat<string>(318701451u), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveStatus<string>(122900270u));
				actionButton4.Enabled = true;
				return;
			}
			ReadPrimaryConfig(Module.ResolveText<string>(772146641u));
			WebClient client = webClient = new WebClient();
			try
			{
				webClient.Credentials = new NetworkCredential(Module.ResolvePath<string>(2601820856u), Module.ResolveText<string>(3886036209u));
				webClient.Headers.Add(Module.ResolveText<string>(4287370315u), Module.ResolveFormat<string>(1648726853u));
				webClient.Headers.Add(Module.ResolvePath<string>(2322146027u), Module.ResolveStatus<string>(1894033921u));
				webClient.Headers.Add(Module.ResolveText<string>(1994480141u), Module.ResolveStatus<string>(3292784926u));
				stopwatch.Start();
				webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged17);
				webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadFileCompleted6);
				webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.ResolveStatus<string>(4097539380u) + fileName2);
			}
			finally
			{
				if (client != null)
				{
					client.Dispose();
				}
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.Message);
			actionButton4.Enabled = true;
		}
	}

	private void OnDownloadProgressChanged17(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveStatus<string>(1051450270u);
		sizeLabel2.Text = string.Format(Module.ResolveText<string>(143667108u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)));
	}

	private void OnDownloadFileCompleted6(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.ResolveText<string>(3463315724u));
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel2, Module.ResolvePath<string>(3108121671u));
				SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
				SetControlText(percentLabel2, Module.ResolveStatus<string>(318918225u));
				SetControlText(statusLabel, "");
				SetEnabled(actionButton4, true);
			}
			if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.ResolveFormat<string>(2263131682u));
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
				SetControlText(speedLabel2, Module.ResolvePath<string>(3016797870u));
				SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
				SetControlText(statusLabel, "");
				SetEnabled(actionButton4, true);
			}
			if (!IsCancelled(e))
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchiveWork3));
				AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnWorkerCompleted));
				RunWorkerAsyncNow(worker);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetEnabled(actionButton4, true);
		}
	}

	private void RefreshFormatButtons(object sender, EventArgs e)
	{
		if (GetSelectionFont(logBox) != null)
		{
			SetChecked(previousPageButton, IsFontItalic(GetSelectionFont(logBox)));
			SetChecked(nextPageButton, IsFontUnderline(GetSelectionFont(logBox)));
			SetChecked(fontButton, IsFontBold(GetSelectionFont(logBox)));
			HorizontalAlignment horizontalAlignment = GetSelectionAlignment(logBox);
			switch (horizontalAlignment)
			{
			case HorizontalAlignment.Left:
				SetChecked(alignLeftButton, true);
				SetChecked(alignCenterButton, false);
				SetChecked(alignRightButton, false);
				break;
			case HorizontalAlignment.Center:
				SetChecked(alignLeftButton, false);
				SetChecked(alignCenterButton, true);
				SetChecked(alignRightButton, false);
				break;
			case HorizontalAlignment.Right:
				SetChecked(alignLeftButton, false);
				SetChecked(alignCenterButton, false);
				SetChecked(alignRightButton, true);
				break;
			}
			SetChecked(toolStripButtonAlignRight, HasSelectionBullet(logBox));
			fontSizeBox.SelectedItem = GetFontSize(GetSelectionFont(logBox)).ToString();
		}
	}

	private void LoadFileList()
	{
		XmlReader reader = CreateXmlReader(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2610738886u)));
		try
		{
			while (ReadXmlNode(reader))
			{
				while (IsXmlStartElement(reader))
				{
					SelectedFiles.Clear();
					SetDataSource(fileList, null);
					SetDataSource(fileList, SelectedFiles);
					if (!AreStringsEqual(GetXmlNodeName(reader), Module.ResolveCaption<string>(1292939150u)))
					{
						break;
					}
					if (!ReadToFollowingElement(reader, Module.ResolveText<string>(3996557263u)))
					{
						break;
					}
					string value = GetXmlAttribute(reader, Module.ResolveStatus<string>(2856495810u));
					currentItem = value;
					SelectedFiles.Add(currentItem);
				}
			}
		}
		finally
		{
			if (reader != null)
			{
				DisposeResource(reader);
			}
		}
	}

	private void OnLinkClicked3(object sender, LinkLabelLinkClickedEventArgs e)
	{
		if (ShowCommonDialog(openFileDialog) == DialogResult.OK)
		{
			try
			{
				string text = GetDialogFileName(openFileDialog);
				if (AreStringsDifferent(GetFileExtension(text), Module.ResolveFormat<string>(704776806u)))
				{
					ShowMessageWithDefault(Module.ResolveStatus<string>(3345354071u), Module.ResolvePath<string>(1290097726u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1622173944u))))
				{
					CopyFile(text, ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(4040695415u)), true);
					LoadFileList();
				}
				else
				{
					CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(3809496517u)));
					CopyFile(text, ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(66743620u)), true);
					LoadFileList();
				}
			}
			catch (Exception ex)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
		}
	}

	private void HandleFormLoad(object sender, EventArgs e)
	{
		try
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(4040695415u))))
			{
				LoadFileList();
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}
}
