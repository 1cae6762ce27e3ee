/*
 * Walks the folders of the system drive on a background worker, keeps those whose path contains
 * one of a fixed list of terms, and shows them in a tree grouped by the term that matched.
 * ScanButton_Click resets the shared lists and flags, then StartScan runs ScanDirectory on the
 * worker, which fills foundFolders and currentStatus while a 25 ms timer copies currentStatus into
 * the label. When the worker ends, ScanWorker_RunWorkerCompleted calls BuildTree and re-enables
 * the buttons. Setting stopRequested ends the walk early, and the tree is then built from what was
 * gathered so far. The tree can be saved to a text file, and right-clicking a folder node offers
 * copying or opening its path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Drawing;

public class CleanerForm : Form
{
	/// <summary>
	/// Set by StopButton_Click and read by ScanDirectory before each subdirectory; ScanButton_Click
	/// and every completion path clear it.
	/// </summary>
	private bool stopRequested;

	/// <summary>
	/// Holds only the last category node made in BuildTree; nodes are looked up again by name
	/// afterwards.
	/// </summary>
	private TreeNode categoryNode;

	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.GroupBox resultsGroupBox;

	private System.Windows.Forms.Label statusLabel;

	private System.Windows.Forms.TreeView resultsTreeView;

	private System.Windows.Forms.Button saveButton;

	private System.Windows.Forms.Button stopButton;

	private System.Windows.Forms.Button scanButton;

	private System.Windows.Forms.ContextMenuStrip nodeContextMenu;

	private System.Windows.Forms.ToolStripMenuItem copyPathMenuItem;

	private System.Windows.Forms.ToolStripMenuItem openFolderMenuItem;

	private System.Windows.Forms.Timer statusTimer;

	/// <summary>
	/// Every subdirectory the walk reached, in depth-first order, filled on the worker thread and
	/// read by BuildTree once the worker has ended.
	/// </summary>
	private List<string> foundFolders = new List<string>();

	/// <summary>
	/// Distinct category names in the order first met; each becomes one root node.
	/// </summary>
	private List<string> categories = new List<string>();

	/// <summary>
	/// Written by the worker with the folder being entered and shown by StatusTimer_Tick, so the
	/// worker thread never touches the label itself.
	/// </summary>
	private string currentStatus = "";

	/// <summary>
	/// Order matters: BuildTree files a folder under the first term in this array that its path
	/// contains.
	/// </summary>
	private string[] searchTerms = new string[]
	{
		Module.bn<string>(283024218u),
		Module.bn<string>(2710196336u),
		Module.bn<string>(467880509u),
		Module.bm<string>(1483367749u),
		Module.bm<string>(478468366u),
		Module.bm<string>(3768536279u),
		Module.bo<string>(1036316656u),
		Module.bm<string>(4225569985u),
		Module.bn<string>(2111924911u),
		Module.bp<string>(1218234150u),
		Module.bp<string>(795386227u),
		Module.bq<string>(1265002984u),
		Module.bo<string>(3743980393u),
		Module.bn<string>(2408656590u),
		Module.bq<string>(3552433221u),
		Module.bq<string>(2753535074u),
		Module.bq<string>(2726219023u),
		Module.bo<string>(1266056196u),
		Module.bm<string>(2584846805u),
		Module.bm<string>(3498914217u),
		Module.bp<string>(2553265985u),
		Module.bo<string>(1574863683u),
		Module.bn<string>(2257886717u),
		Module.bm<string>(2675678776u),
		Module.bq<string>(800630117u),
		Module.bm<string>(3132712482u),
		Module.bo<string>(2386416374u),
		Module.bp<string>(4044139376u),
		Module.bo<string>(2192478657u),
		Module.bo<string>(1301858019u),
		Module.bn<string>(2379378239u),
		Module.bo<string>(3291965614u),
		Module.bo<string>(699171647u),
		Module.bn<string>(3089525052u),
		Module.bm<string>(3320124126u),
		Module.bn<string>(3313275828u),
		Module.bo<string>(117358496u),
		Module.bo<string>(2516214746u),
		Module.bm<string>(1582821273u),
		Module.bm<string>(2496888685u),
		Module.bo<string>(2825022233u),
		Module.bn<string>(1781106814u),
		Module.bq<string>(213527710u),
		Module.bn<string>(3050630567u),
		Module.bm<string>(3964569476u),
		Module.bn<string>(2189713881u),
		Module.bo<string>(1546526161u),
		Module.bm<string>(2411804416u),
		Module.bq<string>(49631404u),
		Module.bm<string>(2283612382u),
		Module.bm<string>(1222367240u),
		Module.bn<string>(1854087717u),
		Module.bp<string>(3154820888u),
		Module.bq<string>(2664854253u),
		Module.bn<string>(769420255u)
	};

	/// <summary>
	/// Text of the last right-clicked node as returned by TreeNode.ToString, which puts a prefix
	/// before the node text; both menu handlers strip text from it with Replace before using it as
	/// a path.
	/// </summary>
	private string selectedNodeText = "";

	public CleanerForm()
	{
		this.InitializeComponent();
	}

	private void StatusTimer_Tick(object sender, EventArgs e)
	{
		this.statusLabel.Text = this.currentStatus;
	}

	private void ScanButton_Click(object sender, EventArgs e)
	{
		// BuildTree appends to the tree and to categories, so without these clears a second scan
		// would repeat the first one's results.
		this.resultsTreeView.Nodes.Clear();
		this.foundFolders.Clear();
		this.categories.Clear();
		this.stopRequested = false;
		// A disabled scan button is also how StopButton_Click tells that a scan is running.
		this.scanButton.Enabled = false;
		this.saveButton.Enabled = false;
		this.statusLabel.Visible = true;
		this.statusTimer.Enabled = true;
		this.statusLabel.Text = "";
		this.StartScan();
	}

	private void StopButton_Click(object sender, EventArgs e)
	{
		// Does nothing outside a scan, which CleanerForm_FormClosing relies on. The worker stops
		// at its next check, and its completion handler still runs and builds the tree from the
		// folders found so far.
		if (this.scanButton.Enabled == false)
		{
			this.statusLabel.Text = "";
			this.stopRequested = true;
			MessageBox.Show(Module.bm<string>(1404031182u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			this.statusTimer.Enabled = false;
			this.scanButton.Enabled = true;
			this.saveButton.Enabled = true;
			this.statusLabel.Visible = false;
		}
	}

	private void SaveButton_Click(object sender, EventArgs e)
	{
		try
		{
			// GetNodeCount(false) counts only root category nodes, so zero means there is nothing
			// to write.
			if (this.resultsTreeView.GetNodeCount(false) == 0)
			{
				MessageBox.Show(Module.bm<string>(399131799u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				return;
			}
			if (Directory.Exists(Application.StartupPath + Module.bp<string>(972230266u)) == false)
			{
				Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(2761013956u));
			}
			// Opened with append false, so each save overwrites the previous report.
			using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bm<string>(856165505u), false))
			{
				foreach (TreeNode treeNode in this.resultsTreeView.Nodes)
				{
					this.WriteNode(streamWriter, treeNode);
				}
				streamWriter.Close();
			}
			// Once the file exists, Process.Start is given the report path as its argument.
			if (File.Exists(Application.StartupPath + Module.bm<string>(856165505u)))
			{
				Process.Start(Module.bo<string>(3110632163u), Application.StartupPath + Module.bp<string>(1463429196u));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Nodes whose text lacks the tested substring are written as a blank line and an uppercase
	/// heading; the others are written on one line after a prefix. Children follow in both cases,
	/// so each category's folders appear under its heading.
	/// </summary>
	private void WriteNode(StreamWriter writer, TreeNode node)
	{
		if (!node.Text.Contains(Module.bo<string>(3746215103u)))
		{
			writer.WriteLine();
			writer.WriteLine(node.Text.ToUpperInvariant());
			foreach (TreeNode childNode in node.Nodes)
			{
				this.WriteNode(writer, childNode);
			}
			return;
		}
		writer.WriteLine(Module.bn<string>(433794091u) + node.Text);
		foreach (TreeNode childNode in node.Nodes)
		{
			this.WriteNode(writer, childNode);
		}
	}

	/// <summary>
	/// Created on the UI thread, so RunWorkerCompleted is raised back on that thread and may update
	/// controls.
	/// </summary>
	private void StartScan()
	{
		BackgroundWorker worker = new BackgroundWorker();
		worker.DoWork += new DoWorkEventHandler(this.ScanWorker_DoWork);
		worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.ScanWorker_RunWorkerCompleted);
		worker.RunWorkerAsync();
	}

	/// <summary>
	/// Depth-first recursion that records each subdirectory before descending into it, so an
	/// excluded folder is itself listed while its contents are not. Example: scanning a drive root
	/// records root\A and then calls ScanDirectory on root\A; if root\A matches an exclusion,
	/// nothing under it is read.
	/// </summary>
	private void ScanDirectory(string path)
	{
		// Any exception, such as denied access or an overlong path, ends only this folder's walk;
		// the caller continues with the next sibling.
		try
		{
			// The program's own folder is never walked.
			if (path != Application.StartupPath)
			{
				// Special folders and paths built from them are compared ignoring case. Reparse
				// points are not followed, since they can lead into folders reachable another way
				// or back up the tree in a loop.
				if (!path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + Module.bm<string>(4034336023u), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), StringComparison.OrdinalIgnoreCase) && !path.Equals(Path.GetPathRoot(Environment.SystemDirectory) + Module.bn<string>(3206208507u), StringComparison.OrdinalIgnoreCase) && !path.Equals(Path.GetPathRoot(Environment.SystemDirectory) + Module.bn<string>(2749090821u), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + Module.bm<string>(32930064u), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.Cookies), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.Windows) + Module.bm<string>(1494863153u), StringComparison.OrdinalIgnoreCase) && !path.Equals(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), StringComparison.OrdinalIgnoreCase) && (File.GetAttributes(path) & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
				{
					string[] subdirectories = Directory.GetDirectories(path);
					for (int i = 0; i < subdirectories.Length; i++)
					{
						string subdirectory = subdirectories[i];
						// Checked before each subdirectory, so a stop takes effect quickly and
						// each level of recursion returns in turn.
						if (this.stopRequested)
						{
							return;
						}
						this.currentStatus = Module.bn<string>(3318083895u) + subdirectory;
						this.foundFolders.Add(subdirectory);
						this.ScanDirectory(subdirectory);
					}
				}
			}
		}
		catch (UnauthorizedAccessException)
		{
		}
		catch (PathTooLongException)
		{
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Two passes: the first collects distinct categories and makes one root node each, the second
	/// adds every matching folder under its category's node. Example: folders a\T1, b\T2 and c\T1,
	/// with T1 before T2 in searchTerms, give two root nodes holding two children and one.
	/// </summary>
	private void BuildTree()
	{
		foreach (string folder in this.foundFolders)
		{
			// string.Contains is ordinal and case-sensitive; null means no term occurs in the
			// path.
			string category = this.searchTerms.FirstOrDefault(new Func<string, bool>(folder.Contains));
			if (category != null)
			{
				category = category.Replace(Module.bn<string>(1500676388u), "");
				// A category containing this text is skipped in both passes, so its folders never
				// appear.
				if (category.Contains(Module.bm<string>(3089787511u)))
				{
					continue;
				}
				if (this.categories.Contains(category) == false)
				{
					this.categories.Add(category);
				}
			}
		}
		foreach (string category in this.categories)
		{
			this.categoryNode = new TreeNode(category);
			// The key lets Nodes.ContainsKey and the string indexer find the node in the second
			// pass.
			this.categoryNode.Name = category;
			this.resultsTreeView.Nodes.Add(this.categoryNode);
		}
		foreach (string folder in this.foundFolders)
		{
			string category = this.searchTerms.FirstOrDefault(new Func<string, bool>(folder.Contains));
			if (category == null)
			{
				continue;
			}
			category = category.Replace(Module.bp<string>(1200884506u), "");
			if (category.Contains(Module.bm<string>(3089787511u)))
			{
				continue;
			}
			// A folder whose category has no root node is dropped.
			if (this.resultsTreeView.Nodes.ContainsKey(category))
			{
				this.resultsTreeView.Nodes[category].Nodes.Add(folder);
			}
		}
		// Sorts root and child nodes alphabetically by their text.
		this.resultsTreeView.Sort();
	}

	private void ResultsTreeView_MouseUp(object sender, MouseEventArgs e)
	{
		if (e.Button == MouseButtons.Right)
		{
			// A right-click does not select a TreeView node on its own; selecting the node under
			// the pointer makes the menu act on it. Over empty space GetNodeAt gives null and
			// nothing changes.
			this.resultsTreeView.SelectedNode = this.resultsTreeView.GetNodeAt(e.X, e.Y);
			if (this.resultsTreeView.SelectedNode != null)
			{
				this.selectedNodeText = this.resultsTreeView.SelectedNode.ToString();
				// Only nodes whose text contains this substring get the menu; for all others it is
				// hidden.
				if (this.selectedNodeText.Contains(Module.bq<string>(864669611u)))
				{
					this.nodeContextMenu.Visible = true;
					return;
				}
				this.nodeContextMenu.Visible = false;
				return;
			}
		}
	}

	private void CopyPathMenuItem_Click(object sender, EventArgs e)
	{
		try
		{
			if (this.selectedNodeText.Contains(Module.bp<string>(3492531733u)))
			{
				// Errors from the clipboard are reported rather than thrown.
				Clipboard.SetText(this.selectedNodeText.Replace(Module.bq<string>(3599176518u), ""));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OpenFolderMenuItem_Click(object sender, EventArgs e)
	{
		if (this.selectedNodeText.Contains(Module.bp<string>(3492531733u)))
		{
			string folderPath = this.selectedNodeText.Replace(Module.bq<string>(3599176518u), "");
			// The folder may have been removed since the scan, so it is checked first.
			if (Directory.Exists(folderPath))
			{
				try
				{
					// Passing a folder path to Process.Start opens it in the shell.
					Process.Start(folderPath);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			else
			{
				MessageBox.Show(Module.bn<string>(2646831567u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	private void CleanerForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		try
		{
			// Stops a running scan before the form closes; has no effect otherwise.
			this.stopButton.PerformClick();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (this.components != null)
			{
				// components owns the context menu and the status timer.
				this.components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the controls, attaches the context menu to the tree and sets the timer to 25 ms.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.resultsGroupBox = new System.Windows.Forms.GroupBox();
		this.statusLabel = new System.Windows.Forms.Label();
		this.resultsTreeView = new System.Windows.Forms.TreeView();
		this.nodeContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.copyPathMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.openFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		this.saveButton = new System.Windows.Forms.Button();
		this.stopButton = new System.Windows.Forms.Button();
		this.scanButton = new System.Windows.Forms.Button();
		this.statusTimer = new System.Windows.Forms.Timer(this.components);
		this.resultsGroupBox.SuspendLayout();
		this.nodeContextMenu.SuspendLayout();
		base.SuspendLayout();
		this.resultsGroupBox.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
		this.resultsGroupBox.Controls.Add(this.statusLabel);
		this.resultsGroupBox.Controls.Add(this.resultsTreeView);
		this.resultsGroupBox.Location = new System.Drawing.Point(12, 12);
		this.resultsGroupBox.Name = Module.bm<string>(1347685423u);
		this.resultsGroupBox.Size = new System.Drawing.Size(651, 313);
		this.resultsGroupBox.TabIndex = 2;
		this.resultsGroupBox.TabStop = false;
		this.resultsGroupBox.Text = Module.bq<string>(4234178359u);
		this.statusLabel.Location = new System.Drawing.Point(6, 25);
		this.statusLabel.Name = Module.bp<string>(4248874089u);
		this.statusLabel.Size = new System.Drawing.Size(639, 23);
		this.statusLabel.TabIndex = 5;
		this.statusLabel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
		this.statusLabel.AutoEllipsis = true;
		this.statusLabel.BackColor = System.Drawing.Color.White;
		this.statusLabel.Visible = false;
		this.resultsTreeView.ContextMenuStrip = this.nodeContextMenu;
		this.resultsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
		this.resultsTreeView.Location = new System.Drawing.Point(3, 16);
		this.resultsTreeView.Name = Module.bn<string>(3950441738u);
		this.resultsTreeView.Size = new System.Drawing.Size(645, 294);
		this.resultsTreeView.TabIndex = 0;
		this.resultsTreeView.TabStop = false;
		this.resultsTreeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ResultsTreeView_MouseUp);
		this.nodeContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
		{
			this.copyPathMenuItem,
			this.openFolderMenuItem
		});
		this.nodeContextMenu.Name = Module.bo<string>(3141294021u);
		this.nodeContextMenu.Size = new System.Drawing.Size(147, 48);
		this.copyPathMenuItem.Name = Module.bm<string>(2449164479u);
		this.copyPathMenuItem.Size = new System.Drawing.Size(146, 22);
		this.copyPathMenuItem.Text = Module.bq<string>(3353332059u);
		this.copyPathMenuItem.Click += new System.EventHandler(this.CopyPathMenuItem_Click);
		this.openFolderMenuItem.Name = Module.bp<string>(3514343054u);
		this.openFolderMenuItem.Size = new System.Drawing.Size(146, 22);
		this.openFolderMenuItem.Text = Module.bp<string>(1978792918u);
		this.openFolderMenuItem.Click += new System.EventHandler(this.OpenFolderMenuItem_Click);
		this.saveButton.Location = new System.Drawing.Point(411, 333);
		this.saveButton.Name = Module.bo<string>(4067716482u);
		this.saveButton.Size = new System.Drawing.Size(75, 23);
		this.saveButton.TabIndex = 7;
		this.saveButton.Text = Module.bn<string>(1820001299u);
		this.saveButton.UseVisualStyleBackColor = true;
		this.saveButton.Click += new System.EventHandler(this.SaveButton_Click);
		this.stopButton.Location = new System.Drawing.Point(300, 333);
		this.stopButton.Name = Module.bm<string>(1350559274u);
		this.stopButton.Size = new System.Drawing.Size(75, 23);
		this.stopButton.TabIndex = 6;
		this.stopButton.Text = Module.bq<string>(3994091656u);
		this.stopButton.UseVisualStyleBackColor = true;
		this.stopButton.Click += new System.EventHandler(this.StopButton_Click);
		this.scanButton.Location = new System.Drawing.Point(189, 333);
		this.scanButton.Name = Module.bp<string>(3202659942u);
		this.scanButton.Size = new System.Drawing.Size(75, 23);
		this.scanButton.TabIndex = 1;
		this.scanButton.Text = Module.bn<string>(2418272724u);
		this.scanButton.UseVisualStyleBackColor = true;
		this.scanButton.Click += new System.EventHandler(this.ScanButton_Click);
		this.statusTimer.Interval = 25;
		this.statusTimer.Tick += new System.EventHandler(this.StatusTimer_Tick);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
		base.ClientSize = new System.Drawing.Size(675, 368);
		this.Controls.Add(this.scanButton);
		this.Controls.Add(this.saveButton);
		this.Controls.Add(this.stopButton);
		this.Controls.Add(this.resultsGroupBox);
		base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		base.Name = Module.bq<string>(574212904u);
		base.ShowIcon = false;
		base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CleanerForm_FormClosing);
		this.resultsGroupBox.ResumeLayout(false);
		this.nodeContextMenu.ResumeLayout(false);
		base.ResumeLayout(false);
	}

	private void ScanWorker_DoWork(object sender, DoWorkEventArgs e)
	{
		// The walk starts at the root of the drive holding the system directory.
		this.ScanDirectory(Path.GetPathRoot(Environment.SystemDirectory));
	}

	private void ScanWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// e.Error is set only when ScanWorker_DoWork threw; otherwise the tree is built here.
		if (e.Error == null)
		{
			try
			{
				this.BuildTree();
				// Counts categories only, not folders.
				int nodeCount = this.resultsTreeView.GetNodeCount(false);
				this.statusLabel.Visible = false;
				this.statusLabel.Text = "";
				if (nodeCount == 0)
				{
					MessageBox.Show(Module.bm<string>(1716761009u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				else
				{
					MessageBox.Show(string.Concat(new string[]
					{
						Module.bp<string>(2981384423u),
						Environment.NewLine,
						Environment.NewLine,
						Module.bq<string>(1830751250u),
						Environment.NewLine,
						Environment.NewLine,
						Module.bo<string>(4118446907u)
					}), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				}
				// Restores the idle state so a new scan can start.
				this.statusTimer.Enabled = false;
				this.stopRequested = false;
				this.scanButton.Enabled = true;
				this.saveButton.Enabled = true;
				return;
			}
			catch (Exception ex)
			{
				// Reached when BuildTree or the dialogs throw; applies the same reset as the
				// success path.
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.statusTimer.Enabled = false;
				this.stopRequested = false;
				this.scanButton.Enabled = true;
				this.saveButton.Enabled = true;
				this.statusLabel.Visible = false;
				this.statusLabel.Text = "";
				return;
			}
		}
		// The worker threw, so no tree is built and the controls are reset.
		MessageBox.Show(e.Error.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		this.statusTimer.Enabled = false;
		this.stopRequested = false;
		this.scanButton.Enabled = true;
		this.saveButton.Enabled = true;
		this.statusLabel.Visible = false;
		this.statusLabel.Text = "";
	}
}
