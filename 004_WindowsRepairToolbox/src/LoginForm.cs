/*
 * Asks for a password and checks it against the first line of a file in the startup folder using
 * PasswordHasher.Verify. On a match it opens AppConfig if a second file in that folder exists, or
 * AgreementForm if it does not, and hides itself. A wrong password or any exception, such as a
 * missing password file, shows a message and ends the application, so there is no retry. The
 * show-password button reveals the text only while the mouse button is held down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class LoginForm : Form
{
    /// <summary>
    /// Not assigned by InitializeComponent, so Dispose skips it while it stays null.
    /// </summary>
    private IContainer components;

    private Label promptLabel;

    private TextBox passwordTextBox;

    private Button showPasswordButton;

    private Button okButton;


    public LoginForm()
    {
        InitializeComponent();
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        try
        {
            // A missing or unreadable file throws here and is handled by the catch below, which
            // exits.
            using (StreamReader reader = OpenReader(CombinePath(GetStartupPath(), Module.bz<string>(3570758716u)), false))
            {
                // Only the first line is compared; any further lines in the file are ignored.
                string storedPassword = ReadFirstLine(reader);
                if (PasswordHasher.Verify(GetControlText(passwordTextBox), storedPassword))
                {
                    // The reader is closed before another form opens so the file is not held open;
                    // the using block's later Dispose on the closed reader has no further effect.
                    CloseReader(reader);
                    // The existence of this file alone selects the next form; its contents are not
                    // read.
                    if (FileExists(CombinePath(GetStartupPath(), Module.cb<string>(3887037729u))))
                    {
                        ShowForm(new AppConfig());
                        HideForm(this);
                    }
                    else
                    {
                        ShowForm(new AgreementForm());
                        HideForm(this);
                    }
                }
                else
                {
                    CloseReader(reader);
                    ShowMessage(Module.bz<string>(2112632238u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // The application ends after the first failed attempt.
                    ExitApplication();
                }
            }
        }
        catch (Exception ex)
        {
            // Every failure in the block, including errors from PasswordHasher.Verify or from
            // constructing the next form, ends the application.
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ExitApplication();
        }
    }

    /// <summary>
    /// Enter is routed to okButton.PerformClick so Return submits like the button. SuppressKeyPress
    /// keeps the key from reaching the text box, which would otherwise beep on Enter in a
    /// single-line box.
    /// </summary>
    private void PasswordTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Return)
        {
            ClickButton(okButton);
            SetSuppressKeyPress(e, true);
            SetHandled(e, true);
            return;
        }
        if (GetKeyCode(e) == Keys.Escape)
        {
            // The key is marked handled after Exit is requested, because Application.Exit returns
            // before the forms actually close.
            ExitApplication();
            SetSuppressKeyPress(e, true);
            SetHandled(e, true);
        }
    }

    /// <summary>
    /// MouseDown and MouseUp together make the password visible only while the button is pressed,
    /// and the image tracks the current state.
    /// </summary>
    private void ShowPasswordButton_MouseDown(object sender, MouseEventArgs e)
    {
        SetPasswordChar(passwordTextBox, false);
        SetButtonImage(showPasswordButton, ImageResources.PasswordShownImage);
    }

    private void ShowPasswordButton_MouseUp(object sender, MouseEventArgs e)
    {
        SetPasswordChar(passwordTextBox, true);
        SetButtonImage(showPasswordButton, ImageResources.PasswordHiddenImage);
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
    /// The password text box starts masked with the hidden image so that it matches the state set
    /// by MouseUp. The window is fixed size, stays on top and has no taskbar entry. KeyPreview is
    /// set on the form, but key handling is attached only to the password box.
    /// </summary>
    private void InitializeComponent()
    {
        promptLabel = CreateLabel();
        passwordTextBox = CreateTextBox();
        showPasswordButton = CreateButton();
        okButton = CreateButton();
        SuspendControlLayout(this);
        SetAutoSize(promptLabel, true);
        SetFont(promptLabel, CreateFont(Module.bz<string>(2321829518u), 10f, FontStyle.Regular, GraphicsUnit.Point, 0));
        promptLabel.Location = new Point(96, 45);
        promptLabel.Name = Module.cc<string>(1403091511u);
        promptLabel.Size = new Size(142, 17);
        promptLabel.TabIndex = 0;
        promptLabel.Text = Module.cc<string>(2725004984u);
        passwordTextBox.Location = new Point(99, 67);
        passwordTextBox.Margin = new Padding(0);
        passwordTextBox.Name = Module.cc<string>(1766764010u);
        passwordTextBox.Size = new Size(138, 20);
        passwordTextBox.TabIndex = 2;
        passwordTextBox.UseSystemPasswordChar = true;
        passwordTextBox.KeyDown += PasswordTextBox_KeyDown;
        showPasswordButton.Image = ImageResources.PasswordHiddenImage;
        showPasswordButton.Location = new Point(237, 66);
        showPasswordButton.Name = Module.bx<string>(3556049752u);
        showPasswordButton.Size = new Size(27, 22);
        showPasswordButton.TabIndex = 3;
        showPasswordButton.UseVisualStyleBackColor = true;
        showPasswordButton.MouseDown += ShowPasswordButton_MouseDown;
        showPasswordButton.MouseUp += ShowPasswordButton_MouseUp;
        okButton.Location = new Point(131, 90);
        okButton.Name = Module.cc<string>(1287643523u);
        okButton.Size = new Size(75, 23);
        okButton.TabIndex = 4;
        okButton.Text = Module.ca<string>(4118231235u);
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += OkButton_Click;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(360, 169);
        Controls.Add(okButton);
        Controls.Add(showPasswordButton);
        Controls.Add(passwordTextBox);
        Controls.Add(promptLabel);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = Module.cc<string>(808523036u);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        TopMost = true;
        ResumeLayout(false);
        PerformLayout();
    }


    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    /// <summary>
    /// Plain concatenation with no separator added, so "C:\App" and "x" give "C:\Appx".
    /// </summary>
    internal static string CombinePath(string first, string second)
    {
        return first + second;
    }

    /// <summary>
    /// The bool is StreamReader's detectEncodingFromByteOrderMarks; with false, the file is read
    /// with the default UTF-8 encoding regardless of any byte order mark.
    /// </summary>
    internal static StreamReader OpenReader(string path, bool detectEncoding)
    {
        return new StreamReader(path, detectEncoding);
    }

    internal static string ReadFirstLine(TextReader reader)
    {
        return reader.ReadLine();
    }

    internal static string GetControlText(Control control)
    {
        return control.Text;
    }

    internal static void CloseReader(TextReader reader)
    {
        reader.Close();
    }

    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static void ShowForm(Control control)
    {
        control.Show();
    }

    internal static void HideForm(Control control)
    {
        control.Hide();
    }

    internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void ExitApplication()
    {
        Application.Exit();
    }

    internal static void DisposeResource(IDisposable resource)
    {
        resource.Dispose();
    }

    internal static string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }

    internal static Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }

    internal static void ClickButton(Button button)
    {
        button.PerformClick();
    }

    internal static void SetSuppressKeyPress(KeyEventArgs e, bool value)
    {
        e.SuppressKeyPress = value;
    }

    internal static void SetHandled(KeyEventArgs e, bool value)
    {
        e.Handled = value;
    }

    internal static void SetPasswordChar(TextBox textBox, bool value)
    {
        textBox.UseSystemPasswordChar = value;
    }

    internal static void SetButtonImage(ButtonBase button, Image image)
    {
        button.Image = image;
    }

    internal static Label CreateLabel()
    {
        return new Label();
    }

    internal static TextBox CreateTextBox()
    {
        return new TextBox();
    }

    internal static Button CreateButton()
    {
        return new Button();
    }

    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static void SetAutoSize(Control control, bool value)
    {
        control.AutoSize = value;
    }

    internal static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
    {
        return new Font(familyName, emSize, style, unit, gdiCharSet);
    }

    internal static void SetFont(Control control, Font font)
    {
        control.Font = font;
    }
}
