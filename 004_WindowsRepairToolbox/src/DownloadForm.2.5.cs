/*
 * Runs start-up for the form as a fixed series of stages, most of which first report a percentage,
 * status text and title suffix to ProgressForm and let pending window messages run. When
 * AppConfig.CompactMode is set, a group of controls and timers is switched off and every
 * system-query stage is skipped. Otherwise labels and fields are filled from WMI queries, the
 * registry, a performance counter, video input devices and a child process, and several background
 * workers are initialized. In both modes it then reads files from the startup folder, checks two
 * XML documents for a newer version, restores saved check box states and starts timers according
 * to state flags. Most stages have their own try/catch, so a failing stage either shows a message
 * or is ignored and the next one still runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AForge.Video.DirectShow;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Everything here runs synchronously in one call. The Application.DoEvents calls between
	/// stages let pending window messages, such as repaints of the progress form, be handled
	/// meanwhile. The stages must keep their order, because later ones read fields set earlier: the
	/// update section relies on AppVersion and IsEnabledFlag, and the timer section reuses the
	/// flags that gate the settings restore.
	/// </summary>
	private void HandleFormLoad(object sender, EventArgs e)
	{
		// In compact mode the listed labels and panels are hidden, the check boxes are unchecked
		// or disabled, and the five timers RefreshTimer, AnimationTimer, NetworkTimer, UpdateTimer
		// and PollTimer are stopped. Those timers are re-enabled only inside a !CompactMode block
		// at the end, so in this mode they stay off.
		if (AppConfig.CompactMode)
		{
			SetVisible(SensorValueLabel, false);
			SetVisible(SensorNameLabel, false);
			SetTimerEnabled(RefreshTimer, false);
			SetChecked(DiskCheckBox2, false);
			SetControlEnabled(ImageActionButton2, false);
			SetControlEnabled(ImageTextBox, false);
			SetControlEnabled(StatusCheckBox1, false);
			SetControlEnabled(StatusCheckBox2, false);
			SetControlEnabled(DiskCheckBox4, false);
			SetControlEnabled(ListCheckBox, false);
			SetVisible(LayoutPanel5, false);
			SetVisible(LayoutPanel7, false);
			SetVisible(LayoutPanel8, false);
			SetVisible(LayoutPanel4, false);
			SetTimerEnabled(AnimationTimer, false);
			SetControlEnabled(NetworkCheckBox2, false);
			SetControlEnabled(ImageActionButton1, false);
			SetVisible(CpuLoadLabel, false);
			SetChecked(NetworkCheckBox2, false);
			SetControlEnabled(DiskCheckBox1, false);
			SetVisible(LayoutPanel2, false);
			SetTimerEnabled(NetworkTimer, false);
			SetTimerEnabled(UpdateTimer, false);
			SetChecked(DiskCheckBox4, false);
			SetChecked(DiskCheckBox3, false);
			SetControlEnabled(DiskCheckBox3, false);
			SetChecked(ListCheckBox, false);
			SetTimerEnabled(PollTimer, false);
			SetVisible(LicenseLabel2, false);
			SetControlEnabled(NetworkActionButton1, false);
			SetVisible(LayoutPanel1, false);
			SetControlEnabled(DiskCheckBox2, false);
			SetChecked(DiskCheckBox1, false);
			SetVisible(LayoutPanel3, false);
		}
		// Stage at 5 percent. The helpers build a searcher, run it and return an enumerator. Each
		// result whose property is non-null writes that value to CpuInfoLabel4, so when several
		// objects come back the last one wins.
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 5;
				ProgressForm.StatusText = Module.ca<string>(2516779936u);
				ProgressForm.TitleSuffix = Module.bz<string>(2191744657u);
				ProcessPendingEvents();
				ManagementObjectCollection.ManagementObjectEnumerator wmiEnumerator = GetWmiEnumerator(RunWmiQuery(CreateWmiSearcherForScope(Module.ca<string>(653322595u), Module.cc<string>(1125320345u))));
				try
				{
					while (MoveNextWmi(wmiEnumerator))
					{
						ManagementObject wmiObject = (ManagementObject)(object)GetCurrentWmiObject(wmiEnumerator);
						if (GetWmiProperty(wmiObject, Module.bz<string>(2107672258u)) != null)
						{
							SetControlText(CpuInfoLabel4, ObjectToText(GetWmiProperty(wmiObject, Module.bz<string>(2107672258u))));
						}
					}
				}
				finally
				{
					// Releasing the enumerator in finally frees its WMI resources even when a
					// property read throws partway through the loop.
					if (wmiEnumerator != null)
					{
						DisposeResource(wmiEnumerator);
					}
				}
			}
			catch (Exception ex)
			{
				// A failure here shows fixed text followed by the exception message, and the
				// handler then carries on with the next stage.
				ShowMessage(ConcatStrings(new string[] { Module.ca<string>(3000408088u), GetNewLine(), GetNewLine(), Module.bz<string>(3345374153u), GetNewLine(), GetNewLine(), GetExceptionMessage(ex) }), Module.bx<string>(3445477541u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		// This stage and those at 15, 25, 30 and 45 percent share one pattern. The progress update
		// and the message pump each swallow their own exceptions, but the worker initializer is
		// called outside any try, so an exception from it leaves the whole handler.
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 10;
				ProgressForm.StatusText = Module.ca<string>(3810274778u);
				ProgressForm.TitleSuffix = Module.cb<string>(4034222837u);
			}
			catch (Exception)
			{
			}
			try
			{
				ProcessPendingEvents();
			}
			catch (Exception)
			{
			}
			InitializeSensorWorker();
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 15;
				ProgressForm.StatusText = Module.bz<string>(2211932109u);
				ProgressForm.TitleSuffix = Module.bx<string>(3428631053u);
			}
			catch (Exception)
			{
			}
			try
			{
				ProcessPendingEvents();
			}
			catch (Exception)
			{
			}
			InitializeExportWorker();
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 20;
				ProgressForm.StatusText = Module.cc<string>(362635530u);
				ProgressForm.TitleSuffix = Module.bz<string>(2773606268u);
				ProcessPendingEvents();
				// Stage at 20 percent. Each result's property is turned into text and parsed as a
				// byte count. A value that does not parse as a double is skipped and leaves the
				// label unchanged.
				ManagementObjectCollection.ManagementObjectEnumerator wmiEnumerator = GetWmiEnumerator(RunWmiQuery(CreateWmiSearcherForScope(Module.cb<string>(3373783069u), Module.cb<string>(2989927274u))));
				try
				{
					double sizeInBytes;
					while (wmiEnumerator.MoveNext())
					{
						if (double.TryParse(ConvertToText(GetWmiProperty((ManagementObject)(object)GetCurrentWmiObject(wmiEnumerator), Module.ca<string>(566988248u))), out sizeInBytes))
						{
							// 1048576 is 1024*1024, so the first division gives mebibytes. Up to
							// 1024 of them, that number is shown; above that, the byte count is
							// divided by 1073741824 (1024^3) instead. Example: 536870912 bytes
							// gives 512 with the first suffix, while 8589934592 bytes gives 8192,
							// which is over the limit, so 8 is shown with the second suffix. The
							// last parsed result overwrites earlier ones.
							if (ConvertToInt(sizeInBytes / 1048576.0) <= 1024)
							{
								CpuValueLabel8.Text = ConvertToInt(sizeInBytes / 1048576.0).ToString() + Module.cb<string>(3343282406u);
							}
							else
							{
								CpuValueLabel8.Text = Convert.ToInt32(sizeInBytes / 1073741824.0).ToString() + Module.bx<string>(3403361321u);
							}
						}
					}
				}
				finally
				{
					if (wmiEnumerator != null)
					{
						wmiEnumerator.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(Module.ca<string>(4293902930u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(3345374153u) + Environment.NewLine + Environment.NewLine + ex.Message, Module.bx<string>(3372476093u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 25;
				ProgressForm.StatusText = Module.ca<string>(1459369515u);
				ProgressForm.TitleSuffix = Module.ca<string>(1783698168u);
			}
			catch (Exception)
			{
			}
			try
			{
				Application.DoEvents();
			}
			catch (Exception)
			{
			}
			InitializeMonitorWorker();
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 30;
				ProgressForm.StatusText = Module.bz<string>(1213031094u);
				ProgressForm.TitleSuffix = Module.ca<string>(1135040862u);
			}
			catch (Exception)
			{
			}
			try
			{
				Application.DoEvents();
			}
			catch (Exception)
			{
			}
			InitializeScanWorker();
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 35;
				ProgressForm.StatusText = Module.bz<string>(1660351676u);
				ProgressForm.TitleSuffix = Module.ca<string>(825991289u);
				Application.DoEvents();
				// Stage at 35 percent. RunProcessAndCapture runs on its own thread and gets at
				// most 20 seconds. If Join times out, the thread is aborted and neither the
				// IsPrimary branch nor the checks below run, so the status controls keep their
				// current state.
				Thread captureThread = new Thread(new ThreadStart(RunProcessAndCapture));
				captureThread.Start();
				if (!captureThread.Join(TimeSpan.FromSeconds(20.0)))
				{
					captureThread.Abort();
				}
				else if (!IsPrimary)
				{
					// The thread finished but IsPrimary is false, so StatusLabel and
					// StatusPictureBox get the same tooltip, and the label is shown with the
					// resource image.
					string statusToolTip = Module.bz<string>(987646531u);
					HelpToolTip.SetToolTip(StatusLabel, statusToolTip);
					HelpToolTip.SetToolTip(StatusPictureBox, statusToolTip);
					StatusLabel.Visible = true;
					StatusPictureBox.Image = (Image)AppResources.ckf;
				}
				else
				{
					ProgressForm.ProgressValue = 40;
					ProgressForm.StatusText = Module.bz<string>(2901376162u);
					ProgressForm.TitleSuffix = Module.cb<string>(1177920121u);
					Application.DoEvents();
					// The image is cleared first, so on the newer-Windows path the picture box
					// ends up empty; only the older-Windows branch sets it again.
					StatusPictureBox.Image = null;
					// On IsLegacyWindows or IsWindowsVista, both the child process and the log
					// file are skipped, and fixed status text is shown with the resource image.
					if (IsLegacyWindows() || IsWindowsVista())
					{
						StatusLabel.Visible = true;
						StatusLabel.Text = Module.bx<string>(4230723258u);
						NetworkLabel4.Visible = true;
						StatusPictureBox.Image = (Image)AppResources.ckf;
					}
					else
					{
						try
						{
							// The child process starts without a window, and UseShellExecute is
							// false because .NET requires that for RedirectStandardOutput. Each
							// output line is checked for two markers, and a later matching line
							// overwrites the texts set by an earlier one. Any failure, such as the
							// program not starting, is ignored so the log-file fallback can still
							// run.
							using (Process process = Process.Start(new ProcessStartInfo
							{
								CreateNoWindow = true,
								UseShellExecute = false,
								FileName = Module.bz<string>(2417129220u),
								Arguments = Module.bz<string>(3348696744u),
								RedirectStandardOutput = true
							}))
							{
								using (StreamReader output = process.StandardOutput)
								{
									string line;
									// ReadLine returns null at end of stream, which ends the loop,
									// so CurrentStatusText is left null afterwards.
									while ((CurrentStatusText = line = output.ReadLine()) != null)
									{
										if (CurrentStatusText.Contains(Module.bx<string>(3150664001u)))
										{
											StatusLabel.Visible = true;
											StatusLabel.Text = Module.cc<string>(875990191u);
											NetworkLabel4.Visible = true;
											NetworkLabel4.Text = Module.bx<string>(1010199723u);
										}
										else if (CurrentStatusText.Contains(Module.bz<string>(3150270768u)))
										{
											StatusLabel.Visible = true;
											StatusLabel.Text = Module.ca<string>(3581829897u);
											NetworkLabel4.Visible = true;
											NetworkLabel4.Text = Module.cc<string>(2917137216u);
										}
									}
									output.Close();
								}
								process.Close();
							}
						}
						catch (Exception)
						{
						}
						// The log file is read only when the process output left NetworkLabel4
						// with empty text, so a match from the process takes precedence.
						if (NetworkLabel4.Text == "")
						{
							try
							{
								// GetPathRoot reduces the system directory to its drive root
								// (C:\Windows\system32 gives C:\), and the looked-up relative path
								// is appended to that.
								string logPath = Path.GetPathRoot(Environment.SystemDirectory) + Module.bz<string>(1569508142u);
								if (File.Exists(logPath))
								{
									using (StreamReader reader = new StreamReader(logPath))
									{
										Stopwatch stopwatch = new Stopwatch();
										stopwatch.Start();
										string line;
										// Lines are scanned in order. The first marker test wins
										// over the other two on the same line, and any match stops
										// the reading.
										while ((line = reader.ReadLine()) != null)
										{
											if (line.Contains(Module.cb<string>(1761588730u)))
											{
												StatusLabel.Visible = true;
												StatusLabel.Text = Module.cc<string>(875990191u);
												NetworkLabel4.Visible = true;
												NetworkLabel4.Text = Module.ca<string>(1069715250u);
												break;
											}
											if (line.Contains(Module.bx<string>(4177376046u)) || line.Contains(Module.bz<string>(2911469888u)))
											{
												StatusLabel.Visible = true;
												StatusLabel.Text = Module.cc<string>(875990191u);
												NetworkLabel4.Visible = true;
												NetworkLabel4.Text = Module.bz<string>(664773252u);
												break;
											}
											// The time check comes after the marker tests on each
											// line. A large file is therefore given up after about
											// 5 seconds of scanning even with no match, leaving
											// the labels unchanged.
											if (stopwatch.ElapsedMilliseconds > 5000L)
											{
												break;
											}
										}
										stopwatch.Stop();
										reader.Close();
									}
								}
							}
							catch (Exception)
							{
							}
						}
					}
				}
				// This runs after whichever branch above was taken, the timeout case included, so
				// IsFirstRun alone decides CpuValueLabel5.
				if (IsFirstRun)
				{
					CpuValueLabel5.Text = Module.cb<string>(1649060297u);
				}
			}
			catch (Exception ex)
			{
				// Any error in this stage shows only the bare exception message.
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 45;
				ProgressForm.StatusText = Module.cc<string>(2968488477u);
				ProgressForm.TitleSuffix = Module.bz<string>(3170458220u);
			}
			catch (Exception)
			{
			}
			try
			{
				Application.DoEvents();
			}
			catch (Exception)
			{
			}
			InitializeDeviceWorker();
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 50;
				ProgressForm.StatusText = Module.bx<string>(1105663155u);
				ProgressForm.TitleSuffix = Module.ca<string>(1063985595u);
				Application.DoEvents();
				// Stage at 50 percent. AForge lists the DirectShow video input devices, which are
				// kept in VideoDevices. Each name is added to CpuSourceComboBox and SelectedIndex
				// is reset to 0 after every add, so the first device ends up selected. With no
				// devices the loop does nothing and nothing is selected.
				VideoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
				foreach (FilterInfo device in VideoDevices)
				{
					CpuSourceComboBox.Items.Add(device.Name);
					CpuSourceComboBox.SelectedIndex = 0;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 55;
				ProgressForm.StatusText = Module.ca<string>(1712642901u);
				ProgressForm.TitleSuffix = Module.cc<string>(3572274041u);
				Application.DoEvents();
				// Stage at 55 percent. For each result whose checked property is non-null,
				// ValueText15 becomes a prefix plus a second property, and one specific result
				// string is swapped for a replacement. If the read property is null, ToString
				// throws and the empty catch leaves ValueText15 at its last value.
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.ca<string>(653322595u), Module.bz<string>(560513401u));
				foreach (ManagementObject wmiObject in searcher.Get())
				{
					if (wmiObject[Module.cb<string>(3891193741u)] != null)
					{
						ValueText15 = Module.cb<string>(2073929977u) + wmiObject[Module.bx<string>(2157644932u)].ToString();
						if (ValueText15 == Module.bx<string>(2177299168u))
						{
							ValueText15 = Module.cb<string>(2422028498u);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 60;
				ProgressForm.StatusText = Module.bx<string>(1069162431u);
				ProgressForm.TitleSuffix = Module.ca<string>(3817914318u);
				Application.DoEvents();
				// Stage at 60 percent: same shape as the previous stage, but with its own scope,
				// query and keys, writing ValueText16.
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.cc<string>(2831551781u), Module.bx<string>(14372906u));
				foreach (ManagementObject wmiObject in searcher.Get())
				{
					if (wmiObject[Module.bz<string>(2057203628u)] != null)
					{
						ValueText16 = Module.ca<string>(2196271053u) + wmiObject[Module.ca<string>(1710733016u)].ToString();
						if (ValueText16 == Module.bz<string>(580700853u))
						{
							ValueText16 = Module.bz<string>(3180551946u);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 65;
				ProgressForm.StatusText = Module.bz<string>(3409259100u);
				ProgressForm.TitleSuffix = Module.cb<string>(1147419458u);
				Application.DoEvents();
				// Stage at 65 percent: same shape again, this time for ValueText17. Failures in
				// these three stages are silent.
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bx<string>(2213799892u), Module.bx<string>(3187164725u));
				foreach (ManagementObject wmiObject in searcher.Get())
				{
					if (wmiObject[Module.bx<string>(4278454974u)] != null)
					{
						ValueText17 = Module.ca<string>(576537673u) + wmiObject[Module.ca<string>(3412980973u)].ToString();
						if (ValueText17 == Module.bx<string>(4275647226u))
						{
							ValueText17 = Module.bx<string>(3198395717u);
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 70;
				ProgressForm.StatusText = Module.cb<string>(2651302972u);
				ProgressForm.TitleSuffix = Module.bz<string>(3288134388u);
				Application.DoEvents();
				// Stage at 70 percent. One searcher is reused and its query runs three times
				// through Get(), one pass per field. Each of ValueText18, ValueText19 and
				// ValueText20 takes its value from the last result that has the property.
				ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.ca<string>(653322595u), Module.bx<string>(3187164725u));
				foreach (ManagementObject wmiObject in searcher.Get())
				{
					if (wmiObject[Module.bx<string>(2157644932u)] != null)
					{
						ValueText18 = wmiObject[Module.bx<string>(2157644932u)].ToString();
					}
				}
				foreach (ManagementObject wmiObject in searcher.Get())
				{
					if (wmiObject[Module.bx<string>(2290532811u)] != null)
					{
						ValueText19 = wmiObject[Module.bx<string>(2290532811u)].ToString();
					}
				}
				foreach (ManagementObject wmiObject in searcher.Get())
				{
					if (wmiObject[Module.ca<string>(3103931400u)] != null)
					{
						// The text is handled as a WMI datetime string. Characters 0-3, 4-5 and
						// 6-7 become year, month and day, joined with the looked-up separator. A
						// string shorter than eight characters makes Substring throw, which the
						// empty catch absorbs, leaving ValueText20 unchanged.
						string dateText = wmiObject[Module.cb<string>(291384484u)].ToString();
						string year = dateText.Substring(0, 4);
						string month = dateText.Substring(4, 2);
						string day = dateText.Substring(6, 2);
						ValueText20 = year + Module.cb<string>(173599440u) + month + Module.cb<string>(173599440u) + day;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 75;
				ProgressForm.StatusText = Module.bz<string>(3735454970u);
				ProgressForm.TitleSuffix = Module.cc<string>(2310928918u);
				Application.DoEvents();
				string registryText = "";
				// Stage at 75 percent. The label gets GetWmiValue() plus a suffix chosen by OS
				// bitness. When the result contains a marker, a registry value is read and, if
				// non-empty, shown in the label's tooltip after a prefix.
				if (Environment.Is64BitOperatingSystem)
				{
					ProgressStatusLabel.Text = GetWmiValue() + Module.bx<string>(121991053u);
					if (ProgressStatusLabel.Text.Contains(Module.bz<string>(2161833u)))
					{
						try
						{
							// Registry.GetValue returns null when the key itself is absent, and
							// ToString on that throws. The inner catch then keeps registryText
							// empty, so no tooltip is set. A missing value name under an existing
							// key yields the "" default instead.
							registryText = Registry.GetValue(Module.bz<string>(1811631613u), Module.bx<string>(82682581u), "").ToString();
						}
						catch (Exception)
						{
						}
						if (registryText != "")
						{
							HelpToolTip.SetToolTip(ProgressStatusLabel, Module.bz<string>(146796588u) + registryText);
						}
					}
				}
				else
				{
					// The 32-bit path mirrors the 64-bit one, with its own suffix, marker, value
					// name and tooltip prefix.
					ProgressStatusLabel.Text = GetWmiValue() + Module.cb<string>(1494478976u);
					string registryTextAlt = "";
					if (ProgressStatusLabel.Text.Contains(Module.bx<string>(1193627066u)))
					{
						try
						{
							registryTextAlt = Registry.GetValue(Module.bz<string>(1811631613u), Module.ca<string>(1967826172u), "").ToString();
						}
						catch (Exception)
						{
						}
						if (registryTextAlt != "")
						{
							HelpToolTip.SetToolTip(ProgressStatusLabel, Module.cb<string>(3311742740u) + registryTextAlt);
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 80;
				ProgressForm.StatusText = Module.bx<string>(1171165082u);
				ProgressForm.TitleSuffix = Module.ca<string>(1724102211u);
				Application.DoEvents();
				// Stage at 80 percent: shows the date part of ReadRegistryTimestamp for this
				// machine in the current culture's short format, followed by a suffix.
				UpdateLabel1.Text = ReadRegistryTimestamp(Environment.MachineName).ToShortDateString() + Module.ca<string>(3589469437u);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 85;
				ProgressForm.StatusText = Module.ca<string>(2860207439u);
				ProgressForm.TitleSuffix = Module.cb<string>(2497760654u);
				Application.DoEvents();
				// Stage at 85 percent. The first NextValue result is thrown away and only the
				// second is used, since the first sample of a calculated counter has nothing to
				// compare against and returns 0. The value is taken as seconds and subtracted from
				// now: 7200 read at 14:00 gives 12:00 the same day.
				NetworkCounter.NextValue();
				TimeSpan uptime = TimeSpan.FromSeconds((double)NetworkCounter.NextValue());
				NetworkValueLabel.Text = DateTime.Now.Subtract(uptime).ToShortDateString() + Module.bz<string>(2850907532u) + DateTime.Now.Subtract(uptime).ToShortTimeString();
			}
			catch (Exception ex)
			{
				// A failure here shows three fixed text parts, then the exception message, under
				// its own caption.
				MessageBox.Show(Module.cc<string>(998232534u) + Environment.NewLine + Environment.NewLine + Module.ca<string>(1482288135u) + Environment.NewLine + Environment.NewLine + Module.cc<string>(1054429263u) + Environment.NewLine + ex.Message, Module.ca<string>(2936992361u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}
		// This and most later stages run in both modes. Stage at 90 percent: the file-backed
		// Bitmap is copied and disposed at the end of the using block, so GDI+ stops holding the
		// image file open while the copy stays in the picture box.
		try
		{
			ProgressForm.ProgressValue = 90;
			ProgressForm.StatusText = Module.bx<string>(228685477u);
			ProgressForm.TitleSuffix = Module.bx<string>(200607997u);
			Application.DoEvents();
			if (File.Exists(Application.StartupPath + Module.cb<string>(2733330742u)))
			{
				Image logo;
				using (Bitmap source = new Bitmap(Application.StartupPath + Module.cc<string>(1528704282u)))
				{
					logo = new Bitmap(source);
				}
				ImagePictureBox.Image = logo;
				Icon = new Icon(Application.StartupPath + Module.ca<string>(2938902246u));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		// The whole file content becomes the window title, with a suffix added in compact mode,
		// and ImageTextBox mirrors it in black. Without the file, only compact mode sets fallback
		// texts; otherwise the title stays as designed. On a read error the box turns light gray
		// and a mode-specific fallback text is used.
		try
		{
			if (File.Exists(Application.StartupPath + Module.cb<string>(1146380455u)))
			{
				using (StreamReader titleReader = new StreamReader(Application.StartupPath + Module.bz<string>(42536737u)))
				{
					if (AppConfig.CompactMode)
					{
						this.Text = titleReader.ReadToEnd() + Module.bx<string>(209031241u);
					}
					else
					{
						this.Text = titleReader.ReadToEnd();
					}
					titleReader.Close();
				}
				ImageTextBox.Text = this.Text;
				ImageTextBox.ForeColor = Color.Black;
			}
			else if (AppConfig.CompactMode)
			{
				ImageTextBox.Text = Module.cc<string>(3498960225u);
				this.Text = Module.ca<string>(3343835591u);
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ImageTextBox.ForeColor = Color.LightGray;
			if (AppConfig.CompactMode)
			{
				ImageTextBox.Text = Module.cb<string>(3352756625u);
				this.Text = Module.cb<string>(3352756625u);
			}
			else
			{
				ImageTextBox.Text = Module.cb<string>(1847834108u);
				this.Text = Module.bz<string>(2891282436u);
			}
		}
		// Each of two marker files in the startup folder checks its box, StatusCheckBox1 or
		// ListCheckBox. In compact mode this can re-check ListCheckBox after it was cleared at the
		// top, though it stays disabled.
		try
		{
			if (File.Exists(Application.StartupPath + Module.bz<string>(3456405139u)))
			{
				StatusCheckBox1.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			if (File.Exists(Application.StartupPath + Module.bx<string>(1487516883u)))
			{
				ListCheckBox.Checked = true;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			ProgressForm.ProgressValue = 95;
			ProgressForm.StatusText = Module.bz<string>(520138497u);
			ProgressForm.TitleSuffix = Module.cc<string>(3765407466u);
			try
			{
				Application.DoEvents();
			}
			catch (Exception)
			{
			}
		}
		catch (Exception)
		{
		}
		// RefreshFiles runs outside any try, so an exception from it leaves the handler before the
		// update check.
		RefreshFiles();
		try
		{
			ProgressForm.ProgressValue = 96;
			ProgressForm.StatusText = Module.cc<string>(3428069143u);
			ProgressForm.TitleSuffix = Module.cc<string>(2948948656u);
			try
			{
				Application.DoEvents();
			}
			catch (Exception)
			{
			}
		}
		catch (Exception)
		{
		}
		// InitializeSearchWorker is not guarded either, and neither is the 97 percent progress
		// update that follows it.
		InitializeSearchWorker();
		ProgressForm.ProgressValue = 97;
		ProgressForm.StatusText = Module.cc<string>(357790062u);
		ProgressForm.TitleSuffix = Module.bz<string>(3900277177u);
		try
		{
			Application.DoEvents();
		}
		catch (Exception)
		{
		}
		try
		{
			// ConfigValueFive is parsed right after LoadConfig and shown in Version's normalized
			// form. An empty or malformed value makes Version.Parse throw, which shows the
			// message.
			LoadConfig(Module.bx<string>(3376207564u));
			Version configVersion = Version.Parse(ConfigValueFive);
			ViewLabel5.Text = configVersion.ToString();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		// The update check runs only when both UrlContains and TryFetchUrl succeed; otherwise the
		// else message is shown. XmlResolver is set to null so that no external resources
		// referenced by the document are fetched. The root element name must match. Each text node
		// is then assigned to the most recently opened element, filling AppVersion or DeviceName.
		if (UrlContains(Module.ca<string>(2612663708u)) && TryFetchUrl(Module.cb<string>(1730049064u)))
		{
			bool updateFileValid = true;
			try
			{
				string updateUrl = Module.cc<string>(1032466708u);
				XmlReader = new XmlTextReader(updateUrl);
				XmlReader.XmlResolver = null;
				XmlReader.MoveToContent();
				string elementName = "";
				if (XmlReader.NodeType == XmlNodeType.Element && XmlReader.Name == Module.bz<string>(3671570023u))
				{
					while (XmlReader.Read())
					{
						if (XmlReader.NodeType == XmlNodeType.Element)
						{
							elementName = XmlReader.Name;
						}
						else if (XmlReader.NodeType == XmlNodeType.Text && XmlReader.HasValue)
						{
							if (elementName == Module.bz<string>(284660208u))
							{
								// Malformed version text makes new Version throw. The empty catch
								// absorbs that while updateFileValid stays true, so the comparison
								// below uses whatever AppVersion held at that moment.
								AppVersion = new Version(XmlReader.Value);
							}
							else if (elementName == Module.ca<string>(3113480825u))
							{
								DeviceName = XmlReader.Value;
							}
						}
					}
				}
				else
				{
					// A wrong root closes the reader, shows an explanation and clears
					// updateFileValid, which skips both the version comparison and the secondary
					// check.
					XmlReader.Close();
					MessageBox.Show(Module.cc<string>(2254732189u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(1751069257u), Module.bx<string>(1013931194u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					updateFileValid = false;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (XmlReader != null)
				{
					XmlReader.Close();
				}
			}
			if (updateFileValid)
			{
				// CompareTo is negative only when the running assembly's version is lower than
				// AppVersion. Against a null AppVersion it is positive, so no prompt appears.
				if (Assembly.GetExecutingAssembly().GetName().Version.CompareTo(AppVersion) < 0)
				{
					string updateMessage = Module.bx<string>(3157203220u) + Environment.NewLine + Environment.NewLine + Module.cc<string>(3870532722u) + Environment.NewLine + Module.bx<string>(3103856008u);
					string updateCaption = Module.ca<string>(3357204786u);
					// Yes starts the looked-up target and calls Application.Exit, falling back to
					// killing the current process if Exit throws. Application.Exit returns to this
					// method, so the remaining steps still run. No clears IsEnabledFlag, which
					// skips the secondary check.
					if (DialogResult.Yes == MessageBox.Show(this, updateMessage, updateCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						Process.Start(Module.ca<string>(4084556899u));
						try
						{
							Application.Exit();
						}
						catch (Exception)
						{
							try
							{
								Process.GetCurrentProcess().Kill();
							}
							catch (Exception)
							{
							}
						}
					}
					else
					{
						IsEnabledFlag = false;
					}
				}
				if (IsEnabledFlag)
				{
					// The secondary check needs IsEnabledFlag and its own reachability test. It
					// parses another XML document the same way, overwriting AppVersion and
					// DeviceName. A wrong root shows no message and leaves secondaryFileValid
					// true; only an exception clears it.
					if (UrlContains(Module.bz<string>(4276941677u)) && TryFetchUrl(Module.ca<string>(2461003749u)))
					{
						bool secondaryFileValid = true;
						try
						{
							string secondaryUrl = Module.cb<string>(3056185211u);
							XmlReader = new XmlTextReader(secondaryUrl);
							XmlReader.XmlResolver = null;
							XmlReader.MoveToContent();
							string elementName = "";
							if (XmlReader.NodeType == XmlNodeType.Element && XmlReader.Name == Module.bx<string>(3384630808u))
							{
								while (XmlReader.Read())
								{
									if (XmlReader.NodeType == XmlNodeType.Element)
									{
										elementName = XmlReader.Name;
									}
									else if (XmlReader.NodeType == XmlNodeType.Text && XmlReader.HasValue)
									{
										if (elementName == Module.bz<string>(284660208u))
										{
											AppVersion = new Version(XmlReader.Value);
										}
										else if (elementName == Module.bx<string>(1025162186u))
										{
											DeviceName = XmlReader.Value;
										}
									}
								}
							}
						}
						catch (Exception)
						{
							secondaryFileValid = false;
						}
						finally
						{
							if (XmlReader != null)
							{
								XmlReader.Close();
							}
						}
						try
						{
							LoadConfig(Module.bz<string>(510044771u));
							// The != operator on Version compares by value, so the download starts
							// whenever the secondary file was read and the stored version differs from AppVersion, whether it is
							// older or newer. A malformed or null stored value makes Version.Parse
							// throw, and the error ends up in the message box.
							if (secondaryFileValid && Version.Parse(ConfigValueFive) != AppVersion)
							{
								StartDownload5();
							}
						}
						catch (Exception ex)
						{
							MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						}
					}
					else
					{
						// Shown when the secondary reachability test fails.
						MessageBox.Show(Module.bz<string>(1303748675u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(2702830079u), Module.cc<string>(2787626671u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
		}
		else
		{
			// Shown when the first reachability test fails. The later stages still run afterwards.
			MessageBox.Show(Module.cb<string>(496453909u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(1036393178u), Module.bz<string>(160212905u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		try
		{
			ProgressForm.ProgressValue = 98;
			ProgressForm.StatusText = Module.ca<string>(1163689137u);
			ProgressForm.TitleSuffix = Module.cb<string>(3209727529u);
			// Stage at 98 percent: ExtraLabel gets a prefix plus the current year. If that fails,
			// a fixed text is used instead.
			DateTime now = DateTime.Now;
			ExtraLabel.Text = string.Concat(Module.ca<string>(3758318361u), now.Year);
			Application.DoEvents();
		}
		catch (Exception)
		{
			try
			{
				ExtraLabel.Text = Module.bz<string>(3476466638u);
			}
			catch (Exception)
			{
			}
		}
		try
		{
			LoadConfig(Module.cb<string>(2590301646u));
			// The tooltip embeds targetPath between two texts and is built after LoadConfig. If
			// anything here throws, a shorter tooltip without the path replaces it.
			string licenseToolTip = Module.cb<string>(307154317u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(1070086154u) + Environment.NewLine + Module.bx<string>(4282186445u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(3604236532u) + targetPath + Module.cb<string>(884527312u);
			HelpToolTip.SetToolTip(LicenseActionButton3, licenseToolTip);
		}
		catch (Exception)
		{
			try
			{
				string fallbackToolTip = Module.bx<string>(3235820164u) + Environment.NewLine + Environment.NewLine + Module.ca<string>(108188601u) + Environment.NewLine + Module.ca<string>(3917617860u);
				HelpToolTip.SetToolTip(LicenseActionButton3, fallbackToolTip);
			}
			catch (Exception)
			{
			}
		}
		ToolbarComboBox.SelectedItem = Module.bz<string>(4051557114u);
		try
		{
			// The second argument turns off byte order mark detection. When the first line equals
			// the looked-up value, nothing changes. Any other first line, including null from an
			// empty file, checks StatusCheckBox2. A missing file throws, and the error is
			// reported.
			using (StreamReader stateReader = new StreamReader(Application.StartupPath + Module.cb<string>(2314756676u), false))
			{
				if (stateReader.ReadLine() == Module.cb<string>(4211970204u))
				{
					stateReader.Close();
				}
				else
				{
					stateReader.Close();
					StatusCheckBox2.Checked = true;
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		try
		{
			// The LinkActionButton9 tooltip is assembled from several lines; the first line and
			// some middle lines differ by OS bitness.
			if (Environment.Is64BitOperatingSystem)
			{
				HelpToolTip.SetToolTip(LinkActionButton9, Module.bx<string>(4054758857u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(2200150237u) + Environment.NewLine + Module.ca<string>(689610410u) + Environment.NewLine + Module.cc<string>(1685180799u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(577442676u) + Environment.NewLine + Module.bx<string>(792119102u) + Environment.NewLine + Module.ca<string>(3441629248u));
			}
			else
			{
				HelpToolTip.SetToolTip(LinkActionButton9, Module.ca<string>(935244256u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(2200150237u) + Environment.NewLine + Module.cb<string>(1391424762u) + Environment.NewLine + Module.ca<string>(3040515673u) + Environment.NewLine + Environment.NewLine + Module.cc<string>(1206060312u) + Environment.NewLine + Module.cb<string>(736241605u) + Environment.NewLine + Module.bz<string>(1377727348u));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		// Saved settings restore the option check boxes, two text boxes and the radio buttons.
		// Five boxes are restored only when their flag is false, using the same flags that gate
		// the timers at the end. The block shares one try, so the first failing assignment skips
		// the rest and shows the message.
		if (!AppConfig.CompactMode)
		{
			try
			{
				CpuOptionCheckBox12.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox18;
				CpuOptionCheckBox11.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox19;
				CpuOptionCheckBox10.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox20;
				CpuOptionCheckBox9.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox21;
				CpuOptionCheckBox8.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox22;
				CpuOptionCheckBox7.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox23;
				CpuOptionCheckBox6.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox24;
				CpuOptionCheckBox4.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox29;
				LicenseCheckBox6.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox26;
				NetworkCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox30;
				CpuOptionCheckBox5.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox31;
				CpuOptionCheckBox3.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox40;
				CpuOptionCheckBox2.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox39;
				CpuOptionCheckBox1.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox42;
				FormatCheckBox4.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox1;
				RestartCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox27;
				CreateShortcutCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox3;
				FormatCheckBox2.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox4;
				AutoStartCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox5;
				DownloadCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox10;
				ApplyCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox13;
				LicenseCheckBox1.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox11;
				LicenseCheckBox2.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox55;
				LicenseCheckBox3.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox57;
				LicenseCheckBox4.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox58;
				LicenseCheckBox5.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox59;
				CleanupCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox54;
				AboutCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox25;
				DeleteAfterCheckBox.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox28;
				PathTextBox.Text = RennoRa_RepairPack.Properties.Settings.Default.computer_id_tb;
				ServerTextBox2.Text = RennoRa_RepairPack.Properties.Settings.Default.email_recipient_tb;
				LegacyRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.a2cmd_quick_RB;
				NightlyRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.a2cmd_full_RB;
				BetaRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.Defrag_quick_RB;
				StableRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.Defrag_full_RB;
				if (!IsPaused)
				{
					DiskCheckBox4.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox45;
				}
				if (!IsEnabledState)
				{
					DiskCheckBox3.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox46;
				}
				if (!IsLoaded)
				{
					DiskCheckBox2.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox47;
				}
				if (!IsVisibleState)
				{
					DiskCheckBox1.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox48;
				}
				if (!IsSaved)
				{
					NetworkCheckBox2.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox7;
				}
				MirrorBRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.MSERT_quick_RB;
				MirrorARadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.MSERT_full_RB;
				ViewRadioButton6.Checked = RennoRa_RepairPack.Properties.Settings.Default.Vipre_quick_RB;
				ViewRadioButton5.Checked = RennoRa_RepairPack.Properties.Settings.Default.Vipre_full_RB;
			}
			catch (Exception ex)
			{
				MessageBox.Show(Module.ca<string>(198342718u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(3951156064u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(1505497242u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(227761754u) + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
		try
		{
			// ServerTextBox2 turns black only when its restored text differs from the looked-up
			// comparison string. Otherwise it keeps its designed color.
			if (ServerTextBox2.Text != Module.bx<string>(2803426972u))
			{
				ServerTextBox2.ForeColor = Color.Black;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
		if (!AppConfig.CompactMode)
		{
			try
			{
				ProgressForm.ProgressValue = 100;
				ProgressForm.StatusText = Module.ca<string>(944793681u);
				ProgressForm.TitleSuffix = Module.ca<string>(2967550521u);
				try
				{
					Application.DoEvents();
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
			}
			// Each timer stopped in compact mode is started here only when its flag is false:
			// AnimationTimer with IsEnabledState, UpdateTimer with IsPaused, RefreshTimer with
			// IsLoaded, PollTimer with IsVisibleState and NetworkTimer with IsSaved.
			if (!IsEnabledState)
			{
				AnimationTimer.Enabled = true;
			}
			if (!IsPaused)
			{
				UpdateTimer.Enabled = true;
			}
			if (!IsLoaded)
			{
				RefreshTimer.Enabled = true;
			}
			if (!IsVisibleState)
			{
				PollTimer.Enabled = true;
			}
			if (!IsSaved)
			{
				NetworkTimer.Enabled = true;
			}
		}
		// StatusTimer depends only on IsConnected and starts in either mode.
		if (!IsConnected)
		{
			StatusTimer.Enabled = true;
		}
		// When the marker file exists, the user is asked. Yes starts the looked-up program, pumps
		// messages for about 3 seconds, then deletes a directory tree. No deletes a directory tree
		// straight away. A deletion that throws, for example because a file is in use, is
		// reported.
		if (File.Exists(Application.StartupPath + Module.bx<string>(2769733996u)))
		{
			try
			{
				if (MessageBox.Show(Module.ca<string>(2318893215u) + Environment.NewLine + Environment.NewLine + Module.cb<string>(2021363867u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(3012281195u), Module.bz<string>(964010535u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					Process.Start(Application.StartupPath + Module.cc<string>(2853672285u));
					DateTime startTime = DateTime.Now;
					// TimeSpan.Seconds is the seconds component, which equals the whole elapsed
					// seconds while under a minute, so the loop ends after 3 full seconds.
					// Sleep(1) stops it from spinning at full speed between DoEvents calls.
					while (DateTime.Now.Subtract(startTime).Seconds < 3)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
					Directory.Delete(Application.StartupPath + Module.ca<string>(2395678137u), true);
				}
				else
				{
					Directory.Delete(Application.StartupPath + Module.cc<string>(3775256351u), true);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}
}
