using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void RunRepairWorkflow()
	{
		if (IsCheckBoxChecked(ComponentCheck03))
		{
			try
			{
				LoadConfigFields(Module.bq<string>(3114555022u));
				using (StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bo<string>(1956540622u)), true))
				{
					streamWriter.WriteLine(Module.bn<string>(2215827181u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				progressBar.Value = 20;
				statusGroup.Text = Module.bq<string>(1347525229u);
				using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.bq<string>(3489337208u)))
				{
					string text = Application.StartupPath + Module.bq<string>(2931660759u);
					streamWriter2.WriteLine(Module.br<string>(3490701685u) + Application.StartupPath + Module.bq<string>(2931660759u));
					streamWriter2.WriteLine(fileName + Module.bo<string>(1403755674u) + text + Module.br<string>(2718406187u));
					streamWriter2.Close();
				}
				Process.Start(new ProcessStartInfo
				{
					WindowStyle = ProcessWindowStyle.Hidden,
					FileName = Application.StartupPath + Module.bq<string>(3489337208u)
				});
				while (!IsProcessRunning(targetPath))
				{
					DateTime now = DateTime.Now;
					while ((DateTime.Now - now).Seconds < 1)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
				}
				while (IsProcessRunning(targetPath))
				{
					DateTime now2 = DateTime.Now;
					while ((DateTime.Now - now2).Seconds < 2)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
				}
				if (File.Exists(Application.StartupPath + Module.br<string>(2571692602u)))
				{
					using (StreamWriter streamWriter3 = new StreamWriter(Application.StartupPath + Module.bp<string>(1789576703u), append: true))
					{
						streamWriter3.WriteLine(Module.bn<string>(2646457891u), DateTime.Now.ToShortTimeString());
						streamWriter3.WriteLine("");
						streamWriter3.Close();
					}
				}
				if (stopRequested)
				{
					return;
				}
				RunPatchWorkflow();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControls();
				return;
			}
		}
		else if (!stopRequested)
		{
			RunPatchWorkflow();
		}
	}

	private void RunPatchWorkflow()
	{
		if (IsCheckBoxChecked(ComponentCheck02))
		{
			try
			{
				using (StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(1789576703u)), true))
				{
					streamWriter.WriteLine(Module.br<string>(490139180u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				progressBar.Value = 30;
				statusGroup.Text = Module.br<string>(2130286715u);
				using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.bq<string>(3842833573u)))
				{
					if (Environment.Is64BitOperatingSystem)
					{
						LoadConfigFields(Module.bp<string>(2306995074u));
						if (Use64BitRadio.Checked)
						{
							streamWriter2.WriteLine(Module.br<string>(3490701685u) + Application.StartupPath + Module.bo<string>(3753186246u));
							streamWriter2.WriteLine(fileName + Module.bo<string>(1191873805u));
							streamWriter2.Close();
						}
						if (Use32BitRadio.Checked)
						{
							streamWriter2.WriteLine(Module.br<string>(3490701685u) + Application.StartupPath + Module.br<string>(3219118002u));
							streamWriter2.WriteLine(fileName + Module.bn<string>(234257880u));
							streamWriter2.Close();
						}
					}
					else
					{
						LoadConfigFields(Module.bq<string>(7881265u));
						if (Use64BitRadio.Checked)
						{
							streamWriter2.WriteLine(Module.bn<string>(2986819921u) + Application.StartupPath + Module.br<string>(3219118002u));
							streamWriter2.WriteLine(fileName + Module.bp<string>(3444919392u));
							streamWriter2.Close();
						}
						if (Use32BitRadio.Checked)
						{
							streamWriter2.WriteLine(Module.br<string>(3490701685u) + Application.StartupPath + Module.bq<string>(2714284450u));
							streamWriter2.WriteLine(fileName + Module.br<string>(1099762734u));
							streamWriter2.Close();
						}
					}
				}
				Process.Start(new ProcessStartInfo
				{
					WindowStyle = ProcessWindowStyle.Hidden,
					FileName = Application.StartupPath + Module.bq<string>(3842833573u)
				});
				while (!IsProcessRunning(targetPath))
				{
					DateTime now = DateTime.Now;
					while ((DateTime.Now - now).Seconds < 1)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
				}
				while (IsProcessRunning(targetPath))
				{
					DateTime now2 = DateTime.Now;
					while ((DateTime.Now - now2).Seconds < 2)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
				}
				if (File.Exists(Application.StartupPath + Module.bn<string>(1060714316u)))
				{
					using (StreamWriter streamWriter3 = new StreamWriter(Application.StartupPath + Module.bp<string>(1789576703u), append: true))
					{
						streamWriter3.WriteLine(Module.bq<string>(1016715540u), DateTime.Now.ToShortTimeString());
						streamWriter3.WriteLine("");
						streamWriter3.Close();
					}
				}
				if (stopRequested)
				{
					return;
				}
				string text = Environment.ExpandEnvironmentVariables(Module.br<string>(2193194424u));
				if (File.Exists(text))
				{
					File.Copy(text, Application.StartupPath + Module.bn<string>(927275226u));
				}
				RunPrimaryWorkflow();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControls();
				return;
			}
		}
		else if (!stopRequested)
		{
			RunPrimaryWorkflow();
		}
	}

	private void RunCleanWorkflow()
	{
		if (IsCheckBoxChecked(CleanCheckBox))
		{
			try
			{
				LoadConfigFields(Module.br<string>(3843594689u));
				using (StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(1789576703u)), true))
				{
					streamWriter.WriteLine(Module.br<string>(609303649u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				progressBar.Value = 60;
				statusGroup.Text = Module.bp<string>(3837338662u);
				using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.bp<string>(2582175201u)))
				{
					streamWriter2.WriteLine(Module.br<string>(3490701685u) + Application.StartupPath + Module.bo<string>(2879254300u));
					streamWriter2.WriteLine(fileName + Module.bn<string>(2828062665u) + Application.StartupPath + Module.bn<string>(3252098u));
					streamWriter2.Close();
				}
				Process.Start(new ProcessStartInfo
				{
					WindowStyle = ProcessWindowStyle.Hidden,
					FileName = Application.StartupPath + Module.br<string>(2046926848u)
				});
				while (!IsProcessRunning(targetPath))
				{
					DateTime now = DateTime.Now;
					while ((DateTime.Now - now).Seconds < 1)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
				}
				while (IsProcessRunning(targetPath))
				{
					DateTime now2 = DateTime.Now;
					while ((DateTime.Now - now2).Seconds < 2)
					{
						Application.DoEvents();
						Thread.Sleep(1);
					}
				}
				if (File.Exists(Application.StartupPath + Module.bq<string>(1276934266u)))
				{
					using (StreamWriter streamWriter3 = new StreamWriter(Application.StartupPath + Module.bn<string>(1060714316u), append: true))
					{
						streamWriter3.WriteLine(Module.bn<string>(2222507531u), DateTime.Now.ToShortTimeString());
						streamWriter3.WriteLine("");
						streamWriter3.Close();
					}
				}
				if (OptionCheck11.Checked)
				{
					if (!stopRequested)
					{
						RunCleanupWorkflow();
					}
				}
				else if (!stopRequested)
				{
					RunRestart();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControls();
				return;
			}
		}
		else if (OptionCheck11.Checked)
		{
			if (!stopRequested)
			{
				RunCleanupWorkflow();
			}
		}
		else if (!stopRequested)
		{
			RunRestart();
		}
	}
}
