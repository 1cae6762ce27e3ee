/*
 * Holds the form's update check, its patch download and the handlers for its branding fields. The
 * update click runs in stages: it checks that the server is reachable, reads update.xml, and
 * offers to launch Updater.exe if the app is older. It then reads patch.xml and, when the patch
 * version differs from the local one, starts an asynchronous download of patch.zip. Both XML reads
 * share the SettingsReader field and the remoteVersion and remoteInfo fields, and
 * patchCheckEnabled carries the user's answer from the update prompt into the patch stage. The
 * other handlers keep grey placeholder text in the path and title boxes, save edits through
 * UpdateXmlValue, move focus on Enter and Escape, and replace Images\logo.png.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.Xml;

public partial class AppConfig : Form
{
    private void OnCheckUpdateClick(object sender, EventArgs e)
    {
        // Both the HTTP status check and the ping must succeed before any XML is read; otherwise
        // only the connection error in the outer else is shown.
        if (CheckUrlStatus("https://update.example/") && PingUrl("update.example"))
        {
            try
            {
                SettingsReader = CreateXmlTextReader("https://update.example/update.xml");
                MoveToXmlContent(SettingsReader);
                // Holds the name of the last element opened, so each text node that follows is
                // matched to it. For example, in
                // <update><version>2.1.0</version><info>…</info></update>, the text "2.1.0"
                // arrives while elementName is "version" and becomes remoteVersion.
                string elementName = "";
                // The root element must be named "update"; any other first element is reported as
                // unreadable data and ends the click.
                if (GetXmlNodeType(SettingsReader) == XmlNodeType.Element && StringEquals(GetReaderName(SettingsReader), "update"))
                {
                    while (ReadNode(SettingsReader))
                    {
                        if (GetXmlNodeType(SettingsReader) == XmlNodeType.Element)
                        {
                            elementName = GetReaderName(SettingsReader);
                        }
                        else if (GetXmlNodeType(SettingsReader) == XmlNodeType.Text && XmlReaderHasValue(SettingsReader))
                        {
                            if (StringEquals(elementName, "version"))
                            {
                                remoteVersion = CreateVersion(GetXmlValue(SettingsReader));
                            }
                            else if (StringEquals(elementName, "info"))
                            {
                                remoteInfo = GetXmlValue(SettingsReader);
                            }
                        }
                    }
                }
                else
                {
                    // The reader is closed here before the return, and the finally block runs
                    // after it.
                    if (SettingsReader != null)
                    {
                        CloseXmlReader(SettingsReader);
                    }
                    ShowMessageWithIcon(JoinFourStrings("The update information could not be read.", GetNewLine(), GetNewLine(), "Please try again later."), "Update", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            catch (Exception)
            {
                ShowMessageWithIcon(JoinFourStrings("The update information could not be read.", GetNewLine(), GetNewLine(), "Please try again later."), "Update", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            finally
            {
                if (SettingsReader != null)
                {
                    CloseXmlReader(SettingsReader);
                }
            }

            if (CompareVersions(GetAssemblyVersion(GetAssemblyName(GetCurrentAssembly())), remoteVersion) < 0)
            {
                string caption = "Update";
                string message = JoinFourStrings("A new version is available.", GetNewLine(), GetNewLine(), "Do you want to update now?");
                if (ShowMessageBox(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // If Updater.exe is missing after a Yes, nothing is launched and the method
                    // goes on to the patch check with patchCheckEnabled unchanged.
                    if (FileExists(JoinStrings(GetStartupPath(), "\\Updater.exe")))
                    {
                        try
                        {
                            LaunchProcess(GetStartupPath(), "Updater.exe");
                        }
                        catch (Exception ex)
                        {
                            // A failed launch is only reported; the app still shuts down in the
                            // next block.
                            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        try
                        {
                            // If the normal exit throws, killing the current process is the
                            // fallback. If that also fails, the error is swallowed and execution
                            // falls through into the patch stage.
                            ExitApplication();
                            return;
                        }
                        catch (Exception)
                        {
                            try
                            {
                                KillProcess(GetCurrentProcessHandle());
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                else
                {
                    // Declining the update also turns off the patch stage, which then stops at the
                    // "skipped" message below.
                    patchCheckEnabled = false;
                }
            }
            else
            {
                ShowMessageWithIcon("You are using the latest version.", "Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            // The patch stage also runs after "latest version", because the flag is only cleared
            // when the user declines an update.
            if (!patchCheckEnabled)
            {
                ShowMessageWithIcon("The patch check was skipped.", "Update", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Reachability is checked again because the user may have waited at the prompt for
            // some time.
            if (!CheckUrlStatus("https://update.example/") || !PingUrl("update.example"))
            {
                ShowMessageWithIcon(JoinFourStrings("Could not connect to the update server.", GetNewLine(), GetNewLine(), "The patch server is not reachable."), "Connection error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            try
            {
                string statusUrl = "https://update.example/patch.xml";
                // remoteVersion is cleared so that a patch.xml with no version element leaves it
                // null. The null check before the comparison then skips the download instead of
                // reusing the app version from update.xml.
                remoteVersion = null;
                SettingsReader = CreateXmlTextReader(statusUrl);
                MoveToXmlContent(SettingsReader);
                string statusElementName = "";
                // A root element other than "patch" raises no error here; remoteVersion stays null
                // and the result is reported as "up to date".
                if (GetXmlNodeType(SettingsReader) == XmlNodeType.Element && StringEquals(GetReaderName(SettingsReader), "patch"))
                {
                    while (ReadNode(SettingsReader))
                    {
                        if (GetXmlNodeType(SettingsReader) == XmlNodeType.Element)
                        {
                            statusElementName = GetReaderName(SettingsReader);
                        }
                        else if (GetXmlNodeType(SettingsReader) == XmlNodeType.Text && XmlReaderHasValue(SettingsReader))
                        {
                            if (StringEquals(statusElementName, "version"))
                            {
                                remoteVersion = CreateVersion(GetXmlValue(SettingsReader));
                            }
                            else if (StringEquals(statusElementName, "info"))
                            {
                                remoteInfo = GetXmlValue(SettingsReader);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                ShowMessageWithIcon(JoinFourStrings("The patch information could not be read.", GetNewLine(), GetNewLine(), "Please try again later."), "Patch", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            finally
            {
                if (SettingsReader != null)
                {
                    CloseXmlReader(SettingsReader);
                }
            }

            try
            {
                // config.xml is read again right before localPatchVersion is compared, and again
                // after a finished download.
                ReadConfig("config.xml");
                // The download starts whenever AreVersionsDifferent reports a difference. Null
                // remoteVersion short-circuits to the up-to-date message.
                if (remoteVersion != null && AreVersionsDifferent(ParseVersionString(localPatchVersion), remoteVersion))
                {
                    StartPatchDownload();
                }
                else
                {
                    ShowMessageWithIcon("The patch is up to date.", "Patch", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
        else
        {
            ShowMessageWithIcon(JoinFourStrings("Could not connect to the update server.", GetNewLine(), GetNewLine(), "Please check your internet connection."), "Connection error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    private void StartPatchDownload()
    {
        try
        {
            WebClient client = CreateWebClient();
            // Both handlers are attached before the download is started, so no progress or
            // completion event can be raised before they are attached.
            AddDownloadFileCompletedHandler(client, new AsyncCompletedEventHandler(OnPatchDownloadCompleted));
            AddDownloadProgressHandler(client, new DownloadProgressChangedEventHandler(OnPatchDownloadProgress));
            // The archive is saved as patch.zip in the startup folder. This call returns at once,
            // and the result arrives through OnPatchDownloadCompleted.
            DownloadFileInBackground(client, CreateUri("https://update.example/patch.zip"), JoinStrings(GetStartupPath(), "\\patch.zip"), true);
        }
        catch (Exception ex)
        {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnPatchDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024, then by the seconds on downloadStopwatch. For
        // example, 2,097,152 bytes after 4 s gives 2048 / 4 = "512.00 KB/s". With zero elapsed
        // seconds the double division gives Infinity rather than throwing.
        speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Both byte counts are divided by 1024 twice. For example, 5,242,880 bytes shows as "5.00
        // MB".
        bytesLabel2.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
    }

    private void OnPatchDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and progress bar are reset on every completion, whether the download
            // was cancelled, failed or succeeded.
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar2, 0);
            // A cancelled download is reported as a lost connection when no internet is available,
            // and as a plain cancellation otherwise.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault("The download failed: no internet connection.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault("The download was cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            // The labels are cleared in every outcome before the result is reported.
            SetControlText(bytesLabel2, "0 MB");
            SetControlText(speedLabel2, "0 KB/s");
            SetControlText(percentLabel2, "0%");
            SetControlText(messageLabel, "");
            // Cancellation is excluded so that a cancelled download does not also show its error
            // text.
            if (!IsCancelled(e) && e.Error != null)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(e.Error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else if (!IsCancelled(e))
            {
                ShowMessageWithIcon("The patch was downloaded.", "Patch", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // After success, the config is reloaded so the version label shows the patch
                // version now on disk.
                ReadConfig("config.xml");
                SetControlText(versionLabel2, ObjectToString(ParseVersionString(localPatchVersion)));
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnPathBoxLeave(object sender, EventArgs e)
    {
        // An empty box gets the grey "Path..." placeholder back, and nothing is saved.
        if (GetStringLength(GetControlText(pathBox)) == 0)
        {
            SetControlText(pathBox, "Path...");
            SetForeColor(pathBox, Color.LightGray);
            return;
        }

        try
        {
            // Text equal to the placeholder is never written to the "path" setting, even when the
            // user typed it.
            if (StringNotEquals(GetControlText(pathBox), "Path..."))
            {
                UpdateXmlValue("path", GetControlText(pathBox));
            }
        }
        catch (Exception exc)
        {
            // If saving fails, the error is shown and the box is reset to the placeholder.
            ShowMessageBoxWithDefault(GetExceptionMessage(exc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetForeColor(pathBox, Color.LightGray);
            SetControlText(pathBox, "Path...");
        }
    }

    private void OnPathBoxEnter(object sender, EventArgs e)
    {
        // Only the placeholder is cleared on focus; real text stays so the user can edit it.
        if (StringEquals(GetControlText(pathBox), "Path..."))
        {
            SetControlText(pathBox, "");
            SetForeColor(pathBox, Color.Black);
        }
    }

    private void OnTargetBoxLeave(object sender, EventArgs e)
    {
        if (GetStringLength(GetControlText(statusBox)) == 0)
        {
            SetControlText(statusBox, "Title...");
            SetForeColor(statusBox, Color.LightGray);
            return;
        }

        try
        {
            // Valid title text is copied into the form caption and saved as the "title" setting.
            if (StringNotEquals(GetControlText(statusBox), "Title..."))
            {
                SetControlText(this, GetControlText(statusBox));
                UpdateXmlValue("title", GetControlText(statusBox));
            }
        }
        catch (Exception exc)
        {
            ShowMessageBoxWithDefault(GetExceptionMessage(exc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetForeColor(statusBox, Color.LightGray);
            SetControlText(statusBox, "Title...");
            // On failure, the caption is reset along with the box, so the two stay the same.
            SetControlText(this, "Title...");
        }
    }

    private void OnTargetBoxEnter(object sender, EventArgs e)
    {
        if (StringEquals(GetControlText(statusBox), "Title..."))
        {
            // Clearing the placeholder raises TextChanged, which empties the form caption until
            // the user types.
            SetControlText(statusBox, "");
            SetForeColor(statusBox, Color.Black);
        }
    }

    private void OnTargetBoxTextChanged(object sender, EventArgs e)
    {
        // This mirrors every edit into the caption, including the placeholder text set on leave.
        // An empty box therefore leaves "Title..." as the caption.
        SetControlText(this, GetControlText(statusBox));
    }

    private void OnInputKeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Return)
        {
            FocusControl(inputBox);
            // Suppressing the key press stops the key from reaching the control as a character and
            // stops the default beep.
            SetSuppressKeyPress(e, true);
            SetHandled(e, true);
        }
        else if (GetKeyCode(e) == Keys.Escape)
        {
            FocusControl(logTab);
            SetSuppressKeyPress(e, true);
            SetHandled(e, true);
        }
    }

    private void OnPathKeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Return)
        {
            // Enter moves focus away, which raises the path box's Leave handler and saves the
            // value. Unlike Escape, the key press is not suppressed.
            FocusControl(logTab);
        }
        if (GetKeyCode(e) == Keys.Escape)
        {
            // Escape is swallowed here but focus stays in the path box.
            SetSuppressKeyPress(e, true);
            SetHandled(e, true);
        }
    }

    private void OnTargetKeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Return)
        {
            // Moving focus to logTab triggers the title box's Leave handler, so Enter and Escape
            // both commit the title.
            FocusControl(logTab);
            SetSuppressKeyPress(e, true);
            SetHandled(e, true);
        }
        else if (GetKeyCode(e) == Keys.Escape)
        {
            FocusControl(logTab);
            SetSuppressKeyPress(e, true);
            SetHandled(e, true);
        }
    }

    private void OnPickImageClick(object sender, EventArgs e)
    {
        if (ShowCommonDialog(imageFileDialog) == DialogResult.OK)
        {
            try
            {
                string fileName = GetFileName(imageFileDialog);
                // The Images folder is created on first use so the copy below has a target.
                if (!DirectoryExists(JoinStrings(GetStartupPath(), "\\Images")))
                {
                    CreateDirectory(JoinStrings(GetStartupPath(), "\\Images"));
                }
                // Any old logo is deleted first so that the rename below finds no existing
                // logo.png.
                if (FileExists(JoinStrings(GetStartupPath(), "\\Images\\logo.png")))
                {
                    DeleteFile(JoinStrings(GetStartupPath(), "\\Images\\logo.png"));
                }
                // The file is first copied under its own name and then renamed to logo.png, so the
                // chosen image always ends up under one fixed name.
                CopyFile(fileName, JoinThreeStrings(GetStartupPath(), "\\Images\\", GetSafeFileName(imageFileDialog)), true);
                MoveFile(JoinThreeStrings(GetStartupPath(), "\\Images\\", GetSafeFileName(imageFileDialog)), JoinStrings(GetStartupPath(), "\\Images\\logo.png"));

                Bitmap bitmap = CreateBitmapFromFile(JoinStrings(GetStartupPath(), "\\Images\\logo.png"));
                Image image;
                try
                {
                    // The image shown is a copy, and the bitmap loaded from disk is disposed. This
                    // releases the file lock that a file-backed Bitmap holds, so logo.png can be
                    // replaced again later.
                    image = CreateBitmapFromImage(bitmap);
                }
                finally
                {
                    if (bitmap != null)
                    {
                        DisposeObject(bitmap);
                    }
                }
                SetPictureBoxImage(logoBox, image);
                // The window icon comes from Images\logo.ico, which this handler does not write. A
                // missing icon file lands in the catch block after the picture has already
                // changed.
                SetFormIcon(this, LoadIcon(JoinStrings(GetStartupPath(), "\\Images\\logo.ico")));
            }
            catch (Exception ex)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }
    }
}
