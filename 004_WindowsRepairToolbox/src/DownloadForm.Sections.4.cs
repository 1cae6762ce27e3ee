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
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1459595284U)), fileName2);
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
			LaunchInstaller(Application.StartupPath + Module.bp<string>(1332835800u), fileName2);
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
	/// Completion of the extraction worker that OnDownloadCompleted52 (DownloadForm.50.4.cs) starts (written from its siblings: the section's
	/// tool is started, or in the "run all" mode the next section's button clicked).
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
	/// Completion of the download that OnStartClicked starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)))) != totalBytes)
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(ShutdownScheduleButton, true);
			if (isBusy)
			{
				ClickButton(ForumButton);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection8));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection8Unpacked));
		RunWorkerAsync(worker);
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
	/// Completion of the download that OnUpdateClick2 starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(Application.StartupPath + Module.bo<string>(4139568981u))) != totalBytes)
		{
			if (FileExists(Application.StartupPath + Module.bo<string>(4139568981u)))
			{
				DeleteFile(Application.StartupPath + Module.bo<string>(4139568981u));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(ActionButton, true);
			if (isBusy)
			{
				ClickButton(cancelButton7);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection13));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection13Unpacked));
		RunWorkerAsync(worker);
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
	/// Completion of the download that OnUpdateButtonClick2 starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void HandleDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u)))) != totalBytes)
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u)));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(PortScanButton, true);
			if (isBusy)
			{
				ClickButton(startButton8);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesFromSource));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnFourthTaskCompleted));
		RunWorkerAsync(worker);
	}


	/// <summary>
	/// Completion of the download that HandleStartClick3 starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void HandleWorkerCompleted(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u)))) != totalBytes)
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u)));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(cancelButton11, true);
			if (isBusy)
			{
				ClickButton(cancelButton3);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveAlternate));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleExtractCompleted));
		RunWorkerAsync(worker);
	}


	/// <summary>
	/// Completion of the download that OnStartClick starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void HandleWorkerCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)))) != totalBytes)
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(CameraSnapshotButton, true);
			if (isBusy)
			{
				ClickButton(retryButton);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection22));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleTestCompleted));
		RunWorkerAsync(worker);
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
	/// Completion of the download that OnInstallClick2 starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void OnDownloadCompleted21(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u)))) != totalBytes)
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u)));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(installButton, true);
			if (isBusy)
			{
				ClickButton(startButton2);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveSkipping));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnInstallCompleted));
		RunWorkerAsync(worker);
	}

	/// <summary>
	/// Completion of the download that OnUpdateClicked starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void DownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName))) != totalBytes)
		{
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName)))
			{
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(startButton5, true);
			if (isBusy)
			{
				ClickButton(LatencyTestButton);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(UnpackSection32));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection32Unpacked));
		RunWorkerAsync(worker);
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
	/// Completion of the download that OnUpdateClick4 starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void OnDownloadCompleted26(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u)))) != totalBytes)
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u)));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(StartButton, true);
			if (isBusy)
			{
				ClickButton(TrayButton);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveConditional));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection34Unpacked));
		RunWorkerAsync(worker);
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
	/// Completion of the download that OnStartClick3 starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void OnMainDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U)))) != totalBytes)
		{
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U)));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(closeButton5, true);
			if (isBusy)
			{
				ClickButton(startButton9);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveReverse));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection35Unpacked));
		RunWorkerAsync(worker);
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
	/// Completion of the download that OnStartClicked3 starts (its own completion stands in no file; written
	/// from its siblings): a cancelled, failed or short download is deleted, otherwise the archive
	/// is unpacked on a worker.
	/// </summary>
	private void OnDownloadCompleted31(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(Application.StartupPath + Module.bo<string>(1930026524u))) != totalBytes)
		{
			if (FileExists(Application.StartupPath + Module.bo<string>(1930026524u)))
			{
				DeleteFile(Application.StartupPath + Module.bo<string>(1930026524u));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(ListMoveDownButton, true);
			if (isBusy)
			{
				ClickButton(actionButton);
			}
			return;
		}
		BackgroundWorker worker = CreateBackgroundWorker();
		AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveChecked));
		AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnSection36Unpacked));
		RunWorkerAsync(worker);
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
	/// Completion of the download that OnUpdateClicked3 starts (its own completion stands in no file; written
	/// from its siblings that download a program to run): a cancelled, failed or short download is
	/// deleted, otherwise the program is started, or in the "run all" mode the next button clicked.
	/// </summary>
	private void HandleDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(Application.StartupPath + "\\Downloads\\" + fileName2)) != totalBytes)
		{
			if (FileExists(Application.StartupPath + "\\Downloads\\" + fileName2))
			{
				DeleteFile(Application.StartupPath + "\\Downloads\\" + fileName2);
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(Application.StartupPath + "\\Downloads\\", fileName2);
		}
		SetControlEnabled(cancelButton2, true);
		if (isBusy)
		{
			ClickButton(NotifyConfigButton);
		}
	}

	/// <summary>
	/// Completion of the download that OnDownloadClick2 starts (its own completion stands in no file; written
	/// from its siblings that download a program to run): a cancelled, failed or short download is
	/// deleted, otherwise the program is started, or in the "run all" mode the next button clicked.
	/// </summary>
	private void OnDownloadCompleted35(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2)) != totalBytes)
		{
			if (FileExists(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2))
			{
				DeleteFile(GetStartupPath() + Module.bp<string>(2521470224u) + fileName2);
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(GetStartupPath() + Module.bp<string>(2521470224u), fileName2);
		}
		SetControlEnabled(startButton6, true);
		if (isBusy)
		{
			ClickButton(AlarmSaveButton);
		}
	}

	/// <summary>
	/// Completion of the download that HandleStartClick6 starts (its own completion stands in no file; written
	/// from its siblings that download a program to run): a cancelled, failed or short download is
	/// deleted, otherwise the program is started, or in the "run all" mode the next button clicked.
	/// </summary>
	private void HandleDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2))) != totalBytes)
		{
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2)))
			{
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2));
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(1412482369u)), fileName2);
		}
		SetControlEnabled(cancelButton12, true);
		if (isBusy)
		{
			ClickButton(cancelButton8);
		}
	}

	/// <summary>
	/// Completion of the download that OnUpdateButtonClick3 starts (its own completion stands in no file; written
	/// from its siblings that download a program to run): a cancelled, failed or short download is
	/// deleted, otherwise the program is started, or in the "run all" mode the next button clicked.
	/// </summary>
	private void OnDownloadCompleted48(object sender, AsyncCompletedEventArgs e)
	{
		ResetStopwatch(downloadTimer);
		webClient = null;
		if (IsCancelled(e) || GetError(e) != null || GetFileLength(CreateFileInfo(Application.StartupPath + Module.bn<string>(340490334u) + fileName2)) != totalBytes)
		{
			if (FileExists(Application.StartupPath + Module.bn<string>(340490334u) + fileName2))
			{
				DeleteFile(Application.StartupPath + Module.bn<string>(340490334u) + fileName2);
			}
			if (GetError(e) != null && !isBusy)
			{
				ShowMessageBox(GetExceptionMessage(GetError(e)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		else if (!isBusy)
		{
			LaunchInstaller(Application.StartupPath + Module.bn<string>(340490334u), fileName2);
		}
		SetControlEnabled(ShutdownResetButton, true);
		if (isBusy)
		{
			ClickButton(ZoomInButton);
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
