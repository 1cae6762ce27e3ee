/*
 * Reads system figures on BackgroundWorker threads and shows them on the monitoring panel. Each
 * measurement has a pair of methods: a DoWork method that reads processor use, memory use and
 * process count, idle load, free space on the system drive or processor temperature into a field,
 * and a completed handler that moves that field onto gauges and labels. Every failure branch stops
 * that measurement's timer, unchecks its check box and sets a flag. The CPU, memory, load and disk
 * failures show a message box only while startButton6 or downloadButton is enabled, and a
 * temperature failure sets tooltips instead.
 */
using BCrypt.Net;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography;
using System.Net.Security;
using System.Linq;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.ComponentModel;
using System.Management;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;
using System.Text;
using System.Drawing.Text;
using System.Media;
using Ionic.Zip;
using OpenHardwareMonitor.Hardware;
using AForge.Video;
using AForge.Video.DirectShow;

using static System.Environment;
using static System.IO.Directory;
using static System.IO.DirectoryInfo;
using static System.IO.File;
using static System.IO.FileInfo;
using static System.IO.Path;
using static System.String;
using static System.Text.Encoding;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs once, before the first instance or static member is used, so the static defaults are
    /// set before any form code reads them; downloadsFolder is the startup path plus a Downloads
    /// subfolder.
    /// </summary>
    static DownloadForm()
    {
        requestCookie = "5JHED94Abc9a5d0bf88e26e17ee5467b2566a59d20445b358d";
        IsDebugMode = false;
        IsBusy = false;
        settingValue = "";
        downloadsFolder = GetStartupPath() + "\\Downloads";
    }

    #region "Load"

    // Load System Perfomance
    private void ReadCpuCounter(object sender, DoWorkEventArgs e)
    {
        // NextValue returns a float, and the cast drops the fraction, so 37.9 becomes 37.
        cpuUsage = (int)cpuCounter.NextValue();
        cpuWorker = null;
    }

    private void OnCpuCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // e.Error is set when ReadCpuCounter threw, so a failure on the worker thread is handled
        // here and not on that thread.
        if (e.Error == null)
        {
            try
            {
                SetProgressValue(cpuGauge, cpuUsage);
                // The label reads the value back from cpuGauge rather than from cpuUsage, so it
                // shows whatever SetProgressValue left on the gauge.
                MemoryLabel.Text = cpuGauge.Value.ToString() + " %";
            }
            catch (Exception ex)
            {
                // Stops polling and sets cpuFailed; cpuWorker is cleared here as well as on
                // success, so it is null after every run.
                SensorPollTimer.Stop();
                ShowPointsCheckBox.Checked = false;
                cpuFailed = true;
                cpuWorker = null;
                if (startButton6.Enabled || downloadButton.Enabled)
                    MessageBox.Show("Failed to get CPU performance: " + NewLine + NewLine + "This could be caused due to trying to monitor CPU immediately after system start up (CPU is busy completing tasks.)" + NewLine + NewLine + "Error Message: " + NewLine + ex.Message, "CPU Performance Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        else
        {
            SensorPollTimer.Stop();
            ShowPointsCheckBox.Checked = false;
            cpuFailed = true;
            cpuWorker = null;
            if (startButton6.Enabled || downloadButton.Enabled)
                MessageBox.Show("Error: Failed to get CPU performance. Could be caused due to PC Rebooting? " + NewLine + NewLine + "This could be caused due to trying to monitor CPU immediately after system start up (CPU is busy completing tasks.)" + NewLine + NewLine + "Error Message: " + NewLine + e.Error.Message, "CPU Performance Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void ReadMemory(object sender, DoWorkEventArgs e)
    {
        // Win32_OperatingSystem gives both sizes in kilobytes; each is turned into a string and
        // parsed as a double so the percentage below is computed without integer division.
        using (var searcher = new ManagementObjectSearcher("SELECT TotalVisibleMemorySize, FreePhysicalMemory FROM Win32_OperatingSystem"))
        using (var rows = searcher.Get())
        {
        var _select = from x in rows.Cast<ManagementObject>() select new { Row = x, TotalVisibleMemorySize = double.Parse(x["TotalVisibleMemorySize"].ToString()), FreePhysicalMemory = double.Parse(x["FreePhysicalMemory"].ToString()) };
        var mem = _select.FirstOrDefault();

        // With no result row, memoryLoad keeps its previous value. Example: total 16,000,000 and
        // free 4,000,000 give 12,000,000 / 16,000,000 * 100 = 75.
        if (mem != null)
            using (mem.Row)
                memoryLoad = (int)((mem.TotalVisibleMemorySize - mem.FreePhysicalMemory) / mem.TotalVisibleMemorySize * 100);
        }

        // runningProcessCount holds the number of processes returned by GetAllProcesses, not a frame
        // count.
        runningProcessCount = GetAllProcesses().Length;

        memoryWorker = null;
    }

    private void OnMemoryCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                SetProgressValue(diskSeries, memoryLoad);
                CpuLabel.Text = diskSeries.Value.ToString() + "%";
                // The memory percentage goes to two labels, and the process count taken in
                // ReadMemory is appended to the second.
                NetLoadLabel.Text = "RAM: " + diskSeries.Value.ToString() + "% / Processes: " + runningProcessCount.ToString() + "";
            }
            catch (Exception ex)
            {
                // The memory failure path stops UiRefreshTimer and sets memoryFailed, its own flag,
                // unlike the other readings.
                UiRefreshTimer.Stop();
                ShowLegendCheckBox.Checked = false;
                memoryWorker = null;
                memoryFailed = true;

                if (startButton6.Enabled || downloadButton.Enabled)
                    MessageBox.Show("Failed to get RAM performance." + NewLine + NewLine + "The system memory information could not be read." + NewLine + NewLine + "Error Message: " + NewLine + ex.Message, "RAM Performance Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        else
        {
            UiRefreshTimer.Stop();
            ShowLegendCheckBox.Checked = false;
            memoryFailed = true;
            memoryWorker = null;
            if (startButton6.Enabled || downloadButton.Enabled)
                MessageBox.Show("Failed to get RAM performance." + NewLine + NewLine + "The system may still be starting up or shutting down." + NewLine + NewLine + "Error Message: " + NewLine + e.Error.Message, "RAM Performance Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void ReadLoad(object sender, DoWorkEventArgs e)
    {
        // The counter reading is passed through MiddleOfThree with the bounds 0 and 100 and then taken
        // from 100, so a result of 20 stores 80 in loadPercent.
        loadPercent = 100 - MiddleOfThree((int)loadCounter.NextValue(), 0, 100);

        loadWorker = null;
    }

    private void OnLoadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                SetProgressValue(loadGauge, loadPercent);
                CounterValueLabel.Text = loadGauge.Value.ToString() + "%";

            }
            catch (Exception ex)
            {
                // The load failure path stops ClockTimer and sets loadFailed, although the message
                // text speaks of CPU temperature.
                ClockTimer.Stop();
                ShowGridCheckBox.Checked = false;
                loadFailed = true;
                loadWorker = null;
                if (startButton6.Enabled || downloadButton.Enabled)
                    MessageBox.Show("Failed to get CPU temperature." + NewLine + NewLine + "The performance counter could not be read." + NewLine + NewLine + "Error Message: " + NewLine + ex.Message, "CPU Temp Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        else
        {
            ClockTimer.Stop();
            ShowGridCheckBox.Checked = false;
            loadFailed = true;
            loadWorker = null;
            if (startButton6.Enabled || downloadButton.Enabled)
                MessageBox.Show("Failed to get CPU temperature." + NewLine + NewLine + "This could be caused due to trying to monitor CPU immediately after system start up (CPU is busy completing tasks.)" + NewLine + NewLine + "Error Message: " + NewLine + e.Error.Message, "CPU Temp Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void ReadDiskSpace(object sender, DoWorkEventArgs e)
    {
        // For a system root of C:\ this builds Win32_LogicalDisk.DeviceID="C:\"; removing the
        // character at Length - 2 deletes the backslash before the closing quote, leaving
        // DeviceID="C:", the form that DeviceID uses.
        string diskPath = "Win32_LogicalDisk.DeviceID=\"" + Path.GetPathRoot(System.Environment.SystemDirectory) + "\"";
        string freeSpace;
        using (ManagementObject disk = new ManagementObject(diskPath.Remove(diskPath.Length - 2, 1)))
        {
            // Get loads the instance's properties; if it throws, the worker ends with e.Error set and
            // OnDiskCompleted takes its failure branch.
            disk.Get();
            freeSpace = ObjectToText(disk["FreeSpace"]);
        }
        // Integer division truncates: 5,368,709,120 bytes give 5120 MB and 5 GB, while 943,718,400
        // bytes give 900 MB and 0 GB.
        long freeSpaceMB = ToInt64(freeSpace) / 1048576L;// Convert it to MB
        long freeSpaceGB = ToInt64(freeSpace) / 1073741824L; // Convert it to GB
        // Above 1024 MB the text is in whole GB, so the first example shows "5 GB available C:\";
        // at exactly 1024 MB or less it stays in MB, such as "900 MB available C:\".
        if (freeSpaceMB > 1024)
        {
            diskSummary = freeSpaceGB.ToString() + " GB available " + Path.GetPathRoot(System.Environment.SystemDirectory);
        }
        else
        {
            diskSummary = freeSpaceMB.ToString() + " MB available " + Path.GetPathRoot(System.Environment.SystemDirectory);
        }
        diskWorker = null;
    }

    private void OnDiskCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                RamLoadLabel.Text = diskSummary;
            }
            catch (Exception ex)
            {
                AlarmCheckTimer.Stop();
                DiskEnabledCheckBox.Checked = false;
                diskWorker = null;
                diskFailed = true;

                if (startButton6.Enabled || downloadButton.Enabled)
                    MessageBox.Show("Failed to get HDD drive total space available: " + Path.GetPathRoot(System.Environment.SystemDirectory) + NewLine + NewLine + "The drive information could not be read." + NewLine + NewLine + "Error Message: " + NewLine + ex.Message, Path.GetPathRoot(System.Environment.SystemDirectory) + " Drive Space Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        else
        {
            AlarmCheckTimer.Stop();
            DiskEnabledCheckBox.Checked = false;
            diskFailed = true;
            diskWorker = null;
            if (startButton6.Enabled || downloadButton.Enabled)
                MessageBox.Show("Failed to get HDD Space total: " + Path.GetPathRoot(System.Environment.SystemDirectory) + NewLine + NewLine + "The system may still be starting up or shutting down." + NewLine + NewLine + "Error Message: " + NewLine + e.Error.Message, Path.GetPathRoot(System.Environment.SystemDirectory) + " Drive Space Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void ReadSensor(object sender, DoWorkEventArgs e)
    {
        // Update refreshes the hardware's sensors, so Value then holds a current reading rather
        // than the one from the last poll.
        cpuSensor.Hardware.Update();
        float? temperature = cpuSensor.Value;

        // Value is a nullable float, and a lifted comparison with null is false, so a missing
        // reading goes to the else branch and is shown as 100, as is any reading of 100 or more. A
        // reading of 64.9 is stored as 64.
        if (temperature < 100)
        {
            cpuTemperature = (int)cpuSensor.Value.Value;
        }
        else
        {
            cpuTemperature = 100;
        }

        temperatureWorker = null;
    }

    private void OnSensorCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                SetProgressValue(networkSeries, cpuTemperature);

                // The check box picks the display unit only; cpuTemperature stays in Celsius
                // and the Fahrenheit text is converted and then truncated to an int.
                if (ListSortCheckBox.Checked)
                {
                    VoltageLabel.Text = ((int)TemperatureConverter.CelsiusToFahrenheit(cpuTemperature)).ToString() + "°F";
                    ProxyPortLabel.Text = ((int)TemperatureConverter.CelsiusToFahrenheit(cpuTemperature)).ToString() + "°F";
                    ProxyHostLabel.Text = "Fahrenheit";
                }
                else
                {
                    VoltageLabel.Text = cpuTemperature.ToString() + "°C";
                    ProxyPortLabel.Text = cpuTemperature.ToString() + "°C";
                    ProxyHostLabel.Text = "Celsius";
                }

                // The threshold is always compared in Celsius, whatever unit is shown, so 65 °C or
                // more shows the warning image and anything lower clears it.
                if (cpuTemperature >= 65)
                {
                    GraphPictureBox.Image = Resources.cow;
                }
                else
                {
                    GraphPictureBox.Image = null;
                }
            }
            catch (Exception)
            {
                // A temperature failure gives no message box; it stops AlertTimer, sets
                // temperatureFailed and puts the reason on the labels as tooltips.
                AlertTimer.Stop();
                SmoothLinesCheckBox.Checked = false;
                temperatureWorker = null;
                temperatureFailed = true;
                toolTip.SetToolTip(VoltageLabel, "CPU temperature could not be read." + NewLine + NewLine + "Try running the program as administrator.");
                toolTip.SetToolTip(ProxyUserLabel, "Temperature sensor not available." + NewLine + NewLine + "Try running the program as administrator.");
            }
        }
        else
        {
            AlertTimer.Stop();
            SmoothLinesCheckBox.Checked = false;
            temperatureWorker = null;
            temperatureFailed = true;
            toolTip.SetToolTip(VoltageLabel, "Temperature sensor not available." + NewLine + NewLine + "The temperature sensor returned an error.");
            toolTip.SetToolTip(ProxyUserLabel, "CPU temperature could not be read." + NewLine + NewLine + "The temperature sensor returned an error.");
        }
    }

    private void ProbeAgent(object sender, DoWorkEventArgs e)
    {
        // The result of IsInternetAvailable is stored in isAvailable, and connectionWorker is cleared,
        // as the other DoWork methods clear theirs.
        isAvailable = IsInternetAvailable();
        connectionWorker = null;
    }

    #endregion
}
