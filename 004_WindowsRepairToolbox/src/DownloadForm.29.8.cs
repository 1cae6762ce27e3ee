using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    private void RunLaunchWork(object sender, DoWorkEventArgs e)
    {
        DateTime start;
        DateTime end;
        TimeSpan ts;
        CopyFile(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(2230131425u)), ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(817636480u)), true);

        Process process = new Process();
        SetProcessFileName(process.StartInfo, Module.ResolvePath<string>(191463465u));
        SetCreateNoWindow(process.StartInfo, true);
        SetUseShellExecute(process.StartInfo, false);
        SetRedirectStandardOutput(process.StartInfo, true);
        process.StartInfo.RedirectStandardInput = true;
        process.Start();
        WriteTextLine(process.StandardInput, ConcatThreeStrings(Module.ResolveStatus<string>(3920660004u), GetStartupPath(), Module.ResolveStatus<string>(2609386041u)));
        WriteTextLine(process.StandardInput, ConcatStrings(Module.ResolvePath<string>(1007055864u), this.fileName3));
        SleepMilliseconds(5000);

        while (IsProcessRunning(Module.ResolveFormat<string>(3429006404u)))
        {
            start = DateTime.Now;
            while (true)
            {
                end = DateTime.Now;
                ts = end.Subtract(start);
                if (ts.Seconds >= 2)
                {
                    break;
                }
                ProcessPendingEvents();
                SleepMilliseconds(1);
            }
        }
        process.Close();

        StreamWriter sw = new StreamWriter(Application.StartupPath + Module.ResolveFormat<string>(1562028864u), false);
        sw.WriteLine(Module.ResolvePath<string>(1920706130u) + Application.StartupPath + Module.ResolveStatus<string>(3257395706u));
        sw.WriteLine(this.fileName);
        sw.Close();
    }

    private void OnLaunchCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                ProcessStartInfo startInfo = CreateProcessStartInfo();
                SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
                SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2473732383u)));
                StartProcess(startInfo);

                SetControlEnabled(this.PrimaryButton, true);
                SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveStatus<string>(2803926665u));
                SetControlText(this.speedLabel, Module.ResolveFormat<string>(601370371u));
                SetControlText(this.percentLabel, Module.ResolveCaption<string>(2262391526u));
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(this.PrimaryButton, true);
                SetControlText(this.statusGroup, Module.ResolvePath<string>(1524763531u));
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveText<string>(3925255183u));
                SetControlText(this.speedLabel, Module.ResolvePath<string>(3016797870u));
                SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
            }
        }
        else
        {
            ShowMessage(GetExceptionMessage(e.Error));
            SetControlEnabled(this.PrimaryButton, true);
            SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
            SetControlText(this.speedLabel, Module.ResolveCaption<string>(3167040045u));
            SetControlText(this.sizeLabel, Module.ResolveText<string>(3925255183u));
            SetProgressValue(this.progressBar, 0);
            SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
        }
    }

    private void RunRestartWork(object sender, DoWorkEventArgs e)
    {
        DateTime start;
        DateTime end;
        TimeSpan ts;
        CopyFile(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(885290796u)), ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3570403961u)), true);

        Process process = new Process();
        SetProcessFileName(process.StartInfo, Module.ResolveStatus<string>(3365007335u));
        SetCreateNoWindow(process.StartInfo, true);
        SetUseShellExecute(process.StartInfo, false);
        SetRedirectStandardOutput(process.StartInfo, true);
        process.StartInfo.RedirectStandardInput = true;
        process.Start();
        WriteTextLine(process.StandardInput, ConcatThreeStrings(Module.ResolveCaption<string>(2693637113u), GetStartupPath(), Module.ResolveFormat<string>(2616792736u)));
        WriteTextLine(process.StandardInput, ConcatStrings(Module.ResolveFormat<string>(1528667730u), this.fileName));
        SleepMilliseconds(5000);

        while (IsProcessRunning(Module.ResolveText<string>(3943586365u)))
        {
            start = DateTime.Now;
            while (true)
            {
                end = DateTime.Now;
                ts = end.Subtract(start);
                if (ts.Seconds >= 2)
                {
                    break;
                }
                ProcessPendingEvents();
                SleepMilliseconds(1);
            }
        }
        process.Close();
    }

    private void OnFileCopyCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3009625673u), this.FourthConfigValue));
                SetControlEnabled(this.RetryButton, true);
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveStatus<string>(2803926665u));
                SetControlText(this.speedLabel, Module.ResolveCaption<string>(3167040045u));
                SetControlText(this.percentLabel, Module.ResolveCaption<string>(2262391526u));
                SetControlText(this.statusGroup, Module.ResolveFormat<string>(749815196u));
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(this.RetryButton, true);
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveFormat<string>(701045232u));
                SetControlText(this.speedLabel, Module.ResolvePath<string>(3016797870u));
                SetControlText(this.percentLabel, Module.ResolveCaption<string>(2262391526u));
                SetControlText(this.statusGroup, Module.ResolveCaption<string>(1484533162u));
            }
        }
        else
        {
            ShowMessage(GetExceptionMessage(e.Error));
            SetControlEnabled(this.RetryButton, true);
            SetProgressValue(this.progressBar, 0);
            SetControlText(this.sizeLabel, Module.ResolvePath<string>(3108121671u));
            SetControlText(this.speedLabel, Module.ResolveCaption<string>(3167040045u));
            SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
            SetControlText(this.statusGroup, Module.ResolveStatus<string>(714904805u));
        }
    }

    private void ExtractArchiveWork2(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(3548875390u), this.fileName2);
        string targetPath = ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(795800419u));

        using (ZipFile zip = new ZipFile(archivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                entry.Extract(targetPath);
            }
        }
    }

    private void OnVerifyCompleted3(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                if (Is64BitSystem())
                {
                    ReadPrimaryConfig(Module.ResolveCaption<string>(3572715521u));
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(3271316281u), this.fileName));
                    SetControlEnabled(this.LaunchButton, true);
                    SetProgressValue(this.progressBar, 0);
                    SetControlText(this.sizeLabel, Module.ResolvePath<string>(3108121671u));
                    SetControlText(this.speedLabel, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(this.percentLabel, Module.ResolveStatus<string>(318918225u));
                    SetControlText(this.statusLabel, "");
                }
                else
                {
                    ReadPrimaryConfig(Module.ResolveFormat<string>(114432055u));
                    SetControlEnabled(this.LaunchButton, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2081982924u), this.fileName));
                    SetProgressValue(this.progressBar, 0);
                    SetControlText(this.sizeLabel, Module.ResolveStatus<string>(2803926665u));
                    SetControlText(this.speedLabel, Module.ResolveStatus<string>(1391431720u));
                    SetControlText(this.percentLabel, Module.ResolveCaption<string>(2262391526u));
                    SetControlText(this.statusLabel, "");
                }
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveCaption<string>(1811476046u));
                SetControlText(this.speedLabel, Module.ResolveCaption<string>(3167040045u));
                SetControlText(this.percentLabel, Module.ResolveStatus<string>(318918225u));
                SetControlText(this.statusLabel, "");
            }
            return;
        }

        ShowMessage(GetExceptionMessage(e.Error));
        SetControlEnabled(this.LaunchButton, true);
        SetProgressValue(this.progressBar, 0);
        SetControlText(this.sizeLabel, Module.ResolveFormat<string>(701045232u));
        SetControlText(this.speedLabel, Module.ResolveStatus<string>(1391431720u));
        SetControlText(this.percentLabel, Module.ResolveText<string>(3343629079u));
        SetControlText(this.statusLabel, "");
    }

    private void ExtractUpdateWork(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveFormat<string>(4132893963u), this.fileName2);
        string targetPath = ConcatStrings(GetStartupPath(), Module.ResolveText<string>(244509834u));

        using (ZipFile zip = new ZipFile(archivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                entry.Extract(targetPath);
            }
        }
    }

    private void OnInstallCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                SetControlEnabled(this.InstallButton, true);
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2507130022u), this.fileName));

                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveText<string>(3925255183u));
                SetControlText(this.speedLabel, Module.ResolvePath<string>(3016797870u));
                SetControlText(this.percentLabel, Module.ResolveStatus<string>(318918225u));

                SetControlText(this.statusGroup, Module.ResolveStatus<string>(714904805u));
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveFormat<string>(701045232u));
                SetControlText(this.speedLabel, Module.ResolveStatus<string>(1391431720u));
                SetControlText(this.percentLabel, Module.ResolveStatus<string>(318918225u));
                SetControlText(this.statusGroup, Module.ResolveStatus<string>(714904805u));
            }
        }
        else
        {
            ShowMessage(GetExceptionMessage(e.Error));
            SetControlEnabled(this.InstallButton, true);
            SetProgressValue(this.progressBar, 0);
            SetControlText(this.sizeLabel, Module.ResolveStatus<string>(2803926665u));
            SetControlText(this.speedLabel, Module.ResolveStatus<string>(1391431720u));
            SetControlText(this.percentLabel, Module.ResolvePath<string>(1004925599u));
            SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
        }
    }

    private void ExtractPackageWork(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(3079301476u), this.fileName2);
        string targetPath = ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1949663510u));

        using (ZipFile zip = new ZipFile(archivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                entry.Extract(targetPath);
            }
        }
    }

    private void OnCleanupCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                SetControlEnabled(this.SecondaryButton, true);
                LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(1963301668u), this.fileName));
                SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));

                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolveText<string>(3925255183u));
                SetControlText(this.speedLabel, Module.ResolveStatus<string>(1391431720u));
                SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.ResolvePath<string>(3108121671u));
                SetControlText(this.speedLabel, Module.ResolveText<string>(2778810096u));
                SetControlText(this.percentLabel, Module.ResolveCaption<string>(2262391526u));
                SetControlText(this.statusGroup, Module.ResolvePath<string>(1524763531u));
            }
        }
        else
        {
            ShowMessage(GetExceptionMessage(e.Error));

            SetProgressValue(this.progressBar, 0);
            SetControlText(this.sizeLabel, Module.ResolveStatus<string>(2803926665u));
            SetControlText(this.speedLabel, Module.ResolveStatus<string>(1391431720u));
            SetControlText(this.percentLabel, Module.ResolveStatus<string>(318918225u));
            SetControlText(this.statusGroup, Module.ResolveStatus<string>(714904805u));
            SetControlEnabled(this.SecondaryButton, true);
        }
    }

    private void ExtractBackupWork(object sender, DoWorkEventArgs e)
    {
        string archivePath = ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(2966230887u), this.fileName2);
        string targetPath = ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1528972748u));

        using (ZipFile zip = new ZipFile(archivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                entry.Extract(targetPath);
            }
        }
    }
}
