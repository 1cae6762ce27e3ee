/*
 * Runs a download-and-launch sequence behind closeButton5 and reports its progress on the form.
 * The click handler first checks that no transfer is running. It then either starts the program
 * already on disk or fetches a newer file, comparing a version read from a response header with
 * the local copy. The file is fetched with an asynchronous WebClient whose progress and completion
 * events update the labels and progress bar. On completion, a file whose length matches the
 * reported total starts a background worker; otherwise the whole click is replayed up to two more
 * times. When isBusy is set, prompts are replaced by log lines and control passes to
 * ActionButton39.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
   private void OnCloseButton5Click(object sender, EventArgs e)
   {
      bool outdated = false;
      try
      {
         #region Download In Progress Check
         // A second click while a transfer is under way only gets a warning, so two clients never
         // write the same file at once.
         if (HasWebClient())
         {
            ShowMessageBoxWithDefault(Module.bn<string>(619667536u), Module.bm<string>(2888617941u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            return;
         }
         #endregion

         LoadSetting(Module.bp<string>(3531129125u));
         // In busy mode with this setting, the download step is skipped and the sequence moves
         // straight on to ActionButton39.
         if (isBusy && StringEquals(settingValue, Module.bm<string>(372318673u)))
         {
            PerformButtonClick(ActionButton39);
            return;
         }

         // Setup controls
         SetEnabled(closeButton5, false);
         ReadConfig(Module.bo<string>(4235417278u));

         // The flag is true when either of the two local files is missing. In that case the
         // version check and the prompt are skipped and the code goes straight to fetching a fresh
         // copy.
         bool download = !FileExists(JoinStrings(GetStartupPath(), Module.bo<string>(1642623311u))) || !FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(704808320u)));
         if (!download)
         {
            if (IsInternetAvailable())
            {
               WebClient client;
               // The field holds the client while it is in use and is cleared afterwards, so other
               // code can tell that a request is running.
               webClient = client = CreateWebClient();
               using (client)
               {
                  string version = string.Empty;
                  HttpWebRequest request = (HttpWebRequest)CreateWebRequest(downloadUrl);
                  // With redirects off, the headers read next belong to the first response and not
                  // to whatever it points at.
                  SetAllowAutoRedirect(request, false);
                  WebResponse response = GetWebResponse(request);
                  version = GetNameValue(GetResponseHeaders(response), Module.bm<string>(1137557162u));
                  CloseResponse(response);
                  // Only a header value that matches the pattern is compared with the local file;
                  // any other value leaves outdated false, so the local copy is used.
                  if (IsSuccess(MatchRegex(CreateRegex(Module.bn<string>(2927067928u)), version)))
                  {
                     outdated = IsFileOutdated(JoinStrings(GetStartupPath(), Module.bo<string>(55319752u)), version);
                  }
               }
               webClient = null;
            }

            // A current local copy is reused. In busy mode it is handed to ActionButton39;
            // otherwise a text file is adjusted and the program is started.
            if (!outdated)
            {
               if (isBusy)
               {
                  SetEnabled(closeButton5, true);
                  PerformButtonClick(ActionButton39);
                  return;
               }
               string[] lines = ReadAllLines(JoinStrings(GetStartupPath(), Module.bp<string>(297133418u)));
               // The first line is replaced with a value built around the startup path. The result
               // is written to a file named by a different key than the one read.
               lines[0] = JoinThreeStrings(Module.bp<string>(2785327799u), GetStartupPath(), Module.bp<string>(916283230u));
               WriteAllLines(JoinStrings(GetStartupPath(), Module.bm<string>(4064297191u)), lines);
               SetEnabled(closeButton5, true);
               ProcessStartInfo startInfo = CreateProcessStartInfo();
               SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
               SetFileName(startInfo, JoinStrings(GetStartupPath(), Module.bp<string>(297133418u)));
               StartProcess(startInfo);
               return;
            }

            if (!isBusy)
            {
               // Yes deletes both local files and falls through to a fresh download. No patches
               // the first line of the text file in place and starts the existing program. Cancel
               // or closing the box only re-enables the button.
               DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bp<string>(1382428953u), GetNewLine(), GetNewLine(), Module.bp<string>(3718998190u)), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
               if (answer == DialogResult.No)
               {
                  string[] lines = ReadAllLines(JoinStrings(GetStartupPath(), Module.bq<string>(179070683u)));
                  lines[0] = JoinThreeStrings(Module.bq<string>(3907133576u), GetStartupPath(), Module.bp<string>(916283230u));
                  WriteAllLines(JoinStrings(GetStartupPath(), Module.bq<string>(179070683u)), lines);
                  SetEnabled(closeButton5, true);
                  ProcessStartInfo startInfo = CreateProcessStartInfo();
                  SetWindowStyle(startInfo, ProcessWindowStyle.Normal);
                  SetFileName(startInfo, JoinStrings(GetStartupPath(), Module.bo<string>(1642623311u)));
                  StartProcess(startInfo);
                  return;
               }
               if (answer != DialogResult.Yes)
               {
                  SetEnabled(closeButton5, true);
                  return;
               }
               DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(704808320u)));
               DeleteFile(JoinStrings(GetStartupPath(), Module.bp<string>(297133418u)));
            }
         }

         #region Website Availability Check
         // The same URL serves as an availability probe before the real transfer begins; a failed
         // probe ends the attempt here.
         if (!DownloadFile(downloadUrl))
         {
            if (!isBusy)
            {
               ShowMessageBoxExtended(JoinFourStrings(Module.bq<string>(1862668920u), GetNewLine(), GetNewLine(), Module.bp<string>(2118014091u)), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(2814876915u));
               SetEnabled(closeButton5, true);
               return;
            }
            SetEnabled(closeButton5, true);
            // In busy mode, the failure is recorded as a line in logText instead of a dialog, and
            // the sequence continues with ActionButton39.
            logText = JoinThreeStrings(logText, Module.bm<string>(41825808u), GetNewLine());
            PerformButtonClick(ActionButton39);
            return;
         }
         #endregion

         // The output folder is created when missing, before any transfer starts.
         if (!DirectoryExists(outputPath))
         {
            CreateDirectory(outputPath);
         }

         WebClient downloader;
         webClient = downloader = CreateWebClient();
         using (downloader)
         {
            HttpWebRequest request = (HttpWebRequest)CreateWebRequest(downloadUrl);
            SetAllowAutoRedirect(request, false);
            WebResponse response = GetWebResponse(request);
            // This header, taken from the unredirected response, supplies both the address to
            // download and, through the pattern below, the local file name.
            string location = GetNameValue(GetResponseHeaders(response), Module.bn<string>(1657544175u));
            CloseResponse(response);
            Match match = MatchRegex(CreateRegex(Module.bm<string>(132657779u)), location);
            if (IsSuccess(match))
            {
               // The matched text becomes downloadFileName. The completion handler uses it to
               // find, check and delete the saved file.
               downloadFileName = ObjectToString(match);
               AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCloseButton5DownloadCompleted));
               AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCloseButton5DownloadProgress));
               // The stopwatch has to start before the transfer, because the progress handler
               // divides by its elapsed time.
               StartStopwatch(downloadStopwatch);
               StartDownloadFile(webClient, CreateUri(location), JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName));
            }
            else
            {
               // When no file name can be taken from the header, nothing is downloaded and the
               // button is simply re-enabled.
               webClient = null;
               SetEnabled(closeButton5, true);
            }
         }
      }
      catch (Exception ex)
      {
         // Any failure clears the client reference first, so later clicks are not blocked by the
         // in-progress check.
         webClient = null;
         if (isBusy)
         {
            SetEnabled(closeButton5, true);
            logText = JoinThreeStrings(logText, Module.bo<string>(3071790976u), GetNewLine());
            PerformButtonClick(ActionButton39);
         }
         else
         {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
         }
         // Setup controls
         SetEnabled(closeButton5, true);
      }
   }

   private void OnCloseButton5DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
   {
      // Speed is bytes divided by 1024 and by elapsed seconds. For example, 2,097,152 bytes after
      // 4 seconds shows 512.
      speedLabel.Text = string.Format(Module.bo<string>(2715426537u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bq<string>(564193050u)));
      progressBar.Value = e.ProgressPercentage;
      percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
      // Both sizes are shown in mebibytes. For example, 5,242,880 received of 10,485,760 gives 5
      // and 10.
      bytesLabel.Text = string.Format(Module.bo<string>(122632570u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(249954954u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3720916945u)));
      // The reported total is kept so the completion handler can check the saved file's length
      // against it.
      totalBytes = e.TotalBytesToReceive;
   }

   private void OnCloseButton5DownloadCompleted(object sender, AsyncCompletedEventArgs e)
   {
      try
      {
         // The client is cleared first, so the retry below and later clicks pass the in-progress
         // check.
         webClient = null;
         ResetStopwatch(downloadStopwatch);

         if (IsCancelled(e))
         {
            // A cancelled transfer is handled in one of two ways. If the connection is gone, one
            // message is shown; if it is still up, another. Either way the partial file is deleted
            // and the labels and progress bar are reset.
            if (!IsInternetAvailable())
            {
               ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
               if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName)))
               {
                  DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), downloadFileName));
               }
               SetEnabled(closeButton5, true);
               SetProgressValue(progressBar, 0);
               SetControlText(bytesLabel, Module.bm<string>(2440205788u));
               SetControlText(speedLabel, Module.bp<string>(2562673335u));
               SetControlText(percentLabel, Module.bn<string>(26204178u));
               if (isBusy)
               {
                  SetControlText(statusGroup, Module.bn<string>(485471609u));
                  // In busy mode, the whole interface is reset as well as the status text.
                  ResetInterface();
               }
               else
               {
                  SetControlText(statusGroup, Module.bp<string>(1997687195u));
               }
            }
            else if (IsInternetAvailable())
            {
               ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
               if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), downloadFileName)))
               {
                  DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bq<string>(2282021231u), downloadFileName));
               }
               SetEnabled(closeButton5, true);
               SetProgressValue(progressBar, 0);
               SetControlText(bytesLabel, Module.bq<string>(536491620u));
               SetControlText(speedLabel, Module.bm<string>(3354273200u));
               SetControlText(percentLabel, Module.bq<string>(1390021869u));
               if (isBusy)
               {
                  SetControlText(statusGroup, Module.bp<string>(1850278463u));
                  ResetInterface();
               }
               else
               {
                  SetControlText(statusGroup, Module.bo<string>(1483101844u));
               }
            }
            return;
         }

         // The transfer counts as complete only when the file on disk has exactly the length the
         // progress events reported.
         if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), downloadFileName))) == totalBytes)
         {
            closeButton5Retries = 0;
            SetProgressValue(progressBar, 100);
            SetControlText(statusGroup, Module.bp<string>(4145333264u));
            // Setup continues on a background worker so the form stays responsive.
            // OnLaunchCompleted handles its result.
            BackgroundWorker worker = CreateBackgroundWorker();
            AddDoWorkHandler(worker, new DoWorkEventHandler(RunSetupWork));
            AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnLaunchCompleted));
            StartWorkerAsync(worker);
            return;
         }

         // A length mismatch triggers a retry that replays the whole click handler. The counter
         // goes to 1 and then 2, so a third mismatch ends with an error: three attempts in all.
         if (closeButton5Retries < 2)
         {
            closeButton5Retries++;
            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName)))
            {
               DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName));
            }
            SetControlText(statusGroup, Module.bo<string>(3086719578u));
            // The button is enabled before the simulated click so the click handler runs again.
            SetEnabled(closeButton5, true);
            PerformButtonClick(closeButton5);
            // If the replayed click started a new transfer, the button is disabled again until
            // that transfer finishes.
            if (HasWebClient())
            {
               SetEnabled(closeButton5, false);
            }
            return;
         }

         if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), downloadFileName)))
         {
            DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(378404288u), downloadFileName));
         }
         if (!isBusy)
         {
            ShowMessageBoxWithDefault(Module.bn<string>(2312222557u), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
         }
         else
         {
            SetEnabled(closeButton5, true);
            SetControlText(statusGroup, Module.bn<string>(485471609u));
            logText = JoinThreeStrings(logText, Module.bn<string>(4196591681u), GetNewLine());
            PerformButtonClick(ActionButton39);
         }
         // Once retries are used up, the counter goes back to 0 so the next manual click gets a
         // fresh set of attempts.
         closeButton5Retries = 0;
         SetEnabled(closeButton5, true);
         if (!isBusy)
         {
            SetControlText(statusGroup, Module.bn<string>(1787791933u));
         }
         else
         {
            SetControlText(statusGroup, Module.bo<string>(1620230408u));
         }
         SetProgressValue(progressBar, 0);
         SetControlText(bytesLabel, Module.bm<string>(2440205788u));
         SetControlText(speedLabel, Module.bq<string>(3950612616u));
         SetControlText(percentLabel, Module.bq<string>(1390021869u));
      }
      catch (Exception ex)
      {
         // Exceptions here get the same treatment as in the click handler, plus a full reset of
         // the retry counter and the progress display.
         webClient = null;
         if (isBusy)
         {
            SetEnabled(closeButton5, true);
            logText = JoinThreeStrings(logText, Module.bo<string>(3071790976u), GetNewLine());
            PerformButtonClick(ActionButton39);
         }
         else
         {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
         }
         SetEnabled(closeButton5, true);
         closeButton5Retries = 0;
         if (!isBusy)
         {
            SetControlText(statusGroup, Module.bn<string>(1787791933u));
         }
         else
         {
            SetControlText(statusGroup, Module.bq<string>(3251548352u));
         }
         SetProgressValue(progressBar, 0);
         SetControlText(bytesLabel, Module.bn<string>(3163523109u));
         SetControlText(speedLabel, Module.bn<string>(3275398497u));
         SetControlText(percentLabel, Module.bo<string>(2442420873u));
      }
   }
}
