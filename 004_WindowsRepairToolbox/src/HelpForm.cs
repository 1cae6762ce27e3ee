/*
 * Lets the user pick an archive and extracts it under the application folder on a background
 * worker, while a timer shows progress in the window. It then swaps several folders into place,
 * carries saved settings across a replaced settings file, and restarts the application.
 * HelpForm_Load resets the shared state, checks the picked file's name, and starts the timer and
 * the worker. The worker writes CurrentFile, FinishedProgress and ProgressText, and
 * ProgressTimer_Tick reads them on the UI thread. Closing the form sets IsCancelled, which the
 * worker checks before each entry.
 */
using Ionic.Zip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
public class HelpForm : Form {
	private int TotalFiles;
	private int FinishedFiles;
	/// <summary>
	/// Percent of entries handled, from 0 to 100. The worker thread writes it and the timer tick
	/// reads it.
	/// </summary>
	private int FinishedProgress;
	/// <summary>
	/// Set by FormClosing. The worker returns when it sees it at the start of the next entry, so
	/// work already past the extraction loop still runs.
	/// </summary>
	private bool IsCancelled;
	private IContainer components;
	private ProgressBar ProgressBar;
	private Label StatusLabel;
	private System.Windows.Forms.Timer ProgressTimer;
	private OpenFileDialog openFileDialog;
	private string CurrentFile = "";
	private string ProgressText = "";
	private string archivePath = "";

	public HelpForm() {
		this.InitializeComponent();
	}

	/// <summary>
	/// Deletes subdirectories depth first, then the folder itself. The short sleep and the single
	/// retry on IOException or UnauthorizedAccessException give a folder one more attempt. A second
	/// failure propagates to the worker and reaches RunWorkerCompleted as e.Error.
	/// </summary>
	public static void DeleteDirectoryTree(string path) {
		string[] directories = Directory.GetDirectories(path);
		for (int i = 0; i < directories.Length; i++) {
			HelpForm.DeleteDirectoryTree(directories[i]);
		}
		try {
			Thread.Sleep(3);
			Directory.Delete(path, true);
		}
		catch (IOException) {
			Directory.Delete(path, true);
		}
		catch (UnauthorizedAccessException) {
			Directory.Delete(path, true);
		}
	}

	/// <summary>
	/// Runs every TIMER_INTERVAL ms on the UI thread and copies the worker's fields into the
	/// controls. Values above 100 are clamped, because ProgressBar.Value throws outside its 0 to
	/// 100 range.
	/// </summary>
	private void ProgressTimer_Tick(object sender, EventArgs e) {
		this.StatusLabel.Text = this.CurrentFile;
		if (this.FinishedProgress >= 100) {
			this.ProgressBar.Value = 100;
		}
		else {
			this.ProgressBar.Value = this.FinishedProgress;
		}
		// Below 100 the title shows the percent between two fixed strings. At exactly 100 it
		// switches to a fixed finished title.
		if (this.FinishedProgress != 100) {
			this.Text = Module.bp<string>(3096702557u) + this.ProgressText + Module.bo<string>(4159853616u);
			return;
		}
		this.Text = Module.bp<string>(1070166667u);
	}

	/// <summary>
	/// Clears all shared state before asking for an archive. The worker starts only after a dialog
	/// result that neither closes the form nor fails the name check.
	/// </summary>
	private void HelpForm_Load(object sender, EventArgs e) {
		DialogResult dialogResult = DialogResult.Cancel;
		IsCancelled = false;
		ProgressBar.Value = 0;
		StatusLabel.Text = "";
		IsCancelled = false;
		Text = "";
		FinishedProgress = 0;
		ProgressText = "";
		CurrentFile = "";
		dialogResult = openFileDialog.ShowDialog();
		if (dialogResult == DialogResult.OK) {
			archivePath = openFileDialog.FileName;
			// SafeFileName has no folder part, so only the bare file name is compared against the
			// expected one.
			if (openFileDialog.SafeFileName != Module.bo<string>(955981029u)) {
				MessageBox.Show(Module.bn<string>(1175515590u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				Close();
				return;
			}
			if (!Directory.Exists(Application.StartupPath + Module.bp<string>(1553957699u))) {
				Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(1553957699u));
			}
		}
		else if (dialogResult == DialogResult.Cancel) {
			Close();
			return;
		}
		// The timer starts before the worker, so progress appears from the first entry.
		ProgressTimer.Enabled = true;
		StartWorker();
	}

	/// <summary>
	/// Closing only flags cancellation. The worker finishes its current entry before it sees the
	/// flag.
	/// </summary>
	private void HelpForm_FormClosing(object sender, FormClosingEventArgs e) {
		this.IsCancelled = true;
		this.ProgressTimer.Enabled = false;
		StatusLabel.Text = "";
		ProgressBar.Value = 0;
		Text = "";
	}

	/// <summary>
	/// Each call makes a new worker. RunWorkerAsync is called on the UI thread, so DoWork runs on a
	/// pool thread and RunWorkerCompleted is raised back on the UI thread.
	/// </summary>
	private void StartWorker() {
		BackgroundWorker backgroundWorker = new BackgroundWorker();
		backgroundWorker.DoWork += new DoWorkEventHandler(this.ExtractWorker_DoWork);
		backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ExtractWorker_RunWorkerCompleted);
		backgroundWorker.RunWorkerAsync();
	}

	protected override void Dispose(bool disposing) {
		if (disposing && this.components != null) {
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Steps run in order: extraction, file and folder moves, then settings carry-over. Any
	/// exception here arrives in RunWorkerCompleted as e.Error.
	/// </summary>
	private void ExtractWorker_DoWork(object sender, DoWorkEventArgs e) {
		string extractPath = Application.StartupPath + Module.bo<string>(2000801378u);
		using (ZipFile zipFile = ZipFile.Read(this.archivePath)) {
			zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
			foreach (ZipEntry current in zipFile) {
				if (this.IsCancelled) {
					return;
				}
				this.TotalFiles = zipFile.Count;
				this.FinishedFiles++;
				// Integer division. With 8 entries, the third gives 100*3/8 = 37 and the eighth
				// gives 100. Skipped entries still count toward progress.
				this.FinishedProgress = 100 * this.FinishedFiles / this.TotalFiles;
				this.ProgressText = this.FinishedProgress.ToString();
				this.CurrentFile = current.FileName;
				// An entry whose resolved path leaves extractPath is counted but never written.
				if (!IsInsideFolder(extractPath, current.FileName)) {
					continue;
				}
				current.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
			}
		}

		// The source file is copied over the destination, with overwrite, and then deleted.
		if (File.Exists(Application.StartupPath + Module.bq<string>(2604104812u))) {
			File.Copy(Application.StartupPath + Module.bp<string>(2672063517u), Application.StartupPath + Module.bo<string>(1173143792u), true);
			File.Delete(Application.StartupPath + Module.bp<string>(2672063517u));
		}
		if (!Directory.Exists(Application.StartupPath + Module.bn<string>(3048262350u))) {
			Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(2188272485u));
		}
		if (!Directory.Exists(Application.StartupPath + Module.bp<string>(2430168001u))) {
			Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(2620224344u));
		}

		// Each of the three blocks follows the same pattern. If the source folder exists, the
		// files in an existing target lose their read-only flag, because a recursive
		// Directory.Delete fails on read-only files. The target is then deleted, and the source is
		// moved into its place, because Directory.Move fails when the destination exists.
		if (Directory.Exists(Application.StartupPath + Module.bn<string>(1347099839u))) {
			if (Directory.Exists(Application.StartupPath + Module.bp<string>(2384482120u))) {
				DirectoryInfo directoryInfo = new DirectoryInfo(Application.StartupPath + Module.bq<string>(1328092295u));
				FileInfo[] files = directoryInfo.GetFiles(Module.br<string>(1388749407u), SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++) {
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				DeleteDirectoryTree(Application.StartupPath + Module.bn<string>(972550487u));
			}
			Directory.Move(Application.StartupPath + Module.bo<string>(2217964141u), Application.StartupPath + Module.bn<string>(972550487u));
		}

		if (Directory.Exists(Application.StartupPath + Module.bo<string>(4238193299u))) {
			if (Directory.Exists(Application.StartupPath + Module.bp<string>(709967167u))) {
				DirectoryInfo directoryInfo = new DirectoryInfo(Application.StartupPath + Module.bn<string>(1056672524u));
				FileInfo[] files = directoryInfo.GetFiles(Module.bo<string>(655197689u), SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++) {
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				DeleteDirectoryTree(Application.StartupPath + Module.bn<string>(1056672524u));
			}
			Directory.Move(Application.StartupPath + Module.bq<string>(4061610737u), Application.StartupPath + Module.bn<string>(1056672524u));
		}

		if (Directory.Exists(Application.StartupPath + Module.bp<string>(2932712692u))) {
			if (Directory.Exists(Application.StartupPath + Module.bo<string>(2481401264u))) {
				DirectoryInfo directoryInfo = new DirectoryInfo(Application.StartupPath + Module.bn<string>(4084448194u));
				FileInfo[] files = directoryInfo.GetFiles(Module.bq<string>(1486899027u), SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++) {
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				DeleteDirectoryTree(Application.StartupPath + Module.bo<string>(2481401264u));
			}
			Directory.Move(Application.StartupPath + Module.bp<string>(2932712692u), Application.StartupPath + Module.bp<string>(4187876153u));
		}

		// Empty until read. Each one pairs, by position, with one of the eight UpdateXmlNode calls
		// below.
		string savedValue1 = "";
		string savedValue2 = "";
		string savedValue3 = "";
		string savedValue4 = "";
		string savedValue5 = "";
		string savedValue6 = "";
		string savedValue7 = "";
		string savedValue8 = "";
		bool settingsRead = false;
		// The saved values must be read before the copy below replaces that file. Each value is
		// taken from settingValue right after its own LoadGlobalSetting call, so each pair
		// must stay together.
		if (File.Exists(Application.StartupPath + Module.bo<string>(1792566758u)) && File.Exists(Application.StartupPath + Module.bq<string>(1122059324u))) {
			DownloadForm.LoadGlobalSetting(Module.bq<string>(2842314910u));
			savedValue1 = DownloadForm.settingValue;
			DownloadForm.LoadGlobalSetting(Module.bq<string>(1110715986u));
			savedValue2 = DownloadForm.settingValue;
			DownloadForm.LoadGlobalSetting(Module.bo<string>(4261330479u));
			savedValue3 = DownloadForm.settingValue;
			DownloadForm.LoadGlobalSetting(Module.bn<string>(2813916393u));
			savedValue4 = DownloadForm.settingValue;
			DownloadForm.LoadGlobalSetting(Module.bn<string>(1459262555u));
			savedValue5 = DownloadForm.settingValue;
			DownloadForm.LoadGlobalSetting(Module.bq<string>(3993550709u));
			savedValue6 = DownloadForm.settingValue;
			DownloadForm.LoadGlobalSetting(Module.br<string>(4009815112u));
			savedValue7 = DownloadForm.settingValue;
			DownloadForm.LoadGlobalSetting(Module.bq<string>(2295981799u));
			savedValue8 = DownloadForm.settingValue;
			settingsRead = true;
		}
		// Overwrites the file whose settings were just read.
		if (File.Exists(Application.StartupPath + Module.bq<string>(233573186u)) && File.Exists(Application.StartupPath + Module.bp<string>(618595405u))) {
			File.Copy(Application.StartupPath + Module.bo<string>(2458264084u), Application.StartupPath + Module.bo<string>(1792566758u), true);
		}
		// If the reads above were skipped, nothing is written back.
		if (!settingsRead || !File.Exists(Application.StartupPath + Module.bn<string>(2729794356u))) {
			return;
		}
		// Writes the kept values into the replaced file, so settings from before the copy survive
		// it.
		DownloadForm.UpdateXmlNode(Module.bn<string>(1518684088u), savedValue1);
		DownloadForm.UpdateXmlNode(Module.bp<string>(2161340263u), savedValue2);
		DownloadForm.UpdateXmlNode(Module.br<string>(2527186505u), savedValue3);
		DownloadForm.UpdateXmlNode(Module.br<string>(239060957u), savedValue4);
		DownloadForm.UpdateXmlNode(Module.bn<string>(1459262555u), savedValue5);
		DownloadForm.UpdateXmlNode(Module.bn<string>(104608717u), savedValue6);
		DownloadForm.UpdateXmlNode(Module.bp<string>(2795655049u), savedValue7);
		DownloadForm.UpdateXmlNode(Module.bp<string>(1298596072u), savedValue8);
	}

	/// <summary>
	/// Resolves the entry against the base and accepts it only if the full path stays under the
	/// base. The added trailing separator stops C:\app\out from matching C:\app\output. For
	/// example, with base C:\app\out\ and entry ..\x.txt, the path resolves to C:\app\x.txt and is
	/// rejected. Case is ignored.
	/// </summary>
	private static bool IsInsideFolder(string baseFolder, string entryName) {
		string basePath = Path.GetFullPath(baseFolder);
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) {
			basePath += Path.DirectorySeparatorChar;
		}
		string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
		return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Runs on the UI thread. On success it clears the controls and stops the timer. It then either
	/// reports the cancellation and closes, or reports success and restarts. An error from the
	/// worker, or from these steps, is shown and the form closes.
	/// </summary>
	private void ExtractWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
		if (e.Error == null) {
			try {
				this.StatusLabel.Text = "";
				this.ProgressBar.Value = 0;
				this.Text = "";
				this.ProgressTimer.Enabled = false;
				if (this.IsCancelled) {
					MessageBox.Show(Module.bo<string>(562648969u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					Close();
				}
				else {
					MessageBox.Show(Module.bo<string>(1297757835u), Module.br<string>(306569069u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					Application.Restart();
					// Under Mono, Restart's exit from inside this dialog ends only the dialog's loop: it
					// disposes the start's window, whose loop (Program.Main) gets no quit message, and
					// the one quit message posted is read by the dialog's loop, so the program would
					// run on with no window. This instance ends here.
					Environment.Exit(0);
				}
			}
			catch (Exception ex) {
				MessageBox.Show(ex.Message, Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				Close();
			}
		}
		else {
			MessageBox.Show(e.Error.Message, Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			Close();
		}
	}

	/// <summary>
	/// Refresh period of the progress timer, in milliseconds.
	/// </summary>
	private const int TIMER_INTERVAL = 25;

	/// <summary>
	/// The timer is created with components as its container, so Dispose frees it. Load and
	/// FormClosing are wired here, which is how the whole flow starts when the form is shown.
	/// </summary>
	private void InitializeComponent() {
		this.components = new Container();
		this.ProgressBar = new ProgressBar();
		this.StatusLabel = new Label();
		this.ProgressTimer = new System.Windows.Forms.Timer(this.components);
		this.openFileDialog = new OpenFileDialog();
		this.SuspendLayout();
		this.ProgressBar.Location = new Point(12, 14);
		this.ProgressBar.Name = Module.bq<string>(416919481u);
		this.ProgressBar.Size = new Size(459, 23);
		this.ProgressBar.TabIndex = 0;
		this.StatusLabel.AutoEllipsis = true;
		this.StatusLabel.Location = new Point(12, 40);
		this.StatusLabel.Name = Module.bo<string>(3641907513u);
		this.StatusLabel.Size = new Size(459, 13);
		this.StatusLabel.TabIndex = 1;
		this.ProgressTimer.Interval = TIMER_INTERVAL;
		this.ProgressTimer.Tick += new EventHandler(this.ProgressTimer_Tick);
		this.openFileDialog.Filter = Module.br<string>(2725110438u);
		this.openFileDialog.Title = Module.br<string>(3294328987u);
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(483, 63);
		base.Controls.Add(this.StatusLabel);
		base.Controls.Add(this.ProgressBar);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = Module.bo<string>(1459718095u);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.FormClosing += new FormClosingEventHandler(this.HelpForm_FormClosing);
		this.Load += new EventHandler(this.HelpForm_Load);
		this.ResumeLayout(false);
	}
}
