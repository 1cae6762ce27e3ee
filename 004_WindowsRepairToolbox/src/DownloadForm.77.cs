/*
 * Four RunWorkerCompleted handlers and one DoWork handler for the download form, all acting on the
 * same status labels, progress bar and buttons. Each completion handler tests bra(e) for null.
 * When it is null, it runs a file sequence inside try and then resets the labels and the progress
 * bar to 0. When it is not null, it reports bra(e) through bje and resets the same controls. The
 * DoWork handler starts a process, passes it two values and then polls until IsProcessRunning
 * reports false. The shared fileName field feeds both RunCommandWorker_DoWork and the package and
 * update handlers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void MainInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null result selects the try path, and anything else selects the failure path below.
		// Only the try path is guarded against exceptions.
		if (bra(e) == null)
		{
			try
			{
				// Both branches call LoadConfig and then bdx on cancelButton24 before any
				// installer step runs, so a LoadConfig exception skips both calls.
				if (bdf())
				{
					LoadConfig(Module.bp<string>(672404786u));
					bdx(this.cancelButton24, true);
					// When bco accepts the path, TouchFiles and RunInstaller use one shared path,
					// and bic is applied to closeButton3 only on this branch.
					if (bco(bdd(bdc(), Module.bp<string>(1046885197u))))
					{
						TouchFiles(bdd(bdc(), Module.bn<string>(3444670895u)));
						RunInstaller(bdd(bdc(), Module.bn<string>(3444670895u)), Module.bq<string>(3359085344u));
						bic(this.closeButton3);
					}
					else
					{
						// This is the same RunInstaller call as in the other branch, but with no
						// TouchFiles step before it.
						RunInstaller(bdd(bdc(), Module.br<string>(2747824633u)), Module.bo<string>(4258165261u));
					}
				}
				else
				{
					LoadConfig(Module.bq<string>(1245130070u));
					bdx(this.cancelButton24, true);
					// The path checked by bco is the same one handed to bcp, so bcp runs only when
					// that check passes.
					if (bco(bdd(bdc(), Module.br<string>(1552447119u))))
					{
						bcp(bdd(bdc(), Module.br<string>(1552447119u)));
					}
					TouchFiles(bdd(bdc(), Module.bo<string>(2940645278u)));
					RunInstaller(bdd(bdc(), Module.br<string>(2747824633u)), Module.bo<string>(4258165261u));
				}
				// These reset calls run only after every earlier step in the try block has
				// succeeded.
				bbw(this.statusLabel2, Module.bo<string>(178487350u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.bn<string>(106565336u));
				bbw(this.speedLabel3, Module.bn<string>(2438510788u));
				bbw(this.percentLabel2, Module.bn<string>(3113728053u));
				bbw(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				// The exception text goes into the message box body with an empty caption, and
				// then the controls are reset with a different set of values.
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				bbw(this.statusLabel2, Module.bp<string>(1243825779u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.bn<string>(106565336u));
				bbw(this.speedLabel3, Module.bo<string>(971633029u));
				bbw(this.percentLabel2, Module.bp<string>(1589297073u));
				bbw(this.messageLabel, "");
			}
			// Returning here keeps the failure path below from also running after success or after
			// a caught exception.
			return;
		}
		// This path does not catch exceptions, so an exception thrown by bje or by a label update
		// leaves the remaining resets undone.
		bje(bci(bra(e)));
		bbw(this.statusLabel2, Module.br<string>(1375069745u));
		bii(this.progressBar2, 0);
		bbw(this.bytesLabel, Module.br<string>(3923652412u));
		bbw(this.speedLabel3, Module.bn<string>(2438510788u));
		bbw(this.percentLabel2, Module.bo<string>(1928096644u));
		bbw(this.messageLabel, "");
		// Here cancelButton24 gets bdx(true) as it does on the try path, so both outcomes end with
		// the same call.
		bdx(this.cancelButton24, true);
	}

	/// <summary>
	/// This follows MainInstallCompleted, but without the bdf branch or the LoadConfig step.
	/// </summary>
	private void ToolInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (bra(e) == null)
		{
			try
			{
				// bdx on closeButton3 comes first, so it has already run even when a later step
				// throws.
				bdx(this.closeButton3, true);
				if (bco(bdd(bdc(), Module.bn<string>(1156092784u))))
				{
					bcp(bdd(bdc(), Module.bp<string>(3409063830u)));
				}
				TouchFiles(bdd(bdc(), Module.bp<string>(2435916250u)));
				RunInstaller(bdd(bdc(), Module.bn<string>(4225885452u)), Module.bp<string>(262787820u));
				bbw(this.statusLabel2, Module.br<string>(1375069745u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.bo<string>(502520193u));
				bbw(this.speedLabel3, Module.bn<string>(2438510788u));
				bbw(this.percentLabel2, Module.bq<string>(205874922u));
				bbw(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				bbw(this.statusLabel2, Module.bo<string>(178487350u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.br<string>(3923652412u));
				bbw(this.speedLabel3, Module.bp<string>(4051408322u));
				bbw(this.percentLabel2, Module.bp<string>(1589297073u));
				bbw(this.messageLabel, "");
			}
			return;
		}
		// On this path the bdx call for closeButton3 runs last, after bje and the label resets.
		bje(bci(bra(e)));
		bbw(this.statusLabel2, Module.bn<string>(3334756551u));
		bii(this.progressBar2, 0);
		bbw(this.bytesLabel, Module.bo<string>(502520193u));
		bbw(this.speedLabel3, Module.bp<string>(4051408322u));
		bbw(this.percentLabel2, Module.bo<string>(1928096644u));
		bbw(this.messageLabel, "");
		bdx(this.closeButton3, true);
	}

	private void PackageInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (bra(e) == null)
		{
			try
			{
				bdx(this.cancelButton15, true);
				if (bco(bdd(bdc(), Module.br<string>(3097165822u))))
				{
					bcp(bdd(bdc(), Module.bq<string>(136129937u)));
				}
				TouchFiles(bdd(bdc(), Module.bo<string>(2471532442u)));
				// The second argument comes from the fileName field rather than a Module value, so
				// fileName must be set before this worker finishes.
				RunInstaller(bdd(bdc(), Module.br<string>(3107334253u)), this.fileName);
				bbw(this.statusLabel2, Module.bn<string>(3334756551u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.br<string>(3923652412u));
				bbw(this.speedLabel3, Module.bq<string>(1143773315u));
				bbw(this.percentLabel2, Module.bq<string>(205874922u));
				bbw(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				bbw(this.statusLabel2, Module.br<string>(1375069745u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.bp<string>(175944494u));
				bbw(this.speedLabel3, Module.br<string>(3851750488u));
				bbw(this.percentLabel2, Module.bp<string>(1589297073u));
				bbw(this.messageLabel, "");
			}
			return;
		}
		bje(bci(bra(e)));
		bbw(this.statusLabel2, Module.bp<string>(1243825779u));
		bii(this.progressBar2, 0);
		bbw(this.bytesLabel, Module.br<string>(3923652412u));
		bbw(this.speedLabel3, Module.bp<string>(4051408322u));
		bbw(this.percentLabel2, Module.bp<string>(1589297073u));
		bbw(this.messageLabel, "");
		bdx(this.cancelButton15, true);
	}

	private void UpdateInstallCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (bra(e) == null)
		{
			try
			{
				bdx(this.cancelButton17, true);
				if (bco(bdd(bdc(), Module.bo<string>(99639740u))))
				{
					bcp(bdd(bdc(), Module.bq<string>(411575362u)));
				}
				TouchFiles(bdd(bdc(), Module.br<string>(3071383291u)));
				// As in PackageInstallCompleted, fileName supplies the installer argument.
				RunInstaller(bdd(bdc(), Module.bn<string>(2924368677u)), this.fileName);
				bbw(this.statusLabel2, Module.bo<string>(178487350u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.bp<string>(175944494u));
				bbw(this.speedLabel3, Module.br<string>(3851750488u));
				bbw(this.percentLabel2, Module.bq<string>(205874922u));
				bbw(this.messageLabel, "");
			}
			catch (Exception ex)
			{
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				bbw(this.statusLabel2, Module.bn<string>(3334756551u));
				bii(this.progressBar2, 0);
				bbw(this.bytesLabel, Module.bn<string>(106565336u));
				bbw(this.speedLabel3, Module.bn<string>(2438510788u));
				bbw(this.percentLabel2, Module.bn<string>(3113728053u));
				bbw(this.messageLabel, "");
			}
			return;
		}
		bje(bci(bra(e)));
		bbw(this.statusLabel2, Module.bo<string>(178487350u));
		bii(this.progressBar2, 0);
		bbw(this.bytesLabel, Module.bn<string>(106565336u));
		bbw(this.speedLabel3, Module.bp<string>(4051408322u));
		bbw(this.percentLabel2, Module.bn<string>(3113728053u));
		bbw(this.messageLabel, "");
		bdx(this.cancelButton17, true);
	}

	/// <summary>
	/// Everything runs on the worker thread, and the call returns only after the polling loop below
	/// exits.
	/// </summary>
	private void RunCommandWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		// The two paths come from bdd over bdc() and Module values, and the final argument is
		// true.
		bjo(bdd(bdc(), Module.bq<string>(3919633972u)), bdd(bdc(), Module.bq<string>(2114478250u)), true);
		Process process = brj();
		bez(brk(process), Module.bn<string>(1374562851u));
		bfo(brk(process), true);
		bfe(brk(process), false);
		bff(brk(process), true);
		brl(brk(process), true);
		// The four start-info settings are made through brk(process) before brm receives the
		// process.
		brm(process);
		// Two values reach bix through brn(process) in this order. The second one joins a Module
		// value with fileName.
		bix(brn(process), bfp(Module.bn<string>(2738328962u), bdc(), Module.bn<string>(1756818040u)));
		bix(brn(process), bdd(Module.bq<string>(2497901477u), this.fileName));
		// The polling loop below starts only after bcl(5000) returns.
		bcl(5000);
		// The process state is rechecked once per inner wait, about every two seconds.
		while (IsProcessRunning(Module.br<string>(3413319021u)))
		{
			DateTime dateTime = DateTime.Now;
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = now.Subtract(dateTime);
			// Seconds is the whole-seconds component of the elapsed span. For example, 1.9 s gives
			// 1 and the loop continues, while 2.0 s gives 2 and the loop exits.
			while (timeSpan.Seconds < 2)
			{
				bcl(1);
				now = DateTime.Now;
				timeSpan = now.Subtract(dateTime);
			}
		}
		// process.Close runs only after IsProcessRunning returns false.
		process.Close();
	}
}
