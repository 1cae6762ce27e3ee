/*
 * Runs an update check and file download from the form, then handles several text box events.
 * CheckAndInstallUpdate reads two remote XML documents into the shared AppVersion and DeviceName
 * fields and may offer to start a process and exit. It stops early if IsEnabledFlag is false. If
 * LoadConfig's version differs from the fetched one, it calls StartDownload5. StartDownload5
 * starts an async WebClient download whose progress and completion handlers share the stopwatch
 * field and update the same labels. The remaining handlers swap hint text in and out of two text
 * boxes, save the input to a file and move focus on Enter or Escape.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualBasic.CompilerServices;

public partial class DownloadForm : Form
{
    void CheckAndInstallUpdate(object sender, EventArgs e)
    {
        //auto update
        if (!UrlContains(Module.bz<string>(3109895864u)) || !TryFetchUrl(Module.cb<string>(1730049064u)))
        {
            ShowMessage(JoinFourStrings(Module.bx<string>(3174049708u), GetNewLine(), GetNewLine(), Module.cc<string>(374749200u)), Module.cb<string>(3552569439u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        try
        {
            string updateUrl = Module.bz<string>(3109895864u);
            XmlReader = CreateXmlTextReader(updateUrl);
            // The root element is checked right after this call, so a document with the wrong root
            // is rejected here and never walked.
            MoveToXmlContent(XmlReader);
            string elementName = "";
            if (XmlReader.NodeType != XmlNodeType.Element || !AreEqual(GetElementName(XmlReader), Module.ca<string>(910415751u)))
            {
                // The reader is closed here before the early return; the finally block below
                // closes it again on every path out of the try.
                if (XmlReader != null)
                {
                    XmlReader.Close();
                }
                ShowMessage(JoinFourStrings(Module.bz<string>(1303748675u), GetNewLine(), GetNewLine(), Module.ca<string>(357642217u)), Module.ca<string>(1574352137u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // Remembers the name of the last opened element and matches each non-empty text node
            // against it. The name is not cleared on end elements, so text is attributed to the
            // most recently opened element.
            while (XmlReader.Read())
            {
                if (XmlReader.NodeType == XmlNodeType.Element)
                {
                    elementName = GetElementName(XmlReader);
                }
                else if (XmlReader.NodeType == XmlNodeType.Text && HasXmlValue(XmlReader))
                {
                    if (AreEqual(elementName, Module.ca<string>(4167071476u)))
                    {
                        AppVersion = ParseVersion(GetXmlValue(XmlReader));
                    }
                    else if (AreEqual(elementName, Module.bz<string>(399013785u)))
                    {
                        DeviceName = GetXmlValue(XmlReader);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any parse or network exception ends the whole method after the message, so no
            // version comparison or download happens.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            return;
        }
        finally
        {
            if (XmlReader != null)
            {
                XmlReader.Close();
            }
        }
        // Compares the running assembly's version with the AppVersion read from the feed. A
        // negative result leads to the install prompt; otherwise an information message is shown
        // and the method carries on.
        if (CompareVersions(GetAssemblyVersion(GetAssemblyName(GetExecutingAssembly())), AppVersion) < 0)
        {
            string caption = Module.cb<string>(2494643645u);
            string text = Module.ca<string>(2223009443u);
            if (ShowMessageBox(this, text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The process is started before exiting. If ExitApplication throws, the current
                // process is killed instead, and any failure of that is swallowed.
                StartProcessPath(Module.cb<string>(1581763357u));
                try
                {
                    ExitApplication();
                }
                catch (Exception)
                {
                    try
                    {
                        KillProcess(GetCurrentProcess());
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            else
            {
                // Declining the prompt clears IsEnabledFlag, and the check just below then ends
                // the method with a message.
                IsEnabledFlag = false;
            }
        }
        else
        {
            ShowMessage(Module.ca<string>(3872559664u), Module.cc<string>(3853257686u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        if (!IsEnabledFlag)
        {
            ShowMessage(Module.bz<string>(4037511032u), Module.cc<string>(88762138u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
        }
        if (!UrlContains(Module.bz<string>(4276941677u)) || !TryFetchUrl(Module.cb<string>(3056185211u)))
        {
            ShowMessage(JoinFourStrings(Module.cb<string>(496453909u), GetNewLine(), GetNewLine(), Module.bx<string>(1036393178u)), Module.bz<string>(160212905u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return;
        }
        try
        {
            // Reuses the shared XmlReader field and the same AppVersion and DeviceName fields, so
            // values from the first document are overwritten wherever this one supplies them.
            string configUrl = Module.cb<string>(3056185211u);
            XmlReader = CreateXmlTextReader(configUrl);
            MoveToXmlContent(XmlReader);
            string nodeName = "";
            // Unlike the first document, a wrong root here is skipped silently and the earlier
            // field values are kept.
            if (XmlReader.NodeType == XmlNodeType.Element && AreEqual(GetElementName(XmlReader), Module.cc<string>(2186263841u)))
            {
                while (XmlReader.Read())
                {
                    if (XmlReader.NodeType == XmlNodeType.Element)
                    {
                        nodeName = GetElementName(XmlReader);
                    }
                    else if (XmlReader.NodeType == XmlNodeType.Text && HasXmlValue(XmlReader))
                    {
                        if (AreEqual(nodeName, Module.cb<string>(1115879792u)))
                        {
                            AppVersion = ParseVersion(GetXmlValue(XmlReader));
                        }
                        else if (AreEqual(nodeName, Module.bx<string>(1025162186u)))
                        {
                            DeviceName = GetXmlValue(XmlReader);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            return;
        }
        finally
        {
            if (XmlReader != null)
            {
                XmlReader.Close();
            }
        }
        try
        {
            LoadConfig(Module.bx<string>(3376207564u));
            // The version from LoadConfig's ConfigValueFive is checked against the fetched
            // AppVersion. A download starts only when IsVersionDifferent returns true; otherwise
            // an information message is shown.
            if (IsVersionDifferent(ParseVersion2(ConfigValueFive), AppVersion))
            {
                StartDownload5();
            }
            else
            {
                ShowMessage(Module.bz<string>(85604467u), Module.cc<string>(88762138u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    void StartDownload5()
    {
        //start download client
        try
        {
            // Both handlers are attached before DownloadFileAsync so that no progress or
            // completion event is missed. The stopwatch is started here so the speed shown is
            // measured from the start of this download.
            WebClient client = CreateWebClient();
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted45);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress10);
            stopwatch.Start();
            // The third argument is the userToken of DownloadFileAsync and is passed back
            // unchanged in the event args. The target file sits under the startup path.
            client.DownloadFileAsync(CreateUri(Module.cc<string>(1242559271u)), JoinPaths(GetStartupPath(), Module.bx<string>(3321936629u)), true);
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Speed is BytesReceived / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
    /// gives 512. The division is done in double, so an elapsed time of zero gives infinity or NaN
    /// rather than an exception.
    /// </summary>
    void OnDownloadProgress10(object sender, DownloadProgressChangedEventArgs e)
    {
        //Download progress
        speedLabel2.Text = string.Format(Module.ca<string>(74200193u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.ca<string>(2760503897u)));
        // ProgressPercentage runs from 0 to 100, which fits a progress bar with the default range.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cb<string>(1807859226u);
        // Both sizes are bytes / 1024 / 1024. For example, 2,097,152 bytes gives 2 and 5,242,880
        // gives 5.
        sizeLabel.Text = string.Format(Module.ca<string>(1857052842u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(815504809u)));
    }

    void OnDownloadCompleted45(object sender, AsyncCompletedEventArgs e)
    {
        Version downloadedVersion = null;

        try
        {
            // The stopwatch shared with the progress handler is passed to ResetStopwatch, and the
            // bar is zeroed before the outcome is examined.
            ResetStopwatch(stopwatch);
            progressBar2.Value = 0;
            // For a cancelled download, the message depends on IsInternetAvailable: an error icon
            // when it returns false, an information icon when it returns true.
            if (e.Cancelled)
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.cb<string>(2220076082u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
            }
            // The labels are reset whether the download was cancelled, failed or succeeded.
            sizeLabel.Text = Module.bz<string>(3368758243u);
            speedLabel2.Text = Module.bx<string>(2927891607u);
            percentLabel2.Text = Module.cc<string>(3525926197u);
            messageLabel.Text = "";
            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    // Rethrowing the download error sends it to the catch below, so a failed
                    // download shows its exception message and skips the success steps.
                    throw e.Error;
                }
                ShowMessage(Module.bz<string>(334499073u), Module.bx<string>(2007837407u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // After a successful download the config is loaded again, and the version read
                // from it is shown in ViewLabel5.
                LoadConfig(Module.cb<string>(3045671989u));
                downloadedVersion = ParseVersion2(ConfigValueFive);
                ViewLabel5.Text = ObjectToText(downloadedVersion);
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    void ShowTargetHintWhenEmpty(object sender, EventArgs e)
    {
        // The Visual Basic string comparison treats a null Text the same as an empty one, so both
        // get the grey hint.
        if (Operators.CompareString(ServerTextBox2.Text, "", false) == 0)
        {
            ServerTextBox2.Text = Module.bx<string>(2803426972u);
            ServerTextBox2.ForeColor = Color.LightGray;
        }
    }

    void ClearTargetHintOnFocus(object sender, EventArgs e)
    {
        // Only text equal to this value is cleared on focus, so anything the user typed stays as
        // it is.
        if (AreEqual(ServerTextBox2.Text, Module.cc<string>(2108104557u)))
        {
            ServerTextBox2.Text = "";
            ServerTextBox2.ForeColor = Color.Black;
        }
    }

    void SaveInputAndRelaunch(object sender, EventArgs e)
    {
        // Empty input is replaced with the grey hint and nothing is saved.
        if (Operators.CompareString(ImageTextBox.Text, "", false) == 0)
        {
            ImageTextBox.Text = Module.bz<string>(2891282436u);
            ImageTextBox.ForeColor = Color.LightGray;
            return;
        }
        try
        {
            // Text equal to the hint is neither saved nor copied to the title.
            if (AreDifferent(ImageTextBox.Text, Module.bz<string>(2891282436u)))
            {
                // Both branches write the same line to the same file. The only difference is that
                // EnsureDirectory is called first when the directory test is false.
                if (DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(2000089816u))))
                {
                    Text = ImageTextBox.Text;
                    // The second argument is false, and the writer is disposed in the finally
                    // block even if the write throws.
                    StreamWriter writer = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.bz<string>(42536737u)), false);
                    try
                    {
                        WriteLineFormatted(writer, Module.cb<string>(1998259417u), ImageTextBox.Text);
                        CloseWriter(writer);
                    }
                    finally
                    {
                        if (writer != null)
                        {
                            DisposeResource(writer);
                        }
                    }
                }
                else
                {
                    Text = ImageTextBox.Text;
                    EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(2857411400u)));
                    StreamWriter writer = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.bz<string>(42536737u)), false);
                    try
                    {
                        WriteLineFormatted(writer, Module.cb<string>(1998259417u), ImageTextBox.Text);
                        CloseWriter(writer);
                    }
                    finally
                    {
                        if (writer != null)
                        {
                            DisposeResource(writer);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // On any failure the box goes back to the grey hint and the form title is reset.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ImageTextBox.ForeColor = Color.LightGray;
            ImageTextBox.Text = Module.cb<string>(1847834108u);
            Text = Module.bz<string>(2891282436u);
        }
    }

    void ClearInputHintOnFocus(object sender, EventArgs e)
    {
        if (AreEqual(ImageTextBox.Text, Module.bz<string>(2891282436u)))
        {
            ImageTextBox.Text = "";
            ImageTextBox.ForeColor = Color.Black;
        }
    }

    void SetTitleFromInput(object sender, EventArgs e)
    {
        // Copies the current input into the form title without checking it.
        Text = ImageTextBox.Text;
    }

    void OnInputKeyDown(object sender, KeyEventArgs e)
    {
        // Enter moves focus to PathTextBox and Escape moves it to FifthTabPage. Setting
        // SuppressKeyPress keeps the key from reaching the text box as a character.
        if (e.KeyCode == Keys.Return)
        {
            FocusControl(PathTextBox);
            e.SuppressKeyPress = true;
            e.Handled = true;
        }
        else if (e.KeyCode == Keys.Escape)
        {
            FocusControl(FifthTabPage);
            e.SuppressKeyPress = true;
            e.Handled = true;
        }
    }

    void OnInputKeyUp(object sender, KeyEventArgs e)
    {
        // On key up, both Enter and Escape send focus to FifthTabPage.
        if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Escape)
        {
            FocusControl(FifthTabPage);
            e.SuppressKeyPress = true;
            e.Handled = true;
        }
    }
}
