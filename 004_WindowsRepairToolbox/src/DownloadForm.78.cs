using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Runs on the BackgroundWorker thread, so it touches no controls. Any exception here reaches
	/// the completed handler through e.Error instead of being caught.
	/// </summary>
	private void ExtractPackage(object sender, DoWorkEventArgs e)
	{
		// Both branches do the same steps with different config and paths. Keep them in step when
		// changing either one.
		if (bdf())
		{
			LoadConfig(Module.br<string>(2412539345u));
			string zipPath = bdd(bdc(), Module.bq<string>(942603071u));
			string targetDir = bdd(bdc(), Module.br<string>(2946727587u));
			// The entry enumerator is nested inside the ZipFile using, so it is disposed before
			// the archive it reads from.
			using (ZipFile zipFile = boh(zipPath))
			{
				using (IEnumerator<ZipEntry> enumerator = boi(zipFile))
				{
					while (bgq(enumerator))
					{
						boj(enumerator.Current, targetDir);
					}
				}
			}
			// This runs only after every entry has been extracted and the archive has been closed.
			bng(bdd(bdc(), Module.bp<string>(1628192692u)), bdd(bdc(), Module.bn<string>(1525560846u)));
			return;
		}
		LoadConfig(Module.br<string>(1513765295u));
		string zipPath2 = bdd(bdc(), Module.bo<string>(3622854153u));
		string targetDir2 = bdd(bdc(), Module.bq<string>(608215410u));
		using (ZipFile zipFile2 = boh(zipPath2))
		{
			using (IEnumerator<ZipEntry> enumerator2 = boi(zipFile2))
			{
				while (bgq(enumerator2))
				{
					boj(enumerator2.Current, targetDir2);
				}
			}
		}
		bng(bdd(bdc(), Module.bo<string>(556410471u)), bdd(bdc(), Module.bn<string>(2138148160u)));
	}

	/// <summary>
	/// Runs on the UI thread once extraction ends. The first branch handles success, and the code
	/// after it handles a failed worker.
	/// </summary>
	private void OnExtractCompleted4(object sender, RunWorkerCompletedEventArgs e)
	{
		if (bra(e) == null)
		{
			try
			{
				if (!bdf())
				{
					LoadConfig(Module.bn<string>(2444441817u));
					bdx(OptionButtonXl, true);
					if (bco(bdd(bdc(), Module.bq<string>(942603071u))))
					{
						bcp(bdd(bdc(), Module.bo<string>(3622854153u)));
					}
					// The installer is started only after the archive check and delete step above.
					RunInstaller(bdd(bdc(), Module.bq<string>(608215410u)), Module.bo<string>(1222576144u));
					bbw(OptionButtonXl, Module.bq<string>(4047076620u));
					bhq(crashReportCheck, true);
					bii(progressBar2, 0);
					bbw(bytesLabel, Module.br<string>(3923652412u));
					bbw(speedLabel3, Module.bq<string>(1143773315u));
					bbw(percentLabel2, Module.br<string>(3761873083u));
				}
				else
				{
					LoadConfig(Module.br<string>(2412539345u));
					bdx(OptionButtonXl, true);
					if (bco(bdd(bdc(), Module.bq<string>(942603071u))))
					{
						bcp(bdd(bdc(), Module.br<string>(884623460u)));
					}
					RunInstaller(bdd(bdc(), Module.br<string>(2946727587u)), Module.bo<string>(584933734u));
					bbw(OptionButtonXl, Module.bn<string>(1646195403u));
					bhq(crashReportCheck, true);
					bii(progressBar2, 0);
					bbw(bytesLabel, Module.bq<string>(176105111u));
					bbw(speedLabel3, Module.bo<string>(971633029u));
					bbw(percentLabel2, Module.bp<string>(1589297073u));
				}
			}
			catch (Exception ex)
			{
				// Any failure while cleaning up or installing leaves the progress display reset
				// and the button enabled again, so the user can retry.
				bcj(bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				bbw(OptionButtonXl, Module.br<string>(2158151749u));
				bdx(OptionButtonXl, true);
				bhq(crashReportCheck, true);
				bii(progressBar2, 0);
				bbw(bytesLabel, Module.bn<string>(106565336u));
				bbw(speedLabel3, Module.br<string>(3851750488u));
				bbw(percentLabel2, Module.bo<string>(1928096644u));
			}
			return;
		}
		// The worker failed, so skip the install and reset the progress display.
		bje(bci(bra(e)));
		bbw(bytesLabel, Module.bp<string>(175944494u));
		bii(progressBar2, 0);
		bbw(speedLabel3, Module.bp<string>(4051408322u));
		bbw(percentLabel2, Module.bo<string>(1928096644u));
		bdx(OptionButtonXl, true);
		bbw(OptionButtonXl, Module.br<string>(2158151749u));
	}

	/// <summary>
	/// Runs on the UI thread. The waits below pump messages with DoEvents, so other handlers,
	/// including button clicks, can run while it waits.
	/// </summary>
	private void OnInstallCompleted4(object sender, RunWorkerCompletedEventArgs e)
	{
		if (bra(e) == null)
		{
			try
			{
				if (bdf())
				{
					bhk(ToolbarButtonOne, true);
					bii(progressBar2, 0);
					bbw(bytesLabel, Module.bp<string>(175944494u));
					bbw(speedLabel3, Module.br<string>(3851750488u));
					bbw(percentLabel2, Module.bo<string>(1928096644u));
					bbw(messageLabel, "");
					if (bco(bdd(bdc(), Module.br<string>(2088996742u))))
					{
						bcp(bdd(bdc(), Module.bn<string>(882610094u)));
					}
					TouchFiles(bdd(bdc(), Module.bq<string>(1400301479u)));
					using (StreamWriter streamWriter = biu(bdd(bdc(), Module.bq<string>(1310992046u)), false))
					{
						bix(streamWriter, bfp(Module.bo<string>(2974104267u), bdc(), Module.bp<string>(1668528158u)));
						bix(streamWriter, bfp(Module.br<string>(184768419u), bdc(), Module.bp<string>(2827105946u)));
						biy(streamWriter);
					}
					// When isBusy is set, no helper is started and the next action goes through
					// ToolbarButtonTwo instead.
					if (!isBusy)
					{
						ProcessStartInfo startInfo = bey();
						biz(startInfo, ProcessWindowStyle.Hidden);
						bez(startInfo, bdd(bdc(), Module.br<string>(4120226095u)));
						bfg(startInfo);
						// This wait never times out. If the output file never appears, it keeps
						// looping. The inner loop only yields the UI and sleeps for about two
						// seconds before the file is checked again.
						while (!File.Exists(Application.StartupPath + Module.bp<string>(3820955057u)))
						{
							DateTime waitStart = DateTime.Now;
							while (true)
							{
								TimeSpan elapsed = DateTime.Now.Subtract(waitStart);
								// TimeSpan.Seconds is the seconds component, not a total. Each
								// pass is far shorter than a minute, so here it acts like whole
								// elapsed seconds.
								if (elapsed.Seconds >= 2)
								{
									break;
								}
								bck();
								bcl(1);
							}
						}
						// The file can exist while the helper is still writing it. Reading only
						// after the lock is released avoids a partial read or a sharing exception.
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bn<string>(708432437u))))
						{
							DateTime lockWaitStart = DateTime.Now;
							while (true)
							{
								TimeSpan elapsed = DateTime.Now.Subtract(lockWaitStart);
								if (elapsed.Seconds >= 2)
								{
									break;
								}
								Application.DoEvents();
								Thread.Sleep(1);
							}
						}
						using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bn<string>(708432437u)))
						{
							// Each Text assignment rebuilds the whole string, and the file's
							// content is added after a separator and a heading line.
							logBox.Text += Environment.NewLine;
							logBox.Text += Module.bn<string>(276878878u);
							logBox.Text = logBox.Text + Environment.NewLine + streamReader.ReadToEnd();
							streamReader.Close();
						}
					}
					else
					{
						ToolbarButtonTwo.PerformClick();
					}
				}
				else
				{
					ToolbarButtonOne.Enabled = true;
					progressBar2.Value = 0;
					bytesLabel.Text = Module.bo<string>(502520193u);
					speedLabel3.Text = Module.bn<string>(2438510788u);
					percentLabel2.Text = Module.bq<string>(205874922u);
					messageLabel.Text = "";
					if (File.Exists(Application.StartupPath + Module.bq<string>(574263897u)))
					{
						File.Delete(Application.StartupPath + Module.bp<string>(3256495916u));
					}
					TouchFiles(Application.StartupPath + Module.bo<string>(1292922097u));
					// Passing false overwrites any earlier script, so the file never accumulates
					// old runs.
					using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.bp<string>(419904256u), false))
					{
						streamWriter2.WriteLine(Module.br<string>(3006115754u) + Application.StartupPath + Module.bq<string>(1400301479u));
						streamWriter2.WriteLine(Module.bn<string>(3096151742u) + Application.StartupPath + Module.bo<string>(4048497197u));
						streamWriter2.Close();
					}
					if (!isBusy)
					{
						Process.Start(new ProcessStartInfo
						{
							WindowStyle = ProcessWindowStyle.Hidden,
							FileName = Application.StartupPath + Module.br<string>(3167525602u)
						});
						// This is the same unbounded wait as the other branch. It checks existence
						// first and then the lock.
						while (!File.Exists(Application.StartupPath + Module.bp<string>(3820955057u)))
						{
							DateTime waitStart2 = DateTime.Now;
							while (true)
							{
								TimeSpan elapsed = DateTime.Now.Subtract(waitStart2);
								if (elapsed.Seconds >= 2)
								{
									break;
								}
								Application.DoEvents();
								Thread.Sleep(1);
							}
						}
						while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bn<string>(708432437u))))
						{
							DateTime lockWaitStart2 = DateTime.Now;
							while (true)
							{
								TimeSpan elapsed = DateTime.Now.Subtract(lockWaitStart2);
								if (elapsed.Seconds >= 2)
								{
									break;
								}
								Application.DoEvents();
								Thread.Sleep(1);
							}
						}
						using (StreamReader streamReader2 = new StreamReader(Application.StartupPath + Module.bp<string>(3820955057u)))
						{
							logBox.Text += Environment.NewLine;
							logBox.Text += Module.bq<string>(3596347753u);
							logBox.Text = logBox.Text + Environment.NewLine + streamReader2.ReadToEnd();
							streamReader2.Close();
						}
					}
					else
					{
						ToolbarButtonTwo.PerformClick();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				progressBar2.Value = 0;
				bytesLabel.Text = Module.br<string>(3923652412u);
				speedLabel3.Text = Module.bo<string>(971633029u);
				percentLabel2.Text = Module.bo<string>(1928096644u);
				messageLabel.Text = "";
				// ResetState runs only when isBusy is set. Otherwise, only the progress display is
				// cleared.
				if (isBusy)
				{
					ResetState();
				}
			}
			return;
		}
		// The install worker failed, so clear the display and re-enable ToolbarButtonOne so the
		// user can start again.
		MessageBox.Show(e.Error.Message);
		progressBar2.Value = 0;
		bytesLabel.Text = Module.bp<string>(175944494u);
		speedLabel3.Text = Module.br<string>(3851750488u);
		percentLabel2.Text = Module.bn<string>(3113728053u);
		messageLabel.Text = "";
		if (isBusy)
		{
			ResetState();
		}
		ToolbarButtonOne.Enabled = true;
	}
}
