using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using System.Xml;
using AForge.Video.DirectShow;
using RennoRa_RepairPack.Properties;

public partial class DownloadForm : System.Windows.Forms.Form
{
    private void OnFormLoad2(object sender, EventArgs e)
    {
        SetSelectedItem(fontSizeBox, Module.ResolvePath<string>(3813768110u));

        try
        {
            if (FileExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2676678739u))))
            {
                Image image;
                using (Bitmap bitmap = LoadBitmap(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(4091531389u))))
                {
                    image = CloneBitmap(bitmap);
                }
                SetPictureImage(Preview, image);
                SetFormIcon(this, LoadIcon(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2713618410u))));
            }
        }
        catch (Exception er)
        {
            ShowMessage(GetExceptionMessage(er));
        }

        try
        {
            if (FileExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1884207289u))))
            {
                StreamReader titleReader = OpenTextReader(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(2045425975u)));
                SetControlText(this, ReadAllText(titleReader));
                CloseTextReader(titleReader);
                SetControlText(PathBox, GetControlText(this));
                SetForeColor(PathBox, Color.Black);
            }
        }
        catch (Exception er)
        {
            ShowMessage(GetExceptionMessage(er));
            SetForeColor(PathBox, Color.LightGray);
            SetControlText(PathBox, Module.ResolvePath<string>(2319397378u));
            SetControlText(this, Module.ResolveCaption<string>(1543754921u));
        }

        if (FileExists(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(1659190761u))))
        {
            SetCheckBoxChecked(OptionFlagG, true);
        }

        try
        {
            using (StreamReader read = OpenTextReaderDetect(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(2502044980u)), false))
            {
                if (AreStringsEqual(ReadTextLine(read), Module.ResolveCaption<string>(185373363u)))
                {
                    CloseTextReader(read);
                }
                else
                {
                    CloseTextReader(read);
                    SetCheckBoxChecked(OptionFlagH, true);
                }
            }
        }
        catch (Exception er)
        {
            ShowMessage(GetExceptionMessage(er));
        }

        try
        {
            ProcessStartInfo startInfo = CreateProcessStartInfo();
            SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), Module.ResolveText<string>(762981050u)));
            string drive = GetPathRootName(GetSystemDirectory());
            drive = RemoveSubstring(drive, GetStringLength(drive) - 1, 1);
            SetProcessArguments(startInfo, ConcatStrings(Module.ResolveFormat<string>(294938398u), drive));
            SetUseShellExecute(startInfo, false);
            SetRedirectStandardOutput(startInfo, true);
            using (Process process = StartProcess(startInfo))
            {
                using (StreamReader output = GetStandardOutput(process))
                {
                    string firstValue = "";
                    string secondValue = "";
                    string thirdValue = "";
                    string fourthValue = "";
                    string line;
                    while ((line = ReadTextLine(output)) != null)
                    {
                        if (ContainsText(line, Module.ResolveStatus<string>(1209157705u)))
                        {
                            firstValue = line;
                        }
                        if (ContainsText(line, Module.ResolveCaption<string>(4023790061u)))
                        {
                            secondValue = line;
                        }
                        if (ContainsText(line, Module.ResolveCaption<string>(2628780236u)))
                        {
                            thirdValue = line;
                        }
                        if (ContainsText(line, Module.ResolveCaption<string>(3984344235u)))
                        {
                            SetControlText(currentVersionLabel, Module.ResolveCaption<string>(2400504937u));
                        }
                        if (ContainsText(line, Module.ResolveText<string>(3789779816u)))
                        {
                            fourthValue = line;
                        }
                        if (ContainsText(line, Module.ResolvePath<string>(1718817985u)))
                        {
                            string statusTip = Module.ResolveText<string>(1086389945u);
                            SetPictureImage(pictureBoxStatus, AppResources.StatusImage);
                            SetToolTipText(toolTipMain, labelStatusDetail, statusTip);
                            SetToolTipText(toolTipMain, pictureBoxStatus, statusTip);
                            SetControlVisible(labelStatusDetail, true);
                        }
                        else
                        {
                            SetPictureImage(pictureBoxStatus, null);
                            if (FileExists(ConcatStrings(GetPathRootName(GetSystemDirectory()), Module.ResolveStatus<string>(1481830062u))))
                            {
                                using (StreamReader statusReader = OpenTextReader(ConcatStrings(GetPathRootName(GetSystemDirectory()), Module.ResolveStatus<string>(1481830062u))))
                                {
                                    string content = ReadAllText(statusReader);
                                    if (ContainsText(content, Module.ResolveStatus<string>(3741821974u)))
                                    {
                                        SetControlVisible(labelStatusDetail, true);
                                        SetControlText(labelStatusDetail, Module.ResolvePath<string>(2266760791u));
                                        SetControlVisible(labelUptimeHint1, true);
                                        SetControlText(labelUptimeHint1, Module.ResolveText<string>(3362472998u));
                                    }
                                    else if (ContainsText(content, Module.ResolveStatus<string>(1821811512u)) || ContainsText(content, Module.ResolveFormat<string>(1142945158u)))
                                    {
                                        SetControlVisible(labelStatusDetail, true);
                                        SetControlText(labelStatusDetail, Module.ResolveCaption<string>(1935501662u));
                                        SetControlVisible(labelUptimeHint1, true);
                                        SetControlText(labelUptimeHint1, Module.ResolveStatus<string>(4182028398u));
                                    }
                                }
                            }
                        }
                    }

                    SetToolTipText(toolTipMain, labelUptimeHint2, ConcatLines(new string[]
                    {
                        firstValue, Module.ResolveStatus<string>(3617030420u), secondValue, Module.ResolvePath<string>(1168126530u), thirdValue, Module.ResolveText<string>(3704725812u), fourthValue
                    }));
                }
            }
        }
        catch (Exception er)
        {
            ShowMessage(GetExceptionMessage(er));
        }

        try
        {
            ReadPrimaryConfig(Module.ResolveCaption<string>(1741037071u));
            Version configVersion = ParseVersion(FifthConfigValue);
            SetControlText(currentVersionLabel2, ObjectToText(configVersion));
        }
        catch (Exception er)
        {
            ShowMessage(GetExceptionMessage(er));
        }

        if (CanOpenUrl(Module.ResolveText<string>(2558280725u)) && CanOpenUrl(Module.ResolveFormat<string>(2779402533u)))
        {
            try
            {
                string manifestUrl = Module.ResolveFormat<string>(2779402533u);
                manifestReader = CreateXmlTextReader(manifestUrl);
                MoveToXmlContent(manifestReader);
                string elementName = "";
                if (GetXmlNodeType(manifestReader) == XmlNodeType.Element && AreStringsEqual(GetXmlNodeName(manifestReader), Module.ResolveStatus<string>(849522991u)))
                {
                    while (ReadXmlNode(manifestReader))
                    {
                        if (GetXmlNodeType(manifestReader) == XmlNodeType.Element)
                        {
                            elementName = GetXmlNodeName(manifestReader);
                        }
                        else if (GetXmlNodeType(manifestReader) == XmlNodeType.Text && XmlNodeHasValue(manifestReader))
                        {
                            if (AreStringsEqual(elementName, Module.ResolveCaption<string>(2186317433u)))
                            {
                                appVersion = CreateVersion(GetXmlNodeValue(manifestReader));
                            }
                            else if (AreStringsEqual(elementName, Module.ResolveFormat<string>(686230452u)))
                            {
                                downloadUrl = GetXmlNodeValue(manifestReader);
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
                {
                    CloseXmlReader(manifestReader);
                }
            }

            if (CompareVersions(GetAssemblyVersion(GetAssemblyName(GetRunningAssembly())), appVersion) < 0)
            {
                string updateCaption = Module.ResolveFormat<string>(885580174u);
                string updateMessage = Module.ResolveFormat<string>(3402755635u);
                if (ShowMessageWithOwner(this, updateMessage, updateCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    LaunchProcess(Module.ResolvePath<string>(3268573953u));
                    ExitApplication();
                }
                else
                {
                    autoRefreshLog = false;
                }
            }
        }

        if (autoRefreshLog && CanOpenUrl(Module.ResolveFormat<string>(3901129940u)) && TrySaveFile(Module.ResolveCaption<string>(3085330834u)))
        {
            try
            {
                string manifestPath = Module.ResolveText<string>(3106292587u);
                manifestReader = CreateXmlTextReader(manifestPath);
                MoveToXmlContent(manifestReader);
                string elementName = "";
                if (GetXmlNodeType(manifestReader) == XmlNodeType.Element && AreStringsEqual(GetXmlNodeName(manifestReader), Module.ResolveFormat<string>(1541644602u)))
                {
                    while (ReadXmlNode(manifestReader))
                    {
                        if (GetXmlNodeType(manifestReader) == XmlNodeType.Element)
                        {
                            elementName = GetXmlNodeName(manifestReader);
                        }
                        else if (GetXmlNodeType(manifestReader) == XmlNodeType.Text && XmlNodeHasValue(manifestReader))
                        {
                            if (AreStringsEqual(elementName, Module.ResolveCaption<string>(2186317433u)))
                            {
                                appVersion = CreateVersion(GetXmlNodeValue(manifestReader));
                            }
                            else if (AreStringsEqual(elementName, Module.ResolveText<string>(2712600011u)))
                            {
                                downloadUrl = GetXmlNodeValue(manifestReader);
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
                {
                    CloseXmlReader(manifestReader);
                }
            }

            try
            {
                ReadPrimaryConfig(Module.ResolvePath<string>(1107243996u));
                if (AreVersionsDifferent(ParseVersion(FifthConfigValue), appVersion))
                {
                    StartDownload5();
                }
            }
            catch (Exception er)
            {
                ShowMessage(GetExceptionMessage(er));
            }
        }

        if (GetCommandLineArguments().Any(PredicateCache.Instance.MatchesArgument))
        {
            SetCheckBoxChecked(OptionFlagB, true);
        }

        try
        {
            if (Is64BitSystem())
            {
                SetControlText(labelStatus, ConcatStrings(GetFirstWmiValue(), Module.ResolvePath<string>(2355335943u)));
            }
            else
            {
                SetControlText(labelStatus, ConcatStrings(GetFirstWmiValue(), Module.ResolveStatus<string>(3961925186u)));
            }
        }
        catch (Exception er)
        {
            ShowMessage(GetExceptionMessage(er));
        }

        try
        {
            using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetWmiEnumerator(RunWmiQuery(CreateWmiSearcherWithScope(Module.ResolveFormat<string>(965817606u), Module.ResolveText<string>(2813442737u)))))
            {
                while (MoveNextWmiObject(enumerator))
                {
                    ManagementObject item = (ManagementObject)GetCurrentWmiObject(enumerator);
                    if (GetWmiProperty(item, Module.ResolveFormat<string>(2743609441u)) != null)
                    {
                        SetControlText(labelAxisMax, ObjectToText(GetWmiProperty(item, Module.ResolveText<string>(3326821958u))));
                    }
                }
            }
        }
        catch (Exception er)
        {
            ShowMessageWithButtons(ConcatLines(new string[]
            {
                Module.ResolveCaption<string>(1836834077u), GetNewLine(), GetNewLine(), Module.ResolvePath<string>(3318461891u), GetNewLine(), GetNewLine(), GetExceptionMessage(er)
            }), Module.ResolveCaption<string>(2513207297u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        try
        {
            using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetWmiEnumerator(RunWmiQuery(CreateWmiSearcherWithScope(Module.ResolveCaption<string>(2065109376u), Module.ResolvePath<string>(2070369944u)))))
            {
                while (enumerator.MoveNext())
                {
                    double capacity;
                    if (double.TryParse(ConvertToString(GetWmiProperty((ManagementObject)GetCurrentWmiObject(enumerator), Module.ResolveText<string>(2402943040u))), out capacity))
                    {
                        int size;
                        if (ConvertToInt32(capacity / 1048576.0) <= 1024)
                        {
                            size = ConvertToInt32(capacity / 1048576.0);
                            labelInfo5.Text = size.ToString() + Module.ResolveText<string>(2351503278u);
                        }
                        else
                        {
                            size = Convert.ToInt32(capacity / 1073741824.0);
                            labelInfo5.Text = size.ToString() + Module.ResolveFormat<string>(2942959163u);
                        }
                    }
                }
            }
        }
        catch (Exception er)
        {
            MessageBox.Show(Module.ResolveText<string>(4011327586u) + Environment.NewLine + Environment.NewLine + Module.ResolveStatus<string>(3053509773u) + Environment.NewLine + Environment.NewLine + er.Message, Module.ResolveStatus<string>(3225957156u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        try
        {
            string diskPath = Module.ResolvePath<string>(910853149u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.ResolveCaption<string>(2279296880u);
            ManagementObject disk = new ManagementObject(diskPath.Remove(diskPath.Length - 2, 1));
            disk.Get();
            string diskSize = disk[Module.ResolvePath<string>(1093500751u)].ToString();
            long sizeInMegabytes = Convert.ToInt64(diskSize) / 1048576L;
            long sizeInGigabytes = Convert.ToInt64(diskSize) / 1073741824L;
            if (sizeInMegabytes > 1024L)
            {
                DurationLabel.Text = sizeInGigabytes.ToString() + Module.ResolveStatus<string>(683466255u) + Path.GetPathRoot(Environment.SystemDirectory);
            }
            else
            {
                DurationLabel.Text = sizeInMegabytes.ToString() + Module.ResolveCaption<string>(469999842u) + Path.GetPathRoot(Environment.SystemDirectory);
            }
        }
        catch (Exception er)
        {
            MessageBox.Show(er.Message);
        }

        try
        {
            labelLogCount.Text = ReadRegistryUnixTime(Environment.MachineName).ToShortDateString() + Module.ResolveStatus<string>(3058423089u);
        }
        catch (Exception er)
        {
            MessageBox.Show(er.Message);
        }

        try
        {
            uptimeCounter.NextValue();
            TimeSpan uptime = TimeSpan.FromSeconds((double)uptimeCounter.NextValue());
            string bootDate = DateTime.Now.Subtract(uptime).ToShortDateString();
            string separator = Module.ResolvePath<string>(3866404697u);
            labelUptime.Text = bootDate + separator + DateTime.Now.Subtract(uptime).ToShortTimeString();
        }
        catch (Exception er)
        {
            MessageBox.Show(Module.ResolveCaption<string>(1371830802u) + Environment.NewLine + Environment.NewLine + Module.ResolveText<string>(1479064122u) + Environment.NewLine + Environment.NewLine + Module.ResolvePath<string>(3318461891u) + Environment.NewLine + er.Message, Module.ResolveFormat<string>(2029529751u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }

        try
        {
            videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            foreach (FilterInfo device in videoDevices)
            {
                cameraComboBox.Items.Add(device.Name);
                cameraComboBox.SelectedIndex = 0;
            }
        }
        catch (Exception er)
        {
            MessageBox.Show(er.Message);
        }

        if (File.Exists(Application.StartupPath + Module.ResolveStatus<string>(1936776434u)))
        {
            try
            {
                LoadFileList();
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        OptionConfirmExit.Checked = Settings.Default.checkbox18;
        OptionAnimate.Checked = Settings.Default.checkbox19;
        OptionDarkTheme.Checked = Settings.Default.checkbox20;
        OptionStartMinimized.Checked = Settings.Default.checkbox21;
        OptionHideIcon.Checked = Settings.Default.checkbox22;
        OptionSortItems.Checked = Settings.Default.checkbox23;
        OptionHistory.Checked = Settings.Default.checkbox24;
        OptionFlagA.Checked = Settings.Default.checkbox25;
        OptionFilterF.Checked = Settings.Default.checkbox26;
        OptionCheckUpdates.Checked = Settings.Default.checkbox30;
        OptionNotify.Checked = Settings.Default.checkbox31;
        OptionCompact.Checked = Settings.Default.checkbox29;
        OptionShowTips.Checked = Settings.Default.checkbox39;
        OptionPreview.Checked = Settings.Default.checkbox40;
        OptionMuteAudio.Checked = Settings.Default.checkbox42;
        CleanupCheckBox.Checked = Settings.Default.checkbox1;
        OptionFlagD.Checked = Settings.Default.checkbox27;
        OptionFlagC.Checked = Settings.Default.checkbox28;
        OptionSilent.Checked = Settings.Default.checkbox3;
        CopyCheckBox.Checked = Settings.Default.checkbox4;
        OptionAutoStart.Checked = Settings.Default.checkbox5;
        OptionBackup.Checked = Settings.Default.checkbox10;
        OptionVerbose.Checked = Settings.Default.checkbox13;
        OptionFilterA.Checked = Settings.Default.checkbox11;
        OptionShowHidden.Checked = Settings.Default.checkbox48;
        ServiceCheck.Checked = Settings.Default.checkbox7;
        OptionArchive.Checked = Settings.Default.checkbox46;
        OptionReadOnly.Checked = Settings.Default.checkbox47;
        OptionOverwrite.Checked = Settings.Default.checkbox45;
        OptionFlagB.Checked = Settings.Default.checkbox51;
        OptionFilterB.Checked = Settings.Default.checkbox55;
        OptionFilterC.Checked = Settings.Default.checkbox57;
        OptionFilterD.Checked = Settings.Default.checkbox58;
        OptionFilterE.Checked = Settings.Default.checkbox59;
        OptionFlagE.Checked = Settings.Default.checkbox54;
        OptionFlagF.Checked = Settings.Default.Fahrenheit_checkbox;
        ModeRadioA.Checked = Settings.Default.Defrag_quick_RB;
        firstModeRadio.Checked = Settings.Default.Defrag_full_RB;
        primaryRadio.Checked = Settings.Default.a2cmd_full_RB;
        ModeRadioB.Checked = Settings.Default.a2cmd_quick_RB;
        LegacyModeRadio.Checked = Settings.Default.MSERT_full_RB;
        ModeRadioC.Checked = Settings.Default.Vipre_quick_RB;
        FullModeRadio.Checked = Settings.Default.Vipre_full_RB;
        ModeRadioD.Checked = Settings.Default.MSERT_quick_RB;
        isUpdateChecked = Settings.Default.UnattendedFixWarningShown;

        if (File.Exists(Application.StartupPath + Module.ResolveCaption<string>(47259952u)))
        {
            if (!isUpdateChecked)
            {
                try
                {
                    isUpdateChecked = true;
                    if (MessageBox.Show(Module.ResolveText<string>(1068564425u) + Environment.NewLine + Environment.NewLine + Module.ResolveStatus<string>(2876149074u) + Environment.NewLine + Environment.NewLine + Module.ResolveCaption<string>(2749935273u), Module.ResolveFormat<string>(1016425478u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        Process.Start(Application.StartupPath + Module.ResolvePath<string>(3102624373u));
                    }
                    else
                    {
                        Directory.Delete(Application.StartupPath + Module.ResolveFormat<string>(2893892174u), true);
                    }
                }
                catch (Exception er)
                {
                    MessageBox.Show(er.Message);
                }
            }
        }
    }
}
