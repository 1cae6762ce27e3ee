/*
 * Pieces of the series-4 tool sections that stand in no file, written from their siblings (the
 * other sections' completions and HandlerCache's extraction workers), so that every section's
 * click, download completion and extraction worker is wired. The sections form a chain of
 * buttons: a click disables its own button, and in the "run all" mode clicks the next section's;
 * its download completion retries by clicking the section's own button and goes on to the next.
 * By that chain, the download completions that stand at the top of a file belong as often to a
 * section whose click is lost as to the click before them, so the clicks whose completion stands
 * nowhere get one here: a short, failed or cancelled download is deleted, otherwise the archive is
 * unpacked into the folder that the section starts its tool from (or, for a program, it is
 * started). Also written: the extraction workers' completions that the sections' download
 * completions name, and the extraction workers that no file holds (where a HandlerCache worker
 * unpacks into a section's tool folder, that one is the section's). Four of these sections hand
 * the unpacked tool on to worker completions that stood unwired in 61.4, 62.4 and 63.3
 * (OnFourthTaskCompleted, HandleExtractCompleted, HandleTestCompleted, OnInstallCompleted): they
 * enable that section's button and click the next section's, so they are its own. Last, the two
 * download routines that a bitness switch calls but no file holds, and the window's Esc key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>The retry counters of two written download completions, beside the ones that 84.cs declares.</summary>
	private int retryCount18;

	private int retryCount19;

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted4 (DownloadForm.9.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), fileName2);
		}
		SetControlEnabled(ForumButton, true);
		if (isBusy)
		{
			ClickButton(closeButton4);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnCheckCompleted (DownloadForm.12.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnRepairCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)), Module.bp<string>(3118972841u));
		}
		SetControlEnabled(DonateButton, true);
		if (isBusy)
		{
			ClickButton(WikiButton);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted5 (DownloadForm.10.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(858862477U)), fileName2);
		}
		SetControlEnabled(closeButton4, true);
		if (isBusy)
		{
			ClickButton(DonateButton);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted9 (DownloadForm.17.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnLoadCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(61669310u)), fileName2);
		}
		SetControlEnabled(startButton8, true);
		if (isBusy)
		{
			ClickButton(stopButton);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted10 (DownloadForm.19.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSaveCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3007005046u)), fileName2);
		}
		SetControlEnabled(stopButton, true);
		if (isBusy)
		{
			ClickButton(LogOffButton);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted11 (DownloadForm.20.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnCancelCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(78930812u)), fileName2);
		}
		SetControlEnabled(LogOffButton, true);
		if (isBusy)
		{
			ClickButton(cancelButton11);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted14 (DownloadForm.24.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSaveCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), fileName2);
		}
		SetControlEnabled(NotifyMuteButton, true);
		if (isBusy)
		{
			ClickButton(cancelButton13);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted17 (DownloadForm.26.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnExtractionCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)), fileName2);
		}
		SetControlEnabled(closeButton3, true);
		if (isBusy)
		{
			ClickButton(cancelButton6);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted30 (DownloadForm.36.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSecondTaskCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(1840065757u)), fileName2);
		}
		SetControlEnabled(startButton9, true);
		if (isBusy)
		{
			ClickButton(ListMoveDownButton);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted33 (DownloadForm.38.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void HandleExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(Application.StartupPath + Module.bo<string>(3180661644u), fileName2);
		}
		SetControlEnabled(startButton4, true);
		if (isBusy)
		{
			ClickButton(cancelButton2);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted43 (DownloadForm.43.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(3970066310u)), fileName2);
		}
		SetControlEnabled(NotifyDismissButton, true);
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted44 (DownloadForm.44.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnVerifyCompleted3(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), fileName2);
		}
		SetControlEnabled(cancelButton10, true);
		if (isBusy)
		{
			ClickButton(browseButton);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted52 (DownloadForm.50.4.cs) starts (written from its siblings: an error
	/// is shown or logged, and the section's button, startButton, enabled again; the section's click,
	/// which would name its tool and the next button, is lost).
	/// </summary>
	private void OnWorkerCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		SetToolStripItemEnabled(startButton, true);
	}

	/// <summary>
	/// Unpacks the archive that OnDownloadCompleted17 (DownloadForm.26.4.cs) downloaded into the section's tool folder (written from the
	/// extraction workers of HandlerCache).
	/// </summary>
	internal void ExtractArchive(object sender, DoWorkEventArgs e)
	{
		ZipFile zip = OpenZipFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(983508382u), archiveName));
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)));
				}
			}
			finally
			{
				DisposeResource(entries);
			}
		}
		finally
		{
			DisposeResource(zip);
		}
	}

	/// <summary>
	/// Unpacks the archive that OnDownloadCompleted5 (DownloadForm.10.4.cs) downloaded into the section's tool folder (written from the
	/// extraction workers of HandlerCache).
	/// </summary>
	internal void RunExtraction(object sender, DoWorkEventArgs e)
	{
		ZipFile zip = OpenZipFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1823060867u)));
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.br<string>(858862477U)));
				}
			}
			finally
			{
				DisposeResource(entries);
			}
		}
		finally
		{
			DisposeResource(zip);
		}
	}

	/// <summary>
	/// Unpacks the archive that OnDownloadCompleted44 (DownloadForm.44.4.cs) downloaded into the section's tool folder (written from the
	/// extraction workers of HandlerCache).
	/// </summary>
	internal void ExtractSelectedWork(object sender, DoWorkEventArgs e)
	{
		ZipFile zip = OpenZipFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1228032724u), archiveName));
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)));
				}
			}
			finally
			{
				DisposeResource(entries);
			}
		}
		finally
		{
			DisposeResource(zip);
		}
	}

	/// <summary>
	/// Completion of the download that OnStartClicked (DownloadForm.8.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(ShutdownScheduleButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection8));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection8Unpacked));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount < 2)
			{
				retryCount++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), true);
				}
				SetControlEnabled(ShutdownScheduleButton, true);
				ClickButton(ShutdownScheduleButton);
				SetControlEnabled(ShutdownScheduleButton, false);
				return;
			}
			retryCount = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), true);
			}
			SetControlEnabled(ShutdownScheduleButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bq<string>(2518172245u), GetNewLine());
				ClickButton(ForumButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(ShutdownScheduleButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bq<string>(2518172245u), GetNewLine());
				ClickButton(ForumButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Unpacks the archive that OnStartClicked downloaded into the section's tool folder (written from the
	/// extraction workers of HandlerCache).
	/// </summary>
	internal void UnpackSection8(object sender, DoWorkEventArgs e)
	{
		ZipFile zip = OpenZipFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)));
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)));
				}
			}
			finally
			{
				DisposeResource(entries);
			}
		}
		finally
		{
			DisposeResource(zip);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that DownloadCompleted starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSection8Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), fileName2);
		}
		SetControlEnabled(ShutdownScheduleButton, true);
		if (isBusy)
		{
			ClickButton(ForumButton);
		}
	}

	/// <summary>
	/// Completion of the download that OnUpdateClick2 (DownloadForm.13.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(Application.StartupPath + Module.bo<string>(4139568981u)))
				{
					DeleteFile(Application.StartupPath + Module.bo<string>(4139568981u));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(ActionButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(Application.StartupPath + Module.bo<string>(4139568981u))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection13));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection13Unpacked));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount3 < 2)
			{
				retryCount3++;
				if (DirectoryExists(Application.StartupPath + Module.br<string>(2715153132u)))
				{
					DeleteDirectory(Application.StartupPath + Module.br<string>(2715153132u), true);
				}
				SetControlEnabled(ActionButton, true);
				ClickButton(ActionButton);
				SetControlEnabled(ActionButton, false);
				return;
			}
			retryCount3 = 0;
			if (DirectoryExists(Application.StartupPath + Module.br<string>(2715153132u)))
			{
				DeleteDirectory(Application.StartupPath + Module.br<string>(2715153132u), true);
			}
			SetControlEnabled(ActionButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bp<string>(2932057217u), GetNewLine());
				ClickButton(cancelButton7);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(ActionButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bp<string>(2932057217u), GetNewLine());
				ClickButton(cancelButton7);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Unpacks the archive that OnUpdateClick2 downloaded into the section's tool folder (written from the
	/// extraction workers of HandlerCache).
	/// </summary>
	internal void UnpackSection13(object sender, DoWorkEventArgs e)
	{
		ZipFile zip = OpenZipFile(Application.StartupPath + Module.bo<string>(4139568981u));
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, Application.StartupPath + Module.br<string>(2715153132u));
				}
			}
			finally
			{
				DisposeResource(entries);
			}
		}
		finally
		{
			DisposeResource(zip);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadFileCompleted starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSection13Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(Application.StartupPath + Module.br<string>(2715153132u), fileName2);
		}
		SetControlEnabled(ActionButton, true);
		if (isBusy)
		{
			ClickButton(cancelButton7);
		}
	}

	/// <summary>
	/// Completion of the download that OnUpdateButtonClick2 (DownloadForm.15.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void HandleDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u)));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(PortScanButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u)))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesFromSource));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnFourthTaskCompleted));
				RunWorkerAsync(worker);
				return;
			}
			if (RetryCount < 2)
			{
				RetryCount++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u)), true);
				}
				SetControlEnabled(PortScanButton, true);
				ClickButton(PortScanButton);
				SetControlEnabled(PortScanButton, false);
				return;
			}
			RetryCount = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u)), true);
			}
			SetControlEnabled(PortScanButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bn<string>(2825990319u), GetNewLine());
				ClickButton(startButton8);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(PortScanButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bn<string>(2825990319u), GetNewLine());
				ClickButton(startButton8);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}


	/// <summary>
	/// Completion of the download that HandleStartClick3 (DownloadForm.21.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void HandleWorkerCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u)));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(cancelButton11, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u)))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveAlternate));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleExtractCompleted));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount7 < 2)
			{
				retryCount7++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u)), true);
				}
				SetControlEnabled(cancelButton11, true);
				ClickButton(cancelButton11);
				SetControlEnabled(cancelButton11, false);
				return;
			}
			retryCount7 = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u)), true);
			}
			SetControlEnabled(cancelButton11, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bo<string>(2984621013u), GetNewLine());
				ClickButton(cancelButton3);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(cancelButton11, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bo<string>(2984621013u), GetNewLine());
				ClickButton(cancelButton3);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}


	/// <summary>
	/// Completion of the download that OnStartClick (DownloadForm.22.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void HandleWorkerCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(CameraSnapshotButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection22));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleTestCompleted));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount8 < 2)
			{
				retryCount8++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), true);
				}
				SetControlEnabled(CameraSnapshotButton, true);
				ClickButton(CameraSnapshotButton);
				SetControlEnabled(CameraSnapshotButton, false);
				return;
			}
			retryCount8 = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), true);
			}
			SetControlEnabled(CameraSnapshotButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bq<string>(1745401115u), GetNewLine());
				ClickButton(retryButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(CameraSnapshotButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bq<string>(1745401115u), GetNewLine());
				ClickButton(retryButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Unpacks the archive that OnStartClick downloaded into the section's tool folder (written from the
	/// extraction workers of HandlerCache).
	/// </summary>
	internal void UnpackSection22(object sender, DoWorkEventArgs e)
	{
		ZipFile zip = OpenZipFile(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)));
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)));
				}
			}
			finally
			{
				DisposeResource(entries);
			}
		}
		finally
		{
			DisposeResource(zip);
		}
	}


	/// <summary>
	/// Completion of the download that OnInstallClick2 (DownloadForm.28.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void OnDownloadCompleted21(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u)));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(installButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u)))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveSkipping));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnInstallCompleted));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount12 < 2)
			{
				retryCount12++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2580009846u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2580009846u)), true);
				}
				SetControlEnabled(installButton, true);
				ClickButton(installButton);
				SetControlEnabled(installButton, false);
				return;
			}
			retryCount12 = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2580009846u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2580009846u)), true);
			}
			SetControlEnabled(installButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bo<string>(823183367u), GetNewLine());
				ClickButton(startButton2);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(installButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bo<string>(823183367u), GetNewLine());
				ClickButton(startButton2);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Completion of the download that OnUpdateClicked (DownloadForm.32.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void DownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(startButton5, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection32));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection32Unpacked));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount13 < 2)
			{
				retryCount13++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u)), true);
				}
				SetControlEnabled(startButton5, true);
				ClickButton(startButton5);
				SetControlEnabled(startButton5, false);
				return;
			}
			retryCount13 = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u)), true);
			}
			SetControlEnabled(startButton5, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(2890955923u), GetNewLine());
				ClickButton(LatencyTestButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(startButton5, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(2890955923u), GetNewLine());
				ClickButton(LatencyTestButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Unpacks the archive that OnUpdateClicked downloaded into the section's tool folder (written from the
	/// extraction workers of HandlerCache).
	/// </summary>
	internal void UnpackSection32(object sender, DoWorkEventArgs e)
	{
		ZipFile zip = OpenZipFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName));
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.bq<string>(2057356606u)));
				}
			}
			finally
			{
				DisposeResource(entries);
			}
		}
		finally
		{
			DisposeResource(zip);
		}
	}

	/// <summary>
	/// Completion of the extraction worker that DownloadCompleted2 starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSection32Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(2057356606u)), fileName2);
		}
		SetControlEnabled(startButton5, true);
		if (isBusy)
		{
			ClickButton(LatencyTestButton);
		}
	}

	/// <summary>
	/// Completion of the download that OnUpdateClick4 (DownloadForm.34.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void OnDownloadCompleted26(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u)));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(StartButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u)))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveConditional));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection34Unpacked));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount14 < 2)
			{
				retryCount14++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u)), true);
				}
				SetControlEnabled(StartButton, true);
				ClickButton(StartButton);
				SetControlEnabled(StartButton, false);
				return;
			}
			retryCount14 = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u)), true);
			}
			SetControlEnabled(StartButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bn<string>(2168772686u), GetNewLine());
				ClickButton(TrayButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(StartButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bn<string>(2168772686u), GetNewLine());
				ClickButton(TrayButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted26 starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSection34Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u)), fileName2);
		}
		SetControlEnabled(StartButton, true);
		if (isBusy)
		{
			ClickButton(TrayButton);
		}
	}

	/// <summary>
	/// Completion of the download that OnStartClick3 (DownloadForm.35.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void OnMainDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U)));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(closeButton5, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U)))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveReverse));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection35Unpacked));
				RunWorkerAsync(worker);
				return;
			}
			if (retryCount15 < 2)
			{
				retryCount15++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3926560231U))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3926560231U)), true);
				}
				SetControlEnabled(closeButton5, true);
				ClickButton(closeButton5);
				SetControlEnabled(closeButton5, false);
				return;
			}
			retryCount15 = 0;
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3926560231U))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3926560231U)), true);
			}
			SetControlEnabled(closeButton5, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bp<string>(2238376835U), GetNewLine());
				ClickButton(startButton9);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(closeButton5, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.bp<string>(2238376835U), GetNewLine());
				ClickButton(startButton9);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnMainDownloadCompleted starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSection35Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1459595284U)), fileName2);
		}
		SetControlEnabled(closeButton5, true);
		if (isBusy)
		{
			ClickButton(startButton9);
		}
	}

	/// <summary>
	/// Completion of the download that OnStartClicked3 (DownloadForm.36.4.cs) starts (its own completion stands in no file;
	/// written from its siblings): a cancelled download is deleted; one of the wrong size is fetched
	/// again twice (the tool's folder removed, the button clicked again), then reported, or in the
	/// "run all" mode logged and the next section's button clicked; otherwise the archive is
	/// unpacked on a worker.
	/// </summary>
	private void OnDownloadCompleted31(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(Application.StartupPath + Module.bo<string>(1930026524u)))
				{
					DeleteFile(Application.StartupPath + Module.bo<string>(1930026524u));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(ListMoveDownButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(Application.StartupPath + Module.bo<string>(1930026524u))) == totalBytes)
			{
				BackgroundWorker worker = CreateBackgroundWorker();
				AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveChecked));
				AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection36Unpacked));
				RunWorkerAsync(worker);
				return;
			}
			if (failureCount < 2)
			{
				failureCount++;
				if (DirectoryExists(Application.StartupPath + Module.bq<string>(563773403u)))
				{
					DeleteDirectory(Application.StartupPath + Module.bq<string>(563773403u), true);
				}
				SetControlEnabled(ListMoveDownButton, true);
				ClickButton(ListMoveDownButton);
				SetControlEnabled(ListMoveDownButton, false);
				return;
			}
			failureCount = 0;
			if (DirectoryExists(Application.StartupPath + Module.bq<string>(563773403u)))
			{
				DeleteDirectory(Application.StartupPath + Module.bq<string>(563773403u), true);
			}
			SetControlEnabled(ListMoveDownButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(4276275178u), GetNewLine());
				ClickButton(actionButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(ListMoveDownButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(4276275178u), GetNewLine());
				ClickButton(actionButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Completion of the extraction worker that OnDownloadCompleted31 starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
	/// </summary>
	private void OnSection36Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, GetExceptionMessage(GetError(e)), GetNewLine());
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(Application.StartupPath + Module.bp<string>(1332835800u), fileName2);
		}
		SetControlEnabled(ListMoveDownButton, true);
		if (isBusy)
		{
			ClickButton(actionButton);
		}
	}

	/// <summary>
	/// Completion of the download that OnUpdateClicked3 (DownloadForm.38.4.cs) starts (its own completion stands in no file;
	/// written from its siblings that download a program to run): a cancelled download is deleted;
	/// one of the wrong size is deleted and fetched again twice, then reported, or in the "run all"
	/// mode logged and the next section's button clicked; otherwise the program is started, or in
	/// the "run all" mode the next section's button clicked.
	/// </summary>
	private void HandleDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox("No internet connection was found.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(Application.StartupPath + "\\Downloads\\" + fileName2))
				{
					DeleteFile(Application.StartupPath + "\\Downloads\\" + fileName2);
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(cancelButton2, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(Application.StartupPath + "\\Downloads\\" + fileName2)) == totalBytes)
			{
				SetControlEnabled(cancelButton2, true);
				if (!isBusy)
				{
					LaunchInstaller(Application.StartupPath + "\\Downloads\\", fileName2);
				}
				else
				{
					ClickButton(NotifyConfigButton);
				}
				return;
			}
			if (failureCount2 < 2)
			{
				failureCount2++;
				if (FileExists(Application.StartupPath + "\\Downloads\\" + fileName2))
				{
					DeleteFile(Application.StartupPath + "\\Downloads\\" + fileName2);
				}
				SetControlEnabled(cancelButton2, true);
				ClickButton(cancelButton2);
				SetControlEnabled(cancelButton2, false);
				return;
			}
			failureCount2 = 0;
			if (FileExists(Application.StartupPath + "\\Downloads\\" + fileName2))
			{
				DeleteFile(Application.StartupPath + "\\Downloads\\" + fileName2);
			}
			SetControlEnabled(cancelButton2, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, "Download failed.", GetNewLine());
				ClickButton(NotifyConfigButton);
			}
			else
			{
				ShowMessageBox("The download could not be completed.", "Download Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(cancelButton2, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, "Download failed.", GetNewLine());
				ClickButton(NotifyConfigButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Completion of the download that OnDownloadClick2 (DownloadForm.39.4.cs) starts (its own completion stands in no file;
	/// written from its siblings that download a program to run): a cancelled download is deleted;
	/// one of the wrong size is deleted and fetched again twice, then reported, or in the "run all"
	/// mode logged and the next section's button clicked; otherwise the program is started, or in
	/// the "run all" mode the next section's button clicked.
	/// </summary>
	private void OnDownloadCompleted35(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2))
				{
					DeleteFile(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2);
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(startButton6, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2)) == totalBytes)
			{
				SetControlEnabled(startButton6, true);
				if (!isBusy)
				{
					LaunchInstaller(GetStartupPath() + Module.bp<string>(2521470224u), fileName2);
				}
				else
				{
					ClickButton(AlarmSaveButton);
				}
				return;
			}
			if (errorCount < 2)
			{
				errorCount++;
				if (FileExists(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2))
				{
					DeleteFile(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2);
				}
				SetControlEnabled(startButton6, true);
				ClickButton(startButton6);
				SetControlEnabled(startButton6, false);
				return;
			}
			errorCount = 0;
			if (FileExists(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2))
			{
				DeleteFile(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2);
			}
			SetControlEnabled(startButton6, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(1730747729u), GetNewLine());
				ClickButton(AlarmSaveButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(startButton6, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(1730747729u), GetNewLine());
				ClickButton(AlarmSaveButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Completion of the download that HandleStartClick6 (DownloadForm.42.4.cs) starts (its own completion stands in no file;
	/// written from its siblings that download a program to run): a cancelled download is deleted;
	/// one of the wrong size is deleted and fetched again twice, then reported, or in the "run all"
	/// mode logged and the next section's button clicked; otherwise the program is started, or in
	/// the "run all" mode the next section's button clicked.
	/// </summary>
	private void HandleDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(cancelButton12, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2))) == totalBytes)
			{
				SetControlEnabled(cancelButton12, true);
				if (!isBusy)
				{
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1412482369u)), fileName2);
				}
				else
				{
					ClickButton(cancelButton8);
				}
				return;
			}
			if (retryCount18 < 2)
			{
				retryCount18++;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2));
				}
				SetControlEnabled(cancelButton12, true);
				ClickButton(cancelButton12);
				SetControlEnabled(cancelButton12, false);
				return;
			}
			retryCount18 = 0;
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2)))
			{
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2));
			}
			SetControlEnabled(cancelButton12, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(3796105463u), GetNewLine());
				ClickButton(cancelButton8);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(cancelButton12, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(3796105463u), GetNewLine());
				ClickButton(cancelButton8);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Completion of the download that OnUpdateButtonClick3 (DownloadForm.46.4.cs) starts (its own completion stands in no file;
	/// written from its siblings that download a program to run): a cancelled download is deleted;
	/// one of the wrong size is deleted and fetched again twice, then reported, or in the "run all"
	/// mode logged and the next section's button clicked; otherwise the program is started, or in
	/// the "run all" mode the next section's button clicked.
	/// </summary>
	private void OnDownloadCompleted48(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(Application.StartupPath + Module.bn<string>(340490334u) + fileName2))
				{
					DeleteFile(Application.StartupPath + Module.bn<string>(340490334u) + fileName2);
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(ShutdownResetButton, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(Application.StartupPath + Module.bn<string>(340490334u) + fileName2)) == totalBytes)
			{
				SetControlEnabled(ShutdownResetButton, true);
				if (!isBusy)
				{
					LaunchInstaller(Application.StartupPath + Module.bn<string>(340490334u), fileName2);
				}
				else
				{
					ClickButton(ZoomInButton);
				}
				return;
			}
			if (retryCount19 < 2)
			{
				retryCount19++;
				if (FileExists(Application.StartupPath + Module.bn<string>(340490334u) + fileName2))
				{
					DeleteFile(Application.StartupPath + Module.bn<string>(340490334u) + fileName2);
				}
				SetControlEnabled(ShutdownResetButton, true);
				ClickButton(ShutdownResetButton);
				SetControlEnabled(ShutdownResetButton, false);
				return;
			}
			retryCount19 = 0;
			if (FileExists(Application.StartupPath + Module.bn<string>(340490334u) + fileName2))
			{
				DeleteFile(Application.StartupPath + Module.bn<string>(340490334u) + fileName2);
			}
			SetControlEnabled(ShutdownResetButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(6550179u), GetNewLine());
				ClickButton(ZoomInButton);
			}
			else
			{
				ShowMessageBox(Module.bn<string>(995374915u), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(ShutdownResetButton, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, Module.br<string>(6550179u), GetNewLine());
				ClickButton(ZoomInButton);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// The 64-bit download routine that VerifyAndDownload (DownloadForm.14.4.cs) calls stands in no
	/// file; its section's download routine DownloadFile is the one that stands.
	/// </summary>
	private void StartDownload()
	{
		DownloadFile();
	}

	/// <summary>
	/// Esc during a "run all" sets the flag that each section's click reads first: the next click
	/// of the chain returns the window to its idle state instead of going on. This window's own
	/// key handler stands in no file; written from DownloadForm.2.2.Designer.cs's HandleKeyDown2,
	/// the other series' version, whose flag is needsCleanup (isRetryPending here) and which also
	/// clicks two buttons of tabs that this window has not.
	/// </summary>
	private void HandleKeyDown2(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Escape)
		{
			if (isBusy)
			{
				isRetryPending = true;
			}
		}
	}

	/// <summary>
	/// The 32-bit download routine that OnFormShown (DownloadForm.23.4.cs) calls stands in no file;
	/// its section's other routine StartDownload2 (DownloadForm.24.4.cs) is the one that stands.
	/// </summary>
	private void RunUpdate()
	{
		StartDownload2();
	}

	private sealed partial class HandlerCache
	{
		internal static readonly HandlerCache Instance = new HandlerCache();

		internal static DoWorkEventHandler CachedDoWorkHandler03;

		internal static DoWorkEventHandler CachedDoWorkHandler06;

		internal static DoWorkEventHandler CachedDoWorkHandler08;

		internal static DoWorkEventHandler CachedDoWorkHandler09;

		internal static DoWorkEventHandler CachedDoWorkHandler20;

		/// <summary>
		/// Unpacks the archive that OnDownloadCompleted3 (DownloadForm.8.4.cs) downloaded into the section's tool folder (written from the
		/// extraction workers of HandlerCache).
		/// </summary>
		internal void ExtractArchive(object sender, DoWorkEventArgs e)
		{
			ZipFile zip = OpenZipFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3631726603u)));
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zip);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.bo<string>(59686065u)));
					}
				}
				finally
				{
					DisposeResource(entries);
				}
			}
			finally
			{
				DisposeResource(zip);
			}
		}

		/// <summary>
		/// Unpacks the archive that OnDownloadCompleted4 (DownloadForm.9.4.cs) downloaded into the section's tool folder (written from the
		/// extraction workers of HandlerCache).
		/// </summary>
		internal void ExtractArchiveOnCondition(object sender, DoWorkEventArgs e)
		{
			ZipFile zip = OpenZipFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3149823228U)));
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zip);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)));
					}
				}
				finally
				{
					DisposeResource(entries);
				}
			}
			finally
			{
				DisposeResource(zip);
			}
		}

		/// <summary>
		/// Unpacks the archive that OnCheckCompleted (DownloadForm.12.4.cs) downloaded into the section's tool folder (written from the
		/// extraction workers of HandlerCache).
		/// </summary>
		internal void RunArchiveJob(object sender, DoWorkEventArgs e)
		{
			ZipFile zip = OpenZipFile(ConcatStrings(GetStartupPath(), Module.br<string>(409675161u)));
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zip);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)));
					}
				}
				finally
				{
					DisposeResource(entries);
				}
			}
			finally
			{
				DisposeResource(zip);
			}
		}
	}
}
