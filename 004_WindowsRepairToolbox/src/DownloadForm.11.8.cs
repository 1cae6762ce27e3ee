using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;          //Used to download file

public partial class DownloadForm : Form //Download Progress Form
{
    //File size
    private long totalBytes;

    //Web client to download file
    private WebClient webClient;

    //Counter (first download retries)
    private int buttonIndex28;

    //Counter (second download retries)
    private int buttonIndex29;

    //Button enabled when the user declines
    private Button buttonDiskRefresh;

    //Start button
    private Button actionButton2;

    //Download size label
    private Label sizeLabel2;

    //Download speed label
    private Label speedLabel2;

    //Download percentage label
    private Label percentLabel2;

    //Download progress bar
    private ProgressBar progressBar2;

    //Status label
    private Label statusLabel;

    //Button clicked to retry the first download
    private Button buttonLogScrollDown;

    //timer to calculate when file started 
    //downloading and used in the equation 
    //to calculate download speed
    private Stopwatch stopwatch;

    //Download link
    private string sourceUrl;

    //File name to launch
    private string fileName;

    //Save file name
    private string fileName2;

    #region Functions

    //Function to show download progress
    private void OnWebClientProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        //Make label to show download speed    
        speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.ResolveCaption<string>(2679496298u)));

        //Initialize progress bar
        progressBar2.Value = e.ProgressPercentage;

        //Make Labels to show progress
        percentLabel2.Text = e.ProgressPercentage + Module.ResolveCaption<string>(3623590643u);

        //Make labels to show downloaded size
        sizeLabel2.Text = string.Format(Module.ResolveStatus<string>(486452292u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveFormat<string>(2678186789u)));

        //Save file size
        totalBytes = e.TotalBytesToReceive;
    }

    //Function to finish first download (check size and extract downloaded file)
    private void OnDownloadStopped(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            //Stop Process timer
            ResetStopwatch(stopwatch);

            //Initialize webclient
            webClient = null;

            if (!IsCancelled(e))
            {
                //Check if whole file was downloaded
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(376930004u), fileName2))) == totalBytes)
                {
                    //Extract file
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(OnExtractWork));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted));
                    RunWorkerAsyncNow(worker);
                }
                else if (buttonIndex28 < 2)
                {
                    //Retry download
                    buttonIndex28++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3824352338u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(1435806209u)), true);
                    }
                    SetControlText(statusLabel, Module.ResolveText<string>(650935935u));
                    SetControlEnabled(buttonLogScrollDown, true);
                    PerformButtonClick(buttonLogScrollDown);
                    SetControlEnabled(buttonLogScrollDown, false);
                }
                else
                {
                    //Send error message
                    ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    buttonIndex28 = 0;

                    //Reset progress bar
                    SetProgressValue(progressBar2, 0);

                    //Remove Labels to show progress
                    SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                    SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                    SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
                    SetControlText(statusLabel, "");

                    //Re enable start button
                    SetControlEnabled(buttonLogScrollDown, true);
                }
            }
            else if (!HasInternetConnection())
            {
                //Send message
                ShowMessage(Module.ResolvePath<string>(2651502666u));

                //Reset progress bar
                SetProgressValue(progressBar2, 0);

                //Remove Labels to show progress
                SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");

                //Re enable start button
                SetControlEnabled(buttonLogScrollDown, true);
            }
            else
            {
                //Send message
                ShowMessage(Module.ResolveText<string>(2026057585u));

                //Reset progress bar
                SetProgressValue(progressBar2, 0);

                //Remove Labels to show progress
                SetControlText(sizeLabel2, Module.ResolveCaption<string>(1811476046u));
                SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");

                //Re enable start button
                SetControlEnabled(buttonLogScrollDown, true);
            }
        }
        //If error occurs
        catch (Exception ex)
        {
            //Initialize webclient
            webClient = null;

            //Send error message
            ShowMessage(GetExceptionMessage(ex));

            //Re enable start button
            SetControlEnabled(buttonLogScrollDown, true);
        }
    }

    //Function to open website
    private void OnWebsiteClicked(object sender, EventArgs e)
    {
        try
        {
            //Open site
            LaunchProcessWithArgs(Module.ResolvePath<string>(1206607616u), Module.ResolveCaption<string>(4068817985u));
        }
        //If error occurs
        catch (Exception ex)
        {
            //Send error message
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    //Function to verify installation
    private void OnVerifyInstallClicked(object sender, EventArgs e)
    {
        try
        {
            //Check if windows is XP
            if (IsWindowsXp())
            {
                //Send error message
                ShowMessageWithDefault(Module.ResolveStatus<string>(2584304776u), Module.ResolveCaption<string>(4291458166u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                //Start tool
                LaunchProcessWithArgs(Module.ResolveFormat<string>(1859809589u), Module.ResolveText<string>(1335441563u));
            }
        }
        //If error occurs
        catch (Exception ex)
        {
            //Send error message
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    //Function to open contact page
    private void OnContactClicked(object sender, EventArgs e)
    {
        try
        {
            //Open contact hyperlink
            LaunchProcessWithArgs(Module.ResolvePath<string>(1206607616u), Module.ResolvePath<string>(80280737u));
        }
        //If error occurs
        catch (Exception ex)
        {
            //Send error message
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    //Function to seek confirmation and start tool
    private void OnConfirmExitClicked(object sender, EventArgs e)
    {
        try
        {
            //Check if windows is XP
            if (IsWindowsXp())
            {
                //Seek confimation 
                DialogResult result = ShowMessageWithDefault(Module.ResolveStatus<string>(3428365758u), Module.ResolveFormat<string>(680066920u), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Yes)
                {
                    //Start tool
                    LaunchProcessWithArgs(Module.ResolveFormat<string>(1859809589u), Module.ResolveCaption<string>(782748891u));
                }
                else if (result == DialogResult.No)
                {
                    //Enable button
                    SetControlEnabled(buttonDiskRefresh, true);
                }
            }
            else
            {
                //Start tool
                LaunchProcessWithArgs(Module.ResolveText<string>(1112875394u), Module.ResolveFormat<string>(3817513717u));
            }
        }
        //If error occurs
        catch (Exception ex)
        {
            //Send error message
            ShowMessage(GetExceptionMessage(ex));
        }
    }
    
    //Function to check requirements
    private void OnCheckRequirementsClicked(object sender, EventArgs e)
    {
        try
        {
            //Check if windows is XP
            if (IsWindowsXp())
            {
                //Send message
                ShowMessageWithDefault(Module.ResolveFormat<string>(361604908u), Module.ResolveText<string>(3970584551u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                //Start tool
                LaunchProcessWithArgs(Module.ResolveFormat<string>(419620170u), Module.ResolvePath<string>(4212047102u));
            }
        }
        //If error occurs
        catch (Exception ex)
        {
            //Send error message
            ShowMessage(GetExceptionMessage(ex));
        }
    }
    
    //Function to open help
    private void OnOpenHelpClicked(object sender, EventArgs e)
    {
        try
        {
            //Open help
            LaunchProcess(Module.ResolveStatus<string>(2753316174u));
        }
        //If error occurs
        catch (Exception ex)
        {
            //Send error message
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    //Function to download file
    private void OnStartDownloadClicked(object sender, EventArgs e)
    {
        try
        {
            //Check if a download is already running
            if (IsDownloading())
            {
                //Send error message
                ShowMessageWithDefault(Module.ResolveCaption<string>(2251121290u), Module.ResolvePath<string>(2715133849u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            //Close running instances
            Process[] processes = GetProcessesNamed(Module.ResolvePath<string>(221492476u));
            for (int index = 0; index < processes.Length; index++)
            {
                KillProcess(processes[index]);
            }

            while (true)
            {
                //Disable start button
                SetControlEnabled(actionButton2, false);

                //Read settings
                ReadPrimaryConfig(Module.ResolveText<string>(289839202u));

                //Create download folder
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2811868551u))))
                {
                    CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3883312130u)));
                    break;
                }

                //Check if file already exists
                if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1002571513u), fileName)))
                {
                    break;
                }

                //Seek confimation 
                DialogResult result = ShowMessageWithDefault(Module.ResolveFormat<string>(1514799783u), Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.No)
                {
                    //Start existing file
                    SetControlEnabled(actionButton2, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(2717676370u), fileName));
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    //Re enable start button
                    SetControlEnabled(actionButton2, true);
                    return;
                }

                //Remove existing files
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1949663510u)), true);
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3883312130u)));
            }

            //Check if download link can be reached
            if (!CanOpenUrl(sourceUrl))
            {
                //Send error message
                ShowMessageFull(ConcatFourStrings(Module.ResolveCaption<string>(1563477834u), GetNewLine(), GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveCaption<string>(3626408202u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveCaption<string>(3939157251u));

                //Re enable start button
                SetControlEnabled(actionButton2, true);
                return;
            }

            //Download file
            WebClient client = webClient = CreateWebClient();//Initialize webclient

            try
            {
                //Start download events
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadFinished));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged3));

                //Start timer
                StartStopwatch(stopwatch);

                //Download file
                DownloadFileAsyncToPath(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(3079301476u), fileName2));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        //If error occurs
        catch (Exception ex)
        {
            //Initialize webclient
            webClient = null;

            //Send error message
            ShowMessage(GetExceptionMessage(ex));

            //Re enable start button
            SetControlEnabled(actionButton2, true);
        }
    }

    //Function to show download progress
    private void OnDownloadProgressChanged3(object sender, DownloadProgressChangedEventArgs e)
    {
        //Make label to show download speed    
        speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.ResolveText<string>(198162067u)));

        //Initialize progress bar
        progressBar2.Value = e.ProgressPercentage;

        //Make Labels to show progress
        percentLabel2.Text = e.ProgressPercentage + Module.ResolveStatus<string>(1051450270u);

        //Make labels to show downloaded size
        sizeLabel2.Text = string.Format(Module.ResolveStatus<string>(486452292u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolvePath<string>(2712385200u)));

        //Save file size
        totalBytes = e.TotalBytesToReceive;
    }

    //Function to finish download (check size and extract downloaded file)
    private void OnDownloadFinished(object sender, AsyncCompletedEventArgs e)
    {
        //Complete file save
        try
        {
            //Stop timer
            ResetStopwatch(stopwatch);

            //Initialize webclient
            webClient = null;

            if (!IsCancelled(e))
            {
                //Check if whole file was downloaded
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(1513268612u), fileName2))) != totalBytes)
                {
                    if (buttonIndex29 >= 2)
                    {
                        //Send error message
                        ShowMessageWithDefault(Module.ResolvePath<string>(1674633473u), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                        //Initialize retry counter
                        buttonIndex29 = 0;

                        //Reset progress bar
                        SetProgressValue(progressBar2, 0);

                        //Remove Labels to show progress
                        SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                        SetControlText(speedLabel2, Module.ResolveStatus<string>(1391431720u));
                        SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                        SetControlText(statusLabel, "");

                        //Enable start button
                        SetControlEnabled(actionButton2, true);
                    }
                    else
                    {
                        //Retry download
                        buttonIndex29++;
                        if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1949663510u))))
                        {
                            DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3883312130u)), true);
                        }
                        SetControlText(statusLabel, Module.ResolveStatus<string>(4055759513u));
                        SetControlEnabled(actionButton2, true);
                        PerformButtonClick(actionButton2);
                        SetControlEnabled(actionButton2, false);
                    }
                }
                else
                {
                    //Extract file
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(OnExtractWork2));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted2));
                    RunWorkerAsyncNow(worker);
                }
            }
            else if (!HasInternetConnection())
            {
                //Send message
                ShowMessage(Module.ResolveFormat<string>(1000069815u));

                //Reset progress bar
                SetProgressValue(progressBar2, 0);

                //Remove Labels to show progress
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolveFormat<string>(601370371u));
                SetControlText(percentLabel2, Module.ResolveCaption<string>(2262391526u));
                SetControlText(statusLabel, "");

                //Enable start button
                SetControlEnabled(actionButton2, true);
            }
            else
            {
                //Send message
                ShowMessage(Module.ResolvePath<string>(944043065u));

                //Reset progress bar
                SetProgressValue(progressBar2, 0);

                //Remove Labels to show progress
                SetControlText(sizeLabel2, Module.ResolveText<string>(3925255183u));
                SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");

                //Enable start button
                SetControlEnabled(actionButton2, true);
            }
        }
        //If error occurs
        catch (Exception ex)
        {
            //Initialize webclient
            webClient = null;

            //Send error message
            ShowMessage(GetExceptionMessage(ex));

            //Re enable start button
            SetControlEnabled(actionButton2, true);
        }
    }

    //Function to launch tool
    private void OnLaunchClicked(object sender, EventArgs e)
    {
        try
        {
            //Check if windows is XP or Vista
            if (IsWindowsXp() || IsWindowsVista())
            {
                //Send error message
                ShowMessageWithDefault(Module.ResolvePath<string>(2321939899u), Module.ResolveStatus<string>(1286774753u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                //Start tool
                LaunchProcessWithArgs(Module.ResolveFormat<string>(685933427u), Module.ResolveFormat<string>(287233983u));
            }
        }
        //If error occurs
        catch (Exception ex)
        {
            //Send error message
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    #endregion
}
