using System;
using System.ComponentModel;
using Ionic.Zip;
using System.IO;
using System.Windows.Forms;

public class ArchiveUpdateForm : System.Windows.Forms.Form
{
	//==================================================================================================================================================================================================================  VARIABLES AND TIMERS  ========================================================================================================================================================

	private string displayOutput_txt = "";
	private string percent_txt = "";
	private string chosenZip = "";

	private int max_Progress = 0;
	private int count_Progress = 0;
	private int percent_Progress = 0;

	//Worker Progress Check
	private bool wp_check = false;
	private System.ComponentModel.IContainer components = null;

	private System.Windows.Forms.ProgressBar progress_watcher;

	private System.Windows.Forms.Label output;

	private System.Windows.Forms.Timer progress_tmr;

	private System.Windows.Forms.OpenFileDialog choose_slip_stream;


	//==================================================================================================================================================================================================================  MAIN BODY  ========================================================================================================================================================
	//==================================================================================================================================================================================================================  MAIN BODY  ========================================================================================================================================================
	//==================================================================================================================================================================================================================  MAIN BODY  ========================================================================================================================================================

	public ArchiveUpdateForm()
	{
		// 
		// Required for Windows Form Designer support
		// 

		InitializeComponent();
	}


	//==================================================================================================================================================================================================================  EXTRACTION CODE  ========================================================================================================================================================
	//==================================================================================================================================================================================================================  EXTRACTION CODE  ========================================================================================================================================================
	//==================================================================================================================================================================================================================  EXTRACTION CODE  ========================================================================================================================================================


	//===================File Extraction Functions

	public static void DeleteDirectoryTree(string targetDirectory)
	{
		//loop through folders and use this function on them, and delete files
		string[] directories = System.IO.Directory.GetDirectories(targetDirectory);
		// Children are removed first, one level at a time, before the parent is deleted
		// recursively.
		for (int i = 0; i <= directories.Length - 1; i++)
		{
			DeleteDirectoryTree(directories[i]);
		}

		try
		{
			// A short pause before the delete; on an IOException or UnauthorizedAccessException
			// the delete is tried once more, and a second failure propagates to the caller.
			System.Threading.Thread.Sleep(3);
			System.IO.Directory.Delete(targetDirectory, true);
		}
		catch (System.IO.IOException)
		{
			System.IO.Directory.Delete(targetDirectory, true);
		}
		catch (System.UnauthorizedAccessException)
		{
			System.IO.Directory.Delete(targetDirectory, true);
		}
	}

	//===================End File Extraction Functions


	//===================Extraction Program: Watcher
	//The extractor provides the current file and percentage; the Watcher presents this status to the user.
	void workerPref_Progress(object sender, EventArgs e)
	{
		output.Text = displayOutput_txt;


		// A value of exactly 100 shows the finished title and returns; anything above 100 is
		// clamped on the bar and falls through to the percentage title.
		if (percent_Progress >= 100)
		{
			progress_watcher.Value = 100;

			if (percent_Progress == 100)
			{
				Text = Module.bl<string>(3783900486u);
				return;
			}
		}
		else
		{
			// Below 100 the value goes straight to the bar, which expects 0 to 100 by default.
			progress_watcher.Value = percent_Progress;
		}

		// The title is built from the last percent text the worker stored, so it can trail the bar
		// by one entry.
		Text = Module.bo<string>(1761215867u) + percent_txt + Module.bm<string>(1190109685u);

	}

	//===================End Extraction Program: Watcher

	//===================Start of the Extraction
	//Resets the state, asks the user for the archive and starts the extraction worker.
	void progress_watcher_Load(object sender, EventArgs e)
	{
		wp_check = false;
		percent_Progress = 0;
		displayOutput_txt = "";
		percent_txt = "";
		Text = "";
		output.Text = "";

		DialogResult result = choose_slip_stream.ShowDialog();

		if (result == DialogResult.OK)
		{
			// Only an archive with one exact file name is accepted; any other name shows an error
			// and closes the form before the worker starts.
			if (choose_slip_stream.SafeFileName != Module.bo<string>(1120322040u))
			{
				MessageBox.Show(Module.bp<string>(1510584459u), Module.bp<string>(2074200670u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				Close();
				return;
			}

			progress_watcher.Value = 0;
			chosenZip = choose_slip_stream.FileName;

			if (!Directory.Exists(Application.StartupPath + Module.bl<string>(3379312014u)))
			{
				Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(2413414405u));
			}
		}
		else if (result == DialogResult.Cancel)
		{
			// Close is requested here, but the method returns before the timer and worker are
			// started.
			Close();
			return;
		}

		// Reached on OK and also on any dialog result other than OK or Cancel, in which case
		// chosenZip keeps its earlier value.
		progress_tmr.Enabled = true;
		RunExtractionWorker();
	}

	void progress_p_FormClosing(object sender, FormClosingEventArgs e)
	{
		// Raising this flag is the only way the worker is told to stop; the worker itself is not
		// cancelled.
		wp_check = true;
		progress_tmr.Enabled = false;
		output.Text = "";
		progress_watcher.Value = 0;
		Text = "";
	}

	private void RunExtractionWorker()
	{
		// The worker is a local with no cancellation support; it talks to the form only through
		// the shared fields and its completed event.
		BackgroundWorker workerPref = new BackgroundWorker();
		workerPref.DoWork += new DoWorkEventHandler(workerPref_DoWork);
		workerPref.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerPref_RunWorkerCompleted);
		workerPref.RunWorkerAsync();
	}

	//===================Primary Extraction Program Section
	//This worker preparation program is used to handle and manage the file extraction processes.
	//It tells how far along the extraction process is in terms of a percentage - it does this by comparing complete extractions of a file vs total files overall.
	//For example: If total file extraction is 10 and count is 10 for the number of files extracted, the file extraction percentage should be 100%. 
	//The extraction process runs concurrently with the program's interface watcher. The interface will report to the user what file is actively being extracted and what precentage the overall extraction is at.

	void workerPref_DoWork(object sender, DoWorkEventArgs e)
	{
		string extract_location = Application.StartupPath + Module.bn<string>(2372155685u);

		// The archive is opened for reading only; the Zip64 setting applies just to saving.
		using (ZipFile zip = ZipFile.Read(chosenZip))
		{
			zip.UseZip64WhenSaving = Zip64Option.AsNecessary;

			foreach (ZipEntry ent in zip)
			{
				// Set by FormClosing; checking it before each entry stops extraction between
				// files, so the entry being extracted always finishes before the worker returns.
				if (wp_check)
				{
					return;
				}

				// The total is read on every entry; zip.Count does not change during the loop, so
				// this only has to happen before the division below.
				max_Progress = zip.Count;
				// count_Progress is not reset in the Load handler, so it keeps its value from any
				// earlier run on this same instance.
				count_Progress++;
				// The worker writes these fields and the timer reads them on the UI thread without
				// locking, so the display may lag one entry behind. Integer division floors: with
				// 3 entries, after the first this gives 100*1/3 = 33, then 66, then 100.
				percent_Progress = (100 * count_Progress) / max_Progress;

				displayOutput_txt = ent.FileName;
				// Existing files are overwritten without a prompt; an extraction failure ends
				// DoWork and reaches RunWorkerCompleted as e.Error.
				ent.Extract(extract_location, ExtractExistingFileAction.OverwriteSilently);

				percent_txt = percent_Progress.ToString();
			}
		}

		if (File.Exists(Application.StartupPath + Module.bn<string>(100115259u)))
		{
			File.Copy(Application.StartupPath + Module.bn<string>(100115259u), Application.StartupPath + Module.bp<string>(3081401791u), true);
		}

		if (!Directory.Exists(Application.StartupPath + Module.bm<string>(3997970873u)))
		{
			Directory.CreateDirectory(Application.StartupPath + Module.bl<string>(1405567664u));
		}

		if (!Directory.Exists(Application.StartupPath + Module.bo<string>(1550846775u)))
		{
			Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(367691911u));
		}

		//Replace the first program folder with the extracted one.
		if (Directory.Exists(Application.StartupPath + Module.bl<string>(1891865017u)))
		{
			if (Directory.Exists(Application.StartupPath + Module.bp<string>(1839358110u)))
			{
				DirectoryInfo di1 = new DirectoryInfo(Application.StartupPath + Module.bl<string>(1757002193u));
				FileInfo[] files1 = di1.GetFiles(Module.bl<string>(351264077u), SearchOption.AllDirectories);
				int i1 = 0;

				while (i1 < files1.Length)
				{
					// Clearing ReadOnly keeps Directory.Delete from failing on these files.
					files1[i1].Attributes &= ~FileAttributes.ReadOnly;
					i1 += 1;
				}

				DeleteDirectoryTree(Application.StartupPath + Module.bl<string>(1757002193u));
			}

			// Directory.Move throws if the target still exists, so the delete above must come
			// first.
			Directory.Move(Application.StartupPath + Module.bn<string>(2626962390u), Application.StartupPath + Module.bn<string>(3384654238u));
		}

		//Replace the second program folder with the extracted one.
		if (Directory.Exists(Application.StartupPath + Module.bm<string>(569644378u)))
		{
			if (Directory.Exists(Application.StartupPath + Module.bp<string>(393792121u)))
			{
				DirectoryInfo di2 = new DirectoryInfo(Application.StartupPath + Module.bm<string>(643832131u));
				FileInfo[] files2 = di2.GetFiles(Module.bp<string>(503383338u), SearchOption.AllDirectories);
				int i2 = 0;

				while (i2 < files2.Length)
				{
					files2[i2].Attributes &= ~FileAttributes.ReadOnly;
					i2 += 1;
				}

				DeleteDirectoryTree(Application.StartupPath + Module.bm<string>(643832131u));
			}

			Directory.Move(Application.StartupPath + Module.bm<string>(569644378u), Application.StartupPath + Module.bo<string>(957898697u));
		}

		//Replace the third program folder with the extracted one.
		if (Directory.Exists(Application.StartupPath + Module.bl<string>(1025578197u)))
		{
			if (Directory.Exists(Application.StartupPath + Module.bm<string>(4030570869u)))
			{
				DirectoryInfo di3 = new DirectoryInfo(Application.StartupPath + Module.bl<string>(539280844u));
				FileInfo[] files3 = di3.GetFiles(Module.bp<string>(503383338u), SearchOption.AllDirectories);
				int i3 = 0;

				while (i3 < files3.Length)
				{
					files3[i3].Attributes &= ~FileAttributes.ReadOnly;
					i3 += 1;
				}

				DeleteDirectoryTree(Application.StartupPath + Module.bl<string>(539280844u));
			}

			Directory.Move(Application.StartupPath + Module.bn<string>(4144416322u), Application.StartupPath + Module.bn<string>(859877343u));
		}

		//Keep the user's settings across the update.
		string setting1 = "";
		string setting2 = "";
		string setting3 = "";
		string setting4 = "";
		string setting5 = "";
		string setting6 = "";
		string setting7 = "";
		string setting8 = "";
		bool settingsRead = false;

		// The eight values are read before the settings file is replaced below, so they survive
		// the copy; when either file is missing nothing is read and nothing is written back.
		if (File.Exists(Application.StartupPath + Module.bp<string>(3107502001u)))
		{
			if (File.Exists(Application.StartupPath + Module.bp<string>(1980269579u)))
			{
				AppState.aet(Module.bn<string>(2376296157u));
				setting1 = AppState.mf;

				AppState.aet(Module.bl<string>(3322202138u));
				setting2 = AppState.mf;

				AppState.aet(Module.bl<string>(3943362315u));
				setting3 = AppState.mf;

				AppState.aet(Module.bp<string>(3660678128u));
				setting4 = AppState.mf;

				AppState.aet(Module.bm<string>(222317848u));
				setting5 = AppState.mf;

				AppState.aet(Module.bp<string>(3885080604u));
				setting6 = AppState.mf;

				AppState.aet(Module.bl<string>(809006492u));
				setting7 = AppState.mf;

				AppState.aet(Module.bp<string>(44138302u));
				setting8 = AppState.mf;
				settingsRead = true;
			}
		}

		if (File.Exists(Application.StartupPath + Module.bm<string>(2890791291u)))
		{
			if (File.Exists(Application.StartupPath + Module.bm<string>(3534868833u)))
			{
				File.Copy(Application.StartupPath + Module.bm<string>(3534868833u), Application.StartupPath + Module.bo<string>(2344870897u), true);
			}
		}

		// The saved values are written into the settings file only if they were read and it
		// exists after the copy step.
		if (settingsRead && File.Exists(Application.StartupPath + Module.bo<string>(2344870897u)))
		{
			AppState.aeu(Module.bm<string>(2395089255u), setting1);
			AppState.aeu(Module.bo<string>(1790082017u), setting2);
			AppState.aeu(Module.bn<string>(354921964u), setting3);
			AppState.aeu(Module.bn<string>(4145451440u), setting4);
			AppState.aeu(Module.bo<string>(3951998740u), setting5);
			AppState.aeu(Module.bl<string>(457571963u), setting6);
			AppState.aeu(Module.bm<string>(3831619845u), setting7);
			AppState.aeu(Module.bp<string>(44138302u), setting8);
		}
	}

	//===================End Primary Extraction Program Section


	//===================Post Extraction Program: Operations Completed Indicator
	//This decides whether to show the extraction was a success or fail.
	void workerPref_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// Errors thrown inside DoWork arrive here as e.Error instead of being raised on the UI
		// thread.
		if (e.Error == null)
		{
			try
			{

				output.Text = "";
				progress_watcher.Value = 0;
				Text = "";
				progress_tmr.Enabled = false;

				// A closing form during extraction ends with a notice and Close instead of a
				// restart.
				if (wp_check)
				{
					MessageBox.Show(Module.bl<string>(1699892317u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					Close();
				}
				else
				{
					MessageBox.Show(Module.bp<string>(1630615760u), Module.bn<string>(3894267648u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					// The application restarts only after a full, uncancelled run so the swapped
					// folders are loaded.
					Application.Restart();
				}

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Module.bo<string>(565533160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				Close();
			}

		}
		else
		{
			MessageBox.Show(e.Error.Message, Module.bn<string>(856254430u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			Close();
		}

	}

	//===================End Post Extraction Program: Operations Completed Indicator

	//==================================================================================================================================================================================================================  PROGRESS BAR INTERFACE  ========================================================================================================================================================
	//==================================================================================================================================================================================================================  PROGRESS BAR INTERFACE  ========================================================================================================================================================
	//==================================================================================================================================================================================================================  PROGRESS BAR INTERFACE  ========================================================================================================================================================

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);

	}

	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.progress_watcher = new System.Windows.Forms.ProgressBar();
		this.output = new System.Windows.Forms.Label();
		this.progress_tmr = new System.Windows.Forms.Timer(this.components);
		this.choose_slip_stream = new System.Windows.Forms.OpenFileDialog();
		this.SuspendLayout();

		//progress_watcher
		this.progress_watcher.Location = new System.Drawing.Point(12, 14);
		this.progress_watcher.Name = Module.bp<string>(3190993008u);
		this.progress_watcher.Size = new System.Drawing.Size(459, 23);
		this.progress_watcher.TabIndex = 0;

		//output
		this.output.AutoEllipsis = true;
		this.output.Location = new System.Drawing.Point(12, 40);
		this.output.Name = Module.bl<string>(3567328781u);
		this.output.Size = new System.Drawing.Size(459, 13);
		this.output.TabIndex = 1;


		//progress_tmr
		this.progress_tmr.Interval = 25;
		this.progress_tmr.Tick += new System.EventHandler(workerPref_Progress);

		//progress_p

		this.Controls.Add(this.output);
		this.Controls.Add(this.progress_watcher);

		this.Name = Module.bp<string>(252880652u);

		//---------------
		this.ShowIcon = false;
		//make sure it stays on top of other windows
		this.TopMost = true;

		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.progress_p_FormClosing);

		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

		this.Load += new System.EventHandler(this.progress_watcher_Load);

		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;

		this.ClientSize = new System.Drawing.Size(483, 63);

		this.choose_slip_stream.Filter = Module.bo<string>(1445662229u);

		this.choose_slip_stream.Title = Module.bn<string>(1362762486u);
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;


		this.MaximizeBox = false;
		this.MinimizeBox = false;

		this.KeyPreview = true;

		this.ShowInTaskbar = false;

		this.ResumeLayout(false);
	}
}
