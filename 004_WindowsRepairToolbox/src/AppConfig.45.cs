/*
 * Shows a running download's progress and decides what follows when it ends. Progress events
 * refresh the speed, bar, percentage and size labels, timing speed with the stopwatch lm. On
 * completion the stopwatch is reset and webClient cleared. A cancelled download restores the
 * display and the toolbar button, while an uncancelled one hands unpacking to a background worker.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	private void HandleDownloadProgress5(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024, then by seconds elapsed on lm, so 2,048,000
		// bytes after 10 s gives 200.
		speedLabel2.Text = string.Format(Module.bp<string>(1227641500u), (GetBytesReceived(e) / 1024.0 / GetElapsed(lm).TotalSeconds).ToString(Module.bq<string>(564193050u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(1923648311u);
		// Both sizes are divided by 1024 twice, so 5,242,880 bytes shows as 5.
		bytesLabel2.Text = string.Format(Module.bn<string>(1183852543u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3720916945u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)));
	}

	private void HandleDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(lm);
			webClient = null;
			// A cancellation splits on connectivity: offline gets the error icon and online the
			// information icon, and both branches zero the bar, reset the labels and re-enable
			// ToolBarButton02.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bp<string>(1761654234u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
				SetControlText(speedLabel2, Module.bp<string>(2562673335u));
				SetControlText(percentLabel2, Module.bp<string>(3675375548u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetInterface();
				}
				SetToolStripItemEnabled(ToolBarButton02, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(236015059u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(536491620u));
				SetControlText(speedLabel2, Module.bo<string>(1745737952u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetInterface();
				}
				SetToolStripItemEnabled(ToolBarButton02, true);
			}
			// Tested separately, so only an uncancelled download without error reaches unpacking; UnpackArchive
			// runs off the UI thread and ApplyUpdateCompleted runs after it.
			if (!IsCancelled(e) && e.Error != null)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(e.Error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetToolStripItemEnabled(ToolBarButton02, true);
				if (isBusy)
				{
					ResetInterface();
				}
			}
			else if (!IsCancelled(e))
			{
				BackgroundWorker backgroundWorker = CreateBackgroundWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(UnpackArchive));
				AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(ApplyUpdateCompleted));
				StartWorkerAsync(backgroundWorker);
			}
		}
		catch (Exception ex)
		{
			// Any exception here also clears the client and re-enables the toolbar button.
			webClient = null;
			ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetToolStripItemEnabled(ToolBarButton02, true);
			if (isBusy)
			{
				ResetInterface();
			}
		}
	}
}
