using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Diagnostics;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// The identity and report fields start as empty strings and Verified starts false, so code
    /// that reads them before they are filled sees empty text, not null.
    /// </summary>
    static DownloadForm()
    {
        requestHeaderValue = Module.bw<string>(1187014930u);
        Running = false;
        installerPath = ConcatStrings(GetStartupPath(), Module.bs<string>(3000835134u));
        installPath = "";
        ComputerName = "";
        UserName = "";
        OsVersion = "";
        ReportBody = "";
        ProcessorInfo = "";
        NetworkAddress = "";
        GatewayAddress = "";
        Manufacturer = "";
        Verified = false;
        ModelName = "";
        SystemSerial = "";
        DiskSerial = "";
    }

    //CPU Monitor
    private void CollectCpuUsage(object sender, DoWorkEventArgs e)
    {
        cpuPercent = (int)GetNextValue(cpuCounter);
        // The worker field is cleared here on success and again in each failure branch of the
        // completion handler, so it ends null on both paths.
        cpuWorker = null;
    }

    private void OnCpuCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetProgressBarValue(cpuMetric, cpuPercent);
                cpuValueLabel.Text = GetProgressValue(cpuMetric).ToString() + Module.bs<string>(67003243u);
            }
            catch (Exception ex)
            {
                // The timer is stopped first because MessageBox.Show is modal but still pumps
                // messages. A running timer could start new reads while the dialog is open.
                cpuTimer.Stop();
                cpuCheckBox.Checked = false;
                cpuWorker = null;
                cpuFailed = true;
                // The dialog appears only while the launch or cancel button is enabled. Otherwise
                // the monitor is disabled without telling the user.
                if (launchButton.Enabled || cancelButton10.Enabled)
                {
                    MessageBox.Show(Module.bw<string>(2123023871u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(3658641321u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(3941728406u) + Environment.NewLine + ex.Message, Module.bs<string>(3591527568u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            cpuTimer.Stop();
            cpuCheckBox.Checked = false;
            cpuWorker = null;
            cpuFailed = true;
            if (launchButton.Enabled || cancelButton10.Enabled)
            {
                MessageBox.Show(Module.bs<string>(251250356u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(3658641321u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(4005722997u) + Environment.NewLine + e.Error.Message, Module.bs<string>(3591527568u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    //RAM Monitor
    private void CollectMemoryUsage(object sender, DoWorkEventArgs e)
    {
        var snapshot = GetManagementObjects(CreateManagementSearcher(Module.bw<string>(617333579u)))
            .Cast<ManagementObject>()
            .Select(HandlerCache.Instance.ReadSensorPair)
            .FirstOrDefault();
        // If the query returns no rows, memoryPercent keeps its previous value, but processCount
        // below is still refreshed.
        if (snapshot != null)
        {
            // The subtraction is divided by a double, so the share is computed in floating point
            // and truncated at the end. A total of 16,000,000 with 4,000,000 free gives 75.
            memoryPercent = (int)((snapshot.TotalVisibleMemorySize - snapshot.FreePhysicalMemory) / snapshot.TotalVisibleMemorySize * 100d);
        }
        Process[] processes = GetAllProcesses();
        processCount = processes.Length;
        memoryWorker = null;
    }

    private void OnMemoryCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetProgressBarValue(memoryMetric, memoryPercent);
                memoryValueLabel.Text = GetProgressValue(memoryMetric).ToString() + Module.bt<string>(2210687370u);
                // This label reads the bar's stored value rather than memoryPercent, so it matches
                // what the bar accepted.
                memoryTotalLabel.Text = string.Concat(new string[]
                {
                    Module.bu<string>(3207935418u),
                    memoryMetric.Value.ToString(),
                    Module.bt<string>(3808500029u),
                    processCount.ToString(),
                    Module.bt<string>(3247845753u)
                });
            }
            catch (Exception ex)
            {
                memoryTimer.Stop();
                backupCheckBox.Checked = false;
                memoryWorker = null;
                memoryFailed = true;
                if (launchButton.Enabled || cancelButton10.Enabled)
                {
                    MessageBox.Show(Module.bt<string>(3668336460u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(968175597u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3313136303u) + Environment.NewLine + ex.Message, Module.bs<string>(173738609u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            memoryTimer.Stop();
            backupCheckBox.Checked = false;
            memoryWorker = null;
            memoryFailed = true;
            if (launchButton.Enabled || cancelButton10.Enabled)
            {
                MessageBox.Show(Module.bv<string>(293887884u) + Environment.NewLine + Environment.NewLine + Module.bt<string>(2176640544u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(3941728406u) + Environment.NewLine + e.Error.Message, Module.bt<string>(3858603372u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void CollectCounterUsage(object sender, DoWorkEventArgs e)
    {
        // Taking the middle of the reading, 0 and 100 keeps it within 0..100, and the result is
        // then inverted. A reading of 25 shows 75, and a reading of 130 shows 0.
        counterPercent = 100 - MiddleOfThree((int)GetNextValue(secondaryCounter), 0, 100);
        counterWorker = null;
    }

    private void OnCounterCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetProgressBarValue(counterMetric, counterPercent);
                counterValueLabel.Text = GetProgressValue(counterMetric).ToString() + Module.bw<string>(3909989356u);
            }
            catch (Exception ex)
            {
                counterTimer.Stop();
                cleanCheckBox.Checked = false;
                counterWorker = null;
                counterFailed = true;
                if (launchButton.Enabled || cancelButton10.Enabled)
                {
                    MessageBox.Show(Module.bw<string>(2389953410u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(846360950u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(913743152u) + Environment.NewLine + ex.Message, Module.bv<string>(2058101104u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            counterTimer.Stop();
            cleanCheckBox.Checked = false;
            counterWorker = null;
            counterFailed = true;
            if (launchButton.Enabled || cancelButton10.Enabled)
            {
                MessageBox.Show(Module.bs<string>(3832245849u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(3557629450u) + Environment.NewLine + Environment.NewLine + Module.bt<string>(966363384u) + Environment.NewLine + e.Error.Message, Module.bs<string>(2877555765u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    //Detect Free Drive Space
    private void CollectDiskInfo(object sender, DoWorkEventArgs e)
    {
        string query = ConcatThreeStrings(Module.bw<string>(1164056302u), GetPathRoot(GetSystemDirectory()), Module.bv<string>(3545220781u));
        ManagementObject disk = CreateManagementObject(RemoveText(query, GetStringLength(query) - 2, 1));
        LoadManagementObject(disk);
        string freeSpace = ObjectToString(GetManagementPropertyValue(disk, Module.bt<string>(3488216008u)));
        // The byte count is divided by 2^20 for MB and 2^30 for GB with integer truncation. For
        // example, 5,368,709,120 bytes gives 5120 MB and 5 GB.
        long freeSpaceMb = ParseToInt64(freeSpace) / 1048576L;
        long freeSpaceGb = ParseToInt64(freeSpace) / 1073741824L;
        // GB is used only above 1024 MB. Exactly 1024 MB is still shown in MB, and 1536 MB is
        // shown as 1 GB because of truncation.
        if (freeSpaceMb > 1024L)
        {
            diskSummary = freeSpaceGb.ToString() + Module.bv<string>(2095973438u) + Path.GetPathRoot(Environment.SystemDirectory);
        }
        else
        {
            diskSummary = freeSpaceMb.ToString() + Module.bw<string>(2669746594u) + Path.GetPathRoot(Environment.SystemDirectory);
        }
        diskWorker = null;
    }

    private void OnDiskCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlText(detailLabel, diskSummary);
            }
            catch (Exception ex)
            {
                StopTimer(diskTimer);
                SetCheckBoxChecked(diskCheckBox, false);
                diskWorker = null;
                diskFailed = true;
                if (GetControlEnabled(launchButton) || GetControlEnabled(cancelButton10))
                {
                    ShowMessage(JoinLines(new string[] { Module.bs<string>(3829969685u), GetPathRoot(GetSystemDirectory()), GetNewLine(), GetNewLine(), Module.bu<string>(735147783u), GetNewLine(), GetNewLine(), Module.bt<string>(966363384u), GetNewLine(), GetExceptionMessage(ex) }), ConcatStrings(GetPathRoot(GetSystemDirectory()), Module.bw<string>(1945746250u)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            StopTimer(diskTimer);
            SetCheckBoxChecked(diskCheckBox, false);
            diskWorker = null;
            diskFailed = true;
            if (GetControlEnabled(launchButton) || GetControlEnabled(cancelButton10))
            {
                ShowMessage(JoinLines(new string[] { Module.bv<string>(216844048u), GetPathRoot(GetSystemDirectory()), GetNewLine(), GetNewLine(), Module.bu<string>(735147783u), GetNewLine(), GetNewLine(), Module.bs<string>(4005722997u), GetNewLine(), GetExceptionMessage(GetAsyncError(e)) }), ConcatStrings(GetPathRoot(GetSystemDirectory()), Module.bw<string>(1945746250u)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void CollectSensorData(object sender, DoWorkEventArgs e)
    {
        UpdateHardware(GetSensorHardware(sensor));
        float? value = GetSensorValue(sensor);
        // A null reading makes this lifted comparison false, so a missing value is stored as 100.
        // Readings below 100, including negative ones, are cast and so truncated toward zero, so
        // 64.9 becomes 64.
        if (value < 100f)
        {
            sensorPercent = (int)GetSensorValue(sensor).Value;
        }
        else
        {
            sensorPercent = 100;
        }
        sensorWorker = null;
    }

    private void OnSensorCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetProgressBarValue(sensorMetric, sensorPercent);
                // When this box is checked, the labels show the Fahrenheit conversion cut to whole
                // degrees, while the bar keeps the Celsius value.
                if (GetCheckBoxChecked(dryRunCheckBox))
                {
                    sensorValueLabel.Text = ((int)Temperature.ConvertCelsiusToFahrenheit(sensorPercent)).ToString() + Module.bt<string>(2747441280u);
                    countLabel.Text = ((int)Temperature.ConvertCelsiusToFahrenheit(sensorPercent)).ToString() + Module.bw<string>(3731229726u);
                    statusLabel3.Text = Module.bs<string>(92473979u);
                }
                else
                {
                    sensorValueLabel.Text = sensorPercent.ToString() + Module.bv<string>(101927878u);
                    countLabel.Text = sensorPercent.ToString() + Module.bs<string>(728934035u);
                    statusLabel3.Text = Module.bu<string>(186833115u);
                }

                // This threshold is always checked against the Celsius value, even when the labels
                // show Fahrenheit.
                if (sensorPercent >= 65)
                {
                    previewBox2.Image = AppImages.cso;
                }
                else
                {
                    previewBox2.Image = null;
                }
            }
            catch (Exception)
            {
                // A failed sensor read stops downloadTimer and reports only through tooltips,
                // never a message box, and it does so whether or not any button is enabled.
                downloadTimer.Stop();
                sensorCheckBox.Checked = false;
                sensorWorker = null;
                sensorFailed = true;
                toolTip.SetToolTip(sensorValueLabel, Module.bw<string>(189107576u) + Environment.NewLine + Environment.NewLine + Module.bt<string>(4149076970u));
                toolTip.SetToolTip(hintLabel, Module.bu<string>(552343373u) + Environment.NewLine + Environment.NewLine + Module.bt<string>(4149076970u));
            }
        }
        else
        {
            downloadTimer.Stop();
            sensorCheckBox.Checked = false;
            sensorWorker = null;
            sensorFailed = true;
            toolTip.SetToolTip(sensorValueLabel, Module.bs<string>(4069211247u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(2317808011u));
            toolTip.SetToolTip(hintLabel, Module.bw<string>(189107576u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(2317808011u));
        }
    }

    private void CheckForUpdate(object sender, DoWorkEventArgs e)
    {
        // hasUpdate only records whether the internet could be reached. No version is compared
        // here.
        hasUpdate = CanReachInternet();
        checkWorker = null;
    }
}
