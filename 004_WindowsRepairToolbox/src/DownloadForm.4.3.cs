using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AForge.Video.DirectShow;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
    private void RunStartupChecks(object sender, EventArgs e)
    {
        if (AppFlags.RestrictedMode)
        {
            SetChecked(diskCheckBox, false);
            SetChecked(exportCheck, false);
            SetEnabled(exportCheck, false);
            SetTimerEnabled(graphTimer, false);
            SetEnabled(cleanupCheck, false);
            SetTimerEnabled(cpuTimer, false);
            SetEnabled(pathBox, false);
            SetVisible(batteryStatusLabel, true);
            SetVisible(diskLabel, false);
            SetEnabled(batteryStatusLabel, false);
            SetEnabled(layoutSnapCheck, false);
            SetEnabled(voltageLabel, false);
            SetVisible(fanLabel, false);
            SetEnabled(networkPingLabel, false);
            SetVisible(networkIpLabel, false);
            SetEnabled(cacheCheckBox, false);
            SetVisible(hueLabel, false);
            SetText(batteryStatusLabel, Module.bo<string>(2877155275u));
            SetEnabled(outputLabel, false);
            SetVisible(exportStatusLabel, false);
            SetEnabled(previewButton, false);
            SetEnabled(cpuCheckBox, false);
            SetTimerEnabled(alertTimer, false);
            SetChecked(cacheCheckBox, false);
            SetVisible(buildLabel, false);
            SetChecked(memoryCheckBox, false);
            SetEnabled(memoryCheckBox, false);
            SetVisible(hintLabel, false);
            SetVisible(speedLabel2, false);
            SetEnabled(contrastLabel, false);
            SetVisible(saturationLabel, false);
            SetEnabled(loadLabel, false);
            SetVisible(batteryLabel, false);
            SetVisible(diskReadLabel, false);
            SetEnabled(pluginOpenButton, false);
            SetVisible(creditsLabel, false);
            SetTimerEnabled(logTimer, false);
            SetChecked(csvFormatCheck, false);
            SetEnabled(csvFormatCheck, false);
            SetTimerEnabled(diskTimer, false);
            SetVisible(memoryLabel, false);
            SetChecked(cpuCheckBox, false);
            SetEnabled(powerLabel, false);
            SetEnabled(diskCheckBox, false);
            SetEnabled(pluginSearchButton, false);
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 5;
                ProgressDisplay.StatusText = Module.bq<string>(846971284u);
                ProgressDisplay.DetailText = Module.bp<string>(498718134u);
                ProcessEvents();
                ManagementObjectCollection.ManagementObjectEnumerator systemEnumerator =
                    GetResultEnumerator(GetResults(CreateSearcher(Module.br<string>(67132638u),
                        Module.br<string>(4290198010u))));
                try
                {
                    while (MoveToNextResult(systemEnumerator))
                    {
                        ManagementObject systemObject = (ManagementObject)GetCurrent(systemEnumerator);
                        if (GetPropertyValue(systemObject, Module.bp<string>(3490151969u)) != null)
                            SetText(saturationLabel,
                                ObjectToString(GetPropertyValue(systemObject, Module.br<string>(4164369643u))));
                    }
                }
                finally
                {
                    if (systemEnumerator != null)
                        DisposeEnumerator(systemEnumerator);
                }
            }
            catch (Exception ex)
            {
                ShowMessage(ConcatStrings(new string[]
                    {
                        Module.br<string>(336764853u), GetNewLine(), GetNewLine(),
                        Module.bn<string>(3541581336u), GetNewLine(), GetNewLine(), GetErrorMessage(ex)
                    }), Module.br<string>(121059081u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 10;
                ProgressDisplay.StatusText = Module.bo<string>(3063922792u);
                ProgressDisplay.DetailText = Module.bp<string>(508604636u);
            }
            catch (Exception)
            {
            }

            try
            {
                ProcessEvents();
            }
            catch (Exception)
            {
            }

            InitCheckWorker();
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 15;
                ProgressDisplay.StatusText = Module.bp<string>(718356370u);
                ProgressDisplay.DetailText = Module.br<string>(3984614833u);
            }
            catch (Exception)
            {
            }

            try
            {
                ProcessEvents();
            }
            catch (Exception)
            {
            }

            InitPageWorker();
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 20;
                ProgressDisplay.StatusText = Module.br<string>(4020565795u);
                ProgressDisplay.DetailText = Module.bq<string>(1881696236u);
                ProcessEvents();
                using (ManagementObjectCollection.ManagementObjectEnumerator memoryEnumerator =
                       GetResultEnumerator(GetResults(CreateSearcher(Module.bq<string>(2090084913u),
                           Module.bp<string>(2870783269u)))))
                {
                    while (memoryEnumerator.MoveNext())
                    {
                        double totalBytes;
                        if (double.TryParse(
                                ValueToString(GetPropertyValue((ManagementObject)GetCurrent(memoryEnumerator),
                                    Module.bq<string>(1457401756u))), out totalBytes))
                        {
                            if (ToInteger(totalBytes / 1048576.0) > 1024)
                                fanLabel.Text = Convert.ToInt32(totalBytes / 1073741824.0).ToString() +
                                                Module.bp<string>(144010727u);
                            else
                                fanLabel.Text = ToInteger(totalBytes / 1048576.0).ToString() +
                                                Module.bo<string>(2462756268u);
                        }
                    }
                }
            }
            catch (Exception ex5)
            {
                MessageBox.Show(Module.br<string>(3373448479u) + Environment.NewLine + Environment.NewLine +
                                Module.bn<string>(3541581336u) + Environment.NewLine + Environment.NewLine +
                                ex5.Message, Module.bn<string>(3472095287u), MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 25;
                ProgressDisplay.StatusText = Module.bq<string>(4077443817u);
                ProgressDisplay.DetailText = Module.bq<string>(4107213628u);
            }
            catch (Exception)
            {
            }

            try
            {
                Application.DoEvents();
            }
            catch (Exception)
            {
            }

            InitUpdateWorker();
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 30;
                ProgressDisplay.StatusText = Module.bq<string>(3623379526u);
                ProgressDisplay.DetailText = Module.bn<string>(2121660757u);
            }
            catch (Exception)
            {
            }

            try
            {
                Application.DoEvents();
            }
            catch (Exception)
            {
            }

            InitSensorWorker();
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 35;
                ProgressDisplay.StatusText = Module.bn<string>(3959422699u);
                ProgressDisplay.DetailText = Module.br<string>(2025287404u);
                string systemDrive = Path.GetPathRoot(Environment.SystemDirectory);
                systemDrive = systemDrive.Remove(systemDrive.Length - 1, 1);
                if (HasMatchingManagementObject(systemDrive))
                    loadLabel.Text = Module.bo<string>(3070642181u);
            }
            catch (Exception ex13)
            {
                MessageBox.Show(ex13.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 45;
                ProgressDisplay.StatusText = Module.br<string>(3012766196u);
                ProgressDisplay.DetailText = Module.bp<string>(2609463833u);
            }
            catch (Exception)
            {
            }

            try
            {
                Application.DoEvents();
            }
            catch (Exception)
            {
            }

            InitScanWorker();
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 50;
                ProgressDisplay.StatusText = Module.bn<string>(2610838307u);
                ProgressDisplay.DetailText = Module.bo<string>(843281833u);
                Application.DoEvents();
                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                foreach (FilterInfo filterInfo in videoDevices)
                {
                    deviceComboBox.Items.Add(filterInfo.Name);
                    deviceComboBox.SelectedIndex = 0;
                }
            }
            catch (Exception ex16)
            {
                MessageBox.Show(ex16.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 55;
                ProgressDisplay.StatusText = Module.bq<string>(56428481u);
                ProgressDisplay.DetailText = Module.bq<string>(1507930787u);
                Application.DoEvents();
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator =
                       new ManagementObjectSearcher(Module.bo<string>(2408042439u),
                               Module.bq<string>(2959433093u))
                           .Get().GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject hostObject = (ManagementObject)enumerator.Current;
                        if (hostObject[Module.bq<string>(1813146023u)] != null)
                            hostname = Module.bo<string>(1180340981u) +
                                       hostObject[Module.br<string>(1718531564u)].ToString();
                        else
                            hostname = Module.bo<string>(560936514u);
                        if (hostname == Module.br<string>(1646629640u)) hostname = Module.bo<string>(560936514u);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 60;
                ProgressDisplay.StatusText = Module.bn<string>(2729242111u);
                ProgressDisplay.DetailText = Module.bo<string>(2642393318u);
                Application.DoEvents();
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator2 =
                       new ManagementObjectSearcher(Module.bo<string>(2408042439u),
                               Module.bo<string>(2287096227u))
                           .Get().GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        ManagementObject processorObject = (ManagementObject)enumerator2.Current;
                        if (processorObject[Module.bq<string>(756168386u)] != null)
                            processorInfo = Module.bp<string>(2144937308u) +
                                            processorObject[Module.bn<string>(640960365u)].ToString();
                        else
                            processorInfo = Module.bo<string>(91823678u);
                        if (processorInfo == Module.br<string>(1035463286u))
                            processorInfo = Module.bo<string>(91823678u);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 65;
                ProgressDisplay.StatusText = Module.bo<string>(2810922892u);
                ProgressDisplay.DetailText = Module.br<string>(586076261u);
                Application.DoEvents();
                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator3 =
                       new ManagementObjectSearcher(Module.bo<string>(2408042439u),
                               Module.bp<string>(212148645u))
                           .Get().GetEnumerator())
                {
                    while (enumerator3.MoveNext())
                    {
                        ManagementObject memoryObject = (ManagementObject)enumerator3.Current;
                        if (memoryObject[Module.bq<string>(666858953u)] != null)
                            memoryInfo = Module.bo<string>(2022988851u) +
                                         memoryObject[Module.bo<string>(747704031u)].ToString();
                        else
                            memoryInfo = Module.br<string>(909634919u);
                        if (memoryInfo == Module.bn<string>(2172428650u)) memoryInfo = Module.br<string>(909634919u);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 70;
                ProgressDisplay.StatusText = Module.br<string>(693929147u);
                ProgressDisplay.DetailText = Module.bp<string>(2309665985u);
                Application.DoEvents();
                ManagementObjectSearcher biosSearcher = new ManagementObjectSearcher(Module.br<string>(67132638u),
                    Module.bo<string>(2341810056u));

                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator4 =
                       biosSearcher.Get().GetEnumerator())
                {
                    while (enumerator4.MoveNext())
                    {
                        ManagementObject biosObject = (ManagementObject)enumerator4.Current;
                        if (biosObject[Module.br<string>(1718531564u)] != null)
                            biosInfo = biosObject[Module.br<string>(1718531564u)].ToString();
                    }
                }

                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator5 =
                       biosSearcher.Get().GetEnumerator())
                {
                    while (enumerator5.MoveNext())
                    {
                        ManagementObject biosObject = (ManagementObject)enumerator5.Current;
                        if (biosObject[Module.br<string>(298468565u)] != null)
                            diskInfo = biosObject[Module.bn<string>(4191224347u)].ToString();
                    }
                }

                using (ManagementObjectCollection.ManagementObjectEnumerator enumerator6 =
                       biosSearcher.Get().GetEnumerator())
                {
                    while (enumerator6.MoveNext())
                    {
                        ManagementObject biosObject = (ManagementObject)enumerator6.Current;
                        if (biosObject[Module.bp<string>(1470659049u)] != null)
                        {
                            string text = biosObject[Module.bn<string>(1246691581u)].ToString();
                            string year = text.Substring(0, 4);
                            string month = text.Substring(4, 2);
                            string day = text.Substring(6, 2);
                            graphicsInfo = year + Module.bn<string>(3578637033u) + month +
                                           Module.bp<string>(1051155581u) + day;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 75;
                ProgressDisplay.StatusText = Module.br<string>(82762793u);
                ProgressDisplay.DetailText = Module.bo<string>(3639720906u);
                Application.DoEvents();
                if (Environment.Is64BitOperatingSystem)
                {
                    exportStatusLabel.Text = QueryFirstWmiProperty() + Module.bq<string>(2468380558u);
                    string releaseId = "";
                    if (exportStatusLabel.Text.Contains(Module.bq<string>(1530482165u)) ||
                        exportStatusLabel.Text.Contains(Module.br<string>(4036195950u)))
                    {
                        try
                        {
                            releaseId = Registry.GetValue(Module.bp<string>(2364575544u),
                                Module.br<string>(3119446419u), "").ToString();
                        }
                        catch (Exception)
                        {
                        }

                        if (releaseId != "")
                        {
                            if (exportStatusLabel.Text.Contains(Module.bp<string>(851290349u)))
                                exportStatusLabel.Text =
                                    exportStatusLabel.Text.Replace(Module.bo<string>(319455168u), "");
                            exportStatusLabel.Text = exportStatusLabel.Text + Module.br<string>(2975642571u) +
                                                     releaseId + Module.bq<string>(957338630u);
                        }
                    }
                }
                else
                {
                    exportStatusLabel.Text = QueryFirstWmiProperty() + Module.bo<string>(1294156726u);
                    string displayVersion = "";
                    if (exportStatusLabel.Text.Contains(Module.bp<string>(3203582480u)) ||
                        exportStatusLabel.Text.Contains(Module.bp<string>(2784079012u)))
                    {
                        try
                        {
                            displayVersion = Registry.GetValue(Module.bn<string>(2409236258u),
                                Module.bq<string>(2349301314u), "").ToString();
                        }
                        catch (Exception)
                        {
                        }

                        if (displayVersion != "")
                        {
                            if (exportStatusLabel.Text.Contains(Module.bq<string>(3316969518u)))
                                exportStatusLabel.Text =
                                    exportStatusLabel.Text.Replace(Module.bn<string>(1365095385u), "");
                            exportStatusLabel.Text = exportStatusLabel.Text + Module.bn<string>(3697040837u) +
                                                     displayVersion + Module.br<string>(3478956039u);
                        }
                    }
                }

                if (exportStatusLabel.Text.Contains(Module.bq<string>(3830573431u)))
                    exportStatusLabel.Text = exportStatusLabel.Text.Replace(Module.bp<string>(1635387726u),
                        Module.bq<string>(49210048u));
            }
            catch (Exception ex23)
            {
                MessageBox.Show(ex23.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 80;
                ProgressDisplay.StatusText = Module.bn<string>(2959193621u);
                ProgressDisplay.DetailText = Module.bp<string>(3997566359u);
                Application.DoEvents();
                DateTime installDate = ReadInstallDate(Environment.MachineName);
                networkIpLabel.Text = installDate.ToShortDateString() + Module.bo<string>(1931799136u);
            }
            catch (Exception ex24)
            {
                MessageBox.Show(ex24.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 85;
                ProgressDisplay.StatusText = Module.br<string>(2364476217u);
                ProgressDisplay.DetailText = Module.bq<string>(868029197u);
                Application.DoEvents();
                diskCounter.NextValue();

                TimeSpan timeSpan = TimeSpan.FromSeconds(diskCounter.NextValue());
                diskLabel.Text = DateTime.Now.Subtract(timeSpan).ToShortDateString() +
                                 Module.bq<string>(384195095u) +
                                 DateTime.Now.Subtract(timeSpan).ToShortTimeString();
            }
            catch (Exception ex25)
            {
                MessageBox.Show(Module.bn<string>(1789792846u) + Environment.NewLine + Environment.NewLine +
                                Module.bo<string>(3698822822u) + Environment.NewLine + Environment.NewLine +
                                Module.bn<string>(3541581336u) + Environment.NewLine + ex25.Message,
                    Module.bp<string>(1170861201u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
            }
        }

        try
        {
            ProgressDisplay.ProgressValue = 90;
            ProgressDisplay.StatusText = Module.bq<string>(3339222203u);
            ProgressDisplay.DetailText = Module.bn<string>(2889707572u);
            Application.DoEvents();
            if (File.Exists(Application.StartupPath + Module.bp<string>(3742791568u)))
            {
                Image image;
                using (Bitmap bitmap = new Bitmap(Application.StartupPath + Module.bp<string>(3742791568u)))
                {
                    image = new Bitmap(bitmap);
                }

                pluginIconPictureBox.Image = image;
                Icon = new Icon(Application.StartupPath + Module.bp<string>(3742791568u));
            }
        }
        catch (Exception ex26)
        {
            MessageBox.Show(ex26.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            ReadVersionInfo(Module.br<string>(3687240297u));
            if (sourceUrl != Module.br<string>(1681407939u))
            {
                if (!AppFlags.RestrictedMode)
                {
                    Text = sourceUrl;
                    pathBox.Text = Text;
                    pathBox.ForeColor = Color.Black;
                }
                else
                {
                    Text = sourceUrl + Module.bq<string>(2006799141u);
                }
            }
            else if (AppFlags.RestrictedMode)
            {
                pathBox.Text = Module.bo<string>(715616232u);
                Text = Module.br<string>(890486775u);
            }
        }
        catch (Exception ex27)
        {
            MessageBox.Show(ex27.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
            pathBox.ForeColor = Color.LightGray;
            if (!AppFlags.RestrictedMode)
            {
                pathBox.Text = Module.br<string>(1681407939u);
                Text = Module.bq<string>(1977029330u);
            }
            else
            {
                pathBox.Text = Module.br<string>(890486775u);
                Text = Module.br<string>(890486775u);
            }
        }

        try
        {
            ReadVersionInfo(Module.bo<string>(2097311813u));
            if (sourceUrl != Module.br<string>(656805522u))
            {
                pathTextBox.Text = sourceUrl;
                pathTextBox.ForeColor = Color.Black;
            }
        }
        catch (Exception ex28)
        {
            MessageBox.Show(ex28.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            ReadVersionInfo(Module.bo<string>(3053775428u));
            if (sourceUrl == Module.bo<string>(1650825007u))
            {
                layoutSnapCheck.Checked = true;
            }
        }
        catch (Exception ex29)
        {
            MessageBox.Show(ex29.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            ReadVersionInfo(Module.bo<string>(3222305002u));
            if (sourceUrl == Module.bq<string>(578744292u))
            {
                batteryChargingCheck.Checked = true;
            }
        }
        catch (Exception ex30)
        {
            MessageBox.Show(ex30.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            ReadVersionInfo(Module.bq<string>(1166623386u));
            if (sourceUrl == Module.bq<string>(578744292u))
            {
                batteryLowPowerCheck.Checked = true;
            }
        }
        catch (Exception ex31)
        {
            MessageBox.Show(ex31.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            ReadVersionInfo(Module.bq<string>(1196393197u));
            if (sourceUrl == Module.bn<string>(958191011u))
            {
                batteryAlertCheck.Checked = true;
            }
        }
        catch (Exception ex32)
        {
            MessageBox.Show(ex32.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            ReadVersionInfo(Module.bq<string>(2558586070u));
            if (sourceUrl == Module.br<string>(2321103741u))
            {
                exportCheck.Checked = true;
            }
        }
        catch (Exception ex33)
        {
            MessageBox.Show(ex33.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            ProgressDisplay.ProgressValue = 95;
            ProgressDisplay.StatusText = Module.bp<string>(2594100282u);
            ProgressDisplay.DetailText = Module.bo<string>(3266185872u);
            try
            {
                Application.DoEvents();
            }
            catch (Exception)
            {
            }
        }
        catch (Exception)
        {
        }

        RebuildFileList();
        try
        {
            ProgressDisplay.ProgressValue = 96;
            ProgressDisplay.StatusText = Module.bn<string>(307242316u);
            ProgressDisplay.DetailText = Module.bn<string>(2332894111u);
            try
            {
                Application.DoEvents();
            }
            catch (Exception)
            {
            }
        }
        catch (Exception)
        {
        }

        InitUploadWorker();
        ProgressDisplay.ProgressValue = 97;
        ProgressDisplay.StatusText = Module.bp<string>(3587949393u);
        ProgressDisplay.DetailText = Module.bn<string>(4233286004u);
        try
        {
            Application.DoEvents();
        }
        catch (Exception)
        {
        }

        DownloadUpdate();
        try
        {
            LoadConfig(Module.br<string>(81590130u));
            Version version = Version.Parse(versionNumber);
            shortcutKeyLabel.Text = version.ToString();
        }
        catch (Exception ex39)
        {
            MessageBox.Show(ex39.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        if (CheckUrlResponse(Module.br<string>(566928117u)) && DownloadFile(Module.bo<string>(3771774594u)))
        {
            bool updateBlocked = false;
            try
            {
                string updateListFile = Module.br<string>(566928117u);
                xmlReader = new XmlTextReader(updateListFile);
                xmlReader.XmlResolver = null;
                string elementName = "";
                if (xmlReader != null)
                {
                    while (!updateBlocked && xmlReader.Read())
                    {
                        if (xmlReader.NodeType == XmlNodeType.Element)
                        {
                            elementName = xmlReader.Name;
                        }
                        else if (xmlReader.NodeType == XmlNodeType.Text && xmlReader.HasValue)
                        {
                            if (elementName == Module.bp<string>(3579130487u))
                            {
                                xmlReader.MoveToContent();
                                elementName = "";
                            }
                            else if (elementName == Module.bq<string>(339092339u))
                            {
                                currentVersion = new Version(xmlReader.Value);
                                latestVersionText = xmlReader.Value;
                            }
                            else if (xmlReader.Name == Module.bo<string>(643350055u))
                            {
                                MessageBox.Show(Module.bp<string>(907267504u) + Environment.NewLine +
                                                Environment.NewLine + Module.bq<string>(4209765155u),
                                    Module.bq<string>(763386819u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                updateBlocked = true;
                            }
                        }
                    }

                    xmlReader.Close();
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

            if (!updateBlocked)
            {
                if (Assembly.GetExecutingAssembly().GetName().Version.CompareTo(currentVersion) < 0)
                {
                    string updateTitle = Module.bn<string>(1196848757u);
                    string updateMessage = Module.bo<string>(998647146u) + Environment.NewLine + Environment.NewLine +
                                           Module.br<string>(3064347313u) + Environment.NewLine +
                                           Environment.NewLine + Module.bp<string>(3643926548u);
                    if (DialogResult.Yes != MessageBox.Show(this, updateMessage, updateTitle,
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        continueUpdateCheck = false;
                    }
                    else if (File.Exists(Application.StartupPath + Module.bo<string>(1013868192u)))
                    {
                        try
                        {
                            RunInstaller(Application.StartupPath, Module.bp<string>(4008520457u));
                        }
                        catch (Exception ex41)
                        {
                            MessageBox.Show(ex41.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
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

                if (continueUpdateCheck)
                {
                    if (CheckUrlResponse(Module.bp<string>(3589016989u)) &&
                        DownloadFile(Module.br<string>(2453180959u)))
                    {
                        try
                        {
                            string pluginListFile = Module.bp<string>(3589016989u);
                            xmlReader = new XmlTextReader(pluginListFile);
                            xmlReader.XmlResolver = null;
                            xmlReader.MoveToContent();
                            string pluginElementName = "";
                            do
                            {
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    pluginElementName = xmlReader.Name;
                                }
                                else if (xmlReader.NodeType == XmlNodeType.Text && xmlReader.HasValue)
                                {
                                    if (pluginElementName == Module.br<string>(3909194920u))
                                    {
                                        currentVersion = new Version(xmlReader.Value);
                                        latestVersionText = xmlReader.Value;
                                    }
                                }
                            } while (xmlReader.Read());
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
                            LoadConfig(Module.bq<string>(4128271541u));
                            if (Version.Parse(versionNumber) != currentVersion)
                                DownloadUpdate2();
                        }
                        catch (Exception ex44)
                        {
                            MessageBox.Show(ex44.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                                MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Module.bn<string>(1753662218u) + Environment.NewLine + Environment.NewLine +
                                        Module.bo<string>(2556277285u), Module.bn<string>(521631492u),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }
        else
        {
            MessageBox.Show(Module.bp<string>(907267504u) + Environment.NewLine + Environment.NewLine +
                            Module.bq<string>(4209765155u), Module.bp<string>(3214536578u),
                MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        try
        {
            ProgressDisplay.ProgressValue = 98;
            ProgressDisplay.StatusText = Module.br<string>(1518455947u);
            DateTime now = DateTime.Now;
            ProgressDisplay.DetailText = Module.bo<string>(251577078u);
            Application.DoEvents();
            fanStatusLabel.Text = Module.bq<string>(2237141810u) + now.Year.ToString();
        }
        catch (Exception)
        {
            try
            {
                fanStatusLabel.Text = Module.br<string>(1859990086u);
            }
            catch (Exception)
            {
            }
        }

        try
        {
            LoadConfig(Module.bp<string>(1578203906u));
            string optionTip = Module.bo<string>(2314795939u) + Environment.NewLine + Environment.NewLine +
                               Module.bo<string>(269815021u) + Environment.NewLine + Module.bq<string>(428401772u) +
                               Environment.NewLine + Environment.NewLine + Module.bq<string>(443436024u) + fileName +
                               Module.bp<string>(3818541727u);
            toolTip.SetToolTip(OptionButtonXe, optionTip);
        }
        catch (Exception)
        {
            try
            {
                string fallbackTip = Module.bp<string>(4063430016u) + Environment.NewLine + Environment.NewLine +
                                     Module.bn<string>(2839864748u) + Environment.NewLine +
                                     Module.bp<string>(2140527855u);
                toolTip.SetToolTip(OptionButtonXe, fallbackTip);
            }
            catch (Exception)
            {
            }
        }

        fontSizeBox.SelectedItem = Module.bn<string>(1051020561u);
        try
        {
            using (StreamReader streamReader =
                   new StreamReader(Application.StartupPath + Module.br<string>(992090810u), false))
            {
                if (streamReader.ReadLine() == Module.bo<string>(2392135798u))
                {
                    streamReader.Close();
                }
                else
                {
                    streamReader.Close();
                    cleanupCheck.Checked = true;
                }
            }
        }
        catch (Exception ex49)
        {
            MessageBox.Show(ex49.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            if (Environment.Is64BitOperatingSystem)
                toolTip.SetToolTip(actionButton,
                    Module.bn<string>(3626629719u) + Environment.NewLine + Environment.NewLine +
                    Module.bn<string>(1357314218u) + Environment.NewLine + Module.bp<string>(1830843505u) +
                    Environment.NewLine + Module.bo<string>(4022717709u) + Environment.NewLine + Environment.NewLine +
                    Module.br<string>(2613787625u) + Environment.NewLine + Module.bq<string>(778421071u) +
                    Environment.NewLine + Module.bp<string>(1321293923u));
            else
                toolTip.SetToolTip(actionButton,
                    Module.bp<string>(4138112579u) + Environment.NewLine + Environment.NewLine +
                    Module.bp<string>(1046746128u) + Environment.NewLine + Module.bq<string>(2319232810u) +
                    Environment.NewLine + Module.bo<string>(4022717709u) + Environment.NewLine + Environment.NewLine +
                    Module.bq<string>(3651655872u) + Environment.NewLine + Module.br<string>(762313082u) +
                    Environment.NewLine + Module.br<string>(1319552993u));
        }
        catch (Exception ex50)
        {
            MessageBox.Show(ex50.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        try
        {
            if (pathTextBox.Text != Module.bo<string>(396795027u))
            {
                pathTextBox.ForeColor = Color.Black;
            }
        }
        catch (Exception ex51)
        {
            MessageBox.Show(ex51.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
        }

        if (!AppFlags.RestrictedMode)
        {
            try
            {
                ProgressDisplay.ProgressValue = 100;
                ProgressDisplay.StatusText = Module.bq<string>(3525059502u);
                ProgressDisplay.DetailText = Module.bq<string>(1165428614u);
                try
                {
                    Application.DoEvents();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }

            if (!isAlertShown) alertTimer.Enabled = true;
            if (!cpuFailed) cpuTimer.Enabled = true;
            if (!isPaused2) graphTimer.Enabled = true;
            if (!isConnected) logTimer.Enabled = true;
            if (!diskFailed) diskTimer.Enabled = true;
        }

        if (!isDirty) progressTimer.Enabled = true;
        batteryTimer.Enabled = true;

        if (File.Exists(Application.StartupPath + Module.bq<string>(2616930920u)))
        {
            try
            {
                if (MessageBox.Show(Module.bo<string>(2993302322u) + Environment.NewLine + Environment.NewLine +
                                    Module.bo<string>(142149420u) + Environment.NewLine + Environment.NewLine +
                                    Module.bp<string>(3657154907u), Module.br<string>(2091326013u),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) ==
                    DialogResult.Yes)
                {
                    Process.Start(Application.StartupPath + Module.bq<string>(2616930920u));
                    DateTime startTime = DateTime.Now;
                    TimeSpan elapsed;
                    do
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        elapsed = DateTime.Now.Subtract(startTime);
                    } while (elapsed.Seconds < 3);

                    Directory.Delete(Application.StartupPath + Module.bo<string>(3745446072u), true);
                }

                Directory.Delete(Application.StartupPath + Module.bq<string>(4143604486u), true);
            }
            catch (Exception ex54)
            {
                MessageBox.Show(ex54.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }
    }
}
