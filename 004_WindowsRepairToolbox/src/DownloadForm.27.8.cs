/*
 * Runs the form's two downloads and shows their progress and results. A start button handler
 * downloads the file for the selected list entry into a folder under the startup path, and a link
 * handler downloads a file to the desktop. Both run a few checks, disable their trigger control,
 * and create a WebClient stored in the shared webClient field. They attach progress and completion
 * handlers and start the shared stopwatch before starting the async download. The progress
 * handlers write speed, percent and size into labels shared by both flows. The completion handlers
 * clear webClient, reset the stopwatch and labels, and re-enable the trigger.
 */
#pragma warning disable 1591

public partial class DownloadForm : global::System.Windows.Forms.Form
{
	private void StartDownload(object sender, global::System.EventArgs e)
	{
		try
		{
			// This check runs before actionButton5 is disabled, so its early return has nothing to
			// restore.
			if (!FileExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2870129121u))))
			{
				ShowMessageWithDefault(Module.ResolveStatus<string>(3402836532u), Module.ResolveStatus<string>(802863170u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveCaption<string>(2251121290u), Module.ResolveFormat<string>(3292591618u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			// From here on, each early return and the catch block re-enable actionButton5. On the
			// success path it stays disabled until OnDownloadCompleted20 turns it back on.
			SetControlEnabled(actionButton5, false);
			// This is called with the selected item's text before fileName and sourceUrl are read
			// below.
			ReadSecondaryConfig(GetItemText(fileList, GetSelectedIndex(fileList)));
			// When the folder has to be created, the existing-file prompt is skipped, because no
			// earlier download can be inside it.
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(4280351071u))))
			{
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(1000125094u)));
			}
			else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(1108043141u), fileName)))
			{
				// No opens the existing file and skips the download. Cancel, or any answer other
				// than Yes, restores the button and stops. Yes deletes the old file and falls
				// through to download it again.
				global::System.Windows.Forms.DialogResult answer = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveCaption<string>(4277423391u), global::System.Windows.Forms.MessageBoxButtons.YesNoCancel, global::System.Windows.Forms.MessageBoxIcon.Question, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				if (answer == global::System.Windows.Forms.DialogResult.No)
				{
					SetControlEnabled(actionButton5, true);
					LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(320934315u), fileName));
					return;
				}
				if (answer != global::System.Windows.Forms.DialogResult.Yes)
				{
					SetControlEnabled(actionButton5, true);
					return;
				}
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(2022294822u), fileName));
			}
			if (!CanOpenUrl(sourceUrl))
			{
				ShowMessageWithDefault(Module.ResolveText<string>(3107318061u), Module.ResolvePath<string>(3473416875u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				SetControlEnabled(actionButton5, true);
				return;
			}
			global::System.Net.WebClient client;
			// The field and the local hold the same instance. The completion handler and the catch
			// block set the field back to null.
			webClient = (client = CreateWebClient());
			try
			{
				// The handlers are attached, and the stopwatch started, before the transfer
				// begins. This way every progress event and the completion are handled, and the
				// speed is measured from the start of the transfer.
				AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted20);
				AddDownloadProgressHandler(webClient, OnDownloadProgressChanged18);
				StartStopwatch(stopwatch);
				DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(320934315u), fileName));
			}
			finally
			{
				if (client != null)
				{
					DisposeResource(client);
				}
			}
		}
		catch (global::System.Exception ex)
		{
			// The field is cleared and the button restored so that a failed start leaves the form
			// ready for another try.
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(actionButton5, true);
		}
	}

	/// <summary>
	/// Speed is bytes received, divided by 1024, divided by the elapsed seconds. For example,
	/// 2,097,152 bytes after 4 seconds gives 512. Sizes are bytes divided by 1024 twice, so
	/// 5,242,880 bytes becomes 5 before formatting.
	/// </summary>
	private void OnDownloadProgressChanged18(object sender, global::System.Net.DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.ResolveFormat<string>(842379692u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
		progressBar.Value = e.ProgressPercentage;
		global::System.Windows.Forms.Label label = percentLabel;
		int percent = e.ProgressPercentage;
		label.Text = percent.ToString() + Module.ResolveCaption<string>(3623590643u);
		sizeLabel.Text = string.Format(Module.ResolveFormat<string>(3417570415u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveCaption<string>(4074506123u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveStatus<string>(3311442182u)));
	}

	/// <summary>
	/// Shared state is reset first, so the form is idle again before any message is shown.
	/// </summary>
	private void OnDownloadCompleted20(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(actionButton5, true);
			if (IsCancelled(e))
			{
				// When the download was cancelled, the message shown depends on whether
				// HasInternetConnection reports a connection.
				if (HasInternetConnection())
				{
					ShowMessage(Module.ResolveText<string>(2026057585u));
				}
				else
				{
					ShowMessage(Module.ResolveCaption<string>(2039751345u));
				}
			}
			SetControlText(sizeLabel, Module.ResolvePath<string>(3108121671u));
			SetControlText(speedLabel, Module.ResolveCaption<string>(3167040045u));
			SetControlText(percentLabel, Module.ResolveStatus<string>(318918225u));
			SetControlText(statusGroup, Module.ResolveText<string>(3133796435u));
			// The downloaded file is launched only when the download was neither cancelled nor
			// ended with an error.
			if (!IsCancelled(e) && e.Error == null)
			{
				LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(320237712u), fileName));
			}
		}
		catch (global::System.Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(actionButton5, true);
		}
	}

	/// <summary>
	/// Works like StartDownload, except that linkLabel is the control disabled and restored, and
	/// the target is a fixed file on the desktop.
	/// </summary>
	private void OnLinkClicked4(object sender, global::System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveFormat<string>(277041852u), Module.ResolveText<string>(57594705u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(linkLabel, false);
			// Only a fixed resolved address is checked here. No list selection or config read is
			// involved.
			if (!CanOpenUrl(Module.ResolvePath<string>(3519319396u)))
			{
				ShowMessageWithDefault(ConcatFourStrings(Module.ResolveStatus<string>(3943749253u), GetNewLine(), GetNewLine(), Module.ResolveFormat<string>(3085184698u)), Module.ResolvePath<string>(3473416875u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				SetControlEnabled(linkLabel, true);
				return;
			}
			global::System.Net.WebClient client;
			webClient = (client = CreateWebClient());
			try
			{
				AddDownloadFileCompletedHandler(webClient, OnLinkDownloadCompleted);
				AddDownloadProgressHandler(webClient, OnLinkDownloadProgressChanged);
				StartStopwatch(stopwatch);
				// The destination is the desktop folder path joined with a resolved file name. No
				// folder is created and no overwrite prompt is shown first.
				DownloadFileAsyncToPath(webClient, CreateUri(Module.ResolveFormat<string>(3384209281u)), ConcatStrings(GetSpecialFolderPath(global::System.Environment.SpecialFolder.Desktop), Module.ResolveStatus<string>(389696665u)));
			}
			finally
			{
				if (client != null)
				{
					DisposeResource(client);
				}
			}
		}
		catch (global::System.Exception ex)
		{
			webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(linkLabel, true);
		}
	}

	private void OnLinkDownloadProgressChanged(object sender, global::System.Net.DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.ResolvePath<string>(3960477147u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));
		progressBar.Value = e.ProgressPercentage;
		global::System.Windows.Forms.Label label = percentLabel;
		int percent = e.ProgressPercentage;
		label.Text = percent.ToString() + Module.ResolveFormat<string>(800720093u);
		sizeLabel.Text = string.Format(Module.ResolveStatus<string>(486452292u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveText<string>(485919922u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveFormat<string>(2678186789u)));
	}

	/// <summary>
	/// Mirrors OnDownloadCompleted20, but it restores linkLabel and does not launch anything
	/// afterwards.
	/// </summary>
	private void OnLinkDownloadCompleted(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(linkLabel, true);
			if (IsCancelled(e))
			{
				if (HasInternetConnection())
				{
					ShowMessage(Module.ResolveCaption<string>(227636748u));
				}
				else
				{
					ShowMessage(Module.ResolveText<string>(3463315724u));
				}
			}
			SetControlText(sizeLabel, Module.ResolveCaption<string>(1811476046u));
			SetControlText(speedLabel, Module.ResolveCaption<string>(3167040045u));
			SetControlText(percentLabel, Module.ResolveFormat<string>(1523748056u));
			SetControlText(statusGroup, Module.ResolveStatus<string>(714904805u));
			// When the transfer was not cancelled, a message naming the desktop folder is shown.
			// e.Error is not checked before this message.
			if (!IsCancelled(e))
			{
				ShowMessageWithDefault(ConcatLines(new string[]
				{
					Module.ResolveText<string>(1704692563u),
					GetSpecialFolderPath(global::System.Environment.SpecialFolder.Desktop),
					Module.ResolvePath<string>(1203034455u),
					GetNewLine(),
					GetNewLine(),
					Module.ResolveFormat<string>(1050027879u)
				}), Module.ResolveCaption<string>(2826327486u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
		}
		catch (global::System.Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(linkLabel, true);
		}
	}

	/// <summary>
	/// Passes a fixed resolved string to LaunchProcess. No download-state check is made first.
	/// </summary>
	private void OnAboutLinkClicked(object sender, global::System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
	{
		LaunchProcess(Module.ResolveText<string>(387121069u));
	}

	/// <summary>
	/// The designer components container is disposed only on an explicit dispose and only when it
	/// exists. The base form is disposed in every case.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			DisposeResource(components);
		}
		base.Dispose(disposing);
	}
}

#pragma warning restore 1591
