using AForge.Video;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Resources;
using System.Windows.Forms;

/// <summary>
/// This is a confirmation dialog that confirms by itself when its countdown ends. Cancel, or the
/// /auto switch, sets StopRequested instead.
/// </summary>
public class MainForm : Form
{
	public MainForm()
	{
		this.secondsLeft = 4;
		this.InitializeComponent();
	}

	private void okButton_Click(object sender, EventArgs e)
	{
		try
		{
			MainForm.ShowControl(new LoadingOverlay());
			MainForm.HideControl(this);
			if (MainForm.IsTimerRunning(this.countdownTimer))
			{
				MainForm.StopTimer(this.countdownTimer);
			}
		}
		catch (Exception ex)
		{
			// If reporting the error or exiting throws as well, killing the process is the last
			// resort, and any failure there is swallowed.
			try
			{
				MainForm.ShowMessage(MainForm.GetMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				MainForm.ExitApplication();
			}
			catch (Exception)
			{
				try
				{
					MainForm.KillProcess(MainForm.GetCurrentProcess());
				}
				catch (Exception)
				{
				}
			}
		}
	}

	private void cancelButton_Click(object sender, EventArgs e)
	{
		// The flag is set before the try, so it stays set even if the hide below throws.
		MainForm.StopRequested = true;
		try
		{
			MainForm.ShowControl(new LoadingOverlay());
			MainForm.HideControl(this);
			if (MainForm.IsTimerRunning(this.countdownTimer))
			{
				MainForm.StopTimer(this.countdownTimer);
			}
		}
		catch (Exception ex)
		{
			try
			{
				MainForm.ShowMessage(MainForm.GetMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				MainForm.ExitApplication();
			}
			catch (Exception)
			{
				try
				{
					MainForm.KillProcess(MainForm.GetCurrentProcess());
				}
				catch (Exception)
				{
				}
			}
		}
	}

	private void countdownTimer_Tick(object sender, EventArgs e)
	{
		try
		{
			// secondsLeft starts at 4. Ticks 1 to 4 show "OK (3s)" down to "OK (0s)", and tick 5
			// clicks OK, so it confirms about 5 seconds after Shown at a 1000 ms interval.
			if (this.secondsLeft == 0)
			{
				// The timer is stopped before the click so no further tick can fire a second
				// confirmation.
				MainForm.StopTimer(this.countdownTimer);
				MainForm.ClickButton(this.okButton);
			}
			else
			{
				this.secondsLeft--;
				this.okButton.Text = "OK (" + this.secondsLeft.ToString() + "s)";
			}
		}
		catch (Exception ex)
		{
			try
			{
				if (this.countdownTimer.Enabled)
				{
					this.countdownTimer.Stop();
				}
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				Application.Exit();
			}
			catch (Exception)
			{
				try
				{
					Process.GetCurrentProcess().Kill();
				}
				catch (Exception)
				{
				}
			}
		}
	}

	private void MainForm_Load(object sender, EventArgs e)
	{
		try
		{
			// The count includes this process, so more than one means another process with the
			// same executable name is already running.
			if (MainForm.GetProcessesByName(MainForm.GetProcessName(MainForm.GetCurrentProcess())).Length > 1)
			{
				MainForm.ShowMessage("The program is already running.", "Windows Repair Toolbox", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				// Exit does not return from this handler, so the icon step below still runs after
				// it.
				MainForm.ExitApplication();
			}
		}
		catch (Exception ex)
		{
			MainForm.ShowMessage(MainForm.GetMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			try
			{
				MainForm.KillProcess(MainForm.GetCurrentProcess());
			}
			catch (Exception)
			{
			}
		}
		try
		{
			// StartupPath has no trailing separator, which is why the file names below begin with
			// a backslash.
			if (MainForm.FileExists(MainForm.CombinePath(MainForm.GetStartupPath(), "\\icon.ico")))
			{
				Bitmap bitmap = MainForm.FileExists(MainForm.CombinePath(MainForm.GetStartupPath(), "\\logo.png")) ? MainForm.LoadBitmap(MainForm.CombinePath(MainForm.GetStartupPath(), "\\logo.png")) : null;
				try
				{
					if (bitmap != null)
					{
						MainForm.DisposeObject(MainForm.CloneBitmap(bitmap));
					}
				}
				finally
				{
					if (bitmap != null)
					{
						MainForm.DisposeObject(bitmap);
					}
				}
				MainForm.SetFormIcon(this, MainForm.LoadIcon(MainForm.CombinePath(MainForm.GetStartupPath(), "\\icon.ico")));
			}
		}
		catch (Exception ex2)
		{
			MainForm.ShowMessage(MainForm.GetMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void MainForm_Shown(object sender, EventArgs e)
	{
		try
		{
			// The switch matches only the exact, case-sensitive text "/auto".
			if (MainForm.GetCommandLineArgs().Any((string arg) => arg == "/auto"))
			{
				// With OK disabled, the countdown started below cannot confirm after this cancel,
				// because PerformClick does nothing on a disabled button.
				MainForm.SetControlEnabled(this.okButton, false);
				MainForm.ClickButton(this.cancelButton);
			}
			MainForm.SetTimerEnabled(this.countdownTimer, true);
		}
		catch (Exception ex)
		{
			try
			{
				if (MainForm.IsTimerRunning(this.countdownTimer))
				{
					MainForm.StopTimer(this.countdownTimer);
				}
				MainForm.ShowMessage(MainForm.GetMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				MainForm.ExitApplication();
			}
			catch (Exception)
			{
				try
				{
					MainForm.KillProcess(MainForm.GetCurrentProcess());
				}
				catch (Exception)
				{
				}
			}
		}
	}

	/// <summary>
	/// Only a user close (the title bar X) kills the process outright. Application.Exit reports
	/// ApplicationExitCall, so the exit calls elsewhere in this form pass through here untouched.
	/// </summary>
	private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
	{
		if (MainForm.GetCloseReason(e) == CloseReason.UserClosing)
		{
			try
			{
				MainForm.KillProcess(MainForm.GetCurrentProcess());
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Escape exits the whole program without setting StopRequested, so it is not treated as
	/// Cancel.
	/// </summary>
	private void okButton_KeyDown(object sender, KeyEventArgs e)
	{
		if (MainForm.GetKeyCode(e) == Keys.Escape)
		{
			try
			{
				MainForm.ExitApplication();
			}
			catch (Exception)
			{
				try
				{
					MainForm.KillProcess(MainForm.GetCurrentProcess());
				}
				catch (Exception)
				{
				}
			}
		}
	}

	private void cancelButton_KeyDown(object sender, KeyEventArgs e)
	{
		if (MainForm.GetKeyCode(e) == Keys.Escape)
		{
			try
			{
				MainForm.ExitApplication();
			}
			catch (Exception)
			{
				try
				{
					MainForm.KillProcess(MainForm.GetCurrentProcess());
				}
				catch (Exception)
				{
				}
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		bool flag = disposing && this.components != null;
		if (flag)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(MainForm));
		this.components = new System.ComponentModel.Container();
		this.okButton = new Button();
		this.cancelButton = new Button();
		this.countdownTimer = new Timer(this.components);
		base.SuspendLayout();
		this.okButton.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.okButton.Location = new Point(10, 12);
		this.okButton.Name = "OK";
		this.okButton.Size = new Size(123, 39);
		this.okButton.TabIndex = 0;
		this.okButton.Text = "OK";
		this.okButton.UseVisualStyleBackColor = true;
		this.okButton.Click += this.okButton_Click;
		this.okButton.KeyDown += this.okButton_KeyDown;
		this.cancelButton.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		this.cancelButton.Location = new Point(139, 12);
		this.cancelButton.Name = "Cancel";
		this.cancelButton.Size = new Size(123, 39);
		this.cancelButton.TabIndex = 1;
		this.cancelButton.Text = "Cancel";
		this.cancelButton.UseVisualStyleBackColor = true;
		this.cancelButton.Click += this.cancelButton_Click;
		this.cancelButton.KeyDown += this.cancelButton_KeyDown;
		this.countdownTimer.Interval = 1000;
		this.countdownTimer.Tick += this.countdownTimer_Tick;
		base.AutoScaleDimensions = new SizeF(96f, 96f);
		base.AutoScaleMode = AutoScaleMode.Dpi;
		base.ClientSize = new Size(273, 62);
		base.Controls.Add(this.cancelButton);
		base.Controls.Add(this.okButton);
		base.FormBorderStyle = FormBorderStyle.FixedSingle;
		base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FormWait";
		base.ShowInTaskbar = false;
		base.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Signing in...";
		this.AcceptButton = this.okButton;
		base.FormClosing += this.MainForm_FormClosing;
		base.Load += this.MainForm_Load;
		base.Shown += this.MainForm_Shown;
		this.ResumeLayout(false);
	}

	internal static void ShowControl(Control control)
	{
		control.Show();
	}

	internal static void HideControl(Control control)
	{
		control.Hide();
	}

	internal static bool IsTimerRunning(Timer timer)
	{
		return timer.Enabled;
	}

	internal static void StopTimer(Timer timer)
	{
		timer.Stop();
	}

	internal static string GetMessage(Exception exception)
	{
		return exception.Message;
	}

	internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static void ExitApplication()
	{
		Application.Exit();
	}

	internal static Process GetCurrentProcess()
	{
		return Process.GetCurrentProcess();
	}

	internal static void KillProcess(Process process)
	{
		process.Kill();
	}

	internal static void ClickButton(Button button)
	{
		button.PerformClick();
	}

	internal static string GetProcessName(Process process)
	{
		return process.ProcessName;
	}

	internal static Process[] GetProcessesByName(string processName)
	{
		return Process.GetProcessesByName(processName);
	}

	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	internal static string CombinePath(string basePath, string value)
	{
		// This is plain concatenation with no separator added, so the value must start with a
		// backslash. For example, "C:\Tools" + "\icon.ico" gives "C:\Tools\icon.ico".
		return basePath + value;
	}

	internal static bool FileExists(string path)
	{
		return File.Exists(path);
	}

	internal static Bitmap LoadBitmap(string path)
	{
		return new Bitmap(path);
	}

	internal static Bitmap CloneBitmap(System.Drawing.Image image)
	{
		return new Bitmap(image);
	}

	internal static void DisposeObject(System.IDisposable disposable)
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

	internal static string[] GetCommandLineArgs()
	{
		return Environment.GetCommandLineArgs();
	}

	internal static void SetControlEnabled(Control control, bool enabled)
	{
		control.Enabled = enabled;
	}

	internal static void SetTimerEnabled(Timer timer, bool value)
	{
		timer.Enabled = value;
	}

	internal static CloseReason GetCloseReason(FormClosingEventArgs e)
	{
		return e.CloseReason;
	}

	internal static Keys GetKeyCode(KeyEventArgs e)
	{
		return e.KeyCode;
	}

	internal static System.ComponentModel.Container CreateContainer()
	{
		return new System.ComponentModel.Container();
	}

	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}

	internal static ComponentResourceManager CreateResourceManager(Type type)
	{
		return new ComponentResourceManager(type);
	}

	internal static Button CreateButton()
	{
		return new Button();
	}

	internal static Timer CreateTimer(System.ComponentModel.IContainer container)
	{
		return new Timer(container);
	}

	internal static void SuspendControlLayout(Control control)
	{
		control.SuspendLayout();
	}

	internal static Font CreateFont(string familyName, float value, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
	{
		return new Font(familyName, value, style, unit, gdiCharSet);
	}

	internal static void SetControlFont(Control control, Font font)
	{
		control.Font = font;
	}

	/// <summary>
	/// Only Cancel sets this flag, and nothing in this form clears it.
	/// </summary>
	public static bool StopRequested;

	private System.ComponentModel.IContainer components;

	private Button okButton;

	private Button cancelButton;

	private Timer countdownTimer;

	private int secondsLeft;
}
