using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using System.Threading;

public class MainForm : Form
{
	public MainForm()
	{
		this.InitializeComponent();
	}

	/// <summary>
	/// Deletes children depth-first and then the folder itself. If the first Delete throws
	/// IOException or UnauthorizedAccessException, it is tried exactly once more. A second failure
	/// propagates to the caller.
	/// </summary>
	public static void DeleteDirectoryRecursive(string path)
	{
		string[] directories = Directory.GetDirectories(path);
		int i = 0;
		while (i < directories.Length)
		{
			MainForm.DeleteDirectoryRecursive(directories[i]);
			i++;
		}
		try
		{
			// Short pause before deleting, which gives handles on just-emptied subfolders time to
			// close.
			Thread.Sleep(3);
			Directory.Delete(path, true);
		}
		catch (IOException)
		{
			Directory.Delete(path, true);
		}
		catch (UnauthorizedAccessException)
		{
			Directory.Delete(path, true);
		}
	}

	/// <summary>
	/// Fires every 25 ms on the UI thread and copies the worker's progress fields into the
	/// controls. The bar is clamped at 100.
	/// </summary>
	private void ProgressTimer_Tick(object sender, EventArgs e)
	{
		this.statusLabel.Text = this.currentEntry;
		if (this.percent < 100)
		{
			this.progressBar.Value = this.percent;
		}
		else
		{
			this.progressBar.Value = 100;
		}
		if (this.percent != 100)
		{
			this.Text = "System Recovery... " + this.percentText + "% done! Please Wait...";
			return;
		}
		this.Text = "Finalizing...";
	}

	private void MainForm_Load(object sender, EventArgs e)
	{
		this.cancelled = false;
		this.percent = 0;
		this.currentEntry = "";
		this.percentText = "";
		this.cancelled = false;
		this.Text = "";
		this.progressBar.Value = 0;
		this.statusLabel.Text = "";
		DialogResult dialogResult = this.openFileDialog.ShowDialog();
		if (dialogResult == DialogResult.OK)
		{
			this.zipPath = this.openFileDialog.FileName;
			// Only a file whose name is exactly Install.wim is accepted. The comparison is
			// case-sensitive, and the file is then opened as a zip archive.
			if (this.openFileDialog.SafeFileName != "Install.wim")
			{
				MessageBox.Show("The data is corrupted. .exe file not found! Check your pen-drive/hdd, it's maybe deleted or modified.", "Windows Repair Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.Close();
				return;
			}
			// Extraction target. It is created here so that it exists before the worker starts.
			if (!Directory.Exists(Application.StartupPath + "\\Temp-AeroLite"))
			{
				Directory.CreateDirectory(Application.StartupPath + "\\Temp-AeroLite");
			}
		}
		else if (dialogResult == DialogResult.Cancel)
		{
			this.Close();
			return;
		}
		this.progressTimer.Enabled = true;
		this.StartExtraction();
	}

	/// <summary>
	/// Setting cancelled makes the worker stop at its next entry. The timer is stopped so no more
	/// ticks update controls that are closing.
	/// </summary>
	private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		this.cancelled = true;
		this.progressTimer.Enabled = false;
		this.statusLabel.Text = "";
		this.progressBar.Value = 0;
		this.Text = "";
	}

	private void InitializeComponent()
	{
		this.components = new Container();
		this.progressBar = new ProgressBar();
		this.statusLabel = new Label();
		this.progressTimer = new System.Windows.Forms.Timer(this.components);
		this.openFileDialog = new OpenFileDialog();
		base.SuspendLayout();
		this.progressBar.Location = new Point(12, 14);
		this.progressBar.Name = "progressBar1";
		this.progressBar.Size = new Size(459, 23);
		this.progressBar.TabIndex = 0;
		this.statusLabel.AutoEllipsis = true;
		this.statusLabel.Location = new Point(12, 40);
		this.statusLabel.Name = "textBox1";
		this.statusLabel.Size = new Size(459, 13);
		this.statusLabel.TabIndex = 1;
		this.progressTimer.Interval = 25;
		this.progressTimer.Tick += this.ProgressTimer_Tick;
		this.openFileDialog.Filter = "Win install wim file |*.wim";
		this.openFileDialog.Title = "Please browse for 'Install.wim' on your repair source>Then Press Open";
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(483, 63);
		this.Controls.Add(this.statusLabel);
		this.Controls.Add(this.progressBar);
		base.FormBorderStyle = FormBorderStyle.FixedSingle;
		base.KeyPreview = true;
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		this.Name = "Form1";
		base.ShowIcon = false;
		base.ShowInTaskbar = false;
		base.StartPosition = FormStartPosition.CenterScreen;
		base.TopMost = true;
		base.FormClosing += this.MainForm_FormClosing;
		base.Load += this.MainForm_Load;
		this.ResumeLayout(false);
	}

	/// <summary>
	/// Runs on a BackgroundWorker thread. It only writes the progress fields, which
	/// ProgressTimer_Tick reads on the UI thread. No control is touched here.
	/// </summary>
	private void ExtractWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		string option1 = "";
		string option2 = "";
		string option3 = "";
		string option4 = "";
		string option5 = "";
		string option6 = "";
		string option7 = "";
		string option8 = "";
		string extractPath = Application.StartupPath + "\\Temp-AeroLite";
		using (ZipFile zipFile = ZipFile.Read(this.zipPath))
		{
			zipFile.UseZip64WhenSaving = Zip64Option.AsNecessary;
			foreach (ZipEntry entry in zipFile)
			{
				// Cancellation is only checked between entries. Returning here skips every folder
				// swap and settings step below, and the worker still reports no error.
				if (this.cancelled)
				{
					return;
				}
				// The count is set inside the loop so that it is assigned before the first
				// division. It is never zero here because the loop only runs when the archive has
				// entries.
				this.entryCount = zipFile.Count;
				this.extractedCount++;
				// Integer percentage of entries extracted, not bytes. With 8 entries, the third
				// gives 100*3/8 = 37. The multiply comes first so the division does not truncate
				// to 0.
				this.percent = 100 * this.extractedCount / this.entryCount;
				this.percentText = this.percent.ToString();
				this.currentEntry = entry.FileName;
				entry.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
			}
		}

		if (File.Exists(Application.StartupPath + "\\setupold.exe"))
		{
			File.Copy(Application.StartupPath + "\\setupold.exe", Application.StartupPath + "\\setup.exe", true);
			File.Delete(Application.StartupPath + "\\setupold.exe");
		}
		if (!Directory.Exists(Application.StartupPath + "\\Logs_File"))
		{
			Directory.CreateDirectory(Application.StartupPath + "\\Logs_File");
		}
		if (!Directory.Exists(Application.StartupPath + "\\Uring"))
		{
			Directory.CreateDirectory(Application.StartupPath + "\\Uring");
		}

		// Each program folder is replaced only when the package contains it. The old copy is
		// deleted first because Directory.Move fails if the target exists.
		if (Directory.Exists(Application.StartupPath + "\\Temp-AeroLite\\W7_RepairKaliLinux"))
		{
			if (Directory.Exists(Application.StartupPath + "\\W7_RepairKaliLinux"))
			{
				// Read-only flags are cleared first because Directory.Delete refuses to remove
				// read-only files.
				FileInfo[] files = new DirectoryInfo(Application.StartupPath + "\\W7_RepairKaliLinux").GetFiles("*", SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++)
				{
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				MainForm.DeleteDirectoryRecursive(Application.StartupPath + "\\W7_RepairKaliLinux");
			}
			Directory.Move(Application.StartupPath + "\\Temp-AeroLite\\W7_RepairKaliLinux", Application.StartupPath + "\\W7_RepairKaliLinux");
		}

		if (Directory.Exists(Application.StartupPath + "\\Temp-AeroLite\\W7_RepairInstallationFile"))
		{
			if (Directory.Exists(Application.StartupPath + "\\W7_RepairInstallationFile"))
			{
				FileInfo[] files = new DirectoryInfo(Application.StartupPath + "\\W7_RepairInstallationFile").GetFiles("*", SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++)
				{
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				MainForm.DeleteDirectoryRecursive(Application.StartupPath + "\\W7_RepairInstallationFile");
			}
			Directory.Move(Application.StartupPath + "\\Temp-AeroLite\\W7_RepairInstallationFile", Application.StartupPath + "\\W7_RepairInstallationFile");
		}

		if (Directory.Exists(Application.StartupPath + "\\Temp-AeroLite\\sscs-Enter_KaliLinux"))
		{
			if (Directory.Exists(Application.StartupPath + "\\sscs-Enter_KaliLinux"))
			{
				FileInfo[] files = new DirectoryInfo(Application.StartupPath + "\\sscs-Enter_KaliLinux").GetFiles("*", SearchOption.AllDirectories);
				for (int i = 0; i < files.Length; i++)
				{
					files[i].Attributes &= ~FileAttributes.ReadOnly;
				}
				MainForm.DeleteDirectoryRecursive(Application.StartupPath + "\\sscs-Enter_KaliLinux");
			}
			Directory.Move(Application.StartupPath + "\\Temp-AeroLite\\sscs-Enter_KaliLinux", Application.StartupPath + "\\sscs-Enter_KaliLinux");
		}

		// All eight Option values must be read from the current Settings.xml before line 252
		// overwrites it with the packaged copy. Otherwise the saved values would be lost.
		if (File.Exists(Application.StartupPath + "\\Settings.xml") && File.Exists(Application.StartupPath + "\\Temp-AeroLite\\Settings.xml"))
		{
			DownloadForm.ReadVersionInfo("Option1");
			option1 = DownloadForm.sourceUrl;
			DownloadForm.ReadVersionInfo("Option2");
			option2 = DownloadForm.sourceUrl;
			DownloadForm.ReadVersionInfo("Option3");
			option3 = DownloadForm.sourceUrl;
			DownloadForm.ReadVersionInfo("Option4");
			option4 = DownloadForm.sourceUrl;
			DownloadForm.ReadVersionInfo("Option5");
			option5 = DownloadForm.sourceUrl;
			DownloadForm.ReadVersionInfo("Option6");
			option6 = DownloadForm.sourceUrl;
			DownloadForm.ReadVersionInfo("Option7");
			option7 = DownloadForm.sourceUrl;
			DownloadForm.ReadVersionInfo("Option8");
			option8 = DownloadForm.sourceUrl;
		}
		if (File.Exists(Application.StartupPath + "\\Temp-AeroLite\\Settings.xml") && File.Exists(Application.StartupPath + "\\Settings.xml"))
		{
			File.Copy(Application.StartupPath + "\\Temp-AeroLite\\Settings.xml", Application.StartupPath + "\\Settings.xml", true);
		}
		// Writes the saved values back into the new file. It runs only when the values were read
		// above.
		if (File.Exists(Application.StartupPath + "\\Settings.xml") && File.Exists(Application.StartupPath + "\\Temp-AeroLite\\Settings.xml"))
		{
			DownloadForm.UpdateXmlNodes("Option1", option1);
			DownloadForm.UpdateXmlNodes("Option2", option2);
			DownloadForm.UpdateXmlNodes("Option3", option3);
			DownloadForm.UpdateXmlNodes("Option4", option4);
			DownloadForm.UpdateXmlNodes("Option5", option5);
			DownloadForm.UpdateXmlNodes("Option6", option6);
			DownloadForm.UpdateXmlNodes("Option7", option7);
			DownloadForm.UpdateXmlNodes("Option8", option8);
		}
	}

	/// <summary>
	/// Runs on the UI thread. On success the program restarts so the replaced folders and settings
	/// are loaded. Exceptions thrown in DoWork arrive in e.Error.
	/// </summary>
	private void ExtractWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (e.Error == null)
		{
			try
			{
				this.statusLabel.Text = "";
				this.progressBar.Value = 0;
				this.Text = "";
				this.progressTimer.Enabled = false;
				if (this.cancelled)
				{
					MessageBox.Show("OldRepairWin7Usb Process was cancelled!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					this.Close();
				}
				else
				{
					MessageBox.Show("System has been recovered! Press OK >Restart to finish recovery.", "W7RepairToolv3.2 ,Copyright 2009-@2019 Windows 7 Repair Tool", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					Application.Restart();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Windows Repair Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.Close();
			}
		}
		else
		{
			MessageBox.Show(e.Error.Message, "Windows Repair Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.Close();
		}
	}

	/// <summary>
	/// A fresh worker is created for each call. It is only called once per load, from
	/// MainForm_Load.
	/// </summary>
	private void StartExtraction()
	{
		BackgroundWorker backgroundWorker = new BackgroundWorker();
		backgroundWorker.DoWork += new DoWorkEventHandler(this.ExtractWorker_DoWork);
		backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ExtractWorker_RunWorkerCompleted);
		backgroundWorker.RunWorkerAsync();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private int entryCount;

	private int extractedCount;

	private int percent;

	private bool cancelled;

	private string currentEntry = "";

	private string percentText = "";

	private string zipPath = "";

	private IContainer components;

	private ProgressBar progressBar;

	private Label statusLabel;

	private System.Windows.Forms.Timer progressTimer;

	private OpenFileDialog openFileDialog;
}
