/*
 * Builds the hover text for CpuTempLabel from independent steps: the machine name, the last line
 * of a command's output, the IPv4 address, gateway and hardware address of the adapter the system
 * routes outbound traffic through, and two lines picked from a lookup command's output. Each step
 * has its own try block that swallows errors, so a failed step just leaves its text empty. A final
 * step replaces every empty text, including the form's deviceId, hostNameText and domainText
 * fields, with a fallback and joins them into the tooltip.
 */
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
	/// <summary>
	/// Each child process's output is read to its end before moving on, so the handler blocks until
	/// those processes close their output.
	/// </summary>
	private void ShowNetworkReport(object sender, EventArgs e)
	{
		string gatewayText;
		int index;
		NetworkInterface adapter;
		UnicastIPAddressInformation unicastAddress;
		string gatewayAddress;
		string matchingEntry;
		string macAddress;
		string formattedMac;
		int insertedCount;
		int position;
		Process[] processes;
		string machineText = "";
		string line;
		string outputText = "";
		string addressText;
		string macText;
		string dnsServerText;
		string dnsAddressText;
		try
		{
			machineText = ConcatStrings(Module.bp<string>(1507989214u), ObjectToText(GetMachineName()));
		}
		catch (Exception)
		{
		}
		try
		{
			// Both branches start the same program and differ only in the argument text.
			if (IsWindowsXpOr2003())
			{
				ProcessStartInfo legacyInfo = CreateProcessStartInfo();
				SetCreateNoWindow(legacyInfo, true);
				SetUseShellExecute(legacyInfo, false);
				SetProcessFileName(legacyInfo, Module.bp<string>(3987316932u));
				SetProcessArguments(legacyInfo, Module.bq<string>(2899931074u));
				SetRedirectStandardOutput(legacyInfo, true);
				using (Process legacyProcess = StartProcess(legacyInfo))
				{
					using (StreamReader legacyReader = GetStandardOutput(legacyProcess))
					{
						// Each line overwrites outputText instead of appending, so only the last
						// line survives, prefixed with a fixed label; no output leaves it empty.
						while ((line = ReadLineText(legacyReader)) != null)
						{
							outputText = ConcatStrings(Module.bo<string>(2225952227u), line);
						}
						CloseReader(legacyReader);
					}
					CloseProcess(legacyProcess);
				}
			}
			else
			{
				ProcessStartInfo processStartInfo = CreateProcessStartInfo();
				SetCreateNoWindow(processStartInfo, true);
				SetUseShellExecute(processStartInfo, false);
				SetProcessFileName(processStartInfo, Module.bp<string>(3987316932u));
				SetProcessArguments(processStartInfo, Module.bn<string>(3947609071u));
				SetRedirectStandardOutput(processStartInfo, true);
				using (Process process = StartProcess(processStartInfo))
				{
					using (StreamReader reader = GetStandardOutput(process))
					{
						while ((line = ReadLineText(reader)) != null)
						{
							outputText = ConcatStrings(Module.bo<string>(2225952227u), line);
						}
						CloseReader(reader);
					}
					CloseProcess(process);
				}
			}
		}
		catch (Exception)
		{
		}
		addressText = "";
		gatewayText = "";
		macText = "";
		try
		{
			List<string> entries = new List<string>();
			NetworkInterface[] adapters = GetNetworkInterfaces();
			// One entry is collected per IPv4 unicast address on each adapter that is up: the
			// address, interface type, gateway and physical address, joined by separator texts
			// that later steps split on.
			for (index = 0; index < adapters.Length; index++)
			{
				adapter = adapters[index];
				if (GetOperationalStatus(adapter) != OperationalStatus.Up)
				{
					continue;
				}
				using (IEnumerator<UnicastIPAddressInformation> unicastAddresses = GetUnicastEnumerator(GetUnicastAddresses(GetIpProperties(adapter))))
				{
					while (MoveNextItem(unicastAddresses))
					{
						unicastAddress = unicastAddresses.Current;
						gatewayAddress = "";
						// With several gateways the last one wins; with none the gateway part
						// stays empty.
						using (IEnumerator<GatewayIPAddressInformation> gateways = GetGatewayEnumerator(GetGatewayAddresses(GetIpProperties(adapter))))
						{
							while (MoveNextItem(gateways))
							{
								gatewayAddress = ObjectToText(GetGatewayAddress(gateways.Current));
							}
						}
						if (GetAddressFamily(GetAddress(unicastAddress)) == AddressFamily.InterNetwork)
						{
							entries.Add(JoinStrings(new string[]
							{
								ObjectToText(GetAddress(unicastAddress)),
								Module.bp<string>(1149129834u),
								GetInterfaceType(adapter).ToString(),
								Module.bq<string>(2555819188u),
								gatewayAddress,
								Module.br<string>(3428314381u),
								ObjectToText(GetPhysicalAddress(adapter))
							}));
						}
					}
				}
			}
			// Connecting a UDP socket sends nothing but makes the system pick the local address it
			// would use for that remote endpoint. That local endpoint is handed to AddressFilter,
			// and the first entry its predicate accepts is chosen.
			using (Socket socket = CreateSocket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
			{
				AddressFilter filter = new AddressFilter();
				ConnectSocket(socket, Module.bo<string>(785780528u), 65530);
				filter.RemoteEndPoint = GetLocalEndPoint(socket) as IPEndPoint;
				matchingEntry = entries.FirstOrDefault(filter.MatchesRemoteAddress);
				if (!IsNullOrEmptyText(matchingEntry))
				{
					// The gateway is cut out between two markers, the address is the part before
					// the first '*', and the hardware address is the second '#'-separated part.
					gatewayText = ConcatStrings(Module.br<string>(2825249876u), ExtractBetween(matchingEntry, Module.bq<string>(1240507254u), Module.bn<string>(3068825175u)));
					addressText = ConcatStrings(Module.bq<string>(4126145833u), SplitText(matchingEntry, new char[]
					{
						'*'
					})[0]);
					macAddress = SplitText(matchingEntry, new char[]
					{
						'#'
					})[1];
					formattedMac = macAddress;
					insertedCount = 0;
					// Each insertion index is shifted by the number of earlier insertions. For a
					// one-character separator and the 12-character address 001A2B3C4D5E, inserts
					// land at 2, 5, 8, 11 and 14, giving six pairs joined by five separators.
					for (position = 2; position < GetStringLength(macAddress); position += 2)
					{
						formattedMac = InsertText(formattedMac, position + insertedCount++, Module.bo<string>(3691671727u));
					}
					macText = ConcatStrings(Module.bp<string>(2663959949u), formattedMac);
				}
			}
		}
		catch (Exception)
		{
		}
		dnsServerText = "";
		dnsAddressText = "";
		try
		{
			ProcessStartInfo lookupInfo = CreateProcessStartInfo();
			SetCreateNoWindow(lookupInfo, true);
			SetUseShellExecute(lookupInfo, false);
			SetProcessFileName(lookupInfo, Module.bo<string>(1306177328u));
			SetProcessArguments(lookupInfo, Module.bp<string>(2991968942u));
			SetRedirectStandardOutput(lookupInfo, true);
			using (Process lookupProcess = StartProcess(lookupInfo))
			{
				using (StreamReader lookupReader = GetStandardOutput(lookupProcess))
				{
					// Lines holding either of two markers are kept after a text replacement; a
					// later matching line overwrites an earlier one.
					while ((line = ReadLineText(lookupReader)) != null)
					{
						if (StringContains(line, Module.bp<string>(1414531402u)))
						{
							line = ReplaceText(line, Module.bn<string>(580901763u), Module.bp<string>(3585379503u));
							dnsServerText = line;
						}
						else if (StringContains(line, Module.bq<string>(2161629707u)))
						{
							line = ReplaceText(line, Module.br<string>(3837250224u), Module.br<string>(2269282511u));
							dnsAddressText = line;
						}
					}
					CloseReader(lookupReader);
					// Every running process with this name is killed, not only the one started
					// here.
					processes = GetProcessesByName(Module.bq<string>(1989573764u));
					for (index = 0; index < processes.Length; index++)
					{
						TryKillProcess(processes[index]);
					}
				}
				CloseProcess(lookupProcess);
			}
		}
		catch (Exception)
		{
		}
		try
		{
			// Empty fields are overwritten with fallback texts, so these changes stay on the form
			// after the handler returns.
			if (StringEquals(deviceId, ""))
			{
				deviceId = Module.bq<string>(557558077u);
			}
			if (StringEquals(hostNameText, ""))
			{
				hostNameText = Module.bn<string>(1949569600u);
			}
			if (StringEquals(domainText, ""))
			{
				domainText = Module.bo<string>(1859887173u);
			}
			// The routing text is built only when importPath, routingText and languageCode are all
			// non-empty; otherwise a single fallback is used.
			if (StringEquals(importPath, "") || StringEquals(routingText, "") || StringEquals(languageCode, ""))
			{
				ipRoutingText = Module.bn<string>(3186622525u);
			}
			else
			{
				ipRoutingText = JoinStrings(new string[]
				{
					Module.bq<string>(218936739u),
					importPath,
					Module.br<string>(1078304195u),
					routingText,
					Module.bq<string>(986433274u),
					languageCode
				});
			}
			if (StringEquals(gatewayText, ""))
			{
				gatewayText = Module.bq<string>(369169524u);
			}
			if (StringEquals(addressText, ""))
			{
				addressText = Module.bq<string>(1817517821u);
			}
			if (StringEquals(dnsServerText, ""))
			{
				dnsServerText = Module.bn<string>(3344473384u);
			}
			if (StringEquals(dnsAddressText, ""))
			{
				dnsAddressText = Module.br<string>(1551345207u);
			}
			if (StringEquals(macText, ""))
			{
				macText = Module.bn<string>(708121696u);
			}
			if (StringEquals(machineText, ""))
			{
				machineText = Module.bp<string>(1539746252u);
			}
			if (StringEquals(outputText, ""))
			{
				outputText = Module.bo<string>(4169945298u);
			}
			// Values and separator texts are joined in a fixed order, and some separators repeat
			// between pairs.
			SetToolTip(toolTip, CpuTempLabel, JoinStrings(new string[]
			{
				deviceId,
				Module.bo<string>(4043989955u),
				hostNameText,
				Module.bq<string>(2427409561u),
				domainText,
				Module.br<string>(2972281398u),
				ipRoutingText,
				Module.bo<string>(2932372345u),
				addressText,
				Module.bq<string>(2427409561u),
				gatewayText,
				Module.bp<string>(2961118555u),
				dnsServerText,
				Module.bq<string>(2427409561u),
				dnsAddressText,
				Module.bn<string>(1784809960u),
				macText,
				Module.bq<string>(3703701915u),
				machineText,
				Module.bp<string>(2961118555u),
				outputText
			}));
		}
		catch (Exception ex)
		{
			// Only errors from the fallback and tooltip step reach this box; the earlier steps
			// fail silently.
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
