/*
 * Background workers for hardware monitoring: each DoWork handler takes one reading (fan RPM,
 * memory share, CPU temperature or internet availability) and stores it in a shared form field,
 * and the matching Completed handler pushes that field into a gauge and its labels. DoWork and
 * Completed for one reading communicate only through those counter fields, so a DoWork must finish
 * before its Completed reads the value. On failure a Completed handler stops the timer for that
 * reading, unchecks its checkbox, clears the worker reference and shows a message box.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

public partial class DownloadForm : Form
{
    private void LoadWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // A null error means the DoWork finished; exceptions raised while updating the gauge or
        // labels are caught separately below with the same cleanup.
        if (GetError(e) == null)
        {
            try
            {
                SetProgressValue(GaugeControl3, counter62);
                Label3.Text = (GetProgressValue(GaugeControl3) + " %");
                // The current figure comes straight from the gauge's Value, while the maximum
                // comes from counter61, which is not set in these handlers.
                HintLabel.Text = "Current RPM: " + GaugeControl3.Value + " | Max RPM: " + counter61 + " RPM";
            }
            catch (Exception ex)
            {
                SlowTimer.Stop();
                AccentCheck.Checked = false;
                loadWorker = null;
                MessageBox.Show("Error Occurred While Collecting Fan RPMs . . ." + Environment.NewLine + Environment.NewLine + "Make Sure Your System Administrator Has Enabled Fan RPM Functions In Your System Hardware & BIOS Configuration . . ." + Environment.NewLine + Environment.NewLine + "Error Info:" + Environment.NewLine + ex.Message, "ERROR DETECTED", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            // Returning here keeps the success path from falling into the worker-error cleanup
            // that follows.
            return;
        }
        SlowTimer.Stop();
        AccentCheck.Checked = false;
        loadWorker = null;
        MessageBox.Show(
            "Error Occurred While Collecting Fan RPMs . . ." + Environment.NewLine + Environment.NewLine +
            "Make Sure Your System Administrator Has Enabled Fan RPM Functions In Your System Hardware & BIOS Configuration . . ." +
            Environment.NewLine + Environment.NewLine + "Error Info:" + Environment.NewLine + e.Error.Message,
            "ERROR DETECTED", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
    }

    private void ThirdWorkerDoWork(object sender, DoWorkEventArgs e)
    {
        // The reading is passed to Median with the bounds 0 and 100 and then subtracted from 100.
        // For example, if Median yields 30, counter63 becomes 70.
        counter63 = 100 - Median((int) GetNextValue(MemoryCounter), 0, 100);
        // The worker reference is cleared at the end of DoWork, which runs before the Completed
        // handler.
        thirdWorker = null;
    }

    private void ThirdWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                SetProgressValue(GaugeControl2, counter63);
                Label7.Text = GetProgressValue(GaugeControl2) + " %";
            }
            catch (Exception ex)
            {
                // These steps match the worker-error branch below; only the message text differs.
                MediumTimer.Stop();
                CheckBox19.Checked = false;
                thirdWorker = null;
                MessageBox.Show("Error Occurred While Finding CPU Fan RPMs . . ." + Environment.NewLine + Environment.NewLine +
                                "Make Sure Your System Administrator Has Enabled Fan RPM Functions In Your System Hardware & BIOS Configuration . . ." + Environment.NewLine +
                                Environment.NewLine + "Error Info:" + Environment.NewLine + ex.Message, "ERROR DETECTED", MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
            }
        }
        else
        {
            MediumTimer.Stop();
            CheckBox19.Checked = false;
            thirdWorker = null;
            MessageBox.Show(
                "Error Occurred While Collecting CPU Fan RPMs . . ." + Environment.NewLine + Environment.NewLine +
                "Make Sure Your System Administrator Has Enabled Fan RPM Functions In Your System Hardware & BIOS Configuration . . ." +
                Environment.NewLine + Environment.NewLine + "Error Info:" + Environment.NewLine + e.Error.Message,
                "ERROR DETECTED", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
    }

    private void FourthWorkerDoWork(object sender, DoWorkEventArgs e)
    {
        var num = 100f;
        // The sensor's hardware is updated first, so the following read returns a new value rather
        // than the previous sample.
        UpdateHardware(GetSensorHardware(cpuTemperatureSensor));
        var num2 = GetSensorValue(cpuTemperatureSensor);
        // A reading below 100 is truncated to an int, so 72.8 gives 72. Any other result,
        // including 100 and above, stores 100.
        if (num2 < num)
        {
            counter64 = (int) GetSensorValue(cpuTemperatureSensor).Value;
        }
        else
        {
            counter64 = 100;
        }
        fourthWorker = null;
    }

    private void FourthWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                SetProgressValue(DiskGauge, counter64);
                if (IsChecked(CheckBox35))
                {
                    // In Fahrenheit mode both labels show the converted figure with an "F"
                    // suffix; the else branch shows Celsius with a "C" suffix on both.
                    Label11.Text = (int) TemperatureConverter.ToFahrenheit(counter64) + " F";
                    DetailLabel.Text = (int) TemperatureConverter.ToFahrenheit(counter64) + " F";
                    Label39.Text = "CURRENT TEMP (F)";
                }
                else
                {
                    Label11.Text = counter64 + " C";
                    DetailLabel.Text = counter64 + " C";
                    Label39.Text = "CURRENT TEMP (C)";
                }
                // The 65-degree threshold is checked against the Celsius counter, whatever unit is
                // on display. 65 or more shows the image, and anything lower clears it.
                if (counter64 >= 65)
                {
                    LogoBox.Image = Constants.cdn;
                }
                else
                {
                    LogoBox.Image = null;
                }
            }
            catch (Exception)
            {
                // The caught exception is discarded, so this message gives no error details,
                // unlike the fan-RPM handlers.
                IdleTimer.Stop();
                CheckBox21.Checked = false;
                fourthWorker = null;
                MessageBox.Show("ERROR WHILE OBTAINING CPU TEMPERATURE" + Environment.NewLine + Environment.NewLine + "Please Try Again", "ERROR REPORT",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }
        else
        {
            IdleTimer.Stop();
            CheckBox21.Checked = false;
            fourthWorker = null;
            MessageBox.Show("ERROR WHILE TRYING TO OBTAIN CPU TEMPERATURE . . ." + Environment.NewLine + Environment.NewLine + "Please Try Again",
                "ERROR FOUND", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
        }
    }

    private void FifthWorkerDoWork(object sender, DoWorkEventArgs e)
    {
        // The availability result is only stored in canStart here. Nothing in these handlers reads
        // it.
        canStart = IsInternetAvailable();
        fifthWorker = null;
    }
}
