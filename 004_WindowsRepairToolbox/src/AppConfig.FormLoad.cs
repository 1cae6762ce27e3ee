/*
 * Collects system details while the main window loads and reports progress on a shared loading
 * overlay, moving from 5 to 100 in fixed steps. Each step checks CountdownForm.IsCountdownActive, queries
 * WMI, the registry, a child process or local files, and writes the result into labels or into
 * fields that other code reads later. Every step has its own try/catch, so one failed query shows
 * a message or is skipped and loading goes on. It then restores saved settings through
 * LoadSetting/settingValue and ReadConfig/configValue and reads two remote XML feeds to compare
 * versions. It ends by starting the monitoring timers whose failure flags are clear.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
// The loading window that the start shows while this handler runs is ProgressForm.
using LoadingOverlay = ProgressForm;

	public partial class AppConfig : Form
	{
		private void OnFormLoad(object sender, EventArgs e)
		{
			// A single enumerator variable is reused by every WMI step; each step must dispose it
			// in its own finally block before the next step assigns it again.
			ManagementObjectCollection.ManagementObjectEnumerator enumerator;

			// When a stop has been requested, the monitoring controls, checkboxes and timers are
			// hidden or disabled first, and every later step guarded by the same flag is skipped.
			// The steps from the logo load onward run in both cases.
			if (CountdownForm.IsCountdownActive)
			{
				SetControlVisible(statusLabel2, false);
				SetEnabled(secondaryCheck, false);
				SetControlVisible(secondaryLabel, false);
				SetEnabled(memoryCheck, false);
				SetTimerEnabled(secondaryTimer, false);
				SetCheckBoxChecked(secondaryCheck, false);
				SetCheckBoxChecked(diskCheck, false);
				SetEnabled(titleCaptionLabel, false);
				SetEnabled(statusBox, false);
				SetEnabled(statusLabel4, false);
				SetControlVisible(diskLabel, false);
				SetEnabled(autoStartCheck, false);
				SetEnabled(ramCaptionLabel, false);
				SetControlVisible(ramSizeLabel, false);
				SetTimerEnabled(cpuTimer, false);
				SetControlVisible(installDateLabel, false);
				SetControlVisible(temperatureValueLabel, false);
				SetCheckBoxChecked(cpuCheck, false);
				SetEnabled(cpuCheck, false);
				SetEnabled(NextButton, false);
				SetEnabled(infoLabel, false);
				SetControlVisible(bootTimeLabel, false);
				SetEnabled(bootTimeCaption, false);
				SetTimerEnabled(memoryTimer, false);
				SetCheckBoxChecked(memoryCheck, false);
				SetEnabled(diskCheck, false);
				SetCheckBoxChecked(unitCheck, false);
				SetEnabled(unitCheck, false);
				SetControlVisible(cpuLabel, false);
				SetControlVisible(processorLabel, false);
				SetControlVisible(temperatureLabel, false);
				// The activation label is the one monitoring control left visible, but it is
				// disabled and shows fixed text instead of a queried state.
				SetControlText(activationLabel, Module.bp<string>(799847904u));
				SetControlVisible(activationLabel, true);
				SetEnabled(activationLabel, false);
				SetTimerEnabled(temperatureTimer, false);
				SetTimerEnabled(DelayTimer, false);
				SetCheckBoxChecked(temperatureCheck, false);
				SetEnabled(temperatureCheck, false);
				SetControlVisible(statusLabel, false);
				SetEnabled(installDateCaption, false);
				SetControlVisible(processLabel, false);
				SetEnabled(processCaption, false);
				SetControlVisible(memoryLabel, false);
				SetEnabled(backupCheck, false);
				SetEnabled(extraOptionCheck, false);
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					// Each step sets the progress value and both status strings before it does any
					// work, then pumps messages so the overlay repaints while the UI thread stays
					// busy loading.
					LoadingOverlay.ProgressValue = 5;
					LoadingOverlay.StatusText = Module.bm<string>(2817291598u);
					LoadingOverlay.TitleSuffix = Module.bm<string>(2726459627u);
					ProcessEvents();
					// The WMI query result is walked to the end. When several objects carry the
					// checked property, the last one decides the processor label text.
					enumerator = GetManagementEnumerator(GetManagementObjects(CreateManagementSearcherWithScope(Module.bo<string>(1031087065u), Module.bn<string>(1311012030u))));
					try
					{
						while (MoveNextManagement(enumerator))
						{
							ManagementObject processor = (ManagementObject)GetManagementCurrent(enumerator);
							if (GetManagementProperty(processor, Module.bp<string>(755171159u)) != null)
							{
								SetControlText(processorLabel, ObjectToString(GetManagementProperty(processor, Module.bm<string>(1446190480u))));
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							DisposeObject(enumerator);
						}
					}
				}
				catch (Exception ex)
				{
					// A failed processor query only warns the user; loading goes on with the label
					// left as it was.
					ShowMessageWithIcon(ConcatStrings(new string[] { Module.bp<string>(65316869u), GetNewLine(), GetNewLine(), Module.bn<string>(2103755880u), GetNewLine(), GetNewLine(), GetExceptionMessage(ex) }), Module.bp<string>(1802439409u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 10;
					LoadingOverlay.StatusText = Module.bo<string>(2748188996u);
					LoadingOverlay.TitleSuffix = Module.bm<string>(1542770153u);
				}
				catch (Exception)
				{
				}
				// Message pumping has its own empty catch, so a failure there never stops the
				// worker initialisation on the next line.
				try
				{
					ProcessEvents();
				}
				catch (Exception)
				{
				}
				// This call is outside any try block here, so an exception it lets escape ends the
				// rest of this load handler.
				StartCpuWorker();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 15;
					LoadingOverlay.StatusText = Module.bn<string>(1768129716u);
					LoadingOverlay.TitleSuffix = Module.bq<string>(2209888778u);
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
				StartTemperatureWorker();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 20;
					LoadingOverlay.StatusText = Module.bp<string>(3560319167u);
					LoadingOverlay.TitleSuffix = Module.bn<string>(2064861395u);
					ProcessEvents();
					// The memory query reuses the same WMI scope as the processor query, with a
					// different query string.
					enumerator = GetManagementEnumerator(GetManagementObjects(CreateManagementSearcherWithScope(Module.bo<string>(1031087065u), Module.bq<string>(3145367180u))));
					try
					{
						double capacity;
						while (enumerator.MoveNext())
						{
							// Values that fail double.TryParse are skipped without a message, and
							// the label keeps whatever an earlier object set.
							if (double.TryParse(ToStringValue(GetManagementProperty((ManagementObject)GetManagementCurrent(enumerator), Module.bo<string>(1584562694u))), out capacity))
							{
								// A value is shown in whole gigabytes only above 1024 MiB. For
								// example, 8589934592 bytes gives 8192 MiB, which is over 1024, so
								// the label shows 8 plus the unit suffix. 536870912 bytes gives
								// 512 MiB and is shown in megabytes; exactly 1024 MiB also stays
								// in megabytes.
								if (ToInt32(capacity / 1048576.0) > 1024)
								{
									// Convert.ToInt32 rounds to the nearest integer with ties to
									// even, so 12.5 GiB displays as 12 and 12.6 GiB as 13.
									ramSizeLabel.Text = Convert.ToInt32(capacity / 1073741824.0).ToString() + Module.bn<string>(2736113723u);
								}
								else
								{
									ramSizeLabel.Text = ToInt32(capacity / 1048576.0).ToString() + Module.bp<string>(1713085919u);
								}
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(Module.bn<string>(756443157u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(2915141622u) + Environment.NewLine + Environment.NewLine + ex.Message, Module.bq<string>(2981470874u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 25;
					LoadingOverlay.StatusText = Module.bm<string>(3282946857u);
					LoadingOverlay.TitleSuffix = Module.bo<string>(1311557030u);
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
				// Like the other worker initialisers, this runs unguarded once the overlay update
				// has been attempted.
				StartMemoryWorker();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 30;
					LoadingOverlay.StatusText = Module.bo<string>(4213158484u);
					LoadingOverlay.TitleSuffix = Module.bp<string>(2625269831u);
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
				StartDiskWorker();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 35;
					LoadingOverlay.StatusText = Module.bo<string>(3322537846u);
					LoadingOverlay.TitleSuffix = Module.bq<string>(202351719u);
					Application.DoEvents();
					// The output-monitoring work runs on its own thread so it can be given a time
					// limit while this handler waits.
					Thread outputThread = new Thread(new ThreadStart(MonitorProcessOutput));
					outputThread.Start();
					// Join returns false when 20 seconds pass without the thread finishing. In
					// that case the thread is aborted and all activation handling below is
					// skipped.
					if (!outputThread.Join(TimeSpan.FromSeconds(20d)))
					{
						outputThread.Abort();
					}
					else if (!licenseInfoAvailable)
					{
						string activationHint = Module.bm<string>(265374857u);
						toolTip.SetToolTip(activationLabel, activationHint);
						toolTip.SetToolTip(activationIcon, activationHint);
						activationLabel.Visible = true;
						activationIcon.Image = ImageResources.Bitmap08;
						activationLabel.Text = Module.bm<string>(3822190981u);
					}
					else
					{
						LoadingOverlay.ProgressValue = 40;
						LoadingOverlay.StatusText = Module.bq<string>(605359816u);
						LoadingOverlay.TitleSuffix = Module.bo<string>(2252908093u);
						Application.DoEvents();
						activationIcon.Image = null;

						// On this exact OS version without a service pack, the version label gets
						// fixed text and neither the child process nor the file scan runs.
						if (IsWindowsVistaExact() && !IsServicePackInstalled())
						{
							versionLabel.Visible = true;
							versionLabel.Text = Module.bm<string>(787375875u);
						}
						else
						{
							try
							{
								// The tool runs hidden with its output redirected, and the output
								// is read line by line. Each line is tested against two markers,
								// so a later matching line overwrites the labels set by an earlier
								// one. Any failure to start or read the process is swallowed.
								using (Process process = Process.Start(new ProcessStartInfo
								{
									CreateNoWindow = true,
									UseShellExecute = false,
									FileName = Module.bn<string>(4258666603u),
									Arguments = Module.bn<string>(1510292522u),
									RedirectStandardOutput = true
								}))
								{
									using (StreamReader output = process.StandardOutput)
									{
										string line;
										// Each line is stored both in the local and in the
										// currentLine field; the marker tests read the field.
										while ((currentLine = line = output.ReadLine()) != null)
										{
											if (currentLine.Contains(Module.bq<string>(1240361657u)))
											{
												activationLabel.Visible = true;
												activationLabel.Text = Module.bq<string>(2025409089u);
												versionLabel.Visible = true;
												versionLabel.Text = Module.bq<string>(304883255u);
											}
											else if (currentLine.Contains(Module.bq<string>(359515357u)))
											{
												activationLabel.Visible = true;
												activationLabel.Text = Module.bn<string>(1758513582u);
												versionLabel.Visible = true;
												versionLabel.Text = Module.bn<string>(950915582u);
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
						}

						// The file scan is a fallback that runs only when the process pass left
						// the version label empty.
						if (versionLabel.Text == "")
						{
							try
							{
								if (File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + Module.bp<string>(1599812902u)))
								{
									using (StreamReader reader = new StreamReader(Path.GetPathRoot(Environment.SystemDirectory) + Module.bo<string>(2870523067u)))
									{
										// The stopwatch caps the scan at about five seconds. The
										// limit is checked after each line, so one slow read can
										// run past it.
										Stopwatch stopwatch = new Stopwatch();
										stopwatch.Start();
										string line;
										while ((line = reader.ReadLine()) != null)
										{
											if (line.Contains(Module.bo<string>(3876013475u)))
											{
												activationLabel.Visible = true;
												activationLabel.Text = Module.bp<string>(799847904u);
											}
											else if (line.Contains(Module.bo<string>(392598870u)))
											{
												activationLabel.Visible = true;
												activationLabel.Text = Module.bo<string>(3817818749u);
												versionLabel.Visible = true;
												versionLabel.Text = Module.bo<string>(4263888909u);
												// The second marker is final: it sets both labels
												// and stops the scan. The other two markers let
												// reading continue, and later lines can override
												// them.
												break;
											}
											else if (line.Contains(Module.bp<string>(1822142524u)))
											{
												versionLabel.Visible = true;
												versionLabel.Text = Module.bq<string>(304883255u);
											}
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

					// This runs whether or not the activation thread timed out, since it sits
					// after the whole join/abort branch.
					if (hasPendingUpdate)
					{
						statusLabel4.Text = Module.bo<string>(3021194660u);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 45;
					LoadingOverlay.StatusText = Module.bn<string>(1807024201u);
					LoadingOverlay.TitleSuffix = Module.bn<string>(2964672566u);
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
				StartSecondaryWorker();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 50;
					LoadingOverlay.StatusText = Module.bm<string>(699417755u);
					LoadingOverlay.TitleSuffix = Module.bo<string>(3423998696u);
					Application.DoEvents();
					// Every DirectShow video input device name is added to the combo box, and
					// index 0 is selected as each is added, so the first device ends up selected.
					// With no devices the box stays empty and nothing is selected.
					videoDevices = new AForge.Video.DirectShow.FilterInfoCollection(AForge.Video.DirectShow.FilterCategory.VideoInputDevice);
					foreach (AForge.Video.DirectShow.FilterInfo device in videoDevices)
					{
						deviceComboBox.Items.Add(device.Name);
						deviceComboBox.SelectedIndex = 0;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 55;
					LoadingOverlay.StatusText = Module.bn<string>(2376017275u);
					LoadingOverlay.TitleSuffix = Module.bq<string>(2141791340u);
					Application.DoEvents();
					// The next three steps share one pattern: when the checked property is
					// present, a prefix is joined to a property value and stored in a hardware
					// field. If the result equals one fixed text, it is replaced by another. The
					// last matching object wins.
					ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bo<string>(1031087065u), Module.bo<string>(2533378058u));
					enumerator = searcher.Get().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject item = (ManagementObject)enumerator.Current;
							if (item[Module.bp<string>(3202905207u)] != null)
							{
								// If the property read here is null, ToString throws and the empty
								// catch below ends the step silently, leaving hardwareInfo1
								// unchanged.
								hardwareInfo1 = Module.bn<string>(1067599037u) + item[Module.bq<string>(3022637640u)].ToString();
								if (hardwareInfo1 == Module.bq<string>(161570332u))
								{
									hardwareInfo1 = Module.bm<string>(4267729283u);
								}
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				catch (Exception)
				{
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 60;
					LoadingOverlay.StatusText = Module.bp<string>(3314070018u);
					LoadingOverlay.TitleSuffix = Module.bp<string>(1778519882u);
					Application.DoEvents();
					// Same pattern as the previous step, writing hardwareInfo2.
					ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bo<string>(1031087065u), Module.bp<string>(2668892473u));
					enumerator = searcher.Get().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject item = (ManagementObject)enumerator.Current;
							if (item[Module.bn<string>(1889621238u)] != null)
							{
								hardwareInfo2 = Module.bp<string>(665817669u) + item[Module.bm<string>(1068493341u)].ToString();
								if (hardwareInfo2 == Module.bo<string>(3768608006u))
								{
									hardwareInfo2 = Module.bq<string>(851204275u);
								}
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				catch (Exception)
				{
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 65;
					LoadingOverlay.StatusText = Module.bn<string>(3232125894u);
					LoadingOverlay.TitleSuffix = Module.bo<string>(3689540059u);
					Application.DoEvents();
					// This step uses a different WMI scope from the two before it, and writes
					// hardwareInfo3.
					ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bn<string>(2094139746u), Module.bp<string>(2156691060u));
					enumerator = searcher.Get().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject item = (ManagementObject)enumerator.Current;
							if (item[Module.bm<string>(526375366u)] != null)
							{
								hardwareInfo3 = Module.bq<string>(1540838218u) + item[Module.bp<string>(3113551717u)].ToString();
								if (hardwareInfo3 == Module.bm<string>(2717838074u))
								{
									hardwareInfo3 = Module.bp<string>(3380558084u);
								}
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				catch (Exception)
				{
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 70;
					LoadingOverlay.StatusText = Module.bo<string>(514932941u);
					LoadingOverlay.TitleSuffix = Module.bn<string>(1933323790u);
					Application.DoEvents();
					// One searcher serves three passes. Each Get call runs the query again, and
					// each pass fills one field: biosName, biosVersion and biosDate.
					ManagementObjectSearcher biosSearcher = new ManagementObjectSearcher(Module.bm<string>(2269425921u), Module.bq<string>(1786682677u));

					enumerator = biosSearcher.Get().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject item = (ManagementObject)enumerator.Current;
							if (item[Module.bo<string>(2145502624u)] != null)
							{
								biosName = item[Module.bp<string>(3202905207u)].ToString();
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}

					enumerator = biosSearcher.Get().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject item = (ManagementObject)enumerator.Current;
							if (item[Module.bo<string>(3316593227u)] != null)
							{
								biosVersion = item[Module.bo<string>(3316593227u)].ToString();
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}

					enumerator = biosSearcher.Get().GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							ManagementObject item = (ManagementObject)enumerator.Current;
							if (item[Module.bo<string>(1420482181u)] != null)
							{
								string releaseDate = item[Module.bn<string>(2157074566u)].ToString();
								// The release value must have at least eight characters, otherwise
								// Substring throws and the empty catch ends the step. For example,
								// "12345678…" is split into "1234", "56" and "78" and joined with
								// the same separator between the parts.
								string year = releaseDate.Substring(0, 4);
								string month = releaseDate.Substring(4, 2);
								string day = releaseDate.Substring(6, 2);
								biosDate = year + Module.bq<string>(3650906813u) + month + Module.bq<string>(3650906813u) + day;
							}
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Dispose();
						}
					}
				}
				catch (Exception)
				{
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 75;
					LoadingOverlay.StatusText = Module.bn<string>(3689243580u);
					LoadingOverlay.TitleSuffix = Module.bn<string>(4024869744u);
					// The OS label starts from the WMI value plus one suffix, and the suffix is
					// swapped for another when the OS is not 64-bit.
					statusLabel2.Text = QueryWmiProperty() + Module.bo<string>(3934208201u);
					Application.DoEvents();
					if (!Environment.Is64BitOperatingSystem)
					{
						statusLabel2.Text = QueryWmiProperty() + Module.bq<string>(2387635799u);
					}

					string displayVersion = "";
					string releaseId = "";
					// Depending on which text the label contains, one of two registry values is
					// read, and the label is reworded only when that value is non-empty. A failed
					// registry read leaves the value empty, so the label keeps its text.
					if (statusLabel2.Text.Contains(Module.bq<string>(871787658u)))
					{
						try
						{
							displayVersion = Registry.GetValue(Module.bm<string>(2113626638u), Module.bq<string>(2660796309u), "").ToString();
						}
						catch (Exception)
						{
						}
						if (displayVersion != "")
						{
							statusLabel2.Text = statusLabel2.Text.Replace(Module.bq<string>(1008367913u), "");
							if (statusLabel2.Text.Contains(Module.bp<string>(3673592184u)))
							{
								statusLabel2.Text = statusLabel2.Text + Module.bq<string>(127521613u) + displayVersion + Module.bo<string>(4163947741u);
							}
						}
					}
					else if (statusLabel2.Text.Contains(Module.bm<string>(1199559226u)))
					{
						try
						{
							releaseId = Registry.GetValue(Module.bq<string>(4285908654u), Module.bm<string>(376323785u), "").ToString();
						}
						catch (Exception)
						{
						}
						if (releaseId != "")
						{
							statusLabel2.Text = statusLabel2.Text.Replace(Module.bp<string>(3784756995u), Module.bp<string>(2672054782u));
							if (statusLabel2.Text.Contains(Module.bm<string>(1290391197u)))
							{
								statusLabel2.Text = statusLabel2.Text.Replace(Module.bn<string>(2604576118u), "");
							}
							// The release value is appended between two fixed strings after the
							// replacements above have been made.
							statusLabel2.Text = statusLabel2.Text + Module.bp<string>(758333468u) + releaseId + Module.bp<string>(2138042048u);
						}
					}

					// This replacement runs after both registry branches and also applies when
					// neither of them matched.
					if (statusLabel2.Text.Contains(Module.bo<string>(177787932u)))
					{
						statusLabel2.Text = statusLabel2.Text.Replace(Module.bp<string>(3784756995u), Module.bp<string>(2672054782u));
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 80;
					LoadingOverlay.StatusText = Module.bq<string>(2442267901u);
					LoadingOverlay.TitleSuffix = Module.bm<string>(2210206311u);
					Application.DoEvents();
					// The timestamp comes from GetRegistryTimestamp for this machine's name and is
					// shown as a short date plus a fixed suffix.
					installDateLabel.Text = GetRegistryTimestamp(Environment.MachineName).ToShortDateString() + Module.bp<string>(1826358936u);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 85;
					LoadingOverlay.StatusText = Module.bn<string>(1519908656u);
					LoadingOverlay.TitleSuffix = Module.bn<string>(1481014171u);
					Application.DoEvents();
					// The first NextValue reading is thrown away. Counters that are computed from
					// two samples return 0 on their first read, so only the second value is used
					// as a number of seconds.
					uptimeCounter.NextValue();
					TimeSpan uptime = TimeSpan.FromSeconds(uptimeCounter.NextValue());
					// Boot time is the current time minus the counter's seconds. For example, 3600
					// seconds gives a time one hour ago, shown as a short date, a separator and a
					// short time.
					bootTimeLabel.Text = DateTime.Now.Subtract(uptime).ToShortDateString() + Module.bq<string>(3131901844u) + DateTime.Now.Subtract(uptime).ToShortTimeString();
				}
				catch (Exception ex)
				{
					// A failed counter read leaves the boot-time label unchanged and shows a
					// warning instead.
					MessageBox.Show(Module.bn<string>(1592889559u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(3584238694u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(2103755880u) + Environment.NewLine + ex.Message, Module.bo<string>(3015250041u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
			}

			try
			{
				LoadingOverlay.ProgressValue = 90;
				LoadingOverlay.StatusText = Module.bo<string>(3324057528u);
				LoadingOverlay.TitleSuffix = Module.bm<string>(2945483632u);
				Application.DoEvents();
				// The image is copied into a new Bitmap and the source is disposed. A Bitmap
				// loaded from a file keeps the file locked for its whole life, and the copy avoids
				// that.
				if (File.Exists(Application.StartupPath + Module.bq<string>(1855165494u)))
				{
					Image logo;
					using (Bitmap source = new Bitmap(Application.StartupPath + Module.bm<string>(2488449926u)))
					{
						logo = new Bitmap(source);
					}
					logoBox.Image = logo;
					// The window icon loads only when the existence check above passes, and the
					// check tests one path while the image and icon are read from their own paths.
					Icon = new Icon(Application.StartupPath + Module.bp<string>(3896975909u));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				// LoadSetting leaves its result in settingValue, so each read must be tested before
				// the next LoadSetting call overwrites it.
				LoadSetting(Module.bq<string>(790224884u));
				if (settingValue != Module.bm<string>(3217979545u))
				{
					if (!CountdownForm.IsCountdownActive)
					{
						Text = settingValue;
					}
					else
					{
						// In stop mode the saved title gets a suffix. The status box copies the
						// window title in both modes.
						Text = settingValue + Module.bn<string>(629713619u);
					}
					statusBox.Text = Text;
					statusBox.ForeColor = Color.Black;
				}
				else if (!CountdownForm.IsCountdownActive)
				{
					Text = Module.bn<string>(3095780222u);
				}
				else
				{
					statusBox.Text = Module.bp<string>(4008140720u);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// When loading this setting fails, the status box is greyed and both title texts
				// fall back to fixed values, which differ between normal and stop mode.
				statusBox.ForeColor = Color.LightGray;
				if (CountdownForm.IsCountdownActive)
				{
					statusBox.Text = Module.bm<string>(2942609781u);
					Text = Module.bp<string>(4008140720u);
				}
				else
				{
					statusBox.Text = Module.bq<string>(1554688933u);
					Text = Module.bo<string>(1736753969u);
				}
			}

			try
			{
				// A saved path is restored only when it differs from the comparison value, and is
				// then drawn in black.
				LoadSetting(Module.bm<string>(1661209373u));
				if (settingValue != Module.bq<string>(3398329686u))
				{
					pathBox.Text = settingValue;
					pathBox.ForeColor = Color.Black;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				// These two settings set a checkbox only on an exact match; any other value leaves
				// the checkbox as it was.
				LoadSetting(Module.bn<string>(192688099u));
				if (settingValue == Module.bq<string>(1411761389u))
				{
					autoStartCheck.Checked = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				LoadSetting(Module.bm<string>(2033158810u));
				if (settingValue == Module.bn<string>(3962364873u))
				{
					unitCheck.Checked = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				LoadingOverlay.ProgressValue = 95;
				LoadingOverlay.StatusText = Module.bq<string>(1363476576u);
				LoadingOverlay.TitleSuffix = Module.bo<string>(1966493509u);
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
			// RefreshFileList and StartConnectionWorker run without a try block, so an exception
			// from either ends the rest of the handler.
			RefreshFileList();

			try
			{
				LoadingOverlay.ProgressValue = 96;
				LoadingOverlay.StatusText = Module.bm<string>(2218827864u);
				LoadingOverlay.TitleSuffix = Module.bo<string>(573127667u);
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
			StartConnectionWorker();

			LoadingOverlay.ProgressValue = 97;
			LoadingOverlay.StatusText = Module.bo<string>(2469238713u);
			LoadingOverlay.TitleSuffix = Module.bn<string>(3280636513u);
			try
			{
				Application.DoEvents();
			}
			catch (Exception)
			{
			}
			// The download runs before the version checks below and does not depend on their
			// outcome.
			DownloadUpdate();

			try
			{
				// ReadConfig leaves its result in configValue. Version.Parse throws on a missing
				// or malformed value, and the catch turns that into a message.
				ReadConfig(Module.bm<string>(4228626630u));
				versionLabel2.Text = Version.Parse(configValue).ToString();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			// The feed is read only when both the status check and the ping succeed; otherwise the
			// message in the else branch is shown.
			if (CheckUrlStatus(Module.bp<string>(4074628786u)) && PingUrl(Module.bm<string>(206155247u)))
			{
				bool feedRead = true;
				try
				{
					string feedUrl = Module.bq<string>(2933956819u);
					// DTD processing is prohibited and no resolver is set, so a document that
					// declares a DTD makes reading throw and no external resource is fetched.
					SettingsReader = new XmlTextReader(feedUrl);
					SettingsReader.DtdProcessing = DtdProcessing.Prohibit;
					SettingsReader.XmlResolver = null;
					if (SettingsReader == null)
					{
						MessageBox.Show(Module.bm<string>(1211054630u) + Environment.NewLine + Environment.NewLine + Module.bm<string>(455660352u), Module.bm<string>(1733055648u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						feedRead = false;
					}
					else
					{
						// MoveToContent skips the declaration and whitespace, so the root name
						// check below sees the first element.
						SettingsReader.MoveToContent();
						string elementName = "";
						if (SettingsReader.NodeType == XmlNodeType.Element && SettingsReader.Name == Module.bq<string>(1308844474u))
						{
							// The reader remembers the last element name it opened, and each text
							// node is assigned by that name. A text that Version cannot parse
							// throws into the empty catch, leaving remoteVersion as it was while
							// feedRead stays true.
							while (SettingsReader.Read())
							{
								if (SettingsReader.NodeType == XmlNodeType.Element)
								{
									elementName = SettingsReader.Name;
								}
								else if (SettingsReader.NodeType == XmlNodeType.Text && SettingsReader.HasValue)
								{
									if (elementName == Module.bn<string>(4175639617u))
									{
										remoteVersion = new Version(SettingsReader.Value);
									}
									else if (elementName == Module.bn<string>(3017991252u))
									{
										updateNotes = SettingsReader.Value;
									}
								}
							}
						}
						SettingsReader.Close();
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					if (SettingsReader != null)
					{
						SettingsReader.Close();
					}
				}

				if (feedRead)
				{
					// The running assembly version is compared with the feed version.
					// Version.CompareTo returns 1 for a null argument, so if no version was read,
					// no prompt appears.
					if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.CompareTo(remoteVersion) < 0)
					{
						string updateTitle = Module.bn<string>(298895522u);
						string updateMessage = Module.bp<string>(2470482378u) + Environment.NewLine + Environment.NewLine + Module.bm<string>(2286669027u);
						if (MessageBox.Show(this, updateMessage, updateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							// If the user agrees, the updater is launched and, once it is, the
							// application exits, but only when the checked file exists;
							// otherwise nothing happens.
							if (File.Exists(Application.StartupPath + Module.bm<string>(2220570454u)))
							{
								bool updaterLaunched = false;
								try
								{
									LaunchProcess(Application.StartupPath, Module.bq<string>(3036488355u));
									updaterLaunched = true;
								}
								catch (Exception ex)
								{
									MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
								}
								if (updaterLaunched)
								{
									try
									{
										// If Application.Exit throws, the process is killed as a last
										// resort.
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
									return;
								}
							}
						}
						else
						{
							// Declining the update turns off the component check below. Otherwise
							// componentCheckEnabled keeps the value it already had.
							componentCheckEnabled = false;
						}
					}

					if (componentCheckEnabled)
					{
						if (CheckUrlStatus(Module.bm<string>(2925366675u)) && PingUrl(Module.bn<string>(2726067640u)))
						{
							bool componentFeedValid = true;
							try
							{
								string componentUrl = Module.bn<string>(2726067640u);
								// The second feed is read the same way as the first and writes
								// into the same remoteVersion and updateNotes fields. remoteVersion
								// is cleared first, so a read that gives no version leaves it null.
								remoteVersion = null;
								SettingsReader = new XmlTextReader(componentUrl);
								SettingsReader.DtdProcessing = DtdProcessing.Prohibit;
								SettingsReader.XmlResolver = null;
								SettingsReader.MoveToContent();
								string elementName = "";
								if (SettingsReader.NodeType == XmlNodeType.Element && SettingsReader.Name == Module.bn<string>(1636592111u))
								{
									while (SettingsReader.Read())
									{
										if (SettingsReader.NodeType == XmlNodeType.Element)
										{
											elementName = SettingsReader.Name;
										}
										else if (SettingsReader.NodeType == XmlNodeType.Text && SettingsReader.HasValue)
										{
											if (elementName == Module.bq<string>(3896751272u))
											{
												remoteVersion = new Version(SettingsReader.Value);
											}
											else if (elementName == Module.bm<string>(2672987719u))
											{
												updateNotes = SettingsReader.Value;
											}
										}
									}
								}
							}
							catch (Exception)
							{
								componentFeedValid = false;
							}
							finally
							{
								if (SettingsReader != null)
								{
									SettingsReader.Close();
								}
							}

							try
							{
								ReadConfig(Module.bo<string>(1384680358u));
								// A component download starts only when the stored version differs
								// from remoteVersion. Version compares by value, so equal numbers
								// from different objects count as equal.
								if (componentFeedValid && remoteVersion != null && Version.Parse(configValue) != remoteVersion)
								{
									StartPatchDownload();
								}
							}
							catch (Exception ex)
							{
								MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
							}
						}
						else
						{
							MessageBox.Show(Module.bo<string>(1111674694u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(3410589776u), Module.bp<string>(823767431u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
				}
			}
			else
			{
				MessageBox.Show(Module.bm<string>(1211054630u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(2653086737u), Module.bq<string>(3999282808u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			try
			{
				LoadingOverlay.ProgressValue = 98;
				LoadingOverlay.StatusText = Module.bq<string>(2817959947u);
				LoadingOverlay.TitleSuffix = Module.bo<string>(3288255705u);
				Application.DoEvents();
				DateTime now = DateTime.Now;
				copyrightLabel.Text = Module.bm<string>(3288694559u) + now.Year.ToString();
			}
			catch (Exception)
			{
				try
				{
					copyrightLabel.Text = Module.bo<string>(3597063192u);
				}
				catch (Exception)
				{
				}
			}

			try
			{
				// ReadConfig here is expected to leave helpText set, and helpText is placed inside
				// the button's tooltip. Any failure falls back to a tooltip without it.
				ReadConfig(Module.bo<string>(4031110005u));
				string actionTip = Module.bm<string>(3197862588u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(780144789u) + Environment.NewLine + Module.bo<string>(2139558005u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(2369297545u) + helpText + Module.bo<string>(3877533157u);
				toolTip.SetToolTip(ActionButton33, actionTip);
			}
			catch (Exception)
			{
				try
				{
					string fallbackTip = Module.bp<string>(1268426675u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(1164620275u) + Environment.NewLine + Module.bn<string>(454473462u);
					toolTip.SetToolTip(ActionButton33, fallbackTip);
				}
				catch (Exception)
				{
				}
			}

			fontSizeBox.SelectedItem = Module.bo<string>(2484167315u);

			try
			{
				// Only the first line of the file is compared. If the file is missing, the
				// constructor throws and a message is shown, and the checkbox stays unchecked.
				using (StreamReader backupReader = new StreamReader(Application.StartupPath + Module.bn<string>(2649138568u), false))
				{
					if (backupReader.ReadLine() == Module.bm<string>(4120551553u))
					{
						backupCheck.Checked = true;
					}
					backupReader.Close();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				// The delete button's tooltip text is chosen by whether the OS is 64-bit.
				if (Environment.Is64BitOperatingSystem)
				{
					toolTip.SetToolTip(DeleteButton, Module.bq<string>(1875748877u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(3854813748u) + Environment.NewLine + Module.bn<string>(2477846580u) + Environment.NewLine + Module.bq<string>(2810071142u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(2728835457u) + Environment.NewLine + Module.bm<string>(705776786u) + Environment.NewLine + Module.bp<string>(2474373948u));
				}
				else
				{
					toolTip.SetToolTip(DeleteButton, Module.bp<string>(2559835868u) + Environment.NewLine + Environment.NewLine + Module.bm<string>(3541684844u) + Environment.NewLine + Module.bm<string>(1804381991u) + Environment.NewLine + Module.bo<string>(2922773174u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(1562190036u) + Environment.NewLine + Module.bn<string>(167357917u) + Environment.NewLine + Module.bo<string>(3461320201u));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				// The path box is drawn in black whenever its text differs from the comparison
				// value, including when it was restored from settings above.
				if (pathBox.Text != Module.bn<string>(182212067u))
				{
					pathBox.ForeColor = Color.Black;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					LoadingOverlay.ProgressValue = 100;
					LoadingOverlay.StatusText = Module.bq<string>(24219319u);
					LoadingOverlay.TitleSuffix = Module.bp<string>(2586592862u);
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

				// Each monitoring timer starts only when its failure flag is false, and only
				// outside stop mode. The flags must therefore be final before this point.
				if (!temperatureFailed)
				{
					temperatureTimer.Enabled = true;
				}
				if (!cpuFailed)
				{
					cpuTimer.Enabled = true;
				}
				if (!memoryFailed)
				{
					memoryTimer.Enabled = true;
				}
				if (!secondaryFailed)
				{
					secondaryTimer.Enabled = true;
				}
				if (!diskFailed)
				{
					DelayTimer.Enabled = true;
				}
			}

			// The progress timer does not depend on stop mode; only its own failure flag matters.
			if (!progressFailed)
			{
				progressTimer.Enabled = true;
			}

			// When the marker file exists, the user chooses whether to run a program first. Either
			// way the directory is then deleted recursively.
			if (File.Exists(Application.StartupPath + Module.bo<string>(2815367705u)))
			{
				try
				{
					if (MessageBox.Show(Module.bm<string>(1810129693u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(1676647715u) + Environment.NewLine + Environment.NewLine + Module.bm<string>(2636238985u), Module.bo<string>(2399154749u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
					{
						DateTime started = DateTime.Now;
						Process.Start(Application.StartupPath + Module.bm<string>(2085499457u));
						TimeSpan waited = DateTime.Now.Subtract(started);
						// The loop waits about three seconds after the launch while pumping
						// messages, so the window stays responsive before the directory is
						// deleted. Process.Start returns at once, so the wait is based only on
						// time.
						while (waited.Seconds < 3)
						{
							Application.DoEvents();
							Thread.Sleep(1);
							waited = DateTime.Now.Subtract(started);
						}
						Directory.Delete(Application.StartupPath + Module.bo<string>(2011279315u), true);
					}
					else
					{
						Directory.Delete(Application.StartupPath + Module.bq<string>(4203189743u), true);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
		}
	}
