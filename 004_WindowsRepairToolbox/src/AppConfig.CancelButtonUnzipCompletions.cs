using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class AppConfig : Form
{
    private void OnArchiveCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetEnabled(cancelButton14, true);

                if (FileExists(JoinStrings(GetStartupPath(), "")))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), ""));
                }
                TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));

                if (isBusy)
                {
                    PerformButtonClick(cancelButton3);
                }
                else
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), ""), fileName);
                }

                if (!isBusy)
                {
                    SetControlText(statusLabel5, "");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                if (isBusy)
                {
                    SetEnabled(cancelButton14, true);
                    logText = JoinThreeStrings(logText, "", GetNewLine());
                    PerformButtonClick(cancelButton3);
                }
                else
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                if (!isBusy)
                {
                    SetControlText(statusLabel5, "");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                SetEnabled(cancelButton14, true);
                logText = JoinThreeStrings(logText, "", GetNewLine());
                PerformButtonClick(cancelButton3);
            }
            else
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }

            if (!isBusy)
            {
                SetControlText(statusLabel5, "");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            SetEnabled(cancelButton14, true);
        }
    }

    private void OnCancelButton3UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    SetEnabled(cancelButton3, true);

                    if (FileExists(JoinStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), ""));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));

                    if (isBusy)
                    {
                        PerformButtonClick(cancelButton7);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), ""), "");
                    }

                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, "");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    SetEnabled(cancelButton3, true);

                    if (FileExists(JoinStrings(GetStartupPath(), "")))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), ""));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));

                    if (!isBusy)
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), ""), "");
                    }
                    else
                    {
                        PerformButtonClick(cancelButton7);
                    }

                    if (!isBusy)
                    {
                        SetControlText(statusLabel5, "");
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                if (isBusy)
                {
                    SetEnabled(cancelButton3, true);
                    logText = JoinThreeStrings(logText, "", GetNewLine());
                    PerformButtonClick(cancelButton7);
                }
                else
                {
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                if (!isBusy)
                {
                    SetControlText(statusLabel5, "");
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                SetEnabled(cancelButton3, true);
                logText = JoinThreeStrings(logText, "", GetNewLine());
                PerformButtonClick(cancelButton7);
            }
            else
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }

            if (!isBusy)
            {
                SetControlText(statusLabel5, "");
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            SetEnabled(cancelButton3, true);
        }
    }

    private void DoZipWork(object sender, DoWorkEventArgs e)
    {
        if (Is64BitOperatingSystem())
        {
            ReadConfig("");
            string archivePath = JoinThreeStrings(GetStartupPath(), "", fileName);
            string targetPath = JoinStrings(GetStartupPath(), "");

            using (ZipFile zipFile = OpenZipFile(archivePath))
            using (IEnumerator<ZipEntry> zipEntries = GetZipEntryEnumerator(zipFile))
            {
                while (MoveNext(zipEntries))
                {
                    ExtractZipEntry(zipEntries.Current, targetPath);
                }
            }
        }
        else
        {
            ReadConfig("");
            string archivePath = JoinThreeStrings(GetStartupPath(), "", fileName);
            string targetPath = JoinStrings(GetStartupPath(), "");

            using (ZipFile zipFile = OpenZipFile(archivePath))
            using (IEnumerator<ZipEntry> zipEntries = GetZipEntryEnumerator(zipFile))
            {
                while (MoveNext(zipEntries))
                {
                    ExtractZipEntry(zipEntries.Current, targetPath);
                }
            }
        }
    }

    private void OnCancelButton7UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    ReadConfig("");
                    SetEnabled(cancelButton7, true);

                    if (FileExists(JoinThreeStrings(GetStartupPath(), "", fileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "", fileName));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));

                    if (isBusy)
                    {
                        PerformButtonClick(ActionButton37);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), ""), fileName);
                    }

                    SetControlText(statusLabel5, "");
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ReadConfig("");
                    SetEnabled(cancelButton7, true);

                    if (FileExists(JoinThreeStrings(GetStartupPath(), "", fileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "", fileName));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), ""));

                    if (!isBusy)
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), ""), fileName);
                    }
                    else
                    {
                        PerformButtonClick(ActionButton37);
                    }

                    SetControlText(statusLabel5, "");
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                if (isBusy)
                {
                    SetEnabled(cancelButton7, true);
                    logText = JoinThreeStrings(logText, "", GetNewLine());
                    PerformButtonClick(ActionButton37);
                }
                else
                {
                    SetEnabled(cancelButton7, true);
                    ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                SetControlText(statusLabel5, "");
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                SetEnabled(cancelButton7, true);
                logText = JoinThreeStrings(logText, "", GetNewLine());
                PerformButtonClick(ActionButton37);
            }
            else
            {
                ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            }

            SetControlText(statusLabel5, "");
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, "");
            SetControlText(speedLabel2, "");
            SetControlText(percentLabel2, "");
            SetControlText(messageLabel, "");
            SetEnabled(cancelButton7, true);
        }
    }
}
