/*
 * Starts the program and runs its first window. Main checks that the user is an administrator and
 * that a file exists beside the executable, then reads the first line of a file there and chooses
 * LoginForm, CountdownForm or NoticeForm from that line and from a setting read through
 * DownloadForm. CountdownForm counts down with a one-second timer and then clicks its primary
 * button; either button opens a ProgressForm and hides the countdown window. The secondary button
 * also sets the static IsCountdownActive flag for other code to read. PasswordHasher wraps BCrypt
 * with a fixed work factor of 12.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Windows.Forms;

public class PasswordHasher {
	/// <summary>
	/// The work factor 12 gives BCrypt a cost of 2^12 rounds, and each call makes a new random
	/// salt, so hashing the same password twice gives different strings.
	/// </summary>
	private static string CreateSalt() => GenerateSalt(12);

	public static string Hash(string password) => HashWithSalt(password, CreateSalt());

	/// <summary>
	/// BCrypt reads the salt and cost back out of the stored hash, so Verify needs no salt argument
	/// and works for hashes made at any cost.
	/// </summary>
	public static bool Verify(string password, string hash) => VerifyHash(password, hash);


	internal static string GenerateSalt(int workFactor) => BCrypt.Net.BCrypt.GenerateSalt(workFactor);

	internal static string HashWithSalt(string password, string salt) => BCrypt.Net.BCrypt.HashPassword(password, salt);

	internal static bool VerifyHash(string password, string hash) => BCrypt.Net.BCrypt.Verify(password, hash);
}
internal static class Program {
	public static bool IsEnabled = true;

	[STAThread]
	private static void Main(string[] args) {
		ApplyVisualStyles();
		SetCompatibleTextRendering(false);
		// Assigning Tls12 replaces every protocol enabled before it. Any failure here is ignored,
		// and startup goes on with the default protocols.
		try {
			SetSecurityProtocol(SecurityProtocolType.Tls12);
		} catch (Exception) {
		}

		bool isAdministrator;
		WindowsIdentity identity = null;
		StreamReader reader;
		// Any failure while reading the identity counts as not being an administrator. The
		// identity is disposed in the finally block whether the role check succeeds or not.
		try {
			identity = GetCurrentIdentity();
			isAdministrator = IsInRole(CreatePrincipal(identity), WindowsBuiltInRole.Administrator);
		} catch (Exception) { isAdministrator = false; } finally {
			if (identity != null) {
				DisposeIdentity(identity);
			}
		}

		if (isAdministrator) {
			// If this file is missing, the program ends silently with no message and no form.
			if (FileExists(CombinePaths(GetStartupPath(), Module.bu<string>(386787313u)))) {
				try {
					reader = OpenReader(CombinePaths(GetStartupPath(), Module.bs<string>(3565257387u)), false);
					try {
						// An empty file makes ReadLine return null, which matches no string, so
						// that case leads to LoginForm.
						if (AreEqual(ReadLine(reader), Module.bt<string>(3400505314u))) {
							// The reader is closed before the form runs, so the file is not held
							// open for the whole life of the window. Disposing it again in the
							// finally block is harmless.
							CloseReader(reader);
							// LoadGlobalSetting must run before settingValue is read, because
							// settingValue is a shared static field that holds the last setting
							// loaded.
							DownloadForm.LoadGlobalSetting(Module.bv<string>(83150140u));
							if (AreEqual(DownloadForm.settingValue, Module.bu<string>(386540908u))) {
								RunForm(new CountdownForm());
							} else {
								RunForm(new NoticeForm());
							}
						} else {
							CloseReader(reader);
							RunForm(new LoginForm());
						}
					} finally {
						if (reader != null) {
							DisposeObject(reader);
						}
					}
				} catch (Exception ex) {
					// CombinePaths is plain string joining, so here it puts a prefix in front of
					// the exception message.
					ShowMessage(CombinePaths(Module.bs<string>(4177667674u), GetMessage(ex)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					ExitApplication();
				}
			} else {
				ExitApplication();
			}
		} else {
			// Application.Exit is called before any message loop runs, so Main simply returns
			// after the message.
			ShowMessage(Module.bw<string>(810703989u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ExitApplication();
		}
	}
	internal static void ApplyVisualStyles() => Application.EnableVisualStyles();

	internal static void SetCompatibleTextRendering(bool value) => Application.SetCompatibleTextRenderingDefault(value);

	internal static void SetSecurityProtocol(SecurityProtocolType protocol) => ServicePointManager.SecurityProtocol=protocol;

	internal static WindowsIdentity GetCurrentIdentity() => WindowsIdentity.GetCurrent();

	internal static WindowsPrincipal CreatePrincipal(WindowsIdentity identity) => new WindowsPrincipal(identity);

	internal static bool IsInRole(WindowsPrincipal principal, WindowsBuiltInRole role) => principal.IsInRole(role);

	internal static void DisposeIdentity(WindowsIdentity identity) => identity.Dispose();

	internal static string GetStartupPath() => Application.StartupPath;

	/// <summary>
	/// No separator is added. Application.StartupPath has no trailing backslash, so the second part
	/// must supply one.
	/// </summary>
	internal static string CombinePaths(string first, string second) => first+second;

	internal static bool FileExists(string path) => File.Exists(path);

	internal static StreamReader OpenReader(string path, bool detectEncoding) => new StreamReader(path, detectEncoding);

	internal static string ReadLine(TextReader reader) => reader.ReadLine();

	internal static bool AreEqual(string first, string second) => first==second;

	internal static void CloseReader(TextReader reader) => reader.Close();

	internal static void RunForm(Form form) => Application.Run(form);

	internal static void DisposeObject(IDisposable disposable) => disposable.Dispose();

	internal static string GetMessage(Exception exception) => exception.Message;

	internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);

	internal static void ExitApplication() => Application.Exit();
}

public class CountdownForm : Form {
	public static bool IsCountdownActive;

	private IContainer components;

	private Button primaryButton;

	private Button secondaryButton;

	private Timer countdownTimer;

	/// <summary>
	/// Each tick lowers this by one and shows the new value, so the button reads 4, 3, 2, 1 and
	/// then 0. The sixth tick finds zero and clicks the primary button, about six seconds after the
	/// timer starts.
	/// </summary>
	private int secondsRemaining = 5;

	public CountdownForm() => InitializeComponent();

	private void PrimaryButton_Click(object sender, EventArgs e) {
		try {
			// The timer stops first: the load that Show runs pumps messages, and a tick would click
			// this button again.
			if (IsTimerEnabled(countdownTimer)) {
				StopTimer(countdownTimer);
			}
			ShowControl(new ProgressForm());
			HideControl(this);
		} catch (Exception ex) {
			try {
				ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				CloseApplication();
			} catch (Exception) {
				try
				{
					KillProcess(GetCurrentProcess());
				}
				catch(Exception)
				{
				}
			}
		}
	}

	private void SecondaryButton_Click(object sender, EventArgs e) {
		// The flag is set before the work in the try block, so it stays set even if opening
		// ProgressForm fails.
		IsCountdownActive=true;

		try {
			if (IsTimerEnabled(countdownTimer)) {
				StopTimer(countdownTimer);
			}
			ShowControl(new ProgressForm());
			HideControl(this);
		} catch (Exception ex) {
			try {
				ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				CloseApplication();
			} catch (Exception) {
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

	private void CountdownTimer_Tick(object sender, EventArgs e) {
		try {
			// The timer stops before the click. PrimaryButton_Click also stops it, but only if it
			// is still enabled.
			if (secondsRemaining == 0) {
				StopTimer(countdownTimer);
				ClickButton(primaryButton);
				return;
			}

			secondsRemaining--;
			primaryButton.Text=Module.bs<string>(2428540602u)+secondsRemaining.ToString()+Module.bv<string>(2163431943u);
		} catch (Exception ex) {
			try {
				if (countdownTimer.Enabled) {
					countdownTimer.Stop();
				}

				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				Application.Exit();
			} catch (Exception) {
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

	private void CountdownForm_Load(object sender, EventArgs e) {
		Bitmap logo;
		try {
			// Counting processes with the same name finds another running copy of this program.
			// Application.Exit does not stop this handler, so the icon step below still runs.
			if (GetProcessesByName(GetProcessName(GetCurrentProcess())).Length>1) {
				ShowErrorMessage(Module.bv<string>(4040552383u), Module.bw<string>(1678872527u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				CloseApplication();
			}
		} catch (Exception ex) {
			ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			try
			{
				KillProcess(GetCurrentProcess());
			}
			catch (Exception)
			{
			}
		}

		try {
			if (FileExists(CombineFilePaths(GetAppStartupPath(), Module.bs<string>(2879398997u)))) {
				logo = LoadBitmap(CombineFilePaths(GetAppStartupPath(), Module.bt<string>(4200900888u)));
				try {
					DisposeResource(CopyBitmap(logo));
				} finally {
					if (logo != null) {
						DisposeResource(logo);
					}
				}

				// The icon is replaced only when the file checked above exists. If loading fails,
				// the message is shown and the icon set in the designer stays.
				SetIcon(this, LoadIcon(CombineFilePaths(GetAppStartupPath(), Module.bu<string>(115192591u))));
			}
		} catch (Exception ex) { ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1); }
	}

	private void CountdownForm_Shown(object sender, EventArgs e) {
		try {
			// A matching command-line argument skips the countdown. The primary button is disabled
			// first, and PerformClick does nothing on a disabled button, so a later timer tick
			// cannot click it.
			if (GetCommandLineArgs().Any(arg => arg == Module.bw<string>(2353893919u))) {
				SetControlEnabled(primaryButton, false);
				ClickButton(secondaryButton);
			}

			SetTimerEnabled(countdownTimer, true);
		} catch (Exception ex) {
			try {
				if (IsTimerEnabled(countdownTimer)) {
					StopTimer(countdownTimer);
				}

				ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				CloseApplication();
			} catch (Exception) {
				try
				{
					KillProcess(GetCurrentProcess());
				}
				catch (Exception)
				{
				}
			}
		}

		try
		{
			// The setting is read and then compared with the same value Main uses to choose this
			// form. A match clicks the primary button at once instead of waiting for the
			// countdown.
			DownloadForm.LoadGlobalSetting(Module.bt<string>(2180876947u));
			if (AreStringsEqual(DownloadForm.settingValue, Module.bu<string>(386540908u)))
			{
				ClickButton(primaryButton);
			}
		}
		catch (Exception ex)
		{
			ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}

		try
		{
			// This check runs after the previous one, so both buttons can be clicked when both
			// settings match.
			DownloadForm.LoadGlobalSetting(Module.bs<string>(2448038043u));
			if (AreStringsEqual(DownloadForm.settingValue, Module.bu<string>(386540908u)))
			{
				ClickButton(secondaryButton);
			}
		}
		catch (Exception ex)
		{
			ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void CountdownForm_FormClosing(object sender, FormClosingEventArgs e) {
		// Only a close by the user kills the process. Application.Exit closes forms with a
		// different reason, so the process then ends normally.
		if (GetCloseReason(e)==CloseReason.UserClosing) {
			try {
				KillProcess(GetCurrentProcess());
			} catch (Exception) { }
		}
	}

	private void PrimaryButton_KeyDown(object sender, KeyEventArgs e) {
		// Escape exits the application only while this button has keyboard focus.
		if (GetKeyCode(e)==Keys.Escape) {
			try {
				CloseApplication();
			} catch (Exception) {
				try
				{
					KillProcess(GetCurrentProcess());
				}
				catch(Exception)
				{
				}
			}
		}
	}

	private void SecondaryButton_KeyDown(object sender, KeyEventArgs e) {
		if (GetKeyCode(e)==Keys.Escape) {
			try {
				CloseApplication();
			} catch (Exception) {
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

	protected override void Dispose(bool disposing) {
		// The timer is created inside components, so disposing the container also disposes the
		// timer.
		if (disposing && components != null) {
			DisposeResource(components);
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// The layout is built in code. AcceptButton makes Enter click the primary button, the timer
	/// ticks every 1000 ms, and the form is not shown in the taskbar.
	/// </summary>
	private void InitializeComponent() {
		ComponentResourceManager resources;

		components=CreateContainer();
		resources=CreateResourceManager(GetTypeFromHandle(typeof(CountdownForm).TypeHandle));
		primaryButton=CreateButton();
		secondaryButton=CreateButton();
		countdownTimer=CreateTimer(components);
		SuspendControlLayout(this);
		SetControlFont(primaryButton, CreateFont(Module.bw<string>(2720151739u), 9f, FontStyle.Regular, GraphicsUnit.Point, 0));
		primaryButton.Location=new Point(12, 15);
		primaryButton.Margin=new Padding(4, 4, 4, 4);
		primaryButton.Name=Module.bv<string>(1146763214u);
		primaryButton.Size=new Size(154, 49);
		primaryButton.TabIndex=0;
		primaryButton.Text=Module.bv<string>(1990347906u);
		primaryButton.UseVisualStyleBackColor=true;
		primaryButton.Click+=new EventHandler(PrimaryButton_Click);
		primaryButton.KeyDown+=new KeyEventHandler(PrimaryButton_KeyDown);
		secondaryButton.Font=new Font(Module.bs<string>(3588818472u), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		secondaryButton.Location=new Point(174, 15);
		secondaryButton.Margin=new Padding(4, 4, 4, 4);
		secondaryButton.Name=Module.bu<string>(3564624377u);
		secondaryButton.Size=new Size(154, 49);
		secondaryButton.TabIndex=1;
		secondaryButton.Text=Module.bu<string>(1919729654u);
		secondaryButton.UseVisualStyleBackColor=true;
		secondaryButton.Click+=new EventHandler(SecondaryButton_Click);
		secondaryButton.KeyDown+=new KeyEventHandler(SecondaryButton_KeyDown);
		countdownTimer.Interval=1000;
		countdownTimer.Tick+=new EventHandler(CountdownTimer_Tick);
		AcceptButton=primaryButton;
		AutoScaleDimensions=new SizeF(120f, 120f);
		AutoScaleMode=AutoScaleMode.Dpi;
		ClientSize=new Size(341, 78);
		Controls.Add(primaryButton);
		Controls.Add(secondaryButton);
		FormBorderStyle=FormBorderStyle.FixedSingle;
		Icon=(Icon) resources.GetObject(Module.bw<string>(1590884020u));
		Margin=new Padding(4, 4, 4, 4);
		MaximizeBox=false;
		MinimizeBox=false;
		Name=Module.bu<string>(3016309709u);
		ShowInTaskbar=false;
		StartPosition=FormStartPosition.CenterScreen;
		this.Text=Module.bw<string>(3503351604u);
		FormClosing+=new FormClosingEventHandler(CountdownForm_FormClosing);
		Load+=new EventHandler(CountdownForm_Load);
		Shown+=new EventHandler(CountdownForm_Shown);
		this.ResumeLayout(false);
	}

	internal static void ShowControl(Control control) => control.Show();

	internal static void HideControl(Control control) => control.Hide();

	internal static bool IsTimerEnabled(Timer timer) => timer.Enabled;

	internal static void StopTimer(Timer timer) => timer.Stop();

	internal static string GetExceptionMessage(Exception exception) => exception.Message;

	internal static DialogResult ShowErrorMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);

	internal static void CloseApplication() => Application.Exit();

	internal static Process GetCurrentProcess() => Process.GetCurrentProcess();

	internal static void KillProcess(Process process) => process.Kill();

	internal static void ClickButton(Button button) => button.PerformClick();

	internal static string GetProcessName(Process process) => process.ProcessName;

	internal static Process[] GetProcessesByName(string name) => Process.GetProcessesByName(name);

	internal static string GetAppStartupPath() => Application.StartupPath;

	internal static string CombineFilePaths(string first, string second) => first+second;

	internal static bool FileExists(string path) => File.Exists(path);

	internal static Bitmap LoadBitmap(string path) => new Bitmap(path);

	internal static Bitmap CopyBitmap(Image image) => new Bitmap(image);

	internal static void DisposeResource(IDisposable disposable) => disposable.Dispose();

	internal static Icon LoadIcon(string path) => new Icon(path);

	internal static void SetIcon(Form form, Icon icon) => form.Icon=icon;

	internal static string[] GetCommandLineArgs() => Environment.GetCommandLineArgs();

	internal static void SetControlEnabled(Control control, bool enabled) => control.Enabled=enabled;

	internal static void SetTimerEnabled(Timer timer, bool enabled) => timer.Enabled=enabled;

	internal static bool AreStringsEqual(string first, string second) => first==second;

	internal static CloseReason GetCloseReason(FormClosingEventArgs e) => e.CloseReason;

	internal static Keys GetKeyCode(KeyEventArgs e) => e.KeyCode;

	internal static Container CreateContainer() => new Container();

	internal static Type GetTypeFromHandle(RuntimeTypeHandle handle) => Type.GetTypeFromHandle(handle);

	internal static ComponentResourceManager CreateResourceManager(Type type) => new ComponentResourceManager(type);

	internal static Button CreateButton() => new Button();

	internal static Timer CreateTimer(IContainer container) => new Timer(container);

	internal static void SuspendControlLayout(Control control) => control.SuspendLayout();

	internal static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte charSet) => new Font(familyName, emSize, style, unit, charSet);

	internal static void SetControlFont(Control control, Font font) => control.Font=font;
}
