/*
 * Shows a small window that counts down once per second after it is shown and then clicks its OK
 * button by itself. Both buttons open a new DetailsForm, hide this form and stop the timer; the
 * close button also first sets the static IsExitRequested flag. On load the form warns and exits
 * when another process with the same name is running, and it may swap its icon for one stored
 * under the startup folder. A specific command-line argument makes it take the close path as soon
 * as it appears. Errors show a message box and then exit the application, with killing the process
 * as the last fallback.
 */
#region 引用

using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

#endregion

public partial class CountdownForm
{
    #region 控件

    /// <summary>
    /// The DetailsForm is shown before this form hides, so the application still has a visible
    /// window. Stopping the timer keeps the countdown from running on behind the hidden form.
    /// </summary>
    void buttonOk_Click(object p, EventArgs e)
    {
        try
        {
            new DetailsForm().Show();

            Hide();

            if (countdownTimer.Enabled)
            {
                countdownTimer.Stop();
            }
        }
        catch (Exception ex)
        {
            // If showing the error or exiting throws as well, the process is killed, and any
            // failure of that is ignored.
            try
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                
                Application.Exit();
            }
            catch (Exception ex2)
            {
                try
                {
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex3)
                {
                }
            }
        }
    }

    void buttonClose_Click(object p, EventArgs e)
    {
        // The flag is set before anything that can throw, so it stays true even when the steps
        // below fail.
        IsExitRequested = true;

        try
        {
            new DetailsForm().Show();

            Hide();

            if (countdownTimer.Enabled)
            {
                countdownTimer.Stop();
            }
        }
        catch (Exception ex)
        {
            try
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                
                Application.Exit();
            }
            catch (Exception ex2)
            {
                try
                {
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex3)
                {
                }
            }
        }
    }

    /// <summary>
    /// Trace: the counter starts at 4. Ticks one to four lower it to 3, 2, 1 and 0 and put each
    /// value in the OK button's text. The fifth tick finds 0, stops the timer and clicks OK, about
    /// five seconds after the timer starts. The early return keeps the counter from going below
    /// zero.
    /// </summary>
    void countdownTimer_Tick(object p, EventArgs e)
    {
        try
        {
            if (timerCounter == 0)
            {
                countdownTimer.Stop();

                buttonOk.PerformClick();

                return;
            }

            timerCounter--;

            buttonOk.Text = Module.bn<string>(2713774276U) + timerCounter + Module.bn<string>(2798003202U);
        }
        catch (Exception ex)
        {
            try
            {
                if (countdownTimer.Enabled)
                {
                    countdownTimer.Stop();
                }

                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                
                Application.Exit();
            }
            catch (Exception ex2)
            {
                try
                {
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex3)
                {
                }
            }
        }
    }

    #endregion

    #region 窗体

    void CountdownForm_Load(object p, EventArgs e)
    {
        Bitmap bm;

        try
        {
            // The current process is counted too, so a result above one means another instance is
            // already running.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                MessageBox.Show(Module.bm<string>(3101445590U), Module.bm<string>(1976501013U), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                
                Application.Exit();
            }
        }
        catch (Exception ex)
        {
            // A failed check kills the process at once, without going through Application.Exit.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            
            try
            {
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex2)
            {
            }
        }

        try
        {
            if (File.Exists(Application.StartupPath + Module.bn<string>(2106287229U)))
            {
                // Opening the file as a bitmap and copying it throws if the file is not a readable
                // image. The error is caught below before the icon is replaced.
                using (bm = new Bitmap(Application.StartupPath + Module.bn<string>(2106287229U)))
                {
                    using (Bitmap bm2 = new Bitmap(bm))
                    {
                    }
                }

                // The icon is read from a different path than the one checked above. If it fails,
                // a message is shown and the designer icon stays.
                Icon = new Icon(Application.StartupPath + Module.bm<string>(3100439299U));
            }
        }
        catch (Exception ex2)
        {
            MessageBox.Show(ex2.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
    }

    void CountdownForm_Shown(object p, EventArgs e)
    {
        try
        {
            // With this argument, OK is disabled and the close path runs straight away, setting
            // IsExitRequested and opening DetailsForm.
            if (Environment.GetCommandLineArgs().Any(p2 => p2 == Module.bm<string>(467587896U)) == true)
            {
                buttonOk.Enabled = false;

                buttonClose.PerformClick();
            }

            // The timer starts only here, so the countdown begins once the form is on screen.
            countdownTimer.Enabled = true;
        }
        catch (Exception ex)
        {
            try
            {
                if (countdownTimer.Enabled)
                {
                    countdownTimer.Stop();
                }

                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                
                Application.Exit();
            }
            catch (Exception ex2)
            {
                try
                {
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex3)
                {
                }
            }
        }
    }

    void CountdownForm_FormClosing(object p, FormClosingEventArgs e)
    {
        // Only a close started by the user kills the process. Closes caused by Application.Exit or
        // by code pass through unchanged.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            try
            {
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex3)
            {
            }
        }
    }

    void buttonOk_KeyDown(object p, KeyEventArgs e)
    {
        // Escape on either button ends the whole application, not just this form.
        if (e.KeyCode == Keys.Escape)
        {
            try
            {
                Application.Exit();
            }
            catch (Exception ex3)
            {
                try
                {
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex4)
                {
                }
            }
        }
    }

    void buttonClose_KeyDown(object p, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Escape)
        {
            try
            {
                Application.Exit();
            }
            catch (Exception ex3)
            {
                try
                {
                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex4)
                {
                }
            }
        }
    }

    #endregion
}
