/*
 * Shows a sorted list of entries that the user can pick from by scrolling or by typing a prefix
 * into a search box, and then acts on the pick through Selected(). Typing stores the text in
 * _Search, and the first list entry whose lowercase form starts with it gets selected. Enter, a
 * double-click on the list or the run button all go to Selected(). The search box shows a gray
 * "Choose result" placeholder that is cleared on focus and put back when the box is left empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using System.Linq.Expressions;
using System.Drawing;
using System.Resources;
using OpenHardwareMonitor.Hardware;
using System.Security;
using Microsoft.Win32;
using AForge.Video;
using AForge.Video.DirectShow;

public partial class MainForm2 : Form
{



    #region VARIABLES


    /// <summary>
    /// The prefix that myText compares against; it is only set from real typed text, never from the
    /// placeholder.
    /// </summary>
    string _Search;  //for search box

    string FolderPath;

    private IContainer components;
    private ListBox listView1;
    private GroupBox groupBox1;
    private TextBox selectedResultTB;
    private RichTextBox outputBox;
    private Button runButton;
    private Button openFolderButton;


    #endregion


    public MainForm2()
    {
        FolderPath = Application.StartupPath + "";
        InitializeComponent();
    }

    private void _OpenLogFile(string _ToFind)
    {
        string Full_Path = Path.Combine(FolderPath, _ToFind);

        // With append set to false, the target is overwritten on each call, with the folder path
        // on one line and the combined path on the next, before the script is launched.
        using (StreamWriter writer = new StreamWriter(Application.StartupPath + "", false))
        {
            writer.WriteLine("" + FolderPath);
            writer.WriteLine("" + Full_Path + "");
            writer.Close();
        }

        ProcessStartInfo startInfo = new ProcessStartInfo();
        startInfo.WindowStyle = ProcessWindowStyle.Normal;
        // The script is looked up in the startup folder, so it has to sit beside the executable.
        startInfo.FileName = Path.Combine(Application.StartupPath, "TakeOwnershipGiveAdminOnly.cmd");
        Process.Start(startInfo);

    }



    private void listView1_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == System.Windows.Forms.Keys.Return)
        {
            Selected();
            // SuppressKeyPress stops the Return key press from also reaching the text box.
            e.SuppressKeyPress = true;
            e.Handled = true;

        }
        else if (e.KeyCode == System.Windows.Forms.Keys.Down)
        {
            // Down moves focus into the list, so further arrow keys scroll the list.
            listView1.Focus();
        }

    }

    private void selectedResultTB_TextChanged(object sender, EventArgs e)
    {

        try
        {
            if (selectedResultTB.Text != ("Choose result"))
            {
                _Search = selectedResultTB.Text;
            }


            // The list is sorted, so the first match is the earliest in that order; for example,
            // typing "B" matches "beta" ahead of "bravo".
            string found = listView1.Items.Cast<object>().Select(item => item.ToString()).FirstOrDefault(name => myText(name));

            if (!string.IsNullOrEmpty(found))
            {
                // Setting SelectedItem raises SelectedIndexChanged.
                listView1.SelectedItem = found;
            }

        }
        catch (Exception ex) { MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error); }

    }

    private void selectedResultTB_Enter(object sender, EventArgs e)
    {

        if (selectedResultTB.Text == "Choose result")
        {
            selectedResultTB.Text = "";
            selectedResultTB.ForeColor = Color.Black;
        }

    }


    private void runButton_Click(object sender, EventArgs e)
    {
        Selected();
    }


    private void listView1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        Selected();
    }


    private void listView1_KeyDown_1(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            Selected();
        }
        if (e.KeyCode == Keys.Escape)
        {
            // Escape sends focus back to the search box so the user can type a new prefix.
            selectedResultTB.Focus();

        }

    }

    private void selectedResultTB_Leave(object sender, EventArgs e)
    {

        if (selectedResultTB.Text.Length == 0)
        {
            selectedResultTB.Text = "Choose result";
            selectedResultTB.ForeColor = Color.LightGray;
        }
    }

    private void outputBox_LinkClicked(object sender, LinkClickedEventArgs e)
    {
        Process.Start(e.LinkText);
    }

    private void openFolderButton_Click(object sender, EventArgs e)
    {
        try
        {
            Process.Start(Application.StartupPath + "");
        }
        catch (Exception ex) { MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }

    private void Form1_Shown(object sender, EventArgs e)
    {
        try
        {
            // Removing the handler before adding it means this step doesn't double the
            // subscription already made in InitializeComponent.
            listView1.SelectedIndexChanged -= new EventHandler(listView1_SelectedIndexChanged);
            listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);
            if (listView1.Items.Count > 0)
            {
                // Selecting the first item raises SelectedIndexChanged, so the output area is
                // filled as soon as the form opens.
                listView1.SetSelected(0, true);
            }
        }
        catch (Exception ex) { MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// TextChanged is attached after the placeholder text is set, so the initial text triggers no
    /// search; the search box's KeyDown uses listView1_KeyDown, while the list uses
    /// listView1_KeyDown_1.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm2));
        this.listView1 = new ListBox();
        this.groupBox1 = new GroupBox();
        this.outputBox = new RichTextBox();
        this.selectedResultTB = new TextBox();
        this.runButton = new Button();
        this.openFolderButton = new Button();
        this.groupBox1.SuspendLayout();
        this.SuspendLayout();
        // 
        // listView1
        // 
        this.listView1.AllowDrop = true;
        this.listView1.FormattingEnabled = true;
        this.listView1.IntegralHeight = false;
        this.listView1.ItemHeight = 20;
        this.listView1.Items.AddRange(new object[] {
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "", "", "",
            "", "", ""});
        this.listView1.Location = new Point(12, 62);
        this.listView1.Name = "listView1";
        this.listView1.ScrollAlwaysVisible = true;
        this.listView1.Size = new Size(315, 404);
        this.listView1.Sorted = true;
        this.listView1.TabIndex = 0;
        this.listView1.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
        this.listView1.KeyDown += new KeyEventHandler(this.listView1_KeyDown_1);
        this.listView1.MouseDoubleClick += new MouseEventHandler(this.listView1_MouseDoubleClick);
        // 
        // groupBox1
        // 
        this.groupBox1.Controls.Add(this.outputBox);
        this.groupBox1.Location = new Point(346, 53);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new Size(566, 414);
        this.groupBox1.TabIndex = 1;
        this.groupBox1.TabStop = false;
        // 
        // outputBox
        // 
        this.outputBox.BackColor = SystemColors.Control;
        this.outputBox.BorderStyle = BorderStyle.None;
        this.outputBox.Dock = DockStyle.Fill;
        this.outputBox.Location = new Point(3, 22);
        this.outputBox.Name = "outputBox";
        this.outputBox.ReadOnly = true;
        this.outputBox.Size = new Size(560, 389);
        this.outputBox.TabIndex = 0;
        this.outputBox.Text = "";
        this.outputBox.LinkClicked += new LinkClickedEventHandler(this.outputBox_LinkClicked);
        // 
        // selectedResultTB
        // 
        this.selectedResultTB.ForeColor = Color.LightGray;
        this.selectedResultTB.Location = new Point(12, 21);
        this.selectedResultTB.Name = "selectedResultTB";
        this.selectedResultTB.Size = new Size(315, 26);
        this.selectedResultTB.TabIndex = 2;
        this.selectedResultTB.Text = "Choose result";
        this.selectedResultTB.TextChanged += new EventHandler(this.selectedResultTB_TextChanged);
        this.selectedResultTB.Enter += new EventHandler(this.selectedResultTB_Enter);
        this.selectedResultTB.KeyDown += new KeyEventHandler(this.listView1_KeyDown);
        this.selectedResultTB.Leave += new EventHandler(this.selectedResultTB_Leave);
        // 
        // runButton
        // 
        this.runButton.Location = new Point(12, 472);
        this.runButton.Name = "runButton";
        this.runButton.Size = new Size(315, 38);
        this.runButton.TabIndex = 3;
        this.runButton.Text = "";
        this.runButton.UseVisualStyleBackColor = true;
        this.runButton.Click += new EventHandler(this.runButton_Click);
        // 
        // openFolderButton
        // 
        this.openFolderButton.Location = new Point(777, 472);
        this.openFolderButton.Name = "openFolderButton";
        this.openFolderButton.Size = new Size(135, 38);
        this.openFolderButton.TabIndex = 4;
        this.openFolderButton.Text = "";
        this.openFolderButton.UseVisualStyleBackColor = true;
        this.openFolderButton.Click += new EventHandler(this.openFolderButton_Click);
        // 
        // MainForm2
        // 
        this.AutoScaleDimensions = new SizeF(144F, 144F);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        this.ClientSize = new Size(924, 518);
        this.Controls.Add(this.openFolderButton);
        this.Controls.Add(this.runButton);
        this.Controls.Add(this.selectedResultTB);
        this.Controls.Add(this.groupBox1);
        this.Controls.Add(this.listView1);
        this.FormBorderStyle = FormBorderStyle.Fixed3D;
        this.Icon = (Icon)resources.GetObject("$this.Icon");
        this.Name = "MainForm2";
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "";
        this.Shown += new EventHandler(this.Form1_Shown);
        this.groupBox1.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #region SEARCH BOX 


    private bool myText(string name)
    {
        // Both sides are lowercased with invariant rules, so the match ignores case; an empty
        // _Search matches every name.
        return name.ToLowerInvariant().StartsWith(_Search.ToLowerInvariant());
    }
    #endregion
}
