/*
 * Samples system readings on background workers and shows them in labels, histories and a picture
 * box. The readings are a performance counter, a WMI memory query with a process count, a second
 * counter inverted to 0–100, a hardware sensor temperature and a connectivity check. Each DoWork
 * handler stores an integer in one of the Counter fields and clears its own worker field, and the
 * matching completion handler reads that field on the UI thread. If a pipeline fails, its
 * completion handler stops the timer tied to it, unchecks a checkbox, clears the worker field,
 * sets a flag and shows a message.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;
using OpenHardwareMonitor.Hardware;

public partial class DownloadForm : Form
{
	private ISensor CpuTemperatureSensor;

	private BackgroundWorker SensorWorker;

	private BackgroundWorker MonitorWorker;

	private BackgroundWorker DeviceWorker;

	private BackgroundWorker ExportWorker;

	private BackgroundWorker SearchWorker;

	private bool IsPaused;

	private bool IsLoaded;

	private bool IsVisibleState;

	private bool IsEnabledState;

	/// <summary>
	/// Counter63 through Counter67 carry a sample from a DoWork handler to its completion handler,
	/// so each keeps its last value until the next sample overwrites it.
	/// </summary>
	private int Counter63;

	private int Counter64;

	private int Counter65;

	private int Counter66;

	private int Counter67;

	private bool IsCapturing2;

	private Label SensorNameLabel;

	private Label SensorValueLabel;

	private PerformanceCounter CpuCounter;

	private MetricHistory CpuHistory;

	private Label CpuLoadLabel;

	private MetricHistory MemoryHistory;

	private PerformanceCounter MemoryCounter;

	private MetricHistory DiskHistory;

	private Label CpuInfoLabel3;

	private Timer UpdateTimer;

	private Timer RefreshTimer;

	private Timer PollTimer;

	private Timer AnimationTimer;

	private Label CpuValueLabel10;

	private PictureBox CpuPreviewPictureBox;

	private CheckBox DiskCheckBox1;

	private CheckBox DiskCheckBox2;

	private CheckBox DiskCheckBox3;

	private CheckBox DiskCheckBox4;

	private Label LicenseLabel1;

	private Label LicenseLabel2;

	private MetricHistory LicenseHistory;

	private CheckBox ListCheckBox;

	/// <summary>
	/// Static initializers run once per type, before first use, so configPath is fixed to the
	/// startup directory for the process lifetime.
	/// </summary>
	private static string SharedValue = Module.ca<string>(2708157958u);

	private static string configPath = JoinPaths(GetStartupPath(), Module.ca<string>(3817172999u));

	private void ReadCpuUsage(object sender, DoWorkEventArgs e)
	{
		// The counter reading is truncated toward zero by the int cast, so 42.9 becomes 42.
		Counter63 = (int)GetNextValue(CpuCounter);
		SensorWorker = null;
	}

	private void ShowCpuUsage(object sender, RunWorkerCompletedEventArgs e)
	{
		// A non-null error means DoWork threw, so Counter63 is not refreshed and the failure path
		// below runs instead.
		if (GetError(e) == null)
		{
			try
			{
				SetProgressValue(CpuHistory, Counter63);
				// The label shows the value read back from CpuHistory, not Counter63 directly.
				SensorValueLabel.Text = GetProgressValue(CpuHistory).ToString() + Module.bx<string>(1532440851u);
			}
			catch (Exception ex)
			{
				// Stopping UpdateTimer ends further sampling for this pipeline, and IsPaused
				// records that it was halted.
				UpdateTimer.Stop();
				DiskCheckBox4.Checked = false;
				SensorWorker = null;
				IsPaused = true;
				MessageBox.Show(Module.bz<string>(2294493072u) + Environment.NewLine + Environment.NewLine + Module.cc<string>(3855838369u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(227761754u) + Environment.NewLine + ex.Message, Module.bz<string>(3427935116u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			return;
		}
		UpdateTimer.Stop();
		DiskCheckBox4.Checked = false;
		SensorWorker = null;
		IsPaused = true;
		MessageBox.Show(Module.cb<string>(3538816016u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(757268049u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(1095892351u) + Environment.NewLine + e.Error.Message, Module.cb<string>(636242804u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}

	private void ReadMemoryUsage(object sender, DoWorkEventArgs e)
	{
		// Every WMI result row is cast to ManagementObject and mapped to a pair through a delegate
		// cached in HandlerCache. FirstOrDefault keeps only the first pair, or null when the query
		// returns no rows.
		ResultPair<double, double> memory = Enumerable.FirstOrDefault<ResultPair<double, double>>(Enumerable.Select<ManagementObject, ResultPair<double, double>>(Enumerable.Cast<ManagementObject>(RunWmiQuery(CreateWmiSearcher(Module.ca<string>(3356815264u)))), HandlerCache.ReadValuePairFunc ?? (HandlerCache.ReadValuePairFunc = HandlerCache.Instance.ReadValuePair)));
		// With no rows, Counter65 keeps its previous value, but the process count is still
		// refreshed.
		if (memory != null)
		{
			// The subtraction and division stay in double until the final cast, so total
			// 16,000,000 and free 4,000,000 give (12,000,000 / 16,000,000) × 100 = 75.
			Counter65 = (int)((memory.TotalVisibleMemorySize - memory.FreePhysicalMemory) / memory.TotalVisibleMemorySize * 100.0);
		}
		Counter64 = GetAllProcesses().Length;
		MonitorWorker = null;
	}

	private void ShowMemoryUsage(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetProgressValue(DiskHistory, Counter65);
				SensorNameLabel.Text = GetProgressValue(DiskHistory).ToString() + Module.bx<string>(1532440851u);
				// The five parts are a leading text, the DiskHistory value, a separator, the
				// process count and a trailing text, joined by string.Concat.
				string[] parts = new string[5]
				{
					Module.bx<string>(3331173859u),
					null,
					null,
					null,
					null
				};
				parts[1] = DiskHistory.Value.ToString();
				parts[2] = Module.bx<string>(1336712477u);
				parts[3] = Counter64.ToString();
				parts[4] = Module.bx<string>(1333904729u);
				CpuValueLabel10.Text = string.Concat(parts);
			}
			catch (Exception ex)
			{
				// This pipeline halts on RefreshTimer and records the halt in IsLoaded.
				RefreshTimer.Stop();
				DiskCheckBox2.Checked = false;
				MonitorWorker = null;
				IsLoaded = true;
				MessageBox.Show(Module.bx<string>(2405540742u) + Environment.NewLine + Environment.NewLine + Module.cc<string>(1004710991u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(1095892351u) + Environment.NewLine + ex.Message, Module.bx<string>(2383078758u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			return;
		}
		RefreshTimer.Stop();
		DiskCheckBox2.Checked = false;
		MonitorWorker = null;
		IsLoaded = true;
		MessageBox.Show(Module.bz<string>(400950893u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(2419579482u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(1095892351u) + Environment.NewLine + e.Error.Message, Module.bx<string>(2383078758u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}

	private void ReadCpuLoad(object sender, DoWorkEventArgs e)
	{
		// The reading is clamped to 0–100 before being inverted. For example, 30 gives 70, and 130
		// clamps to 100 and gives 0.
		Counter66 = 100 - ClampToRange((int)GetNextValue(MemoryCounter), 0, 100);
		DeviceWorker = null;
	}

	private void ShowCpuLoad(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetProgressValue(MemoryHistory, Counter66);
				CpuLoadLabel.Text = GetProgressValue(MemoryHistory).ToString() + Module.bz<string>(4236692726u);
			}
			catch (Exception ex)
			{
				// This pipeline halts on PollTimer and records the halt in IsVisibleState.
				PollTimer.Stop();
				DiskCheckBox1.Checked = false;
				DeviceWorker = null;
				IsVisibleState = true;
				MessageBox.Show(Module.cc<string>(1608496555u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(3294782872u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(3345374153u) + Environment.NewLine + ex.Message, Module.ca<string>(4084167377u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			return;
		}
		PollTimer.Stop();
		DiskCheckBox1.Checked = false;
		DeviceWorker = null;
		IsVisibleState = true;
		MessageBox.Show(Module.cb<string>(98844691u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(1603111911u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(3345374153u) + Environment.NewLine + e.Error.Message, Module.cc<string>(721146663u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}

	private void ReadTemperature(object sender, DoWorkEventArgs e)
	{
		// The sensor's hardware is updated before the sensor is read, so the value reflects this
		// pass.
		UpdateHardware(GetSensorHardware(CpuTemperatureSensor));
		float? val = GetSensorValue(CpuTemperatureSensor);
		float num = 100f;
		// Only a present value below 100 is used. A null reading or one of 100 or more stores 100,
		// and 72.6 stores 72.
		if (val.GetValueOrDefault() < num & val.HasValue)
		{
			Counter67 = (int)GetSensorValue(CpuTemperatureSensor).Value;
		}
		else
		{
			Counter67 = 100;
		}
		ExportWorker = null;
	}

	private void ShowTemperature(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetProgressValue(LicenseHistory, Counter67);
				// When ListCheckBox is checked, both temperature labels show the Celsius value
				// converted by LevelConverter and truncated to int; otherwise they show Celsius
				// directly.
				if (IsChecked(ListCheckBox))
				{
					CpuInfoLabel3.Text = ((int)LevelConverter.CelsiusToFahrenheit(Counter67)).ToString() + Module.bz<string>(192431191u);
					LicenseLabel2.Text = ((int)LevelConverter.CelsiusToFahrenheit(Counter67)).ToString() + Module.bx<string>(214537000u);
					LicenseLabel1.Text = Module.ca<string>(3189876225u);
				}
				else
				{
					CpuInfoLabel3.Text = Counter67 + Module.bz<string>(1773193817u);
					LicenseLabel2.Text = Counter67 + Module.cc<string>(3241414175u);
					LicenseLabel1.Text = Module.ca<string>(1082694923u);
				}
				// At 65 or above the picture box shows a resource image, and below 65 it is
				// cleared, so the image follows each new sample.
				if (Counter67 >= 65)
				{
					CpuPreviewPictureBox.Image = (Image)AppResources.ckf;
				}
				else
				{
					CpuPreviewPictureBox.Image = null;
				}
			}
			catch (Exception)
			{
				// This pipeline halts on AnimationTimer and records the halt in IsEnabledState.
				AnimationTimer.Stop();
				DiskCheckBox3.Checked = false;
				ExportWorker = null;
				IsEnabledState = true;
				MessageBox.Show(Module.bx<string>(2377463262u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(2449221553u), Module.ca<string>(4162862184u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
			return;
		}
		AnimationTimer.Stop();
		DiskCheckBox3.Checked = false;
		ExportWorker = null;
		IsEnabledState = true;
		MessageBox.Show(Module.bz<string>(1315779509u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(2369040018u), Module.cc<string>(704029576u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
	}

	private void CheckWmiAccess(object sender, DoWorkEventArgs e)
	{
		// The connectivity result is stored in IsCapturing2, and the worker field is cleared like
		// the others.
		IsCapturing2 = IsInternetAvailable();
		SearchWorker = null;
	}
}
