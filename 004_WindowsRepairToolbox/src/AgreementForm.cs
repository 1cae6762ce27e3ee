/*
 * Presents a read-only agreement text loaded from the form's resources, with accept and decline
 * buttons. Accepting creates a file under the startup folder, then shows a new AppConfig and hides
 * this form. Declining, pressing Escape on either button, or the user closing the window ends the
 * application. On load the form exits if another process with the same name is already running.
 * The static helpers at the end each forward one call to the framework.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class AgreementForm : Form
{
    /// <summary>
    /// Not assigned by InitializeComponent, so Dispose skips it while it stays null.
    /// </summary>
    private IContainer components;

    private RichTextBox agreementTextBox;

    private Button acceptButton;

    private Button declineButton;


    public AgreementForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Runs the two steps in separate try blocks, so a failed file creation is reported but
    /// AppConfig still opens.
    /// </summary>
    private void AcceptButton_Click(object sender, EventArgs e)
    {
        try
        {
            // The returned FileStream is not kept; only the file's existence matters here.
            CreateFile(CombinePath(GetStartupPath(), Module.cc<string>(179193041u)));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
        try
        {
            ShowForm(new AppConfig());
            // Hiding rather than closing keeps FormClosing from firing, so the UserClosing branch
            // does not end the application.
            HideForm(this);
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            // If AppConfig cannot be shown there is no form left to use, so the application ends.
            ExitApplication();
        }
    }

    private void DeclineButton_Click(object sender, EventArgs e)
    {
        try
        {
            ExitApplication();
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void AgreementForm_Load(object sender, EventArgs e)
    {
        try
        {
            // The list includes the current process, so a length above 1 means at least one other
            // instance, e.g. two running copies give 2 and this one exits.
            if (GetProcessesByName(GetProcessName(GetCurrentProcess())).Length > 1)
            {
                ShowMessage(Module.ca<string>(3147155161u), Module.bx<string>(2473036431u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                ExitApplication();
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void AgreementForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Application.Exit raises FormClosing again with CloseReason.ApplicationExitCall, so this
        // check keeps that call from recursing.
        if (GetCloseReason(e) == CloseReason.UserClosing)
        {
            try
            {
                ExitApplication();
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void AcceptButton_KeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Escape)
        {
            ExitApplication();
        }
    }

    private void DeclineButton_KeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Escape)
        {
            ExitApplication();
        }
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
    /// Enter triggers acceptButton through the form's AcceptButton property. Because the text box
    /// has TabStop false, keyboard focus goes to the buttons, which is why Escape is handled in
    /// their KeyDown events.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = CreateResourceManager(typeof(AgreementForm));
        agreementTextBox = CreateRichTextBox();
        acceptButton = CreateButton();
        declineButton = CreateButton();
        SuspendControlLayout(this);
        SetDetectUrls(agreementTextBox, false);
        agreementTextBox.Location = new Point(12, 12);
        agreementTextBox.Name = Module.bx<string>(290602249u);
        agreementTextBox.ReadOnly = true;
        agreementTextBox.Size = new Size(640, 447);
        agreementTextBox.TabIndex = 2;
        agreementTextBox.TabStop = false;
        agreementTextBox.Text = componentResourceManager.GetString(Module.bz<string>(2778566248u));
        acceptButton.Font = new Font(Module.cb<string>(3923649218u), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        acceptButton.Location = new Point(104, 467);
        acceptButton.Name = Module.ca<string>(3552088506u);
        acceptButton.Size = new Size(106, 33);
        acceptButton.TabIndex = 0;
        acceptButton.Text = Module.cc<string>(2847247327u);
        acceptButton.UseVisualStyleBackColor = true;
        acceptButton.Click += AcceptButton_Click;
        acceptButton.KeyDown += AcceptButton_KeyDown;
        declineButton.Font = new Font(Module.cb<string>(3923649218u), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        declineButton.Location = new Point(449, 467);
        declineButton.Name = Module.cc<string>(1551668030u);
        declineButton.Size = new Size(106, 33);
        declineButton.TabIndex = 1;
        declineButton.Text = Module.cb<string>(2420743111u);
        declineButton.UseVisualStyleBackColor = true;
        declineButton.Click += DeclineButton_Click;
        declineButton.KeyDown += DeclineButton_KeyDown;
        AcceptButton = acceptButton;
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(664, 503);
        Controls.Add(declineButton);
        Controls.Add(acceptButton);
        Controls.Add(agreementTextBox);
        FormBorderStyle = FormBorderStyle.Fixed3D;
        Icon = (Icon)componentResourceManager.GetObject(Module.bx<string>(2301654066u));
        Name = Module.ca<string>(1865119629u);
        StartPosition = FormStartPosition.CenterScreen;
        Text = Module.ca<string>(3647972278u);
        FormClosing += AgreementForm_FormClosing;
        Load += AgreementForm_Load;
        ResumeLayout(false);
    }


    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    /// <summary>
    /// Plain concatenation with no separator added, so "C:\App" and "x" give "C:\Appx"; any
    /// separator has to be part of the second string.
    /// </summary>
    internal static string CombinePath(string first, string second)
    {
        return first + second;
    }

    internal static FileStream CreateFile(string path)
    {
        return File.Create(path);
    }

    internal static string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }

    internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void ShowForm(Control control)
    {
        control.Show();
    }

    internal static void HideForm(Control control)
    {
        control.Hide();
    }

    internal static void ExitApplication()
    {
        Application.Exit();
    }

    internal static Process GetCurrentProcess()
    {
        return Process.GetCurrentProcess();
    }

    internal static string GetProcessName(Process process)
    {
        return process.ProcessName;
    }

    internal static Process[] GetProcessesByName(string processName)
    {
        return Process.GetProcessesByName(processName);
    }

    internal static CloseReason GetCloseReason(FormClosingEventArgs e)
    {
        return e.CloseReason;
    }

    internal static Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }

    internal static void DisposeResource(IDisposable resource)
    {
        resource.Dispose();
    }

    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }

    internal static ComponentResourceManager CreateResourceManager(Type type)
    {
        return new ComponentResourceManager(type);
    }

    internal static RichTextBox CreateRichTextBox()
    {
        return new RichTextBox();
    }

    internal static Button CreateButton()
    {
        return new Button();
    }

    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static void SetDetectUrls(RichTextBox richTextBox, bool value)
    {
        richTextBox.DetectUrls = value;
    }
}
