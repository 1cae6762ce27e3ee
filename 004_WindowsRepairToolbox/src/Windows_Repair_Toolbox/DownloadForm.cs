/*
 * Holds the helper checks and button-layout steps of the download form. IsSupportedWindows reads
 * one HKLM registry key, checks that two other registry values exist, and compares two string
 * values and a numeric build value against fixed expectations. QueryHardwareId reads one property
 * from the first result of a WMI query. IsProcessRunning and IsFileLocked inspect running
 * processes and exclusive file access. LoadLayout first enables every button in two fixed groups
 * and then runs the sync steps, so the state they apply is what remains.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Windows.Forms;
using Ionic.Zip;
using System.Management;
using LibreHardwareMonitor.Hardware;
using System.Media;
using AForge.Video;
using AForge.Video.DirectShow;
using RichTextBoxPrintCtrl;
using System.Drawing.Imaging;
using Windows_Repair_Toolbox.Tools.Login;
using Windows_Repair_Toolbox.Tools.HWTesters;
using Windows_Repair_Toolbox.Libraries;
using Windows_Repair_Toolbox.Tools.OEM;
using Microsoft.VisualBasic.Devices;
using LibreHardwareMonitor.Hardware.Gpu;
using Microsoft.Win32;
using Windows_Repair_Toolbox.Properties;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;

namespace Windows_Repair_Toolbox
{
    public partial class DownloadForm : Form
    {
        #region "System32 - Restoration"

        /// <summary>
        /// Returns true only if every check passes, in this order: the key opens, both
        /// RegistryValueExists calls succeed, both string values match, and the build value is at
        /// least 22000. For example, a build value of 22631 passes and 19045 fails.
        /// </summary>
        private static bool IsSupportedWindows()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Module.bv<string>(1665796698u)))
            {
                // A null key means the key is missing or could not be opened. The method returns
                // before any GetValue call, so nothing is read from a null reference.
                if (key == null)
                {
                    return false;
                }
                if (!RegistryValueExists(Module.bs<string>(826498326u), Module.bw<string>(3064849216u), Module.bv<string>(3406624894u)))
                {
                    return false;
                }
                if (!RegistryValueExists(Module.bw<string>(43373649u), Module.bt<string>(3545071582u), Module.bw<string>(3353297236u)))
                {
                    return false;
                }
                object firstValue = key.GetValue(Module.bu<string>(2856273121u));
                object secondValue = key.GetValue(Module.bv<string>(1105703158u));
                object buildValue = key.GetValue(Module.bu<string>(2125252605u));
                // Convert.ToString turns a missing (null) value into an empty string, so an absent
                // value fails the comparison instead of throwing.
                if (Convert.ToString(firstValue) != Module.bv<string>(3713501070u))
                {
                    return false;
                }
                if (Convert.ToString(secondValue) != Module.bw<string>(592865034u))
                {
                    return false;
                }
                // Convert.ToInt32 maps a null value to 0, which fails the threshold. A stored
                // string that is not numeric throws FormatException rather than returning false.
                return Convert.ToInt32(buildValue) >= 22000;
            }
        }

        /// <summary>
        /// Returns an empty string when the query yields no objects. Otherwise it returns the
        /// chosen property, converted to a string, of the first object only.
        /// </summary>
        private static string QueryHardwareId()
        {
            string result = string.Empty;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bt<string>(2077525476u)))
            using (ManagementObjectCollection collection = searcher.Get())
            using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = collection.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ManagementObject managementObject = (ManagementObject)enumerator.Current;
                    result = managementObject[Module.bt<string>(585829560u)].ToString();
                    // Stops after the first object, so on machines that report several objects the
                    // later ones are ignored.
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// The match is a case-sensitive substring test on each process name. For example, "note"
        /// matches a process named "notepad", and an empty name matches any running process.
        /// </summary>
        private static bool IsProcessRunning(string processName)
        {
            Process[] processes = Process.GetProcesses();
            for (int i = 0; i < processes.Length; i++)
            {
                if (processes[i].ProcessName.Contains(processName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The file counts as locked when it cannot be opened for reading with FileShare.None,
        /// which fails if any other handle is open. FileNotFoundException derives from IOException,
        /// so a missing file is also reported as locked. UnauthorizedAccessException is not caught
        /// and propagates to the caller.
        /// </summary>
        protected virtual bool IsFileLocked(FileInfo file)
        {
            FileStream fileStream = null;
            try
            {
                fileStream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                // Closing here releases the probe handle, so the check does not leave the file
                // locked itself.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// The enabling steps run before the sync steps. If the order were reversed, the blanket
        /// enabling would overwrite whatever state the sync steps set.
        /// </summary>
        private void LoadLayout()
        {
            EnableMainButtons();
            EnableSecondaryButtons();
            SyncToggleButtons();
            SyncButtonStates();
            SyncToolStripStates();
        }

        /// <summary>
        /// Sets Enabled to true on every listed button unconditionally, with no check of the
        /// current state.
        /// </summary>
        private void EnableMainButtons()
        {
            actionButton2.Enabled = true;
            startButton8.Enabled = true;
            cancelButton13.Enabled = true;
            startButton5.Enabled = true;
            actionButton3.Enabled = true;
            browseButton2.Enabled = true;
            startButton2.Enabled = true;
            actionButton4.Enabled = true;
            extraButton1.Enabled = true;
            extraButton2.Enabled = true;
            extraButton3.Enabled = true;
            extraButton4.Enabled = true;
            extraButton5.Enabled = true;
            actionButton7.Enabled = true;
            startButton4.Enabled = true;
            closeButton.Enabled = true;
            startButton3.Enabled = true;
            retryButton2.Enabled = true;
            cancelButton24.Enabled = true;
            cancelButton3.Enabled = true;
            cancelButton7.Enabled = true;
            cancelButton4.Enabled = true;
            extraButton6.Enabled = true;
            cancelButton20.Enabled = true;
            cancelButton14.Enabled = true;
            closeButton2.Enabled = true;
            downloadButton.Enabled = true;
            closeButton4.Enabled = true;
            cancelButton17.Enabled = true;
            cancelButton19.Enabled = true;
            retryButton.Enabled = true;
            cancelButton2.Enabled = true;
            extraButton7.Enabled = true;
            extraButton8.Enabled = true;
            cancelButton23.Enabled = true;
            cancelButton8.Enabled = true;
            extraButton9.Enabled = true;
            cancelButton.Enabled = true;
            browseButton.Enabled = true;
            cancelButton9.Enabled = true;
            extraButton10.Enabled = true;
            actionButton8.Enabled = true;
            cancelButton21.Enabled = true;
            extraButton11.Enabled = true;
            cancelButton6.Enabled = true;
            installButton.Enabled = true;
            cancelButton11.Enabled = true;
            extraButton12.Enabled = true;
            extraButton13.Enabled = true;
            actionButton5.Enabled = true;
            extraButton14.Enabled = true;
            cancelButton16.Enabled = true;
            cancelButton12.Enabled = true;
            closeButton3.Enabled = true;
            closeButton5.Enabled = true;
        }

        private void EnableSecondaryButtons()
        {
            HelpButton2.Enabled = true;
            launchButton.Enabled = true;
            cancelButton5.Enabled = true;
            ExportListButton.Enabled = true;
            actionButton6.Enabled = true;
            closeButton.Enabled = true;
            CleanButton.Enabled = true;
            CopyLinkButton.Enabled = true;
            extraButton15.Enabled = true;
            cancelButton10.Enabled = true;
            cancelButton15.Enabled = true;
            CancelButton2.Enabled = true;
            DeleteButton.Enabled = true;
            BackupButton.Enabled = true;
            startButton.Enabled = true;
            CopyButton2.Enabled = true;
            cancelButton18.Enabled = true;
            ResumeButton.Enabled = true;
            ExportButton2.Enabled = true;
            downloadButton2.Enabled = true;
            ImportButton.Enabled = true;
        }
    }
}
