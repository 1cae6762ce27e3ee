/*
 * Runs when an asynchronous operation completes: on success it starts a background worker running
 * ExtractArchive2, and on error it shows the message and restores the interface.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnWorkCompleted3(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			SetToolStripItemEnabled(this.ItalicToolButton, true);
			if (IsAsyncCancelled(e))
			{
				return;
			}
			if (e.Error != null)
			{
				// Rethrowing sends the error to the catch below, so failed operations get the same
				// message box and cleanup as a failure to start the worker.
				throw e.Error;
			}
			BackgroundWorker worker = CreateWorker();
			AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractArchive2));
			AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnDownloadCompleted3));
			StartWorker(worker);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetToolStripItemEnabled(this.ItalicToolButton, true);
			if (this.isBusy2)
			{
				this.ResetInterface();
			}
		}
	}
}
