using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
		private void OnFormLoad(object sender, EventArgs e)
		{
			// Countdown mode disables or hides these controls and stops these timers up front.
			// Every data-gathering step below is skipped in this mode, while settings, images and
			// the update check still run.
			if (CountdownForm.IsCountdownActive)
			{
				SetControlEnabled(diskCheckBox, false);
				SetCheckBoxChecked(diskCheckBox, false);
				SetControlVisible(counterValueLabel, false);
				SetControlEnabled(sensorCheckBox, false);
				SetCheckBoxChecked(sensorCheckBox, false);
				SetCheckBoxChecked(dryRunCheckBox, false);
				SetControlEnabled(dryRunCheckBox, false);
				SetTimerEnabled(cpuTimer, false);
				SetControlVisible(yl, false);
				SetTimerEnabled(downloadTimer, false);
				SetCheckBoxChecked(backupCheckBox, false);
				SetControlEnabled(backupCheckBox, false);
				SetTimerEnabled(counterTimer, false);
				SetCheckBoxChecked(cleanCheckBox, false);
				SetControlVisible(cpuValueLabel, false);
				SetControlVisible(memoryValueLabel, false);
				SetControlEnabled(cleanCheckBox, false);
				SetTimerEnabled(diskTimer, false);
				SetControlVisible(urlLabel, false);
				SetControlVisible(sensorValueLabel, false);
				SetControlText(statusLabel5, Module.bu<string>(23346857u));
				SetControlVisible(statusLabel5, true);
				SetControlVisible(hintLabel2, false);
				SetControlVisible(countLabel, false);
				SetTimerEnabled(memoryTimer, false);
				SetControlEnabled(statusLabel5, false);
				SetControlVisible(afs, false);
				SetControlEnabled(yw, false);
				SetControlVisible(detailLabel, false);
				SetControlEnabled(abq, false);
				SetControlVisible(abp, false);
				SetControlEnabled(cpuCheckBox, false);
				SetCheckBoxChecked(cpuCheckBox, false);
				SetControlEnabled(yx, false);
				SetControlVisible(yz, false);
				SetControlEnabled(afb, false);
				SetControlEnabled(afe, false);
				SetControlEnabled(pathTextBox, false);
				SetControlEnabled(rememberCheckBox, false);
				SetControlEnabled(autoStartCheckBox, false);
				SetControlEnabled(ExportButton, false);
				SetControlEnabled(yv, false);
				SetControlVisible(helpLink, false);
				SetControlEnabled(yy, false);
				SetControlVisible(memoryTotalLabel, false);
				SetControlEnabled(yj, false);
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					// Progress values rise from 5 to 100 across the load. Each step pumps messages
					// so the progress display can repaint during this long synchronous handler.
					ProgressForm.ProgressValue = 5;
					ProgressForm.StatusText = Module.bw<string>(525080447u);
					ProgressForm.ImageFileName = Module.bt<string>(3579367852u);
					ProcessEvents();
					ManagementObjectCollection.ManagementObjectEnumerator biosEnumerator = GetManagementEnumerator(GetManagementObjects(CreateManagementSearcherWithScope(Module.bv<string>(1467340852u), Module.bs<string>(2972044447u))));
					try
					{
						while (MoveManagementEnumerator(biosEnumerator))
						{
							ManagementObject biosObject = (ManagementObject)GetManagementEnumeratorCurrent(biosEnumerator);
							// Only objects that pass the null check set the text. Each one
							// overwrites the previous value, so the last object is shown.
							if (GetManagementPropertyValue(biosObject, Module.bu<string>(3130381174u)) != null)
							{
								SetControlText(yl, ObjectToString(GetManagementPropertyValue(biosObject, Module.bt<string>(1947508367u))));
							}
						}
					}
					finally
					{
						if (biosEnumerator != null)
						{
							DisposeObject(biosEnumerator);
						}
					}
				}
				catch (Exception ex)
				{
					// The fixed text comes first and the exception message last, separated by
					// blank lines.
					ShowMessage(JoinLines(new string[] { Module.bt<string>(1106526953u), GetNewLine(), GetNewLine(), Module.bu<string>(3313136303u), GetNewLine(), GetNewLine(), GetExceptionMessage(ex) }), Module.bs<string>(1260135444u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					// Progress updates sit in their own empty catch, so a failed update does not
					// stop the step that follows.
					ProgressForm.ProgressValue = 10;
					ProgressForm.StatusText = Module.bu<string>(2764772354u);
					ProgressForm.ImageFileName = Module.bu<string>(3861352409u);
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
				ajg();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					ProgressForm.ProgressValue = 15;
					ProgressForm.StatusText = Module.bu<string>(2947527483u);
					ProgressForm.ImageFileName = Module.bt<string>(736139589u);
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
				ajk();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					ProgressForm.ProgressValue = 20;
					ProgressForm.StatusText = Module.bs<string>(1657353938u);
					ProgressForm.ImageFileName = Module.bt<string>(3539410969u);
					ProcessEvents();
					ManagementObjectCollection.ManagementObjectEnumerator memoryEnumerator = GetManagementEnumerator(GetManagementObjects(CreateManagementSearcherWithScope(Module.bw<string>(1282246034u), Module.bv<string>(2659669789u))));
					try
					{
						while (memoryEnumerator.MoveNext())
						{
							double memorySize;
							// Unparseable values are skipped rather than ending the loop.
							if (!double.TryParse(ObjectToStringValue(GetManagementPropertyValue((ManagementObject)GetManagementEnumeratorCurrent(memoryEnumerator), Module.bw<string>(1635598347u))), out memorySize))
							{
								continue;
							}
							// The property is parsed as bytes, and 1048576 bytes make one MiB. Up
							// to 1024 MiB the size is shown in MiB; anything larger is shown in
							// GiB rounded to a whole number. For example, 536870912 gives 512 and
							// 8589934592 gives 8. Values that do not parse are skipped, and each
							// object overwrites the text, so the last one is shown.
							if (DoubleToInt32(memorySize / 1048576.0) <= 1024)
							{
								yz.Text = DoubleToInt32(memorySize / 1048576.0).ToString() + Module.bv<string>(3810130657u);
							}
							else
							{
								yz.Text = Convert.ToInt32(memorySize / 1073741824.0).ToString() + Module.bw<string>(3076384346u);
							}
						}
					}
					finally
					{
						if (memoryEnumerator != null)
						{
							((IDisposable)memoryEnumerator).Dispose();
						}
					}
				}
				catch (Exception ex7)
				{
					MessageBox.Show(Module.bs<string>(1578365472u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(3941728406u) + Environment.NewLine + Environment.NewLine + ex7.Message, Module.bw<string>(4173926969u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					ProgressForm.ProgressValue = 25;
					ProgressForm.StatusText = Module.bw<string>(255382246u);
					ProgressForm.ImageFileName = Module.bu<string>(3038831126u);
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
				ajh();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					ProgressForm.ProgressValue = 30;
					ProgressForm.StatusText = Module.bv<string>(3848002991u);
					ProgressForm.ImageFileName = Module.bs<string>(3009262516u);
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
				ajj();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					ProgressForm.ProgressValue = 40;
					ProgressForm.StatusText = Module.bw<string>(3951823389u);
					ProgressForm.ImageFileName = Module.bt<string>(3219126948u);
					Application.DoEvents();
					try
					{
						RunShellCommand();
						// Two known command results are matched exactly, each built around the
						// system drive root. Any other result falls through to running the
						// external process and reading its output. If RunShellCommand throws, the
						// outer empty catch skips both paths.
						if (commandResult == Module.bt<string>(2794150394u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bu<string>(4223905807u))
						{
							statusLabel5.Visible = true;
							statusLabel5.Text = Module.bv<string>(4097421082u);
							hintLabel2.Visible = true;
							hintLabel2.Text = Module.bt<string>(2007758170u);
							toolTip.SetToolTip(statusLabel5, Module.bt<string>(2288085308u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bu<string>(4223905807u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(2049520558u));
							toolTip.SetToolTip(hintLabel2, Module.bs<string>(2730526721u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bw<string>(4039797942u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(2124956919u));
						}
						else if (commandResult == Module.bs<string>(2136636507u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bv<string>(630252000u))
						{
							statusLabel5.Visible = true;
							statusLabel5.Text = Module.bw<string>(1567813760u);
							hintLabel2.Visible = true;
							hintLabel2.Text = Module.bs<string>(3246227914u);
							toolTip.SetToolTip(statusLabel5, Module.bw<string>(2320658906u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bw<string>(2032210886u) + Environment.NewLine + Environment.NewLine + Module.bt<string>(796389392u));
							toolTip.SetToolTip(hintLabel2, Module.bw<string>(2320658906u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bw<string>(2032210886u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(2049520558u));
						}
						else
						{
							ProgressForm.ProgressValue = 40;
							ProgressForm.StatusText = Module.bt<string>(2248128425u);
							ProgressForm.ImageFileName = Module.bu<string>(1211230555u);
							Application.DoEvents();
							try
							{
								using (Process process = Process.Start(new ProcessStartInfo
								{
									CreateNoWindow = true,
									UseShellExecute = false,
									FileName = Module.bs<string>(3727786647u),
									Arguments = Module.bs<string>(1615583541u),
									RedirectStandardOutput = true
								}))
								{
									using (StreamReader outputReader = process.StandardOutput)
									{
										while ((outputLine = outputReader.ReadLine()) != null)
										{
											// Every output line is checked, so when several lines
											// match, the last match decides the labels.
											if (outputLine.Contains(Module.bv<string>(3906760244u)))
											{
												statusLabel5.Visible = true;
												statusLabel5.Text = Module.bt<string>(4230082354u);
												hintLabel2.Visible = true;
												hintLabel2.Text = Module.bu<string>(2947330359u);
											}
											else if (outputLine.Contains(Module.bv<string>(2487295534u)))
											{
												statusLabel5.Visible = true;
												statusLabel5.Text = Module.bv<string>(4173165750u);
												hintLabel2.Visible = true;
												hintLabel2.Text = Module.bw<string>(3361952072u);
											}
										}
										outputReader.Close();
									}
									process.Close();
								}
							}
							catch (Exception)
							{
							}
						}
					}
					catch (Exception)
					{
					}

					// The file is read only when neither the command result nor the process output
					// has set the hint text, so findings from those steps are not overwritten
					// here.
					if (hintLabel2.Text == "")
					{
						try
						{
							if (File.Exists(Path.GetPathRoot(Environment.SystemDirectory) + Module.bv<string>(608166144u)))
							{
								using (StreamReader logReader = new StreamReader(Path.GetPathRoot(Environment.SystemDirectory) + Module.bt<string>(55614664u)))
								{
									Stopwatch stopwatch = new Stopwatch();
									stopwatch.Start();
									string logLine;
									// The scan stops after 5000 ms of elapsed time or at end of
									// file, whichever comes first, so a very long file cannot hold
									// up the load. The first matching line sets the labels and
									// ends the scan.
									while (stopwatch.ElapsedMilliseconds <= 5000L && (logLine = logReader.ReadLine()) != null)
									{
										if (logLine.Contains(Module.bt<string>(3419540320u)))
										{
											statusLabel5.Visible = true;
											statusLabel5.Text = Module.bt<string>(4230082354u);
											hintLabel2.Visible = true;
											hintLabel2.Text = Module.bs<string>(182410333u);
											break;
										}
										if (logLine.Contains(Module.bw<string>(3265322683u)) || logLine.Contains(Module.bw<string>(1132261436u)))
										{
											statusLabel5.Visible = true;
											statusLabel5.Text = Module.bw<string>(3912883604u);
											hintLabel2.Visible = true;
											hintLabel2.Text = Module.bv<string>(3330880226u);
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

					// The root of the system directory ends with a backslash, such as "C:\".
					// Removing the last character leaves "C:" for the match.
					string systemDrive = Path.GetPathRoot(Environment.SystemDirectory);
					systemDrive = systemDrive.Remove(systemDrive.Length - 1, 1);
					if (MatchesWmiProperty(systemDrive))
					{
						yw.Text = Module.bt<string>(856639195u);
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
					ProgressForm.ProgressValue = 45;
					ProgressForm.StatusText = Module.bw<string>(2059615541u);
					ProgressForm.ImageFileName = Module.bu<string>(1667896613u);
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
				aji();
			}

			if (!CountdownForm.IsCountdownActive)
			{
				try
				{
					ProgressForm.ProgressValue = 50;
					ProgressForm.StatusText = Module.bu<string>(754071687u);
					ProgressForm.ImageFileName = Module.bs<string>(2765468626u);
					Application.DoEvents();
					// SelectedIndex is set to 0 on every pass, so the first device ends up
					// selected. With no devices the box stays empty and has no selection.
					videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
					foreach (FilterInfo device in videoDevices)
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
					ProgressForm.ProgressValue = 55;
					ProgressForm.StatusText = Module.bs<string>(140639936u);
					ProgressForm.ImageFileName = Module.bt<string>(1046906107u);
					Application.DoEvents();
					ManagementObjectSearcher computerSearcher = new ManagementObjectSearcher(Module.bw<string>(1282246034u), Module.bu<string>(1209456439u));
					foreach (ManagementObject computerObject in computerSearcher.Get())
					{
						if (computerObject[Module.bt<string>(1551084322u)] == null)
						{
							continue;
						}
						// Only objects that have the property are used, and the last one wins. One
						// specific value is replaced by a different text.
						ComputerName = Module.bt<string>(1180696958u) + computerObject[Module.bs<string>(3707301171u)].ToString();
						if (ComputerName == Module.bu<string>(3402616549u))
						{
							ComputerName = Module.bt<string>(205924693u);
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
					ProgressForm.ProgressValue = 60;
					ProgressForm.StatusText = Module.bt<string>(3009196073u);
					ProgressForm.ImageFileName = Module.bs<string>(2686480160u);
					Application.DoEvents();
					ManagementObjectSearcher userSearcher = new ManagementObjectSearcher(Module.bw<string>(1282246034u), Module.bu<string>(1209456439u));
					foreach (ManagementObject userObject in userSearcher.Get())
					{
						if (userObject[Module.bw<string>(1687513409u)] == null)
						{
							continue;
						}
						// The last object with a value wins, and one specific value is replaced by
						// a different text.
						UserName = Module.bs<string>(2912864183u) + userObject[Module.bw<string>(1687513409u)].ToString();
						if (UserName == Module.bt<string>(3423314062u))
						{
							UserName = Module.bt<string>(2168214659u);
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
					ProgressForm.ProgressValue = 65;
					ProgressForm.StatusText = Module.bv<string>(704795731u);
					ProgressForm.ImageFileName = Module.bu<string>(2033357590u);
					Application.DoEvents();
					ManagementObjectSearcher osSearcher = new ManagementObjectSearcher(Module.bu<string>(1575065259u), Module.bw<string>(4153737003u));
					foreach (ManagementObject osObject in osSearcher.Get())
					{
						if (osObject[Module.bs<string>(1358132667u)] == null)
						{
							continue;
						}
						// The last object with a value wins, and one specific value is replaced by
						// a different text.
						OsVersion = Module.bu<string>(569690285u) + osObject[Module.bs<string>(1358132667u)].ToString();
						if (OsVersion == Module.bt<string>(439922230u))
						{
							OsVersion = Module.bw<string>(486140662u);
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
					ProgressForm.ProgressValue = 70;
					ProgressForm.StatusText = Module.bv<string>(2833343212u);
					ProgressForm.ImageFileName = Module.bu<string>(845424611u);
					Application.DoEvents();
					ManagementObjectSearcher ownerSearcher = new ManagementObjectSearcher(Module.bu<string>(1575065259u), Module.bt<string>(3199462985u));
					// The query is run again for each of the three fields. In each pass the last
					// object with a value wins. A failure in one pass leaves the later fields
					// unset.
					foreach (ManagementObject ownerObject in ownerSearcher.Get())
					{
						if (ownerObject[Module.bv<string>(2041921702u)] != null)
						{
							ownerName = ownerObject[Module.bv<string>(2041921702u)].ToString();
						}
					}
					foreach (ManagementObject ownerObject in ownerSearcher.Get())
					{
						if (ownerObject[Module.bt<string>(2969239190u)] != null)
						{
							ownerEmail = ownerObject[Module.bv<string>(2411550866u)].ToString();
						}
					}
					foreach (ManagementObject ownerObject in ownerSearcher.Get())
					{
						if (ownerObject[Module.bt<string>(2688912052u)] != null)
						{
							string dateValue = ownerObject[Module.bw<string>(1267830610u)].ToString();
							// The value is cut by position: characters 0-3 are the year, 4-5 the
							// month and 6-7 the day. A string starting YYYYMMDD becomes year,
							// month and day joined by the two separators. A value shorter than 8
							// characters throws, and the catch below ends this step without a
							// message.
							string year = dateValue.Substring(0, 4);
							string month = dateValue.Substring(4, 2);
							string day = dateValue.Substring(6, 2);
							ownerPhone = year + Module.bw<string>(4287866030u) + month + Module.bv<string>(456676808u) + day;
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
					ProgressForm.ProgressValue = 75;
					ProgressForm.StatusText = Module.bt<string>(1477543274u);
					ProgressForm.ImageFileName = Module.bs<string>(2802686695u);
					Application.DoEvents();
					string displayVersion = "";
					if (Environment.Is64BitOperatingSystem)
					{
						urlLabel.Text = QueryHardwareId() + Module.bu<string>(2125745415u);
						if (urlLabel.Text.Contains(Module.bw<string>(2907649929u)) || urlLabel.Text.Contains(Module.bs<string>(1172042322u)))
						{
							try
							{
								// Registry.GetValue returns null when the key is missing. ToString
								// then throws, the empty catch leaves the value empty, and nothing
								// is appended.
								displayVersion = Registry.GetValue(Module.bt<string>(2739015395u), Module.bt<string>(826828772u), "").ToString();
							}
							catch (Exception)
							{
							}
							if (displayVersion != "")
							{
								if (urlLabel.Text.Contains(Module.bu<string>(2765462288u)))
								{
									urlLabel.Text = urlLabel.Text.Replace(Module.bs<string>(1729513912u), "");
								}
								urlLabel.Text = urlLabel.Text + Module.bv<string>(1012971075u) + displayVersion + Module.bv<string>(2163431943u);
							}
						}
					}
					else
					{
						urlLabel.Text = QueryHardwareId() + Module.bs<string>(3399652518u);
						string releaseId = "";
						if (urlLabel.Text.Contains(Module.bw<string>(2907649929u)) || urlLabel.Text.Contains(Module.bv<string>(1971471937u)))
						{
							try
							{
								// The same rule applies here: a missing key leaves the value empty
								// and nothing is appended.
								releaseId = Registry.GetValue(Module.bs<string>(853812294u), Module.bu<string>(2582608597u), "").ToString();
							}
							catch (Exception)
							{
							}
							if (releaseId != "")
							{
								if (urlLabel.Text.Contains(Module.bt<string>(3770263721u)))
								{
									urlLabel.Text = urlLabel.Text.Replace(Module.bs<string>(1729513912u), "");
								}
								urlLabel.Text = urlLabel.Text + Module.bw<string>(3438391495u) + releaseId + Module.bv<string>(2163431943u);
							}
						}
					}
					if (urlLabel.Text.Contains(Module.bu<string>(115291153u)))
					{
						urlLabel.Text = urlLabel.Text.Replace(Module.bs<string>(2960663627u), Module.bu<string>(2765363726u));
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
					ProgressForm.ProgressValue = 80;
					ProgressForm.StatusText = Module.bu<string>(1211871208u);
					ProgressForm.ImageFileName = Module.bw<string>(3467236297u);
					Application.DoEvents();
					DateTime installDate = ReadRegistryTimestamp(Environment.MachineName);
					// The short date format follows the current culture.
					abp.Text = installDate.ToShortDateString() + Module.bu<string>(663556540u);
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
					ProgressForm.ProgressValue = 85;
					ProgressForm.StatusText = Module.bu<string>(4044698910u);
					ProgressForm.ImageFileName = Module.bw<string>(832278286u);
					Application.DoEvents();
					// The first reading is thrown away and only the second one is used, as seconds
					// since boot. Subtracting it from the current time gives the boot time, so
					// 7200 seconds at 15:30 shows 13:30.
					afr.NextValue();
					TimeSpan upTime = TimeSpan.FromSeconds((double)afr.NextValue());
					afs.Text = DateTime.Now.Subtract(upTime).ToShortDateString() + Module.bw<string>(1083226668u) + DateTime.Now.Subtract(upTime).ToShortTimeString() + Module.bw<string>(3718184679u);
				}
				catch (Exception ex)
				{
					MessageBox.Show(Module.bu<string>(937763155u) + Environment.NewLine + Environment.NewLine + Module.bt<string>(696811663u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(913743152u) + Environment.NewLine + ex.Message, Module.bt<string>(977138801u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				}
			}

			try
			{
				ProgressForm.ProgressValue = 90;
				ProgressForm.StatusText = Module.bs<string>(1209260391u);
				ProgressForm.ImageFileName = Module.bv<string>(3640354738u);
				Application.DoEvents();
				if (File.Exists(Application.StartupPath + Module.bs<string>(2879398997u)))
				{
					Image logoImage;
					// The image is copied and the source bitmap disposed right away, so GDI+ does
					// not keep the file locked while the form shows the copy.
					using (Bitmap sourceBitmap = new Bitmap(Application.StartupPath + Module.bu<string>(115192591u)))
					{
						logoImage = new Bitmap(sourceBitmap);
					}
					previewPicture.Image = logoImage;
					Icon = new Icon(Application.StartupPath + Module.bs<string>(2879398997u));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				// Each LoadGlobalSetting result is read back through installPath, and the next
				// load replaces it. Each comparison must therefore follow its own load directly.
				LoadGlobalSetting(Module.bt<string>(4143166913u));
				if (installPath != Module.bw<string>(3824909051u))
				{
					if (CountdownForm.IsCountdownActive)
					{
						this.Text = installPath + Module.bs<string>(2403192037u);
					}
					else
					{
						this.Text = installPath;
					}
					pathTextBox.Text = this.Text;
					pathTextBox.ForeColor = Color.Black;
				}
				else if (CountdownForm.IsCountdownActive)
				{
					pathTextBox.Text = Module.bt<string>(797018349u);
					this.Text = Module.bw<string>(1315425231u);
				}
			}
			catch (Exception ex)
			{
				// If any part of loading the path setting fails, the box is greyed and given
				// placeholder text. Both it and the window title depend on the mode.
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				pathTextBox.ForeColor = Color.LightGray;
				if (!CountdownForm.IsCountdownActive)
				{
					pathTextBox.Text = Module.bw<string>(3824909051u);
					this.Text = Module.bu<string>(3130873984u);
				}
				else
				{
					pathTextBox.Text = Module.bs<string>(454317636u);
					this.Text = Module.bu<string>(2582559316u);
				}
			}

			try
			{
				LoadGlobalSetting(Module.bv<string>(926734832u));
				if (installPath != Module.bt<string>(96200504u))
				{
					RecipientTextBox.Text = installPath;
					RecipientTextBox.ForeColor = Color.Black;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				LoadGlobalSetting(Module.bu<string>(2671251066u));
				if (installPath == Module.bw<string>(386617025u))
				{
					rememberCheckBox.Checked = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				LoadGlobalSetting(Module.bu<string>(3859134764u));
				if (installPath == Module.bu<string>(386540908u))
				{
					verifyCheckBox.Checked = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				LoadGlobalSetting(Module.bw<string>(155858609u));
				if (installPath == Module.bu<string>(386540908u))
				{
					alwaysCheckBox.Checked = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				LoadGlobalSetting(Module.bu<string>(1574572449u));
				if (installPath == Module.bv<string>(102735891u))
				{
					skipCheckBox.Checked = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				LoadGlobalSetting(Module.bs<string>(3045003866u));
				if (installPath == Module.bu<string>(386540908u))
				{
					dryRunCheckBox.Checked = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				ProgressForm.ProgressValue = 95;
				ProgressForm.StatusText = Module.bv<string>(111928298u);
				ProgressForm.ImageFileName = Module.bt<string>(1918326901u);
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
			LoadFileList();

			try
			{
				ProgressForm.ProgressValue = 96;
				ProgressForm.StatusText = Module.bu<string>(4227355477u);
				ProgressForm.ImageFileName = Module.bv<string>(2892100465u);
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
			ajl();

			ProgressForm.ProgressValue = 97;
			ProgressForm.StatusText = Module.bs<string>(1724961584u);
			ProgressForm.ImageFileName = Module.bt<string>(6140278u);
			try
			{
				Application.DoEvents();
			}
			catch (Exception)
			{
			}
			try
			{
				// Any failure here starts the tools download. That includes a missing entry or a
				// version string that Version.Parse rejects.
				LoadSettingsFromXml(Module.bw<string>(2724486134u));
				Version toolsVersion = Version.Parse(configSecret);
				ada.Text = toolsVersion.ToString();
			}
			catch (Exception)
			{
				StartDownload7();
			}

			// The update check runs only when the address is reachable and SubmitUrlRecord returns
			// true. Otherwise only the error message below is shown.
			if (IsUrlReachable(Module.bv<string>(54470213u)) && SubmitUrlRecord(Module.bs<string>(2758640134u)))
			{
				bool versionReadFailed = false;
				try
				{
					string versionUrl = Module.bt<string>(3880616867u);
					qk = new XmlTextReader(versionUrl);
					// DTD declarations in the downloaded document are skipped rather than
					// processed.
					qk.DtdProcessing = DtdProcessing.Ignore;
					qk.MoveToContent();
					string elementName = "";
					if (qk.NodeType == XmlNodeType.Element && qk.Name == Module.bs<string>(2282433174u))
					{
						// The last element name is remembered so the text node that follows can be
						// matched to it. A malformed version string makes new Version throw, and
						// the empty catch leaves uh as it was.
						while (qk.Read())
						{
							if (qk.NodeType == XmlNodeType.Element)
							{
								elementName = qk.Name;
							}
							else if (qk.NodeType == XmlNodeType.Text && qk.HasValue)
							{
								if (elementName == Module.bt<string>(757061466u))
								{
									uh = new Version(qk.Value);
								}
								else if (elementName == Module.bv<string>(2240475779u))
								{
									qj = qk.Value;
								}
							}
						}
					}
					if (qk == null)
					{
						MessageBox.Show(Module.bs<string>(1327743090u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(1246478460u), Module.bt<string>(2489127637u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						versionReadFailed = true;
					}
					else
					{
						qk.Close();
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					if (qk != null)
					{
						qk.Close();
					}
				}

				if (!versionReadFailed)
				{
					// A negative result means the running assembly is older than the version read.
					// If uh is still null, CompareTo returns 1 and no prompt appears.
					if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.CompareTo(uh) < 0)
					{
						if (Program.IsEnabled)
						{
							string updateTitle = Module.bt<string>(2909618344u);
							string updateMessage = Module.bu<string>(1303076289u);
							if (DialogResult.Yes == MessageBox.Show(this, updateMessage, updateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
							{
								Process.Start(Module.bu<string>(1942743881u));
								// Exit ends the process right after the new process is started, so
								// nothing below runs.
								Environment.Exit(0);
							}
							else
							{
								// Declining sets qn to false, which skips the tools check below.
								qn = false;
							}
						}
						else
						{
							string updateTitle = Module.bv<string>(3679526240u);
							string updateMessage = Module.bu<string>(2490959987u);
							if (DialogResult.Yes == MessageBox.Show(this, updateMessage, updateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
							{
								Process.Start(Module.bu<string>(846114545u));
								Environment.Exit(0);
							}
							else
							{
								qn = false;
							}
						}
					}

					if (qn)
					{
						// This pass reuses qk, uh and qj, so the version read in the program check
						// is overwritten by the value read here.
						if (IsUrlReachable(Module.bt<string>(1377965545u)) && SubmitUrlRecord(Module.bw<string>(1439459275u)))
						{
							try
							{
								string toolsUrl = Module.bv<string>(3851900495u);
								qk = new XmlTextReader(toolsUrl);
								qk.DtdProcessing = DtdProcessing.Ignore;
								qk.MoveToContent();
								string toolsElementName = "";
								if (qk.NodeType == XmlNodeType.Element && qk.Name == Module.bw<string>(1344270033u))
								{
									while (qk.Read())
									{
										if (qk.NodeType == XmlNodeType.Element)
										{
											toolsElementName = qk.Name;
										}
										else if (qk.NodeType == XmlNodeType.Text && qk.HasValue)
										{
											if (toolsElementName == Module.bu<string>(4044600348u))
											{
												uh = new Version(qk.Value);
											}
											else if (toolsElementName == Module.bw<string>(2251434172u))
											{
												qj = qk.Value;
											}
										}
									}
								}
							}
							catch (Exception)
							{
							}
							finally
							{
								if (qk != null)
								{
									qk.Close();
								}
							}
							try
							{
								LoadSettingsFromXml(Module.bw<string>(2724486134u));
								// Any difference, older or newer, starts the download. A failure
								// to read or parse the stored version is reported instead.
								if (Version.Parse(configSecret) != uh)
								{
									StartDownload7();
								}
							}
							catch (Exception ex)
							{
								MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
							}
						}
						else
						{
							MessageBox.Show(Module.bw<string>(3129753509u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(3109563543u), Module.bw<string>(3389356727u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}
				}
			}
			else
			{
				MessageBox.Show(Module.bv<string>(3812728993u) + Environment.NewLine + Environment.NewLine + Module.bt<string>(2298860725u), Module.bs<string>(3792318684u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			try
			{
				ProgressForm.ProgressValue = 98;
				ProgressForm.StatusText = Module.bt<string>(4041073356u);
				ProgressForm.ImageFileName = Module.bv<string>(804023654u);
				Application.DoEvents();
				DateTime now = DateTime.Now;
				// The year comes from the local clock at load time. If that step fails, a fixed
				// text is used instead.
				agx.Text = Module.bs<string>(647236473u) + now.Year.ToString();
			}
			catch (Exception)
			{
				try
				{
					agx.Text = Module.bw<string>(3524925901u);
				}
				catch (Exception)
				{
				}
			}

			try
			{
				LoadSettingsFromXml(Module.bt<string>(639077688u));
				string moveDownTip = Module.bt<string>(1848559595u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(631649399u) + Environment.NewLine + Module.bt<string>(1528275574u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(1198605876u) + fileName + Module.bs<string>(1085425919u);
				toolTip.SetToolTip(MoveDownButton, moveDownTip);
			}
			catch (Exception)
			{
				try
				{
					string fallbackTip = Module.bw<string>(4026822665u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(2772080755u) + Environment.NewLine + Module.bt<string>(1528275574u);
					toolTip.SetToolTip(MoveDownButton, fallbackTip);
				}
				catch (Exception)
				{
				}
			}

			FontSizeBox.SelectedItem = Module.bu<string>(4043171199u);

			try
			{
				// A missing file throws and is reported. If the first line matches the expected
				// text the box stays unchecked. Any other first line, or an empty file, checks it.
				using (StreamReader startupReader = new StreamReader(Application.StartupPath + Module.bt<string>(2591221194u), false))
				{
					if (startupReader.ReadLine() == Module.bw<string>(1429364292u))
					{
						startupReader.Close();
					}
					else
					{
						startupReader.Close();
						autoStartCheckBox.Checked = true;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				if (Environment.Is64BitOperatingSystem)
				{
					toolTip.SetToolTip(stopButton, Module.bw<string>(3716744532u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(1081786521u) + Environment.NewLine + Module.bu<string>(3951818275u) + Environment.NewLine + Module.bu<string>(3768964584u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3951719713u) + Environment.NewLine + Module.bt<string>(2149179653u) + Environment.NewLine + Module.bw<string>(261156788u));
				}
				else
				{
					toolTip.SetToolTip(stopButton, Module.bu<string>(3769013865u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(1081786521u) + Environment.NewLine + Module.bw<string>(3243692570u) + Environment.NewLine + Module.bv<string>(1245401751u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(3272537372u) + Environment.NewLine + Module.bs<string>(1519862482u) + Environment.NewLine + Module.bv<string>(2952156886u));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}

			try
			{
				// Any text other than the placeholder is shown in black, including a value loaded
				// from settings above.
				if (RecipientTextBox.Text != Module.bv<string>(1531393008u))
				{
					RecipientTextBox.ForeColor = Color.Black;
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
					// The final progress update and all the timer starts below happen only outside
					// countdown mode.
					ProgressForm.ProgressValue = 100;
					ProgressForm.StatusText = Module.bw<string>(3128313362u);
					ProgressForm.ImageFileName = Module.bs<string>(1320115153u);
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
				// Each timer starts only when its matching failure flag is clear. In countdown
				// mode none of them start here, and they were also disabled at the top.
				if (!sensorFailed)
				{
					downloadTimer.Enabled = true;
				}
				if (!cpuFailed)
				{
					cpuTimer.Enabled = true;
				}
				if (!memoryFailed)
				{
					memoryTimer.Enabled = true;
				}
				if (!counterFailed)
				{
					counterTimer.Enabled = true;
				}
				if (!diskFailed)
				{
					diskTimer.Enabled = true;
				}
			}
			// This timer is not tied to countdown mode; only rg keeps it off.
			if (!rg)
			{
				progressTimer.Enabled = true;
			}

			ahw.Enabled = true;
			if (File.Exists(Application.StartupPath + Module.bu<string>(3129149149u)))
			{
				try
				{
					if (MessageBox.Show(Module.bt<string>(3611065146u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(898622726u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(154432416u), Module.bw<string>(1939915892u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
					{
						Process.Start(Application.StartupPath + Module.bw<string>(367881160u));
						// Messages are pumped for about 3 seconds after the process starts, before
						// the directory below is deleted.
						DateTime waitStart = DateTime.Now;
						while (true)
						{
							DateTime current = DateTime.Now;
							TimeSpan waited = current.Subtract(waitStart);
							if (waited.Seconds >= 3)
							{
								break;
							}
							Application.DoEvents();
							Thread.Sleep(1);
						}
					}
					// The directory is deleted with all its contents whether the answer was Yes or
					// No.
					Directory.Delete(Application.StartupPath + Module.bv<string>(2224787532u), true);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}

			// This block runs last, so its enabled and visible states and the window title
			// override those set earlier in the load.
			if (Program.IsEnabled)
			{
				IncludeImagesCheck.Enabled = false;
				RefreshCheck.Enabled = false;
				abp.Visible = false;
				aez.Enabled = false;
				agb.Enabled = false;
				DesktopCheckBox.Enabled = false;
				aes.Enabled = false;
				aav.Enabled = false;
				aaq.Enabled = false;
				abq.Visible = false;
				afs.Visible = false;
				ags.Enabled = false;
				this.Text = Module.bw<string>(4227296132u);
				helpLink.Visible = false;
				retryButton3.Visible = true;
				IncludeScriptsCheck.Enabled = false;
				IncludeVideosCheck.Enabled = false;
				OverwriteFilesCheck.Enabled = false;
				aiv.Text = Module.bu<string>(2215176380u);
				try
				{
					Icon = new Icon(Application.StartupPath + Module.bt<string>(3951642087u));
					previewPicture.Image = AppImages.csv;
					previewPicture.Refresh();
				}
				catch (Exception)
				{
				}
			}
		}
}
