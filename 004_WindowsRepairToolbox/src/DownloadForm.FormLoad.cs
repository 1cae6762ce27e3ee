/*
 * Runs the main window's load sequence on the UI thread. Each step raises ProgressForm's
 * progress value, from 5 to 100, updates its caption and details, and pumps the message loop so
 * the display repaints. Most system-query steps run only while CountdownForm.IsCountdownActive is
 * false; when it is true, the first block instead disables or hides the monitoring controls and
 * their timers. Each step has its own try/catch, so a failure shows a message box or is swallowed
 * and the next step still runs. Saved settings come back through LoadGlobalSetting, which leaves
 * its result in the shared settingValue field, and versions through LoadConfig into
 * configSection. The method then parses an XML feed into downloadUrl and currentVersion, may offer
 * an update, starts the timers whose flags are clear, and finally handles an optional startup-path
 * file with a prompt and a directory delete.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Ionic.Zip;
using System.Xml;
using System.Drawing.Printing;
using System.Drawing;
using System.Net.NetworkInformation;
using AForge.Video;
using AForge.Video.DirectShow;
using RichTextBoxPrintCtrl;
using Microsoft.VisualBasic;
using System.Xml.Serialization;
using OpenHardwareMonitor.Hardware;
using System.Resources;
using System.Runtime;
using System.Media;
using System.Reflection.Emit;
using BCrypt.Net;
using System.Drawing.Imaging;
using System.Net.Sockets;

public partial class DownloadForm : Form
{
	/// <summary>
	/// The whole handler blocks the UI thread, and queued paint and input messages get through only
	/// at the ProcessEvents and DoEvents calls, so a slow WMI query, external command or feed
	/// request delays the window's first usable state.
	/// </summary>
	private void OnFormLoad(object sender, System.EventArgs e)
	{
		// When IsCountdownActive is set, the sensor, disk, filter and chart controls are made inert
		// and their timers are stopped before anything else runs. The later blocks guarded by the
		// same flag are skipped, so nothing in this method fills or re-enables these controls.
		if (CountdownForm.IsCountdownActive)
		{
			SetControlEnabled(CameraFlipCheckBox, false);
			SetControlEnabled(FilterApplyButton, false);
			SetControlEnabled(FilterClearButton, false);
			SetControlEnabled(ListSortCheckBox, false);
			SetTimerEnabled(SensorPollTimer, false);
			SetControlVisible(VoltageLabel, false);
			SetControlEnabled(CameraMirrorCheckBox, false);
			SetControlEnabled(LogSizeLabel, false);
			SetControlVisible(LogCountLabel, false);
			SetControlVisible(DiskStatusLabel, false);
			SetControlEnabled(MoboTempLabel, false);
			SetCheckBoxChecked(DiskEnabledCheckBox, false);
			SetTimerEnabled(ClockTimer, false);
			SetCheckBoxChecked(ShowGridCheckBox, false);
			SetControlEnabled(CameraStatusLabel, false);
			SetControlVisible(CpuLoadLabel, false);
			SetCheckBoxChecked(ShowPointsCheckBox, false);
			SetControlEnabled(ShowPointsCheckBox, false);
			// CameraStatusLabel gets text here and is made visible again further down, so it is
			// the one control in this group left showing, although it stays disabled.
			SetControlText(CameraStatusLabel, Module.br<string>(537204488u));
			SetControlVisible(PowerLabel, false);
			SetControlEnabled(GpuTempLabel, false);
			SetControlEnabled(DiskEnabledCheckBox, false);
			SetCheckBoxChecked(ShowLegendCheckBox, false);
			SetControlEnabled(ShowLegendCheckBox, false);
			SetControlEnabled(FilterTextBox, false);
			SetControlEnabled(AlarmSetButton, false);
			SetControlEnabled(CpuTempLabel, false);
			SetControlVisible(StatusLabel, false);
			SetControlEnabled(HddTempLabel, false);
			SetControlVisible(ProxyPortLabel, false);
			SetControlVisible(NetLoadLabel, false);
			SetControlEnabled(FanLabel, false);
			SetControlVisible(RamLoadLabel, false);
			SetControlVisible(MemoryLabel, false);
			SetControlVisible(DiskWriteLabel, false);
			SetTimerEnabled(AlarmCheckTimer, false);
			SetTimerEnabled(UiRefreshTimer, false);
			SetControlEnabled(ShowGridCheckBox, false);
			SetControlVisible(CameraStatusLabel, true);
			SetTimerEnabled(AlertTimer, false);
			SetCheckBoxChecked(SmoothLinesCheckBox, false);
			SetControlEnabled(SmoothLinesCheckBox, false);
			SetCheckBoxChecked(ListSortCheckBox, false);
			SetControlVisible(CpuLabel, false);
			SetControlVisible(CounterValueLabel, false);
		}
		// Every step rereads IsCountdownActive instead of testing it once at the top, so if the flag
		// changes while messages are pumped, all later guarded steps are skipped.
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				// The caption and details are set before the blocking query starts, so the user
				// can see which step is running while the window cannot respond.
				ProgressForm.ProgressValue = 5;
				ProgressForm.StatusText = Module.br<string>(3205626727u);
				ProgressForm.TitleSuffix = Module.bo<string>(3204425783u);
				ProcessEvents();
				// The enumerator is walked through the wrapper helpers, and the using blocks
				// dispose it, its collection and the searcher even when a property read throws
				// partway through.
				using (ManagementObjectSearcher searcher = CreateManagementSearcherWithScope(Module.bq<string>(1800321399u), Module.bp<string>(3160261841u)))
				using (ManagementObjectCollection results = GetManagementObjects(searcher))
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetManagementEnumerator(results))
				{
					while (MoveNextManagement(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetManagementCurrent(enumerator);
						// Only objects where this property is present update PowerLabel; if
						// several objects qualify, the last one enumerated leaves its value in the
						// label.
						if (GetManagementProperty(managementObject, Module.bo<string>(804139618u)) != null)
						{
							SetControlText(PowerLabel, ObjectToText(GetManagementProperty(managementObject, Module.br<string>(69691301u))));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The error is shown to the user, but the load does not stop; control falls
				// through to the next guarded step.
				ShowMessageBox(JoinStrings(new string[] { Module.bo<string>(3987489304u), GetNewLine(), GetNewLine(), Module.bo<string>(2446910063u), GetNewLine(), GetNewLine(), GetExceptionMessage(ex) }), Module.bq<string>(1750243804u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 10;
				ProgressForm.StatusText = Module.bo<string>(2118355974u);
				ProgressForm.TitleSuffix = Module.bn<string>(2472628394u);
			}
			catch (Exception)
			{
			}
			try
			{
				// The progress update and the message pump are wrapped separately, so a failure in
				// either can never prevent the worker call that follows.
				ProcessEvents();
			}
			catch (Exception)
			{
			}
			EnsureCpuWorker();
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 15;
				ProgressForm.StatusText = Module.bq<string>(2510368329u);
				ProgressForm.TitleSuffix = Module.br<string>(358014243u);
			}
			catch (Exception)
			{
			}
			try
			{
				ProcessEvents();
			}
			catch (Exception)
			{
			}
			EnsureTemperatureWorker();
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 20;
				ProgressForm.StatusText = Module.bn<string>(656161927u);
				ProgressForm.TitleSuffix = Module.bo<string>(601540872u);
				ProcessEvents();
				using (ManagementObjectSearcher searcher = CreateManagementSearcherWithScope(Module.bp<string>(442732085u), Module.br<string>(1611240393u)))
				using (ManagementObjectCollection results = GetManagementObjects(searcher))
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetManagementEnumerator(results))
				{
					while (MoveNextManagement(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetManagementCurrent(enumerator);
						// A value that will not parse as a double skips that object silently, and
						// the label keeps whatever text it had before.
						if (double.TryParse(ObjectToString(GetManagementProperty(managementObject, Module.bn<string>(3608215333u))), out double byteCount))
						{
							// Byte counts up to 1024 MiB are shown in MiB with the first suffix
							// and larger ones in GiB with the second. For example, 536870912 bytes
							// gives 512 and stays in MiB, while 8589934592 gives 8192 MiB, which
							// is over the limit, so it is shown as 8.
							if (DoubleToInt32(byteCount / 1048576.0) <= 1024)
							{
								CpuLoadLabel.Text = (DoubleToInt32(byteCount / 1048576.0)).ToString() + Module.bq<string>(839886494u);
							}
							else
							{
								// Convert.ToInt32 rounds to the nearest integer, with halves going
								// to the even number, so 1610612736 bytes (1.5 GiB) displays as 2.
								CpuLoadLabel.Text = (Convert.ToInt32(byteCount / 1073741824.0)).ToString() + Module.bo<string>(4138992448u);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(Module.bo<string>(3178877982u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(2936758388u) + Environment.NewLine + Environment.NewLine + ex.Message, Module.bq<string>(3048359316u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 25;
				ProgressForm.StatusText = Module.bq<string>(4152595727u);
				ProgressForm.TitleSuffix = Module.br<string>(3299821007u);
			}
			catch (Exception)
			{
			}
			try
			{
				System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception)
			{
			}
			EnsureMemoryWorker();
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 30;
				ProgressForm.StatusText = Module.bq<string>(151662722u);
				ProgressForm.TitleSuffix = Module.br<string>(3740915573u);
			}
			catch (Exception)
			{
			}
			try
			{
				System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception)
			{
			}
			EnsureDiskWorker();
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 35;
				ProgressForm.StatusText = Module.bo<string>(1813566024u);
				ProgressForm.TitleSuffix = Module.bo<string>(1485011935u);
				System.Windows.Forms.Application.DoEvents();
				// RunProcessAndScan runs on its own thread, and this step waits for it for at most
				// 20 seconds. The Join result and isBusy3 choose one of three paths: a timeout, a
				// finished run with isBusy3 false that shows a warning icon and tooltip, or a
				// finished run with isBusy3 true that goes on to the detection below.
				Thread thread = new Thread(RunProcessAndScan);
				thread.Start();
				if (!(thread.Join(System.TimeSpan.FromSeconds(20.0))))
				{
					// After a timeout, none of the camera or disk labels are touched in this step.
					thread.Abort();
				}
				else if (!(isBusy3))
				{
					string cameraTip = Module.bq<string>(911787247u);
					toolTip.SetToolTip(CameraStatusLabel, cameraTip);
					toolTip.SetToolTip(CameraPictureBox, cameraTip);
					CameraStatusLabel.Visible = true;
					CameraPictureBox.Image = Resources.WarningIcon;
				}
				else
				{
					ProgressForm.ProgressValue = 40;
					ProgressForm.StatusText = Module.bn<string>(1918968799u);
					ProgressForm.TitleSuffix = Module.bn<string>(2126295750u);
					System.Windows.Forms.Application.DoEvents();
					CameraPictureBox.Image = null;
					// Legacy Windows and the Vista RTM release skip the external command entirely
					// and get a fixed pair of label texts.
					if (IsWindowsXpOr2003() || IsWindowsVista())
					{
						CameraStatusLabel.Visible = true;
						CameraStatusLabel.Text = Module.bo<string>(3907278577u);
						DiskReadLabel.Visible = true;
						DiskReadLabel.Text = Module.bq<string>(3364216765u);
					}
					else
					{
						try
						{
							// Starts the external command with no window and with its standard
							// output redirected, then reads that output one line at a time. The
							// first line that holds either marker sets both labels and ends the
							// scan. If the process cannot start or its output cannot be read, the
							// exception is swallowed and DiskReadLabel stays empty.
							using (Process process = Process.Start(new ProcessStartInfo
							{
								CreateNoWindow = true,
								UseShellExecute = false,
								FileName = Module.bp<string>(3987316932u),
								Arguments = Module.bn<string>(2274724026u),
								RedirectStandardOutput = true
							}))
							{
								using (StreamReader streamReader = process.StandardOutput)
								{
									// currentLine is a class member rather than a local, so the
									// last line read stays in it after this loop ends.
									while ((currentLine = streamReader.ReadLine()) != null)
									{
										if (currentLine.Contains(Module.bp<string>(2707944649u)))
										{
											CameraStatusLabel.Visible = true;
											CameraStatusLabel.Text = Module.bo<string>(3907278577u);
											DiskReadLabel.Visible = true;
											DiskReadLabel.Text = Module.bn<string>(981286228u);
											break;
										}
										if (currentLine.Contains(Module.bo<string>(1433916333u)))
										{
											CameraStatusLabel.Visible = true;
											CameraStatusLabel.Text = Module.br<string>(537204488u);
											DiskReadLabel.Visible = true;
											DiskReadLabel.Text = Module.bp<string>(1567852433u);
											break;
										}
									}
									streamReader.Close();
								}
								process.Close();
							}
						}
						catch (Exception)
						{
						}
					}
					// The log-file fallback runs only when no earlier branch put text into
					// DiskReadLabel. The legacy branch always fills the label, so this fallback
					// only ever follows the external command.
					if (DiskReadLabel.Text == "")
					{
						try
						{
							// The file is looked up under the root of the system drive; for
							// example, a SystemDirectory of C:\Windows\system32 gives C:\ as the
							// base.
							if (System.IO.File.Exists(System.IO.Path.GetPathRoot(Environment.SystemDirectory) + Module.bn<string>(3518685732u)))
							{
								using (StreamReader logReader = new StreamReader(System.IO.Path.GetPathRoot(Environment.SystemDirectory) + Module.bp<string>(911834447u)))
								{
									// The stopwatch caps the scan at about five seconds. The time
									// check comes after the two marker tests, so a match on the
									// line that crosses the limit still sets the labels.
									Stopwatch stopwatch = new Stopwatch();
									stopwatch.Start();
									string logLine;
									while ((logLine = logReader.ReadLine()) != null)
									{
										if (logLine.Contains(Module.br<string>(1061013130u)))
										{
											CameraStatusLabel.Visible = true;
											CameraStatusLabel.Text = Module.bq<string>(554812803u);
											DiskReadLabel.Visible = true;
											DiskReadLabel.Text = Module.br<string>(3955722754u);
											break;
										}
										if (logLine.Contains(Module.bn<string>(3410310965u)) || logLine.Contains(Module.bp<string>(1395908677u)))
										{
											CameraStatusLabel.Visible = true;
											CameraStatusLabel.Text = Module.br<string>(537204488u);
											DiskReadLabel.Visible = true;
											DiskReadLabel.Text = Module.bn<string>(3104031830u);
											break;
										}
										if (stopwatch.ElapsedMilliseconds > 5000)
										{
											break;
										}
									}
									stopwatch.Stop();
									logReader.Close();
								}
							}
						}
						catch (Exception)
						{
						}
					}
				}
				// This runs after whichever camera path was taken, the timeout included, but it is
				// skipped if anything earlier in this try block threw.
				if (isCheckingUpdate)
				{
					GpuTempLabel.Text = Module.bo<string>(218900390u);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 45;
				ProgressForm.StatusText = Module.bp<string>(3207897398u);
				ProgressForm.TitleSuffix = Module.br<string>(3737457360u);
			}
			catch (Exception)
			{
			}
			try
			{
				System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception)
			{
			}
			EnsureLoadWorker();
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 50;
				ProgressForm.StatusText = Module.bo<string>(1001963911u);
				ProgressForm.TitleSuffix = Module.br<string>(92651709u);
				System.Windows.Forms.Application.DoEvents();
				// Lists the DirectShow video input devices into the videoDevices field and their
				// names into PrinterComboBox. SelectedIndex is set back to 0 after each add, so
				// the first device ends up selected; with no devices, the list stays empty and no
				// index is set.
				videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
				foreach (FilterInfo filterInfo in videoDevices)
				{
					PrinterComboBox.Items.Add(filterInfo.Name);
					PrinterComboBox.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 55;
				ProgressForm.StatusText = Module.bq<string>(1417837792u);
				ProgressForm.TitleSuffix = Module.br<string>(3905167401u);
				System.Windows.Forms.Application.DoEvents();
				// Builds deviceId from a prefix plus one WMI property. A result equal to the
				// compared text is replaced by a fallback, and if several objects match, the last
				// one wins. Failures are swallowed, and deviceId keeps its previous value.
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bp<string>(442732085u), Module.bq<string>(2350018260u)))
				using (ManagementObjectCollection results = searcher.Get())
				foreach (ManagementObject managementObject in results)
				{
					if (managementObject[Module.bq<string>(2005906374u)] != null)
					{
						deviceId = Module.br<string>(1975360985u) + managementObject[Module.bo<string>(1987626178u)].ToString();
						if (deviceId == Module.bq<string>(3748288962u))
						{
							deviceId = Module.bq<string>(557558077u);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 60;
				ProgressForm.StatusText = Module.br<string>(3590425838u);
				ProgressForm.TitleSuffix = Module.bn<string>(2828353496u);
				System.Windows.Forms.Application.DoEvents();
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bn<string>(4131244002u), Module.bq<string>(2350018260u)))
				using (ManagementObjectCollection results = searcher.Get())
				foreach (ManagementObject managementObject in results)
				{
					if (managementObject[Module.bq<string>(1955828779u)] != null)
					{
						// The comparison uses the same prefix text, so an empty property value
						// leaves hostNameText equal to the bare prefix, and it is replaced by the
						// fallback text.
						hostNameText = Module.br<string>(1298780719u) + managementObject[Module.br<string>(2866748432u)].ToString();
						if (hostNameText == Module.br<string>(1298780719u))
						{
							hostNameText = Module.bp<string>(1427665715u);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 65;
				ProgressForm.StatusText = Module.bq<string>(335424539u);
				ProgressForm.TitleSuffix = Module.bo<string>(1456473343u);
				System.Windows.Forms.Application.DoEvents();
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.br<string>(2361336420u), Module.bp<string>(1474394621u)))
				using (ManagementObjectCollection results = searcher.Get())
				foreach (ManagementObject managementObject in results)
				{
					if (managementObject[Module.bo<string>(2088033720u)] != null)
					{
						// Uses the same prefix-then-fallback pattern as the host name step, so an
						// empty property value makes domainText take the fallback text.
						domainText = Module.bo<string>(16301644u) + managementObject[Module.bn<string>(3549286533u)].ToString();
						if (domainText == Module.bo<string>(16301644u))
						{
							domainText = Module.bp<string>(2692972781u);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 70;
				ProgressForm.StatusText = Module.br<string>(2148811128u);
				ProgressForm.TitleSuffix = Module.bo<string>(242664529u);
				System.Windows.Forms.Application.DoEvents();
				// Every Get() call runs the WMI query again, so the three loops below each receive
				// a fresh result set from the same searcher.
				using (ManagementObjectSearcher osSearcher = new ManagementObjectSearcher(Module.bp<string>(442732085u), Module.bo<string>(344855733u)))
				{
					using (ManagementObjectCollection pathResults = osSearcher.Get())
					foreach (ManagementObject pathObject in pathResults)
					{
						if (pathObject[Module.bq<string>(2005906374u)] != null)
						{
							importPath = pathObject[Module.bp<string>(2333206750u)].ToString();
						}
					}
					using (ManagementObjectCollection routingResults = osSearcher.Get())
					foreach (ManagementObject routingObject in routingResults)
					{
						if (routingObject[Module.br<string>(1954682466u)] != null)
						{
							routingText = routingObject[Module.br<string>(1954682466u)].ToString();
						}
					}
					using (ManagementObjectCollection dateResults = osSearcher.Get())
					foreach (ManagementObject dateObject in dateResults)
					{
						if (dateObject[Module.bp<string>(1380936809u)] != null)
						{
							// The first eight characters are split as year (0 to 3), month (4 to 5)
							// and day (6 to 7) and joined with separator texts. A value shorter than
							// eight characters makes Substring throw, the catch swallows it, and
							// languageCode keeps its previous value; importPath and routingText are
							// already set by then.
							string dateText = dateObject[Module.bq<string>(2443742171u)].ToString();
							string year = dateText.Substring(0, 4);
							string month = dateText.Substring(4, 2);
							string day = dateText.Substring(6, 2);
							languageCode = year + Module.bq<string>(4186124759u) + month + Module.bp<string>(1818282133u) + day;
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 75;
				ProgressForm.StatusText = Module.bp<string>(3177047011u);
				ProgressForm.TitleSuffix = Module.br<string>(3354940138u);
				System.Windows.Forms.Application.DoEvents();
				string releaseId64 = "";
				// The OS name gets a suffix that depends on bitness. When the name holds a marker,
				// a release value is read from the registry, with an empty string as the default
				// when the value name is absent.
				if (Environment.Is64BitOperatingSystem)
				{
					StatusLabel.Text = GetWmiPropertyValue() + Module.bn<string>(1139106962u);
					if (StatusLabel.Text.Contains(Module.br<string>(3958004643u)))
					{
						try
						{
							// Registry.GetValue returns null when the key itself does not exist;
							// the following ToString then throws, the exception is swallowed, and
							// the release text stays empty, so nothing is appended.
							releaseId64 = Registry.GetValue(Module.bp<string>(694068436u), Module.br<string>(4125714684u), "").ToString();
						}
						catch (Exception)
						{
						}
						if (releaseId64 != "")
						{
							if (StatusLabel.Text.Contains(Module.bo<string>(1303186537u)))
							{
								StatusLabel.Text = StatusLabel.Text.Replace(Module.br<string>(313198992u), "");
							}
							StatusLabel.Text = StatusLabel.Text + Module.bp<string>(3302261861u) + releaseId64 + Module.br<string>(3643263080u);
						}
					}
				}
				else
				{
					StatusLabel.Text = GetWmiPropertyValue() + Module.bq<string>(1533384861u);
					string releaseId32 = "";
					if (StatusLabel.Text.Contains(Module.bp<string>(1052927816u)))
					{
						try
						{
							releaseId32 = Registry.GetValue(Module.bo<string>(368619872u), Module.br<string>(4125714684u), "").ToString();
						}
						catch (Exception)
						{
						}
						if (releaseId32 != "")
						{
							if (StatusLabel.Text.Contains(Module.bq<string>(1877496747u)))
							{
								StatusLabel.Text = StatusLabel.Text.Replace(Module.bn<string>(2946150846u), "");
							}
							StatusLabel.Text = StatusLabel.Text + Module.bp<string>(3302261861u) + releaseId32 + Module.bp<string>(1724824321u);
						}
					}
				}
				// This last substitution applies to the text from both the 64-bit branch and the
				// 32-bit branch.
				if (StatusLabel.Text.Contains(Module.br<string>(1445812241u)))
				{
					StatusLabel.Text = StatusLabel.Text.Replace(Module.bn<string>(1129684379u), Module.br<string>(119070330u));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 80;
				ProgressForm.StatusText = Module.bq<string>(1999475095u);
				ProgressForm.TitleSuffix = Module.br<string>(3931586022u);
				System.Windows.Forms.Application.DoEvents();
				// The date comes from GetRegistryTimestamp for the local machine name, formatted
				// with the current culture's short date pattern.
				LogCountLabel.Text = ReadRegistryTimestamp(Environment.MachineName).ToShortDateString() + Module.bq<string>(2931655563u);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 85;
				ProgressForm.StatusText = Module.br<string>(2484231210u);
				ProgressForm.TitleSuffix = Module.br<string>(1581363559u);
				System.Windows.Forms.Application.DoEvents();
				// The first NextValue result is thrown away, and the second sample is taken as a
				// number of seconds.
				diskCounter.NextValue();
				System.TimeSpan uptime = System.TimeSpan.FromSeconds(diskCounter.NextValue());
				// The elapsed time is subtracted from the current time. For example, 3600 seconds
				// read at 14:00 shows a start time of 13:00 on today's date.
				DiskStatusLabel.Text = System.DateTime.Now.Subtract(uptime).ToShortDateString() + Module.bn<string>(2701133563u) + System.DateTime.Now.Subtract(uptime).ToShortTimeString();
			}
			catch (Exception ex)
			{
				MessageBox.Show(Module.bo<string>(2697613620u) + Environment.NewLine + Environment.NewLine + Module.br<string>(3825911538u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(2388389981u) + Environment.NewLine + ex.Message, Module.bn<string>(2128628802u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}
		// From this point the steps run whether or not IsCountdownActive is set, unless they test the
		// flag themselves.
		try
		{
			ProgressForm.ProgressValue = 90;
			ProgressForm.StatusText = Module.bp<string>(1350086422u);
			ProgressForm.TitleSuffix = Module.bp<string>(209994206u);
			System.Windows.Forms.Application.DoEvents();
			if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.br<string>(2546266767u)))
			{
				Image filterImage;
				// The image is copied into a new Bitmap before the using block disposes the one
				// loaded from disk, so the picture box does not keep the file locked. The icon is
				// loaded only when this image file exists.
				using (Bitmap img = new Bitmap(System.Windows.Forms.Application.StartupPath + Module.br<string>(2546266767u)))
				{
					filterImage = new Bitmap(img);
				}
				FilterIconPictureBox.Image = filterImage;
				Icon = new Icon(System.Windows.Forms.Application.StartupPath + Module.bn<string>(3165263557u));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			// LoadGlobalSetting leaves its result in the shared settingValue field, and each block
			// below reads that field right away. Reordering these calls would make one block see
			// another block's value.
			LoadGlobalSetting(Module.bn<string>(903542387u));
			if (settingValue != Module.br<string>(831267532u))
			{
				// With IsCountdownActive set, a suffix is added to the stored title. The text box
				// mirrors the window title and gets black text, in place of the grey placeholder
				// colour set in the catch below.
				if (CountdownForm.IsCountdownActive)
				{
					this.Text = settingValue + Module.bp<string>(2787337244u);
				}
				else
				{
					this.Text = settingValue;
				}
				FilterTextBox.Text = this.Text;
				FilterTextBox.ForeColor = System.Drawing.Color.Black;
			}
			else if (CountdownForm.IsCountdownActive)
			{
				FilterTextBox.Text = Module.br<string>(348815928u);
				this.Text = Module.bo<string>(2469467073u);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			// On failure the text box goes back to grey placeholder text, and both it and the
			// window title get default texts chosen by IsCountdownActive.
			FilterTextBox.ForeColor = System.Drawing.Color.LightGray;
			if (CountdownForm.IsCountdownActive)
			{
				FilterTextBox.Text = Module.bo<string>(2469467073u);
				this.Text = Module.bo<string>(2469467073u);
			}
			else
			{
				FilterTextBox.Text = Module.br<string>(831267532u);
				this.Text = Module.bn<string>(2227580986u);
			}
		}
		try
		{
			LoadGlobalSetting(Module.bo<string>(1578284829u));
			// The port is restored only when the stored value differs from the compared default
			// text.
			if (settingValue != Module.br<string>(2110912303u))
			{
				ServerPortTextBox.ForeColor = System.Drawing.Color.Black;
				ServerPortTextBox.Text = settingValue;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			LoadGlobalSetting(Module.bp<string>(858758984u));
			// This block and the next ones only ever set a checkbox to checked. When the stored
			// value does not match, the checkbox keeps its designer default.
			if (settingValue == Module.bo<string>(3348794279u))
			{
				CameraMirrorCheckBox.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			LoadGlobalSetting(Module.bo<string>(1501641426u));
			if (settingValue == Module.bp<string>(1765206670u))
			{
				AutoStartEnabledCheckBox.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			LoadGlobalSetting(Module.bn<string>(3954547977u));
			if (settingValue == Module.bn<string>(1744635951u))
			{
				AutoStartDelayCheckBox.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			LoadGlobalSetting(Module.bp<string>(1311982827u));
			if (settingValue == Module.bn<string>(1744635951u))
			{
				AutoStartHiddenCheckBox.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			LoadGlobalSetting(Module.bq<string>(1140352064u));
			if (settingValue == Module.bp<string>(1765206670u))
			{
				ListSortCheckBox.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			ProgressForm.ProgressValue = 95;
			ProgressForm.StatusText = Module.bq<string>(2406527134u);
			ProgressForm.TitleSuffix = Module.bq<string>(492088603u);
			try
			{
				System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception)
			{
			}
		}
		catch (Exception)
		{
		}
		// RefreshFileList and the disk worker below sit outside any try block and run regardless
		// of IsCountdownActive.
		RefreshFileList();
		try
		{
			ProgressForm.ProgressValue = 96;
			ProgressForm.StatusText = Module.bo<string>(2192008586u);
			ProgressForm.TitleSuffix = Module.bp<string>(3162075143u);
			try
			{
				System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception)
			{
			}
		}
		catch (Exception)
		{
		}
		EnsureConnectionWorker();
		ProgressForm.ProgressValue = 97;
		ProgressForm.StatusText = Module.bp<string>(225872725u);
		ProgressForm.TitleSuffix = Module.bp<string>(3974158366u);
		try
		{
			System.Windows.Forms.Application.DoEvents();
		}
		catch (Exception)
		{
		}
		DownloadUpdate();
		try
		{
			LoadConfig(Module.bo<string>(1534900408u));
			NotifyTitleLabel.Text = Version.Parse(configSection).ToString();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		// The update check runs only when both remote checks pass; otherwise the user gets the
		// message in the final else branch.
		if (IsUrlReachable(Module.bp<string>(3864822035u)) && CanLoadXmlDocument(Module.br<string>(2037396542u)))
		{
			bool updateFeedRejected = false;
			try
			{
				configReader = new XmlTextReader(Module.br<string>(2037396542u));
				// With no resolver, the reader does not fetch external DTDs or entities referenced
				// by the feed.
				configReader.XmlResolver = null;
				configReader.MoveToContent();
				string elementName = "";
				// The root element name must match. The loop then remembers the name of the last
				// element it opened and assigns each text node according to that name, so a later
				// duplicate element overwrites an earlier value.
				if (configReader.NodeType == XmlNodeType.Element && configReader.Name == Module.bq<string>(1374191476u))
				{
					while (configReader.Read())
					{
						if (configReader.NodeType == XmlNodeType.Element)
						{
							elementName = configReader.Name;
						}
						else if (configReader.NodeType == XmlNodeType.Text && configReader.HasValue)
						{
							if (elementName == Module.bn<string>(1268690072u))
							{
								downloadUrl = configReader.Value;
							}
							else if (elementName == Module.bn<string>(1476017023u))
							{
								// Version text that does not parse throws, the empty catch ends
								// the read, and any downloadUrl or currentVersion already set
								// stays in place.
								currentVersion = new Version(configReader.Value);
							}
						}
					}
				}
				else
				{
					if (configReader != null)
					{
						configReader.Close();
					}
					MessageBox.Show(Module.bp<string>(241751244u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(3704642646u), Module.bn<string>(1673921391u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					// A feed with the wrong root element sets this flag, which skips both the
					// version comparison and the second feed. The finally block still runs and
					// closes the reader.
					updateFeedRejected = true;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (configReader != null)
				{
					configReader.Close();
				}
			}
			if (!updateFeedRejected)
			{
				if (Assembly.GetExecutingAssembly().GetName().Version.CompareTo(currentVersion) < 0)
				{
					string updateTitle = Module.bp<string>(3193832181u);
					string updateMessage = Module.br<string>(884104774u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(3024384047u) + Environment.NewLine + Environment.NewLine + Module.br<string>(1534266419u);
					// Declining clears updateNotDeclined, which skips the second feed below. Accepting
					// when the file is missing does nothing here, and the load continues.
					if (DialogResult.Yes != System.Windows.Forms.MessageBox.Show(this, updateMessage, updateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						updateNotDeclined = false;
					}
					else if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bp<string>(2424851260u)))
					{
						try
						{
							LaunchInstaller(System.Windows.Forms.Application.StartupPath, Module.bn<string>(1843558010u));
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
						try
						{
							// Application.Exit returns to this method; the load ends here, since a
							// DoEvents later in the load would take the exit's quit message (under
							// Mono) and the program would go on. Killing the process is tried only
							// if Exit itself throws.
							System.Windows.Forms.Application.Exit();
							return;
						}
						catch (Exception)
						{
							try
							{
								System.Diagnostics.Process.GetCurrentProcess().Kill();
							}
							catch (Exception)
							{
							}
						}
					}
				}
				if (updateNotDeclined)
				{
					// This second feed is parsed the same way as the first and again overwrites
					// downloadUrl and currentVersion.
					if (IsUrlReachable(Module.bq<string>(1781243515u)) && CanLoadXmlDocument(Module.bn<string>(3551649710u)))
					{
						bool mirrorFeedValid = true;
						try
						{
							configReader = new XmlTextReader(Module.bq<string>(1781243515u));
							configReader.XmlResolver = null;
							configReader.MoveToContent();
							string mirrorElementName = "";
							if (configReader.NodeType == XmlNodeType.Element && configReader.Name == Module.br<string>(2840329811u))
							{
								while (configReader.Read())
								{
									if (configReader.NodeType == XmlNodeType.Element)
									{
										mirrorElementName = configReader.Name;
									}
									else if (configReader.NodeType == XmlNodeType.Text && configReader.HasValue)
									{
										if (mirrorElementName == Module.br<string>(186845989u))
										{
											downloadUrl = configReader.Value;
										}
										else if (mirrorElementName == Module.bo<string>(649645683u))
										{
											currentVersion = new Version(configReader.Value);
										}
									}
								}
							}
						}
						catch (Exception)
						{
							mirrorFeedValid = false;
						}
						finally
						{
							if (configReader != null)
							{
								configReader.Close();
							}
						}
						try
						{
							LoadConfig(Module.bn<string>(1605600133u));
							// Version's != operator compares values, so any difference between the
							// stored version and the feed version, higher or lower, starts
							// OnDownloadButtonClick.
							if (mirrorFeedValid && Version.Parse(configSection) != currentVersion)
							{
								OnDownloadButtonClick(sender, e);
							}
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
					}
					else
					{
						MessageBox.Show(Module.bo<string>(3352938136u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(3704642646u), Module.bq<string>(463834166u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
		}
		else
		{
			MessageBox.Show(Module.bo<string>(3352938136u) + Environment.NewLine + Environment.NewLine + Module.br<string>(1681297941u), Module.bp<string>(366966094u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		try
		{
			ProgressForm.ProgressValue = 98;
			ProgressForm.StatusText = Module.br<string>(665839380u);
			ProgressForm.TitleSuffix = Module.bp<string>(2709757951u);
			System.Windows.Forms.Application.DoEvents();
			System.DateTime today = System.DateTime.Now;
			// The label text ends with the current year. If this throws, a fixed fallback text is
			// used.
			ShutdownTimeLabel.Text = Module.bq<string>(1093019743u) + today.Year.ToString();
		}
		catch (Exception)
		{
			try
			{
				ShutdownTimeLabel.Text = Module.bo<string>(3751000980u);
			}
			catch (Exception)
			{
			}
		}
		try
		{
			LoadConfig(Module.bo<string>(1578284829u));
			// fileName2 is read as it stands after LoadConfig. If building the text or
			// setting the tooltip throws, a shorter fallback tooltip without it is set.
			toolTip.SetToolTip(DownloadUpdateButton, Module.bp<string>(1460329404u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(445452038u) + Environment.NewLine + Module.bq<string>(2857225489u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(85810399u) + fileName2 + Module.bo<string>(2460548763u));
		}
		catch (Exception)
		{
			try
			{
				toolTip.SetToolTip(DownloadUpdateButton, Module.bo<string>(1679268904u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(445452038u) + Environment.NewLine + Module.bn<string>(3334900176u));
			}
			catch (Exception)
			{
			}
		}
		ZoomToolComboBox.SelectedItem = Module.bo<string>(1348931153u);
		try
		{
			// The first line is read without byte-order-mark detection. Any line other than the
			// compared text, including null for an empty file, checks CameraFlipCheckBox; a
			// missing file raises an exception that is shown in a message box.
			using (StreamReader reader = new StreamReader(System.Windows.Forms.Application.StartupPath + Module.bp<string>(358806235u), detectEncodingFromByteOrderMarks: false))
			{
				if (reader.ReadLine() != Module.bq<string>(4033362653u))
				{
					reader.Close();
					CameraFlipCheckBox.Checked = true;
				}
				else
				{
					reader.Close();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			// The two tooltip texts differ only by operating system bitness.
			if (Environment.Is64BitOperatingSystem)
			{
				toolTip.SetToolTip(AdapterRestartButton, Module.br<string>(2695580178u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(111358200u) + Environment.NewLine + Module.bq<string>(1258644407u) + Environment.NewLine + Module.bn<string>(4124154471u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(451168028u) + Environment.NewLine + Module.bq<string>(3417039634u) + Environment.NewLine + Module.bp<string>(2601328271u));
			}
			else
			{
				toolTip.SetToolTip(AdapterRestartButton, Module.bp<string>(3928336111u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(3517194824u) + Environment.NewLine + Module.bn<string>(2524437538u) + Environment.NewLine + Module.br<string>(3634064765u) + Environment.NewLine + Environment.NewLine + Module.br<string>(2789774458u) + Environment.NewLine + Module.bn<string>(156674653u) + Environment.NewLine + Module.bo<string>(1403594079u));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			if (ServerPortTextBox.Text != Module.bn<string>(2385431845u))
			{
				ServerPortTextBox.ForeColor = System.Drawing.Color.Black;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		// Each monitoring timer is gated by its own flag, so when one flag is set, only that timer
		// stays off. None of these timers start while IsCountdownActive is set.
		if (!(CountdownForm.IsCountdownActive))
		{
			try
			{
				ProgressForm.ProgressValue = 100;
				ProgressForm.StatusText = Module.bo<string>(3727236841u);
				ProgressForm.TitleSuffix = Module.bp<string>(711760257u);
				try
				{
					System.Windows.Forms.Application.DoEvents();
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
			}
			if (!temperatureFailed)
			{
				AlertTimer.Enabled = true;
			}
			if (!cpuFailed)
			{
				SensorPollTimer.Enabled = true;
			}
			if (!memoryFailed)
			{
				UiRefreshTimer.Enabled = true;
			}
			if (!loadFailed)
			{
				ClockTimer.Enabled = true;
			}
			if (!diskFailed)
			{
				AlarmCheckTimer.Enabled = true;
			}
		}
		// ShutdownTimer depends only on isUpgrading, and AutoStartTimer always starts, both
		// whatever IsCountdownActive says.
		if (!isUpgrading)
		{
			ShutdownTimer.Enabled = true;
		}
		AutoStartTimer.Enabled = true;
		// The final prompt and directory removal happen only when this file exists in the startup
		// path; otherwise the load ends here.
		if (!System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bq<string>(2081709085u)))
		{
			return;
		}
		try
		{
			if (System.Windows.Forms.MessageBox.Show(Module.bp<string>(1633179811u) + Environment.NewLine + Environment.NewLine + Module.br<string>(1819131148u) + Environment.NewLine + Environment.NewLine + Module.br<string>(177647674u), Module.bo<string>(2967937459u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				Process.Start(System.Windows.Forms.Application.StartupPath + Module.bn<string>(561905972u));
				System.DateTime waitStart = System.DateTime.Now;
				// Keeps pumping messages with 1 ms sleeps for about three seconds after starting
				// the process, and only then removes the directory.
				while (System.DateTime.Now.Subtract(waitStart).Seconds < 3)
				{
					System.Windows.Forms.Application.DoEvents();
					Thread.Sleep(1);
				}
				// Both answers delete a directory tree recursively. Any failure, such as a file
				// still in use, is shown in a message box.
				Directory.Delete(System.Windows.Forms.Application.StartupPath + Module.bo<string>(2007822993u), true);
			}
			else
			{
				Directory.Delete(System.Windows.Forms.Application.StartupPath + Module.bn<string>(531275046u), true);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
