/*
 * Downloads an installer file with a WebClient, shows its speed, size and percentage in the form's
 * labels and progress bar, and checks the saved file once the download ends. StartDirectDownload
 * runs when ComponentOption01 is checked and otherwise hands over to StartRedirectDownload, which
 * hands over to BeginDownload5 when ComponentOption03 is unchecked. The progress handlers store
 * TotalBytesToReceive in the shared totalBytes field, and the completion handlers compare the
 * saved file's length with it. A length mismatch leads to a limited retry, counted in HueValue or
 * GainValue. Each start method appends a timestamped line to timestamp.toolkit in the startup
 * folder.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
	void ShowDirectProgress(object a, System.Net.DownloadProgressChangedEventArgs b)
	{
		// Speed is bytes received divided by 1024 and then by the stopwatch's elapsed seconds; for
		// example, 2,048,000 bytes after 4 seconds shows 500.00 KB/s.
		speedLabel.Text = string.Format("Download Speed: {0} KB/s", ((double)b.BytesReceived / 1024 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		progressBar.Value = b.ProgressPercentage;
		while (true)
		{
			percentLabel.Text = b.ProgressPercentage.ToString() + "%";
			bytesLabel.Text = string.Format("Downloading {0}MB of {1}MB", ((double)b.BytesReceived / 1024 / 1024).ToString("0.00"), ((double)b.TotalBytesToReceive / 1024 / 1024).ToString("0.00"));
			// The completion handlers compare the file length with this value, so it holds the
			// total from the most recent progress event.
			totalBytes = b.TotalBytesToReceive;
			break;
		}
	}

	void ProcessCompletion(object a, System.ComponentModel.AsyncCompletedEventArgs b)
	{
		try
		{
			// The shared stopwatch is reset before any branch runs, so the next download's speed
			// starts from a fresh count.
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);

			// A cancelled download has its partial file removed whether IsInternetAvailable
			// returns true or false, and the IsCancelled check below then stops the handler.
			if (IsCancelled(b) && !IsInternetAvailable())
			{
				ShowMessage("Extracting...");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "", targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "", targetPath));
				}
			}

			if (IsCancelled(b) && IsInternetAvailable())
			{
				ShowMessage("Extracting...");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "", targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "", targetPath));
				}
			}

			if (IsCancelled(b))
			{
				SetControlText(bytesLabel, "Waiting...");
				SetControlText(speedLabel, "Error");
				SetControlText(percentLabel, "Cleanup");
				SetControlText(statusGroup, "Download");
				return;
			}

			// For example, if the last progress event reported 5,000,000 bytes, a 5,000,000-byte
			// file leads to StartDirectDownload, while a 4,999,000-byte file goes to the retry
			// branch.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "", targetPath))) == this.totalBytes)
			{
				StartDirectDownload();
			}
			else if (HueValue < 2)
			{
				// HueValue counts retries: values 0 and 1 allow another attempt through
				// DownloadFallback, so the third mismatch reaches the else branch, which sets the
				// counter back to 0.
				HueValue++;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), "", targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), "", targetPath));
				}

				SetControlText(statusGroup, "Waiting...");
				DownloadFallback();
			}
			else
			{
				ShowMessageWithDefaultButton("There was an issue determining the file downloaded, \t \n, os trying it all over again.", "I'm going to try it once", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				HueValue = 0;
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, "Waiting...");
				SetControlText(speedLabel, "Error");
				SetControlText(percentLabel, "Cleanup");
				SetControlText(statusGroup, "Download");
				InitializeControls();
			}
		}
		catch (Exception z)
		{
			// Any exception in this handler is shown to the user, and the controls are then
			// reinitialised.
			ShowMessage(GetExceptionMessage(z));
			while (true)
			{
				InitializeControls();
				break;
			}
		}
	}

	void StartDirectDownload()
	{
		// DownloadFileAsync returns at once, so the result of the download arrives later in
		// FinishDirectDownload, not in this method.
		if (IsCheckBoxChecked(ComponentOption01) == true)
		{
			try
			{
				LoadConfigXml("Downloading file, please wait...");
				while (true)
				{
					// The while loop with a break acts as an if, so the status text is only
					// written when it differs.
					while (AreStringsDifferent(GetControlText(statusGroup), "You already have the latest demo version of Revo Uninstaller.") == true)
					{
						SetControlText(statusGroup, "You already have the latest demo version of Revo Uninstaller.");
						break;
					}

					break;
				}

				// The second argument true opens the log for appending, so each call adds one line
				// prefixed with the short time.
				using (StreamWriter bf = CreateStreamWriter(ConcatText(GetStartupPath(), "timestamp.toolkit"), true))
				{
					bf.WriteLine("{0}:File Download In Progress", DateTime.Now.ToShortTimeString());
					bf.Close();
				}

				while (true)
				{
					// A new WebClient is created on each call, so when FinishDirectDownload
					// retries through this method, the handlers are attached to a fresh client.
					this.webClient = new WebClient();
					break;
				}

				while (true)
				{
					using (WebClient request = this.webClient)
					{
						webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(FinishDirectDownload);
						while (true)
						{
							webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(ShowDownloadProgress);
							break;
						}

						while (true)
						{
							stopwatch.Start();
							break;
						}

						while (true)
						{
							// The file is saved under the Downloads folder with the name
							// targetPath, which is the same path FinishDirectDownload measures and
							// deletes.
							webClient.DownloadFileAsync(new System.Uri(sourceUrl), System.Windows.Forms.Application.StartupPath + @"\Downloads\" + targetPath);
							break;
						}

						break;
					}
				}
			}
			catch (Exception c)
			{
				// If setup fails before the download starts, the field is cleared, the message is
				// shown and the controls are reset.
				webClient = null;
				System.Windows.Forms.MessageBox.Show(c.Message);
				while (true)
				{
					InitializeControls();
					break;
				}
			}
		}
		else
		{
			StartRedirectDownload();
		}
	}

	void ShowDownloadProgress(object a, System.Net.DownloadProgressChangedEventArgs b)
	{
		speedLabel.Text = string.Format("Download Speed: {0} KB/s", ((double)b.BytesReceived / 1024 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		// ProgressPercentage runs from 0 to 100 when the server reports a length, and that range
		// fits the progress bar's Value.
		progressBar.Value = b.ProgressPercentage;
		while (true)
		{
			percentLabel.Text = b.ProgressPercentage.ToString() + "%";
			bytesLabel.Text = string.Format("Downloading {0}MB of {1}MB", ((double)b.BytesReceived / 1024 / 1024).ToString("0.00"), ((double)b.TotalBytesToReceive / 1024 / 1024).ToString("0.00"));
			totalBytes = b.TotalBytesToReceive;
			break;
		}
	}

	void FinishDirectDownload(object a, System.ComponentModel.AsyncCompletedEventArgs b)
	{
		try
		{
			while (true)
			{
				ResetStopwatch(stopwatch);
				break;
			}

			// Both cancel branches delete the partial file in Downloads, enable startButton2 again
			// and show "Canceled!" before the IsCancelled check below returns.
			if (IsCancelled(b) && !IsInternetAvailable())
			{
				ShowMessage("Canceled!");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath));
				}

				SetControlEnabled(startButton2, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, "Waiting...");
				SetControlText(speedLabel, "Error");
				SetControlText(percentLabel, "Cleanup");
				SetControlText(statusGroup, "Canceled!");
			}

			if (IsCancelled(b) && IsInternetAvailable())
			{
				ShowMessage("Canceled!");
				if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath));
				}

				SetControlEnabled(startButton2, true);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, "Waiting...");
				SetControlText(speedLabel, "Error");
				SetControlText(percentLabel, "Cleanup");
				SetControlText(statusGroup, "Canceled!");
			}

			if (IsCancelled(b))
			{
				return;
			}

			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath))) == totalBytes)
			{
				SetProgressValue(progressBar, 100);
				SetControlText(statusGroup, "Download Complete!");

				using (StreamWriter bf = CreateStreamWriter(ConcatText(GetStartupPath(), "timestamp.toolkit"), true))
				{
					bf.WriteLine("{0}:File Download Complete", DateTime.Now.ToShortTimeString());
					bf.Close();
				}

				// The BackgroundWorker runs BackgroundInstall on a thread-pool thread. Because it
				// is started from the UI thread, OnInstallCompleted is raised back on the UI
				// thread.
				System.ComponentModel.BackgroundWorker y = new System.ComponentModel.BackgroundWorker();
				y.DoWork += new System.ComponentModel.DoWorkEventHandler(BackgroundInstall);
				y.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnInstallCompleted);
				y.RunWorkerAsync();
			}
			else if (GainValue < 2)
			{
				while (true)
				{
					// GainValue lets the download run again two times, with values 0 and 1, before
					// the else branch reports the error and sets it back to 0.
					this.GainValue++;
					break;
				}

				// This loop deletes the file at most once, so the new attempt writes to an empty
				// path.
				while (File.Exists(Application.StartupPath + @"\Downloads\" + targetPath))
				{
					File.Delete(Application.StartupPath + @"\Downloads\" + targetPath);
					break;
				}

				statusGroup.Text = "You already have the latest demo version of Revo Uninstaller.";
				StartDirectDownload();
			}
			else
			{
				while (true)
				{
					MessageBox.Show("There was an issue determining the file downloaded, \t \n, os trying it all over again.", "I'm going to try it once", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					break;
				}

				while (true)
				{
					this.GainValue = 0;
					break;
				}

				startButton2.Enabled = true;
				progressBar.Value = 0;
				bytesLabel.Text = "Waiting...";
				speedLabel.Text = "Error";
				percentLabel.Text = "Cleanup";

				while (true)
				{
					statusGroup.Text = "Download";
					break;
				}

				InitializeControls();
			}
		}
		catch (Exception z)
		{
			MessageBox.Show(z.Message);
			while (true)
			{
				InitializeControls();
				break;
			}
		}
	}

	void StartRedirectDownload()
	{
		if (IsCheckBoxChecked(ComponentOption03) == true)
		{
			try
			{
				LoadConfigXml("Finding download URL, please wait...");
				while (true)
				{
					while (AreStringsDifferent(GetControlText(statusGroup), "You already have the latest demo-Unofficial version of Revo Uninstaller.") == true)
					{
						SetControlText(statusGroup, "You already have the latest demo-Unofficial version of Revo Uninstaller.");
						break;
					}

					break;
				}

				using (StreamWriter bf = CreateStreamWriter(ConcatText(GetStartupPath(), "timestamp.toolkit"), true))
				{
					bf.WriteLine("{0}:Getting HTTP GET URL for latest Revo Uninstaller", DateTime.Now.ToShortTimeString());
					bf.Close();
				}

				while (true)
				{
					this.webClient = new WebClient();
					break;
				}

				while (true)
				{
					using (WebClient request = this.webClient)
					{
						HttpWebRequest webRequest = null;
						HttpWebResponse webResponse = null;
						webRequest = (HttpWebRequest)HttpWebRequest.Create(this.sourceUrl);
						// Redirects are not followed, so the response carries the redirect target
						// in its Location header and nothing is downloaded yet.
						webRequest.AllowAutoRedirect = false;
						webResponse = (HttpWebResponse)webRequest.GetResponse();
						// If the header is missing, value is null, regex.Match throws, and the
						// catch below shows the message.
						string value = webResponse.Headers["Location"];
						webResponse.Close();
						// RightToLeft finds the last run of word characters followed by a dot and
						// three letters; for example, a Location ending in /files/setup2.exe gives
						// setup2.exe.
						Regex regex = new System.Text.RegularExpressions.Regex(@"[A-Za-z0-9-_]*\.[A-Za-z]{3}", System.Text.RegularExpressions.RegexOptions.RightToLeft);
						Match match = regex.Match(value);
						if (match.Success)
						{
							// The matched name is both the saved file name and the value kept in
							// EmptyTextN. If there is no match, the method returns without
							// downloading anything.
							EmptyTextN = match.ToString();
							while (true)
							{
								webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(HandleCheckCompleted);
								break;
							}

							while (true)
							{
								webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(ShowRedirectProgress);
								break;
							}

							while (true)
							{
								stopwatch.Start();
								break;
							}

							while (true)
							{
								// The download uses the redirect target directly, and completion
								// is handled by HandleCheckCompleted instead of
								// FinishDirectDownload.
								webClient.DownloadFileAsync(new System.Uri(value), Application.StartupPath + @"\Downloads\" + EmptyTextN);
								break;
							}

							break;
						}
						else
						{
							break;
						}
					}
				}
			}
			catch (Exception c)
			{
				webClient = null;
				System.Windows.Forms.MessageBox.Show(c.Message);
				while (true)
				{
					InitializeControls();
					break;
				}
			}
		}
		else
		{
			BeginDownload5();
		}
	}

	void ShowRedirectProgress(object a, System.Net.DownloadProgressChangedEventArgs b)
	{
		speedLabel.Text = string.Format("Download Speed: {0} KB/s", ((double)b.BytesReceived / 1024 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		while (true)
		{
			progressBar.Value = b.ProgressPercentage;
			percentLabel.Text = b.ProgressPercentage.ToString() + "%";
			bytesLabel.Text = string.Format("Downloading {0}MB of {1}MB", ((double)b.BytesReceived / 1024 / 1024).ToString("0.00"), ((double)b.TotalBytesToReceive / 1024 / 1024).ToString("0.00"));
			// This writes to the same totalBytes field as the other progress handlers, so
			// whichever download ran last sets the value that the completion check reads.
			totalBytes = b.TotalBytesToReceive;
			break;
		}
	}
}
