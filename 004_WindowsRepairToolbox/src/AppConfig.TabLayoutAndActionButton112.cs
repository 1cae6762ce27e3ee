/*
 * Part of the AppConfig form that moves a shared set of panels and labels onto the selected tab,
 * and downloads and launches an external tool. StartDownload chooses between a 32-bit and a 64-bit
 * branch, checks the local tool folder and whether the remote file is newer, then starts an
 * asynchronous WebClient download. OnActionButton112DownloadProgress then updates the speed,
 * percentage and size labels while the download runs. The isBusy flag runs through all of it: when
 * it is set, the code skips prompts and error dialogs and continues by clicking ActionButton052
 * instead.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using Ionic.Zip;
using System.Security.Principal;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;

public partial class AppConfig : Form
{
  /// <summary>
  /// Opens a fixed target through StartProcessByName; the target comes from an encoded string
  /// table.
  /// </summary>
  private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
  {
    StartProcessByName(Module.bn<string>(2375587326u));
  }

  /// <summary>
  /// Hands the same shared controls to the page at the selected tab index, so one set of panels can
  /// serve tabs 0 to 3. Each call reads the selected index again rather than caching it.
  /// </summary>
  private void UpdatePageLayout(object sender, EventArgs e)
  {
    if (GetSelectedTabIndex(this.mainTabs) == 0 || GetSelectedTabIndex(this.mainTabs) == 1 || GetSelectedTabIndex(this.mainTabs) == 2 || GetSelectedTabIndex(this.mainTabs) == 3)
    {
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.stepLabel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.mainPanel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.welcomePanel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.checkPanel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.installPanel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.finishPanel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.errorPanel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.progressPanel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.versionLabel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.summaryPanel);
    }
    // Tabs 1 and 2 also receive the option and status groups and the three download statistics
    // labels. Tab 0 and tab 3 get only the first group of controls.
    if (GetSelectedTabIndex(this.mainTabs) == 1 || GetSelectedTabIndex(this.mainTabs) == 2)
    {
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.optionsGroup);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.statusGroup);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.bytesLabel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.speedLabel);
      AddControl(GetControls(GetTabPage(GetTabPages(this.mainTabs), GetSelectedTabIndex(this.mainTabs))), this.percentLabel);
    }
  }

  private void StartDownload(object sender, EventArgs e)
  {
    try
    {
      // Only one download may run at a time, so if a web client already exists the method warns
      // and stops before changing any state.
      if (HasWebClient())
      {
        ShowMessageBoxWithDefault(Module.bq<string>(3431607647u), Module.bq<string>(2386865041u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        return;
      }
      LoadSetting(Module.bn<string>(2430195859u));
      // In busy mode, a particular stored setting value skips this step entirely and moves
      // straight on to ActionButton052.
      if (this.isBusy && StringEquals(settingValue, Module.bq<string>(1411761389u)))
      {
        PerformButtonClick(this.ActionButton052);
        return;
      }
      // The button stays disabled during the checks and the download. Every early exit below
      // re-enables it, except the busy-mode chains that hand control to ActionButton052.
      SetEnabled(this.ActionButton112, false);
      // On a 32-bit system the method reads one configuration key; otherwise it reads a different
      // one. Both keys are read before toolFileName and downloadUrl are used.
      if (!Is64BitOperatingSystem())
      {
        ReadConfig(Module.bp<string>(1161153434u));
        // If the tool folder is missing, the method creates it and downloads. If the folder exists
        // but the tool file is missing, it rebuilds the folder and downloads.
        if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(4168887088u))))
        {
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(3763674935u)));
        }
        else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(1608348794u), this.toolFileName)))
        {
          DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4168887088u)), true);
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(653715296u)));
        }
        else if (!IsRemoteFileNewerWithReferer(JoinThreeStrings(GetStartupPath(), Module.bm<string>(1608348794u), this.toolFileName), this.downloadUrl, Module.bm<string>(3893517324u)))
        {
          SetEnabled(this.ActionButton112, true);
          if (this.isBusy)
          {
            PerformButtonClick(this.ActionButton052);
            return;
          }
          LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(653715296u)), this.toolFileName);
          return;
        }
        else if (this.isBusy)
        {
          DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1533334792u)), true);
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(653715296u)));
        }
        else
        {
          DialogResult dialogResult = ShowMessageBoxWithDefault(JoinFourStrings(Module.bp<string>(1382428953u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          if (dialogResult == DialogResult.No)
          {
            SetEnabled(this.ActionButton112, true);
            LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(4168887088u)), this.toolFileName);
            return;
          }
          if (dialogResult != DialogResult.Yes)
          {
            SetEnabled(this.ActionButton112, true);
            return;
          }
          DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(4168887088u)), true);
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1533334792u)));
        }
      }
      else
      {
        ReadConfig(Module.bn<string>(2448568229u));
        if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(1533334792u))))
        {
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(3763674935u)));
        }
        else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(1260174282u), this.toolFileName)))
        {
          DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(3763674935u)), true);
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1533334792u)));
        }
        else if (!IsRemoteFileNewerWithReferer(JoinThreeStrings(GetStartupPath(), Module.bn<string>(1363900767u), this.toolFileName), this.downloadUrl, Module.bp<string>(3607833379u)))
        {
          SetEnabled(this.ActionButton112, true);
          if (this.isBusy)
          {
            PerformButtonClick(this.ActionButton052);
            return;
          }
          LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(3763674935u)), this.toolFileName);
          return;
        }
        else if (this.isBusy)
        {
          DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(653715296u)), true);
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(653715296u)));
        }
        else
        {
          DialogResult dialogResult = ShowMessageBoxWithDefault(JoinFourStrings(Module.bq<string>(488592186u), GetNewLine(), GetNewLine(), Module.bq<string>(2222968735u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
          if (dialogResult == DialogResult.No)
          {
            SetEnabled(this.ActionButton112, true);
            LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(3763674935u)), this.toolFileName);
            return;
          }
          if (dialogResult != DialogResult.Yes)
          {
            SetEnabled(this.ActionButton112, true);
            return;
          }
          DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(653715296u)), true);
          CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(653715296u)));
        }
      }
      // The download goes ahead only if the URL can be opened with the given header. If it cannot,
      // the code falls through to the failure handling below.
      if (CanOpenUrlWithHeader(this.downloadUrl, Module.bo<string>(2161950908u)))
      {
        using (this.webClient = CreateWebClient())
        {
          // Three request headers are set before the download starts, and one of them carries
          // targetPath.
          AddNameValue(GetHeaders(this.webClient), Module.bp<string>(511030216u), Module.bp<string>(88182293u));
          AddNameValue(GetHeaders(this.webClient), Module.bq<string>(919301713u), targetPath);
          AddNameValue(GetHeaders(this.webClient), Module.bp<string>(355188660u), Module.bq<string>(433960084u));
          // The completion and progress handlers are attached before the stopwatch starts and
          // before the download begins. This lets the first progress event compute a speed from
          // the time elapsed since this point.
          AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(OnActionButton112DownloadCompleted));
          AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(OnActionButton112DownloadProgress));
          StartStopwatch(this.downloadStopwatch);
          // The download runs asynchronously, so this method returns at once and the completion
          // handler takes over from here.
          StartDownloadFile(this.webClient, CreateUri(this.downloadUrl), JoinStrings(GetStartupPath(), Module.bq<string>(2380132373u)));
        }
        return;
      }
      // If the URL cannot be reached, interactive mode shows an error dialog, while busy mode adds
      // a line to logText and continues the chain.
      if (!this.isBusy)
      {
        ShowMessageBoxExtended(JoinFourStrings(Module.bn<string>(2123418097u), GetNewLine(), GetNewLine(), Module.bm<string>(3166861556u)), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bm<string>(3893517324u));
        SetEnabled(this.ActionButton112, true);
        return;
      }
      SetEnabled(this.ActionButton112, true);
      this.logText = JoinThreeStrings(this.logText, Module.bm<string>(2894365643u), GetNewLine());
      PerformButtonClick(this.ActionButton052);
    }
    catch (Exception ex)
    {
      this.webClient = null;
      if (this.isBusy)
      {
        SetEnabled(this.ActionButton112, true);
        this.logText = JoinThreeStrings(this.logText, Module.bp<string>(2540862014u), GetNewLine());
        PerformButtonClick(this.ActionButton052);
        return;
      }
      ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
      SetEnabled(this.ActionButton112, true);
    }
  }

  /// <summary>
  /// Handles each progress event raised by the web client and refreshes the second set of
  /// statistics labels.
  /// </summary>
  private void OnActionButton112DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
  {
    // Speed is bytes received divided by 1024 and by the elapsed seconds on the stopwatch. For
    // example, 2,048,000 bytes after 4 seconds gives 2000 / 4 = 500. When no time has elapsed yet,
    // double division gives Infinity or NaN rather than throwing.
    this.speedLabel2.Text = string.Format(Module.bq<string>(4141824973u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
    this.progressBar2.Value = e.ProgressPercentage;
    this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
    // The received and total sizes are divided by 1024 twice, so 5,242,880 bytes is shown as 5. A
    // server that sends no length gives a total of -1, which is shown as a small negative value.
    this.bytesLabel2.Text = string.Format(Module.bq<string>(2134287914u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(399911365u)));
    // totalBytes is overwritten on every event, so it keeps the last total the server reported.
    this.totalBytes = e.TotalBytesToReceive;
  }
}
