/*
 * Background-worker handlers that take system readings and show them on the form's gauges and
 * labels. The readings are CPU and disk counters, memory and process count, the system drive's
 * size, a hardware load sensor and internet availability. Each Read method runs as DoWork, stores
 * its result in an instance field and clears its own worker reference. The matching On…Completed
 * handler then copies that field into a progress control or label. If DoWork reported an error, or
 * updating the controls throws, the handler stops the related timer, unchecks its checkbox, clears
 * the worker and sets a failed flag.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Forms;
using Ionic.Zip;
using LibreHardwareMonitor.Hardware;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs once before the class is first used. It resets the shared static flags to false, clears
    /// installDirectory2 and builds installDirectory by appending a Module-supplied suffix to the
    /// startup path.
    /// </summary>
    static DownloadForm()
    {
        userAgent = Module.bo<string>(27834116U);
        IsInitialized = false;
        IsLoggingEnabled = false;
        installDirectory = ConcatStrings(GetStartupPath(), Module.bn<string>(3966924407U));
        installDirectory2 = "";
    }

    private void ReadCpuUsage(object obj, DoWorkEventArgs dwea)
    {
        // The cast to int truncates the counter's fractional value, so a reading of 37.9 is stored
        // as 37.
        this.cpuUsage = (int)NextCounterValue(this.cpuCounter);
        this.cpuWorker = null;
    }

    private void OnCpuUsageCompleted(object obj, RunWorkerCompletedEventArgs rwcea)
    {
        // A null error means DoWork finished without throwing, so the stored cpuUsage can be
        // shown.
        if (GetError(rwcea) == null)
        {
            try
            {
                SetProgressValue(this.cpuGauge, this.cpuUsage);
                // The label text is built from the gauge's value after SetProgressValue, not from
                // cpuUsage directly.
                this.cpuValueLabel.Text = GetProgressValue(this.cpuGauge).ToString() + Module.bq<string>(963252592U);
            }
            catch (Exception ex)
            {
                // Failure path: stop polling, untick the option and set cpuFailed so the reading
                // is marked as broken.
                this.cpuTimer.Stop();
                this.cpuCheckBox.Checked = false;
                this.cpuWorker = null;
                this.cpuFailed = true;
                // The warning box appears only while one of the two cancel buttons is enabled;
                // otherwise the failure is silent apart from the flags.
                if (this.cancelButton6.Enabled || this.cancelButton.Enabled)
                {
                    MessageBox.Show(Module.bo<string>(453231499U) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4106510140U) + Environment.NewLine + Environment.NewLine + Module.bo<string>(779811732U) + Environment.NewLine + ex.Message, Module.bq<string>(2056189589U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            this.cpuTimer.Stop();
            this.cpuCheckBox.Checked = false;
            this.cpuWorker = null;
            this.cpuFailed = true;
            if (this.cancelButton6.Enabled || this.cancelButton.Enabled)
            {
                MessageBox.Show(Module.bn<string>(3937114697U) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4106510140U) + Environment.NewLine + Environment.NewLine + Module.bo<string>(779811732U) + Environment.NewLine + rwcea.Error.Message, Module.bo<string>(3324255423U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void ReadMemoryUsage(object obj, DoWorkEventArgs dwea)
    {
        // Both the searcher and the result collection are disposed by the nested using blocks once
        // the first result has been read.
        using (var searcher = CreateManagementSearcher(Module.bn<string>(2351455077U)))
        using (var results = GetManagementObjects(searcher))
        {
            // Only the first returned object is used. On an empty result FirstOrDefault gives
            // null, and memoryUsage keeps its previous value.
            var memoryInfo = results.Cast<ManagementObject>()
                .Select(managementObject => new
                {
                    TotalVisibleMemorySize = Convert.ToDouble(GetManagementProperty(managementObject, "TotalVisibleMemorySize")),
                    FreePhysicalMemory = Convert.ToDouble(GetManagementProperty(managementObject, "FreePhysicalMemory"))
                }).FirstOrDefault();

            if (memoryInfo != null)
            {
                // Used share of memory as a whole percent; both properties share a unit, so it
                // cancels. Example: total 16,000,000 and free 4,000,000 give 12,000,000 /
                // 16,000,000 × 100 = 75.
                this.memoryUsage = (int)((memoryInfo.TotalVisibleMemorySize - memoryInfo.FreePhysicalMemory) / memoryInfo.TotalVisibleMemorySize * 100.0);
            }
        }
        // The process count is taken from the length of the returned array and is shown alongside
        // the memory figure.
        Process[] processes = GetAllProcesses();
        this.processCount = processes.Length;
        this.memoryWorker = null;
    }

    private void OnMemoryUsageCompleted(object obj, RunWorkerCompletedEventArgs rwcea)
    {
        if (GetError(rwcea) == null)
        {
            try
            {
                SetProgressValue(this.memoryGauge, this.memoryUsage);
                this.detailLabel.Text = GetProgressValue(this.memoryGauge).ToString() + Module.bn<string>(2386625858U);
                // Both labels use memoryGauge's value as set just above, so they show the same
                // number as the gauge.
                this.fileLabel.Text = Module.br<string>(372133239U) + this.memoryGauge.Value.ToString() + Module.bn<string>(1640417577U) + this.processCount.ToString() + Module.bp<string>(185435074U);
            }
            catch (Exception ex)
            {
                // On failure the detail timer and checkbox are turned off and memoryFailed is set.
                this.detailTimer.Stop();
                this.detailCheck.Checked = false;
                this.memoryWorker = null;
                this.memoryFailed = true;
                if (this.cancelButton6.Enabled || this.cancelButton.Enabled)
                {
                    MessageBox.Show(Module.bn<string>(775815982U) + Environment.NewLine + Environment.NewLine + Module.bp<string>(139749193U) + Environment.NewLine + Environment.NewLine + Module.bn<string>(276192966U) + Environment.NewLine + ex.Message, Module.bq<string>(984357156U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
        }
        else
        {
            this.detailTimer.Stop();
            this.detailCheck.Checked = false;
            this.memoryWorker = null;
            this.memoryFailed = true;
            if (this.cancelButton6.Enabled || this.cancelButton.Enabled)
            {
                MessageBox.Show(Module.br<string>(896346380U) + Environment.NewLine + Environment.NewLine + Module.bp<string>(139749193U) + Environment.NewLine + Environment.NewLine + Module.bp<string>(3069275853U) + Environment.NewLine + rwcea.Error.Message, Module.br<string>(941351788U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void ReadDiskUsage(object obj, DoWorkEventArgs dwea)
    {
        // The counter reading is passed through Clamp with bounds 0 and 100 and then subtracted
        // from 100. Example: a reading of 30 gives 70, and a reading clamped to 100 gives 0.
        this.diskUsage = 100 - this.Clamp((int)NextCounterValue(this.diskCounter), 0, 100);
        this.diskWorker = null;
    }

    private void OnDiskUsageCompleted(object obj, RunWorkerCompletedEventArgs rwcea)
    {
        if (GetError(rwcea) == null)
        {
            try
            {
                SetProgressValue(this.diskGauge, this.diskUsage);
                this.diskValueLabel.Text = GetProgressValue(this.diskGauge).ToString() + Module.bo<string>(4159853616U);
            }
            catch (Exception ex)
            {
                this.diskTimer.Stop();
                this.diskCheckBox.Checked = false;
                this.diskWorker = null;
                this.diskFailed = true;
                if (this.cancelButton6.Enabled || this.cancelButton.Enabled)
                {
                    MessageBox.Show(Module.bo<string>(2354127508U) + Environment.NewLine + Environment.NewLine + Module.bo<string>(1123602142U) + Environment.NewLine + Environment.NewLine + Module.bn<string>(276192966U) + Environment.NewLine + ex.Message, Module.bp<string>(1591122289U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            // This return keeps the success path from falling through into the failure steps
            // below.
            return;
        }
        // Reached only when DoWork reported an error; the message uses that error's text instead
        // of a caught exception.
        this.diskTimer.Stop();
        this.diskCheckBox.Checked = false;
        this.diskWorker = null;
        this.diskFailed = true;
        if (this.cancelButton6.Enabled || this.cancelButton.Enabled)
        {
            MessageBox.Show(Module.bo<string>(2354127508U) + Environment.NewLine + Environment.NewLine + Module.bo<string>(1123602142U) + Environment.NewLine + Environment.NewLine + Module.bn<string>(276192966U) + Environment.NewLine + rwcea.Error.Message, Module.br<string>(3105712464U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
    }

    private void ReadDriveInfo(object obj, DoWorkEventArgs dwea)
    {
        // The lookup string is built from two Module pieces around the system drive's root path.
        string startinfo = ConcatThreeStrings(Module.bo<string>(2192167248U), GetPathRoot(GetSystemDirectory()), Module.bp<string>(973088752U));
        // RemoveSubstring is given start index length − 2 and count 1, so it targets the
        // second-to-last character of the built string before the management object is created
        // from it.
        ManagementObject val = CreateManagementObject(RemoveSubstring(startinfo, GetStringLength(startinfo) - 2, 1));
        // The object is fetched before its property is read below.
        GetManagementObject(val);
        string s = ObjectToString(GetManagementProperty(val, Module.bp<string>(2558704353U)));
        // 1,048,576 is 2^20 and 1,073,741,824 is 2^30, so num is the size in MiB and num2 in GiB,
        // both truncated. Example: 500,107,862,016 gives num 476,940 and num2 465.
        long num = ToInt64(s) / 1048576L;
        long num2 = ToInt64(s) / 1073741824L;
        // Sizes over 1024 MiB are shown in whole GiB, and smaller ones in MiB, each followed by
        // the drive root.
        if (num > 1024L)
        {
            this.driveSummary = num2.ToString() + Module.bq<string>(904953790U) + Path.GetPathRoot(Environment.SystemDirectory);
        }
        else
        {
            this.driveSummary = num.ToString() + Module.bn<string>(600891558U) + Path.GetPathRoot(Environment.SystemDirectory);
        }
        this.driveWorker = null;
    }

    private void OnDriveInfoCompleted(object obj, RunWorkerCompletedEventArgs rwcea)
    {
        if (GetError(rwcea) == null)
        {
            try
            {
                SetControlText(this.driveLabel, this.driveSummary);
            }
            catch (Exception ex)
            {
                // This failure path stops animationTimer and unchecks cacheCheck instead of a
                // drive-specific timer and checkbox.
                StopTimer(this.animationTimer);
                SetCheckBoxChecked(this.cacheCheck, false);
                this.driveWorker = null;
                this.driveFailed = true;
                if (GetControlEnabled(this.cancelButton6) || GetControlEnabled(this.cancelButton))
                {
                    // Both the message and the title include the system drive's root path.
                    ShowMessageBox(ConcatStrings(new string[]
                    {
                        Module.bn<string>(2186551178U),
                        GetPathRoot(GetSystemDirectory()),
                        GetNewLine(),
                        GetNewLine(),
                        Module.bq<string>(1838813280U),
                        GetNewLine(),
                        GetNewLine(),
                        Module.br<string>(742821940U),
                        GetNewLine(),
                        GetExceptionMessage(ex)
                    }), ConcatStrings(GetPathRoot(GetSystemDirectory()), Module.bn<string>(2274013390U)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                }
            }
            return;
        }
        StopTimer(this.animationTimer);
        SetCheckBoxChecked(this.cacheCheck, false);
        this.driveWorker = null;
        this.driveFailed = true;
        if (GetControlEnabled(this.cancelButton6) || GetControlEnabled(this.cancelButton))
        {
            ShowMessageBox(ConcatStrings(new string[]
            {
                Module.bn<string>(2186551178U),
                GetPathRoot(GetSystemDirectory()),
                GetNewLine(),
                GetNewLine(),
                Module.bn<string>(3859673010U),
                GetNewLine(),
                GetNewLine(),
                Module.bp<string>(3069275853U),
                GetNewLine(),
                GetExceptionMessage(GetError(rwcea))
            }), ConcatStrings(GetPathRoot(GetSystemDirectory()), Module.bo<string>(3708659340U)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
    }

    private void ReadSensorValue(object obj, DoWorkEventArgs dwea)
    {
        // The sensor's hardware is refreshed first, so the value read next is current.
        UpdateHardware(GetSensorHardware(this.loadSensor));
        float? value = GetSensorValue(this.loadSensor);
        float num = 100f;
        // A present value below 100 is used. A null value, or one of 100 or more, becomes 100.
        // Example: 42.7 is stored as 42, and null is stored as 100.
        if (value.GetValueOrDefault() < num & value.HasValue)
        {
            this.sensorPercent = (int)GetSensorValue(this.loadSensor).Value;
        }
        else
        {
            this.sensorPercent = 100;
        }
        this.sensorWorker = null;
    }

    private void OnSensorValueCompleted(object obj, RunWorkerCompletedEventArgs rwcea)
    {
        if (GetError(rwcea) == null)
        {
            try
            {
                SetProgressValue(this.finalMeter, this.sensorPercent);
                // With OptionCheck12 ticked, sensorPercent is treated as Celsius and converted to
                // Fahrenheit, then truncated. Example: 50 gives 122.
                if (IsCheckBoxChecked(this.OptionCheck12))
                {
                    this.footerLabel.Text = ((int)TemperatureConverter.CelsiusToFahrenheit(this.sensorPercent)).ToString() + Module.bq<string>(84527680U);
                    this.captionLabel.Text = ((int)TemperatureConverter.CelsiusToFahrenheit(this.sensorPercent)).ToString() + Module.br<string>(3026953000U);
                    this.sensorTitleLabel.Text = Module.bq<string>(2659239390U);
                }
                else
                {
                    this.footerLabel.Text = this.sensorPercent.ToString() + Module.bo<string>(125663730U);
                    this.captionLabel.Text = this.sensorPercent.ToString() + Module.bn<string>(919359552U);
                    this.sensorTitleLabel.Text = Module.br<string>(885095028U);
                }
                // At 65 or above, logoBox shows Bitmap08; below 65 its image is cleared.
                if (this.sensorPercent >= 65)
                {
                    this.logoBox.Image = ImageResources.Bitmap08;
                }
                else
                {
                    this.logoBox.Image = null;
                }
                // This return keeps the success path from falling through into the failure steps
                // below.
                return;
            }
            catch (Exception)
            {
                // Unlike the other handlers, sensor failures show no message box. They mark the
                // failure and put the explanation into tooltips on the two labels.
                this.meterTimer.Stop();
                this.footerCheck.Checked = false;
                this.sensorWorker = null;
                this.sensorFailed = true;
                this.toolTip.SetToolTip(this.footerLabel, Module.bn<string>(4003216580U) + Environment.NewLine + Environment.NewLine + Module.br<string>(2158548350U));
                this.toolTip.SetToolTip(this.sensorHelpLabel, Module.br<string>(4097881986U) + Environment.NewLine + Environment.NewLine + Module.bp<string>(2047981099U));
                return;
            }
        }
        // Reached only when DoWork reported an error; it applies the same shutdown as the catch
        // block, with different tooltip text.
        this.meterTimer.Stop();
        this.footerCheck.Checked = false;
        this.sensorWorker = null;
        this.sensorFailed = true;
        this.toolTip.SetToolTip(this.footerLabel, Module.bn<string>(4003216580U) + Environment.NewLine + Environment.NewLine + Module.bq<string>(1963589998U));
        this.toolTip.SetToolTip(this.sensorHelpLabel, Module.bn<string>(4003216580U) + Environment.NewLine + Environment.NewLine + Module.bq<string>(1963589998U));
    }

    private void CheckSupport(object obj, DoWorkEventArgs dwea)
    {
        // IsSupported takes the result of IsInternetAvailable, and supportWorker is then cleared
        // like the other workers.
        this.IsSupported = this.IsInternetAvailable();
        this.supportWorker = null;
    }
}
