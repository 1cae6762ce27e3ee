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
 * unpacks into a section's tool folder, that one is the section's). The written ones all run as
 * their siblings do, so each is a call of one shared routine with its own ids, buttons, retry
 * counter and worker: CompleteSectionDownload (a download), CompleteSectionUnpack (an extraction
 * worker's completion), UnpackArchive (an extraction worker). Four of these sections hand
 * the unpacked tool on to worker completions that stood unwired in DownloadForm.WikiButtonUnpackCompletions.cs, DownloadForm.CancelButton11UnpackCompletions.cs and DownloadForm.SfcDismChkdskCompletions.cs
 * (OnFourthTaskCompleted, HandleExtractCompleted, HandleTestCompleted, OnInstallCompleted): they
 * enable that section's button and click the next section's, so they are its own. Last, the two
 * download routines that a bitness switch calls but no file holds, the clicks of the lost sections
 * that the "run all" mode reaches (each passes on to the next that stands), and the window's Esc
 * key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>The retry counters of two written download completions, beside the ones that DownloadForm.FieldsAndSetup.cs declares.</summary>
	private int cancelButton12Retries;

	private int ShutdownResetButtonRetries;

	/// <summary>
	/// What a section's download completion does (written from its siblings). A cancelled download
	/// is deleted; a download of the announced size is unpacked into toolFolder on a worker (unzip,
	/// whose completion is unpacked), or, with no unzip, is a program: fileName2 is started from
	/// toolFolder, or in the "run all" mode the next section's button clicked. One of the wrong size
	/// is removed (an archive's tool folder, a program's file) and fetched again twice (the section's
	/// button clicked again, retries counting), then reported, or in the "run all" mode logged
	/// (failedLog) and the next section's button clicked. The texts left null are the siblings' ids.
	/// </summary>
	private void CompleteSectionDownload(AsyncCompletedEventArgs e, Button button, Button next, ref int retries, string failedLog, string downloadedFile, string toolFolder, DoWorkEventHandler unzip = null, RunWorkerCompletedEventHandler unpacked = null, string offline = null, string cancelled = null, string failed = null, string failedCaption = null)
	{
		try
		{
			ResetStopwatch(downloadTimer);
			webClient = null;
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessageBox(offline ?? Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					ShowMessageBox(cancelled ?? Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				if (FileExists(downloadedFile))
				{
					DeleteFile(downloadedFile);
				}
				if (isBusy)
				{
					ShowIdleState();
				}
				SetControlEnabled(button, true);
				return;
			}
			if (GetFileLength(CreateFileInfo(downloadedFile)) == totalBytes)
			{
				retries = 0;
				if (unzip != null)
				{
					BackgroundWorker worker = CreateBackgroundWorker();
					AddDoWorkHandler(worker, unzip);
					AddRunWorkerCompletedHandler(worker, unpacked);
					RunWorkerAsync(worker);
					return;
				}
				SetControlEnabled(button, true);
				if (!isBusy)
				{
					LaunchInstaller(toolFolder, fileName2);
				}
				else
				{
					ClickButton(next);
				}
				return;
			}
			if (retries < 2)
			{
				retries++;
				RemoveFailedDownload(downloadedFile, toolFolder, unzip != null);
				SetControlEnabled(button, true);
				ClickButton(button);
				if (IsDownloading())
				{
					SetControlEnabled(button, false);
				}
				return;
			}
			retries = 0;
			RemoveFailedDownload(downloadedFile, toolFolder, unzip != null);
			SetControlEnabled(button, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, failedLog, GetNewLine());
				ClickButton(next);
			}
			else
			{
				ShowMessageBox(failed ?? Module.bn<string>(995374915u), failedCaption ?? Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			SetControlEnabled(button, true);
			if (isBusy)
			{
				logText = ConcatThreeStrings(logText, failedLog, GetNewLine());
				ClickButton(next);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>Before a retry and on giving up, an archive's tool folder is removed, a program's downloaded file.</summary>
	private static void RemoveFailedDownload(string downloadedFile, string toolFolder, bool archive)
	{
		if (archive)
		{
			if (DirectoryExists(toolFolder))
			{
				DeleteDirectory(toolFolder, true);
			}
		}
		else if (FileExists(downloadedFile))
		{
			DeleteFile(downloadedFile);
		}
	}

	/// <summary>
	/// What a section's extraction worker's completion does (written from its siblings): an error is
	/// shown or logged, otherwise the tool (file in folder) is started unless in the "run all" mode;
	/// the section's button is enabled again, and in the "run all" mode the next one (if any) clicked.
	/// </summary>
	private void CompleteSectionUnpack(RunWorkerCompletedEventArgs e, Button button, Button next, string folder, string file)
	{
		SetControlEnabled(button, true);
		if (GetError(e) != null)
		{
			ReportWorkerError(e);
		}
		else if (!isBusy)
		{
			LaunchInstaller(folder, file);
		}
		if (isBusy && next != null)
		{
			ClickButton(next);
		}
	}

	/// <summary>A worker's error, logged in the "run all" mode, else shown.</summary>
	private void ReportWorkerError(RunWorkerCompletedEventArgs e)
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

	/// <summary>
	/// What a section's extraction worker does (written from the extraction workers of HandlerCache):
	/// every entry of the downloaded archive is unpacked into the section's tool folder.
	/// </summary>
	internal static void UnpackArchive(string archive, string folder)
	{
		ZipFile zip = OpenZipFile(archive);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(zip);
			try
			{
				while (MoveNextEntry(entries))
				{
					ExtractEntry(entries.Current, folder);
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

	// -- Download completions of the clicks whose own stands in no file (the section's button, the next
	//    section's, its retry counter, its failure's log text, the downloaded file, the tool's folder, the worker)

	/// <summary>The download that OnStartClicked (DownloadForm.ShutdownScheduleButtonDownload.cs) starts; unpacked by UnpackShutdownScheduleButtonArchive.</summary>
	private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, ShutdownScheduleButton, ForumButton, ref ShutdownScheduleButtonRetries, Module.bq<string>(2518172245u), ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)), ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), UnpackShutdownScheduleButtonArchive, OnShutdownScheduleButtonUnpacked);
	}

	/// <summary>The download that OnActionButtonClick (DownloadForm.ActionButtonDownload.cs) starts; unpacked by UnpackActionButtonArchive.</summary>
	private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, ActionButton, cancelButton7, ref ActionButtonRetries, Module.bp<string>(2932057217u), Application.StartupPath + Module.bo<string>(4139568981u), Application.StartupPath + Module.br<string>(2715153132u), UnpackActionButtonArchive, OnActionButtonUnpacked);
	}

	/// <summary>The download that OnPortScanButtonClick (DownloadForm.PortScanButtonDownload.cs) starts; unpacked by HandlerCache's UnpackPortScanButtonArchive.</summary>
	private void HandleDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, PortScanButton, startButton8, ref PortScanButtonRetries, Module.bn<string>(2825990319u), ConcatStrings(GetStartupPath(), Module.bo<string>(174939436u)), ConcatStrings(GetStartupPath(), Module.bq<string>(872042889u)), HandlerCache.Instance.UnpackPortScanButtonArchive, OnFourthTaskCompleted);
	}

	/// <summary>The download that OnCancelButton11Click (DownloadForm.CancelButton11Download.cs) starts; unpacked by HandlerCache's UnpackCancelButton11Archive.</summary>
	private void OnCancelButton11DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, cancelButton11, cancelButton3, ref cancelButton11Retries, Module.bo<string>(2984621013u), ConcatStrings(GetStartupPath(), Module.br<string>(3998326875u)), ConcatStrings(GetStartupPath(), Module.bo<string>(3762910081u)), HandlerCache.Instance.UnpackCancelButton11Archive, HandleExtractCompleted);
	}

	/// <summary>The download that OnStartClick (DownloadForm.CameraSnapshotButtonDownload.cs) starts; unpacked by UnpackCameraSnapshotButtonArchive.</summary>
	private void OnCameraSnapshotButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, CameraSnapshotButton, retryButton, ref CameraSnapshotButtonRetries, Module.bq<string>(1745401115u), ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)), ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), UnpackCameraSnapshotButtonArchive, HandleTestCompleted);
	}

	/// <summary>The download that OnInstallButtonClick (DownloadForm.InstallButtonDownload.cs) starts; unpacked by HandlerCache's UnpackInstallButtonArchive.</summary>
	private void OnInstallButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, installButton, startButton2, ref installButtonRetries, Module.bo<string>(823183367u), ConcatStrings(GetStartupPath(), Module.bn<string>(298103773u)), ConcatStrings(GetStartupPath(), Module.bp<string>(2580009846u)), HandlerCache.Instance.UnpackInstallButtonArchive, OnInstallCompleted);
	}

	/// <summary>The download that OnUpdateClicked (DownloadForm.StartButton5Download.cs) starts; unpacked by UnpackStartButton5Archive.</summary>
	private void OnStartButton5DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, startButton5, LatencyTestButton, ref startButton5Retries, Module.br<string>(2890955923u), ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName), ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u)), UnpackStartButton5Archive, OnStartButton5Unpacked);
	}

	/// <summary>The download that OnStartButtonClick (DownloadForm.StartButtonDownload.cs) starts; unpacked by HandlerCache's UnpackStartButtonArchive.</summary>
	private void OnStartButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, StartButton, TrayButton, ref StartButtonRetries, Module.bn<string>(2168772686u), ConcatStrings(GetStartupPath(), Module.br<string>(1458539528u)), ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u)), HandlerCache.Instance.UnpackStartButtonArchive, OnStartButtonUnpacked);
	}

	/// <summary>The download that OnCloseButton5Click (DownloadForm.CloseButton5Download.cs) starts; unpacked by HandlerCache's UnpackCloseButton5Archive.</summary>
	private void OnMainDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, closeButton5, startButton9, ref closeButton5Retries, Module.bp<string>(2238376835U), ConcatStrings(GetStartupPath(), Module.bp<string>(3050460058U)), ConcatStrings(GetStartupPath(), Module.bq<string>(3926560231U)), HandlerCache.Instance.UnpackCloseButton5Archive, OnCloseButton5Unpacked);
	}

	/// <summary>The download that OnListMoveDownButtonClick (DownloadForm.ListMoveDownButtonDownload.cs) starts; unpacked by HandlerCache's ExtractArchiveChecked.</summary>
	private void OnListMoveDownButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, ListMoveDownButton, actionButton, ref ListMoveDownButtonRetries, Module.br<string>(4276275178u), Application.StartupPath + Module.bo<string>(1930026524u), Application.StartupPath + Module.bq<string>(563773403u), HandlerCache.Instance.ExtractArchiveChecked, OnListMoveDownButtonUnpacked);
	}

	// Downloads of a program (written from their siblings that download a program to run): the
	// program is started from its folder, and a short download's file is removed before a retry.

	/// <summary>The download that OnCancelButton2Click (DownloadForm.CancelButton2Download.cs) starts; its texts are those of DownloadForm.CancelButton2Download.cs.</summary>
	private void OnCancelButton2DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, cancelButton2, NotifyConfigButton, ref cancelButton2Retries, "Download failed.", Application.StartupPath + "\\Downloads\\" + fileName2, Application.StartupPath + "\\Downloads\\",
			offline: "No internet connection was found.", cancelled: "The download was cancelled.", failed: "The download could not be completed.", failedCaption: "Download Error");
	}

	/// <summary>The download that OnStartButton6Click (DownloadForm.StartButton6Download.cs) starts.</summary>
	private void OnStartButton6DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, startButton6, AlarmSaveButton, ref startButton6Retries, Module.br<string>(1730747729u), GetStartupPath() + Module.bp<string>(2521470224u) + fileName2, GetStartupPath() + Module.bp<string>(2521470224u));
	}

	/// <summary>The download that OnCancelButton12Click (DownloadForm.CancelButton12Download.cs) starts.</summary>
	private void OnCancelButton12DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, cancelButton12, cancelButton8, ref cancelButton12Retries, Module.br<string>(3796105463u), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2), ConcatStrings(GetStartupPath(), Module.bn<string>(1412482369u)));
	}

	/// <summary>The download that OnShutdownResetButtonClick (DownloadForm.ShutdownResetButtonDownload.cs) starts.</summary>
	private void OnShutdownResetButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		CompleteSectionDownload(e, ShutdownResetButton, ZoomInButton, ref ShutdownResetButtonRetries, Module.br<string>(6550179u), Application.StartupPath + Module.bn<string>(340490334u) + fileName2, Application.StartupPath + Module.bn<string>(340490334u));
	}

	// -- Completions of extraction workers (the section's button, the next section's, the tool's folder and file)

	/// <summary>The extraction worker that OnForumButtonDownloadCompleted (DownloadForm.CloseButton4Download.cs) starts.</summary>
	private void OnExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, ForumButton, closeButton4, ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), fileName2);
	}

	/// <summary>The extraction worker that OnDonateButtonDownloadCompleted (DownloadForm.WikiButtonDownload.cs) starts.</summary>
	private void OnDonateButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, DonateButton, WikiButton, ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)), Module.bp<string>(3118972841u));
	}

	/// <summary>The extraction worker that OnCloseButton4DownloadCompleted (DownloadForm.CloseButton4DownloadCompletion.cs) starts.</summary>
	private void OnCloseButton4Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, closeButton4, DonateButton, ConcatStrings(GetStartupPath(), Module.br<string>(858862477U)), fileName2);
	}

	/// <summary>The extraction worker that OnStartButton8DownloadCompleted (DownloadForm.StartButton8DownloadCompletion.cs) starts.</summary>
	private void OnStartButton8Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, startButton8, stopButton, ConcatStrings(GetStartupPath(), Module.br<string>(61669310u)), fileName2);
	}

	/// <summary>The extraction worker that OnStopButtonDownloadCompleted (DownloadForm.LogOffButtonDownload.cs) starts.</summary>
	private void OnStopButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, stopButton, LogOffButton, ConcatStrings(GetStartupPath(), Module.br<string>(3007005046u)), fileName2);
	}

	/// <summary>The extraction worker that OnLogOffButtonDownloadCompleted (DownloadForm.LogOffButtonDownloadCompletion.cs) starts.</summary>
	private void OnLogOffButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, LogOffButton, cancelButton11, ConcatStrings(GetStartupPath(), Module.bn<string>(78930812u)), fileName2);
	}

	/// <summary>The extraction worker that OnNotifyMuteButtonDownloadCompleted (DownloadForm.NotifyMuteButtonDownload.cs) starts.</summary>
	private void OnNotifyMuteButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, NotifyMuteButton, cancelButton13, ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)), fileName2);
	}

	/// <summary>The extraction worker that OnCloseButton3DownloadCompleted (DownloadForm.CloseButton3DownloadCompletion.cs) starts.</summary>
	private void OnCloseButton3Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, closeButton3, cancelButton6, ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)), fileName2);
	}

	/// <summary>The extraction worker that OnStartButton9DownloadCompleted (DownloadForm.ListMoveDownButtonDownload.cs) starts.</summary>
	private void OnStartButton9Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, startButton9, ListMoveDownButton, ConcatStrings(GetStartupPath(), Module.bq<string>(1840065757u)), fileName2);
	}

	/// <summary>The extraction worker that OnStartButton4DownloadCompleted (DownloadForm.CancelButton2Download.cs) starts.</summary>
	private void OnStartButton4Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, startButton4, cancelButton2, Application.StartupPath + Module.bo<string>(3180661644u), fileName2);
	}

	/// <summary>The extraction worker that OnNotifyDismissButtonDownloadCompleted (DownloadForm.NotifyDismissButtonDownload.cs) starts; it clicks no next section.</summary>
	private void OnNotifyDismissButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, NotifyDismissButton, null, ConcatStrings(GetStartupPath(), Module.bp<string>(3970066310u)), fileName2);
	}

	/// <summary>The extraction worker that OnCancelButton10DownloadCompleted (DownloadForm.CancelButton10Download.cs) starts.</summary>
	private void OnCancelButton10Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, cancelButton10, browseButton, ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)), fileName2);
	}

	/// <summary>
	/// The extraction worker that OnToolbarStartButtonDownloadCompleted (DownloadForm.StartItemDownloadCompletion.cs) starts: an error is shown or
	/// logged, and the section's button, startButton, enabled again; the section's click, which would
	/// name its tool and the next button, is lost.
	/// </summary>
	private void OnToolbarStartButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) != null)
		{
			ReportWorkerError(e);
		}
		SetToolStripItemEnabled(startButton, true);
	}

	/// <summary>The extraction worker that DownloadCompleted starts.</summary>
	private void OnShutdownScheduleButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, ShutdownScheduleButton, ForumButton, ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)), fileName2);
	}

	/// <summary>The extraction worker that OnDownloadFileCompleted starts.</summary>
	private void OnActionButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, ActionButton, cancelButton7, Application.StartupPath + Module.br<string>(2715153132u), fileName2);
	}

	/// <summary>The extraction worker that OnStartButton5DownloadCompleted starts.</summary>
	private void OnStartButton5Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, startButton5, LatencyTestButton, ConcatStrings(GetStartupPath(), Module.bq<string>(2057356606u)), fileName2);
	}

	/// <summary>The extraction worker that OnStartButtonDownloadCompleted starts.</summary>
	private void OnStartButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, StartButton, TrayButton, ConcatStrings(GetStartupPath(), Module.bo<string>(1968636492u)), fileName2);
	}

	/// <summary>The extraction worker that OnMainDownloadCompleted starts.</summary>
	private void OnCloseButton5Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, closeButton5, startButton9, ConcatStrings(GetStartupPath(), Module.bn<string>(1459595284U)), fileName2);
	}

	/// <summary>The extraction worker that OnListMoveDownButtonDownloadCompleted starts.</summary>
	private void OnListMoveDownButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		CompleteSectionUnpack(e, ListMoveDownButton, actionButton, Application.StartupPath + Module.bp<string>(1332835800u), fileName2);
	}

	// -- Extraction workers (the downloaded archive, the section's tool folder)

	/// <summary>Unpacks what OnCloseButton3DownloadCompleted (DownloadForm.CloseButton3DownloadCompletion.cs) downloaded.</summary>
	internal void ExtractArchive(object sender, DoWorkEventArgs e)
	{
		UnpackArchive(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(983508382u), archiveName), ConcatStrings(GetStartupPath(), Module.bp<string>(658684794u)));
	}

	/// <summary>Unpacks what OnCloseButton4DownloadCompleted (DownloadForm.CloseButton4DownloadCompletion.cs) downloaded.</summary>
	internal void UnpackCloseButton4Archive(object sender, DoWorkEventArgs e)
	{
		UnpackArchive(ConcatStrings(GetStartupPath(), Module.bo<string>(1823060867u)), ConcatStrings(GetStartupPath(), Module.br<string>(858862477U)));
	}

	/// <summary>Unpacks what OnCancelButton10DownloadCompleted (DownloadForm.CancelButton10Download.cs) downloaded.</summary>
	internal void UnpackCancelButton10Archive(object sender, DoWorkEventArgs e)
	{
		UnpackArchive(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1228032724u), archiveName), ConcatStrings(GetStartupPath(), Module.bn<string>(1047244309u)));
	}

	/// <summary>Unpacks what OnStartClicked (DownloadForm.ShutdownScheduleButtonDownload.cs) downloaded.</summary>
	internal void UnpackShutdownScheduleButtonArchive(object sender, DoWorkEventArgs e)
	{
		UnpackArchive(ConcatStrings(GetStartupPath(), Module.bn<string>(3129906277u)), ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)));
	}

	/// <summary>Unpacks what OnActionButtonClick (DownloadForm.ActionButtonDownload.cs) downloaded.</summary>
	internal void UnpackActionButtonArchive(object sender, DoWorkEventArgs e)
	{
		UnpackArchive(Application.StartupPath + Module.bo<string>(4139568981u), Application.StartupPath + Module.br<string>(2715153132u));
	}

	/// <summary>Unpacks what OnStartClick (DownloadForm.CameraSnapshotButtonDownload.cs) downloaded.</summary>
	internal void UnpackCameraSnapshotButtonArchive(object sender, DoWorkEventArgs e)
	{
		UnpackArchive(ConcatStrings(GetStartupPath(), Module.br<string>(777395484u)), ConcatStrings(GetStartupPath(), Module.br<string>(1484887390u)));
	}

	/// <summary>Unpacks what OnUpdateClicked (DownloadForm.StartButton5Download.cs) downloaded.</summary>
	internal void UnpackStartButton5Archive(object sender, DoWorkEventArgs e)
	{
		UnpackArchive(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName), ConcatStrings(GetStartupPath(), Module.bq<string>(2057356606u)));
	}

	/// <summary>
	/// The 64-bit download routine that VerifyAndDownload (DownloadForm.StartButton7Download.cs) calls stands in no
	/// file; its section's download routine DownloadFile is the one that stands.
	/// </summary>
	private void StartDownload()
	{
		DownloadFile();
	}

	/// <summary>
	/// The click of a section that the "run all" mode reaches and whose click stands in no file: in
	/// that mode it passes on to the next section whose click stands, as the repair run's lost steps
	/// do; outside it, it does nothing, as before. Each pair is the lost section's button and the
	/// next that stands, by the completions that go from one to the other where they stand (with a
	/// lost section between them in brackets), or because no other section clicks the next one. After
	/// FindToolButton's section only lost ones follow (DownloadForm.ActionButton2UnpackCompletions.cs's completion goes on to startButton's,
	/// whose DownloadForm.StartItemDownloadCompletion.cs completion goes on to none): the run ends there, with its reset.
	/// </summary>
	private void PassOnLostSection(object sender, EventArgs e)
	{
		if (!isBusy)
		{
			return;
		}
		Button[][] sections = new Button[][]
		{
			new Button[] { ForumButton, closeButton4 },             // DownloadForm.CloseButton4Download.cs OnForumButtonDownloadCompleted
			new Button[] { cancelButton7, startButton7 },           // DownloadForm.StartButton7Download.cs OnCancelButton7DownloadCompleted
			new Button[] { cancelButton3, CameraSnapshotButton },   // DownloadForm.CancelButton11UnpackCompletions.cs HandleVerifyCompleted
			new Button[] { retryButton, NotifyMuteButton },         // no other section clicks the next
			new Button[] { cancelButton13, closeButton3 },          // no other section clicks the next
			new Button[] { cancelButton6, cancelButton5 },          // DownloadForm.SfcDismChkdskCompletions.cs OnCheckCompleted (CloseButton) DownloadForm.CancelButton5Download.cs OnCancelButton6DownloadCompleted
			new Button[] { startButton2, closeButton },             // DownloadForm.CloseButtonDownload.cs OnStartButton2DownloadCompleted, DownloadForm.StartButton2UnpackCompletions.cs OnStartButton2Unpacked
			new Button[] { LatencyTestButton, SleepButton },        // DownloadForm.SleepButtonDownload.cs OnToolDownloadCompleted
			new Button[] { TrayButton, closeButton5 },              // (LockButton) DownloadForm.CloseButton5Download.cs OnLockButtonDownloadCompleted
			new Button[] { startButton9, ListMoveDownButton },      // DownloadForm.ListMoveDownButtonDownload.cs OnStartButton9DownloadCompleted
			new Button[] { actionButton, cancelButton2 },           // (startButton4) DownloadForm.CancelButton2Download.cs OnStartButton4DownloadCompleted
			new Button[] { NotifyConfigButton, startButton6 },      // DownloadForm.StartButton6Download.cs OnNotifyConfigButtonDownloadCompleted
			new Button[] { AlarmSaveButton, downloadButton },       // no other section clicks the next
			new Button[] { cancelButton8, cancelButton10 },         // (closeButton2) DownloadForm.NotifyDismissButtonDownload.cs OnCloseButton2DownloadCompleted
			new Button[] { ShutdownApplyButton, ShutdownResetButton }  // no other section clicks the next
		};
		foreach (Button[] section in sections)
		{
			if (section[0] == sender)
			{
				ClickButton(section[1]);
				return;
			}
		}
		ShowIdleState();
	}

	/// <summary>
	/// Esc during a "run all" sets the flag that each section's click reads first: the next click
	/// of the chain returns the window to its idle state instead of going on. This window's own
	/// key handler stands in no file; written from DownloadForm.2.2.Designer.cs's HandleKeyDown2,
	/// the other series' version, whose flag is needsCleanup (runAllStopRequested here) and which also
	/// clicks two buttons of tabs that this window has not.
	/// </summary>
	private void OnFormKeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Escape)
		{
			if (isBusy)
			{
				runAllStopRequested = true;
			}
		}
	}

	/// <summary>
	/// The 32-bit download routine that OnNotifyMuteButtonClick (DownloadForm.NotifyMuteButtonStart.cs) calls stands in no file;
	/// its section's other routine StartNotifyMuteButtonDownload64 (DownloadForm.NotifyMuteButtonDownload.cs) is the one that stands.
	/// </summary>
	private void RunUpdate()
	{
		StartNotifyMuteButtonDownload64();
	}

	private sealed partial class HandlerCache
	{
		internal static readonly HandlerCache Instance = new HandlerCache();

		internal static DoWorkEventHandler CachedUnpackDonateButtonArchive;

		internal static DoWorkEventHandler CachedUnpackStartButton7Archive;

		internal static DoWorkEventHandler CachedUnpackStopButtonArchive;

		internal static DoWorkEventHandler CachedUnpackLogOffButtonArchive;

		internal static DoWorkEventHandler CachedUnpackCloseButtonArchive;

		/// <summary>Unpacks what OnMinimizeButtonDownloadCompleted (DownloadForm.ShutdownScheduleButtonDownload.cs) downloaded.</summary>
		internal void ExtractArchive(object sender, DoWorkEventArgs e)
		{
			UnpackArchive(ConcatStrings(GetStartupPath(), Module.bn<string>(3631726603u)), ConcatStrings(GetStartupPath(), Module.bo<string>(59686065u)));
		}

		/// <summary>Unpacks what OnForumButtonDownloadCompleted (DownloadForm.CloseButton4Download.cs) downloaded.</summary>
		internal void UnpackForumButtonArchive(object sender, DoWorkEventArgs e)
		{
			UnpackArchive(ConcatStrings(GetStartupPath(), Module.bp<string>(3149823228U)), ConcatStrings(GetStartupPath(), Module.bn<string>(2003802171u)));
		}

		/// <summary>Unpacks what OnDonateButtonDownloadCompleted (DownloadForm.WikiButtonDownload.cs) downloaded.</summary>
		internal void UnpackDonateButtonArchive(object sender, DoWorkEventArgs e)
		{
			UnpackArchive(ConcatStrings(GetStartupPath(), Module.br<string>(409675161u)), ConcatStrings(GetStartupPath(), Module.bn<string>(1539672177u)));
		}
	}
}
