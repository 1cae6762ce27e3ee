/*
 * Small always-on-top dialog that takes a password and passes it through TextComparer.ccj. It
 * writes that result as the only line of passcodeck.txt in the startup folder. Enter clicks Ok and
 * Escape closes the dialog. The show button reveals the text only while the mouse is held down. On
 * closing, the form reads that file's first line back and clears PasswordBox when it equals a
 * fixed value, so code reading PasswordBox afterwards sees an empty box in that case.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

#nullable disable



public class PasswordForm : Form
{
    private IContainer components;
    private Label label1;
    private Button showButton;
    private Button okButton;
    protected internal TextBox PasswordBox;

    public PasswordForm() => this.InitializeComponent();

    private void OkButton_Click(object sender, EventArgs e)
    {
        try
        {
            // An empty box does nothing and keeps the dialog open, so the file is written only for
            // non-empty input.
            if (this.PasswordBox.Text != "")
            {
                string passcode = this.PasswordBox.Text;
                // Passing false overwrites the file, so it holds only the latest entry.
                StreamWriter streamWriter = new StreamWriter(Application.StartupPath + "\\passcodeck.txt", false);
                try
                {
                    streamWriter.WriteLine(TextComparer.ccj(passcode));
                    streamWriter.Close();
                }
                finally
                {
                    if (streamWriter != null)
                        streamWriter.Dispose();
                }
                // Closing raises FormClosing, which then reads the file written just above.
                this.Close();
            }
        }
        catch(Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void PasswordForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            StreamReader streamReader = new StreamReader(Application.StartupPath + "\\\\passcodeck.txt", false);
            try
            {
                // Only the first line is compared. If the read throws, the message box shows the
                // error and the close still goes ahead, since e.Cancel is never set.
                if (streamReader.ReadLine() == "kRlYJReA")
                {
                    this.PasswordBox.Text = "";
                }
                streamReader.Close();
            }
            finally
            {
                if (streamReader != null)
                    streamReader.Dispose();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void PasswordBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            this.okButton.PerformClick();
        }
        else if (e.KeyCode == Keys.Escape)
        {
            this.Close();
        }
    }

    private void ShowButton_MouseDown(object sender, MouseEventArgs e)
    {
        this.PasswordBox.UseSystemPasswordChar = false;
        this.showButton.Image = AppResources.cka;
    }

    private void ShowButton_MouseUp(object sender, MouseEventArgs e)
    {
        this.PasswordBox.UseSystemPasswordChar = true;
        this.showButton.Image = AppResources.cjz;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.label1 = new Label();
        this.PasswordBox = new TextBox();
        this.showButton = new Button();
        this.okButton = new Button();
        this.SuspendLayout();
        this.label1.AutoSize = true;
        this.label1.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.label1.Location = new System.Drawing.Point(95, 45);
        this.label1.Name = "lblPass";
        this.label1.Size = new System.Drawing.Size(172, 17);
        this.label1.TabIndex = 0;
        this.label1.Text = "Password for Net Tools";

        this.PasswordBox.Location = new System.Drawing.Point(98, 67);
        this.PasswordBox.Margin = new Padding(0);
        this.PasswordBox.UseSystemPasswordChar = true;
        this.PasswordBox.Size = new System.Drawing.Size(138, 20);
        this.PasswordBox.Name = "passb0L5tK";
        this.PasswordBox.TabIndex = 1;
        this.PasswordBox.KeyDown += new KeyEventHandler(this.PasswordBox_KeyDown);
        this.showButton.Image = AppResources.cjz;
        this.showButton.Location = new System.Drawing.Point(236, 66);
        this.showButton.Name = "pb_show";
        this.showButton.Size = new System.Drawing.Size(27, 22);
        this.showButton.TabIndex = 2;
        this.showButton.UseVisualStyleBackColor = true;
        this.showButton.MouseDown += new MouseEventHandler(this.ShowButton_MouseDown);
        this.showButton.MouseUp += new MouseEventHandler(this.ShowButton_MouseUp);
        this.okButton.Location = new System.Drawing.Point(130, 90);
        this.okButton.Name = "btnOk";
        this.okButton.Size = new System.Drawing.Size(75, 23);
        this.okButton.TabIndex = 3;
        this.okButton.Text = "&Ok";
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += new EventHandler(this.OkButton_Click);
        this.TopMost = true;
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(360, 169);
        this.Controls.Add(this.PasswordBox);
        this.Controls.Add(this.showButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.label1);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = nameof(PasswordForm);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.FormClosing += new FormClosingEventHandler(this.PasswordForm_FormClosing);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
