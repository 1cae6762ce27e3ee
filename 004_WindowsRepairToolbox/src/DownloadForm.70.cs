using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void HandleWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        DateTime waitStart = default(DateTime);
        DateTime lockWaitStart = default(DateTime);
        DateTime now;
        TimeSpan elapsed;
        // The worker finished without an error. Errors it raised go to the else branch, which
        // shows them and resets the progress display.
        if (GetError(e) == null)
        {
            try
            {
                LoadConfigFields(Module.bn<string>(4172695978u));
                SetToolStripItemEnabled(ToolStripAction02, true);
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bp<string>(3926238014u));
                SetControlText(percentLabel2, Module.bn<string>(2462748266u));
                SetControlText(messageLabel, "");
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3475237111u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3320114406u)));
                }
                TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2961335528u)));

                // The second argument false means the script file is overwritten, not appended to,
                // so every run starts from an empty script.
                StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(462365498u)), false);
                // The finally block disposes the writer even when a write throws, so the script
                // file is not left open.
                try
                {
                    WriteLineText(writer, ConcatThreeStrings(Module.bq<string>(3062944961u), GetStartupPath(), Module.bp<string>(2292691753u)));
                    WriteLineText(writer, ConcatFourStrings(fileName, Module.bn<string>(1634972551u), GetStartupPath(), Module.bp<string>(612889252u)));
                    CloseWriter(writer);
                }
                finally
                {
                    if (writer != null)
                    {
                        DisposeObject(writer);
                    }
                }

                // If not busy, run the script and show its output. If busy, click Start to begin
                // the next queued download.
                if (!isBusy)
                {
                    ProcessStartInfo processStartInfo = CreateProcessStartInfo();
                    SetWindowStyle(processStartInfo, ProcessWindowStyle.Hidden);
                    SetProcessFileName(processStartInfo, ConcatStrings(GetStartupPath(), Module.bn<string>(567405853u)));
                    // The script's exit is not awaited. Its output file appearing signals that it
                    // finished; exiting without that file is reported as an error.
                    Process scriptProcess = Process.Start(processStartInfo);

                    // Checks for the output file in two-second steps and pumps messages in between
                    // to keep the form responsive. The loop ends when the file exists, or with an
                    // error when the script has exited without creating it.
                    while (true)
                    {
                        now = DateTime.Now;
                        elapsed = now.Subtract(waitStart);
                        if (elapsed.Seconds >= 2)
                        {
                            bool scriptExited = scriptProcess != null && scriptProcess.HasExited;
                            if (File.Exists(Application.StartupPath + Module.bq<string>(1181532965u)))
                            {
                                break;
                            }
                            if (scriptExited)
                            {
                                throw new FileNotFoundException(Application.StartupPath + Module.bq<string>(1181532965u));
                            }
                            waitStart = DateTime.Now;
                        }
                        else
                        {
                            ProcessPendingEvents();
                            PauseThread(1);
                        }
                    }

                    // The file can exist while the script is still writing it. Reading waits until
                    // the lock is released.
                    while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bq<string>(1181532965u))))
                    {
                        lockWaitStart = DateTime.Now;
                        while (true)
                        {
                            now = DateTime.Now;
                            elapsed = now.Subtract(lockWaitStart);
                            if (elapsed.Seconds >= 2)
                            {
                                break;
                            }
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                    }

                    using (StreamReader reader = new StreamReader(Application.StartupPath + Module.br<string>(1253679881u)))
                    {
                        logBox.Text += Module.bp<string>(3037131960u);
                        logBox.Text = logBox.Text + Environment.NewLine + reader.ReadToEnd();
                        reader.Close();
                    }
                }
                else
                {
                    // Starts the next download; this handler runs again when it finishes.
                    startButton.PerformClick();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                progressBar2.Value = 0;
                bytesLabel2.Text = Module.bn<string>(3327349861u);
                speedLabel2.Text = Module.br<string>(269765845u);
                percentLabel2.Text = Module.bn<string>(2462748266u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetUi();
                }
            }
        }
        else
        {
            MessageBox.Show(e.Error.Message);
            progressBar2.Value = 0;
            bytesLabel2.Text = Module.bp<string>(356957266u);
            speedLabel2.Text = Module.bp<string>(3926238014u);
            percentLabel2.Text = Module.bq<string>(1855218488u);
            messageLabel.Text = "";
            if (isBusy)
            {
                ResetUi();
            }
            ToolStripAction02.Enabled = true;
        }
    }
}
