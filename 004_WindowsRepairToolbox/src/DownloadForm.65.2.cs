using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form
{
    private void OnResetConfirmed(object sender, EventArgs e)
    {
        if (MessageBox.Show(string.Concat(new string[] {
            "All settings will be reset to their default values.",
            Environment.NewLine,
            Environment.NewLine,
            "The program will restart afterwards.",
            Environment.NewLine,
            Environment.NewLine,
            "Do you want to continue?" }), "Reset settings", MessageBoxButtons.YesNo,
            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
        {
            try
            {
                try
                {
                    if (File.Exists(Path.Combine(Application.StartupPath, "config.xml")))
                    {
                        File.Copy(Path.Combine(Application.StartupPath, "config_default.xml"), Path.Combine(Application.StartupPath, "config.xml"), true);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand, 
                    MessageBoxDefaultButton.Button1);
                }
                exportCheck.Visible = false;
                layoutSnapCheck.Visible = false;
                batteryChargingCheck.Visible = false;
                batteryLowPowerCheck.Visible = false;
                batteryAlertCheck.Visible = false;

                if (File.Exists(Path.Combine(Application.StartupPath, "custom_icon.ico")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, "custom_icon.ico"));
                }

                this.Icon = new Icon(Path.Combine(Application.StartupPath, "default_icon.ico"));
                pluginIconPictureBox.Image = Images.DefaultPluginIcon;
                pluginIconPictureBox.Refresh();
                cleanupCheck.Visible = false;

                MessageBox.Show("Settings have been reset.", "Reset settings", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Asterisk, 
                    MessageBoxDefaultButton.Button1);
                Application.Restart();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Error", 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Hand, 
                MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void DisableControls()
    {
        try
        {
            extraActionsCheckBox.Visible = false;
            SelectAllCheck.Visible = false;
            backupCheck.Visible = false;
            autoUpdateCheckBox.Visible = false;
            alertPopupCheck.Visible = false;
            altShortcutCheck.Visible = false;
            crashReportCheck.Visible = false;
            alertSoundCheck.Visible = false;
            PrefetchCheck.Visible = false;
            ScanCheck.Visible = false;
            ShortcutCleanCheck.Visible = false;
            RegistryBackupCheck.Visible = false;
            DeleteFilesCheckBox.Visible = false;
            DefragmentCheck.Visible = false;
            MemoryDumpCheck.Visible = false;
            ExportLogCheck.Visible = false;
            ReportCheck.Visible = false;
            ServiceCheck.Visible = false;
            RunCleanupCheckBox.Visible = false;
            ProfileCheck.Visible = false;
            RestartCheck.Visible = false;
            cleanupCheck2.Visible = false;
            WindowsTempCheck.Visible = false;
            ThumbnailCheck.Visible = false;
            DnsCacheCheck.Visible = false;
            EventLogCheck.Visible = false;
            BrowserCacheCheck.Visible = false;
            RecycleBinCheck.Visible = false;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString(), "", 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Hand, 
            MessageBoxDefaultButton.Button1);
        }
    }

    private void ClearStatusText()
    {
        try
        {
            logBox.Text = string.Empty;
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString(), "", 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Hand, 
            MessageBoxDefaultButton.Button1);
        }
    }

    private void LoadUpdateManifest(object sender, EventArgs e)
    {
        string elementName = default, pluginElementName = default;

        if (!CheckUrlResponse("https://updates.example/app.xml") || !DownloadFile("https://updates.example/app.xml"))
        {
            MessageBox.Show(string.Concat("Unable to reach the update server.", Environment.NewLine, Environment.NewLine, "Please check your internet connection."), 
                "Update",
                MessageBoxButtons.OK, 
                MessageBoxIcon.Hand);
            return;
        }

        try
        {
            string manifestPath = "app.xml";

            xmlReader = XmlReader.Create(manifestPath);
            xmlReader.MoveToContent();
            elementName = "";

            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "appname")
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        elementName = xmlReader.Name;
                    }
                    else if (xmlReader.NodeType == XmlNodeType.Text && xmlReader.HasValue)
                    {
                        if (elementName == "version")
                            currentVersion = new Version(xmlReader.Value);
                        else if (elementName == "url")
                            downloadUrl = xmlReader.Value;
                    }
                }
            }
            else
            {
                if (xmlReader != null)
                    xmlReader.Close();

                MessageBox.Show(string.Concat("The update information could not be read.", Environment.NewLine, Environment.NewLine, "The update manifest is invalid."), 
                    "Update error",
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand);
                return;
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (xmlReader != null)
                xmlReader.Close();
        }

        if (Assembly.GetExecutingAssembly().GetName().Version.CompareTo(currentVersion) >= 0)
        {
            MessageBox.Show("You are using the latest version of the program.", 
                "Update",
                MessageBoxButtons.OK, 
                MessageBoxIcon.Asterisk);
        }
        else
        {
            string caption = "Update available";
            string message = string.Concat(new string[] {
                "A new version of the program is available.",
                Environment.NewLine,
                Environment.NewLine,
                "The updater will close the program and install the new version.",
                Environment.NewLine,
                Environment.NewLine,
                "Do you want to update now?" });

            if (MessageBox.Show(this, message, caption, 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (File.Exists(Path.Combine(Application.StartupPath, "Updater.exe")))
                {
                    try
                    {
                        RunInstaller(Application.StartupPath, "Updater.exe");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString(), "",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1);
                    }

                    try
                    {
                        Application.Exit();
                    }
                    catch (Exception)
                    {
                        try
                        {
                            Process.GetCurrentProcess().Kill();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            else
            {
                checkPluginUpdate = false;
            }
        }

        if (!checkPluginUpdate)
        {
            MessageBox.Show("The update check has finished.", 
                "Update",
                MessageBoxButtons.OK, 
                MessageBoxIcon.Asterisk);
            return;
        }

        if (!CheckUrlResponse("https://updates.example/plugin.xml") || !DownloadFile("https://updates.example/plugin.xml"))
        {
            MessageBox.Show(string.Concat("The update information could not be read.", Environment.NewLine, Environment.NewLine, "The component update server could not be reached."), 
                "Update error",
                MessageBoxButtons.OK, 
                MessageBoxIcon.Hand);
            return;
        }

        try
        {
            string pluginManifestPath = "plugin.xml";

            xmlReader = XmlReader.Create(pluginManifestPath);
            xmlReader.MoveToContent();
            pluginElementName = "";

            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "appname")
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        pluginElementName = xmlReader.Name;
                    }
                    else if (xmlReader.NodeType == XmlNodeType.Text && xmlReader.HasValue)
                    {
                        if (pluginElementName == "version")
                            currentVersion = new Version(xmlReader.Value);
                        else if (pluginElementName == "url")
                            downloadUrl = xmlReader.Value;
                    }
                }
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            if (xmlReader != null)
                xmlReader.Close();
        }

        try
        {
            LoadConfig("config.xml");

            if (new Version(versionNumber) < currentVersion)
            {
                DownloadUpdate2();
                return;
            }

            MessageBox.Show("All components are up to date.", 
                "Update",
                MessageBoxButtons.OK, 
                MessageBoxIcon.Asterisk);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString(), "",
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
            return;
        }
    }

    private void DownloadUpdate2()
    {
        try
        {
            WebClient webClient = new WebClient();

            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted63);

            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged62);
            webClient.DownloadFileAsync(new Uri("https://updates.example/plugin.zip"), Path.Combine(Application.StartupPath, "plugin.zip"), true);
        }
        catch (Exception exc)
        {
            MessageBox.Show(exc.ToString(), "", 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Hand, 
            MessageBoxDefaultButton.Button1);
        }
    }

    private void OnDownloadProgressChanged62(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel3.Text = string.Format("{0} KB/s", (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString("0.00"));

        progressBar2.Value = e.ProgressPercentage;

        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";

        bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
        (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
    }

    private void OnDownloadCompleted63(object sender, AsyncCompletedEventArgs e)
    {
        Version version = default;

        try
        {
            stopwatch.Stop();

            progressBar2.Value = 0;

            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show("The download failed because there is no internet connection.", "", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Hand, 
                    MessageBoxDefaultButton.Button1);
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show("The download was cancelled.", "", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Asterisk, 
                    MessageBoxDefaultButton.Button1);
            }

            bytesLabel.Text = "0 MB / 0 MB";
            speedLabel3.Text = "0 KB/s";
            percentLabel2.Text = "0%";
            messageLabel.Text = "";

            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    throw e.Error;
                }

                MessageBox.Show("The download has completed.", 
                    "Update",
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Asterisk);

                LoadConfig("config.xml");

                version = new Version(versionNumber);

                shortcutKeyLabel.Text = version.ToString();
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(exc.ToString(), "", 
            MessageBoxButtons.OK, 
            MessageBoxIcon.Hand, 
            MessageBoxDefaultButton.Button1);
        }
    }

    private void OnInstallPathLeave(object sender, EventArgs e)
    {
        if (pathTextBox.Text.Length == 0)
        {
            pathTextBox.Text = "Install path";
            pathTextBox.ForeColor = Color.LightGray;

            return;
        }

        try
        {
            if (pathTextBox.Text.StartsWith("http:"))
            {
                UpdateXmlNodes("/download", pathTextBox.Text);
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(exc.ToString(), "", 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Hand, 
                MessageBoxDefaultButton.Button1);

            pathTextBox.ForeColor = Color.LightGray;
            pathTextBox.Text = "Install path";
        }
    }

    private void OnInstallPathEnter(object sender, EventArgs e)
    {
        if (pathTextBox.Text == "http:")
        {
            pathTextBox.Text = "";
            pathTextBox.ForeColor = Color.Black;
        }
    }

    private void OnFolderNameLeave(object sender, EventArgs e)
    {
        if (pathBox.Text.Length == 0)
        {
            pathBox.Text = "Folder name";
            pathBox.ForeColor = Color.LightGray;

            return;
        }

        try
        {
            if (pathBox.Text.StartsWith("http:"))
            {
                this.Text = pathBox.Text;
                UpdateXmlNodes("/folder", pathBox.Text);
            }
        }
        catch (Exception exc)
        {
            MessageBox.Show(exc.ToString(), "", 
                MessageBoxButtons.OK, 
                MessageBoxIcon.Hand, 
                MessageBoxDefaultButton.Button1);

            pathBox.ForeColor = Color.LightGray;
            pathBox.Text = "Folder name";

            this.Text = "Folder name";
        }
    }

    private void OnFolderNameEnter(object sender, EventArgs e)
    {
        if (pathBox.Text == "Folder name")
        {
            pathBox.Text = "";
            pathBox.ForeColor = Color.Black;
        }
    }
}
