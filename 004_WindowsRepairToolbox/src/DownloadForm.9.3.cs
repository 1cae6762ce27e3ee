/*
 * Runs the form's download flow: StartDownload3 first stops on an active transfer or a pending
 * resume. Two branches on bdf() run the same checks with different keys on paths under bdc(), and
 * then either run RunInstaller on an existing file, ask the user, or go on to fetch. Before
 * fetching, TryDownloadData must succeed; then a WebClient is given handlers for
 * OnDownloadCompleted7 and OnDownloadProgressChanged3. The steps share the isBusy, isPaused and
 * resumePending flags, the stopwatch and the webClient field, and cancelButton23 is passed false
 * at the start and true before every later return.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using bkjpaimDmqLpRRId;
using BCrypt.Net;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using OpenHardwareMonitor.Hardware;
using System;
using System.ComponentModel;
using System.Management;
using System.Net;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using Windows_Repair_Toolbox;
using Windows_Repair_Toolbox.CommoniaInShrio;
using WindowsFormsAppRichTextBoxPrint;

public partial class DownloadForm : Form
{
	private void StartDownload3(object sender, EventArgs e)
	{
		try
		{
			// When IsDownloading reports true, the handler only shows a warning and returns,
			// before any state or control is touched.
			if (IsDownloading())
			{
				bcj(Module.bn<string>(2758516641u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			UpdateElapsedTimer();
			// With isBusy and resumePending both set, the click is used up: ResetState runs, the
			// flag is cleared and the method ends. If ResetState throws, the error is shown,
			// resumePending stays set and the normal path below runs.
			if (isBusy && resumePending)
			{
				try
				{
					ResetState();
					resumePending = false;
					return;
				}
				catch (Exception ex)
				{
					bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			ReadVersionInfo(Module.br<string>(2608711437u));
			if (isBusy && bes(sourceUrl, Module.bo<string>(1650825007u)))
			{
				bic(cancelButton22);
				bdx(cancelButton23, true);
				return;
			}
			// Every return after this point passes true to this same call first, so the control is
			// set back on each early exit.
			bdx(cancelButton23, false);
			// Both branches run the same checks in the same order and differ only in the constant
			// keys they pass.
			if (bdf())
			{
				LoadConfig(Module.bq<string>(4053996360u));
				// The checks go in order, and the first one that matches wins. If the first path
				// test fails, only beq runs, and the flow goes on to the fetch. If the second path
				// test fails, bcn and beq run. If IsDownloadNeeded is false, RunInstaller runs, or
				// the method ends when busy. If the form is busy or paused, the files are handled
				// without asking. Otherwise the user is asked.
				if (!bcm(bdd(bdc(), Module.bn<string>(3073897149u))))
				{
					beq(bdd(bdc(), Module.br<string>(2946727587u)));
				}
				else if (!bco(bdd(bdc(), Module.bp<string>(3023490252u))))
				{
					bcn(bdd(bdc(), Module.bn<string>(3073897149u)), true);
					beq(bdd(bdc(), Module.bn<string>(3073897149u)));
				}
				else if (!IsDownloadNeeded(bdd(bdc(), Module.bp<string>(3023490252u)), downloadUrl2))
				{
					bdx(cancelButton23, true);
					if (isBusy)
					{
						bic(cancelButton22);
						return;
					}
					RunInstaller(bdd(bdc(), Module.bp<string>(2232709161u)), Module.bq<string>(1031912504u));
					return;
				}
				else if (isBusy || isPaused)
				{
					bcn(bdd(bdc(), Module.bn<string>(3073897149u)), true);
					beq(bdd(bdc(), Module.bn<string>(3073897149u)));
				}
				else
				{
					DialogResult result = bcj(bid(Module.bn<string>(3183214102u), bbu(), bbu(), Module.bn<string>(4227354975u)), Module.bp<string>(1479477955u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					// No runs RunInstaller on the existing file and ends. Cancel, or closing the
					// box, gives a result other than Yes and also ends. Only Yes goes on to the
					// fetch.
					if (result == DialogResult.No)
					{
						bdx(cancelButton23, true);
						RunInstaller(bdd(bdc(), Module.br<string>(2946727587u)), Module.br<string>(1549716257u));
						return;
					}
					if (result != DialogResult.Yes)
					{
						bdx(cancelButton23, true);
						return;
					}
					bcn(bdd(bdc(), Module.bo<string>(2935571596u)), true);
					beq(bdd(bdc(), Module.bp<string>(2232709161u)));
				}
			}
			else
			{
				LoadConfig(Module.bo<string>(416404160u));
				if (!bcm(bdd(bdc(), Module.bn<string>(3073897149u))))
				{
					beq(bdd(bdc(), Module.br<string>(2946727587u)));
				}
				else if (!bco(bdd(bdc(), Module.br<string>(1459838852u))))
				{
					bcn(bdd(bdc(), Module.bo<string>(2935571596u)), true);
					beq(bdd(bdc(), Module.bo<string>(2935571596u)));
				}
				else if (!IsDownloadNeeded(bdd(bdc(), Module.bp<string>(3552812838u)), downloadUrl2))
				{
					bdx(cancelButton23, true);
					if (isBusy)
					{
						bic(cancelButton22);
						return;
					}
					RunInstaller(bdd(bdc(), Module.br<string>(2946727587u)), Module.bo<string>(1222576144u));
					return;
				}
				else if (isBusy || isPaused)
				{
					bcn(bdd(bdc(), Module.bq<string>(608215410u)), true);
					beq(bdd(bdc(), Module.bn<string>(3073897149u)));
				}
				else
				{
					DialogResult answer = bcj(bid(Module.bq<string>(1441471425u), bbu(), bbu(), Module.bq<string>(2438909440u)), Module.br<string>(437581761u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (answer == DialogResult.No)
					{
						bdx(cancelButton23, true);
						RunInstaller(bdd(bdc(), Module.bo<string>(2935571596u)), Module.br<string>(1801372991u));
						return;
					}
					if (answer != DialogResult.Yes)
					{
						bdx(cancelButton23, true);
						return;
					}
					bcn(bdd(bdc(), Module.bq<string>(608215410u)), true);
					beq(bdd(bdc(), Module.bp<string>(2232709161u)));
				}
			}
			if (bdf())
			{
				LoadConfig(Module.bo<string>(4073729046u));
				// A failed TryDownloadData stops the flow before any WebClient is created.
				if (!TryDownloadData(downloadUrl2))
				{
					// While busy, the failure is appended to logText instead of being shown in a
					// dialog.
					if (isBusy)
					{
						bdx(cancelButton23, true);
						logText = bfp(logText, Module.br<string>(1046402789u), bbu());
						bic(cancelButton22);
						return;
					}
					bie(bid(Module.bo<string>(3263854570u), bbu(), bbu(), Module.bn<string>(4164725024u)), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(1200520707u));
					bdx(cancelButton23, true);
					return;
				}
			}
			else
			{
				LoadConfig(Module.bp<string>(1929708525u));
				if (!TryDownloadData(downloadUrl2))
				{
					if (isBusy)
					{
						bdx(cancelButton23, true);
						logText = bfp(logText, Module.bq<string>(912833260u), bbu());
						bic(cancelButton22);
						return;
					}
					bie(bid(Module.bp<string>(1162042295u), bbu(), bbu(), Module.bq<string>(838558079u)), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(1880501464u));
					bdx(cancelButton23, true);
					return;
				}
			}
			// The local copy lets the finally block act on the instance created here, even if the
			// webClient field is replaced or cleared meanwhile.
			WebClient client;
			if (bdf())
			{
				LoadConfig(Module.bp<string>(1400385939u));
				webClient = client = bdh();
				try
				{
					bdi(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted7));
					bdj(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged3));
					// The stopwatch call comes before the transfer starts, because
					// OnDownloadProgressChanged3 divides by its TotalSeconds.
					bdk(stopwatch);
					bdm(webClient, bdl(downloadUrl2), bdd(bdc(), Module.br<string>(884623460u)));
				}
				finally
				{
					if (client != null)
					{
						bdn(client);
					}
				}
			}
			else
			{
				LoadConfig(Module.bq<string>(1515746606u));
				webClient = client = bdh();
				try
				{
					bdi(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted7));
					bdj(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged3));
					bdk(stopwatch);
					bdm(webClient, bdl(downloadUrl2), bdd(bdc(), Module.bq<string>(942603071u)));
				}
				finally
				{
					if (client != null)
					{
						bdn(client);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception clears the webClient field. It is logged when busy and shown in a
			// dialog otherwise, and either way cancelButton23 is passed true.
			webClient = null;
			if (isBusy)
			{
				bdx(cancelButton23, true);
				logText = bfp(logText, Module.bn<string>(1581334699u), bbu());
				bic(cancelButton22);
			}
			else
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			bdx(cancelButton23, true);
		}
	}

	private void OnDownloadProgressChanged3(object sender, DownloadProgressChangedEventArgs e)
	{
		// The rate is bif(e) / 1024 / elapsed seconds: for example, 2,048,000 over 10 seconds
		// gives 200. Double division means a zero elapsed time gives Infinity or NaN rather than
		// an exception.
		speedLabel3.Text = string.Format(Module.bo<string>(315752676u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.bp<string>(2376597238u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
		totalBytes = e.TotalBytesToReceive;
		// Byte counts become mebibytes by dividing twice by 1024: 5,242,880 received shows as 5.
		// WebClient reports -1 for the total when the size is unknown.
		bytesLabel.Text = string.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235u)));
	}
}
