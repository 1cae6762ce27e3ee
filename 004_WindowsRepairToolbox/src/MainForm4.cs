/*
 * A searchable launcher form lists tool names in a sorted list box and titles a group box with the
 * current selection. Typing in the search box selects the first item whose name starts with the
 * typed text. Enter, a double-click or the Run button passes the selected name to RunTool. RunTool
 * writes the tools folder and the tool's full path to a file under the startup folder, then starts
 * a fixed program from that folder.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public partial class MainForm4 : Form
{
	private string searchText;

	/// <summary>
	/// RunTool joins this with the selected item's text through Path.Combine to build the tool's
	/// full path.
	/// </summary>
	private string toolsFolder = Application.StartupPath + Module.bq<string>(3976422694u);

	private IContainer components;

	private ListBox toolListBox;

	private GroupBox descriptionGroupBox;

	private TextBox searchTextBox;

	private RichTextBox descriptionRichTextBox;

	private Button runButton;

	private Button openFolderButton;

	public MainForm4()
	{
		InitializeComponent();
	}

	private void RunTool(string toolPath)
	{
		string toolFullPath = Path.Combine(toolsFolder, toolPath);
		// Because append is false, each run overwrites the file, so it holds only the lines for
		// the latest tool.
		StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.br<string>(3262732081u), append: false);
		try
		{
			streamWriter.WriteLine(Module.bo<string>(876767619u) + toolsFolder);
			streamWriter.WriteLine(Module.bo<string>(2393487329u) + toolFullPath + Module.bq<string>(920636191u));
			streamWriter.Close();
		}
		finally
		{
			if (streamWriter != null)
			{
				streamWriter.Dispose();
			}
		}
		// The started program gets no arguments; the chosen tool's path appears only in the file
		// written above, which is closed before the start.
		ProcessStartInfo processStartInfo = new ProcessStartInfo();
		processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
		processStartInfo.FileName = Application.StartupPath + Module.bq<string>(831109085u);
		Process.Start(processStartInfo);
	}

	private void SearchTextBox_Enter(object sender, EventArgs e)
	{
		// Only the hint text is cleared, so anything the user already typed survives a refocus.
		if (searchTextBox.Text == Module.bn<string>(1215681645u))
		{
			searchTextBox.Text = "";
			searchTextBox.ForeColor = Color.Black;
		}
	}

	private void SearchTextBox_Leave(object sender, EventArgs e)
	{
		if (searchTextBox.Text.Length == 0)
		{
			searchTextBox.Text = Module.bo<string>(290777471u);
			searchTextBox.ForeColor = Color.LightGray;
		}
	}

	private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			RunSelectedTool();
			// SuppressKeyPress keeps the Enter key press from reaching the text box as input.
			e.SuppressKeyPress = true;
			e.Handled = true;
		}
		else if (e.KeyCode == Keys.Down)
		{
			toolListBox.Focus();
		}
	}

	private void SearchTextBox_TextChanged(object sender, EventArgs e)
	{
		try
		{
			// While the hint text is shown, searchText keeps its previous value instead of
			// searching for the hint.
			if (searchTextBox.Text != Module.bo<string>(290777471u))
			{
				searchText = searchTextBox.Text;
			}
			string firstMatch = string.Empty;
			// The list is sorted, so the first prefix match is the alphabetically first one. For
			// example, "de" over "Defrag" and "Device" selects "Defrag". Empty text matches every
			// item and selects the first.
			firstMatch = toolListBox.Items.Cast<object>().Select((object item) => item.ToString()).FirstOrDefault(MatchesSearch);
			if (!string.IsNullOrEmpty(firstMatch))
			{
				// Setting SelectedItem raises ToolListBox_SelectedIndexChanged, which retitles the
				// description box.
				toolListBox.SelectedItem = firstMatch;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	private void RunButton_Click(object sender, EventArgs e)
	{
		RunSelectedTool();
	}

	private void ToolListBox_MouseDoubleClick(object sender, MouseEventArgs e)
	{
		RunSelectedTool();
	}

	private void ToolListBox_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			RunSelectedTool();
		}
		else if (e.KeyCode == Keys.Escape)
		{
			searchTextBox.Focus();
		}
	}

	private void DescriptionRichTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
	{
		Process.Start(e.LinkText);
	}

	private void OpenFolderButton_Click(object sender, EventArgs e)
	{
		try
		{
			Process.Start(Application.StartupPath + Module.br<string>(1284937382u));
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	private void MainForm4_Shown(object sender, EventArgs e)
	{
		try
		{
			if (toolListBox.Items.Count > 0)
			{
				// Selecting the first item when the form is shown also titles the description box
				// through SelectedIndexChanged.
				toolListBox.SetSelected(0, value: true);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm4));
		this.toolListBox = new System.Windows.Forms.ListBox();
		this.descriptionGroupBox = new System.Windows.Forms.GroupBox();
		this.descriptionRichTextBox = new System.Windows.Forms.RichTextBox();
		this.searchTextBox = new System.Windows.Forms.TextBox();
		this.runButton = new System.Windows.Forms.Button();
		this.openFolderButton = new System.Windows.Forms.Button();
		this.descriptionGroupBox.SuspendLayout();
		this.SuspendLayout();

		// toolListBox
		this.toolListBox.AllowDrop = true;
		this.toolListBox.FormattingEnabled = true;
		this.toolListBox.IntegralHeight = false;
		this.toolListBox.Items.AddRange(new object[] {
							Module.br<string>(1678841306u),
							Module.bo<string>(1163569540u),
							Module.bn<string>(4060617217u),
							Module.bn<string>(3829611435u),
							Module.br<string>(3172721265u),
							Module.bo<string>(830720877u),
							Module.bq<string>(494469960u),
							Module.bq<string>(3075011106u),
							Module.bq<string>(2676141389u),
							Module.br<string>(720425840u),
							Module.bq<string>(2254584996u),
							Module.bo<string>(2138978349u),
							Module.bp<string>(3437311188u),
							Module.bp<string>(3195415672u),
							Module.bp<string>(3149729791u),
							Module.bo<string>(622486257u),
							Module.bq<string>(3052324430u),
							Module.br<string>(1233387629u),
							Module.bo<string>(3826358844u),
							Module.br<string>(1609282648u),
							Module.bp<string>(174365496u),
							Module.bp<string>(900052044u),
							Module.bn<string>(867937648u),
							Module.br<string>(1643036704u),
							Module.bo<string>(2902505289u),
							Module.bq<string>(2732858079u),
							Module.bn<string>(808516115u),
							Module.bo<string>(2338284826u),
							Module.bo<string>(1006890174u),
							Module.bn<string>(1126984109u),
							Module.br<string>(2657708930u),
							Module.bn<string>(346504551u),
							Module.bn<string>(3430361579u),
							Module.br<string>(227916209u),
							Module.br<string>(2403528237u),
							Module.bo<string>(2486036049u),
							Module.br<string>(1152577619u),
							Module.bn<string>(749094582u),
							Module.bp<string>(3547436609u),
							Module.bn<string>(2103748420u),
							Module.bo<string>(3721234732u),
							Module.bo<string>(447950605u),
							Module.bp<string>(1585340259u),
							Module.bq<string>(110920130u),
							Module.br<string>(4005321313u),
							Module.br<string>(3312337892u),
							Module.bq<string>(1296185943u),
							Module.br<string>(1717195765u),
							Module.bn<string>(3380960571u),
							Module.br<string>(691272187u),
							Module.br<string>(144556342u),
							Module.bq<string>(1944609096u),
							Module.br<string>(4140337537u),
							Module.bo<string>(3157014269u),
							Module.bp<string>(3160304887u),
							Module.bq<string>(3288681641u),
							Module.br<string>(2956895031u),
							Module.bp<string>(2297560696u),
							Module.bp<string>(2251874815u),
							Module.bq<string>(1887892406u),
							Module.bn<string>(783815611u),
							Module.br<string>(871293819u),
							Module.bp<string>(3813373332u),
							Module.bp<string>(3571477816u),
							Module.br<string>(1077919247u),
							Module.bo<string>(1744012644u),
							Module.bq<string>(2808329655u),
							Module.bn<string>(637633483u),
							Module.bn<string>(3403022517u),
							Module.bp<string>(1074617005u),
							Module.bq<string>(1430227096u),
							Module.bo<string>(4143364825u),
							Module.bn<string>(1183767084u)});
		this.toolListBox.Location = new System.Drawing.Point(8, 41);
		this.toolListBox.Margin = new System.Windows.Forms.Padding(2);
		this.toolListBox.Name = Module.bq<string>(3628529749u);
		this.toolListBox.ScrollAlwaysVisible = true;
		this.toolListBox.Size = new System.Drawing.Size(211, 271);
		this.toolListBox.TabIndex = 0;
		this.toolListBox.Sorted = true;
		this.toolListBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ToolListBox_KeyDown);
		this.toolListBox.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ToolListBox_MouseDoubleClick);
		this.toolListBox.SelectedIndexChanged += new System.EventHandler(this.ToolListBox_SelectedIndexChanged);

		// descriptionGroupBox
		this.descriptionGroupBox.Controls.Add(this.descriptionRichTextBox);
		this.descriptionGroupBox.Location = new System.Drawing.Point(231, 35);
		this.descriptionGroupBox.Margin = new System.Windows.Forms.Padding(2);
		this.descriptionGroupBox.Name = Module.bn<string>(1964162687u);
		this.descriptionGroupBox.Padding = new System.Windows.Forms.Padding(2);
		this.descriptionGroupBox.Size = new System.Drawing.Size(377, 276);
		this.descriptionGroupBox.TabIndex = 1;
		this.descriptionGroupBox.TabStop = false;

		// descriptionRichTextBox
		this.descriptionRichTextBox.BackColor = System.Drawing.SystemColors.Control;
		this.descriptionRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.descriptionRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
		this.descriptionRichTextBox.Location = new System.Drawing.Point(2, 15);
		this.descriptionRichTextBox.Margin = new System.Windows.Forms.Padding(2);
		this.descriptionRichTextBox.Name = Module.bp<string>(3672435710u);
		this.descriptionRichTextBox.ReadOnly = true;
		this.descriptionRichTextBox.Size = new System.Drawing.Size(373, 259);
		this.descriptionRichTextBox.TabIndex = 0;
		this.descriptionRichTextBox.Text = "";
		this.descriptionRichTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.DescriptionRichTextBox_LinkClicked);

		// searchTextBox
		this.searchTextBox.ForeColor = System.Drawing.Color.LightGray;
		this.searchTextBox.Location = new System.Drawing.Point(8, 14);
		this.searchTextBox.Margin = new System.Windows.Forms.Padding(2);
		this.searchTextBox.Name = Module.br<string>(2089489003u);
		this.searchTextBox.Size = new System.Drawing.Size(211, 20);
		this.searchTextBox.TabIndex = 2;
		this.searchTextBox.Text = Module.bn<string>(1215681645u);
		this.searchTextBox.Enter += new System.EventHandler(this.SearchTextBox_Enter);
		this.searchTextBox.Leave += new System.EventHandler(this.SearchTextBox_Leave);
		this.searchTextBox.TextChanged += new System.EventHandler(this.SearchTextBox_TextChanged);
		this.searchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SearchTextBox_KeyDown);

		// runButton
		this.runButton.Location = new System.Drawing.Point(8, 315);
		this.runButton.Margin = new System.Windows.Forms.Padding(2);
		this.runButton.Name = Module.bp<string>(2855377400u);
		this.runButton.Size = new System.Drawing.Size(210, 25);
		this.runButton.TabIndex = 3;
		this.runButton.Text = Module.bp<string>(11783200u);
		this.runButton.UseVisualStyleBackColor = true;
		this.runButton.Click += new System.EventHandler(this.RunButton_Click);

		// openFolderButton
		this.openFolderButton.Location = new System.Drawing.Point(518, 315);
		this.openFolderButton.Margin = new System.Windows.Forms.Padding(2);
		this.openFolderButton.Name = Module.br<string>(1576527214u);
		this.openFolderButton.Size = new System.Drawing.Size(90, 25);
		this.openFolderButton.TabIndex = 4;
		this.openFolderButton.Text = Module.bq<string>(963071335u);
		this.openFolderButton.UseVisualStyleBackColor = true;
		this.openFolderButton.Click += new System.EventHandler(this.OpenFolderButton_Click);

		// MainForm4
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(616, 345);
		this.Controls.Add(this.openFolderButton);
		this.Controls.Add(this.toolListBox);
		this.Controls.Add(this.descriptionGroupBox);
		this.Controls.Add(this.runButton);
		this.Controls.Add(this.searchTextBox);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject(Module.bp<string>(1513216638u))));
		this.Margin = new System.Windows.Forms.Padding(2);
		this.Name = Module.bn<string>(2741302070u);
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = Module.bo<string>(3972856381u);
		this.Shown += new System.EventHandler(this.MainForm4_Shown);

		this.descriptionGroupBox.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	/// <summary>
	/// Runs the tool that the list has selected (Run button, Enter in the search box or the list,
	/// double-click): the item names the tool under toolsFolder. With nothing selected it does
	/// nothing.
	/// </summary>
	private void RunSelectedTool()
	{
		if (toolListBox.SelectedItem != null)
		{
			RunTool(toolListBox.GetItemText(toolListBox.SelectedItem));
		}
	}

	/// <summary>
	/// The description box is titled with the selected tool.
	/// </summary>
	private void ToolListBox_SelectedIndexChanged(object sender, EventArgs e)
	{
		descriptionGroupBox.Text = toolListBox.GetItemText(toolListBox.SelectedItem);
	}

	private bool MatchesSearch(string item)
	{
		// Both sides are lowercased, so "di" matches "Disk".
		return item.ToLowerInvariant().StartsWith(searchText.ToLowerInvariant());
	}
}
