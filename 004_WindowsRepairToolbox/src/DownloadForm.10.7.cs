/*
 * Runs a download window. A start click checks its preconditions, prepares a folder under the
 * application's startup path and starts an asynchronous WebClient download. During the download, a
 * progress handler updates the speed, percent and size labels and records the expected byte count
 * in totalBytes. A completion handler compares the saved file's length with totalBytes. On a match
 * it launches a process, on a mismatch it raises MaxRetries and clicks cancelButton3 up to twice,
 * and after that it shows an error.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// A cancelled download deletes the target file when it exists and the internet check passes. A
	/// finished download counts as complete only if its length equals totalBytes.
	/// </summary>
	private void HandleDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar2, 0);
			SetControlEnabled(this.cancelButton3, true);
			if (IsCancelled(e) && this.IsInternetAvailable())
			{
				if (this.IsInternetAvailable())
				{
					ShowMessage(Module.bw<string>(3444269899u));
					if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4241096580u), this.targetPath)))
					{
						return;
					}
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4241096580u), this.targetPath));
				}
			}
			SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
			SetControlText(this.speedLabel2, Module.bt<string>(2046252179u));
			SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
			SetControlText(this.messageLabel, "");
			// The labels are reset first, so a cancelled download still clears the display, then
			// stops before any length check or retry.
			if (IsCancelled(e))
			{
				return;
			}
			// totalBytes holds TotalBytesToReceive from the last progress event, so a file of
			// exactly that length counts as complete.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2672012841u), this.targetPath))) == this.totalBytes)
			{
				SetControlEnabled(this.cancelButton3, true);
				this.LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(431737898u)), this.targetPath);
			}
			else if (this.MaxRetries < 2)
			{
				// A MaxRetries of 0 or 1 allows another attempt. Starting from 0, the first two
				// mismatches retry, and the third shows the error and sets the counter back to 0.
				this.MaxRetries++;
				if (DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(3940210110u))))
				{
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3940210110u)), true);
				}
				SetControlText(this.messageLabel, Module.bw<string>(1575339583u));
				SetControlEnabled(this.cancelButton3, true);
				ClickButton(this.cancelButton3);
				SetControlEnabled(this.cancelButton3, false);
			}
			else
			{
				ShowMessageWithDefaultButton(Module.bs<string>(2142630551u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// Resetting the counter gives a later attempt its two retries again.
				this.MaxRetries = 0;
				SetProgressValue(this.progressBar2, 0);
				SetControlEnabled(this.cancelButton3, true);
				SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
				SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
				SetControlText(this.percentLabel2, Module.bt<string>(1241430882u));
				SetControlText(this.messageLabel, "");
			}
		}
		catch (Exception ex)
		{
			// Clearing the field and re-enabling the button leave the form ready for another
			// attempt after any exception.
			this.webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(this.cancelButton3, true);
		}
	}

	/// <summary>
	/// An existing webClient shows a warning and returns. On a system that is not 64-bit, the
	/// method returns with the start button still disabled.
	/// </summary>
	private void OnStartClick(object sender, EventArgs e)
	{
		try
		{
			if (this.HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bv<string>(2417737408u), Module.bs<string>(539719851u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(this.startButton7, false);
			if (!Is64BitOperatingSystem())
			{
				return;
			}
			this.LoadConfigXml(Module.bs<string>(392804339u));
			if (DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(4237571261u))))
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2219573751u), this.targetPath)))
				{
					// Yes deletes the folder recursively and creates one again for a fresh
					// download. No launches a process with the existing target file. Cancel, or
					// closing the dialog, only re-enables the start button.
					DialogResult dialogResult = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bt<string>(2603496073u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(this.startButton7, true);
						this.LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(2699476400u)), this.targetPath);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(this.startButton7, true);
						return;
					}
					DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(4237571261u)), true);
					CreateDirectory(ConcatText(GetStartupPath(), Module.bw<string>(1878357318u)));
				}
			}
			else
			{
				CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2413093317u)));
			}
			this.LoadConfigXml(Module.bv<string>(3746517058u));
			// A false result shows an error and returns before any WebClient is created.
			if (!this.DownloadFile(this.sourceUrl))
			{
				ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bv<string>(3426736163u)), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(2370370150u));
				SetControlEnabled(this.startButton7, true);
				return;
			}
			this.LoadConfigXml(Module.bw<string>(942994103u));
			WebClient client = this.webClient = CreateWebClient();
			try
			{
				// Both handlers are attached before DownloadFileAsync is called, so the client
				// raises no event before they are in place.
				AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnVerifyCompleted));
				AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged4));
				// The stopwatch starts just before the download, so the speed calculation measures
				// time from the request onward.
				StartStopwatch(this.stopwatch);
				DownloadFileAsync(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bw<string>(647427181u), this.fileName));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(this.startButton7, true);
		}
	}

	private void OnDownloadProgressChanged4(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is kilobytes received divided by elapsed seconds. For example, 2,048,000 bytes
		// after 4 s gives 2000 / 4 = 500.
		this.speedLabel2.Text = string.Format(Module.bu<string>(3213417402u), (object)(GetBytesReceived(e) / 1024d / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bv<string>(4288602207u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(4010623490u);
		// Sizes are shown in megabytes, e.g. 5,242,880 bytes / 1024 / 1024 = 5.
		this.bytesLabel2.Text = string.Format(Module.bv<string>(1959226599u), (object)(e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)), (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(2619968794u)));
		// Every progress event overwrites totalBytes, so the completion check uses the latest
		// server-reported size.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
