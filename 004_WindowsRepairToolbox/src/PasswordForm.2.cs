/*
 * Collects a new password, asks for it a second time, and stores a hash of it in a config file in
 * the Structures folder beside the executable. Button1_Click runs a two-step exchange held in
 * enteredPassword and confirmedPassword. The first non-empty entry is kept and the second must
 * match it. A match writes PasswordHelper.HashNewPassword output and closes the form. Enter in the
 * box triggers the same click, Escape closes the form, and holding the mouse on cleanUp shows the
 * typed text until release.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

public class PasswordForm: Form
{
    private IContainer components;
    private Label label1;
    private Button cleanUp;
    private Button button1;
    protected internal TextBox PasswordBox;
    /// <summary>
    /// Empty means the first entry has not been taken yet; both fields return to empty after a
    /// mismatch or an exception.
    /// </summary>
    private string enteredPassword = "";
    private string confirmedPassword = "";
    public PasswordForm()
    {
        InitializeComponent();
    }

    void PasswordForm_Load(object sender, EventArgs e)
    {
        try
        {
            // The file is decoded and copied as a bitmap before it becomes the icon, so a file
            // that cannot be decoded throws here and the designer icon stays.
            if (System.IO.File.Exists(Application.StartupPath + @"\Structures\Y.ico"))
            {
                Bitmap img = new Bitmap(Application.StartupPath + @"\Structures\Y.ico");
                using (img) { new Bitmap(img).Dispose(); }
                this.Icon = new System.Drawing.Icon(Application.StartupPath + @"\Structures\Y.ico");
            }
        }
        catch (System.Exception)
        {
            //No Icon
        }
    }

    /// <summary>
    /// Example: submitting abc stores it and asks again; abc again writes its hash and closes,
    /// while abd shows a mismatch and restarts from the first prompt.
    /// </summary>
    void Button1_Click(object sender, EventArgs e)
    {
        try
        {
            if (enteredPassword == "" && PasswordBox.Text != "")
            {
                enteredPassword = PasswordBox.Text;
                label1.Text = "* Re-Enter Your New Password";
                PasswordBox.Clear();
                return;
            }

            // An empty box at this step leaves confirmedPassword empty, so the match test fails
            // and, with nothing typed, the click does nothing.
            if (confirmedPassword == "" && PasswordBox.Text != "")
                confirmedPassword = PasswordBox.Text;

            if (enteredPassword == confirmedPassword && enteredPassword != "")
            {
                if (PasswordBox.Text == "")
                    return;

                string password = PasswordBox.Text;

                //Save the password
                using (var sw = new StreamWriter(Application.StartupPath + @"\Structures\GcTdrmz.cfg", false))
                {
                    // The writer was opened with append set to false, so the file is overwritten
                    // and holds only the latest hash.
                    sw.WriteLine(PasswordHelper.HashNewPassword(password));
                    sw.Close();
                }

                Close();
                return;
            }

            if (PasswordBox.Text != "")
            {
                MessageBox.Show("Password did not match!", "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

                label1.Text = "* Enter Your Old Password";
                PasswordBox.Clear();
                enteredPassword = "";
                confirmedPassword = "";
            }
        }
        catch (System.Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

            label1.Text = "* Enter Your Old Password";

            PasswordBox.Clear();
            enteredPassword = "";
            confirmedPassword = "";
        }
    }

    private void PasswordForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            // Reads the first line of the same file; an empty line clears the box, and a missing
            // or unreadable file is reported in a message box without cancelling the close.
            using (StreamReader sr = new StreamReader(Application.StartupPath + @"\Structures\GcTdrmz.cfg", false))
            {
                if (sr.ReadLine() == "")
                {
                    PasswordBox.Text = "";
                }

                sr.Close();
            }
        }
        catch (System.Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
    }

    private void Control1_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter goes through PerformClick, so keyboard and mouse submissions share the same
        // two-step state.
        if (e.KeyCode == Keys.Return)
        {
            button1.PerformClick();
        }
        else
        if (e.KeyCode == Keys.Escape)
            Close();
    }

    private void cleanUp_MouseDown(object sender, MouseEventArgs e)
    {
        // Text is unmasked only while the button is held; MouseUp masks it again and restores the
        // first image.
        PasswordBox.UseSystemPasswordChar = false;
        cleanUp.Image = ImageResources.con;
    }

    private void cleanUp_MouseUp(object sender, MouseEventArgs e)
    {
        PasswordBox.UseSystemPasswordChar = true; ;
        cleanUp.Image = ImageResources.com;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
                components.Dispose();
        }

        base.Dispose(disposing);
    }

    // NOTE: The following procedure is required by the Windows Form Designer
    // It can be modified using the Windows Form Designer.  
    // Do not modify it using the code editor.
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordForm));
        this.label1 = new Label();
        this.PasswordBox = new TextBox();
        this.cleanUp = new Button();
        this.button1 = new Button();
        this.SuspendLayout();
        //
        // PasswordForm
        //
        this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        this.StartPosition = FormStartPosition.CenterScreen;
        this.TopMost = true;
        this.FormClosing += new FormClosingEventHandler(this.PasswordForm_FormClosing);
        this.Load += new EventHandler(PasswordForm_Load);
        this.ShowInTaskbar = false;
        this.MinimizeBox = false;
        this.Name = "PasswordForm";
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        //
        // label1
        //
        this.label1.Text = "* Enter Your Old Password";
        this.label1.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.label1.Location = new Point(95, 45);
        this.label1.Name = "label1";
        this.label1.Size = new Size(172, 17);
        this.label1.TabIndex = 0;
        this.label1.AutoSize = true;
        this.Controls.Add(this.label1);
        //
        // PasswordBox
        //
        this.PasswordBox.Name = "textBox1";
        this.PasswordBox.Size = new Size(138, 20);
        this.PasswordBox.TabIndex = 1;
        this.PasswordBox.Location = new Point(98, 67);
        this.PasswordBox.UseSystemPasswordChar = true;
        this.PasswordBox.KeyDown += new KeyEventHandler(this.Control1_KeyDown);
        this.PasswordBox.Margin = new Padding(0);
        this.KeyPreview = true;
        //
        // cleanUp
        //
        this.cleanUp.Location = new Point(236, 66);
        this.cleanUp.Name = "cleanUp";
        this.cleanUp.Size = new Size(27, 22);
        this.cleanUp.TabIndex = 2;
        this.cleanUp.Image = ImageResources.com;
        this.cleanUp.UseVisualStyleBackColor = true;
        this.cleanUp.MouseUp += new MouseEventHandler(this.cleanUp_MouseUp);
        this.cleanUp.MouseDown += new MouseEventHandler(this.cleanUp_MouseDown);
        //
        // button1
        //
        this.button1.Name = "submit";
        this.button1.Size = new Size(75, 23);
        this.button1.TabIndex = 3;
        this.button1.Text = "Submit";
        this.button1.Location = new Point(130, 90);
        this.button1.UseVisualStyleBackColor = true;
        this.button1.Click += new EventHandler(this.Button1_Click);
        //
        // PasswordForm
        //
        this.ClientSize = new Size(360, 169);
        this.Controls.Add(this.button1);
        this.Controls.Add(this.cleanUp);
        this.Controls.Add(this.PasswordBox);
        this.ResumeLayout(false);
        this.PerformLayout();
        this.AutoScaleDimensions = new SizeF(96f, 96f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    }
}
