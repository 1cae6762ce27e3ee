/*
 * Downloads a file into a folder under the startup path and then unpacks it, reporting progress on
 * a form. The close button's click handler prepares the folder and decides whether a fresh
 * download is needed. If so, it starts an asynchronous WebClient transfer whose progress handler
 * updates speed, percent and size labels and records the expected total in totalBytes. A
 * completion handler for the start-button download compares the saved file's length with
 * totalBytes. On a mismatch it retries; on a match it hands the file to a BackgroundWorker for
 * extraction. The isBusy flag switches between message boxes and an unattended mode that appends
 * to logText and chains to another button's click.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Runs when the start button's download ends. The two cancelled branches differ only in the
	/// message shown, which depends on connectivity. Both remove the partial file and reset the
	/// progress labels.
	/// </summary>
	private void OnStartButton9DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadStopwatch);
			webClient = null;
			// IsCancelled is tested in both branches, so the connectivity check separates a
			// dropped connection from a plain cancel.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(454543467u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(3925090109u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bp<string>(3476236192u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(speedLabel2, Module.bp<string>(2562673335u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(startButton9, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(3925090109u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(1032215553u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(speedLabel2, Module.bq<string>(3950612616u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetInterface();
				}
				SetEnabled(startButton9, true);
			}
			// Only uncancelled downloads are checked for completeness, against the total last
			// recorded by the progress handler.
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bn<string>(4284426734u)))) != totalBytes)
				{
					// The counter allows two retries. A first mismatch moves it from 0 to 1 and a
					// second from 1 to 2. A third mismatch fails this test and takes the give-up
					// branch.
					if (startButton9Retries < 2)
					{
						startButton9Retries++;
						if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u))))
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4052190458u)), true);
						}
						SetControlText(messageLabel, Module.bo<string>(2337786550u));
						SetEnabled(startButton9, true);
						// The button is enabled before the simulated click so that the click can
						// restart the download. It is disabled again when HasWebClient reports
						// that a new transfer began.
						PerformButtonClick(startButton9);
						if (HasWebClient())
						{
							SetEnabled(startButton9, false);
						}
					}
					else
					{
						if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(4052190458u))))
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3486484250u)), true);
						}
						if (!isBusy)
						{
							ShowMessageBoxWithDefault(Module.bp<string>(3479073659u), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						else
						{
							SetEnabled(startButton9, true);
							SetControlText(messageLabel, "");
							logText = JoinThreeStrings(logText, Module.bq<string>(3865966810u), GetNewLine());
							PerformButtonClick(closeButton);
						}
						// Resetting the counter gives the next download attempt its full two
						// retries.
						startButton9Retries = 0;
						SetProgressValue(progressBar2, 0);
						SetControlText(bytesLabel2, Module.bq<string>(536491620u));
						SetControlText(speedLabel2, Module.bq<string>(3950612616u));
						SetControlText(percentLabel2, Module.bo<string>(2442420873u));
						SetControlText(messageLabel, "");
						SetEnabled(startButton9, true);
					}
				}
				else
				{
					// Extraction runs on a BackgroundWorker rather than on the UI thread, and
					// OnUnzipCompleted receives its result.
					startButton9Retries = 0;
					if (!isBusy)
					{
						SetControlText(statusLabel5, Module.bp<string>(1716977489u));
					}
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractPstArchive));
					AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnUnzipCompleted));
					StartWorkerAsync(worker);
				}
			}
		}
		catch (Exception ex)
		{
			// Clears the shared client reference so that later clicks do not treat the failed
			// transfer as still running.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(startButton9, true);
				logText = JoinThreeStrings(logText, Module.bo<string>(3113537418u), GetNewLine());
				PerformButtonClick(closeButton);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				startButton9Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(speedLabel2, Module.bn<string>(3275398497u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, "");
				SetEnabled(startButton9, true);
			}
		}
	}

	/// <summary>
	/// Decides whether the target folder needs a fresh download and, if so, starts it
	/// asynchronously.
	/// </summary>
	private void OnCloseButtonClick(object sender, EventArgs e)
	{
		try
		{
			// Refuses to start a second transfer while one is in progress.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(3431607647u), Module.bo<string>(4137129901u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.bq<string>(3364666346u));
			// In unattended mode, one particular setting value skips the download and passes
			// control to the cancel button's handler.
			if (isBusy && StringEquals(settingValue, Module.bq<string>(1411761389u)))
			{
				PerformButtonClick(cancelButton11);
				return;
			}
			SetEnabled(closeButton, false);
			ReadConfig(Module.bq<string>(3364666346u));
			// The folder is created if missing, or wiped and recreated when its expected file is
			// absent. When that file is current, the handler returns without downloading.
			// Otherwise the folder is wiped, either at once when unattended or after asking the
			// user.
			if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(1917684838u))))
			{
				CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1995010006u)));
			}
			else if (!FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(1629002944u))))
			{
				DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2741705157u)), true);
				CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2741705157u)));
			}
			else if (!IsFileOutdated(JoinStrings(GetStartupPath(), Module.bp<string>(1629002944u)), downloadUrl))
			{
				SetEnabled(closeButton, true);
				if (isBusy)
				{
					PerformButtonClick(cancelButton11);
				}
				return;
			}
			else if (isBusy)
			{
				DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(923357027u)), true);
				CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2741705157u)));
			}
			else
			{
				// Yes wipes the folder and downloads again. No launches a program from the startup
				// path and stops. Cancel, or closing the box, goes to the cancel button's handler.
				DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bn<string>(916399215u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bp<string>(4076412150u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (answer == DialogResult.No)
				{
					SetEnabled(closeButton, true);
					LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(2014264511u)), Module.bp<string>(4232578548u));
					return;
				}
				if (answer != DialogResult.Yes)
				{
					SetEnabled(closeButton, true);
					PerformButtonClick(cancelButton11);
					return;
				}
				DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1995010006u)), true);
				CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1995010006u)));
			}
			// When DownloadFile returns false, no transfer is started. The failure is shown or
			// logged depending on isBusy.
			if (!DownloadFile(downloadUrl))
			{
				if (!isBusy)
				{
					ShowMessageBoxExtended(JoinFourStrings(Module.bo<string>(2991337456u), GetNewLine(), GetNewLine(), Module.bo<string>(783513668u)), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(4145859988u));
					SetEnabled(closeButton, true);
				}
				else
				{
					SetEnabled(closeButton, true);
					logText = JoinThreeStrings(logText, Module.bn<string>(733692669u), GetNewLine());
					PerformButtonClick(cancelButton11);
				}
				return;
			}
			// The local variable and the field hold the same instance, so other handlers can see
			// that a transfer exists.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButtonDownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButtonDownloadProgress));
				// The stopwatch starts just before the transfer, so the progress handler's speed
				// is measured from this point.
				StartStopwatch(downloadStopwatch);
				StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bp<string>(1539649454u)));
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
			// Any failure leaves the close button enabled, so the user can try again.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(closeButton, true);
				logText = JoinThreeStrings(logText, Module.bn<string>(4216253898u), GetNewLine());
				PerformButtonClick(cancelButton11);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetEnabled(closeButton, true);
		}
	}

	/// <summary>
	/// Speed is bytes received divided by 1024, then by elapsed seconds. For example, 2,097,152
	/// bytes after 4 seconds gives 2048 / 4 = 512. Sizes are divided by 1024 twice, so 5,242,880
	/// bytes shows as 5.
	/// </summary>
	private void OnCloseButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bm<string>(58457585u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
		this.bytesLabel2.Text = string.Format(Module.bn<string>(1183852543u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3720916945u)));
		// The total is stored on every tick, and the completion handler compares the saved file's
		// length against it.
		totalBytes = e.TotalBytesToReceive;
	}
}
