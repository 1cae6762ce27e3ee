/*
 * Runs a self-update sequence for the form. ApplyUpdate unpacks a downloaded archive into
 * Updatetemp, passes paths to Autoup.exe through UpdateME.txt, waits until the process at
 * targetPath is running, and then calls CheckForUpdate unless IsPaused is set. CheckForUpdate
 * reads an address out of the text at sourceUrl2 and downloads that file to Mainff\targetFolder.
 * OnUpdateDownloadCompleted then compares the saved length with totalBytes, which
 * OnUpdateProgressChanged records, and either moves on to StartPatchDownload, retries, or stops
 * through FinishUpdate. The webClient, stopwatch, totalBytes and counter66 fields carry state
 * between these steps, and most steps append a timestamped line to LogUpdate.txt.
 */
using System;
using System.IO;

using System.Net;
using System.Diagnostics;
using System.Threading;

using System.Windows.Forms;
using System.ComponentModel;

using System.Text.RegularExpressions;

using Ionic.Zip;

public partial class DownloadForm : Form
{
	private void ApplyUpdate() {
        try
        {
            using (StreamWriter time = CreateStreamWriter(CombinePaths(GetStartupPath(), "LogUpdate.txt"), true))
            {
                time.WriteLine("Update setting - {0}", DateTime.Now.ToShortTimeString());
                time.Close();
            }

            if (Environment.Is64BitOperatingSystem)
            {
                // The x64 and non-x64 branches differ only in the LoadConfig label, the local
                // names and the key written on the first line of UpdateME.txt.
                LoadConfig("Choose Folder - x64");

                String zipToUnpack = Application.StartupPath + "\\Mainff\\" + fileName2;
                String outPath64 = Application.StartupPath + "\\Updatetemp\\";

                // If any entry fails the folder check, the exception leaves this using block and
                // goes to the catch below. Entries already extracted stay in Updatetemp.
                using (ZipFile zip = ZipFile.Read(zipToUnpack)) {
                    foreach (ZipEntry e in zip)
                    {
                        ExtractEntryWithinFolder(e, outPath64);
                    }
                }

                // The file is opened with append set to false, so earlier contents are
                // overwritten. It is written before Autoup.exe is launched, so it exists when that
                // process starts. The first line is a key plus the Updatetemp path, and the second
                // is targetFolder with a trailing backslash.
                using (StreamWriter intf64 = new StreamWriter(Application.StartupPath + "\\UpdateME.txt", false))
                {
                    intf64.WriteLine("fileOld64=" + Application.StartupPath + "\\Updatetemp\\");
                    intf64.WriteLine(targetFolder + "\\");
                    intf64.Close();
                }

                Process.Start(new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden, // ẩn cửa sổ
                    FileName = Application.StartupPath + "\\Autoup.exe" // file Exe
                });

                // The outer loop ends only when IsProcessRunning(targetPath) reports true. Between
                // checks, the inner loop spins in 1 ms sleeps and calls DoEvents so the form keeps
                // handling messages while it waits.
                while (true)
                {
                    if (IsProcessRunning(targetPath))
                    {
                        break;
                    }
                    DateTime time30 = DateTime.Now;
                    while (true)
                    {
                        DateTime lastsaved = DateTime.Now;
                        TimeSpan savedtime = lastsaved.Subtract(time30);
                        // Seconds is the whole-second component of the elapsed span. The inner
                        // loop therefore exits once about one second has passed since time30.
                        if (savedtime.Seconds >= 1) { break; }

                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                }

            }
            else
            {
                LoadConfig("Choose Folder - x84");

                String zipToUnpack = Application.StartupPath + "\\Mainff\\" + fileName2;
                String outPath = Application.StartupPath + "\\Updatetemp\\";

                using (ZipFile zip = ZipFile.Read(zipToUnpack))
                {
                    foreach (ZipEntry e in zip)
                    {
                        ExtractEntryWithinFolder(e, outPath);
                    }
                }

                using (StreamWriter intf32 = new StreamWriter(Application.StartupPath + "\\UpdateME.txt", false))
                {
                    intf32.WriteLine("fileOld32=" + Application.StartupPath + "\\Updatetemp\\");
                    intf32.WriteLine(targetFolder + "\\");
                    intf32.Close();
                }

                Process.Start(new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden, // ẩn cửa sổ
                    FileName = Application.StartupPath + "\\Autoup.exe" // file Exe
                });

                while (true)
                {
                    if (IsProcessRunning(targetPath))
                    {
                        break;
                    }
                    DateTime while1 = DateTime.Now;
                    while (true)
                    {
                        DateTime lastsaving = DateTime.Now;
                        TimeSpan savedtime = lastsaving.Subtract(while1);
                        if (savedtime.Seconds >= 1) { break; }

                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                }

            }

            // The closing time is appended only if LogUpdate.txt already exists.
            if (File.Exists(Application.StartupPath + "\\LogUpdate.txt"))
            {
                using (StreamWriter logupdate = new StreamWriter(Application.StartupPath + "\\LogUpdate.txt", true))
                {
                    DateTime xtext = DateTime.Now;
                    logupdate.WriteLine("{0}", xtext.ToShortTimeString());
                    logupdate.WriteLine("");
                    logupdate.Close();
                }

            }

            if (IsPaused == true) { }
            else { CheckForUpdate(); }

        }
        catch (Exception e)
		{
			MessageBox.Show(e.Message);
            FinishUpdate();
		}

	}

   
    /// <summary>
    /// Extracts one entry only if its resolved path lies inside baseDirectory. For example, with
    /// base C:\App\Updatetemp\ the entry ..\x.dll resolves to C:\App\x.dll, which does not start
    /// with the base, so an IOException is thrown.
    /// </summary>
    private static void ExtractEntryWithinFolder(ZipEntry entry, string baseDirectory)
    {
        string basePath = Path.GetFullPath(baseDirectory);
        // The trailing separator stops a sibling folder such as C:\App\UpdatetempX from passing
        // the prefix test.
        if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            basePath += Path.DirectorySeparatorChar;
        }
        string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
        if (!entryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
        {
            throw new IOException("Archive entry is outside the target folder: " + entry.FileName);
        }
        entry.Extract(baseDirectory);
    }

    private void CheckForUpdate()
	{
		try
		{
			// When CacheCheck is unchecked, the version download is skipped and the flow goes
			// straight to the patch step.
			if (CacheCheck.Checked)
			{
				if (statusGroup.Text != "Disabled")
				{
					statusGroup.Text = "Checking...";
				}

                using (StreamWriter time = CreateStreamWriter(CombinePaths(GetStartupPath(), "LogUpdate.txt"), true))
                {
                    time.WriteLine("Checking update setting - {0}", DateTime.Now.ToShortTimeString());
                    time.Close();
                }

                LoadConfig("Checking update");

				string xml = string.Empty;
				string web;

                using (webClient = new WebClient())
                {
                    xml = webClient.DownloadString(sourceUrl2);

                    // Lookarounds keep the tags out of the match, so <web>U</web> yields U.
                    // Because .* is greedy and does not cross line breaks, two tag pairs on one
                    // line give everything between the first <web> and the last </web>. If nothing
                    // matches, no download starts.
                    Regex live = new Regex(@"(?<=<web>).*(?=</web>)");
                    Match liveres = live.Match(xml);

                    if (liveres.Success)
                    {
                        web = liveres.ToString();

                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnUpdateDownloadCompleted);
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnUpdateProgressChanged);
                        stopwatch.Start();
                        // Completion is reported through OnUpdateDownloadCompleted, which reads
                        // the file at this same Mainff path.
                        webClient.DownloadFileAsync(new Uri(web), Application.StartupPath + "\\Mainff\\" + targetFolder);

                    }
                }
			}
			else
			{
				StartPatchDownload();
			}
		}
		catch (Exception e)
		{
            // The shared client field is cleared before the error is shown and the update flow is
            // ended.
            webClient = null;
			MessageBox.Show(e.Message);
            FinishUpdate();
		}
	}

	private void OnUpdateProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Bytes are divided by 1024 twice, so 5,242,880 bytes shows as 5.00 MB.
		bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00"));
		// Average speed since the stopwatch started: 2,097,152 bytes after 4 seconds gives 2048 KB
		// / 4 = 512.00 KB/s.
		speedLabel.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));
		progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage + "%";

        // OnUpdateDownloadCompleted uses the last value stored here to check the length. WebClient
        // reports -1 when the server gives no length, and in that case the check cannot match.
        totalBytes = e.TotalBytesToReceive;
        
	}

	private void OnUpdateDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);

            // Both cancel branches delete the partial file. Only the message differs, depending on
            // whether an internet connection is available.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage("No internet connection, update download stopped");
                if (FileExists(JoinThreeStrings(GetStartupPath(), "\\Mainff\\", targetFolder))) { DeleteFile(JoinThreeStrings(GetStartupPath(), "\\Mainff\\", targetFolder)); }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage("Update download was cancelled");
                if (FileExists(JoinThreeStrings(GetStartupPath(), "\\Mainff\\", targetFolder))) { DeleteFile(JoinThreeStrings(GetStartupPath(), "\\Mainff\\", targetFolder)); }
            }

			bytesLabel.Text = "0 / 0 MB";
			speedLabel.Text = "0 KB/s";
			percentLabel.Text = "0%";
			statusGroup.Text = "Updated!";

            // A cancelled download stops here, after the labels are reset, without retrying.
            if (IsCancelled(e)) { return; }

            // A file whose length matches the last reported total counts as complete, and the flow
            // continues to the patch download.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), "\\Mainff\\", targetFolder))) == totalBytes) 
            {
                using (StreamWriter tertile = CreateStreamWriter(CombinePaths(GetStartupPath(), "LogUpdate.txt"), true))
                {
                    tertile.WriteLine("Completed download software - {0}", DateTime.Now.ToShortTimeString());
                    tertile.WriteLine("");
                    tertile.Close();
                }

                StartPatchDownload();
            }
            else if ( counter66 < 2) 
            { 
                counter66++;
                if (File.Exists(Application.StartupPath + "\\Mainff\\" + targetFolder)) { File.Delete(Application.StartupPath + "\\Mainff\\" + targetFolder); } // xoa file update
                statusGroup.Text = "Check update failed";
                CheckForUpdate();
            }
            else
            {
                MessageBox.Show("Check update failed, check your network", "Update", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                // The retry counter is reset so the next update run starts with a full set of
                // retries.
                counter66 = 0;
                progressBar.Value = 0;
                bytesLabel.Text = "0 / 0 MB";
                speedLabel.Text = "0 KB/s";
                percentLabel.Text = "0%";
                statusGroup.Text = "Updated!";
                FinishUpdate();
            }
            
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            FinishUpdate();
        }
	}

	/// <summary>
	/// Downloads sourceUrl2 itself to Mainff\targetFolder when CheckBox4 is checked. Progress goes
	/// to UpdateProgressDisplay and completion to OnFirstDownloadCompleted. Otherwise control
	/// passes to StartDownload6.
	/// </summary>
	private void StartPatchDownload()
	{
		try
		{
			if (CheckBox4.Checked)
			{
				// A "Disabled" status is left in place rather than replaced with the patching
				// text.
				if (statusGroup.Text != "Disabled")
				{
					statusGroup.Text = "Patching...";
				}

                using (StreamWriter time = CreateStreamWriter(CombinePaths(GetStartupPath(), "LogUpdate.txt"), true))
                {
                    time.WriteLine("Download path software - {0}", DateTime.Now.ToShortTimeString());
                    time.Close();
                }

                LoadConfig("Patching update");

                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnFirstDownloadCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(UpdateProgressDisplay);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl2), Application.StartupPath + "\\Mainff\\" + targetFolder);
                }

			}
			else
			{
                StartDownload6();
			}
		}
		catch (Exception e)
		{
            webClient = null;
            MessageBox.Show(e.Message);
            FinishUpdate();
        }
	}
}
