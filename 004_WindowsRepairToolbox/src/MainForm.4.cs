/*
 * Dialog that takes a custom password, writes the value returned by Security.sha512 for it as one
 * line to data\bin\custompw.txt under the startup folder, then closes. A button shows the typed
 * text only while the mouse is held on it. Enter in the text box goes through the same path as
 * clicking OK, and Escape closes the form. Whenever the form closes, the stored line is read back,
 * and if it equals Security.standardPw the text box is emptied.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class MainForm : Form
{
    private IContainer components;
    protected internal TextBox passwordTextBox;
    private Button btnShowPw;
    private Button btnOK;
    private Label label1;

    public MainForm()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Empty input does nothing and leaves the dialog open. Otherwise the file is overwritten
    /// (append is false), so only the latest hash is kept, and the form closes, which runs the
    /// closing handler below. Any I/O error is shown in a message box, and the dialog stays open
    /// because Close is never reached.
    /// </summary>
    private void btnOK_Click(object sender, EventArgs e)
    {
        string text = "";
        try
        {
            if (this.passwordTextBox.Text != "")
            {
                text = this.passwordTextBox.Text;
                using (StreamWriter writer = new StreamWriter(Application.StartupPath + @"\data\bin\custompw.txt", false))
                {
                    writer.WriteLine(Security.sha512(text));
                    writer.Close();
                }
                this.Close();
            }
        }
        catch (Exception exception)
        {
            MessageBox.Show(exception.Message);
        }
    }

    /// <summary>
    /// MouseUp undoes both changes, so the text is visible only while the button is pressed.
    /// </summary>
    private void btnShowPw_MouseDown(object sender, MouseEventArgs e)
    {
        this.passwordTextBox.UseSystemPasswordChar = false;
        this.btnShowPw.Image = Resources2.EyeOpenIcon;
    }

    private void btnShowPw_MouseUp(object sender, MouseEventArgs e)
    {
        this.passwordTextBox.UseSystemPasswordChar = true;
        this.btnShowPw.Image = Resources2.EyeClosedIcon;
    }

    /// <summary>
    /// Runs on every close, including Escape and the title-bar button. Only the first line of the
    /// file is compared. If the file cannot be read, the message is shown, but e.Cancel is not set,
    /// so the form still closes.
    /// </summary>
    private void frmPasswordDialog_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            using (StreamReader reader = new StreamReader(Application.StartupPath + @"\data\bin\custompw.txt", false))
            {
                if (reader.ReadLine() == Security.standardPw)
                {
                    this.passwordTextBox.Text = "";
                }
                reader.Close();
            }
        }
        catch (System.Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Wired only to the text box's KeyDown in InitializeComponent, so these keys act while the
    /// text box has focus.
    /// </summary>
    private void frmPasswordDialog_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            this.btnOK.PerformClick();
        }
        else if (e.KeyCode == Keys.Escape)
        {
            this.Close();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.label1 = new Label();
        this.passwordTextBox = new TextBox();
        this.btnShowPw = new Button();
        this.btnOK = new Button();
        base.SuspendLayout();
        this.label1.AutoSize = true;
        this.label1.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.label1.Location = new Point(95, 45);
        this.label1.Name = "label1";
        this.label1.Size = new Size(0xac, 0x11);
        this.label1.TabIndex = 0;
        this.label1.Text = "Enter custom password:";
        this.passwordTextBox.Location = new Point(0x62, 0x43);
        this.passwordTextBox.Margin = new Padding(0);
        this.passwordTextBox.Name = "txtPassword";
        this.passwordTextBox.Size = new Size(0x8a, 20);
        this.passwordTextBox.TabIndex = 1;
        this.passwordTextBox.UseSystemPasswordChar = true;
        this.passwordTextBox.KeyDown += new KeyEventHandler(this.frmPasswordDialog_KeyDown);
        this.btnOK.Location = new Point(130, 90);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new Size(0x4b, 0x17);
        this.btnOK.TabIndex = 3;
        this.btnOK.Text = "&OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new EventHandler(this.btnOK_Click);
        this.btnShowPw.Image = Resources2.EyeClosedIcon;
        this.btnShowPw.Location = new Point(236, 66);
        this.btnShowPw.Name = "btnShowPw";
        this.btnShowPw.Size = new Size(0x1b, 0x16);
        this.btnShowPw.TabIndex = 2;
        this.btnShowPw.UseVisualStyleBackColor = true;
        this.btnShowPw.MouseDown += new MouseEventHandler(this.btnShowPw_MouseDown);
        this.btnShowPw.MouseUp += new MouseEventHandler(this.btnShowPw_MouseUp);
        base.AutoScaleDimensions = new SizeF(6F, 13F);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(0x168, 0xa9);
        base.Controls.Add(this.btnOK);
        base.Controls.Add(this.btnShowPw);
        base.Controls.Add(this.passwordTextBox);
        base.Controls.Add(this.label1);
        base.FormBorderStyle = FormBorderStyle.FixedSingle;
        base.KeyPreview = true;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "frmPasswordDialog";
        base.ShowIcon = false;
        base.ShowInTaskbar = false;
        base.StartPosition = FormStartPosition.CenterScreen;
        base.TopMost = true;
        base.FormClosing += new FormClosingEventHandler(this.frmPasswordDialog_FormClosing);
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
