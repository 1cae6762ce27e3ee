/*
 * Runs the download of one tool on this form. A start handler prepares a folder under the
 * application's startup path, checks the source with DownloadWithHeader and begins an asynchronous
 * WebClient download. A progress handler fills in the speed, percent and size labels and records
 * the expected byte count. A completion handler cleans up after a cancelled download, retries or
 * gives up when the saved file has the wrong size, and otherwise extracts the result on a
 * background worker. The handlers share webClient, stopwatch, totalBytes, the OffsetY retry
 * counter and the isBusy flag; when isBusy is set, failures go into logText and are passed on by
 * clicking a button instead of showing a message box.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Management;
using System.Windows.Forms;


public partial class DownloadForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Picks one of three paths: cancelled with no connection, cancelled with a connection, or not
	/// cancelled. For a download that was not cancelled, it checks the size of the saved file to
	/// decide whether to extract it, retry or give up.
	/// </summary>
	void OnDownloadCompleted9(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// webClient is cleared on every path, including the catch block, so the field never
			// keeps pointing at the finished client.
			ResetStopwatch(stopwatch);
			webClient = null;
			// The two cancelled branches differ only in the message and the speed label text. Both
			// delete the partial file, reset the progress controls and re-enable ToolButtonTwo.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bv<string>(1441282047u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(4182873072u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2964896008u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
				SetControlText(speedLabel2, Module.bw<string>(933747176u));
				SetControlText(percentLabel2, Module.bv<string>(3087092840u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetRecordingState();
				}
				SetControlEnabled(ToolButtonTwo, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bu<string>(4141330352u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2964896008u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2964896008u), fileName));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
				SetControlText(speedLabel2, Module.bs<string>(3939600832u));
				SetControlText(percentLabel2, Module.bv<string>(3087092840u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetRecordingState();
				}
				SetControlEnabled(ToolButtonTwo, true);
			}
			else if (!IsCancelled(e))
			{
				// totalBytes holds the last TotalBytesToReceive reported by OnDownloadProgress2.
				// For example, if 10,485,760 bytes were announced but only 9,000,000 are on disk,
				// the file counts as short and the retry logic runs.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2494130286u), fileName))) != totalBytes)
				{
					// OffsetY counts retries. At 0 or 1 another attempt is made, so a download can
					// be tried three times in all. After that the user is told, or the failure is
					// logged when isBusy is set, and the counter goes back to 0 for the next
					// download.
					if (OffsetY >= 2)
					{
						if (!isBusy)
						{
							ShowMessageWithDefaultButton(
								Module.bt<string>(3204460088u),
								Module.bv<string>(4036657852u),
								System.Windows.Forms.MessageBoxButtons.OK,
								System.Windows.Forms.MessageBoxIcon.Hand,
								System.Windows.Forms.MessageBoxDefaultButton.Button1);
						}
						else
						{
							SetControlEnabled(ToolButtonTwo, true);
							logText = ConcatThreeStrings(logText, Module.bu<string>(2047816083u), GetNewLine());
							ClickButton(LinkDeleteButton);
						}
						OffsetY = 0;
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bu<string>(542910478u));
						SetControlText(speedLabel2, Module.bs<string>(3939600832u));
						SetControlText(percentLabel2, Module.bt<string>(1241430882u));
						SetControlText(messageLabel, "");
						SetControlEnabled(ToolButtonTwo, true);
					}
					else
					{
						// Before a retry, the attempt is counted and the folder under the startup
						// path is removed. ToolButtonTwo is then enabled just long enough for the
						// programmatic click and disabled again.
						OffsetY++;
						if (DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(722665997u))))
						{
							DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(1881979526u)), true);
						}
						SetControlText(messageLabel, Module.bu<string>(434188736u));
						SetControlEnabled(ToolButtonTwo, true);
						ClickButton(ToolButtonTwo);
						SetControlEnabled(ToolButtonTwo, false);
					}
				}
				else
				{
					// When the size matches, ExtractEntries3 runs on a BackgroundWorker so the
					// form stays responsive, and OnCleanupCompleted handles its completion.
					SetControlText(statusLabel, Module.bw<string>(1536822118u));
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractEntries3));
					AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnCleanupCompleted));
					RunWorkerAsync(worker);
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception in the checks above ends up here. The form is reset to idle and either
			// the message is shown or, when isBusy is set, the failure is logged and handed on
			// through LinkDeleteButton.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ToolButtonTwo, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(316935022u), GetNewLine());
				ClickButton(LinkDeleteButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(ToolButtonTwo, true);
		}
	}

	/// <summary>
	/// Prepares the target folder for the current OS bitness, checks the source, then starts the
	/// file download. Completion goes to OnInitialized and progress goes to OnDownloadProgress2.
	/// </summary>
	void OnStartClick2(object sender, EventArgs e)
	{
		try
		{
			// Only one download may run through webClient at a time, so a second start is refused
			// with a warning.
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(
					Module.bt<string>(1963726378u),
					Module.bw<string>(724462111u),
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Exclamation,
					System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			// LinkDeleteButton stays disabled while the start runs. Every early return and the
			// catch block re-enable it.
			SetControlEnabled(LinkDeleteButton, false);
			// The 64-bit and 32-bit branches do the same steps with different config names, folder
			// names and message texts.
			if (Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bv<string>(2262048359u));
				if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(244050849u))))
				{
					CreateDirectory(ConcatText(GetStartupPath(), Module.bs<string>(866879898u)));
				}
				else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1421168487u), targetPath)))
				{
					DialogResult dialogResult = ShowMessageWithDefaultButton(
						Module.bu<string>(4084714389u),
						Module.bu<string>(2366237303u),
						System.Windows.Forms.MessageBoxButtons.YesNoCancel,
						System.Windows.Forms.MessageBoxIcon.Question,
						System.Windows.Forms.MessageBoxDefaultButton.Button1);
					// No launches the copy already in the folder with targetPath instead of
					// downloading. Cancel, or closing the dialog, leaves everything as it was.
					// Only Yes falls through to delete and recreate the folder for a fresh
					// download.
					if (dialogResult == System.Windows.Forms.DialogResult.No)
					{
						SetControlEnabled(LinkDeleteButton, true);
						LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(866879898u)), targetPath);
						return;
					}
					if (dialogResult != System.Windows.Forms.DialogResult.Yes)
					{
						SetControlEnabled(LinkDeleteButton, true);
						return;
					}
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(866879898u)), true);
					CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2121795793u)));
				}
			}
			else
			{
				LoadConfigXml(Module.bu<string>(3440910927u));
				if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bu<string>(3696393343u))))
				{
					CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2121795793u)));
				}
				else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4021073593u), targetPath)))
				{
					DialogResult dialogResult = ShowMessageWithDefaultButton(
						Module.bv<string>(167657971u),
						Module.bt<string>(2603496073u),
						System.Windows.Forms.MessageBoxButtons.YesNoCancel,
						System.Windows.Forms.MessageBoxIcon.Question,
						System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (dialogResult == System.Windows.Forms.DialogResult.No)
					{
						SetControlEnabled(LinkDeleteButton, true);
						LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(3696393343u)), targetPath);
						return;
					}
					if (dialogResult != System.Windows.Forms.DialogResult.Yes)
					{
						SetControlEnabled(LinkDeleteButton, true);
						return;
					}
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bu<string>(3696393343u)), true);
					CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(3036742810u)));
				}
			}
			// DownloadWithHeader must return true before any file transfer starts. On failure the
			// user gets a message, or, when isBusy is set, the failure is logged and handed on
			// through LinkEditButton.
			if (Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bu<string>(980103481u));
				if (!DownloadWithHeader(sourceUrl, Module.bt<string>(3746960659u)))
				{
					if (!isBusy)
					{
						ShowMessageWithOptions(
							ConcatFourStrings(Module.bv<string>(1122876028u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)),
							Module.bu<string>(2446970154u),
							MessageBoxButtons.OK,
							MessageBoxIcon.Hand,
							MessageBoxDefaultButton.Button1, default(MessageBoxOptions),
							Module.bw<string>(1350521192u));
						SetControlEnabled(LinkDeleteButton, true);
						return;
					}
					SetControlEnabled(LinkDeleteButton, true);
					logText = ConcatThreeStrings(logText, Module.bv<string>(1862971293u), GetNewLine());
					ClickButton(LinkEditButton);
					return;
				}
			}
			else
			{
				LoadConfigXml(Module.bv<string>(4193721777u));
				if (!DownloadWithHeader(sourceUrl, Module.bt<string>(3746960659u)))
				{
					if (!isBusy)
					{
						ShowMessageWithOptions(
							ConcatFourStrings(Module.bw<string>(428895189u), GetNewLine(), GetNewLine(), Module.bv<string>(3426736163u)),
							Module.bt<string>(2301590718u),
							MessageBoxButtons.OK,
							MessageBoxIcon.Hand,
							MessageBoxDefaultButton.Button1, default(MessageBoxOptions),
							Module.bs<string>(756803136u));
						SetControlEnabled(LinkDeleteButton, true);
						return;
					}
					SetControlEnabled(LinkDeleteButton, true);
					logText = ConcatThreeStrings(logText, Module.bv<string>(1862971293u), GetNewLine());
					ClickButton(LinkEditButton);
					return;
				}
			}
			// The new client is stored in webClient before the download begins. Its headers and
			// both event handlers are attached before DownloadFileAsync is called, and the
			// stopwatch starts just before the transfer so the speed figure covers only the
			// transfer.
			if (Is64BitOperatingSystem())
			{
				LoadConfigXml(Module.bv<string>(2262048359u));
				WebClient client = webClient = CreateWebClient();
				try
				{
					AddNameValue(GetWebHeaders(webClient), Module.bs<string>(3516616498u), Module.bv<string>(2988087782u));
					AddNameValue(GetWebHeaders(webClient), Module.bs<string>(743427578u), userAgent);
					AddNameValue(GetWebHeaders(webClient), Module.bt<string>(3477388645u), Module.bt<string>(3746960659u));
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnInitialized));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress2));
					StartStopwatch(stopwatch);
					DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2388658274u), fileName));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
			else
			{
				LoadConfigXml(Module.bs<string>(3910436650u));
				WebClient client = webClient = CreateWebClient();
				try
				{
					AddNameValue(GetWebHeaders(webClient), Module.bw<string>(358146658u), Module.bw<string>(3594747531u));
					AddNameValue(GetWebHeaders(webClient), Module.bt<string>(3124002033u), userAgent);
					AddNameValue(GetWebHeaders(webClient), Module.bv<string>(3565466077u), Module.bu<string>(2860046269u));
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnInitialized));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress2));
					StartStopwatch(stopwatch);
					DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2388658274u), fileName));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// On an exception webClient is cleared. When isBusy is set, the handler logs the error
			// and clicks LinkEditButton, returning before the message box that is shown otherwise.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(LinkDeleteButton, true);
				logText = ConcatThreeStrings(logText, Module.bv<string>(1862971293u), GetNewLine());
				ClickButton(LinkEditButton);
				return;
			}
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(LinkDeleteButton, true);
		}
	}

	/// <summary>
	/// Runs for each progress event of the download started in OnStartClick2. It updates the labels
	/// and bar and stores the announced total size for the completion check.
	/// </summary>
	void OnDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received / 1024 / seconds since the stopwatch started. For
		// example, 2,048,000 bytes after 4 s gives 2000 / 4 = 500.
		speedLabel2.Text = string.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
		// Sizes are shown in MB by dividing by 1024 twice. For example, 5,242,880 bytes shows as 5
		// and 10,485,760 as 10.
		bytesLabel2.Text = string.Format(Module.bv<string>(1959226599u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)));
		// Saved on every event so the completion handler can compare it with the length of the
		// file on disk.
		totalBytes = e.TotalBytesToReceive;
	}
}
