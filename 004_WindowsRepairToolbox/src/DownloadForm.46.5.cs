/*
 * Finishes three background-worker steps and does the archive extraction one of them relies on.
 * HandleWorkCompleted, HandleBuildCompleted and HandleCheckCompleted share one pattern. On success
 * each enables a button, deletes a file under the startup folder if it exists, calls
 * TouchFilesInFolder and then either launches a program or, when isBusy is set, clicks the next
 * button so the steps chain. On failure each shows the error or, in busy mode, appends a line to
 * logText and still clicks the next button. DoArchiveWork picks a 64-bit or 32-bit archive and
 * unpacks every entry. The handlers share isBusy, logText, targetPath and the progress controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

//========================================================================================================| 
//  
//   Type: Partial class 
// 
//   Purpose: Download form - completion handlers and archive extraction.
//
public partial class DownloadForm : Form
{

    //========================================================================================================| 
    //  
    //   Type: Void block 
    //   Name: HandleWorkCompleted 
    // 
    //   Purpose: Runs when the work BackgroundWorker completes.
    //
    private void HandleWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A non-null GetError(e) means the worker's DoWork threw. That case goes to the else
        // branch, while the try below covers only the follow-up steps run after a clean finish.
        if (GetError(e) == null)
        {
            try
            {
                // This is the first statement in the try, so if it throws, the catch's busy path
                // enables cancelButton10 again.
                SetControlEnabled(cancelButton10, true);
                // The delete is guarded by an existence test, so nothing is removed when the file
                // is absent. The path tested and the path deleted come from separate lookups.
                if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(2748195735u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(595006546u)));
                }
                TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.bx<string>(1699021706u)));
                // When isBusy is false, the program found under the startup folder is started with
                // targetPath as its argument. When it is true, nothing is launched and clicking
                // cancelButton4 passes control to that button's handler.
                if (!isBusy)
                {
                    RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(1624138602u)), targetPath);
                }
                else
                {
                    ClickButton(cancelButton4);
                }
                // The status label is only written outside busy mode. In busy mode it is left as
                // the next chained step sets it.
                if (!isBusy)
                {
                    SetControlText(statusLabel, Module.cb<string>(918083388u));
                }
                // This reset runs in both modes, so the progress bar goes back to 0 and the size,
                // speed and percent labels get fresh text before any later run.
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                SetControlText(percentLabel2, Module.bx<string>(3999527620u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex)
            {
                // A failure in the follow-up steps gets a modal box with an OK button and the Hand
                // (error) icon, but only outside busy mode.
                if (!isBusy)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(cancelButton10, true);
                    // In busy mode the failure becomes one line of logText: the old text, a fixed
                    // message and a newline. Two failed steps in one chain leave two lines, and
                    // the chain still moves on through cancelButton4.
                    logText = JoinThreeStrings(logText, Module.cb<string>(3392669911u), GetNewLine());
                    ClickButton(cancelButton4);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel, Module.cb<string>(918083388u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.ca<string>(3478696107u));
                SetControlText(speedLabel2, Module.cb<string>(2527160718u));
                SetControlText(percentLabel2, Module.bx<string>(3999527620u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            // A worker error reaches the user through ShowMessageText with the exception's
            // message. This is a different route from the message box used for exceptions caught
            // above.
            if (!isBusy)
            {
                ShowMessageText(GetExceptionMessage(GetError(e)));
            }
            else
            {
                SetControlEnabled(cancelButton10, true);
                logText = JoinThreeStrings(logText, Module.bx<string>(1704637202u), GetNewLine());
                ClickButton(cancelButton4);
            }
            if (!isBusy)
            {
                SetControlText(statusLabel, Module.bx<string>(1064360921u));
            }
            SetProgressValue(progressBar2, 0);
            SetControlText(sizeLabel, Module.cb<string>(2179062197u));
            SetControlText(speedLabel2, Module.cb<string>(2527160718u));
            SetControlText(percentLabel2, Module.cb<string>(244013389u));
            SetControlText(messageLabel, "");
            // cancelButton10 is enabled at the end of the error path in both modes. In busy mode
            // it was already enabled before the chained click.
            SetControlEnabled(cancelButton10, true);
        }
    }



    //========================================================================================================| 
    //  
    //   Type: Void block 
    //   Name: DoArchiveWork 
    // 
    //   Purpose: Extracts the archive that matches the system's bitness.
    //
    private void DoArchiveWork(object sender, DoWorkEventArgs e)
    {
        // Only one archive is handled per run. The 64-bit branch returns after extracting, so the
        // 32-bit block further down runs only when Is64BitOs is false.
        if (Is64BitOs())
        {
            // LoadConfig gets a key chosen by bitness before anything is opened. Both the archive
            // and its destination folder are built from the startup path.
            LoadConfig(Module.ca<string>(1377244460u));
            string archivePath = JoinPaths(GetStartupPath(), Module.cc<string>(2421057591u));
            string destination = JoinPaths(GetStartupPath(), Module.ca<string>(1620968421u));
            ZipFile zip = OpenZipFile(archivePath);
            try
            {
                // Entries are extracted one at a time, in enumeration order, into the same
                // destination folder.
                IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip);
                try
                {
                    while (MoveNext(entries))
                    {
                        ExtractZipEntry(entries.Current, destination);
                    }
                    // Returning inside the try still runs both finally blocks. The enumerator is
                    // disposed first and then the zip, so the archive stays open while its entries
                    // are being read.
                    return;
                }
                finally
                {
                    // These null checks keep the finally blocks from disposing a null result. If
                    // OpenZipFile itself throws, the try is never entered.
                    if (entries != null)
                    {
                        DisposeResource(entries);
                    }
                }
            }
            finally
            {
                if (zip != null)
                {
                    DisposeResource(zip);
                }
            }
        }
        // The 32-bit path repeats the same steps with its own archive and destination. Its
        // LoadConfig key is the same one HandleBuildCompleted loads on 32-bit systems. Any
        // exception thrown during extraction leaves this DoWork method, and BackgroundWorker
        // reports it as the Error of its completion event.
        LoadConfig(Module.ca<string>(1701573113u));
        string archivePath32 = JoinPaths(GetStartupPath(), Module.ca<string>(1235041u));
        string destination32 = JoinPaths(GetStartupPath(), Module.bz<string>(614178669u));
        ZipFile zip32 = OpenZipFile(archivePath32);
        try
        {
            IEnumerator<ZipEntry> entries32 = GetZipEntryEnumerator(zip32);
            try
            {
                while (MoveNext(entries32))
                {
                    ExtractZipEntry(entries32.Current, destination32);
                }
            }
            finally
            {
                if (entries32 != null)
                {
                    DisposeResource(entries32);
                }
            }
        }
        finally
        {
            if (zip32 != null)
            {
                DisposeResource(zip32);
            }
        }
    }



    //========================================================================================================| 
    //  
    //   Type: Void block 
    //   Name: HandleBuildCompleted 
    // 
    //   Purpose: Runs when the build BackgroundWorker completes.
    //
    private void HandleBuildCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                // The success path is the same as in HandleWorkCompleted, written out once per
                // bitness. Each branch loads its own config key and uses its own file, folder and
                // program lookups. The button enabled is cancelButton4 and the chained button is
                // downloadButton2.
                if (Is64BitOs())
                {
                    LoadConfig(Module.cb<string>(3976338520u));
                    SetControlEnabled(cancelButton4, true);
                    if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(832792097u))))
                    {
                        DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(2967800231u)));
                    }
                    TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.cb<string>(3085585275u)));
                    // As an example, on a 64-bit system with isBusy false the config is loaded and
                    // the file deleted if present. Next the folder is touched, the program starts
                    // with targetPath and the status label is set. Last the progress bar drops to
                    // 0.
                    if (!isBusy)
                    {
                        RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(42572243u)), targetPath);
                    }
                    else
                    {
                        ClickButton(downloadButton2);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel, Module.ca<string>(4178141264u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bx<string>(4005143116u));
                    SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                    SetControlText(percentLabel2, Module.ca<string>(561648115u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    LoadConfig(Module.ca<string>(1701573113u));
                    SetControlEnabled(cancelButton4, true);
                    // The 32-bit branch uses the same two lookups as the 64-bit branch for the
                    // folder and the program, but in swapped roles.
                    if (FileExists(JoinPaths(GetStartupPath(), Module.cb<string>(2967800231u))))
                    {
                        DeleteFile(JoinPaths(GetStartupPath(), Module.bx<string>(1805716130u)));
                    }
                    TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.cc<string>(42572243u)));
                    if (!isBusy)
                    {
                        RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(3085585275u)), targetPath);
                    }
                    else
                    {
                        ClickButton(downloadButton2);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel, Module.cb<string>(918083388u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bz<string>(3368758243u));
                    SetControlText(speedLabel2, Module.bx<string>(2927891607u));
                    SetControlText(percentLabel2, Module.cc<string>(3525926197u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // Caught exceptions follow the same split as in HandleWorkCompleted. Outside busy
                // mode a message box appears; in busy mode a logText line is added and the chain
                // goes on through downloadButton2.
                if (!isBusy)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(cancelButton4, true);
                    logText = JoinThreeStrings(logText, Module.cc<string>(2971069160u), GetNewLine());
                    ClickButton(downloadButton2);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel, Module.bz<string>(2671157572u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.bz<string>(3368758243u));
                SetControlText(speedLabel2, Module.cb<string>(2527160718u));
                SetControlText(percentLabel2, Module.ca<string>(561648115u));
                SetControlText(messageLabel, "");
            }
            // This return stops the error path below from running after a success or after an
            // exception caught here.
            return;
        }
        // This runs only when the worker itself failed. It shows or logs the error, resets the
        // progress controls and finally enables cancelButton4 in both modes.
        if (!isBusy)
        {
            ShowMessageText(GetExceptionMessage(GetError(e)));
        }
        else
        {
            SetControlEnabled(cancelButton4, true);
            logText = JoinThreeStrings(logText, Module.bx<string>(764965345u), GetNewLine());
            ClickButton(downloadButton2);
        }
        if (!isBusy)
        {
            SetControlText(statusLabel, Module.cc<string>(4180115328u));
        }
        SetProgressValue(progressBar2, 0);
        SetControlText(sizeLabel, Module.cc<string>(1005658685u));
        SetControlText(speedLabel2, Module.cc<string>(3934155602u));
        SetControlText(percentLabel2, Module.bx<string>(3999527620u));
        SetControlText(messageLabel, "");
        SetControlEnabled(cancelButton4, true);
    }



    //========================================================================================================| 
    //  
    //   Type: Void block 
    //   Name: HandleCheckCompleted 
    // 
    //   Purpose: Runs when the check BackgroundWorker completes.
    //
    private void HandleCheckCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                // HandleCheckCompleted loads no config. Its success path enables downloadButton2,
                // and in busy mode it chains to actionButton.
                if (Is64BitOs())
                {
                    SetControlEnabled(downloadButton2, true);
                    if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(76806417u))))
                    {
                        DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(2772205025u)));
                    }
                    TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.cb<string>(1734205076u)));
                    if (!isBusy)
                    {
                        // Both branches start the same program lookup. The argument is a fixed
                        // value chosen by bitness, not targetPath as in the other two handlers.
                        RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(3158187224u)), Module.bz<string>(967333126u));
                    }
                    else
                    {
                        ClickButton(actionButton);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel, Module.cb<string>(918083388u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bz<string>(3368758243u));
                    SetControlText(speedLabel2, Module.cb<string>(2527160718u));
                    SetControlText(percentLabel2, Module.bx<string>(3999527620u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    SetControlEnabled(downloadButton2, true);
                    // In this branch the existence test and the delete use the same lookup.
                    if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(3710329576u))))
                    {
                        DeleteFile(JoinPaths(GetStartupPath(), Module.bx<string>(3710329576u)));
                    }
                    TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.bx<string>(708810385u)));
                    if (!isBusy)
                    {
                        RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(3158187224u)), Module.bz<string>(3442736916u));
                    }
                    else
                    {
                        ClickButton(actionButton);
                    }
                    if (!isBusy)
                    {
                        SetControlText(statusLabel, Module.ca<string>(4178141264u));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bx<string>(4005143116u));
                    SetControlText(speedLabel2, Module.ca<string>(1615238766u));
                    SetControlText(percentLabel2, Module.bx<string>(3999527620u));
                    SetControlText(messageLabel, "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the steps above are shown in a message box outside busy mode. In
                // busy mode they are added to logText, and actionButton is still clicked so the
                // chain continues.
                if (!isBusy)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(downloadButton2, true);
                    logText = JoinThreeStrings(logText, Module.cc<string>(3965967042u), GetNewLine());
                    ClickButton(actionButton);
                }
                if (!isBusy)
                {
                    SetControlText(statusLabel, Module.bx<string>(1064360921u));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.bx<string>(4005143116u));
                SetControlText(speedLabel2, Module.bx<string>(2927891607u));
                SetControlText(percentLabel2, Module.cb<string>(244013389u));
                SetControlText(messageLabel, "");
            }
            return;
        }
        // This is the worker-error path. The error is shown through ShowMessageText, or logged and
        // chained in busy mode, and then downloadButton2 is enabled again.
        if (!isBusy)
        {
            ShowMessageText(GetExceptionMessage(GetError(e)));
        }
        else
        {
            SetControlEnabled(downloadButton2, true);
            logText = JoinThreeStrings(logText, Module.cb<string>(495353310u), GetNewLine());
            ClickButton(actionButton);
        }
        if (!isBusy)
        {
            SetControlText(statusLabel, Module.bz<string>(2671157572u));
        }
        // The reset matches the other handlers. The progress bar goes to 0 and the size, speed,
        // percent and message labels are overwritten, with the message label set to an empty
        // string.
        SetProgressValue(progressBar2, 0);
        SetControlText(sizeLabel, Module.bx<string>(4005143116u));
        SetControlText(speedLabel2, Module.cc<string>(3934155602u));
        SetControlText(percentLabel2, Module.bx<string>(3999527620u));
        SetControlText(messageLabel, "");
        SetControlEnabled(downloadButton2, true);
    }
}
