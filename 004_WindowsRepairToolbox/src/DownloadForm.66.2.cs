using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private ToolTip toolTip;

	private Label outputLabel;

	private System.Windows.Forms.Timer refreshTimer;

	private RichTextBoxPrintCtrl.RichTextBoxPrintCtrl logBox;

	private Label diskReadLabel;

	private string osName;

	private string osVersion;

	private string currentLine;

	private string pendingLine;

	private string domainName;

	private string ipAddress;

	private string documentPath;

	private string hostname;

	private string processorInfo;

	private string memoryInfo;

	private string biosInfo;

	private string diskInfo;

	private string graphicsInfo;

	private string networkInfo;

	private void CollectSystemInfo(object sender, EventArgs e)
	{
		// These texts start empty so that a failed step falls through to its default below instead
		// of leaving a partial value.
		string availabilityText = "";
		try
		{
			availabilityText = Module.bp<string>(948159246u) + bnm().ToString();
		}
		catch (Exception)
		{
		}
		string line;
		string commandResult = "";
		try
		{
			if (IsWindowsXp())
			{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.CreateNoWindow = true;
				startInfo.UseShellExecute = false;
				startInfo.FileName = Module.bp<string>(478945130u);
				startInfo.Arguments = Module.bo<string>(1011262373u);
				startInfo.RedirectStandardOutput = true;
				using (Process process = Process.Start(startInfo))
				{
					using (StreamReader reader = process.StandardOutput)
					{
						while ((line = reader.ReadLine()) != null)
						{
							// Each line overwrites commandResult, so only the last output line
							// survives, with the prefix in front of it.
							commandResult = Module.br<string>(3504369089u) + line;
						}
						reader.Close();
					}
					// Waiting only after the output has been read to the end keeps the child
					// process from blocking on a full pipe.
					process.WaitForExit();
				}
			}
			else
			{
				ProcessStartInfo startInfo2 = new ProcessStartInfo();
				startInfo2.CreateNoWindow = true;
				startInfo2.UseShellExecute = false;
				startInfo2.FileName = Module.br<string>(4129591344u);
				startInfo2.Arguments = Module.bn<string>(1412924232u);
				startInfo2.RedirectStandardOutput = true;
				using (Process process2 = Process.Start(startInfo2))
				{
					using (StreamReader reader2 = process2.StandardOutput)
					{
						while ((line = reader2.ReadLine()) != null)
						{
							commandResult = Module.bq<string>(1363611928u) + line;
						}
						reader2.Close();
					}
					process2.WaitForExit();
				}
			}
		}
		catch (Exception)
		{
		}
		string localAddressText = "";
		string gatewayText = "";
		string physicalAddressText = "";
		try
		{
			List<string> entries = new List<string>();
			NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
			for (int i = 0; i < interfaces.Length; i++)
			{
				NetworkInterface networkInterface = interfaces[i];
				// Interfaces that are not up are skipped, so an adapter that is down never
				// supplies the local address.
				if (networkInterface.OperationalStatus != OperationalStatus.Up)
				{
					continue;
				}
				foreach (UnicastIPAddressInformation unicastAddress in networkInterface.GetIPProperties().UnicastAddresses)
				{
					string gateway = "";
					// If an interface has several gateways, the last one listed wins; with none,
					// gateway stays empty.
					foreach (GatewayIPAddressInformation gatewayAddress in networkInterface.GetIPProperties().GatewayAddresses)
					{
						gateway = gatewayAddress.Address.ToString();
					}
					// Only IPv4 addresses are kept. The gateway loop above still runs for every
					// unicast address.
					if (unicastAddress.Address.AddressFamily != AddressFamily.InterNetwork)
					{
						continue;
					}
					// Each entry is the address, the interface type, the gateway and the hardware
					// address joined by separators. The parsing below takes the address from
					// before the first '*' and the hardware address from after the first '#', so
					// these separators must keep those characters in those positions.
					entries.Add(string.Concat(new string[7]
					{
						unicastAddress.Address.ToString(),
						Module.br<string>(3486393608u),
						networkInterface.NetworkInterfaceType.ToString(),
						Module.bn<string>(2763358762u),
						gateway,
						Module.bp<string>(848226630u),
						networkInterface.GetPhysicalAddress().ToString()
					}));
				}
			}
			// Connecting a UDP socket sends nothing. It only makes the OS pick the local endpoint
			// it would use for that route, which is then matched against the collected entries.
			using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
			{
				AddressFilter filter = new AddressFilter();
				socket.Connect(Module.bp<string>(218971428u), 65530);
				filter.RemoteEndPoint = socket.LocalEndPoint as IPEndPoint;
				string match = entries.FirstOrDefault(new Func<string, bool>(filter.IsAddressMatch));
				// With no matching entry, the three texts stay empty and get their defaults
				// further down.
				if (!string.IsNullOrEmpty(match))
				{
					localAddressText = Module.bp<string>(2051827475u) + match.Split(new char[] { '*' })[0];
					gatewayText = Module.br<string>(3756025823u) + ExtractBetween(match, Module.br<string>(326998013u), Module.bo<string>(3092719177u));
					string physicalAddress = match.Split(new char[] { '#' })[1];
					string formattedAddress = physicalAddress;
					int inserted = 0;
					// Starts at 2 and steps by 2 to split the hardware address into pairs. The
					// inserted counter moves each later position past the separators already
					// added. The spacing is right only if the separator is one character: a
					// 12-character address gets 5 separators, at indexes 2, 5, 8, 11 and 14.
					for (int position = 2; position < physicalAddress.Length; position += 2)
					{
						formattedAddress = formattedAddress.Insert(position + inserted++, Module.bp<string>(3210405263u));
					}
					physicalAddressText = Module.bq<string>(760698582u) + formattedAddress;
				}
			}
		}
		catch (Exception)
		{
		}
		string statusText = "";
		string replyText = "";
		try
		{
			ProcessStartInfo startInfo3 = new ProcessStartInfo();
			startInfo3.CreateNoWindow = true;
			startInfo3.UseShellExecute = false;
			startInfo3.FileName = Module.bo<string>(3396593853u);
			startInfo3.Arguments = Module.bp<string>(748294014u);
			startInfo3.RedirectStandardOutput = true;
			using (Process process3 = Process.Start(startInfo3))
			{
				using (StreamReader reader3 = process3.StandardOutput)
				{
					string outputLine;
					while ((outputLine = reader3.ReadLine()) != null)
					{
						// One line may match both checks. The second check sees the text already
						// changed by the first replacement.
						if (outputLine.Contains(Module.bo<string>(3429778325u)))
						{
							outputLine = outputLine.Replace(Module.bq<string>(306634291u), Module.br<string>(3288663317u));
							statusText = outputLine;
						}
						if (outputLine.Contains(Module.bo<string>(3448016268u)))
						{
							outputLine = outputLine.Replace(Module.bn<string>(1837621693u), Module.br<string>(3162834950u));
							replyText = outputLine;
						}
					}
					reader3.Close();
					Process[] processes = Process.GetProcessesByName(Module.br<string>(3090933026u));
					for (int j = 0; j < processes.Length; j++)
					{
						processes[j].Kill();
					}
				}
				process3.WaitForExit();
			}
		}
		catch (Exception)
		{
		}
		try
		{
			// Defaults apply only to exactly empty strings. A null field stays null, and
			// string.Concat renders it as nothing.
			if (hostname == "")
			{
				hostname = Module.br<string>(2024114741u);
			}
			if (processorInfo == "")
			{
				processorInfo = Module.bq<string>(3175338896u);
			}
			if (memoryInfo == "")
			{
				memoryInfo = Module.bo<string>(3147982040u);
			}
			// The combined hardware summary is built only when all three parts are non-empty.
			// Otherwise a single default replaces the whole summary.
			if (biosInfo != "" && diskInfo != "" && graphicsInfo != "")
			{
				networkInfo = string.Concat(new string[6]
				{
					Module.bo<string>(1425661380u),
					biosInfo,
					Module.br<string>(886181659u),
					diskInfo,
					Module.bp<string>(696448174u),
					graphicsInfo
				});
			}
			else
			{
				networkInfo = Module.br<string>(1580992622u);
			}
			if (localAddressText == "")
			{
				localAddressText = Module.br<string>(2425840229u);
			}
			if (gatewayText == "")
			{
				gatewayText = Module.bn<string>(4106937194u);
			}
			if (statusText == "")
			{
				statusText = Module.bo<string>(2195357478u);
			}
			if (replyText == "")
			{
				replyText = Module.bo<string>(2045065847u);
			}
			if (physicalAddressText == "")
			{
				physicalAddressText = Module.bo<string>(450959822u);
			}
			if (availabilityText == "")
			{
				availabilityText = Module.br<string>(2587619558u);
			}
			if (commandResult == "")
			{
				commandResult = Module.bo<string>(3488880241u);
			}
			toolTip.SetToolTip(outputLabel, string.Concat(new string[21]
			{
				hostname,
				Module.bp<string>(3330110883u),
				processorInfo,
				Module.bp<string>(3330110883u),
				memoryInfo,
				Module.bn<string>(1949169399u),
				networkInfo,
				Module.bq<string>(3321499714u),
				localAddressText,
				Module.br<string>(628292129u),
				gatewayText,
				Module.bq<string>(3805333816u),
				statusText,
				Module.bp<string>(3330110883u),
				replyText,
				Module.br<string>(628292129u),
				physicalAddressText,
				Module.bn<string>(967658477u),
				availabilityText,
				Module.bq<string>(3805333816u),
				commandResult
			}));
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void BuildSummaryText(object sender, EventArgs e)
	{
		RunStatusCommand();
		try
		{
			// When all six fields are empty, one fallback hint replaces the whole summary.
			// Otherwise each empty field gets its own default.
			if (osName == "" && osVersion == "" && currentLine == "" && pendingLine == "" && domainName == "" && ipAddress == "")
			{
				toolTip.SetToolTip(diskReadLabel, Module.br<string>(556390205u));
			}
			else
			{
				if (osName == "")
				{
					osName = Module.bp<string>(1861848745u);
				}
				if (osVersion == "")
				{
					osVersion = Module.bq<string>(3202420470u);
				}
				if (currentLine == "")
				{
					currentLine = Module.br<string>(4258166628u);
				}
				if (pendingLine == "")
				{
					pendingLine = Module.bn<string>(104551359u);
				}
				if (domainName == "")
				{
					domainName = Module.bo<string>(828882943u);
				}
				if (ipAddress == "")
				{
					ipAddress = Module.bp<string>(3075336092u);
				}
				toolTip.SetToolTip(diskReadLabel, string.Concat(new string[11]
				{
					osName,
					Module.bn<string>(1949169399u),
					osVersion,
					Module.br<string>(628292129u),
					currentLine,
					Module.bq<string>(3805333816u),
					pendingLine,
					Module.bq<string>(1103200755u),
					domainName,
					Module.bo<string>(847120886u),
					ipAddress
				}));
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnRefreshNetworkClick(object sender, EventArgs e)
	{
		InitCheckWorker();
	}

	private void OnRefreshDiskClick(object sender, EventArgs e)
	{
		InitUpdateWorker();
	}

	/// <summary>
	/// Returns minimum when value is at or below it, and maximum when value is at or above it.
	/// ClampValue(5, 0, 3) gives 3. If minimum exceeds maximum, any value above minimum gives
	/// maximum.
	/// </summary>
	public static int ClampValue(int value, int minimum, int maximum)
	{
		if (value > minimum)
		{
			if (value < maximum)
			{
				return value;
			}
			return maximum;
		}
		return minimum;
	}

	private void OnCopyClick(object sender, EventArgs e)
	{
		InitScanWorker();
	}

	private void OnPasteClick(object sender, EventArgs e)
	{
		InitPageWorker();
	}

	private void OnClearClick(object sender, EventArgs e)
	{
		InitUploadWorker();
	}

	private void OnSelectAllClick(object sender, EventArgs e)
	{
		InitSensorWorker();
	}

	private void LoadDocument2(object sender, EventArgs e)
	{
		// A file that IsFileLocked reports as locked is skipped rather than loaded, and no message
		// is shown.
		if (documentPath != "" && !IsFileLocked(new FileInfo(documentPath)))
		{
			try
			{
				logBox.LoadFile(documentPath, RichTextBoxStreamType.RichText);
			}
			catch (Exception ex)
			{
				// refreshTimer is stopped before the error dialog appears.
				refreshTimer.Stop();
				MessageBox.Show(string.Concat(new string[8]
				{
					Module.bp<string>(3859433469u),
					Environment.NewLine,
					Environment.NewLine,
					Module.bp<string>(723043961u),
					Environment.NewLine,
					Environment.NewLine,
					Module.bo<string>(3851856833u),
					ex.Message
				}), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	private void OnHelpClick2(object sender, EventArgs e)
	{
		ConfigureControls();
	}
}
