/*
 * Gathers machine details for DownloadForm, shows them as the tooltip of helpLink, and wires the
 * form's buttons to report actions. CollectSystemInfo runs a chain of independent try blocks that
 * write into shared form fields: the machine name, the output of two hidden console processes, and
 * the active IPv4 interface found through a UDP socket. A final block fills any field still empty
 * with a default and joins everything into one tooltip string. The other handlers call report
 * helpers, open a GridForm, or reload the rich-text report from CurrentFilePath.
 */
using RichTextBoxPrintCtrl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Windows_Repair_Toolbox.global;
using Windows_Repair_Toolbox.Properties;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Each try block fails on its own. An exception leaves that block's fields as they were, and
	/// the next block still runs. Only the final block reports an error, through a message box.
	/// </summary>
	private void CollectSystemInfo(object sender, EventArgs e)
	{
		try
		{
			SystemSerial = ConcatStrings(Module.bv<string>(2752303641u), ObjectToString(GetMachineName()));
		}
		catch (Exception)
		{
		}
		try
		{
			// The command runs with no window and no shell so that its standard output can be
			// redirected and read below.
			ProcessStartInfo serialStartInfo = CreateProcessStartInfo();
			SetCreateNoWindow(serialStartInfo, true);
			SetUseShellExecute(serialStartInfo, false);
			SetProcessFileName(serialStartInfo, Module.bw<string>(497675792u));
			SetProcessArguments(serialStartInfo, Module.bu<string>(4123386617u));
			SetRedirectStandardOutput(serialStartInfo, true);
			using (Process serialProcess = StartProcess(serialStartInfo))
			{
				using (StreamReader serialReader = GetStandardOutput(serialProcess))
				{
					string serialLine;
					// Each output line overwrites DiskSerial, so only the last line the command
					// prints is kept.
					while ((serialLine = ReadTextLine(serialReader)) != null)
					{
						DiskSerial = ConcatStrings(Module.bs<string>(682977823u), serialLine);
					}
					CloseTextReader(serialReader);
				}
				CloseProcess(serialProcess);
			}
		}
		catch (Exception)
		{
		}
		try
		{
			// Builds one text line for each IPv4 unicast address on an interface that is Up. Each
			// line holds the address, interface type, gateway and physical address, joined by
			// separator strings that the parsing below depends on.
			List<string> addressLines = new List<string>();
			NetworkInterface[] allNetworkInterfaces = GetNetworkInterfaces();
			for (int interfaceIndex = 0; interfaceIndex < allNetworkInterfaces.Length; interfaceIndex++)
			{
				NetworkInterface networkInterface = allNetworkInterfaces[interfaceIndex];
				if (GetOperationalStatus(networkInterface) != OperationalStatus.Up)
				{
					continue;
				}
				using (IEnumerator<UnicastIPAddressInformation> unicastEnumerator = GetUnicastEnumerator(GetUnicastAddresses(GetIpProperties(networkInterface))))
				{
					while (MoveNextItem(unicastEnumerator))
					{
						UnicastIPAddressInformation current = unicastEnumerator.Current;
						string gateway = "";
						// The gateway list is walked again for every address, and the last entry
						// wins. With no gateways, the field stays empty.
						using (IEnumerator<GatewayIPAddressInformation> gatewayEnumerator = GetGatewayEnumerator(GetGatewayAddresses(GetIpProperties(networkInterface))))
						{
							while (MoveNextItem(gatewayEnumerator))
							{
								gateway = ObjectToString(GetGatewayAddress(gatewayEnumerator.Current));
							}
						}
						if (GetAddressFamily(GetIpAddressInfo(current)) == AddressFamily.InterNetwork)
						{
							addressLines.Add(JoinLines(new string[]
							{
								ObjectToString(GetIpAddressInfo(current)),
								Module.bu<string>(2935404357u),
								GetInterfaceType(networkInterface).ToString(),
								Module.bw<string>(786081950u),
								gateway,
								Module.bv<string>(2151837662u),
								ObjectToString(GetPhysicalAddress(networkInterface))
							}));
						}
					}
				}
			}
			// Connecting a UDP socket sends no packet, but it makes the OS pick the local endpoint
			// for that route. That endpoint identifies the interface used for outbound traffic.
			using (Socket socket = CreateSocket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
			{
				AddressChecker addressChecker = new AddressChecker();
				ConnectSocket(socket, Module.bt<string>(3432285756u), 65530);
				addressChecker.EndPoint = GetLocalEndPoint(socket) as IPEndPoint;
				// Picks the first collected line that addressChecker accepts for the endpoint. If
				// no line matches, ProcessorInfo, NetworkAddress and GatewayAddress keep their
				// earlier values.
				string addressLine = addressLines.FirstOrDefault(addressChecker.IsAddressMatch);
				if (!IsNullOrEmptyText(addressLine))
				{
					ProcessorInfo = ConcatStrings(Module.bv<string>(2714431307u), SplitText(addressLine, new char[] { '*' })[0]);
					NetworkAddress = ConcatStrings(Module.bs<string>(2513369525u), ExtractBetween(addressLine, Module.bs<string>(898658300u), Module.bs<string>(569602555u)));
					// Taking index 1 throws when the line contains no '#'. The surrounding catch
					// absorbs that, and the fields set above remain assigned.
					string macText = SplitText(addressLine, new char[] { '#' })[1];
					string formattedMac = macText;
					int insertedCount = 0;
					// The offset grows by one per insert, so each separator lands after the next
					// pair when the separator is one character. For example, "AABBCCDDEEFF" gets
					// inserts at 2, 5, 8, 11 and 14, which is five separators for six pairs.
					for (int position = 2; position < GetStringLength(macText); position += 2)
					{
						formattedMac = InsertText(formattedMac, position + insertedCount++, Module.bt<string>(3434718436u));
					}
					GatewayAddress = ConcatStrings(Module.bv<string>(144505729u), formattedMac);
				}
			}
		}
		catch (Exception)
		{
		}
		try
		{
			ProcessStartInfo processStartInfo = CreateProcessStartInfo();
			SetCreateNoWindow(processStartInfo, true);
			SetUseShellExecute(processStartInfo, false);
			SetProcessFileName(processStartInfo, Module.bu<string>(3218727957u));
			SetProcessArguments(processStartInfo, Module.bs<string>(3552155506u));
			SetRedirectStandardOutput(processStartInfo, true);
			using (Process process = StartProcess(processStartInfo))
			{
				using (StreamReader streamReader = GetStandardOutput(process))
				{
					// Lines are scanned in order. A line with the first marker sets Manufacturer,
					// and a line with the second sets ModelName and ends the scan. A manufacturer
					// line printed after the model line is therefore never read.
					while ((OutputLine = ReadTextLine(streamReader)) != null)
					{
						if (ContainsText(OutputLine, Module.bt<string>(2170813635u)))
						{
							OutputLine = ReplaceText(OutputLine, Module.bu<string>(650842042u), Module.bs<string>(1124797981u));
							Manufacturer = OutputLine;
						}
						if (ContainsText(OutputLine, Module.bw<string>(1769685512u)))
						{
							OutputLine = ReplaceText(OutputLine, Module.bw<string>(1769685512u), Module.bv<string>(1826674903u));
							ModelName = OutputLine;
							break;
						}
					}
					CloseTextReader(streamReader);
					// Every running process with this name is killed, not only the one started
					// here.
					Process[] leftoverProcesses = GetProcessesByName(Module.bu<string>(2205320180u));
					for (int processIndex = 0; processIndex < leftoverProcesses.Length; processIndex++)
					{
						KillProcess(leftoverProcesses[processIndex]);
					}
				}
				CloseProcess(process);
			}
		}
		catch (Exception)
		{
		}
		try
		{
			// Each field still empty after collection is replaced by a fixed default before the
			// tooltip is built.
			if (StringsEqual(ComputerName, ""))
			{
				ComputerName = Module.bu<string>(3221438412u);
			}
			if (StringsEqual(UserName, ""))
			{
				UserName = Module.bs<string>(698111526u);
			}
			if (StringsEqual(OsVersion, ""))
			{
				OsVersion = Module.bv<string>(3370051728u);
			}
			if (StringsEqual(ProcessorInfo, ""))
			{
				ProcessorInfo = Module.bu<string>(834582791u);
			}
			if (StringsEqual(NetworkAddress, ""))
			{
				NetworkAddress = Module.bv<string>(3590888123u);
			}
			if (StringsEqual(SystemSerial, ""))
			{
				SystemSerial = Module.bv<string>(2440427255u);
			}
			if (StringsEqual(Manufacturer, ""))
			{
				Manufacturer = Module.bt<string>(3812819580u);
			}
			if (StringsEqual(ModelName, ""))
			{
				ModelName = Module.bt<string>(1339978681u);
			}
			if (StringsEqual(GatewayAddress, ""))
			{
				GatewayAddress = Module.bu<string>(2844938491u);
			}
			if (StringsEqual(DiskSerial, ""))
			{
				DiskSerial = Module.bt<string>(3302268647u);
			}
			// The owner block is used only when name, email and phone are all non-empty. If any
			// one is empty, a single fixed text replaces the whole block.
			if (!StringsEqual(ownerName, "") && !StringsEqual(ownerEmail, "") && !StringsEqual(ownerPhone, ""))
			{
				ReportBody = JoinLines(new string[]
				{
					Module.bu<string>(2671546752u),
					ownerName,
					Module.bt<string>(2895614994u),
					ownerEmail,
					Module.bw<string>(1083226668u),
					ownerPhone
				});
			}
			else
			{
				ReportBody = Module.bv<string>(3513844287u);
			}
			// The fields are joined in a fixed order, with separator strings between them, and set
			// as helpLink's tooltip on toolTip.
			SetToolTipText(toolTip, helpLink, JoinLines(new string[]
			{
				ComputerName,
				Module.bv<string>(3456386202u),
				UserName,
				Module.bs<string>(3589373575u),
				OsVersion,
				Module.bt<string>(178713246u),
				ReportBody,
				Module.bw<string>(4143600158u),
				ProcessorInfo,
				Module.bv<string>(3456386202u),
				NetworkAddress,
				Module.bs<string>(3589373575u),
				Manufacturer,
				Module.bw<string>(3892651776u),
				ModelName,
				Module.bu<string>(12110789u),
				GatewayAddress,
				Module.bv<string>(733672120u),
				SystemSerial,
				Module.bv<string>(3456386202u),
				DiskSerial
			}));
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnHelpLinkClicked2(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// A new GridForm is created on every click, so repeated clicks produce separate instances.
		GridForm gridForm = new GridForm();
		ShowControl(gridForm);
		ActivateForm(gridForm);
	}

	private void OnSaveReportClicked(object sender, EventArgs e)
	{
		SaveReport();
	}

	private void OnEmailReportClicked(object sender, EventArgs e)
	{
		EmailReport();
	}

	/// <summary>
	/// Clamps value into the range from minimum to maximum. For example, with bounds 0 and 10, an
	/// input of 5 returns 5, -3 returns 0 and 12 returns 10. A value equal to minimum returns
	/// minimum.
	/// </summary>
	public static int MiddleOfThree(int value, int minimum, int maximum)
	{
		if (value > minimum)
		{
			if (value >= maximum)
			{
				return maximum;
			}
			return value;
		}
		return minimum;
	}

	private void OnCopyClicked(object sender, EventArgs e)
	{
		CopyReport();
	}

	private void OnPrintPreviewClicked(object sender, EventArgs e)
	{
		ShowPrintPreview();
	}

	private void OnCloseClicked(object sender, EventArgs e)
	{
		CloseReport();
	}

	private void OnRefreshClicked(object sender, EventArgs e)
	{
		RefreshReport();
	}

	private void LoadRichTextReport(object sender, EventArgs e)
	{
		// Loads only when a path is set and the file is not locked, so a file held by another
		// program is skipped quietly instead of raising an error.
		if (StringsDiffer(CurrentFilePath, "") && !IsFileLocked(CreateFileInfo(CurrentFilePath)))
		{
			try
			{
				Editor.LoadFile(CurrentFilePath, RichTextBoxStreamType.RichText);
			}
			catch (Exception ex)
			{
				// refreshTimer is stopped before the message appears, so no further timed refresh
				// runs after a failed load.
				StopTimer(refreshTimer);
				ShowMessage(JoinLines(new string[]
				{
					"Unable to display the report because, ",
					GetNewLine(),
					GetNewLine(),
					"The file may be open in another program.",
					GetNewLine(),
					GetNewLine(),
					"Error Message Details: ",
					GetExceptionMessage(ex)
				}), Module.bt<string>(3191832353u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	private void OnClearClicked(object sender, EventArgs e)
	{
		// Clearing is done entirely by ApplyTheme.
		ApplyTheme();
	}
}
