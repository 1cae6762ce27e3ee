using System;
using System.IO;
using System.Windows.Forms;

public partial class CheckListForm : Form
{
    #region Methods

    private void LoadChecksAndPassKeys()
    {
        System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(Path.Combine(Application.StartupPath, @"Data\Settings.xml"));
        try
        {
            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement() || !xmlReader.Name.Equals("Setting"))
                    continue;

                string settingName = xmlReader.GetAttribute("Name");
                if (settingName.Equals("GetWindowsProductKey"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(0, true);
                    else
                        FirstList.SetItemChecked(0, false);
                }
                if (settingName.Equals("GetOfficeProductKey"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(1, true);
                    else
                        FirstList.SetItemChecked(1, false);
                }
                if (settingName.Equals("BackupWindowsRegistry"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(2, true);
                    else
                        FirstList.SetItemChecked(2, false);
                }
                if (settingName.Equals("EnableWindowsFirewall"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(3, true);
                    else
                        FirstList.SetItemChecked(3, false);
                }
                if (settingName.Equals("EnableWindowsDefender"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(4, true);
                    else
                        FirstList.SetItemChecked(4, false);
                }
                if (settingName.Equals("TempFilesCleanUp"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                    {
                        FirstList.SetItemChecked(5, true);
                        EighthList.SetItemChecked(1, true);
                    }
                    else
                    {
                        FirstList.SetItemChecked(5, false);
                        EighthList.SetItemChecked(1, false);
                    }
                }
                if (settingName.Equals("EmptyRecycleBin"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(6, true);
                    else
                        FirstList.SetItemChecked(6, false);
                }
                if (settingName.Equals("DisableWindowsDefender"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(7, true);
                    else
                        FirstList.SetItemChecked(7, false);
                }
                if (settingName.Equals("WindowsRestartTimeout"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(8, true);
                    else
                        FirstList.SetItemChecked(8, false);
                }
                if (settingName.Equals("CreateRestorePoint"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(9, true);
                    else
                        FirstList.SetItemChecked(9, false);
                }
                if (settingName.Equals("ChangeCurrentScreenResolution"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(10, true);
                    else
                        FirstList.SetItemChecked(10, false);
                }
                if (settingName.Equals("FixProblematicRegistry"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(0, true);
                    else
                        SixthList.SetItemChecked(0, false);
                }
                if (settingName.Equals("FixWindowsHelp"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(1, true);
                    else
                        SixthList.SetItemChecked(1, false);
                }
                if (settingName.Equals("FixFileAssociations"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(2, true);
                    else
                        SixthList.SetItemChecked(2, false);
                }
                if (settingName.Equals("FixFileSharing"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(3, true);
                    else
                        SixthList.SetItemChecked(3, false);
                }
                if (settingName.Equals("FixWindowsEmail"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(4, true);
                    else
                        SixthList.SetItemChecked(4, false);
                }
                if (settingName.Equals("FixWindowsUpdate"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(5, true);
                    else
                        SixthList.SetItemChecked(5, false);
                }
                if (settingName.Equals("ManageEventViewerTool"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(0, true);
                    else
                        SecondList.SetItemChecked(0, false);
                }
                if (settingName.Equals("BootRepairOperations"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(1, true);
                    else
                        SecondList.SetItemChecked(1, false);
                }
                if (settingName.Equals("BackupGoogleChromeData"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(2, true);
                    else
                        SecondList.SetItemChecked(2, false);
                }
                if (settingName.Equals("BackupMozillaFirefoxData"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(3, true);
                    else
                        SecondList.SetItemChecked(3, false);
                }
                if (settingName.Equals("DownloadAndRunOnlineScanTools"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(4, true);
                    else
                        SecondList.SetItemChecked(4, false);
                }
                if (settingName.Equals("ReportGenerateProcess"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(5, true);
                    else
                        SecondList.SetItemChecked(5, false);
                }
                if (settingName.Equals("SystemDirectoryStructure"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(6, true);
                    else
                        SecondList.SetItemChecked(6, false);
                }
                if (settingName.Equals("HideAutoScanResults"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(7, true);
                    else
                        SecondList.SetItemChecked(7, false);
                }
                if (settingName.Equals("DisplayProcessDetails"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(8, true);
                    else
                        SecondList.SetItemChecked(8, false);
                }
                if (settingName.Equals("DisplayLoadedDrivers"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(9, true);
                    else
                        SecondList.SetItemChecked(9, false);
                }
                if (settingName.Equals("UpdateWindowsToolsNow"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(10, true);
                    else
                        SecondList.SetItemChecked(10, false);
                }
                if (settingName.Equals("UpdateComputerTime"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(0, true);
                    else
                        ThirdList.SetItemChecked(0, false);
                }
                if (settingName.Equals("RestartInternetRouter"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                    {
                        ThirdList.SetItemChecked(1, true);
                        NinthList.SetItemChecked(2, true);
                    }
                    else
                    {
                        ThirdList.SetItemChecked(1, false);
                        NinthList.SetItemChecked(2, false);
                    }
                }
                if (settingName.Equals("DisplayProcessTree"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(2, true);
                    else
                        ThirdList.SetItemChecked(2, false);
                }
                if (settingName.Equals("DownloadAndInstallRuntimes"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(3, true);
                    else
                        ThirdList.SetItemChecked(3, false);
                }
                if (settingName.Equals("DownloadAndInstallDriverPack"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(4, true);
                    else
                        ThirdList.SetItemChecked(4, false);
                }
                if (settingName.Equals("DownloadAndUpdateWindows"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(5, true);
                    else
                        ThirdList.SetItemChecked(5, false);
                }
                if (settingName.Equals("EnableDisableSystemRestore"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(6, true);
                    else
                        ThirdList.SetItemChecked(6, false);
                }
                if (settingName.Equals("DefragmentLocalDisks"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(7, true);
                    else
                        ThirdList.SetItemChecked(7, false);
                }
                if (settingName.Equals("RepairLocalDisks"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(8, true);
                    else
                        ThirdList.SetItemChecked(8, false);
                }
                if (settingName.Equals("TestHardwareComponents"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                    {
                        ThirdList.SetItemChecked(9, true);
                        NinthList.SetItemChecked(3, true);
                    }
                    else
                    {
                        ThirdList.SetItemChecked(9, false);
                        NinthList.SetItemChecked(3, false);
                    }
                }
                if (settingName.Equals("CustomizeWindowsExplorer"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(0, true);
                    else
                        FifthList.SetItemChecked(0, false);
                }
                if (settingName.Equals("DisableIPv6Support"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(1, true);
                    else
                        FifthList.SetItemChecked(1, false);
                }
                if (settingName.Equals("ComputerHostsFile"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(2, true);
                    else
                        FifthList.SetItemChecked(2, false);
                }
                if (settingName.Equals("ResetHostsFile"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(3, true);
                    else
                        FifthList.SetItemChecked(3, false);
                }
                if (settingName.Equals("ManageHostsFile"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(4, true);
                    else
                        FifthList.SetItemChecked(4, false);
                }
                if (settingName.Equals("FixGlobalInternetSettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(5, true);
                    else
                        FifthList.SetItemChecked(5, false);
                }
                if (settingName.Equals("EnableAdministratorAccount"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(0, true);
                    else
                        FourthList.SetItemChecked(0, false);
                }
                if (settingName.Equals("CreateAdministratorAccounts"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(1, true);
                    else
                        FourthList.SetItemChecked(1, false);
                }
                if (settingName.Equals("UpdateGroupPolicySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(2, true);
                    else
                        FourthList.SetItemChecked(2, false);
                }
                if (settingName.Equals("AddMicrosoftGoodies"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(3, true);
                    else
                        FourthList.SetItemChecked(3, false);
                }
                if (settingName.Equals("CheckConnectionSpeed"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(4, true);
                    else
                        FourthList.SetItemChecked(4, false);
                }
                if (settingName.Equals("SpeedTestSitesCheck"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(5, true);
                    else
                        FourthList.SetItemChecked(5, false);
                }
                if (settingName.Equals("ClearPrinterQueue"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(6, true);
                    else
                        FourthList.SetItemChecked(6, false);
                }
                if (settingName.Equals("DisconnectUnusedConnections"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(7, true);
                    else
                        FourthList.SetItemChecked(7, false);
                }
                if (settingName.Equals("TweakWindowsVistaPowerOptions"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(8, true);
                    else
                        FourthList.SetItemChecked(8, false);
                }
                if (settingName.Equals("TweakWindowsXPPowerOptions"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(9, true);
                    else
                        FourthList.SetItemChecked(9, false);
                }
                if (settingName.Equals("ShowAutorunKeyboardDrives"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(10, true);
                    else
                        FourthList.SetItemChecked(10, false);
                }
                if (settingName.Equals("RunSfcAndDismAtAtSystemStartup_Vista"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(11, true);
                    else
                        FourthList.SetItemChecked(11, false);
                }
                if (settingName.Equals("IE11RegistrySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(0, true);
                    else
                        NinthList.SetItemChecked(0, false);
                }
                if (settingName.Equals("WindowsXPRegistrySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(1, true);
                    else
                        NinthList.SetItemChecked(1, false);
                }
                if (settingName.Equals("HarmX86RuntimesVersions"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(4, true);
                    else
                        NinthList.SetItemChecked(4, false);
                }
                if (settingName.Equals("EnableFullKeyboardNavigation"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(5, true);
                    else
                        NinthList.SetItemChecked(5, false);
                }
                if (settingName.Equals("ToolsRegistrySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SeventhList.SetItemChecked(0, true);
                    else
                        SeventhList.SetItemChecked(0, false);
                }
                if (settingName.Equals("TweakProcessManagement"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SeventhList.SetItemChecked(1, true);
                    else
                        SeventhList.SetItemChecked(1, false);
                }
                if (settingName.Equals("ImproveMemoryManagement"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SeventhList.SetItemChecked(2, true);
                    else
                        SeventhList.SetItemChecked(2, false);
                }
                if (settingName.Equals("FileArchivingAssociations"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        EighthList.SetItemChecked(0, true);
                    else
                        EighthList.SetItemChecked(0, false);
                }
            }
        }
        finally
        {
            if (xmlReader != null) xmlReader.Close();
        }
    }

    #endregion

}
