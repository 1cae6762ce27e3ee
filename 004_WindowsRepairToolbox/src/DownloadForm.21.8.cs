/*
 * Runs a chain of optional downloads, each gated by a checkbox: after the fetch stage, the
 * cleanup, copy and check downloads follow in that order, and StartVersionCheck comes last. Each
 * start method calls ReadPrimaryConfig with a stage key, then begins an async WebClient download
 * built from the sourceUrl and fileName fields. The progress handlers update the labels and store
 * totalBytes. The completion handlers compare the saved file's length with totalBytes, then either
 * retry the stage, give up and reset the form, or log the result and start the next stage.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	#region Download link fetched
	/// <summary>
	/// Completion handler for the fetch stage. It reports cancellation, checks the file size, and
	/// then retries the fetch or hands off to StartCleanupDownload.
	/// </summary>
	private void HandleFetchCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try {
			// The stopwatch is reset here so the next stage's speed readout starts from zero
			// elapsed time.
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);

			// The message depends on connectivity. On any cancellation the !IsCancelled block
			// below is skipped, so the chain stops after the labels are reset.
			if (IsCancelled(e) && !HasInternetConnection()) {
				ShowMessage(Module.ResolveText<string>(3463315724u));
			}
			else if (IsCancelled(e) && HasInternetConnection()) {
				ShowMessage(Module.ResolvePath<string>(944043065u));
			}

			// The labels are reset before the size check, so they are cleared whether the stage
			// succeeds, retries or gives up.
			SetControlText(sizeLabel, Module.ResolveCaption<string>(1811476046u));
			SetControlText(speedLabel, Module.ResolveText<string>(2778810096u));
			SetControlText(percentLabel, Module.ResolvePath<string>(1004925599u));
			SetControlText(statusGroup, Module.ResolveStatus<string>(714904805u));

			if (!IsCancelled(e)) {
				// totalBytes holds the size reported by the last progress event. For example, a
				// 4,000,000-byte file against a reported 5,242,880 counts as incomplete.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1039093740u), fileName))) != totalBytes) {
					// The counter goes 0→1 and 1→2, allowing two retries, so the stage gets three
					// attempts in all. After the third failure the counter returns to 0, so a
					// later run starts with fresh retries.
					if (counterIndex2 < 2) {
						counterIndex2++;
						if (File.Exists(Application.StartupPath + Module.ResolveStatus<string>(1671972055u) + fileName)) {
							File.Delete(Application.StartupPath + Module.ResolvePath<string>(4176520793u) + fileName);
						}
						statusGroup.Text = Module.ResolveText<string>(3705231474u);
						// The partial file was deleted above, so the new attempt writes a fresh
						// file and ends back in this handler.
						FetchDownloadLink();     // try again
					}
					else {
						MessageBox.Show(Module.ResolveText<string>(3001376265u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						counterIndex2 = 0;
						progressBar.Value = 0;
						sizeLabel.Text = Module.ResolveFormat<string>(701045232u);
						speedLabel.Text = Module.ResolveText<string>(2778810096u);
						percentLabel.Text = Module.ResolveText<string>(3343629079u);
						statusGroup.Text = Module.ResolveCaption<string>(1484533162u);
						ResetForm();
					}
				}
				else {
					// Success path: a timestamped entry is written to the log before the next
					// stage starts.
					StreamWriter repair_action_log = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3102624373u)), true);
					repair_action_log.WriteLine(Module.ResolveText<string>(4277691987u), DateTime.Now.ToShortTimeString());
					repair_action_log.WriteLine("");
					repair_action_log.Close(); // output action to log file
					StartCleanupDownload();
				}
			}
		} catch (Exception errormsg) { MessageBox.Show(errormsg.Message); ResetForm(); }
	}
	#endregion

	#region Cleanup download
	/// <summary>
	/// Starts the cleanup download when its checkbox is ticked. Otherwise it passes straight on to
	/// StartCopyDownload, so unticked stages are skipped without breaking the chain.
	/// </summary>
	private void StartCleanupDownload()
	{
		try {
			if (IsCheckBoxChecked(CleanupCheckBox)) {
				// The status text is set only when it differs from the text the retry path
				// assigns, so a retry keeps its own status instead of being overwritten.
				if (AreStringsDifferent(GetControlText(statusGroup), Module.ResolveFormat<string>(4040329467u))) {
					SetControlText(statusGroup, Module.ResolveCaption<string>(393713669u));
				}
				StreamWriter repair_action_log = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(47259952u)), true);
				repair_action_log.WriteLine(Module.ResolveStatus<string>(1939731096u), DateTime.Now.ToShortTimeString());
				repair_action_log.Close(); // output action to log file
				ReadPrimaryConfig(Module.ResolveStatus<string>(92424366u));

				// The client is also stored in webClient. Both handlers are attached before
				// DownloadFileAsync, so no progress or completion event is raised before they are
				// in place.
				using (WebClient client = webClient = new WebClient())
				{
					webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(HandleCleanupCompleted);
					webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(HandleCleanupProgress);
					// Started here and reset in HandleCleanupCompleted. The progress handler
					// divides by this elapsed time.
					stopwatch.Start();  //timer on for elapsed time like a stopwatch.
					webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.ResolveCaption<string>(390896110u) + fileName);
				}
			}
			else {
				StartCopyDownload();
			}
		} catch (Exception errormsg) { webClient = null; MessageBox.Show(errormsg.Message); ResetForm(); }
	}

	/// <summary>
	/// Speed in KB/s is bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes after
	/// 4 s gives 512.
	/// </summary>
	private void HandleCleanupProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		//  progress bar output
		speedLabel.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveStatus<string>(1204244389u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
		// Sizes are shown in MB. For example, 5,242,880 bytes / 1024 / 1024 = 5.
		sizeLabel.Text = string.Format(Module.ResolvePath<string>(2407972530u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)));
		// Overwritten on every event, so the completion handler compares the file against the
		// latest reported total.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Same flow as HandleFetchCompleted, but it uses counterIndex3 and retries
	/// StartCleanupDownload. On success it moves on to StartCopyDownload.
	/// </summary>
	private void HandleCleanupCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try {
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);

			if (IsCancelled(e) && !HasInternetConnection()) {
				ShowMessage(Module.ResolveText<string>(3463315724u));
			}
			else if (IsCancelled(e) && HasInternetConnection()) {
				ShowMessage(Module.ResolveFormat<string>(2263131682u));
			}

			SetControlText(sizeLabel, Module.ResolveText<string>(3925255183u));
			SetControlText(speedLabel, Module.ResolvePath<string>(3016797870u));
			SetControlText(percentLabel, Module.ResolveFormat<string>(1523748056u));
			SetControlText(statusGroup, Module.ResolvePath<string>(1524763531u));

			if (!IsCancelled(e)) {
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(667739856u), fileName))) != totalBytes) {
					// Two retries are allowed, as in the fetch stage. The counter is cleared only
					// when the stage gives up.
					if (counterIndex3 < 2) {
						counterIndex3++;
						if (File.Exists(Application.StartupPath + Module.ResolveText<string>(667230319u) + fileName)) {
							File.Delete(Application.StartupPath + Module.ResolveCaption<string>(390896110u) + fileName);
						}
						statusGroup.Text = Module.ResolveFormat<string>(4040329467u);
						StartCleanupDownload();     // try again
					}
					else {
						MessageBox.Show(Module.ResolveCaption<string>(1580383188u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						counterIndex3 = 0;
						progressBar.Value = 0;
						sizeLabel.Text = Module.ResolveFormat<string>(701045232u);
						speedLabel.Text = Module.ResolveStatus<string>(1391431720u);
						percentLabel.Text = Module.ResolvePath<string>(1004925599u);
						statusGroup.Text = Module.ResolveCaption<string>(1484533162u);
						ResetForm();
					}
				}
				else {
					StreamWriter repair_action_log = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(47259952u)), true);
					repair_action_log.WriteLine(Module.ResolveFormat<string>(3043580857u), DateTime.Now.ToShortTimeString());
					repair_action_log.WriteLine("");
					repair_action_log.Close(); // output action to log file
					StartCopyDownload();
				}
			}
		} catch (Exception errormsg) { MessageBox.Show(errormsg.Message); ResetForm(); }
	}
	#endregion

	#region Copy download
	/// <summary>
	/// Copy stage. When CopyCheckBox is unticked it goes straight to StartCheckDownload.
	/// </summary>
	private void StartCopyDownload()
	{
		if (IsCheckBoxChecked(CopyCheckBox)) {
			try {
				if (AreStringsDifferent(GetControlText(statusGroup), Module.ResolveStatus<string>(3447056376u))) {
					SetControlText(statusGroup, Module.ResolveText<string>(2258807744u));
				}
				StreamWriter repair_action_log = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(384058797u)), true);
				repair_action_log.WriteLine(Module.ResolveStatus<string>(2677176457u), DateTime.Now.ToShortTimeString());
				repair_action_log.Close(); // output action to log file

				// OS bitness selects both the config key passed to ReadPrimaryConfig and the
				// destination folder. Both branches share the same handlers.
				if (Environment.Is64BitOperatingSystem) {
					ReadPrimaryConfig(Module.ResolveStatus<string>(224602575u));
					using (WebClient client = webClient = new WebClient())
					{
						webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(HandleCopyCompleted);
						webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(HandleCopyProgress);
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.ResolveFormat<string>(510049733u) + fileName);
					}
				}
				else {
					ReadPrimaryConfig(Module.ResolveFormat<string>(3497510822u));
					using (WebClient client = webClient = new WebClient())
					{
						webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(HandleCopyCompleted);
						webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(HandleCopyProgress);
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.ResolveStatus<string>(2734658918u) + fileName);
					}
				}
			} catch (Exception errormsg) { webClient = null; MessageBox.Show(errormsg.Message); ResetForm(); }
		}
		else {
			StartCheckDownload();
		}
	}

	/// <summary>
	/// Same calculations as HandleCleanupProgress. Its totalBytes value feeds the size check in
	/// HandleCopyCompleted.
	/// </summary>
	private void HandleCopyProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		//  progress bar output
		speedLabel.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
		sizeLabel.Text = string.Format(Module.ResolveFormat<string>(3417570415u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveStatus<string>(3311442182u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)));
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Verifies the copy download using counterIndex4. It retries through StartCopyDownload, or
	/// logs and continues to StartCheckDownload.
	/// </summary>
	private void HandleCopyCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try {
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);

			if (IsCancelled(e) && !HasInternetConnection()) {
				ShowMessage(Module.ResolveCaption<string>(2039751345u));
			}
			else if (IsCancelled(e) && HasInternetConnection()) {
				ShowMessage(Module.ResolveFormat<string>(2263131682u));
			}

			SetControlText(sizeLabel, Module.ResolveStatus<string>(2803926665u));
			SetControlText(speedLabel, Module.ResolveStatus<string>(1391431720u));
			SetControlText(percentLabel, Module.ResolveFormat<string>(1523748056u));
			SetControlText(statusGroup, Module.ResolvePath<string>(1524763531u));

			if (!IsCancelled(e)) {
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(852925392u), fileName))) != totalBytes) {
					// Gives three attempts in all, as in the other stages. Each stage keeps its
					// own counter, so failures in one do not use up another's retries.
					if (counterIndex4 < 2) {
						counterIndex4++;
						if (File.Exists(Application.StartupPath + Module.ResolveText<string>(2310247506u) + fileName)) {
							File.Delete(Application.StartupPath + Module.ResolvePath<string>(852925392u) + fileName);
						}
						statusGroup.Text = Module.ResolveStatus<string>(3447056376u);
						StartCopyDownload();     // try again
					}
					else {
						MessageBox.Show(Module.ResolveFormat<string>(385664986u), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						counterIndex4 = 0;
						progressBar.Value = 0;
						sizeLabel.Text = Module.ResolvePath<string>(3108121671u);
						speedLabel.Text = Module.ResolvePath<string>(3016797870u);
						percentLabel.Text = Module.ResolveFormat<string>(1523748056u);
						statusGroup.Text = Module.ResolveStatus<string>(714904805u);
						ResetForm();
					}
				}
				else {
					StreamWriter repair_action_log = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(3102624373u)), true);
					repair_action_log.WriteLine(Module.ResolveStatus<string>(3979619796u), DateTime.Now.ToShortTimeString());
					repair_action_log.WriteLine("");
					repair_action_log.Close(); // output action to log file
					StartCheckDownload();
				}
			}
		} catch (Exception errormsg) { MessageBox.Show(errormsg.Message); ResetForm(); }
	}
	#endregion

	#region Check download
	/// <summary>
	/// Check stage, gated by OptionAutoStart. When unticked, the chain ends by running
	/// StartVersionCheck directly.
	/// </summary>
	private void StartCheckDownload()
	{
		if (IsCheckBoxChecked(OptionAutoStart)) {
			try {
				// Unlike the other stages, the config is read before the status text is updated.
				// Neither step depends on the other.
				ReadPrimaryConfig(Module.ResolveFormat<string>(2468050886u));
				if (AreStringsDifferent(GetControlText(statusGroup), Module.ResolveFormat<string>(1728667260u))) {
					SetControlText(statusGroup, Module.ResolveStatus<string>(24633950u));
				}

				// The client is assigned to webClient before the handlers are attached. The
				// finally block disposes it once the async download has been started.
				WebClient client = CreateWebClient();
				webClient = client;
				try {
					// Completion goes to HandleCheckCompleted2, which decides what follows this
					// stage.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleCheckCompleted2));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleCheckProgress));
					StartStopwatch(stopwatch);
					DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3525599499u), fileName));
				} finally {
					if (client != null) { DisposeResource(client); }
				}
			} catch (Exception errormsg) { webClient = null; ShowMessage(GetExceptionMessage(errormsg)); ResetForm(); }
		}
		else {
			StartVersionCheck();
		}
	}

	/// <summary>
	/// Progress for the check download. It uses the same speed and MB formulas as the other stages
	/// and stores totalBytes for the size comparison.
	/// </summary>
	private void HandleCheckProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		//  progress bar output
		speedLabel.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolvePath<string>(3296266571u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
		sizeLabel.Text = string.Format(Module.ResolveStatus<string>(486452292u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)));
		totalBytes = e.TotalBytesToReceive;
	}
	#endregion
}
