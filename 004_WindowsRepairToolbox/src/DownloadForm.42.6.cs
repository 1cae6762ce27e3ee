/*
 * Ends an asynchronous download. On cancel or error it shows a message chosen by whether the
 * internet is reachable, resets the progress labels and re-enables the update button. On success
 * it extracts the archive on a background worker that reports to OnSetupCompleted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when the async download ends, whether it completed, was cancelled or failed; only a
	/// result that is neither cancelled nor failed goes on to extraction.
	/// </summary>
	private void OnDownloadCompleted52(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			this.webClient = null;
			// Cancel and error branches differ only in the texts shown, chosen by the connectivity
			// check.
			if ((this.IsCancelled(e) || e.Error != null) && !this.IsInternetAvailable())
			{
				this.ShowMessage(Module.bx<string>(982121366U));
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037U));
				this.SetControlText(this.speedLabel2, Module.bz<string>(977685612U));
				this.SetControlText(this.percentLabel2, Module.bx<string>(4014005381U));
				this.SetControlText(this.messageLabel, "");
				// The display is reset only while isBusy2 is set.
				if (this.isBusy2)
				{
					this.ResetDisplay();
				}
				this.SetItemEnabled(this.updateButton, true);
			}
			else if ((this.IsCancelled(e) || e.Error != null) && this.IsInternetAvailable())
			{
				this.ShowMessage(Module.bw<string>(346335362U));
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bx<string>(2184809037U));
				this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188U));
				this.SetControlText(this.percentLabel2, Module.bv<string>(735065229U));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy2)
				{
					this.ResetDisplay();
				}
				this.SetItemEnabled(this.updateButton, true);
			}
			// This test is the exact complement of the failure tests, so exactly one path runs.
			if (!this.IsCancelled(e) && e.Error == null)
			{
				BackgroundWorker worker = this.CreateBackgroundWorker();
				// Handlers are attached before the worker starts, so completion cannot be missed.
				this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractArchive10));
				this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnSetupCompleted));
				this.StartWorkerAsync(worker);
			}
		}
		catch (Exception ex)
		{
			// A throw anywhere above still re-enables the update button so the form is not left
			// stuck.
			this.webClient = null;
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetItemEnabled(this.updateButton, true);
			if (this.isBusy2)
			{
				this.ResetDisplay();
			}
		}
	}
}
