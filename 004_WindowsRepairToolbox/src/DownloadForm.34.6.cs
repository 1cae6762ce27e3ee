using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form
{
    private void CheckForUpdates(object sender, EventArgs e)
    {
        if (IsUrlReachable(Module.bv<string>(2254651784u)) && TryRegisterComponent(Module.bu<string>(2154222115u)))
        {
            try
            {
                string url = Module.bx<string>(2167097870u);
                manifestReader = CreateXmlTextReader(url);
                MoveToContent(manifestReader);
                string element = "";
                if (GetNodeType(manifestReader) == XmlNodeType.Element && AreEqual(GetXmlName(manifestReader), Module.bv<string>(2813890815u)))
                {
                    while (ReadXmlNode(manifestReader))
                    {
                        if (GetNodeType(manifestReader) == XmlNodeType.Element)
                        {
                            element = GetXmlName(manifestReader);
                        }
                        else if (GetNodeType(manifestReader) == XmlNodeType.Text && HasValue(manifestReader))
                        {
                            if (AreEqual(element, Module.bx<string>(3359719606u)))
                            {
                                latestVersion = NewVersion(GetValue(manifestReader));
                            }
                            else if (AreEqual(element, Module.bx<string>(3966096409u)))
                            {
                                lastReadText = GetValue(manifestReader);
                            }
                        }
                    }
                }
                else
                {
                    if (manifestReader != null)
                        CloseXmlReader(manifestReader);

                    ShowMessageWithButtons(JoinFourStrings(Module.bv<string>(1817696611u), GetNewLine(), GetNewLine(), Module.bx<string>(3329521801u)), Module.bx<string>(2056372585u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (manifestReader != null)
                    CloseXmlReader(manifestReader);
            }

            bool download = false;

            if (CompareVersions(GetVersion(GetAssemblyName(GetExecutingAssembly())), latestVersion) < 0)
            {
                string updateText = Module.bv<string>(3244775392u);

                string updateCaption = Module.bw<string>(2520205990u);

                DialogResult dr = ShowMessageBox(this, updateCaption, updateText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    StartProcessFile(Module.bw<string>(1495509997u));

                    ExitApplication();
                }
                else
                {
                    flag2 = false;

                    download = true;
                }
            }
            else
            {
                ShowMessageWithButtons(Module.bv<string>(1999532637u), Module.bw<string>(2412052186u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

            if (!download)
            {
                if (!flag2)
                {
                    ShowMessageWithButtons(Module.bx<string>(671609873u), Module.bv<string>(3249256227u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                if (!IsUrlReachable(Module.bx<string>(3238928386u)))
                {
                    ShowMessageWithButtons(JoinFourStrings(Module.bv<string>(1817696611u), GetNewLine(), GetNewLine(), Module.bu<string>(2808066596u)), Module.bx<string>(2056372585u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            if (TryRegisterComponent(Module.bu<string>(1464540575u)))
            {
                try
                {
                    string url = Module.bz<string>(1897350604u);
                    manifestReader = CreateXmlTextReader(url);
                    MoveToContent(manifestReader);
                    string element = "";
                    if (GetNodeType(manifestReader) == XmlNodeType.Element && AreEqual(GetXmlName(manifestReader), Module.bv<string>(2813890815u)))
                    {
                        while (ReadXmlNode(manifestReader))
                        {
                            if (GetNodeType(manifestReader) == XmlNodeType.Element)
                            {
                                element = GetXmlName(manifestReader);
                            }
                            else if (GetNodeType(manifestReader) == XmlNodeType.Text && HasValue(manifestReader))
                            {
                                if (AreEqual(element, Module.bu<string>(1012188628u)))
                                {
                                    latestVersion = NewVersion(GetValue(manifestReader));
                                }
                                else if (AreEqual(element, Module.bv<string>(572453856u)))
                                {
                                    lastReadText = GetValue(manifestReader);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (manifestReader != null)
                        CloseXmlReader(manifestReader);
                }

                try
                {
                    LoadConfig(Module.bv<string>(3965324483u));

                    if (AreVersionsDifferent(ParseVersion(ConfigValue5), latestVersion))
                    {
                        StartDownload5();
                    }
                    else
                    {
                        ShowMessageWithButtons(Module.bu<string>(2489218803u), Module.bx<string>(3753823563u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception g)
                {
                    ShowMessage(GetExceptionMessage(g));
                }
            }
            else
            {
                ShowMessageWithButtons(JoinFourStrings(Module.bv<string>(1817696611u), GetNewLine(), GetNewLine(), Module.bu<string>(2808066596u)), Module.bx<string>(2056372585u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
        else
        {
            ShowMessageWithButtons(JoinFourStrings(Module.bv<string>(1817696611u), GetNewLine(), GetNewLine(), Module.bu<string>(2166685272u)), Module.bz<string>(569308349u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }

    private void StartDownload5()
    {
        try
        {
            WebClient ef = CreateWebClient();

            AddDownloadFileCompletedHandler(ef, new AsyncCompletedEventHandler(OnDownloadCompleted46));

            AddDownloadProgressHandler(ef, new DownloadProgressChangedEventHandler(OnDownloadProgress6));

            DownloadFileAsync(ef, CreateUri(Module.bv<string>(3122491534u)), CombinePaths(GetStartupPath(), Module.bz<string>(1427868450u)), true);
        }
        catch (Exception g)
        {
            ShowMessage(GetExceptionMessage(g));
        }
    }

    private void OnDownloadProgress6(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = String.Format(Module.bu<string>(578118902u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));

        progressBar2.Value = e.ProgressPercentage;

        percentLabel2.Text = e.ProgressPercentage + Module.bv<string>(3750532851u);

        bytesLabel2.Text = String.Format(Module.bx<string>(3447892318u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)));
    }

    private void OnDownloadCompleted46(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);

            SetProgressValue(progressBar2, 0);

            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessage(Module.bu<string>(175133834u));
                }
                else
                {
                    ShowMessage(Module.bu<string>(1791826507u));
                }
            }

            bytesLabel2.Text = Module.bu<string>(2042685920u);

            speedLabel2.Text = Module.bv<string>(2976502188u);

            percentLabel2.Text = Module.bx<string>(4014005381u);

            messageLabel.Text = "";

            if (!IsCancelled(e))
            {
                if (e.Error != null)
                {
                    throw e.Error;
                }

                ShowMessageWithButtons(Module.bw<string>(3013144177u), Module.bw<string>(630548206u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                LoadConfig(Module.bw<string>(3454501966u));

                Version lvv = ParseVersion(ConfigValue5);

                Label49.Text = ConvertToText(lvv);
            }
        }
        catch (Exception g)
        {
            ShowMessage(GetExceptionMessage(g));
        }
    }

    private void OnSearchBoxEnter(object sender, EventArgs e)
    {
        if (GetStringLength(GetControlText(TextBox2)) == 0)
        {
            SetForeColor(TextBox2, Color.LightGray);
            
            TextBox2.Text = Module.bv<string>(1550724720u);
        }
    }

    private void OnSearchBoxLeave(object sender, EventArgs e)
    {
        if (AreEqual(GetControlText(TextBox2), Module.bz<string>(3631632160u)))
        {
            SetForeColor(TextBox2, Color.Black);
            
            TextBox2.Text = "";
        }
    }

    private void BackupFiles(object sender, EventArgs e)
    {
        if (GetStringLength(GetControlText(TextBox3)) == 0)
        {
            TextBox3.Text = Module.bw<string>(3628913297u);
            
            SetForeColor(TextBox3, Color.LightGray);
        }
        else
        {
            try
            {
                if (AreNotEqual(GetControlText(TextBox3), Module.bx<string>(4039361780u)))
                {
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(1080360013u))))
                    {
                        this.Text = GetControlText(TextBox3);

                        StreamWriter txt = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bv<string>(544267533u)), false);
                        try
                        {
                            WriteFormatted(txt, Module.bw<string>(1736178855u), GetControlText(TextBox3));

                            CloseWriter(txt);
                        }
                        finally
                        {
                            if (txt != null)
                            {
                                DisposeResource(txt);
                            }
                        }
                    }
                    else
                    {
                        this.Text = GetControlText(TextBox3);

                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3676206048u)));

                        StreamWriter onepixelenc = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bw<string>(3918573296u)), false);
                        try
                        {
                            WriteFormatted(onepixelenc, Module.bv<string>(1449255276u), GetControlText(TextBox3));

                            CloseWriter(onepixelenc);
                        }
                        finally
                        {
                            if (onepixelenc != null)
                            {
                                DisposeResource(onepixelenc);
                            }
                        }
                    }
                }
            }
            catch (Exception k)
            {
                ShowMessage(GetExceptionMessage(k));

                SetForeColor(TextBox3, Color.LightGray);

                TextBox3.Text = Module.bx<string>(4039361780u);

                this.Text = Module.bu<string>(3708018089u);
            }
        }
    }

    private void OnPathBoxLeave(object sender, EventArgs e)
    {
        if (AreEqual(GetControlText(TextBox3), Module.bv<string>(2907988350u)))
        {
            SetForeColor(TextBox3, Color.Black);
            
            TextBox3.Text = "";
        }
    }

    private void OnPathBoxChanged(object sender, EventArgs e)
    {
        this.Text = GetControlText(TextBox3);
    }

    private void OnPathBoxKeyDown(object sender, KeyEventArgs e)
    {
            if (GetKeyCode(e) == Keys.Enter)
            {
                try
                {
                    if (AreNotEqual(GetControlText(TextBox3), Module.bu<string>(3708018089u)))
                    {
                        if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(2810572881u))))
                        {
                            this.Text = GetControlText(TextBox3);
        
                            StreamWriter txt = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bv<string>(544267533u)), false);
                            try
                            {
                                WriteFormatted(txt, Module.bx<string>(983653858u), GetControlText(TextBox3));
        
                                CloseWriter(txt);
                            }
                            finally
                            {
                                if (txt != null)
                                {
                                    DisposeResource(txt);
                                }
                            }
                        }
                        else
                        {
                            this.Text = GetControlText(TextBox3);
        
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2810572881u)));
        
                            StreamWriter onepixelenc = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bv<string>(544267533u)), false);
                            try
                            {
                                WriteFormatted(onepixelenc, Module.bz<string>(1166287532u), GetControlText(TextBox3));
        
                                CloseWriter(onepixelenc);
                            }
                            finally
                            {
                                if (onepixelenc != null)
                                {
                                    DisposeResource(onepixelenc);
                                }
                            }
                        }
                    }
                }
                catch (Exception k)
                {
                    ShowMessage(GetExceptionMessage(k));

                    SetForeColor(TextBox3, Color.LightGray);

                    TextBox3.Text = Module.bz<string>(293830678u);
                    
                    this.Text = Module.bz<string>(293830678u);
                }
            }
    }

    private void ApplyUpdate(object sender, EventArgs e)
    {
        if (ShowDialogBox(OpenFileDialog1) == DialogResult.OK)
        {
            try
            {
                string oldimg = GetFileName(OpenFileDialog1);

                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(3676206048u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2810572881u)));
                }

                CopyFile(oldimg, JoinThreeStrings(GetStartupPath(), Module.bx<string>(3429292940u), GetSafeFileName(OpenFileDialog1)), true);

                if (FileExists(CombinePaths(GetStartupPath(), Module.bw<string>(2545054641u))))
                {
                    DeleteFile(CombinePaths(GetStartupPath(), Module.bz<string>(3271474358u)));
                }

                MoveFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(2742179513u), GetSafeFileName(OpenFileDialog1)), CombinePaths(GetStartupPath(), Module.bu<string>(1079110345u)));

                Image image;

                Bitmap aplogo = LoadBitmap(CombinePaths(GetStartupPath(), Module.bv<string>(2287607390u)));
                try
                {
                    image = CloneBitmap(aplogo);
                }
                finally
                {
                    if (aplogo != null)
                    {
                        DisposeResource(aplogo);
                    }
                }

                SetPictureImage(PictureBox7, image);

                SetIcon(this, LoadIcon(CombinePaths(GetStartupPath(), Module.bu<string>(1079110345u))));
            }
            catch (Exception af)
            {
                ShowMessage(GetExceptionMessage(af));
            }
        }
    }
}
