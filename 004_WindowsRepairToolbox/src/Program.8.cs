using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Security.Principal;
using System.Runtime.InteropServices;

internal static class Program
{
    //Solves blurriness on scaled Windows Settings.
    [DllImport("user32.dll", EntryPoint = "SetProcessDPIAware")]
    private static extern bool SetProcessDPIAware();

    [STAThread]
    private static void Main(string[] args)
    {
        // A failure to set the protocol is ignored so start-up goes on with the default protocols.
        try
        {
            //Does TLS 1.2 get enabled?
            SetTls12Protocol(SecurityProtocolType.Tls12);
        }
        catch (Exception)
        {
        }
        bool isAdministrator;
        WindowsIdentity identity;
        //Resolve blurriness by accepting DPI Aware.
        if (GetMajorVersion(GetVersion(GetOsVersion())) >= 6)
        {
            SetProcessDPIAware();
        }
        InitializeVisualStyles();
        // This must be called before the first window is created, or WinForms throws
        // InvalidOperationException.
        SetCompatibleTextRendering(false);
        // Stays null if GetCurrent throws, which is why the finally block checks before disposing.
        identity = null;
        try
        {
            identity = GetCurrentIdentity();
            isAdministrator = IsAdministrator(CreatePrincipal(identity), WindowsBuiltInRole.Administrator);
        }
        catch (Exception)
        {
            // Any failure in the role check counts as not administrator, so the program stops.
            isAdministrator = false;
        }
        finally
        {
            if (identity != null)
            {
                DisposeIdentity(identity);
            }
        }
        if (!isAdministrator)
        {
            ShowMessage(Module.bp<string>(710356991u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ExitApplication();
            return;
        }
        // Without the marker file the program exits with no message.
        if (FileExists(ConcatPaths(GetStartupPath(), Module.br<string>(2186981365u))))
        {
            try
            {
                StreamReader reader = OpenStreamReader(ConcatPaths(GetStartupPath(), Module.br<string>(2186981365u)), false);
                try
                {
                    // Only the first line is compared. An empty file makes ReadLine return null.
                    if (StringEquals(ReadLine(reader), Module.bn<string>(3746128802u)))
                    {
                        // The reader is closed before RunForm because Application.Run blocks until
                        // the form's loop ends. Otherwise the file would stay open the whole time.
                        CloseReader(reader);
                        // SystemApi.nr is compared right after the agq call with "Update"; keep
                        // this order.
                        SystemApi.agq("Update");
                        if (StringEquals(SystemApi.nr, "DSUpdated"))
                        {
                            RunForm(new CountdownForm());
                        }
                        else
                        {
                            RunForm(new ReadmeForm());
                        }
                    }
                    else
                    {
                        CloseReader(reader);
                        RunForm(new PasswordForm2());
                    }
                }
                finally
                {
                    if (reader != null)
                    {
                        // This also covers the case where ReadLine or the comparison throws before
                        // CloseReader is reached.
                        DisposeObject(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                // RunForm sits inside this try, so exceptions escaping either form also end up
                // here and stop the program.
                ShowMessage(ConcatPaths(Module.bp<string>(3498001047u), GetExceptionMessage(ex)), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ExitApplication();
            }
            return;
        }
        ExitApplication();
    }
    //Give support for TLS 1.2 in .NET
    internal static void SetTls12Protocol(SecurityProtocolType protocol)
    {
        // The assignment replaces the whole protocol set, so only TLS 1.2 stays enabled
        // afterwards.
        ServicePointManager.SecurityProtocol = protocol;
    }
    //Get Operating System Info
    internal static OperatingSystem GetOsVersion()
    {
        return Environment.OSVersion;
    }
    //Get Operating System Version as a variable
    internal static Version GetVersion(OperatingSystem operatingSystem)
    {
        return operatingSystem.Version;
    }
    internal static int GetMajorVersion(Version version)
    {
        return version.Major;
    }
    //Enable Visual Styles for WinForms
    internal static void InitializeVisualStyles()
    {
        Application.EnableVisualStyles();
    }
    internal static void SetCompatibleTextRendering(bool value)
    {
        Application.SetCompatibleTextRenderingDefault(value);
    }
    internal static WindowsIdentity GetCurrentIdentity()
    {
        return WindowsIdentity.GetCurrent();
    }
    internal static WindowsPrincipal CreatePrincipal(WindowsIdentity identity)
    {
        return new WindowsPrincipal(identity);
    }
    //Check if User is an administrator.
    internal static bool IsAdministrator(WindowsPrincipal principal, WindowsBuiltInRole role)
    {
        return principal.IsInRole(role);
    }
    //Dispose Unneeded Resources.
    internal static void DisposeIdentity(WindowsIdentity identity)
    {
        identity.Dispose();
    }
    //Environment Variable Shortcut method for StartupPath
    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }
    internal static string ConcatPaths(string first, string second)
    {
        // This is plain concatenation with no separator added, so the second part must supply one
        // where needed.
        return first + second;
    }
    //Check if a file exists.
    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }
    internal static StreamReader OpenStreamReader(string path, bool detectEncoding)
    {
        return new StreamReader(path, detectEncoding);
    }
    internal static string ReadLine(TextReader reader)
    {
        return reader.ReadLine();
    }
    //Check is string is a specific text.
    internal static bool StringEquals(string first, string second)
    {
        // String == is ordinal and case-sensitive; null equals only null.
        return first == second;
    }
    internal static void CloseReader(TextReader reader)
    {
        reader.Close();
    }
    //Starts the application with the given form.
    internal static void RunForm(Form form)
    {
        Application.Run(form);
    }
    //Dispose Resources not needed anymore.
    internal static void DisposeObject(IDisposable disposable)
    {
        disposable.Dispose();
    }
    //Gets the message of an exception.
    internal static string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }
    //Shows a MessageBox
    internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }
    internal static void ExitApplication()
    {
        Application.Exit();
    }
}
/// <summary>
/// This window counts down and then clicks startButton. Both buttons open MainForm and hide this
/// window; the second button also sets AllowExit.
/// </summary>
public class CountdownForm : Form
{
    /// <summary>
    /// Set to true only by StartAllowExitButton_Click and never reset in this class.
    /// </summary>
    public static bool AllowExit;
    private IContainer components;
    private Button startButton;
    private Button startAllowExitButton;
    private Timer countdownTimer;
    /// <summary>
    /// With a 1000 ms interval the text reads 3, 2, 1, 0 on the first four ticks. The fifth tick,
    /// about 5 s after the timer starts, clicks startButton.
    /// </summary>
    private int secondsLeft = 4;

    //Starting the main UI
    public CountdownForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The form is hidden, not closed. It is the form given to Application.Run, so closing it would
    /// end the message loop. Close also raises FormClosing with UserClosing, which kills the
    /// process.
    /// </summary>
    private void StartButton_Click(object sender, EventArgs e)
    {
        try
        {
            //Load Main UI
            ShowForm(new MainForm());
            //Hide Partial Menu
            HideForm(this);
            // The timer is stopped so a later tick cannot click startButton again and open a
            // second MainForm.
            if (IsTimerRunning(countdownTimer))
            {
                //Stop the Timer.
                StopTimer(countdownTimer);
            }
        }
        catch (Exception ex)
        {
            // If showing the message or exiting fails, the process is killed as the last resort.
            try
            {
                ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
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

    private void StartAllowExitButton_Click(object sender, EventArgs e)
    {
        // This is set before the try, so it stays true even if opening MainForm fails.
        AllowExit = true;
        try
        {
            //Initiate the Main UI Form
            ShowForm(new MainForm());
            HideForm(this);
            if (IsTimerRunning(countdownTimer))
            {
                //Stop the Timer.
                StopTimer(countdownTimer);
            }
        }
        catch (Exception ex)
        {
            try
            {
                ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ExitApplication();
            }
            catch (Exception)
            {
                try
                {
                    //If all else fails, Kill The Process
                    KillProcess(GetCurrentProcess());
                }
                catch (Exception)
                {
                }
            }
        }
    }

    //Runs every second while the timer is enabled.
    private void CountdownTimer_Tick(object sender, EventArgs e)
    {
        try
        {
            // Zero is checked before the decrement, so secondsLeft never goes below 0.
            if (secondsLeft == 0)
            {
                // The timer is stopped before the click so no further tick fires while the click
                // handler runs.
                StopTimer(countdownTimer);
                ClickButton(startButton);
                return;
            }
            //Lowering the countdown by 1 every timer sweep.
            secondsLeft--;
            startButton.Text = "Chill " + secondsLeft.ToString() + "s";
        }
        catch (Exception ex)
        {
            try
            {
                if (countdownTimer.Enabled)
                {
                    countdownTimer.Stop();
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

    private void CountdownForm_Load(object sender, EventArgs e)
    {
        Bitmap bitmap;
        try
        {
            //Only one instance may run.
            if (GetProcessesByName(GetProcessName(GetCurrentProcess())).Length > 1)
            {
                ShowErrorMessage(Module.bo<string>(2754850559u), Module.bn<string>(3686630354u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                ExitApplication();
            }
        }
        catch (Exception ex)
        {
            ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            try
            {
                // If the check itself fails, the process is killed rather than starting without
                // it.
                KillProcess(GetCurrentProcess());
            }
            catch (Exception)
            {
            }
        }

        try
        {
            if (FileExists(ConcatPaths(GetStartupPath(), Module.bp<string>(3556095812u))))
            {
                bitmap = LoadBitmap(ConcatPaths(GetStartupPath(), Module.br<string>(2737763208u)));
                try
                {
                    CreateBitmapCopy(bitmap);
                }
                finally
                {
                    //Remove any queued resources
                    if (bitmap != null)
                    {
                        // A Bitmap made from a file keeps that file open until it is disposed.
                        DisposeObject(bitmap);
                    }
                }

                SetIcon(this, LoadIcon(ConcatPaths(GetStartupPath(), Module.br<string>(2737763208u))));
            }
        }
        catch (Exception ex)
        {
            // An icon failure only shows a message; the form still opens with its resource icon.
            ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void CountdownForm_Shown(object sender, EventArgs e)
    {
        try
        {
            // The match is exact and case-sensitive against every argument, including the program
            // path in the first element. After this block the timer starts, with its first tick
            // one interval later.
            if (GetCommandLineArgs().Any(argument => StringEquals(argument, "pivzeK3v.rkz.flap")))
            {
                // PerformClick does nothing on a disabled or hidden button. So after this, the
                // timer's final click and the click below at 461 have no effect.
                SetControlEnabled(startButton, false);
                ClickButton(startAllowExitButton);
            }

            //After initiation, start timer.
            SetTimerEnabled(countdownTimer, true);
        }
        catch (Exception ex)
        {
            try
            {
                if (IsTimerRunning(countdownTimer))
                {
                    StopTimer(countdownTimer);
                }
                ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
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

        try
        {
            // Each SystemApi check has its own try, so a failure in one shows a message and the
            // next still runs.
            SystemApi.agq(Module.bq<string>(569898861u));
            if (StringEquals(SystemApi.nr, "Domajs"))
            {
                ClickButton(startButton);
            }
        }
        catch (Exception ex)
        {
            ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }

        try
        {
            SystemApi.agq(Module.bp<string>(279633547u));
            if (StringEquals(SystemApi.nr, "Nixg"))
            {
                ClickButton(startAllowExitButton);
            }
        }
        catch (Exception ex)
        {
            ShowErrorMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    //Cancel everything.
    private void CountdownForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Only user closes reach the kill: the title bar, Alt+F4, or a Close call.
        // Application.Exit arrives as ApplicationExitCall and shuts down normally. Kill skips
        // pending finally blocks.
        if (GetCloseReason(e) == CloseReason.UserClosing)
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

    //If the user presses escape, close the application.
    private void StartButton_KeyDown(object sender, KeyEventArgs e)
    {
        // Application.Exit closes forms with ApplicationExitCall, so FormClosing does not kill the
        // process here.
        if (GetKeyCode(e) == Keys.Escape)
        {
            try
            {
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

    //Same as above, for the second button.
    private void StartAllowExitButton_KeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Escape)
        {
            try
            {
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

    //Dispose Method.
    protected override void Dispose(bool disposing)
    {
        // components owns the timer, so disposing it also disposes countdownTimer.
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
    /// AcceptButton makes Enter click startButton. The timer is created inside components so
    /// Dispose releases it.
    /// </summary>
    private void InitializeComponent()
    {
        components = CreateContainer();
        ComponentResourceManager resources = CreateResourceManager(GetTypeFromHandle(typeof(CountdownForm).TypeHandle));
        startButton = CreateButton();
        startAllowExitButton = CreateButton();
        countdownTimer = CreateTimer(components);
        SuspendControlLayout(this);

        SetControlFont(startButton, CreateFont(Module.bq<string>(3388748475u), 9f, FontStyle.Regular, GraphicsUnit.Point, 0));
        startButton.Location = new Point(10, 12);
        startButton.Name = Module.bp<string>(1435643308u);
        startButton.Size = new Size(123, 39);
        startButton.TabIndex = 0;
        startButton.Text = Module.br<string>(2282329356u);
        startButton.UseVisualStyleBackColor = true;
        startButton.Click += new EventHandler(StartButton_Click);
        startButton.KeyDown += new KeyEventHandler(StartButton_KeyDown);

        startAllowExitButton.Font = new Font(Module.bo<string>(3630823284u), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        startAllowExitButton.Location = new Point(139, 12);
        startAllowExitButton.Name = Module.bn<string>(828003873u);
        startAllowExitButton.Size = new Size(123, 39);
        startAllowExitButton.TabIndex = 1;
        startAllowExitButton.Text = Module.bq<string>(715286742u);
        startAllowExitButton.UseVisualStyleBackColor = true;
        startAllowExitButton.Click += new EventHandler(StartAllowExitButton_Click);
        startAllowExitButton.KeyDown += new KeyEventHandler(StartAllowExitButton_KeyDown);

        countdownTimer.Interval = 1000;
        countdownTimer.Tick += new EventHandler(CountdownTimer_Tick);

        AcceptButton = startButton;
        this.AutoScaleDimensions = new SizeF(96f, 96f);
        this.AutoScaleMode = AutoScaleMode.Dpi;
        ClientSize = new Size(273, 62);
        this.Controls.Add(startAllowExitButton);
        this.Controls.Add(startButton);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = (Icon)resources.GetObject(Module.bn<string>(1884488869u));
        MaximizeBox = false;
        MinimizeBox = false;
        this.Name = Module.bo<string>(3686278876u);
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        this.Text = Module.bo<string>(2057901360u);
        FormClosing += new FormClosingEventHandler(CountdownForm_FormClosing);
        Load += new EventHandler(CountdownForm_Load);
        Shown += new EventHandler(CountdownForm_Shown);
        this.ResumeLayout(false);
    }

    internal static void ShowForm(Control control)
    {
        control.Show();
    }
    internal static void HideForm(Control control)
    {
        control.Hide();
    }
    //Enabled Checker for the Timer.
    internal static bool IsTimerRunning(Timer timer)
    {
        return timer.Enabled;
    }
    //Stop Timer.
    internal static void StopTimer(Timer timer)
    {
        timer.Stop();
    }
    internal static string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }
    internal static DialogResult ShowErrorMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }
    internal static void ExitApplication()
    {
        Application.Exit();
    }
    //Get the current process.
    internal static Process GetCurrentProcess()
    {
        return Process.GetCurrentProcess();
    }
    //Kills the Process.
    internal static void KillProcess(Process process)
    {
        process.Kill();
    }
    //Simulates a button click.
    internal static void ClickButton(Button button)
    {
        // PerformClick raises Click only when the button can be selected, meaning it is visible
        // and enabled.
        button.PerformClick();
    }
    internal static string GetProcessName(Process process)
    {
        return process.ProcessName;
    }
    internal static Process[] GetProcessesByName(string processName)
    {
        // The current process is included in the result, so one match is normal.
        return Process.GetProcessesByName(processName);
    }
    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }
    //Construct the specific path here
    internal static string ConcatPaths(string first, string second)
    {
        return first + second;
    }
    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }
    //Get the bitmap of a file
    internal static Bitmap LoadBitmap(string path)
    {
        return new Bitmap(path);
    }
    internal static Bitmap CreateBitmapCopy(Image image)
    {
        return new Bitmap(image);
    }
    internal static void DisposeObject(IDisposable disposable)
    {
        disposable.Dispose();
    }
    //Load the icon from a file.
    internal static Icon LoadIcon(string path)
    {
        return new Icon(path);
    }
    internal static void SetIcon(Form form, Icon icon)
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
    internal static void SetTimerEnabled(Timer timer, bool enabled)
    {
        // The first Tick comes one Interval after enabling, not immediately.
        timer.Enabled = enabled;
    }
    internal static bool StringEquals(string first, string second)
    {
        return first == second;
    }
    internal static CloseReason GetCloseReason(FormClosingEventArgs e)
    {
        return e.CloseReason;
    }
    internal static Keys GetKeyCode(KeyEventArgs e)
    {
        return e.KeyCode;
    }
    internal static Container CreateContainer()
    {
        return new Container();
    }
    internal static Type GetTypeFromHandle(RuntimeTypeHandle handle)
    {
        return Type.GetTypeFromHandle(handle);
    }
    //Build the component model
    internal static ComponentResourceManager CreateResourceManager(Type type)
    {
        return new ComponentResourceManager(type);
    }
    //Build the button
    internal static Button CreateButton()
    {
        return new Button();
    }
    //Declare the Timer
    internal static Timer CreateTimer(IContainer container)
    {
        return new Timer(container);
    }
    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }
    internal static Font CreateFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
    {
        return new Font(familyName, emSize, style, unit, gdiCharSet);
    }
    internal static void SetControlFont(Control control, Font font)
    {
        control.Font = font;
    }
}
