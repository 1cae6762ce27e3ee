/*
 * A small fixed window with a progress bar and a status label. While its 25 ms timer runs, each
 * tick copies the static status fields into the label, the bar and the title. When the window is
 * first shown it resets both controls, creates and shows AppConfig, then hides itself and stops
 * the timer. Any failure there is reported and the program exits, with killing the process as the
 * last fallback. A close by the user also kills the process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public class LoadingOverlay : Form
{
	/// <summary>
	/// These fields are static so status can be set without a reference to the form; only the timer
	/// reads them.
	/// </summary>
	public static string StatusText;
	/// <summary>
	/// This must stay within the bar's range (0 to 100, since Minimum and Maximum are not set), or
	/// the tick throws and the timer is stopped.
	/// </summary>
	public static int ProgressValue;
	public static string StatusSuffix;
	private IContainer components;
	private ProgressBar progressBar;
	private Timer timer;
	private Label statusLabel;
	public LoadingOverlay()
	{
		InitializeComponent();
	}
	/// <summary>
	/// On any exception the timer is stopped first, so the error box appears once and not on every
	/// tick.
	/// </summary>
	private void Timer_Tick(object sender, EventArgs e)
	{
		try
		{
			SetText(statusLabel, StatusText);
			SetProgressValue(progressBar, ProgressValue);
			SetText(this, Concatenate(Module.bq<string>(3750378246u), StatusSuffix));
		}
		catch (Exception ex)
		{
			if (IsTimerEnabled(timer))
			{
				StopTimer(timer);
			}
			ShowMessage(GetErrorMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
	private void LoadingOverlay_Load(object sender, EventArgs e)
	{
		try
		{
			if (FileExists(Concatenate(GetStartupPath(), Module.bn<string>(3582176259u))))
			{
				Bitmap bitmap = LoadBitmap(Concatenate(GetStartupPath(), Module.bq<string>(1855165494u)));
				try
				{
					DisposeResource(CloneBitmap(bitmap));
				}
				finally
				{
					if (bitmap != null)
					{
						DisposeResource(bitmap);
					}
				}
				// This replaces the resource icon set in InitializeComponent. If the first file is
				// absent, the resource icon stays.
				SetIcon(this, LoadIcon(Concatenate(GetStartupPath(), Module.bo<string>(1930691686u))));
			}
		}
		catch (Exception on)
		{
			ShowMessage(GetErrorMessage(on), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
	/// <summary>
	/// This runs on the UI thread and stops the timer before it returns. Ticks can therefore only
	/// run if something pumps messages while AppConfig is being built.
	/// </summary>
	private void LoadingOverlay_Shown(object sender, EventArgs e)
	{
		try
		{
			SetText(this, Module.bm<string>(1055072553u));
			SetProgressValue(progressBar, 0);
			SetText(statusLabel, Module.bq<string>(1824789340u));
			SetTimerEnabled(timer, true);
			RefreshControl(this);
			// The overlay is hidden, not closed, so FormClosing and its process kill do not run on
			// this path.
			ShowControl(new AppConfig());
			HideControl(this);
			StopTimer(timer);
		}
		catch (Exception ex)
		{
			// If reporting the error or exiting fails, the process is killed instead, and any
			// error from the kill is swallowed.
			try
			{
				if (IsTimerEnabled(timer))
				{
					StopTimer(timer);
				}
				ShowMessage(GetErrorMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ExitApplication();
			}
			catch (Exception)
			{
				try
				{
					KillProcess(GetCurrentProcess());
				}
				catch (Exception)
				{
				}
			}
		}
	}
	private void LoadingOverlay_FormClosing(object sender, FormClosingEventArgs e)
	{
		// Only a user close ends the program here. Closes caused by Application.Exit or a Windows
		// shutdown pass through untouched.
		if (GetCloseReason(e) == CloseReason.UserClosing)
		{
			try
			{
				ShowMessage(Module.bo<string>(1488331435u), Module.bp<string>(31910415u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			catch (Exception)
			{
			}
			try
			{
				KillProcess(GetCurrentProcess());
			}
			catch (Exception)
			{
			}
		}
	}
	/// <summary>
	/// The timer was created inside components, so disposing the container also disposes the timer.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			DisposeResource(components);
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// The bar sits above the label in a 356x55 client area. ResumeLayout(false) skips an immediate
	/// layout pass.
	/// </summary>
	private void InitializeComponent()
	{
		components = CreateContainer();
		ComponentResourceManager resources = CreateResourceManager(GetTypeFromHandle(typeof(LoadingOverlay).TypeHandle));
		progressBar = CreateProgressBar();
		timer = CreateTimer(components);
		statusLabel = CreateLabel();
		BeginLayout(this);
		SetAnchor(progressBar, AnchorStyles.Bottom);
		progressBar.Location = new Point(9, 10);
		progressBar.Name = Module.bo<string>(2702688162u);
		progressBar.Size = new Size(338, 23);
		progressBar.TabIndex = 2;
		timer.Interval = 25;
		timer.Tick += new EventHandler(this.Timer_Tick);
		statusLabel.Location = new Point(9, 34);
		statusLabel.Name = Module.bp<string>(4178169611u);
		statusLabel.Size = new Size(338, 19);
		statusLabel.TabIndex = 3;
		statusLabel.TextAlign = ContentAlignment.MiddleCenter;
		this.AutoScaleDimensions = new SizeF(96f, 96f);
		this.AutoScaleMode = AutoScaleMode.Dpi;
		this.BackColor = SystemColors.Control;
		ClientSize = new Size(356, 55);
		this.Controls.Add(progressBar);
		this.Controls.Add(statusLabel);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		Icon = (Icon)resources.GetObject(Module.bo<string>(373513549u));
		MaximizeBox = false;
		MinimizeBox = false;
		this.Name = Module.bp<string>(1262910895u);
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterScreen;
		FormClosing += new FormClosingEventHandler(this.LoadingOverlay_FormClosing);
		Load += new EventHandler(this.LoadingOverlay_Load);
		Shown += new EventHandler(this.LoadingOverlay_Shown);
		this.ResumeLayout(false);
	}
	/// <summary>
	/// The first tick shows a blank status, an empty bar and a title made of the prefix alone.
	/// </summary>
	static LoadingOverlay()
	{
		StatusText = "";
		ProgressValue = 0;
		StatusSuffix = "";
	}
	internal static void SetText(Control control, string text)
	{
		control.Text = text;
	}
	internal static void SetProgressValue(ProgressBar bar, int value)
	{
		bar.Value = value;
	}
	internal static string Concatenate(string first, string second)
	{
		return first + second;
	}
	internal static bool IsTimerEnabled(Timer timer)
	{
		return timer.Enabled;
	}
	internal static void StopTimer(Timer timer)
	{
		timer.Stop();
	}
	internal static string GetErrorMessage(Exception ex)
	{
		return ex.Message;
	}
	internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}
	internal static string GetStartupPath()
	{
		return Application.StartupPath;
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
	internal static void DisposeResource(IDisposable resource)
	{
		resource.Dispose();
	}
	internal static Icon LoadIcon(string path)
	{
		return new Icon(path);
	}
	internal static void SetIcon(Form form, Icon icon)
	{
		form.Icon = icon;
	}
	internal static void SetTimerEnabled(Timer timer, bool enabled)
	{
		timer.Enabled = enabled;
	}
	internal static void RefreshControl(Control control)
	{
		control.Refresh();
	}
	internal static void ShowControl(Control control)
	{
		control.Show();
	}
	internal static void HideControl(Control control)
	{
		control.Hide();
	}
	/// <summary>
	/// This closes all forms with CloseReason ApplicationExitCall, so this form's closing handler
	/// does not kill the process.
	/// </summary>
	internal static void ExitApplication()
	{
		Application.Exit();
	}
	internal static Process GetCurrentProcess()
	{
		return Process.GetCurrentProcess();
	}
	/// <summary>
	/// The process ends at once, with no further closing events or cleanup.
	/// </summary>
	internal static void KillProcess(Process process)
	{
		process.Kill();
	}
	internal static CloseReason GetCloseReason(FormClosingEventArgs e)
	{
		return e.CloseReason;
	}
	internal static Container CreateContainer()
	{
		return new Container();
	}
	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
	{
		return Type.GetTypeFromHandle(handle);
	}
	internal static ComponentResourceManager CreateResourceManager(Type type)
	{
		return new ComponentResourceManager(type);
	}
	internal static ProgressBar CreateProgressBar()
	{
		return new ProgressBar();
	}
	internal static Timer CreateTimer(IContainer container)
	{
		return new Timer(container);
	}
	internal static Label CreateLabel()
	{
		return new Label();
	}
	internal static void BeginLayout(Control control)
	{
		control.SuspendLayout();
	}
	internal static void SetAnchor(Control control, AnchorStyles anchor)
	{
		control.Anchor = anchor;
	}
}
