/*
 * Runs an update from an archive the user picks. On load the form asks for the zip file, checks
 * its name, and starts a BackgroundWorker. The worker extracts each entry under the startup
 * folder, then swaps folders into place and carries stored settings across. The worker and the UI
 * share plain fields: the worker writes the current entry name and percent, and a 25 ms timer on
 * the UI thread copies them into the label, the bar and the title. Closing the form sets a
 * cancelled flag that the worker checks before each entry, and the completion handler either
 * reports success and restarts the application or reports the outcome and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public class UpdateForm : Form
{
	/// <summary>
	/// Entry count of the open archive. It is reread on every loop pass and used as the divisor for
	/// the percent.
	/// </summary>
	private int totalEntries;

	/// <summary>
	/// Entries seen so far, counted whether or not the entry is actually extracted.
	/// </summary>
	private int extractedEntries;

	/// <summary>
	/// Whole percent written by the worker and read by the timer tick; it starts at 0 in Load.
	/// </summary>
	private int progressPercent;

	/// <summary>
	/// Name of the entry the worker is on, shown by the tick in the status label.
	/// </summary>
	private string currentEntryName = "";

	private string progressText = "";

	/// <summary>
	/// Set by FormClosing and cleared in Load. The worker checks it before each entry and returns
	/// at once, which also skips the folder and settings steps after extraction.
	/// </summary>
	private bool cancelled;

	/// <summary>
	/// Full path of the chosen archive, set in Load before the worker starts.
	/// </summary>
	private string archivePath = "";

	private IContainer components;

	private ProgressBar progressBar;

	private Label statusLabel;

	private Timer progressTimer;

	private OpenFileDialog openFileDialog;

	public UpdateForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Deletes depth-first: each subdirectory tree goes first, then the directory itself is deleted
	/// recursively after a 3 ms pause. An IOException or UnauthorizedAccessException gets one more
	/// attempt, and if that attempt fails too, its exception reaches the caller.
	/// </summary>
	public static void DeleteDirectoryTree(string dir)
	{
		string[] directories = GetSubdirectories(dir);
		for (int i = 0; i < directories.Length; i++)
		{
			DeleteDirectoryTree(directories[i]);
		}
		try
		{
			Pause(3);
			RemoveDirectory(dir, true);
		}
		catch (IOException)
		{
			RemoveDirectory(dir, true);
		}
		catch (UnauthorizedAccessException)
		{
			RemoveDirectory(dir, true);
		}
	}

	/// <summary>
	/// Runs on the UI thread, so it is where the worker's fields reach the controls.
	/// ProgressBar.Value throws outside its range, and the default Maximum is 100, so the value is
	/// held at 100 at most.
	/// </summary>
	private void ProgressTimer_Tick(object sender, EventArgs e)
	{
		SetText(statusLabel, currentEntryName);
		if (progressPercent < 100)
		{
			SetProgress(progressBar, progressPercent);
		}
		else
		{
			SetProgress(progressBar, 100);
		}
		// While running, the title shows the percent text between two fixed parts. At exactly 100
		// it switches to a single fixed text.
		if (progressPercent != 100)
		{
			SetText(this, ConcatStrings(Module.bt<string>(2771341646u), progressText, Module.bw<string>(3909989356u)));
		}
		else
		{
			SetText(this, Module.bt<string>(2491014508u));
		}
	}

	/// <summary>
	/// Resets the shared state so a reopened form starts clean. It then asks for the archive and
	/// starts the timer and the worker.
	/// </summary>
	private void UpdateForm_Load(object sender, EventArgs e)
	{
		cancelled = false;
		progressPercent = 0;
		currentEntryName = "";
		progressText = "";
		cancelled = false;
		SetText(this, "");
		SetProgress(progressBar, 0);
		SetText(statusLabel, "");
		DialogResult dialogResult = ShowFileDialog(openFileDialog);
		if (dialogResult == DialogResult.OK)
		{
			archivePath = GetFileName(openFileDialog);
			// Compares the bare file name, without its folder, to one expected name,
			// case-sensitively. Any other name shows an error and closes the form before
			// extraction starts.
			if (IsDifferent(GetSafeFileName(openFileDialog), Module.bu<string>(660993928u)))
			{
				ShowMessage(Module.bt<string>(718991454u), Module.bv<string>(1558773767u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				CloseForm(this);
				return;
			}
			// Makes sure a folder under the startup path exists before the worker writes there.
			if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(569591723u))))
			{
				EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(3917153588u)));
			}
		}
		else if (dialogResult == DialogResult.Cancel)
		{
			CloseForm(this);
			return;
		}
		SetTimerEnabled(progressTimer, true);
		StartExtraction();
	}

	/// <summary>
	/// Sets the cancel flag first so a running worker stops at its next entry. It then stops the
	/// timer so no tick overwrites the cleared controls.
	/// </summary>
	private void UpdateForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		cancelled = true;
		SetTimerEnabled(progressTimer, false);
		SetText(statusLabel, "");
		SetText(this, "");
		SetProgress(progressBar, 0);
	}

	/// <summary>
	/// The worker is created per run and wired to this form's handlers. DoWork runs on a pool
	/// thread, and RunWorkerCompleted comes back on the UI thread.
	/// </summary>
	private void StartExtraction()
	{
		BackgroundWorker backgroundWorker = CreateWorker();
		AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(ExtractWorker_DoWork));
		AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(ExtractWorker_RunWorkerCompleted));
		RunWorker(backgroundWorker);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			DisposeResource(components);
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the fixed-size, top-most window with one bar and one label. The timer is created with
	/// the components container, so Dispose releases it. The file dialog's filter and title are set
	/// here, and Load and FormClosing are wired here.
	/// </summary>
	private void InitializeComponent()
	{
		components = CreateContainer();
		progressBar = CreateProgressBar();
		statusLabel = CreateLabel();
		progressTimer = CreateTimer(components);
		openFileDialog = CreateOpenFileDialog();
		SuspendFormLayout(this);
		progressBar.Location = new Point(12, 14);
		progressBar.Name = Module.bs<string>(343462874u);
		progressBar.Size = new Size(459, 23);
		progressBar.TabIndex = 0;
		statusLabel.AutoEllipsis = true;
		statusLabel.Location = new Point(12, 40);
		statusLabel.Name = Module.bu<string>(2214387884u);
		statusLabel.Size = new Size(459, 13);
		statusLabel.TabIndex = 1;
		progressTimer.Interval = 25;
		progressTimer.Tick += new EventHandler(ProgressTimer_Tick);
		openFileDialog.Filter = Module.bt<string>(1559972868u);
		openFileDialog.Title = Module.bv<string>(2018438447u);
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(483, 63);
		this.Controls.Add(progressBar);
		this.Controls.Add(statusLabel);
		this.FormBorderStyle = FormBorderStyle.FixedSingle;
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = Module.bv<string>(1289769925u);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.FormClosing += new FormClosingEventHandler(UpdateForm_FormClosing);
		this.Load += new EventHandler(UpdateForm_Load);
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Any exception thrown here is not caught in this method; BackgroundWorker hands it to
	/// RunWorkerCompleted as e.Error.
	/// </summary>
	private void ExtractWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		string extractPath = CombinePaths(GetStartupPath(), Module.bs<string>(464221737u));
		using (ZipFile archive = OpenArchive(archivePath))
		{
			SetZip64Option(archive, Zip64Option.AsNecessary);
			using (IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(archive))
			{
				while (enumerator.MoveNext())
				{
					ZipEntry current = enumerator.Current;
					if (cancelled)
					{
						return;
					}
					totalEntries = GetEntryCount(archive);
					extractedEntries++;
					// Integer percent from the entries seen so far; for example, 3 of 8 entries
					// gives 300 / 8 = 37.
					progressPercent = 100 * extractedEntries / totalEntries;
					progressText = progressPercent.ToString();
					currentEntryName = current.FileName;
					// Entries whose resolved path falls outside the extraction folder are counted
					// but not written.
					if (!IsInsideFolder(extractPath, current.FileName))
					{
						continue;
					}
					// Existing files at the target are replaced without asking.
					current.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
				}
			}
		}

		// If the file exists, it is copied over another path, overwriting it, and then one file is
		// deleted.
		if (File.Exists(Application.StartupPath + Module.bv<string>(1960980362u)))
		{
			File.Copy(Application.StartupPath + Module.bu<string>(2854104757u), Application.StartupPath + Module.bu<string>(386787313u), true);
			File.Delete(Application.StartupPath + Module.bv<string>(1960980362u));
		}
		if (!Directory.Exists(Application.StartupPath + Module.bs<string>(3247027359u)))
		{
			Directory.CreateDirectory(Application.StartupPath + Module.bw<string>(676505192u));
		}
		if (!Directory.Exists(Application.StartupPath + Module.bv<string>(810519494u)))
		{
			Directory.CreateDirectory(Application.StartupPath + Module.bt<string>(1469912642u));
		}

		// Each of the three blocks below moves a source folder onto a target name when the source
		// exists. Directory.Move fails if the target already exists, so any existing target is
		// deleted first. Clearing ReadOnly on the matched files lets the recursive delete remove
		// them.
		FileInfo[] files;
		if (Directory.Exists(Application.StartupPath + Module.bw<string>(2587462859u)))
		{
			if (Directory.Exists(Application.StartupPath + Module.bu<string>(2762702552u)))
			{
				files = new DirectoryInfo(Application.StartupPath + Module.bw<string>(3591256387u)).GetFiles(Module.bw<string>(3138394391u), SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++)
				{
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				DeleteDirectoryTree(Application.StartupPath + Module.bu<string>(2762702552u));
			}
			Directory.Move(Application.StartupPath + Module.bw<string>(2587462859u), Application.StartupPath + Module.bt<string>(3572366177u));
		}
		if (Directory.Exists(Application.StartupPath + Module.bv<string>(3514946993u)))
		{
			if (Directory.Exists(Application.StartupPath + Module.bw<string>(252487998u)))
			{
				files = new DirectoryInfo(Application.StartupPath + Module.bt<string>(1570119328u)).GetFiles(Module.bu<string>(3036761324u), SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++)
				{
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				DeleteDirectoryTree(Application.StartupPath + Module.bw<string>(252487998u));
			}
			Directory.Move(Application.StartupPath + Module.bu<string>(2122936398u), Application.StartupPath + Module.bw<string>(252487998u));
		}
		if (Directory.Exists(Application.StartupPath + Module.bt<string>(3392245725u)))
		{
			if (Directory.Exists(Application.StartupPath + Module.bs<string>(2768544235u)))
			{
				files = new DirectoryInfo(Application.StartupPath + Module.bs<string>(2768544235u)).GetFiles(Module.bv<string>(1942693779u), SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++)
				{
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				DeleteDirectoryTree(Application.StartupPath + Module.bu<string>(1209160753u));
			}
			Directory.Move(Application.StartupPath + Module.bu<string>(4133390660u), Application.StartupPath + Module.bv<string>(2498988046u));
		}

		// These stay empty unless both files checked below exist. In that case the empty strings
		// are what gets written back in the last step.
		string savedSetting1 = "";
		string savedSetting2 = "";
		string savedSetting3 = "";
		string savedSetting4 = "";
		string savedSetting5 = "";
		string savedSetting6 = "";
		string savedSetting7 = "";
		string savedSetting8 = "";
		// LoadGlobalSetting leaves its result in the shared static DownloadForm.installPath. Each
		// value must therefore be copied out right after its own load, before the next load
		// overwrites it.
		if (File.Exists(Application.StartupPath + Module.bw<string>(3543661766u)) && File.Exists(Application.StartupPath + Module.bw<string>(281332800u)))
		{
			DownloadForm.LoadGlobalSetting(Module.bs<string>(3802222785u));
			savedSetting1 = DownloadForm.installPath;
			DownloadForm.LoadGlobalSetting(Module.bw<string>(1536074710u));
			savedSetting2 = DownloadForm.installPath;
			DownloadForm.LoadGlobalSetting(Module.bw<string>(2163445665u));
			savedSetting3 = DownloadForm.installPath;
			DownloadForm.LoadGlobalSetting(Module.bs<string>(3045003866u));
			savedSetting4 = DownloadForm.installPath;
			DownloadForm.LoadGlobalSetting(Module.bw<string>(3697980759u));
			savedSetting5 = DownloadForm.installPath;
			DownloadForm.LoadGlobalSetting(Module.bt<string>(2180876947u));
			savedSetting6 = DownloadForm.installPath;
			DownloadForm.LoadGlobalSetting(Module.bw<string>(1063022748u));
			savedSetting7 = DownloadForm.installPath;
			DownloadForm.LoadGlobalSetting(Module.bv<string>(2172526119u));
			savedSetting8 = DownloadForm.installPath;
		}
		// Copies a file over another path, overwriting it, only when both checked files are
		// present.
		if (File.Exists(Application.StartupPath + Module.bu<string>(3402320863u)) && File.Exists(Application.StartupPath + Module.bs<string>(1813854151u)))
		{
			File.Copy(Application.StartupPath + Module.bw<string>(281332800u), Application.StartupPath + Module.bv<string>(619858656u), true);
		}
		// Writes the eight values read earlier back into the XML through DownloadForm, each under
		// its own key.
		if (File.Exists(Application.StartupPath + Module.bs<string>(461945573u)))
		{
			DownloadForm.UpdateXmlNodes(Module.bw<string>(1034177946u), savedSetting1);
			DownloadForm.UpdateXmlNodes(Module.bw<string>(1536074710u), savedSetting2);
			DownloadForm.UpdateXmlNodes(Module.bu<string>(2671251066u), savedSetting3);
			DownloadForm.UpdateXmlNodes(Module.bt<string>(3862839775u), savedSetting4);
			DownloadForm.UpdateXmlNodes(Module.bv<string>(715189075u), savedSetting5);
			DownloadForm.UpdateXmlNodes(Module.bu<string>(477992394u), savedSetting6);
			DownloadForm.UpdateXmlNodes(Module.bs<string>(2448038043u), savedSetting7);
			DownloadForm.UpdateXmlNodes(Module.bs<string>(2805762304u), savedSetting8);
		}
	}

	/// <summary>
	/// Runs on the UI thread after DoWork ends, whether it returned normally, was cancelled through
	/// the flag, or threw. The flag alone decides between the success path, which shows a message
	/// and restarts, and the cancelled path, which shows a message and closes.
	/// </summary>
	private void ExtractWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetWorkerError(e) == null)
		{
			try
			{
				SetText(statusLabel, "");
				SetProgress(progressBar, 0);
				SetText(this, "");
				SetTimerEnabled(progressTimer, false);
				if (!cancelled)
				{
					ShowMessage(Module.bw<string>(3224928797u), Module.bs<string>(22956682u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					RestartApplication();
				}
				else
				{
					ShowMessage(Module.bu<string>(2579799580u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					CloseForm(this);
				}
			}
			catch (Exception ex)
			{
				// Errors from the UI reset, the message boxes or the restart are shown and the
				// form is closed.
				ShowMessage(GetErrorMessage(ex), Module.bt<string>(3191832353u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				CloseForm(this);
			}
		}
		else
		{
			// An exception thrown during extraction or the later steps arrives here through
			// e.Error and is shown before closing.
			ShowMessage(GetErrorMessage(GetWorkerError(e)), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			CloseForm(this);
		}
	}

	/// <summary>
	/// Resolves the entry name against the base folder and accepts it only if the result still
	/// starts with the base path plus a trailing separator. For example, with root C:\App\X\, the
	/// entry ..\a.txt resolves to C:\App\a.txt and is rejected. The trailing separator stops
	/// C:\App\X2\ from passing as inside C:\App\X. The comparison ignores case.
	/// </summary>
	private static bool IsInsideFolder(string baseFolder, string entryName)
	{
		string root = Path.GetFullPath(baseFolder);
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}
		string target = Path.GetFullPath(Path.Combine(root, entryName));
		return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
	}

	internal static string[] GetSubdirectories(string path)
	{
		return Directory.GetDirectories(path);
	}

	/// <summary>
	/// Blocks the calling thread; DeleteDirectoryTree calls it with 3 ms.
	/// </summary>
	internal static void Pause(int milliseconds)
	{
		System.Threading.Thread.Sleep(milliseconds);
	}

	internal static void RemoveDirectory(string path, bool recursive)
	{
		Directory.Delete(path, recursive);
	}

	internal static void SetText(Control control, string text)
	{
		control.Text = text;
	}

	internal static void SetProgress(ProgressBar bar, int value)
	{
		bar.Value = value;
	}

	internal static string ConcatStrings(string first, string second, string third)
	{
		return first + second + third;
	}

	internal static DialogResult ShowFileDialog(CommonDialog dialog)
	{
		return dialog.ShowDialog();
	}

	internal static string GetFileName(FileDialog dialog)
	{
		return dialog.FileName;
	}

	internal static string GetSafeFileName(OpenFileDialog dialog)
	{
		return dialog.SafeFileName;
	}

	/// <summary>
	/// Ordinal, case-sensitive inequality.
	/// </summary>
	internal static bool IsDifferent(string first, string second)
	{
		return first != second;
	}

	internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static void CloseForm(Form form)
	{
		form.Close();
	}

	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	/// <summary>
	/// Joins the two strings with plain concatenation, so any separator must come from the second
	/// argument; for example, C:\App and \Data give C:\App\Data.
	/// </summary>
	internal static string CombinePaths(string first, string second)
	{
		return first + second;
	}

	internal static bool DirectoryExists(string path)
	{
		return Directory.Exists(path);
	}

	internal static DirectoryInfo EnsureDirectory(string path)
	{
		return Directory.CreateDirectory(path);
	}

	internal static void SetTimerEnabled(Timer timer, bool enabled)
	{
		timer.Enabled = enabled;
	}

	internal static BackgroundWorker CreateWorker()
	{
		return new BackgroundWorker();
	}

	internal static void AddDoWorkHandler(BackgroundWorker worker, DoWorkEventHandler handler)
	{
		worker.DoWork += handler;
	}

	internal static void AddCompletedHandler(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
	{
		worker.RunWorkerCompleted += handler;
	}

	internal static void RunWorker(BackgroundWorker worker)
	{
		worker.RunWorkerAsync();
	}

	internal static void DisposeResource(IDisposable resource)
	{
		resource.Dispose();
	}

	internal static Container CreateContainer()
	{
		return new Container();
	}

	internal static ProgressBar CreateProgressBar()
	{
		return new ProgressBar();
	}

	internal static Label CreateLabel()
	{
		return new Label();
	}

	/// <summary>
	/// Adding the timer to the container ties its lifetime to the form's Dispose.
	/// </summary>
	internal static Timer CreateTimer(IContainer container)
	{
		return new Timer(container);
	}

	internal static OpenFileDialog CreateOpenFileDialog()
	{
		return new OpenFileDialog();
	}

	internal static void SuspendFormLayout(Control control)
	{
		control.SuspendLayout();
	}

	internal static ZipFile OpenArchive(string path)
	{
		return ZipFile.Read(path);
	}

	internal static void SetZip64Option(ZipFile archive, Zip64Option option)
	{
		archive.UseZip64WhenSaving = option;
	}

	internal static IEnumerator<ZipEntry> GetEntryEnumerator(ZipFile archive)
	{
		return archive.GetEnumerator();
	}

	/// <summary>
	/// Count of entries in the archive, including folder entries.
	/// </summary>
	internal static int GetEntryCount(ZipFile archive)
	{
		return archive.Count;
	}

	internal static Exception GetWorkerError(AsyncCompletedEventArgs args)
	{
		return args.Error;
	}

	/// <summary>
	/// Application.Restart closes the application and starts a new instance.
	/// </summary>
	internal static void RestartApplication()
	{
		Application.Restart();
	}

	internal static string GetErrorMessage(Exception exception)
	{
		return exception.Message;
	}
}
