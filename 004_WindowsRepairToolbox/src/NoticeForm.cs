/*
 * Shows a fixed-size, centred notice window whose text and icon come from the form's resources,
 * then sends the user either on to the countdown window or out of the program. On load it ends the
 * program if another process with the same name is already running. Accept writes a setting
 * through DownloadForm.UpdateXmlNode, opens a CountdownForm and hides this form. Exit, Escape on
 * either button, and a user close all call Application.Exit. Small static wrappers around
 * framework calls serve the handlers and InitializeComponent.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

/// <summary>
/// Start window: a read-only notice with accept and exit buttons. Accepting opens the countdown,
/// and every other way out ends the program.
/// </summary>
public class NoticeForm : Form
{
	private System.ComponentModel.IContainer components;
	private RichTextBox noticeTextBox;
	private Button acceptButton;
	private Button exitButton;

	public NoticeForm()
	{
		InitializeComponent();
	}

	private void acceptButton_Click(object sender, EventArgs e)
	{
		try
		{
			// The setting is written first. If writing fails, the error is shown and the countdown
			// still opens.
			DownloadForm.UpdateXmlNode(Module.bq<string>(2842314910u), Module.bo<string>(1395587449u));
		}
		catch (Exception ex)
		{
			MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			// The countdown is shown before this form is hidden. Hide raises no FormClosing, so
			// this form stays alive without triggering the exit path in NoticeForm_FormClosing.
			ShowControl(new CountdownForm());
			HideControl(this);
		}
		catch (Exception ex)
		{
			MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			// If the countdown cannot be shown, the program ends rather than leaving this notice
			// as the only way forward.
			ExitApplication();
		}
	}

	private void exitButton_Click(object sender, EventArgs e)
	{
		try
		{
			ExitApplication();
		}
		catch (Exception ex)
		{
			MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void NoticeForm_Load(object sender, EventArgs e)
	{
		try
		{
			// The lookup includes this process itself, so one other running copy gives a length of
			// 2.
			if (FindProcessesByName(GetProcessName(GetCurrentProcess())).Length > 1)
			{
				MessageBox.Show(Module.bn<string>(3777487914u), Module.bn<string>(3203847341u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				ExitApplication();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void NoticeForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		// Only a close started by the user exits here. Closes started by Application.Exit carry
		// CloseReason.ApplicationExitCall and skip this branch.
		if (GetCloseReason(e) == CloseReason.UserClosing)
		{
			try
			{
				ExitApplication();
			}
			catch (Exception ex)
			{
				MessageBox.Show(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Escape exits at once, with no confirmation and no error box if the exit throws.
	/// </summary>
	private void acceptButton_KeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Escape)
		{
			ExitApplication();
		}
	}

	private void exitButton_KeyDown(object sender, KeyEventArgs e)
	{
		if (GetKeyCode(e) == Keys.Escape)
		{
			ExitApplication();
		}
	}

	protected override void Dispose(bool disposing)
	{
		// The designer container is released only on an explicit Dispose, not from a finalizer.
		if (disposing)
		{
			if (components != null)
			{
				DisposeResource(components);
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Layout stays suspended while the controls are built and is resumed without an immediate
	/// relayout at the end. AcceptButton makes Enter click accept. The notice box is read-only,
	/// skipped by Tab and has URL detection off.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager componentResourceManager = CreateResourceManager(ResolveType(typeof(NoticeForm).TypeHandle));
		noticeTextBox = CreateNoticeTextBox();
		acceptButton = CreateButton();
		exitButton = CreateButton();
		SuspendControlLayout(this);
		noticeTextBox.TabStop = false;
		noticeTextBox.Text = componentResourceManager.GetString(Module.bq<string>(1110534729u));
		acceptButton.Click += acceptButton_Click;
		acceptButton.KeyDown += acceptButton_KeyDown;
		exitButton.Click += exitButton_Click;
		exitButton.KeyDown += exitButton_KeyDown;
		Load += NoticeForm_Load;
		FormClosing += NoticeForm_FormClosing;
		AcceptButton = acceptButton;
		base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
		base.AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(885, 619);
		Controls.Add(exitButton);
		Controls.Add(acceptButton);
		acceptButton.TabIndex = 0;
		acceptButton.Text = Module.bp<string>(1390538193u);
		SetDetectUrls(noticeTextBox, detectUrls: false);
		noticeTextBox.Location = new System.Drawing.Point(16, 15);
		noticeTextBox.Margin = new Padding(4);
		noticeTextBox.Name = Module.bo<string>(1536157983u);
		noticeTextBox.ReadOnly = true;
		noticeTextBox.Size = new System.Drawing.Size(852, 549);
		noticeTextBox.TabIndex = 2;
		Controls.Add(noticeTextBox);
		acceptButton.Margin = new Padding(4);
		acceptButton.Name = Module.br<string>(138904015u);
		acceptButton.Size = new System.Drawing.Size(141, 41);
		exitButton.Font = new System.Drawing.Font(Module.bp<string>(859083352u), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		exitButton.Location = new System.Drawing.Point(599, 575);
		exitButton.Margin = new Padding(4);
		exitButton.Name = Module.bp<string>(1586747828u);
		exitButton.Size = new System.Drawing.Size(141, 41);
		exitButton.TabIndex = 1;
		exitButton.Text = Module.bp<string>(2841911289u);
		exitButton.UseVisualStyleBackColor = true;
		acceptButton.Font = new System.Drawing.Font(Module.bn<string>(3425534215u), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		acceptButton.Location = new System.Drawing.Point(139, 575);
		acceptButton.UseVisualStyleBackColor = true;
		Margin = new Padding(4);
		Name = Module.bq<string>(4129489508u);
		StartPosition = FormStartPosition.CenterScreen;
		Text = Module.bo<string>(3741484581u);
		FormBorderStyle = FormBorderStyle.Fixed3D;
		Icon = (System.Drawing.Icon)componentResourceManager.GetObject(Module.bn<string>(1315269233u));
		ResumeLayout(false);
	}

	/// <summary>
	/// Handlers pass only the exception's message to MessageBox, without the type or stack trace.
	/// </summary>
	internal static string GetExceptionMessage(Exception exception)
	{
		return exception.Message;
	}

	internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static void ShowControl(Control control)
	{
		control.Show();
	}

	internal static void HideControl(Control control)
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

	internal static Process[] FindProcessesByName(string processName)
	{
		return Process.GetProcessesByName(processName);
	}

	internal static System.Windows.Forms.CloseReason GetCloseReason(FormClosingEventArgs formClosingEventArgs)
	{
		return formClosingEventArgs.CloseReason;
	}

	internal static Keys GetKeyCode(KeyEventArgs keyEventArgs)
	{
		return keyEventArgs.KeyCode;
	}

	internal static void DisposeResource(IDisposable disposable)
	{
		disposable.Dispose();
	}

	internal static Type ResolveType(RuntimeTypeHandle typeHandle)
	{
		return Type.GetTypeFromHandle(typeHandle);
	}

	internal static System.ComponentModel.ComponentResourceManager CreateResourceManager(Type type)
	{
		return new System.ComponentModel.ComponentResourceManager(type);
	}

	internal static RichTextBox CreateNoticeTextBox()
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

	internal static void SetDetectUrls(RichTextBox richTextBox, bool detectUrls)
	{
		richTextBox.DetectUrls = detectUrls;
	}
}
