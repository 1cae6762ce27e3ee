/*
 * Gates entry behind a password dialog. On load it tries to apply an icon from a file beside the
 * executable. On OK, or Enter in the text box, it reads the first line of another such file and
 * passes it with the typed text to TextComparer.cgu. On a match it calls AppConfig.aer and opens
 * MainForm or GrantedForm, depending on AppConfig.md. On a mismatch it shows an error box, and on
 * any exception it shows the message and exits. Static wrappers at the end carry out each
 * framework call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class PasswordForm : Form
{
    private IContainer components;
    private Label promptLabel;
    private TextBox passwordTextBox;
    private Button showPasswordButton;
    private Button okButton;

    public PasswordForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Every failure is swallowed, so a missing or bad image or icon file leaves the icon set from
    /// the form's resources in InitializeComponent. The bitmap is loaded, copied and both are
    /// disposed before the icon is read, so an unreadable bitmap throws first and the icon is never
    /// replaced.
    /// </summary>
    private void PasswordForm_Load(object sender, EventArgs e)
    {
        try
        {
            if (FileExists(CombinePath(GetStartupPath(), Module.bq<string>(1855165494u))))
            {
                Bitmap bitmap = LoadBitmap(CombinePath(GetStartupPath(), Module.bo<string>(1930691686u)));
                try
                {
                    DisposeObject(CloneBitmap(bitmap));
                }
                finally
                {
                    if (bitmap != null)
                    {
                        DisposeObject(bitmap);
                    }
                }
                SetFormIcon(this, LoadIcon(CombinePath(GetStartupPath(), Module.bm<string>(2488449926u))));
            }
        }
        catch (Exception)
        {
        }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Only the first line of the file is read. A missing or unreadable file throws here
            // and ends in the catch below, which exits the application.
            StreamReader reader = OpenStreamReader(CombinePath(GetStartupPath(), Module.bo<string>(2278206251u)), false);
            try
            {
                string storedPassword = ReadLine(reader);
                if (TextComparer.cgu(GetControlText(passwordTextBox), storedPassword))
                {
                    // The reader is closed before opening the next form so the file is released.
                    // The finally block disposes it again, and a second dispose of a closed reader
                    // does nothing.
                    CloseReader(reader);
                    // AppConfig.md is read only after AppConfig.aer runs, and it selects the next
                    // form: MainForm when it equals the looked-up string, GrantedForm otherwise.
                    // This form is hidden rather than closed, so it stays alive behind the new
                    // one.
                    AppConfig.aer(Module.bm<string>(747141961u));
                    if (StringEquals(AppConfig.md, Module.bq<string>(3214235376u)))
                    {
                        ShowControl(new MainForm());
                        HideControl(this);
                    }
                    else
                    {
                        ShowControl(new GrantedForm());
                        HideControl(this);
                    }
                }
                else
                {
                    CloseReader(reader);
                    ShowMessage(Module.bn<string>(4076741327u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            finally
            {
                if (reader != null)
                {
                    DisposeObject(reader);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception in the check, such as a missing password file, is reported and then
            // ends the whole application rather than letting the user retry.
            ShowMessage(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            ExitApplication();
        }
    }

    /// <summary>
    /// Enter runs the same path as clicking OK, and Escape quits. SuppressKeyPress stops the key
    /// from reaching the text box, which would otherwise beep on Enter.
    /// </summary>
    private void PasswordTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == System.Windows.Forms.Keys.Return)
        {
            ClickButton(okButton);
            SetSuppressKeyPress(e, true);
            SetKeyHandled(e, true);
        }
        else if (GetKeyCode(e) == System.Windows.Forms.Keys.Escape)
        {
            ExitApplication();
            SetSuppressKeyPress(e, true);
            SetKeyHandled(e, true);
        }
    }

    /// <summary>
    /// Together with the MouseUp handler this gives press-and-hold reveal: the text shows only
    /// while the button is held down, and the icon swaps to match.
    /// </summary>
    private void ShowPasswordButton_MouseDown(object sender, MouseEventArgs e)
    {
        SetPasswordChar(passwordTextBox, false);
        SetButtonImage(showPasswordButton, ImageResources.ResourceBitmap03);
    }

    private void ShowPasswordButton_MouseUp(object sender, MouseEventArgs e)
    {
        SetPasswordChar(passwordTextBox, true);
        SetButtonImage(showPasswordButton, ImageResources.ResourceBitmap02);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                DisposeObject(components);
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Control setup runs between SuspendLayout and ResumeLayout/PerformLayout so the layout pass
    /// happens once, after every control is placed. Event handlers are attached here, so none of
    /// the logic above runs unless this method ran from the constructor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = CreateResourceManager(GetTypeFromHandle(typeof(PasswordForm).TypeHandle));
        promptLabel = CreateLabel();
        passwordTextBox = CreateTextBox();
        showPasswordButton = CreateButton();
        okButton = CreateButton();
        SuspendControlLayout(this);
        SetAutoSize(promptLabel, true);
        SetControlFont(promptLabel, CreateFont(Module.bn<string>(318206418u), 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0));
        promptLabel.Location = new System.Drawing.Point(96, 45);
        promptLabel.Name = Module.bo<string>(3776340525u);
        promptLabel.Size = new System.Drawing.Size(142, 17);
        promptLabel.TabIndex = 0;
        promptLabel.Text = Module.bn<string>(2208946149u);
        passwordTextBox.Location = new System.Drawing.Point(99, 67);
        passwordTextBox.Margin = new System.Windows.Forms.Padding(0);
        passwordTextBox.Name = Module.bp<string>(2823434661u);
        passwordTextBox.Size = new System.Drawing.Size(138, 20);
        passwordTextBox.TabIndex = 2;
        passwordTextBox.UseSystemPasswordChar = true;
        passwordTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(PasswordTextBox_KeyDown);
        showPasswordButton.Image = (System.Drawing.Image)ImageResources.ResourceBitmap02;
        showPasswordButton.Location = new System.Drawing.Point(237, 66);
        showPasswordButton.Name = Module.bp<string>(1332561270u);
        showPasswordButton.Size = new System.Drawing.Size(27, 22);
        showPasswordButton.TabIndex = 3;
        showPasswordButton.UseVisualStyleBackColor = true;
        showPasswordButton.MouseDown += new System.Windows.Forms.MouseEventHandler(ShowPasswordButton_MouseDown);
        showPasswordButton.MouseUp += new System.Windows.Forms.MouseEventHandler(ShowPasswordButton_MouseUp);
        okButton.Location = new System.Drawing.Point(131, 90);
        okButton.Name = Module.bq<string>(3947552513u);
        okButton.Size = new System.Drawing.Size(75, 23);
        okButton.TabIndex = 4;
        okButton.Text = Module.bp<string>(865036602u);
        okButton.UseVisualStyleBackColor = true;
        okButton.Click += new System.EventHandler(OkButton_Click);
        this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(360, 169);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.showPasswordButton);
        this.Controls.Add(this.passwordTextBox);
        this.Controls.Add(this.promptLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Icon = (System.Drawing.Icon)resources.GetObject(Module.bn<string>(1263869886u));
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = Module.bq<string>(3094022264u);
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.TopMost = true;
        this.Load += new System.EventHandler(PasswordForm_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    /// <summary>
    /// Joins by plain concatenation with no separator, so each relative part must begin with its
    /// own separator. For example, "C:\App" plus "\x.txt" gives "C:\App\x.txt", but plus "x.txt"
    /// gives "C:\Appx.txt".
    /// </summary>
    internal static string CombinePath(string basePath, string relativePath)
    {
        return basePath + relativePath;
    }

    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static Bitmap LoadBitmap(string path)
    {
        return new Bitmap(path);
    }

    internal static Bitmap CloneBitmap(Image image)
    {
        return new Bitmap(image);
    }

    internal static void DisposeObject(IDisposable disposable)
    {
        disposable.Dispose();
    }

    internal static Icon LoadIcon(string path)
    {
        return new Icon(path);
    }

    internal static void SetFormIcon(Form form, Icon icon)
    {
        form.Icon = icon;
    }

    /// <summary>
    /// The second argument is passed as the StreamReader flag that turns on byte-order-mark
    /// detection; the caller passes false, so the file is read with the default UTF-8 encoding.
    /// </summary>
    internal static StreamReader OpenStreamReader(string path, bool detectEncoding)
    {
        return new StreamReader(path, detectEncoding);
    }

    internal static string ReadLine(TextReader reader)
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

    /// <summary>
    /// Uses the string == operator, which compares by value and ordinally, so case matters and two
    /// nulls are equal.
    /// </summary>
    internal static bool StringEquals(string first, string second)
    {
        return first == second;
    }

    internal static void ShowControl(Control control)
    {
        control.Show();
    }

    internal static void HideControl(Control control)
    {
        control.Hide();
    }

    internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }

    /// <summary>
    /// Application.Exit asks all message loops to end once the current handler returns, so the code
    /// after it in the caller still runs.
    /// </summary>
    internal static void ExitApplication()
    {
        Application.Exit();
    }

    internal static Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }

    /// <summary>
    /// PerformClick raises Click only when the button can be selected, which requires it to be
    /// visible and enabled.
    /// </summary>
    internal static void ClickButton(Button button)
    {
        button.PerformClick();
    }

    internal static void SetSuppressKeyPress(KeyEventArgs e, bool value)
    {
        e.SuppressKeyPress = value;
    }

    internal static void SetKeyHandled(KeyEventArgs e, bool value)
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

    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }

    internal static System.ComponentModel.ComponentResourceManager CreateResourceManager(Type type)
    {
        return new System.ComponentModel.ComponentResourceManager(type);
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

    internal static System.Drawing.Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
    {
        return new Font(familyName, emSize, style, unit, gdiCharSet);
    }

    internal static void SetControlFont(Control control, System.Drawing.Font font)
    {
        control.Font = font;
    }
}
