/*
 * Samples system readings on background workers and shows them on the form's gauges and labels.
 * Each DoWork handler reads one source and stores the result in a field of the form. The sources
 * are a performance counter, a WMI query, a hardware sensor or an internet check. The handler then
 * clears its own worker reference. The matching RunWorkerCompleted handler copies that field into
 * a gauge or label, so each handler's field must be written before its completed handler reads it.
 * When either step throws, the monitor's timer is stopped, its check box cleared and its failed
 * flag set, and a message box or tooltip reports the problem.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;

public partial class AppConfig : Form
{
    /// <summary>
    /// Processor temperature sensor; ReadTemperatureSensor updates its hardware before every read.
    /// </summary>
    private ISensor CpuTemperatureSensor;

    /// <summary>
    /// One worker per reading; each DoWork handler sets its own field to null when it finishes.
    /// </summary>
    private BackgroundWorker cpuWorker;
    private BackgroundWorker memoryWorker;
    private BackgroundWorker secondaryWorker;
    private BackgroundWorker temperatureWorker;
    private BackgroundWorker connectionWorker;
    private BackgroundWorker diskWorker;

    /// <summary>
    /// Failure flags, set by the completed handlers when a monitor is switched off after an error;
    /// no handler here clears them again.
    /// </summary>
    private bool cpuFailed;
    private bool memoryFailed;
    private bool secondaryFailed;
    private bool temperatureFailed;
    private bool diskFailed;

    /// <summary>
    /// Latest readings, written on the worker threads and read by the completed handlers;
    /// memoryLoad keeps its previous value when WMI returns no operating system object.
    /// </summary>
    private int cpuLoad;
    private int processCount;
    private int memoryLoad;
    private int secondaryLoad;
    private int temperature;

    private bool isOnline;
    /// <summary>
    /// Formatted capacity text such as "465 GB, C:\" built by QueryDiskCapacity and shown by
    /// ShowDiskCapacity.
    /// </summary>
    private string diskSummary;
    private Label memoryLabel;
    private Label cpuLabel;
    private PerformanceCounter cpuCounter;
    private Gauge CounterSensor;
    private Label secondaryLabel;
    private Gauge secondaryGauge;
    private PerformanceCounter secondaryCounter;
    private Gauge memoryGauge;
    private Label temperatureLabel;
    private Timer cpuTimer;
    private Timer memoryTimer;
    private Timer secondaryTimer;
    private Timer temperatureTimer;
    private ToolTip toolTip;
    private Label diskLabel;
    private Label processLabel;
    private PictureBox temperatureIcon;
    private CheckBox secondaryCheck;
    private CheckBox memoryCheck;
    private CheckBox temperatureCheck;
    private CheckBox cpuCheck;
    private Timer DelayTimer;
    private Label temperatureNoteLabel;
    private Label temperatureValueLabel;
    private Label sensorLabel;
    private Gauge temperatureGauge;
    private CheckBox unitCheck;
    private CheckBox diskCheck;
    /// <summary>
    /// The %systemdrive% variable is stored unexpanded in this string.
    /// </summary>
    private static string targetPath = @"%systemdrive%\WindowsRepairToolbox\HardwareDetection.ini";
    /// <summary>
    /// Built once at type initialization from GetStartupPath followed by \Output.
    /// </summary>
    private static string outputPath = Application.StartupPath + @"\Output";
    public static string settingValue = "";

    private void CollectCpuUsage(object sender, DoWorkEventArgs e)
    {
        // GetNextCounterValue is given the processor counter, and the cast truncates toward zero,
        // so 37.8 becomes 37.
        cpuLoad = (int)GetNextCounterValue(cpuCounter);
        // Clears the worker reference once the reading is stored, before the completed handler
        // runs.
        cpuWorker = null;
    }

    private void ShowCpuUsage(object sender, RunWorkerCompletedEventArgs e)
    {
        // RunWorkerCompleted is raised on the thread that started the worker, so control updates
        // here run on the UI thread when the worker was started from it.
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetProgressValue(CounterSensor, cpuLoad);
                // The label shows the value read back from the gauge rather than cpuLoad, so the
                // text matches what the gauge holds.
                cpuLabel.Text = GetProgressValue(CounterSensor).ToString() + "%";
            }
            catch (Exception ex)
            {
                cpuTimer.Stop();
                cpuCheck.Checked = false;

                cpuWorker = null;
                cpuFailed = true;

                // The message box appears only while one of these two buttons is enabled;
                // otherwise the monitor is switched off without a message.
                if (startButton3.Enabled || cancelButton4.Enabled)
                {
                    MessageBox.Show("There was a problem reading the CPU usage of this PC. Please report the following\nissue to the PC Repair Toolbox Developer." + Environment.NewLine + Environment.NewLine +
                        "There was a problem loading the bgwr_Speccy RunWorkerCompleted event..." + Environment.NewLine + Environment.NewLine +
                        "Details:" + Environment.NewLine + ex.Message,
                        "Coretemp CPU Info Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            // An error thrown in DoWork takes the same switch-off path as a display failure, but
            // the message reports e.Error instead.
            cpuTimer.Stop();
            cpuCheck.Checked = false;

            cpuWorker = null;
            cpuFailed = true;

            if (startButton3.Enabled || cancelButton4.Enabled)
            {
                MessageBox.Show("There was a problem reading the CPU usage of this PC. Please report the following\nissue to the PC Repair Toolbox Developer." + Environment.NewLine + Environment.NewLine +
                    "There was a problem trying to read the bgwr_Speccy worker result.." + Environment.NewLine + Environment.NewLine +
                    "Details:" + Environment.NewLine + e.Error.Message,
                     "Coretemp CPU Info Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void QueryMemoryInfo(object sender, DoWorkEventArgs e)
    {
        // WMI reports FreePhysicalMemory and TotalVisibleMemorySize in kilobytes. Both are parsed
        // as doubles so the percentage below avoids integer division. FirstOrDefault keeps only
        // the first object and yields null when none is returned.
        using (var memorySearcher = CreateManagementSearcher("SELECT * FROM Win32_OperatingSystem"))
        using (var memoryResults = GetManagementObjects(memorySearcher))
        {
            var memoryInfo = memoryResults.Cast<ManagementObject>().Select(mo =>
            {
                using (mo)
                {
                    return new
                    {
                        FreePhysicalMemory = Double.Parse(mo["FreePhysicalMemory"].ToString()),
                        TotalVisibleMemorySize = Double.Parse(mo["TotalVisibleMemorySize"].ToString())
                    };
                }
            }).FirstOrDefault();


            // With no result, memoryLoad is left unchanged but the process count is still refreshed.
            if (memoryInfo != null)
            {
                // Example: total 8,000,000 KB and free 2,000,000 KB give (6,000,000 / 8,000,000) * 100
                // = 75.
                double percUsedMem = ((memoryInfo.TotalVisibleMemorySize - memoryInfo.FreePhysicalMemory) / memoryInfo.TotalVisibleMemorySize) * 100;

                // The cast truncates, so 75.9 percent is stored as 75.
                memoryLoad = (int)percUsedMem;
            }
        }

        // The count covers every process returned and feeds the second line of processLabel.
        processCount = GetAllProcesses().Length;
        memoryWorker = null;
    }

    private void ShowMemoryUsage(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetProgressValue(memoryGauge, memoryLoad);

                memoryLabel.Text = GetProgressValue(memoryGauge).ToString() + "%";
                // Builds two lines from the gauge value and processCount, for example "Memory:
                // 75%" and then "Processes Count: 142 running".
                processLabel.Text = string.Concat(new string[] { "Memory: ", memoryGauge.Value.ToString(), "%" + Environment.NewLine + "Processes Count: ", processCount.ToString(), " running" });
            }
            catch (Exception ex)
            {
                memoryTimer.Stop();
                memoryCheck.Checked = false;

                memoryWorker = null;
                memoryFailed = true;

                if (startButton3.Enabled || cancelButton4.Enabled)
                {
                    MessageBox.Show("There was a problem reading the Memory usage of this PC. Please report the following\nissue to the PC Repair Toolbox Developer." + Environment.NewLine + Environment.NewLine +
                        "There was a problem loading the MemTimer.RunWorkerCompleted event..." + Environment.NewLine + Environment.NewLine +
                        "Details:" + Environment.NewLine + ex.Message,
                           "Memory Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {

            memoryTimer.Stop();
            memoryCheck.Checked = false;

            memoryWorker = null;
            memoryFailed = true;

            if (startButton3.Enabled || cancelButton4.Enabled)
            {

                MessageBox.Show("There was a problem reading the Memory usage of this PC. Please report the following\nissue to the PC Repair Toolbox Developer." + Environment.NewLine + Environment.NewLine +
                    "There was a problem loading the MemTimer.RunWorkerCompleted event..." + Environment.NewLine + Environment.NewLine +
                    "Details:" + Environment.NewLine + e.Error.Message,
                    "Memory Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

            }
        }
    }

    private void CollectSecondaryUsage(object sender, DoWorkEventArgs e)
    {
        // The counter value is truncated and passed to ChooseBound with bounds 0 and 100, then
        // subtracted from 100, so a bounded value of 30 becomes a load of 70.
        secondaryLoad = 100 - ChooseBound((int)GetNextCounterValue(secondaryCounter), 0, 100);
        secondaryWorker = null;
    }

    private void ShowSecondaryUsage(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // The gauge is set from secondaryLoad and the label text is read back from the
                // gauge, as in the other monitors.
                SetProgressValue(secondaryGauge, secondaryLoad);

                secondaryLabel.Text = GetProgressValue(secondaryGauge).ToString() + "%";
            }
            catch (Exception ex)
            {
                secondaryTimer.Stop();
                secondaryCheck.Checked = false;

                secondaryWorker = null;
                secondaryFailed = true;

                if (startButton3.Enabled || cancelButton4.Enabled)
                {
                    MessageBox.Show("There was a problem reading the memory usage of this PC. Please report the following\nissue to the PC Repair Toolbox Developer." + Environment.NewLine + Environment.NewLine +
                       "There was a problem loading the CPUTimer.RunWorkerCompleted event..." + Environment.NewLine + Environment.NewLine +
                       "Details:" + Environment.NewLine + ex.Message,
                       "RAM Info Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            secondaryTimer.Stop();
            secondaryCheck.Checked = false;

            secondaryWorker = null;
            secondaryFailed = true;

            if (startButton3.Enabled || cancelButton4.Enabled)
            {
                MessageBox.Show("There was a problem reading the memory usage of this PC. Please report the following\nissue to the PC Repair Toolbox Developer." + Environment.NewLine + Environment.NewLine +
                    "There was a problem loading the CPUTimer.RunWorkerCompleted event..." + Environment.NewLine + Environment.NewLine +
                    "Details:" + Environment.NewLine + e.Error.Message,
                    "RAM Info Loading Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void QueryDiskCapacity(object sender, DoWorkEventArgs e)
    {
        // Builds a WMI object path from the system drive root; for a root of C:\ the string is
        // Win32_LogicalDisk.DeviceID="C:\".
        string diskPath = JoinThreeStrings("Win32_LogicalDisk.DeviceID=\"", GetPathRoot(GetSystemDirectory()), "\"");
        // Removes the one character before the closing quote, which is the root's trailing
        // backslash, so the path becomes Win32_LogicalDisk.DeviceID="C:", the form DeviceID values
        // take.
        string diskSize;
        using (ManagementObject disk = CreateManagementObject(RemoveSubstring(diskPath, GetStringLength(diskPath) - 2, 1)))
        {
            // The object is loaded before its Size property is read.
            LoadManagementObject(disk);
            diskSize = ObjectToString(GetManagementProperty(disk, "Size"));
        }

        // Size is in bytes and both divisions are integer divisions that truncate: a
        // 500,107,862,016-byte drive gives 476,940 MiB and 465 GiB.
        long MiB = ToInt64(diskSize) / 1048576L;
        long GiB = ToInt64(diskSize) / 1073741824L;

        // Drives of 1,024 MiB or less are shown in MB and larger ones in GB, followed by the drive
        // root.
        if (MiB <= 1024L)
        {
            diskSummary = MiB.ToString() + " MB, " + Path.GetPathRoot(Environment.SystemDirectory);
        }
        else
        {
            diskSummary = GiB.ToString() + " GB, " + Path.GetPathRoot(Environment.SystemDirectory);
        }

        diskWorker = null;
    }

    private void ShowDiskCapacity(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // Only the text is set here; the drive reading has no gauge.
                SetControlText(diskLabel, diskSummary);
            }
            catch (Exception ex)
            {
                // The drive monitor stops DelayTimer rather than a timer of its own, then clears
                // diskCheck.
                StopTimer(DelayTimer);
                SetCheckBoxChecked(diskCheck, false);

                diskWorker = null;
                diskFailed = true;

                if (IsControlEnabled(startButton3) || IsControlEnabled(cancelButton4))
                {
                    ShowMessageBoxWithDefault(ConcatStrings(new string[] { "There was a problem reading information about the drive ", GetPathRoot(GetSystemDirectory()), GetNewLine(), GetNewLine(),
                          "There was a problem trying to read the drive capacity..", GetNewLine(), GetNewLine(),
                          "Details:", GetNewLine(), GetExceptionMessage(ex) }),
                          JoinStrings(GetPathRoot(GetSystemDirectory()), " Drive Info Loading Error"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            StopTimer(DelayTimer);
            SetCheckBoxChecked(diskCheck, false);

            diskWorker = null;
            diskFailed = true;

            if (IsControlEnabled(startButton3) || IsControlEnabled(cancelButton4))
            {
                ShowMessageBoxWithDefault(ConcatStrings(new string[] { "There was a problem reading information about the drive ", GetPathRoot(GetSystemDirectory()), GetNewLine(), GetNewLine(),
                      "There was a problem trying to read the drive capacity..", GetNewLine(), GetNewLine(),
                      "Details:", GetNewLine(), GetExceptionMessage(GetAsyncError(e)) }),
                      JoinStrings(GetPathRoot(GetSystemDirectory()), " Drive Info Loading Error"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void ReadTemperatureSensor(object sender, DoWorkEventArgs e)
    {
        // The sensor's hardware is updated first so the value read next is current.
        UpdateHardware(GetSensorHardware(CpuTemperatureSensor));
        float? sensorValue = GetSensorValue(CpuTemperatureSensor);

        // A null reading makes this lifted comparison false, so a missing value goes to the else
        // branch and is stored as 100, the same as any reading of 100 or more.
        if (sensorValue < 100f)
        {
            // Reads the sensor again and truncates, so 64.9 becomes 64.
            temperature = (int)GetSensorValue(CpuTemperatureSensor).Value;
        }
        else
        {
            temperature = 100;
        }

        temperatureWorker = null;
    }

    private void ShowTemperature(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                // The gauge always takes the Celsius value; only the three labels change with
                // unitCheck.
                SetProgressValue(temperatureGauge, temperature);

                if (IsCheckBoxChecked(unitCheck))
                {
                    // The result of LoadLevels.ConvertCelsiusToFahrenheit is truncated to an
                    // integer before display.
                    temperatureLabel.Text = ((int)LoadLevels.ConvertCelsiusToFahrenheit(temperature)).ToString() + "°F";
                    temperatureValueLabel.Text = ((int)LoadLevels.ConvertCelsiusToFahrenheit(temperature)).ToString() + "°F";
                    temperatureNoteLabel.Text = "Fahrenheit";
                }
                else
                {
                    temperatureLabel.Text = temperature.ToString() + "°C";
                    temperatureValueLabel.Text = temperature.ToString() + "°C";
                    temperatureNoteLabel.Text = "Celsius";
                }

                // The icon threshold is compared in Celsius whatever unit is shown: 65 and above
                // sets the image, and anything below clears it.
                if (temperature >= 65)
                {
                    temperatureIcon.Image = ImageResources.Bitmap08;
                }
                else
                {
                    temperatureIcon.Image = null;
                }
            }
            catch (Exception)
            {
                // Temperature failures are reported through tooltips on the two labels rather than
                // a message box, whatever the state of the buttons.
                temperatureTimer.Stop();
                temperatureCheck.Checked = false;

                temperatureWorker = null;
                temperatureFailed = true;

                toolTip.SetToolTip(temperatureLabel, "There was a problem reading the CPU temperature..." + Environment.NewLine + Environment.NewLine + "Please try again.");
                toolTip.SetToolTip(sensorLabel, "There was a problem reading the temperature sensor..." + Environment.NewLine + Environment.NewLine + "Please try again.");
            }
        }
        else
        {
            temperatureTimer.Stop();
            temperatureCheck.Checked = false;

            temperatureWorker = null;
            temperatureFailed = true;

            toolTip.SetToolTip(temperatureLabel, "There was a problem trying to read the CPU temperature worker result.." + Environment.NewLine + Environment.NewLine + "Please try again.");
            toolTip.SetToolTip(sensorLabel, "There was a problem trying to read the temperature sensor worker result.." + Environment.NewLine + Environment.NewLine + "Please try again.");
        }
    }

    private void ProbeConnection(object sender, DoWorkEventArgs e)
    {
        // The availability result goes into isOnline, and the worker reference is then
        // cleared.
        isOnline = IsInternetAvailable();
        connectionWorker = null;
    }
}
