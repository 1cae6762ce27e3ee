using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    private void OnRetryButton2UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (Is64BitOperatingSystem())
                {
                    ReadConfig(Module.bp<string>(1926982717u));
                    SetEnabled(retryButton2, true);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(1362320439u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(832942280u)));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bn<string>(1572367444u)));
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(2821908039u)), Module.bm<string>(2614379438u));
                    SetControlText(statusLabel5, Module.bn<string>(3347792195u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                    SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                    SetControlText(percentLabel2, Module.bo<string>(2442420873u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ReadConfig(Module.bn<string>(3187133495u));
                    SetEnabled(retryButton2, true);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(1903063190u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(1972807939u)));
                    }
                    TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bq<string>(3902327803u)));
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(3902327803u)), Module.bq<string>(3342541447u));
                    SetControlText(statusLabel5, Module.bm<string>(742342726u));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
                    SetControlText(speedLabel2, Module.bo<string>(1745737952u));
                    SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlText(statusLabel5, Module.bp<string>(2040010469u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(messageLabel, "");
                SetEnabled(retryButton2, true);
            }
        }
        else
        {
            ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            SetControlText(statusLabel5, Module.bp<string>(2040010469u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
            SetControlText(speedLabel2, Module.bm<string>(3354273200u));
            SetControlText(percentLabel2, Module.bq<string>(1390021869u));
            SetControlText(messageLabel, "");
            SetEnabled(retryButton2, true);
        }
    }

    private void OnCloseButton4UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetEnabled(closeButton4, true);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(3069380937u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(3531320701u)));
                }
                TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bo<string>(2539456786u)));
                LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(2379746994u)), fileName);
                SetControlText(statusLabel5, Module.bq<string>(3777308918u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(536491620u));
                SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlText(statusLabel5, Module.bo<string>(2413234214u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            SetControlText(statusLabel5, Module.bq<string>(3777308918u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
            SetControlText(speedLabel2, Module.bo<string>(1745737952u));
            SetControlText(percentLabel2, Module.bq<string>(1390021869u));
            SetControlText(messageLabel, "");
            SetEnabled(closeButton4, true);
        }
    }

    private void OnActionButton112DownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetEnabled(startButton11, true);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(502124183u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(1273639618u)));
                }
                TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bm<string>(3346782908u)));
                LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(3627900374u)), fileName);
                SetControlText(statusLabel5, Module.bp<string>(2040010469u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
                SetControlText(speedLabel2, Module.bq<string>(3950612616u));
                SetControlText(percentLabel2, Module.bo<string>(2442420873u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlText(statusLabel5, Module.bp<string>(2040010469u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
                SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            SetControlText(statusLabel5, Module.bn<string>(3347792195u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
            SetControlText(speedLabel2, Module.bm<string>(3354273200u));
            SetControlText(percentLabel2, Module.bo<string>(2442420873u));
            SetControlText(messageLabel, "");
            SetEnabled(startButton11, true);
        }
    }

    private void OnVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetEnabled(startButton11, true);
                if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(1273639618u))))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bp<string>(3884326673u)));
                }
                TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bp<string>(3304583091u)));
                LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(725874959u)), fileName);
                SetControlText(statusLabel5, Module.bp<string>(2040010469u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
                SetControlText(speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(percentLabel2, Module.bm<string>(521238993u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlText(statusLabel5, Module.bp<string>(2040010469u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bq<string>(536491620u));
                SetControlText(speedLabel2, Module.bm<string>(3354273200u));
                SetControlText(percentLabel2, Module.bp<string>(3675375548u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
            SetControlText(statusLabel5, Module.bp<string>(2040010469u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bq<string>(536491620u));
            SetControlText(speedLabel2, Module.bp<string>(2562673335u));
            SetControlText(percentLabel2, Module.bm<string>(521238993u));
            SetControlText(messageLabel, "");
            SetEnabled(startButton11, true);
        }
    }
}
