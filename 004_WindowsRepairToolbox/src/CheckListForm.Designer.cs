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

                string s = xmlReader.GetAttribute("Name");
                if (s.Equals("GetWindowsProductKey"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(0, true);
                    else
                        FirstList.SetItemChecked(0, false);
                }
                if (s.Equals("GetOfficeProductKey"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(1, true);
                    else
                        FirstList.SetItemChecked(1, false);
                }
                if (s.Equals("BackupWindowsRegistry"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(2, true);
                    else
                        FirstList.SetItemChecked(2, false);
                }
                if (s.Equals("EnableWindowsFirewall"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(3, true);
                    else
                        FirstList.SetItemChecked(3, false);
                }
                if (s.Equals("EnableWindowsDefender"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(4, true);
                    else
                        FirstList.SetItemChecked(4, false);
                }
                if (s.Equals("TempFilesCleanUp"))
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
                if (s.Equals("EmptyRecycleBin"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(6, true);
                    else
                        FirstList.SetItemChecked(6, false);
                }
                if (s.Equals("DisableWindowsDefender"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(7, true);
                    else
                        FirstList.SetItemChecked(7, false);
                }
                if (s.Equals("WindowsRestartTimeout"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(8, true);
                    else
                        FirstList.SetItemChecked(8, false);
                }
                if (s.Equals("CreateRestorePoint"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(9, true);
                    else
                        FirstList.SetItemChecked(9, false);
                }
                if (s.Equals("ChangeCurrentScreenResolution"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FirstList.SetItemChecked(10, true);
                    else
                        FirstList.SetItemChecked(10, false);
                }
                if (s.Equals("FixProblematicRegistry"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(0, true);
                    else
                        SixthList.SetItemChecked(0, false);
                }
                if (s.Equals("FixWindowsHelp"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(1, true);
                    else
                        SixthList.SetItemChecked(1, false);
                }
                if (s.Equals("FixFileAssociations"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(2, true);
                    else
                        SixthList.SetItemChecked(2, false);
                }
                if (s.Equals("FixFileSharing"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(3, true);
                    else
                        SixthList.SetItemChecked(3, false);
                }
                if (s.Equals("FixWindowsEmail"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(4, true);
                    else
                        SixthList.SetItemChecked(4, false);
                }
                if (s.Equals("FixWindowsUpdate"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SixthList.SetItemChecked(5, true);
                    else
                        SixthList.SetItemChecked(5, false);
                }
                if (s.Equals("ManageEventViewerTool"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(0, true);
                    else
                        SecondList.SetItemChecked(0, false);
                }
                if (s.Equals("BootRepairOperations"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(1, true);
                    else
                        SecondList.SetItemChecked(1, false);
                }
                if (s.Equals("BackupGoogleChromeData"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(2, true);
                    else
                        SecondList.SetItemChecked(2, false);
                }
                if (s.Equals("BackupMozillaFirefoxData"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(3, true);
                    else
                        SecondList.SetItemChecked(3, false);
                }
                if (s.Equals("DownloadAndRunOnlineScanTools"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(4, true);
                    else
                        SecondList.SetItemChecked(4, false);
                }
                if (s.Equals("ReportGenerateProcess"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(5, true);
                    else
                        SecondList.SetItemChecked(5, false);
                }
                if (s.Equals("SystemDirectoryStructure"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(6, true);
                    else
                        SecondList.SetItemChecked(6, false);
                }
                if (s.Equals("HideAutoScanResults"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(7, true);
                    else
                        SecondList.SetItemChecked(7, false);
                }
                if (s.Equals("DisplayProcessDetails"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(8, true);
                    else
                        SecondList.SetItemChecked(8, false);
                }
                if (s.Equals("DisplayLoadedDrivers"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(9, true);
                    else
                        SecondList.SetItemChecked(9, false);
                }
                if (s.Equals("UpdateWindowsToolsNow"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SecondList.SetItemChecked(10, true);
                    else
                        SecondList.SetItemChecked(10, false);
                }
                if (s.Equals("UpdateComputerTime"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(0, true);
                    else
                        ThirdList.SetItemChecked(0, false);
                }
                if (s.Equals("RestartInternetRouter"))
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
                if (s.Equals("DisplayProcessTree"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(2, true);
                    else
                        ThirdList.SetItemChecked(2, false);
                }
                if (s.Equals("DownloadAndInstallRuntimes"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(3, true);
                    else
                        ThirdList.SetItemChecked(3, false);
                }
                if (s.Equals("DownloadAndInstallDriverPack"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(4, true);
                    else
                        ThirdList.SetItemChecked(4, false);
                }
                if (s.Equals("DownloadAndUpdateWindows"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(5, true);
                    else
                        ThirdList.SetItemChecked(5, false);
                }
                if (s.Equals("EnableDisableSystemRestore"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(6, true);
                    else
                        ThirdList.SetItemChecked(6, false);
                }
                if (s.Equals("DefragmentLocalDisks"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(7, true);
                    else
                        ThirdList.SetItemChecked(7, false);
                }
                if (s.Equals("RepairLocalDisks"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        ThirdList.SetItemChecked(8, true);
                    else
                        ThirdList.SetItemChecked(8, false);
                }
                if (s.Equals("TestHardwareComponents"))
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
                if (s.Equals("CustomizeWindowsExplorer"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(0, true);
                    else
                        FifthList.SetItemChecked(0, false);
                }
                if (s.Equals("DisableIPv6Support"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(1, true);
                    else
                        FifthList.SetItemChecked(1, false);
                }
                if (s.Equals("ComputerHostsFile"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(2, true);
                    else
                        FifthList.SetItemChecked(2, false);
                }
                if (s.Equals("ResetHostsFile"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(3, true);
                    else
                        FifthList.SetItemChecked(3, false);
                }
                if (s.Equals("ManageHostsFile"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(4, true);
                    else
                        FifthList.SetItemChecked(4, false);
                }
                if (s.Equals("FixGlobalInternetSettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FifthList.SetItemChecked(5, true);
                    else
                        FifthList.SetItemChecked(5, false);
                }
                if (s.Equals("EnableAdministratorAccount"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(0, true);
                    else
                        FourthList.SetItemChecked(0, false);
                }
                if (s.Equals("CreateAdministratorAccounts"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(1, true);
                    else
                        FourthList.SetItemChecked(1, false);
                }
                if (s.Equals("UpdateGroupPolicySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(2, true);
                    else
                        FourthList.SetItemChecked(2, false);
                }
                if (s.Equals("AddMicrosoftGoodies"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(3, true);
                    else
                        FourthList.SetItemChecked(3, false);
                }
                if (s.Equals("CheckConnectionSpeed"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(4, true);
                    else
                        FourthList.SetItemChecked(4, false);
                }
                if (s.Equals("SpeedTestSitesCheck"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(5, true);
                    else
                        FourthList.SetItemChecked(5, false);
                }
                if (s.Equals("ClearPrinterQueue"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(6, true);
                    else
                        FourthList.SetItemChecked(6, false);
                }
                if (s.Equals("DisconnectUnusedConnections"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(7, true);
                    else
                        FourthList.SetItemChecked(7, false);
                }
                if (s.Equals("TweakWindowsVistaPowerOptions"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(8, true);
                    else
                        FourthList.SetItemChecked(8, false);
                }
                if (s.Equals("TweakWindowsXPPowerOptions"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(9, true);
                    else
                        FourthList.SetItemChecked(9, false);
                }
                if (s.Equals("ShowAutorunKeyboardDrives"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(10, true);
                    else
                        FourthList.SetItemChecked(10, false);
                }
                if (s.Equals("RunSfcAndDismAtAtSystemStartup_Vista"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        FourthList.SetItemChecked(11, true);
                    else
                        FourthList.SetItemChecked(11, false);
                }
                if (s.Equals("IE11RegistrySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(0, true);
                    else
                        NinthList.SetItemChecked(0, false);
                }
                if (s.Equals("WindowsXPRegistrySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(1, true);
                    else
                        NinthList.SetItemChecked(1, false);
                }
                if (s.Equals("HarmX86RuntimesVersions"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(4, true);
                    else
                        NinthList.SetItemChecked(4, false);
                }
                if (s.Equals("EnableFullKeyboardNavigation"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        NinthList.SetItemChecked(5, true);
                    else
                        NinthList.SetItemChecked(5, false);
                }
                if (s.Equals("ToolsRegistrySettings"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SeventhList.SetItemChecked(0, true);
                    else
                        SeventhList.SetItemChecked(0, false);
                }
                if (s.Equals("TweakProcessManagement"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SeventhList.SetItemChecked(1, true);
                    else
                        SeventhList.SetItemChecked(1, false);
                }
                if (s.Equals("ImproveMemoryManagement"))
                {
                    if (xmlReader.GetAttribute("Value").Equals("enable"))
                        SeventhList.SetItemChecked(2, true);
                    else
                        SeventhList.SetItemChecked(2, false);
                }
                if (s.Equals("FileArchivingAssociations"))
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
