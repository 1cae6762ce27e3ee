/*
 * Runs a chain of file downloads for the form, with progress shown in its labels and a log file
 * under Logs. DownloadMainFile picks the first step from the form's check boxes. When
 * CleanCheckBox is ticked, it downloads fileName, and OnMainDownloadCompleted checks the saved
 * size against totalBytes, retrying on a mismatch. After that, or instead of it,
 * DownloadSecondFile runs when OptionCheck11 is ticked and StartDownload12 runs otherwise. The
 * shared stopwatch, totalBytes and failedCount fields carry state between each start call and its
 * event handlers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
	private void DownloadMainFile()
	{
		try
		{
            if (IsCheckBoxChecked(CleanCheckBox))
            {
                // A retry from OnMainDownloadCompleted sets the status to "Driver Problem" before
                // calling back in, so this check keeps that text on screen instead of replacing
                // it.
                if (StringNotEquals(GetControlText(statusGroup), "Driver Problem"))
                {
                    SetControlText(statusGroup, "Downloading Blank Drivers...");
                }

                using (StreamWriter dlog0 = CreateStreamWriter(ConcatStrings(GetStartupPath(), @"\Logs\DriverDownload.alog"), true))
                {
                    dlog0.WriteLine("[{0}] DriverDownload Has Been Started", DateTime.Now.ToShortTimeString());
                    dlog0.Close();
                }

                LoadConfigFields("Started Backup Drivers");

                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(OnMainDownloadCompleted);
                    webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(OnMainProgressChanged);
                    // The progress handler divides received bytes by this stopwatch's elapsed
                    // time, so it has to be running before the first progress event arrives.
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + @"\" + fileName);
                }
            }
            else if (OptionCheck11.Checked)
            {
                DownloadSecondFile();
            }
            else
            {
                // These two branches make the same choice that OnMainDownloadCompleted makes after
                // a good download, so the chain goes on the same way when the main download is
                // skipped.
                StartDownload12();
            }
        }
		catch(Exception ex)
		{
			// Any failure while starting, including a bad downloadUrl passed to Uri, clears
			// webClient and puts the form's controls back through ResetControls.
			webClient = null;

			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			
			ResetControls();
		}
	}

    private void OnMainProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is computed in KB/s, for example 512000 bytes after 2 seconds gives 512000 / 1024
		// / 2 = 250.00 KB/sec.
		speedLabel.Text = string.Format("{0} KB/sec", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		progressBar.Value  = e.ProgressPercentage;
		percentLabel.Text   = e.ProgressPercentage.ToString() + "%";
		bytesLabel.Text   = string.Format("{0} Mb / {1} Mb", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00") );
		// The last reported total is kept so that OnMainDownloadCompleted can compare it with the
		// size of the saved file.
		totalBytes = e.TotalBytesToReceive;
		
	}
	
	private void OnMainDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);

            // Both cancelled branches remove the partial file at StartupPath\fileName. They differ
            // only in the message, which depends on whether the connection is up.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\", fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\", fileName));
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox("The Session is ready to Start.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\", fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\", fileName));
                }
            }

            if (IsDownloadCancelled(e))
            {
                return;
            }

            SetControlText(bytesLabel, "");
            SetControlText(speedLabel, "Finished");
            SetControlText(percentLabel, "Downloading Completed");
            SetControlText(statusGroup, @"All Done!");

			// WebClient reports -1 as the total when the server sends no length, and then the size
			// check is skipped. Otherwise a saved file whose length differs from totalBytes counts
			// as a failed attempt.
			if (totalBytes >= 0 && GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), @"\", fileName))) != totalBytes)
			{
                // failedCount goes from 0 to 1 and then 1 to 2 on the first two mismatches, each
                // followed by a fresh DownloadMainFile. The third mismatch lands here, deletes the
                // file, reports the error, and resets the count to 0 for the next run.
                if (failedCount >= 2)
                {
                    if (File.Exists(Application.StartupPath + @"\" + fileName))
                    {
                        File.Delete(Application.StartupPath + @"\" + fileName);
                    }

				    MessageBox.Show(@"An Error Occured when trying to Download the New Version of Windows Repair Toolbox.", "Critical Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                    failedCount = 0;
                    progressBar.Value = 0;
                    bytesLabel.Text = "";
				    speedLabel.Text = "Failed";
				    percentLabel.Text = "Byte Error!";
				    statusGroup.Text = @"Critical Error";

				    ResetControls();
                }
                else
                {
                    failedCount++;
                    if (File.Exists(Application.StartupPath + @"\" + fileName))
                    {
                        File.Delete(Application.StartupPath + @"\" + fileName);
                    }

                    statusGroup.Text = @"Driver Problem";
                    // This restart goes through the CleanCheckBox test again, so it only downloads
                    // again if that box is still ticked.
                    DownloadMainFile();
                }
				return;
			}
			
			// This line is reached only after a download that was not cancelled and, when a total
			// was known, whose size matched.
			using (StreamWriter slog = CreateStreamWriter(ConcatStrings(GetStartupPath(), @"\Logs\DriverDownload.alog"), true))
			{
				slog.WriteLine("[{0}] New 'Driver Download' Has Been Finished!", DateTime.Now.ToShortTimeString());
				slog.WriteLine("");
				slog.Close();
			}
			
			if (OptionCheck11.Checked == true)
			{
                DownloadSecondFile();
            }
			else
			{
                StartDownload12();
			}
			
		}
		catch(Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControls();
		}
	}

    private void DownloadSecondFile()
    {
        try
        {
            LoadConfigFields("Sending Feedback");

            try
            {
                // Every running process with this name is killed before the download starts. Any
                // exception from listing or killing them is swallowed, so the download goes ahead
                // anyway.
                Process[] processes = GetProcessesByName("WindowsUpdateAssistant");
                for (int index = 0; index < processes.Length; index++)
                {
                    KillProcess(processes[index]);
                }

            }
            catch (Exception)
            {
            }

            if (StringNotEquals(GetControlText(statusGroup), "Driver Problem"))
            {
                SetControlText(statusGroup, "Downloading Blank Drivers...");
            }

            using (StreamWriter slog = CreateStreamWriter(ConcatStrings(GetStartupPath(), @"\Logs\DriverDownload.alog"), true))
            {
                slog.WriteLine("[{0}] Sending Feedback!", DateTime.Now.ToShortTimeString());
                slog.Close();
            }

            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(ApplyUpdate);
                webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(OnSecondProgressChanged);
                stopwatch.Start();
                // This uses the same downloadUrl as the main file but saves into drivers\FEEDBACK
                // under fileName2. Its completion is handled by ApplyUpdate rather than by the
                // size check above.
                webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + @"\drivers\FEEDBACK\" + fileName2);
            }
        }
        catch (Exception ex)
        {
            webClient = null;

            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            ResetControls();
        }
    }

    private void OnSecondProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format("{0} KB/sec", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		progressBar.Value  = e.ProgressPercentage;
		percentLabel.Text   = e.ProgressPercentage.ToString() + "%";
		bytesLabel.Text   = string.Format("{0} Mb / {1} Mb", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00") );
		// This overwrites the totalBytes value left by the main download with the total reported
		// for this second file.
		totalBytes = e.TotalBytesToReceive;
		
	}
}
