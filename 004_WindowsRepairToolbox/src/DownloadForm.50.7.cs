/*
 * Background-worker handlers for a system monitor, each pairing a DoWork step that samples one
 * metric with a Completed step that shows it. The metrics are a CPU counter, memory use and
 * process count, a second counter, a hardware sensor reading and internet availability. Each
 * DoWork handler stores its result in a form field and clears its worker field, and the matching
 * Completed handler reads that field on the UI thread, so the field must be written before
 * Completed runs. Each Completed handler sets a gauge, then builds its label text from the value
 * read back from that gauge. On a worker error or an exception while updating, it stops the
 * related timer, unchecks the related option and clears the worker field before showing a message
 * box.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Windows.Forms;

public partial class DownloadForm : global::System.Windows.Forms.Form
{
    private void CpuWorkerDoWork(object sender, global::System.ComponentModel.DoWorkEventArgs e)
    {
        // The counter reading is cast to int, which truncates (37.9 becomes 37);
        // CpuWorkerCompleted reads CameraWidth for the gauge.
        this.CameraWidth = (int)this.ReadNextCounterValue(this.CpuCounter);
        this.ScanWorker = null;
    }

    private void CpuWorkerCompleted(object sender, global::System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        // A null from GetAsyncError means the sample is shown; otherwise the else branch reports
        // e.Error.Message.
        if (this.GetAsyncError(e) == null)
        {
            try
            {
                this.SetProgressValue(this.CpuGauge, this.CameraWidth);
                // The label shows the value read back from CpuGauge rather than CameraWidth, so
                // the text follows whatever the gauge actually holds.
                global::System.Windows.Forms.Label localLabel = this.CopyrightLabel;
                int localInteger = this.GetProgressValue(this.CpuGauge);
                localLabel.Text = localInteger.ToString() + "%";
            }
            catch (Exception localEx)
            {
                // An exception while updating the display ends CPU profiling the same way as a
                // worker error does, but reports the caught exception's message.
                this.SensorRefreshTimer.Stop();
                this.ComponentOption22.Checked = false;
                this.ScanWorker = null;
                global::System.Windows.Forms.MessageBox.Show("Fatal Error While Starting CPU Profiler. Aborting task." + global::System.Environment.NewLine + global::System.Environment.NewLine + "The profiler has been stopped." + global::System.Environment.NewLine + global::System.Environment.NewLine + "The application said: " + global::System.Environment.NewLine + localEx.Message, "ABORTED", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        else
        {
            this.SensorRefreshTimer.Stop();
            this.ComponentOption22.Checked = false;
            this.ScanWorker = null;
            global::System.Windows.Forms.MessageBox.Show("Fatal Error While Starting CPU Profiler. Aborting task." + global::System.Environment.NewLine + global::System.Environment.NewLine + "Trying alternative method..." + global::System.Environment.NewLine + global::System.Environment.NewLine + "The application said: " + global::System.Environment.NewLine + e.Error.Message, "ABORTED - Conditional", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    private void MemoryWorkerDoWork(object sender, global::System.ComponentModel.DoWorkEventArgs e)
    {
        // The WMI query on Win32_OperatingSystem yields the total visible and free physical
        // memory. Each result object is mapped through DelegateCache.Instance.ReadRangePair, and
        // FirstOrDefault gives null when the query returns nothing.
        MemoryInfo<double, double> localResults = this.GetManagementObjects(this.CreateManagementSearcher("SELECT TotalVisibleMemorySize, FreePhysicalMemory FROM Win32_OperatingSystem")).Cast<global::System.Management.ManagementObject>().Select(new global::System.Func<global::System.Management.ManagementObject, MemoryInfo<double, double>>(DelegateCache.Instance.ReadRangePair)).FirstOrDefault();

        // With no result, CameraFps is not updated and keeps its previous value.
        if (localResults != null)
        {
            this.FrameRateless(localResults);
        }

        // The number of processes returned is stored in CameraHeight for the RAM label.
        global::System.Diagnostics.Process[] localProcesses = this.GetAllProcesses();
        this.CameraHeight = localProcesses.Length;
        this.ExportWorker = null;
    }

    private void FrameRateless(MemoryInfo<double, double> localResults)
    {
        // Used memory as a truncated percentage of the total: with 8,000,000 total and 2,000,000
        // free, (6,000,000 / 8,000,000) × 100 gives 75.
        this.CameraFps = (int)((localResults.TotalVisibleMemorySize - localResults.FreePhysicalMemory) / localResults.TotalVisibleMemorySize * 100d);
    }

    private void MemoryWorkerCompleted(object sender, global::System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (this.GetAsyncError(e) == null)
        {
            try
            {
                // DiskGauge shows the RAM percentage computed in FrameRateless.
                this.SetProgressValue(this.DiskGauge, this.CameraFps);
                this.VersionLabel.Text = this.GetProgressValue(this.DiskGauge).ToString() + "%";
                // Builds text such as "RAM: 75% | 212 Processes" from the gauge's current Value
                // and the process count.
                this.AverageLabel.Text = "RAM: " + this.DiskGauge.Value.ToString() + "% | " + this.CameraHeight.ToString() + " Processes";
            }
            catch (Exception localEx)
            {
                // Failure stops LogTimer and unchecks ComponentOption20; both failure paths end
                // RAM profiling this way.
                this.LogTimer.Stop();
                this.ComponentOption20.Checked = false;
                this.ExportWorker = null;
                global::System.Windows.Forms.MessageBox.Show("RAM Profiler: Fatal Error While in Profiling." + global::System.Environment.NewLine + global::System.Environment.NewLine + "Will try using other methodology." + global::System.Environment.NewLine + global::System.Environment.NewLine + "The application said: " + global::System.Environment.NewLine + localEx.Message, "ABORTING - RAM Profiler", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        else
        {
            this.LogTimer.Stop();
            this.ComponentOption20.Checked = false;
            this.ExportWorker = null;
            global::System.Windows.Forms.MessageBox.Show("POSSIBLE MODERATE ERROR: Failed While in RAM Profiling." + global::System.Environment.NewLine + global::System.Environment.NewLine + "Will try using other methodology." + global::System.Environment.NewLine + global::System.Environment.NewLine + "The application said: " + global::System.Environment.NewLine + e.Error.Message, "ABORTED - RAM Profiler", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    private void DiskWorkerDoWork(object sender, global::System.ComponentModel.DoWorkEventArgs e)
    {
        // The reading is truncated to int and passed to ClampValue with bounds 0 and 100, and
        // FrameCount is 100 minus that result. For example, if ClampValue returns 30, FrameCount
        // is 70.
        this.FrameCount = 100 - ClampValue((int)this.ReadNextCounterValue(this.MemoryCounter), 0, 100);
        this.SearchWorker = null;
    }

    private void DiskWorkerCompleted(object sender, global::System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (this.GetAsyncError(e) == null)
        {
            try
            {
                // MemoryGauge shows FrameCount, and MemoryUsedLabel shows the value read back from
                // the gauge.
                this.SetProgressValue(this.MemoryGauge, this.FrameCount);
                global::System.Windows.Forms.Label localLabel = this.MemoryUsedLabel;
                int localInteger = this.GetProgressValue(this.MemoryGauge);
                localLabel.Text = localInteger.ToString() + "%";
            }
            catch (Exception localEx)
            {
                // Either failure path stops AnimationTimer and unchecks ComponentOption19 before
                // reporting.
                this.AnimationTimer.Stop();
                this.ComponentOption19.Checked = false;
                this.SearchWorker = null;
                global::System.Windows.Forms.MessageBox.Show("Fatal Error While in Profiling Disk IO" + global::System.Environment.NewLine + global::System.Environment.NewLine + "The profiler has been stopped." + global::System.Environment.NewLine + global::System.Environment.NewLine + "The application said: " + global::System.Environment.NewLine + localEx.Message, "ABORTED", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        else
        {
            this.AnimationTimer.Stop();
            this.ComponentOption19.Checked = false;
            this.SearchWorker = null;
            global::System.Windows.Forms.MessageBox.Show("POSSIBLE MODERATE ERROR" + global::System.Environment.NewLine + global::System.Environment.NewLine + "The profiler has been stopped." + global::System.Environment.NewLine + global::System.Environment.NewLine + "The application said: " + global::System.Environment.NewLine + e.Error.Message, "ABORTED", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    private void TemperatureWorkerDoWork(object sender, global::System.ComponentModel.DoWorkEventArgs e)
    {
        float? localValue;
        // Upper limit for an accepted sensor reading; readings at or above it are replaced by 100.
        float localTemperature = 100;
        // UpdateHardware is called on the selected sensor's hardware before its value is read.
        this.UpdateHardware(this.GetSensorHardware(this.SelectedSensor));

        localValue = this.GetSensorValue(this.SelectedSensor);

        // The HasValue test excludes a null reading, so only a present value below 100 is taken; a
        // null or a reading of 100 or more stores 100.
        if (localValue.GetValueOrDefault() < localTemperature && localValue.HasValue)
        {
            // The value stored comes from a second read of the sensor, not the one tested above;
            // the cast truncates, so 47.8 becomes 47.
            localValue = this.GetSensorValue(this.SelectedSensor);
            this.DroppedFrames = (int)localValue.Value;
        }
        else
        {
            this.DroppedFrames = 100;
        }
        this.ExportWorker2 = null;
    }

    private void TemperatureWorkerCompleted(object sender, global::System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (this.GetAsyncError(e) == null)
        {
            try
            {
                // TemperatureGauge receives the value in Celsius whichever unit the labels use.
                this.SetProgressValue(this.TemperatureGauge, this.DroppedFrames);

                // With ComponentOption35 unchecked, the labels show Celsius and report "CPU-HDD:
                // Disabled". When it is checked, both labels show the TemperatureConverter result
                // truncated to int, marked °F.
                if (!this.IsCheckBoxChecked(this.ComponentOption35))
                {
                    this.CameraStatusLabel.Text = this.DroppedFrames.ToString() + "°";
                    this.ServiceNameLabel.Text = this.DroppedFrames.ToString() + "°C";
                    this.ServiceStatusLabel.Text = "CPU-HDD: Disabled";
                }
                else
                {
                    global::System.Windows.Forms.Label localLabel = this.CameraStatusLabel;
                    int localInteger = (int)TemperatureConverter.CelsiusToFahrenheit(this.DroppedFrames);
                    localLabel.Text = localInteger.ToString() + "°";
                    global::System.Windows.Forms.Label localServiceName = this.ServiceNameLabel;
                    localInteger = (int)TemperatureConverter.CelsiusToFahrenheit(this.DroppedFrames);
                    localServiceName.Text = localInteger.ToString() + "°F";
                    this.ServiceStatusLabel.Text = "CPU-HDD: Enabled";
                }

                // From 65 upward, including the fallback value of 100, LogoBox shows
                // SpareBitmapSix; below 65 the image is cleared.
                if (this.DroppedFrames >= 65)
                {
                    this.LogoBox.Image = (global::System.Drawing.Image)Resources2.SpareBitmapSix;
                }
                else
                {
                    this.LogoBox.Image = (global::System.Drawing.Image)null;
                }
            }
            catch (Exception)
            {
                this.AlertTimer.Stop();
                this.ComponentOption21.Checked = false;
                this.ExportWorker2 = null;
                global::System.Windows.Forms.MessageBox.Show("CPU-HDD Profiler: Fatal Error While in Main Profiling." + global::System.Environment.NewLine + global::System.Environment.NewLine + "Will perform an alternative method...", "ABORTING - CPU-HDD Profiler", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            // The return keeps a successful pass from falling through to the error handling below,
            // which runs only when GetAsyncError reported an error.
            return;
        }

        // On a worker error, AlertTimer is stopped and ComponentOption21 is unchecked, as on the
        // exception path.
        this.AlertTimer.Stop();
        this.ComponentOption21.Checked = false;
        this.ExportWorker2 = null;
        global::System.Windows.Forms.MessageBox.Show("CPU-HDD Profiler: Fatal Error While in Main Profiling." + global::System.Environment.NewLine + global::System.Environment.NewLine + "POSSIBLE MODERATE ERROR: Failed While in Main Profiling.", "ABORTED - CPU-HDD Profiler", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
    }

    private void SupportWorkerDoWork(object sender, global::System.ComponentModel.DoWorkEventArgs e)
    {
        // The result of IsInternetAvailable is stored in IsCameraActive, and SaveWorker is cleared
        // as the other DoWork handlers clear their worker fields.
        this.IsCameraActive = this.IsInternetAvailable();
        this.SaveWorker = null;
    }
}
