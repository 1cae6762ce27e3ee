/*
 * Downloads a repair file into the Fixes folder under the startup path, shows its progress, and
 * checks its size when it finishes. After a successful check it either runs Executar.exe with the
 * file name or passes control to another button's click. OnStartButtonClicked confirms with the
 * user, deals with a file that was already downloaded, and starts an asynchronous WebClient
 * download wired to UpdateProgressDisplay4 and OnDownloadCompleted23. A non-null webClient marks a
 * download in progress, and both completion handlers clear it on every path. The progress handlers
 * record totalBytes, which the completion handlers compare against the file on disk, and a counter
 * field limits retries. When isBusy is set, message boxes give way to lines appended to logText.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Speed is the value from GetBytesReceived divided by 1024 and by the stopwatch's elapsed
	/// seconds, so 2,048,000 bytes after 10 s shows 200.00. Because this is double division, zero
	/// elapsed seconds gives infinity or NaN rather than an exception.
	/// </summary>
	private void UpdateProgressLabels(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format("Baixando {0}", ((double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString("0.00"));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
		// Both counts are divided by 1024 twice, so 5,242,880 bytes shows as 5.00 MB.
		this.bytesLabel.Text = string.Format("{0}/{1} MB", ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		// Each event overwrites totalBytes, so after the last event it holds the size the
		// completion handler checks against; WebClient reports -1 here when the server sends no
		// length.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Follows the same steps as OnDownloadCompleted23, but startButton drives the retries and
	/// TrayIconId is the retry counter.
	/// </summary>
	private void RetryCompletedDownload(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Clearing webClient first lets a later start pass the in-progress check, whichever
			// path follows.
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			SetControlEnabled(this.startButton, true);
			// The two cancelled branches differ only in their message; both delete the partial
			// file so that a later start does not find it and offer to reuse it.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage("Por favor, verifique sua conexão de internet!");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage("O download do reparo foi cancelado.");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			SetControlText(this.bytesLabel, "Download");
			SetControlText(this.speedLabel, "...");
			SetControlText(this.percentLabel, "0%");
			SetControlText(this.statusGroup, "Status do download:");
			// Any completion not reported as cancelled is judged by comparing the file's length on
			// disk with totalBytes; if the length lookup throws, the catch block handles it.
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath))) != this.totalBytes)
				{
					// Counting mismatches seen here, the first moves the counter from 0 to 1 and
					// the second from 1 to 2, and each retries; a third finds it at 2, gives up
					// and resets it to 0.
					if (this.TrayIconId < 2)
					{
						this.TrayIconId++;
						if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath)))
						{
							DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
						}
						SetControlText(this.statusGroup, "Tentando novamente...");
						SetControlEnabled(this.startButton, true);
						// startButton is enabled for the programmatic click and disabled right
						// after, so it stays off while the retry runs.
						ClickButton(this.startButton);
						SetControlEnabled(this.startButton, false);
					}
					else
					{
						// With isBusy set, the failure is logged and LinkRefreshButton's click
						// takes over instead of a message box.
						if (this.isBusy)
						{
							SetControlEnabled(this.startButton, true);
							this.logText = ConcatThreeStrings(this.logText, "Ocorreu um erro no download do reparo!", GetNewLine());
							ClickButton(this.LinkRefreshButton);
						}
						else
						{
							ShowMessageWithDefaultButton("Desculpe, ocorreu um erro desconhecido!\nErro - 002", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						this.TrayIconId = 0;
						SetProgressValue(this.progressBar, 0);
						SetControlEnabled(this.startButton, true);
						SetControlText(this.bytesLabel, "Ocorreu um erro no download do reparo!");
						SetControlText(this.speedLabel, "Erro");
						SetControlText(this.percentLabel, "0%");
						SetControlText(this.statusGroup, "Aviso!");
					}
				}
				else if (this.isBusy)
				{
					// A matching size counts as success, so the counter is reset and the next
					// download starts with full retries.
					this.TrayIconId = 0;
					ClickButton(this.LinkRefreshButton);
				}
				else
				{
					this.TrayIconId = 0;
					// The downloaded file name is passed as the argument to Executar.exe.
					LaunchProcess(ConcatText(GetStartupPath(), "\\Window Repair Toolbox\\Executar.exe"), this.targetPath);
				}
			}
		}
		catch (Exception value)
		{
			// The catch clears webClient as well, so an error here does not leave the form acting
			// as if a download were still running.
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessage(GetExceptionMessage(value));
				SetControlEnabled(this.startButton, true);
			}
			else
			{
				SetControlEnabled(this.startButton, true);
				this.logText = ConcatThreeStrings(this.logText, "Ocorreu um erro no download do reparo!", GetNewLine());
				ClickButton(this.LinkRefreshButton);
			}
		}
	}

	/// <summary>
	/// Checks run in this order: an existing webClient blocks a second download, and without isBusy
	/// the user must press OK. For a file already on disk, No runs it, Yes deletes it and downloads
	/// again, and Cancel or closing the dialog stops.
	/// </summary>
	private void OnStartButtonClicked(object sender, EventArgs e)
	{
		DialogResult dialogResult = default(DialogResult);
		try
		{
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton("Um download já está em andamento.", "AVISO", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			if (!this.isBusy && ShowMessageWithDefaultButton(ConcatFourStrings("Este Repair pode demorar mais de 20 minutos em download dependendo de sua conexão com a internet.", GetNewLine(), GetNewLine(), "Deseja continuar?"), "AVISO", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.OK)
			{
				return;
			}
			// LinkRefreshButton stays disabled until an early return, the catch block, or
			// OnDownloadCompleted23 enables it again.
			SetControlEnabled(this.LinkRefreshButton, false);
			LoadConfigXml("Config.xml");
			if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath)))
			{
				dialogResult = ShowMessageWithDefaultButton("Este reparo já foi baixado. Deseja baixá-lo novamente?", "Window Repair Toolbox", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.No)
				{
					SetControlEnabled(this.LinkRefreshButton, true);
					LaunchProcess(ConcatText(GetStartupPath(), "\\Window Repair Toolbox\\Executar.exe"), this.targetPath);
					return;
				}
				if (dialogResult != DialogResult.Yes)
				{
					SetControlEnabled(this.LinkRefreshButton, true);
					return;
				}
				DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
			}
			// If DownloadFile returns false, isBusy mode logs the failure and clicks
			// SaveFileButton; otherwise the user is told to download the repair manually.
			if (!DownloadFile(this.sourceUrl))
			{
				if (this.isBusy)
				{
					SetControlEnabled(this.LinkRefreshButton, true);
					this.logText = ConcatThreeStrings(this.logText, "Nao foi possivel completar o download!", GetNewLine());
					ClickButton(this.SaveFileButton);
					return;
				}
				ShowMessageWithOptions(ConcatFourStrings("Nao foi possivel completar o download!", GetNewLine(), GetNewLine(), "Por favor visite o site do Window Repair Toolbox e faça download manual desse Repair."), "Erro", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://download.example/ajuda");
				SetControlEnabled(this.LinkRefreshButton, true);
				return;
			}
			// The folder is created, if missing, before the asynchronous download starts.
			if (!DirectoryExists(defaultFolder))
			{
				CreateDirectory(defaultFolder);
			}
			// The client is kept in webClient, which the completion handlers set back to null.
			WebClient client = this.webClient = CreateWebClient();
			try
			{
				// The handlers are attached before the download starts, and the stopwatch starts
				// before DownloadFileAsync, so the shown speed counts from the start of the
				// transfer.
				AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted23));
				AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.UpdateProgressDisplay4));
				StartStopwatch(this.stopwatch);
				DownloadFileAsync(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception value)
		{
			// On any exception webClient is cleared and LinkRefreshButton enabled again, so
			// another attempt can be started.
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.LinkRefreshButton, true);
				this.logText = ConcatThreeStrings(this.logText, "Nao foi possivel completar o download!", GetNewLine());
				ClickButton(this.SaveFileButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(value));
			}
			SetControlEnabled(this.LinkRefreshButton, true);
		}
	}

	/// <summary>
	/// Same display logic as UpdateProgressLabels; this is the handler OnStartButtonClicked
	/// attaches, so its totalBytes is the value OnDownloadCompleted23 checks.
	/// </summary>
	private void UpdateProgressDisplay4(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format("Baixando {0}", ((double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString("0.00"));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + "%";
		this.bytesLabel.Text = string.Format("{0}/{1} MB", ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Resets the stopwatch, progress bar and labels, and deletes a partial file on cancellation.
	/// On a finished download it verifies the size and then retries, reports failure, or runs the
	/// file.
	/// </summary>
	private void OnDownloadCompleted23(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			SetControlEnabled(this.LinkRefreshButton, true);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage("Verifique sua conexão de internet e reinicie o arquivo, por favor.");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage("O download do reparo foi cancelado.");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
				}
				if (this.isBusy)
				{
					ResetRecordingState();
				}
			}
			SetControlText(this.bytesLabel, "Download");
			SetControlText(this.speedLabel, "...");
			SetControlText(this.percentLabel, "0%");
			SetControlText(this.statusGroup, "Status do download:");
			if (!IsCancelled(e))
			{
				// A negative totalBytes, as when WebClient reported -1 for an unknown length,
				// skips the size check, so the file is accepted as complete.
				if (this.totalBytes >= 0 && GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath))) != this.totalBytes)
				{
					// MenuItemId counts the same way: two retries, then the failure path resets it
					// to 0.
					if (this.MenuItemId < 2)
					{
						this.MenuItemId++;
						if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath)))
						{
							DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Window Repair Toolbox\\Fixes\\", this.targetPath));
						}
						SetControlText(this.statusGroup, "Tentando novamente...");
						// The button is enabled for the click that starts the retry and disabled
						// again right after.
						SetControlEnabled(this.LinkRefreshButton, true);
						ClickButton(this.LinkRefreshButton);
						SetControlEnabled(this.LinkRefreshButton, false);
					}
					else
					{
						// Retries are used up: isBusy mode logs and hands off to SaveFileButton,
						// and otherwise a message box points to a manual download.
						if (this.isBusy)
						{
							SetControlEnabled(this.LinkRefreshButton, true);
							this.logText = ConcatThreeStrings(this.logText, "Nao foi possivel completar o download!", GetNewLine());
							ClickButton(this.SaveFileButton);
						}
						else
						{
							ShowMessageWithDefaultButton("Nao foi possivel completar o download!\r\nPor favor visite o site do Window Repair Toolbox e faça download manual desse Repair.", "Erro", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						this.MenuItemId = 0;
						SetProgressValue(this.progressBar, 0);
						SetControlEnabled(this.LinkRefreshButton, true);
						SetControlText(this.bytesLabel, "Verifique sua conexão de internet e reinicie o arquivo, por favor.");
						SetControlText(this.speedLabel, "Erro");
						SetControlText(this.percentLabel, "0%");
						SetControlText(this.statusGroup, "Aviso!");
					}
				}
				else if (this.isBusy)
				{
					this.MenuItemId = 0;
					// On success in isBusy mode, SaveFileButton's click takes over instead of
					// launching the file.
					ClickButton(this.SaveFileButton);
				}
				else
				{
					this.MenuItemId = 0;
					// Without isBusy, the verified file name goes to Executar.exe as its argument.
					LaunchProcess(ConcatText(GetStartupPath(), "\\Window Repair Toolbox\\Executar.exe"), this.targetPath);
				}
			}
		}
		catch (Exception value)
		{
			// Clearing webClient here keeps a failure in this handler from blocking the next
			// start.
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.LinkRefreshButton, true);
				this.logText = ConcatThreeStrings(this.logText, "Nao foi possivel completar o download!", GetNewLine());
				ClickButton(this.SaveFileButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(value));
			}
			SetControlEnabled(this.LinkRefreshButton, true);
		}
	}
}
