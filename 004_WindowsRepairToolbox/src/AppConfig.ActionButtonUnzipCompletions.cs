using Ionic.Zip;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
public partial class AppConfig : Form
{
    private void HandleSetupCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    ReadConfig(Module.bn<string>(444427379u));
                    SetEnabled(ActionButton052, true);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(4195324627u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(2497078848u)));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bq<string>(1547185507u)));
                    if (isBusy)
                    {
                        PerformButtonClick(cancelButton8);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2210529890u)), fileName);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, Module.bo<string>(2413234214u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                    SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                    SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ReadConfig(Module.bq<string>(1601817609u));
                    SetEnabled(ActionButton052, true);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(2497078848u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(2497078848u)));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bp<string>(2210529890u)));
                    if (isBusy)
                    {
                        PerformButtonClick(cancelButton8);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(1012758911u)), fileName);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, Module.bp<string>(2040010469u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                    SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                    SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (System.Exception ex)
            {
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(ActionButton052, true);
                    logText = JoinThreeStrings(logText, Module.bm<string>(1378960646u), GetNewLine());
                    PerformButtonClick(cancelButton8);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, Module.bp<string>(2040010469u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (!isBusy)
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }
            else
            {
                SetEnabled(ActionButton052, true);
                logText = JoinThreeStrings(logText, Module.bn<string>(4291893123u), GetNewLine());
                PerformButtonClick(cancelButton8);
            }
            if (!isBusy)
            {
                SetControlText(statusLabel5, Module.bn<string>(3347792195u));
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
            SetControlText(speedLabel2, Module.bq<string>(3950612616u));
            SetControlText(percentLabel2, Module.bn<string>(26204178u));
            SetControlText(messageLabel, "");
            SetEnabled(ActionButton052, true);
        }
    }
    private void HandleExtractCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetEnabled(ActionButton162, true);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(3835433516u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(1903615490u)));
                }
                TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bm<string>(746010700u)));
                if (isBusy)
                {
                    PerformButtonClick(ActionButton062);
                }
                else
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2919720725u)), fileName);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, Module.bm<string>(742342726u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bm<string>(521238993u));
                SetControlText(messageLabel, "");
            }
            catch (System.Exception ex)
            {
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(ActionButton162, true);
                    logText = JoinThreeStrings(logText, Module.bp<string>(2878572859u), GetNewLine());
                    PerformButtonClick(ActionButton062);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, Module.bo<string>(2413234214u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (!isBusy)
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }
            else
            {
                SetEnabled(ActionButton162, true);
                logText = JoinThreeStrings(logText, Module.bm<string>(3675624580u), GetNewLine());
                PerformButtonClick(ActionButton062);
            }
            if (!isBusy)
            {
                SetControlText(statusLabel5, Module.bm<string>(742342726u));
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
            SetControlText(speedLabel2, Module.bn<string>(3275398497u));
            SetControlText(percentLabel2, Module.bm<string>(521238993u));
            SetControlText(messageLabel, "");
            SetEnabled(ActionButton162, true);
        }
    }
    private void ExtractArchives(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        if (Is64BitOperatingSystem())
        {
            ReadConfig(Module.bq<string>(884867615u));
            string archivePath = JoinStrings(GetStartupPath(), Module.bn<string>(3294630765u));
            string targetPath = JoinStrings(GetStartupPath(), Module.bn<string>(1752845617u));
            ZipFile zip = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip);
                try
                {
                    while (MoveNext(entries))
                    {
                        ExtractZipEntry(entries.Current, targetPath);
                    }
                }
                finally
                {
                    if (entries != null)
                    {
                        DisposeObject(entries);
                    }
                }
            }
            finally
            {
                if (zip != null)
                {
                    DisposeObject(zip);
                }
            }
        }
        else
        {
            ReadConfig(Module.bq<string>(3390826260u));
            string archivePath = JoinStrings(GetStartupPath(), Module.bm<string>(723019892u));
            string targetPath = JoinStrings(GetStartupPath(), Module.bp<string>(875498055u));
            ZipFile zip = OpenZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip);
                try
                {
                    while (MoveNext(entries))
                    {
                        ExtractZipEntry(entries.Current, targetPath);
                    }
                }
                finally
                {
                    if (entries != null)
                    {
                        DisposeObject(entries);
                    }
                }
            }
            finally
            {
                if (zip != null)
                {
                    DisposeObject(zip);
                }
            }
        }
    }
    private void HandleUpdateCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    ReadConfig(Module.bp<string>(3901921582u));
                    SetEnabled(ActionButton062, true);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(723019892u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(723019892u)));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bq<string>(2509979960u)));
                    if (isBusy)
                    {
                        PerformButtonClick(closeButton7);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3400254816u)), fileName);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, Module.bn<string>(3347792195u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                    SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                    SetControlText(percentLabel2, Module.bo<string>(2442420873u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ReadConfig(Module.bo<string>(1143051580u));
                    SetEnabled(ActionButton062, true);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(2809976587u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(2940304108u)));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bo<string>(1645796784u)));
                    if (isBusy)
                    {
                        PerformButtonClick(closeButton7);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1645796784u)), fileName);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, Module.bn<string>(3347792195u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
                    SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                    SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (System.Exception ex)
            {
                if (!isBusy)
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetEnabled(ActionButton062, true);
                    logText = JoinThreeStrings(logText, Module.bm<string>(2003289039u), GetNewLine());
                    PerformButtonClick(closeButton7);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel5, Module.bo<string>(2413234214u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
                SetControlText(speedLabel2, Module.bn<string>(3275398497u));
                SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (!isBusy)
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }
            else
            {
                SetEnabled(ActionButton062, true);
                logText = JoinThreeStrings(logText, Module.bm<string>(2003289039u), GetNewLine());
                PerformButtonClick(closeButton7);
            }
            if (!isBusy)
            {
                SetControlText(statusLabel5, Module.bo<string>(2413234214u));
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bq<string>(536491620u));
            SetControlText(speedLabel2, Module.bq<string>(3950612616u));
            SetControlText(percentLabel2, Module.bn<string>(26204178u));
            SetControlText(messageLabel, "");
            SetEnabled(ActionButton062, true);
        }
    }
}
