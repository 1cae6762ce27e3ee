using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
	private void RunStartupChecks(object sender, EventArgs e)
	{
		string[] args = GetCommandLineArgs();
		if (args.Any((string arg) => arg == "-norun"))
		{
			SetCheckBoxChecked(ComponentOption20, value: false);
			SetControlEnabled(ComponentOption20, value: false);
			SetCheckBoxChecked(ComponentOption21, value: false);
			SetControlEnabled(ComponentOption21, value: false);
			SetCheckBoxChecked(ComponentOption22, value: false);
			SetControlEnabled(ComponentOption22, value: false);
			SetControlVisible(ServiceNameLabel, value: false);
			SetControlVisible(MainLayoutPanel, value: false);
			SetControlVisible(SensorLayoutPanel, value: false);
			SetControlVisible(GraphLayoutPanel, value: false);
			SetControlVisible(StatusLayoutPanel, value: false);
			SetControlVisible(SettingsLayoutPanel, value: false);
			SetControlEnabled(DownloadCancelButton, value: false);
			SetControlVisible(CopyrightLabel, value: false);
			SetControlVisible(AboutLayoutPanel, value: false);
			SetControlVisible(VersionLabel, value: false);
			SetControlVisible(FooterLayoutPanel, value: false);
			SetControlVisible(MemoryUsedLabel, value: false);
			SetControlEnabled(ComponentOption31, value: false);
			SetCheckBoxChecked(ComponentOption35, value: false);
			SetControlEnabled(ComponentOption35, value: false);
			SetCheckBoxChecked(ComponentOption19, value: false);
			SetControlEnabled(ComponentOption19, value: false);
			SetControlEnabled(OpenFileSelectButton, value: false);
			SetControlEnabled(OpenFilePathTextBox, value: false);
			SetControlEnabled(AboutShowCheck, value: false);
			SetControlEnabled(AboutAutoCheck, value: false);
			SetCheckBoxChecked(ComponentOption38, value: false);
			SetControlEnabled(ComponentOption38, value: false);
			SetTimerEnabled(SensorRefreshTimer, value: false);
			SetTimerEnabled(LogTimer, value: false);
			SetTimerEnabled(AnimationTimer, value: false);
			SetTimerEnabled(AlertTimer, value: false);
			SetTimerEnabled(PreviewRefreshTimer, value: false);
			SetControlEnabled(OpenFileHelpButton, value: false);
		}
		if (!args.Any((string arg) => arg == "-norun"))
		{
			try
			{
				Thread thread = CreateThread(ExecuteSession);
				StartThread(thread);
				if (!JoinThread(thread, TimeSpan.FromSeconds(5L)))
				{
					AbortThread(thread);
				}
				else if (!IsAutoStart)
				{
					string value3 = Module.bv<string>(2124846862u);
					SetToolTipText(HintToolTip, AboutTitleLabel, value3);
					SetToolTipText(HintToolTip, AboutLogoBox, value3);
					SetControlVisible(AboutTitleLabel, value: true);
					SetPictureBoxImage(AboutLogoBox, Resources2.SpareBitmapSix);
				}
				else
				{
					SetPictureBoxImage(AboutLogoBox, null);
					if (FileExists(ConcatText(GetPathRoot(GetSystemDirectory()), Module.bt<string>(2386184265u))))
					{
						using (StreamReader reader = CreateStreamReader(ConcatText(GetPathRoot(GetSystemDirectory()), Module.bs<string>(642998962u))))
						{
							Stopwatch stopwatch = CreateStopwatch();
							StartStopwatch(stopwatch);
							string line;
							while ((line = ReadLineFromReader(reader)) != null)
							{
								if (ContainsText(line, Module.bt<string>(1671649905u)))
								{
									SetControlVisible(AboutTitleLabel, value: true);
									SetControlText(AboutTitleLabel, Module.bv<string>(2847982992u));
									SetControlVisible(UptimeValueLabel, value: true);
									SetControlText(UptimeValueLabel, Module.bu<string>(3797762571u));
									break;
								}
								if (ContainsText(line, Module.bt<string>(1844462643u)) || ContainsText(line, Module.bu<string>(3321747652u)))
								{
									SetControlVisible(AboutTitleLabel, value: true);
									SetControlText(AboutTitleLabel, Module.bv<string>(2847982992u));
									SetControlVisible(UptimeValueLabel, value: true);
									SetControlText(UptimeValueLabel, Module.bt<string>(964876681u));
									break;
								}
								if (GetElapsedMilliseconds(stopwatch) > 3000)
								{
									break;
								}
							}
							StopStopwatch(stopwatch);
							CloseReader(reader);
						}
					}
				}
				if (IsMinimizedToTray)
				{
					SetControlText(SubtitleLabel, Module.bu<string>(2705933081u));
				}
				SetToolTipText(HintToolTip, UptimeUnitLabel, (AreStringsDifferent(EmptyTextB, "") && AreStringsDifferent(EmptyTextC, "") && AreStringsDifferent(EmptyTextD, "") && AreStringsDifferent(EmptyTextE, "")) ? ConcatStrings(new string[11]
				{
					EmptyTextB, Module.bv<string>(2130499907u), EmptyTextC, Module.bs<string>(1073657864u), EmptyTextD, Module.bs<string>(1073657864u), EmptyTextE, Module.bt<string>(250342321u), EmptyTextF, Module.bt<string>(2484232338u),
					EmptyTextG
				}) : Module.bu<string>(3808595596u));
			}
			catch (Exception ex)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			try
			{
				SetControlText(CpuUsageLabel, Is64BitOperatingSystem() ? ConcatText(yz(), Module.bv<string>(630446949u)) : ConcatText(yz(), Module.bt<string>(513441996u)));
			}
			catch (Exception ex2)
			{
				ShowMessage(GetExceptionMessage(ex2));
			}
			try
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetManagementEnumerator(GetManagementObjects(CreateManagementSearcherForScope(Module.bs<string>(853504340u), Module.bt<string>(1852223779u)))))
				{
					while (MoveToNextManagementObject(enumerator))
					{
						ManagementObject managementObject = (ManagementObject)GetCurrentManagementObject(enumerator);
						if (GetManagementProperty(managementObject, Module.bv<string>(3571119122u)) != null)
						{
							SetControlText(CameraDeviceLabel, ConvertToString(GetManagementProperty(managementObject, Module.bu<string>(24593132u))));
						}
					}
				}
			}
			catch (Exception ex3)
			{
				ShowMessageWithButtons(ConcatStrings(new string[7]
				{
					Module.bt<string>(472568570u),
					GetNewLine(),
					GetNewLine(),
					Module.bs<string>(3454780466u),
					GetNewLine(),
					GetNewLine(),
					GetExceptionMessage(ex3)
				}), Module.bw<string>(3029291997u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			double totalMemory = 0.0;
			try
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetManagementEnumerator(GetManagementObjects(CreateManagementSearcherForScope(Module.bs<string>(853504340u), Module.bu<string>(3095283800u)))))
				{
					while (enumerator.MoveNext())
					{
						if (double.TryParse(ConvertObjectToString(GetManagementProperty((ManagementObject)GetCurrentManagementObject(enumerator), Module.bs<string>(3670109917u))), out totalMemory))
						{
							if (ConvertDoubleToInt(totalMemory / 1048576.0) > 1024)
							{
								MinLabel.Text = Convert.ToInt32(totalMemory / 1073741824.0) + Module.bw<string>(2844787185u);
							}
							else
							{
								MinLabel.Text = ConvertDoubleToInt(totalMemory / 1048576.0) + Module.bu<string>(704376180u);
							}
						}
					}
				}
			}
			catch (Exception ex4)
			{
				MessageBox.Show(Module.bw<string>(2118709035u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(1551556279u) + Environment.NewLine + Environment.NewLine + ex4.Message, Module.bs<string>(1657810185u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			try
			{
				string objectPath = Module.bt<string>(2345310839u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bu<string>(2108304049u);
				ManagementObject managementObject = new ManagementObject(objectPath.Remove(objectPath.Length - 2, 1));
				managementObject.Get();
				string s = managementObject[Module.bu<string>(3686981483u)].ToString();
				long num = Convert.ToInt64(s) / 1048576L;
				long num2 = Convert.ToInt64(s) / 1073741824L;
				if (num > 1024)
				{
					MaxLabel.Text = num2 + Module.bu<string>(970691621u) + Path.GetPathRoot(Environment.SystemDirectory);
				}
				else
				{
					MaxLabel.Text = num + Module.bu<string>(529626615u) + Path.GetPathRoot(Environment.SystemDirectory);
				}
			}
			catch (Exception ex5)
			{
				MessageBox.Show(ex5.Message);
			}
			string text = "";
			string text2 = "";
			string text3 = "";
			try
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher(Module.bu<string>(941673057u), Module.bw<string>(703274086u)).Get().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ManagementObject managementObject2 = (ManagementObject)enumerator.Current;
						if (managementObject2[Module.bw<string>(1490853840u)] != null)
						{
							text = Module.bu<string>(2619268881u) + managementObject2[Module.bt<string>(4151049579u)].ToString();
						}
					}
				}
			}
			catch (Exception ex6)
			{
				MessageBox.Show(Module.bw<string>(2426217055u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(3454780466u) + Environment.NewLine + Environment.NewLine + ex6.Message, Module.bv<string>(1173906974u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			try
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher(Module.bt<string>(62007311u), Module.bw<string>(703274086u)).Get().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ManagementObject managementObject3 = (ManagementObject)enumerator.Current;
						if (managementObject3[Module.bs<string>(892096924u)] != null)
						{
							text2 = Module.bu<string>(4162996402u) + managementObject3[Module.bt<string>(924003255u)].ToString();
						}
					}
				}
			}
			catch (Exception ex7)
			{
				MessageBox.Show(Module.bv<string>(2528202097u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(3391443017u) + Environment.NewLine + Environment.NewLine + ex7.Message, Module.bv<string>(2819717767u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			try
			{
				using (ManagementObjectCollection.ManagementObjectEnumerator enumerator = new ManagementObjectSearcher(Module.bv<string>(2216823999u), Module.bt<string>(3495757612u)).Get().GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						ManagementObject managementObject4 = (ManagementObject)enumerator.Current;
						if (managementObject4[Module.bv<string>(2388097307u)] != null)
						{
							text3 = Module.bu<string>(2850634409u) + managementObject4[Module.bv<string>(2388097307u)].ToString();
						}
					}
				}
			}
			catch (Exception ex8)
			{
				MessageBox.Show(Module.bv<string>(3656068338u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(3391443017u) + Environment.NewLine + Environment.NewLine + ex8.Message, Module.bw<string>(2894347691u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			try
			{
				if (text != "" && text2 != "" && text3 != "")
				{
					HintToolTip.SetToolTip(TitleLabel, Module.bw<string>(1712978060u) + text + Module.bt<string>(1145450555u) + text2 + Module.bs<string>(1073657864u) + text3);
				}
				else
				{
					HintToolTip.SetToolTip(TitleLabel, Module.bu<string>(1782921807u));
				}
			}
			catch (Exception ex9)
			{
				MessageBox.Show(ex9.Message);
			}
			try
			{
				TemperatureMaxLabel.Text = GetInstallTimestamp(Environment.MachineName).ToShortDateString() + Module.bt<string>(2879271325u);
			}
			catch (Exception ex10)
			{
				MessageBox.Show(ex10.Message);
			}
			try
			{
				UptimeCounter.NextValue();
				TimeSpan timeSpan = TimeSpan.FromSeconds(UptimeCounter.NextValue());
				UptimeLabel.Text = DateTime.Now.Subtract(timeSpan).ToShortDateString() + Module.bv<string>(1524856387u) + DateTime.Now.Subtract(timeSpan).ToShortTimeString();
			}
			catch (Exception ex11)
			{
				MessageBox.Show(Module.bv<string>(3715502081u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(2188558774u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(3454780466u) + Environment.NewLine + ex11.Message, Module.bt<string>(3676331486u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			}
		}
		fontSizeBox.SelectedItem = Module.bt<string>(3766618423u);
		try
		{
			if (File.Exists(Application.StartupPath + Module.bw<string>(1355909534u)))
			{
				using (Bitmap value = new Bitmap(Application.StartupPath + Module.bs<string>(2693891278u)))
				{
					OpenFileIconBox.Image = new Bitmap(value);
				}
				Icon = new Icon(Application.StartupPath + Module.bu<string>(3918347011u));
			}
		}
		catch (Exception ex12)
		{
			MessageBox.Show(ex12.Message);
		}
		try
		{
			if (File.Exists(Application.StartupPath + Module.bu<string>(3116949850u)))
			{
				using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bv<string>(3170667180u)))
				{
					if (args.Any((string arg) => arg == "-norun"))
					{
						Text = streamReader.ReadToEnd() + Module.bt<string>(1238584187u);
					}
					else
					{
						Text = streamReader.ReadToEnd();
					}
					streamReader.Close();
				}
				OpenFilePathTextBox.Text = Text;
				OpenFilePathTextBox.ForeColor = Color.Black;
			}
			else if (args.Any((string arg) => arg == "-norun"))
			{
				OpenFilePathTextBox.Text = Module.bu<string>(3081999937u);
				Text = Module.bs<string>(4036082292u);
			}
		}
		catch (Exception ex13)
		{
			MessageBox.Show(ex13.Message);
			OpenFilePathTextBox.ForeColor = Color.LightGray;
			if (args.Any((string arg) => arg == "-norun"))
			{
				OpenFilePathTextBox.Text = Module.bw<string>(1220965228u);
				Text = Module.bs<string>(4036082292u);
			}
			else
			{
				OpenFilePathTextBox.Text = Module.bt<string>(4277295501u);
				Text = Module.bt<string>(4277295501u);
			}
		}
		if (File.Exists(Application.StartupPath + Module.bu<string>(4068979688u)))
		{
			AboutShowCheck.Checked = true;
		}
		try
		{
			using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bu<string>(691092317u), detectEncodingFromByteOrderMarks: false))
			{
				if (streamReader.ReadLine() == Module.bt<string>(2306505159u))
				{
					AboutAutoCheck.Checked = true;
				}
				streamReader.Close();
			}
		}
		catch (Exception ex14)
		{
			MessageBox.Show(ex14.Message);
		}
		try
		{
			LoadConfigXml(Module.bt<string>(3735573879u));
			Version version = Version.Parse(ApplicationTitle);
			FilterNameLabel.Text = version.ToString();
		}
		catch (Exception ex15)
		{
			MessageBox.Show(ex15.Message);
		}
		if (IsUrlReachable() && TryWriteToPath(Module.bw<string>(493090964u)))
		{
			bool updateInfoValid = true;
			try
			{
				string url = Module.bw<string>(493090964u);
				SettingsReader = new XmlTextReader(url);
				SettingsReader.DtdProcessing = DtdProcessing.Ignore;
				SettingsReader.MoveToContent();
				string elementName = "";
				if (SettingsReader.NodeType == XmlNodeType.Element && SettingsReader.Name == Module.bt<string>(2930752582u))
				{
					while (SettingsReader.Read())
					{
						if (SettingsReader.NodeType == XmlNodeType.Element)
						{
							elementName = SettingsReader.Name;
						}
						else if (SettingsReader.NodeType == XmlNodeType.Text && SettingsReader.HasValue)
						{
							if (elementName == Module.bs<string>(662295254u))
							{
								AppVersion = new Version(SettingsReader.Value);
							}
							else if (elementName == Module.bs<string>(2239112011u))
							{
								EmptyTextA = SettingsReader.Value;
							}
						}
					}
				}
				else
				{
					if (SettingsReader != null)
					{
						SettingsReader.Close();
					}
					MessageBox.Show(Module.bt<string>(4021956962u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(3634831034u), Module.bs<string>(2779847675u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					updateInfoValid = false;
				}
			}
			catch (Exception)
			{
				updateInfoValid = false;
			}
			finally
			{
				if (SettingsReader != null)
				{
					SettingsReader.Close();
				}
			}
			if (updateInfoValid)
			{
				if (Assembly.GetExecutingAssembly().GetName().Version.CompareTo(AppVersion) < 0)
				{
					if (DialogResult.Yes == MessageBox.Show(this, Module.bw<string>(999739065u), Module.bt<string>(2314266295u), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						Process.Start(Module.bu<string>(156010597u));
						Application.Exit();
						return;
					}
					else
					{
						IsEnabledB = false;
					}
				}
				if (IsEnabledB)
				{
					bool versionFileRead = true;
					try
					{
						string path = Module.bt<string>(1034726905u);
						SettingsReader = new XmlTextReader(path);
						SettingsReader.DtdProcessing = DtdProcessing.Ignore;
						SettingsReader.MoveToContent();
						string elementName = "";
						if (SettingsReader.NodeType == XmlNodeType.Element && SettingsReader.Name == Module.bv<string>(3688611732u))
						{
							while (SettingsReader.Read())
							{
								if (SettingsReader.NodeType == XmlNodeType.Element)
								{
									elementName = SettingsReader.Name;
								}
								else if (SettingsReader.NodeType == XmlNodeType.Text && SettingsReader.HasValue)
								{
									if (elementName == Module.bw<string>(3768209302u))
									{
										AppVersion = new Version(SettingsReader.Value);
									}
									else if (elementName == Module.bv<string>(3980127402u))
									{
										EmptyTextA = SettingsReader.Value;
									}
								}
							}
						}
					}
					catch (Exception)
					{
						versionFileRead = false;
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
						LoadConfigXml(Module.bv<string>(402643191u));
						Version version2 = Version.Parse(ApplicationTitle);
						if (versionFileRead && !(version2 == AppVersion))
						{
							StartDownload5();
						}
					}
					catch (Exception ex16)
					{
						MessageBox.Show(ex16.Message);
					}
				}
			}
		}
		else
		{
			MessageBox.Show(Module.bv<string>(1875805800u) + Environment.NewLine + Environment.NewLine + Module.bs<string>(987701467u), Module.bv<string>(30456474u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
		try
		{
			VideoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
			IEnumerator enumerator = VideoDevices.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					FilterInfo filterInfo = (FilterInfo)enumerator.Current;
					DeviceComboBox.Items.Add(filterInfo.Name);
					DeviceComboBox.SelectedIndex = 0;
				}
			}
			finally
			{
				if (enumerator is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}
		}
		catch (Exception ex17)
		{
			MessageBox.Show(ex17.Message);
		}
		try
		{
			if (Environment.Is64BitOperatingSystem)
			{
				HintToolTip.SetToolTip(ExportButton, Module.bt<string>(4254012093u) + Environment.NewLine + Module.bt<string>(779388366u));
			}
			else
			{
				HintToolTip.SetToolTip(ExportButton, Module.bw<string>(2661180430u) + Environment.NewLine + Module.bt<string>(1132774978u));
			}
		}
		catch (Exception ex18)
		{
			MessageBox.Show(ex18.Message);
		}
		RefreshList();
		if (!args.Any((string arg) => arg == "-norun"))
		{
			ModeAdvancedRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.a2cmd_quick_RB;
			ModeSimpleRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.a2cmd_full_RB;
			LayoutWideRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.MSERT_quick_RB;
			LayoutCompactRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.MSERT_full_RB;
			OptionTwoRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.Vipre_quick_RB;
			OptionOneRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.Vipre_full_RB;
			ViewGridRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.Defrag_quick_RB;
			ViewListRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.Defrag_full_RB;
			ComponentOption04.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox1;
			ComponentOption02.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox4;
			ComponentOption03.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox3;
			ComponentOption01.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox5;
			AlertSoundCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox13;
			ComponentOption09.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox40;
			ComponentOption07.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox42;
			ComponentOption38.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox7;
			ComponentOption31.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox51;
			ComponentOption28.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox59;
			ComponentOption27.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox58;
			AlertPopupCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox10;
			ComponentOption10.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox29;
			AutoScaleCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox23;
			ComponentOption12.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox24;
			ComponentOption15.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox21;
			ComponentOption17.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox19;
			ComponentOption18.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox18;
			ComponentOption16.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox20;
			ComponentOption14.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox22;
			ComponentOption21.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox46;
			ComponentOption20.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox47;
			ComponentOption19.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox48;
			ComponentOption22.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox45;
			ComponentOption26.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox57;
			ComponentOption30.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox25;
			ComponentOption29.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox26;
			ComponentOption23.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox30;
			ComponentOption11.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox31;
			ComponentOption08.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox39;
			ComponentOption35.Checked = RennoRa_RepairPack.Properties.Settings.Default.Fahrenheit_checkbox;
			NotesTextBox.Text = RennoRa_RepairPack.Properties.Settings.Default.computer_id_tb;
			NotesSearchTextBox.Text = RennoRa_RepairPack.Properties.Settings.Default.email_recipient_tb;
			ComponentOption24.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox11;
			ComponentOption25.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox55;
			ComponentOption34.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox54;
			ComponentOption33.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox27;
			ComponentOption32.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox28;
			IsPaused = RennoRa_RepairPack.Properties.Settings.Default.UnattendedFixWarningShown;
		}
		if (NotesSearchTextBox.Text != Module.bt<string>(3062691894u))
		{
			NotesSearchTextBox.ForeColor = Color.Black;
		}
		if (!File.Exists(Application.StartupPath + Module.bw<string>(10325059u)))
		{
			return;
		}
		if (!IsPaused)
		{
			try
			{
				IsPaused = true;
				if (MessageBox.Show(Module.bs<string>(1891559011u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(1171003681u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(685602523u), Module.bt<string>(3934516720u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					Process.Start(Application.StartupPath + Module.bw<string>(10325059u));
					return;
				}
				Directory.Delete(Application.StartupPath + Module.bt<string>(3219982360u), recursive: true);
			}
			catch (Exception ex19)
			{
				MessageBox.Show(ex19.Message);
			}
		}
	}
}
