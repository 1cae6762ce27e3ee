/*
 * Builds text summaries of the machine, shows them as tooltips on form labels, and passes the
 * form's button clicks on to helper methods. The report handler runs four separate gathering
 * steps: the machine name, the last line of one command's output, the IPv4 adapter that carries
 * outgoing traffic, and chosen lines of a second command's output. Each step has its own try
 * block, so a failure only leaves that step's values empty. The handler then fills every empty
 * value, including several class fields set elsewhere, with fallback text and joins them all into
 * one tooltip. The refresh handler does the same for a second group of fields after calling
 * RunCommandQuietly.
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
    #region System Report

    private void OnGenerateReportClick(object sender, EventArgs e)
    {
        // Computer name
        string computerName = "";
        // Environment.MachineName throws InvalidOperationException when the name cannot be read;
        // the empty catch leaves computerName empty, and the fallback near the end supplies it.
        try
        {
            computerName = Module.bq<string>(4001866321u) + Environment.MachineName;
        }
        catch (Exception)
        {
        }

        // Operating system details, read from the last line of the command output
        string outputLine;
        string systemInfo = "";
        try
        {
            // IsWindowsXpOrLater chooses between two command setups. Both hide the window and
            // redirect standard output, and redirection requires UseShellExecute to be false.
            if (IsWindowsXpOrLater())
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                startInfo.FileName = Module.bq<string>(1250541816u);
                startInfo.Arguments = Module.bo<string>(3475160127u);
                startInfo.RedirectStandardOutput = true;

                using (Process process = Process.Start(startInfo))
                {
                    using (StreamReader reader = process.StandardOutput)
                    {
                        // Each line overwrites systemInfo, so only the final line survives, with
                        // the prefix in front; output with no lines leaves it empty.
                        while ((outputLine = reader.ReadLine()) != null)
                        {
                            systemInfo = Module.bo<string>(3784871610u) + outputLine;
                        }

                        reader.Close();
                    }

                    process.Close();
                }
            }
            else
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                startInfo.FileName = Module.bp<string>(1128824177u);
                startInfo.Arguments = Module.bo<string>(3452022947u);
                startInfo.RedirectStandardOutput = true;

                using (Process process = Process.Start(startInfo))
                {
                    using (StreamReader reader = process.StandardOutput)
                    {
                        while ((outputLine = reader.ReadLine()) != null)
                        {
                            systemInfo = Module.bp<string>(400322491u) + outputLine;
                        }

                        reader.Close();
                    }

                    process.Close();
                }
            }
        }
        catch (Exception)
        {
        }

        // Network details of the adapter used for outgoing traffic
        string ipAddress = "";
        string gateway = "";
        string macAddress = "";
        try
        {
            // Each entry describes one IPv4 unicast address of an adapter that is up, as address,
            // separator, interface type, separator, gateway, separator, physical address; the
            // parsing below splits this text apart again.
            List<string> adapters = new List<string>();
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            for (int i = 0; i < interfaces.Length; i++)
            {
                NetworkInterface adapter = interfaces[i];
                if (adapter.OperationalStatus != OperationalStatus.Up)
                    continue;

                foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
                {
                    string gatewayAddress = "";
                    // When an adapter lists several gateways, only the last one is kept; with
                    // none, the gateway part of the entry stays empty.
                    foreach (GatewayIPAddressInformation gatewayInfo in adapter.GetIPProperties().GatewayAddresses)
                    {
                        gatewayAddress = gatewayInfo.Address.ToString();
                    }

                    // IPv6 and other address families are skipped, to match the IPv4 socket used
                    // below.
                    if (address.Address.AddressFamily != AddressFamily.InterNetwork)
                        continue;

                    adapters.Add(string.Concat(new string[]
                    {
                        address.Address.ToString(),
                        Module.br<string>(173550089u),
                        adapter.NetworkInterfaceType.ToString(),
                        Module.br<string>(3611364087u),
                        gatewayAddress,
                        Module.bq<string>(2474447481u),
                        adapter.GetPhysicalAddress().ToString()
                    }));
                }
            }

            // Connecting a UDP socket sends no packet; it only makes the system choose a route and
            // bind a local endpoint, so LocalEndPoint gives the address of the adapter used for
            // outgoing traffic. With no route, Connect throws and all three network values stay
            // empty.
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.IP))
            {
                EndpointMatcher matcher = new EndpointMatcher();
                socket.Connect(Module.bn<string>(2007501007u), 65530);
                matcher.Endpoint = socket.LocalEndPoint as IPEndPoint;
                // FirstOrDefault returns null when the matcher, which holds the local endpoint,
                // accepts no entry; IsNullOrEmpty below then skips all parsing.
                string adapterInfo = adapters.FirstOrDefault(new Func<string, bool>(matcher.ContainsEndpointAddress));

                if (!string.IsNullOrEmpty(adapterInfo))
                {
                    ipAddress = Module.bn<string>(3477657736u) + adapterInfo.Split(new char[] { '*' })[0];
                    // The end marker is the same text that each adapter entry puts before the
                    // physical address, so the gateway is read up to that point.
                    gateway = Module.bo<string>(63052920u) + ExtractBetween(adapterInfo, Module.bp<string>(513757532u), Module.bq<string>(2474447481u));

                    // Put a separator between every pair of characters of the physical address
                    string rawMac = adapterInfo.Split(new char[] { '#' })[1];
                    string formattedMac = rawMac;
                    int inserted = 0;
                    // Splitting on '#' takes the second piece; an entry without '#' throws, the
                    // catch swallows it, and macAddress stays empty. The index position + inserted
                    // allows for separators already added and assumes each adds one character: for
                    // 001A2B3C4D5E, inserts land at 2, 5, 8, 11 and 14, giving five separators
                    // between six pairs.
                    for (int position = 2; position < rawMac.Length; position += 2)
                    {
                        formattedMac = formattedMac.Insert(position + inserted++, Module.bp<string>(3792147263u));
                    }

                    macAddress = Module.bp<string>(2007506889u) + formattedMac;
                }
            }
        }
        catch (Exception)
        {
        }

        // Further details read from command output
        string extraInfo = "";
        string extraDetail = "";
        try
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.FileName = Module.bq<string>(1250541816u);
            startInfo.Arguments = Module.bp<string>(2295088286u);
            startInfo.RedirectStandardOutput = true;

            using (Process process = Process.Start(startInfo))
            {
                using (StreamReader reader = process.StandardOutput)
                {
                    while ((outputLine = reader.ReadLine()) != null)
                    {
                        // The first marker's line is stored after a replacement; the check below
                        // then runs on that possibly replaced line.
                        if (outputLine.Contains(Module.bq<string>(4206046405u)))
                        {
                            outputLine = outputLine.Replace(Module.bn<string>(3362154845u), Module.br<string>(3120905002u));
                            extraInfo = outputLine;
                        }

                        if (outputLine.Contains(Module.bn<string>(2959564814u)))
                        {
                            outputLine = outputLine.Replace(Module.bn<string>(2959564814u), Module.bq<string>(2508477495u));
                            extraDetail = outputLine;
                            // Reading stops at the second marker, so the command may still be
                            // running when the reader is closed.
                            break;
                        }
                    }

                    reader.Close();

                    // Kills every process with this name, not only the one started here, which
                    // also ends the command if the early break left it running.
                    Process[] leftovers = Process.GetProcessesByName(Module.bo<string>(4025171553u));
                    for (int i = 0; i < leftovers.Length; i++)
                    {
                        leftovers[i].Kill();
                    }
                }

                process.Close();
            }
        }
        catch (Exception)
        {
        }

        // Fill in what could not be found and show the report
        try
        {
            // These class fields are set elsewhere, and the fallbacks are written back into them,
            // so later clicks see the fallback text rather than empty strings. A null field does
            // not equal the empty string and is kept; string.Concat then treats it as empty.
            if (machineModel == "")
                machineModel = Module.bp<string>(884037646u);

            if (serialNumber == "")
                serialNumber = Module.bo<string>(142912439u);

            if (cpuModel == "")
                cpuModel = Module.bo<string>(3795319589u);

            // The hardware line is built only when all three parts are known; if any one is
            // missing, a single fallback replaces the whole line.
            if (ramSize != "" && videoCard != "" && monitorInfo != "")
            {
                hardwareSummary = string.Concat(new string[]
                {
                    Module.br<string>(3629266388u), ramSize,
                    Module.bo<string>(1556673982u), videoCard,
                    Module.bo<string>(3777463303u), monitorInfo
                });
            }
            else
            {
                hardwareSummary = Module.bp<string>(875934960u);
            }

            if (ipAddress == "")
                ipAddress = Module.bo<string>(3669185710u);

            if (gateway == "")
                gateway = Module.br<string>(3521353271u);

            if (extraInfo == "")
                extraInfo = Module.bo<string>(613064346u);

            if (extraDetail == "")
                extraDetail = Module.bn<string>(3505698415u);

            if (macAddress == "")
                macAddress = Module.bn<string>(306338496u);

            if (computerName == "")
                computerName = Module.br<string>(1356992595u);

            if (systemInfo == "")
                systemInfo = Module.bn<string>(2900143281u);

            toolTip.SetToolTip(reportLabel, string.Concat(new string[]
            {
                machineModel, Module.br<string>(405228078u),
                serialNumber, Module.bo<string>(45196634u),
                cpuModel, Module.bp<string>(588353563u),
                hardwareSummary, Module.br<string>(3618015036u),
                ipAddress, Module.bq<string>(3931953406u),
                gateway, Module.bq<string>(3931953406u),
                extraInfo, Module.br<string>(405228078u),
                extraDetail, Module.bq<string>(3931953406u),
                macAddress, Module.bq<string>(3920610068u),
                computerName, Module.bn<string>(3428256728u),
                systemInfo
            }));
        }
        catch (Exception ex)
        {
            // Only this final joining step reports errors; failures in the gathering steps above
            // are swallowed silently.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    #endregion

    private void OnRefreshDisplayClick(object sender, EventArgs e)
    {
        // RunCommandQuietly runs before the fields are checked, and any exception it throws is not
        // caught in this handler.
        RunCommandQuietly();
        try
        {
            // Nothing gathered at all
            if (cachedLine1 == "" && cachedLine2 == "" && cachedLine3 == "" &&
                cachedLine4 == "" && lastWordOfLine == "" && diskInfo == "")
            {
                // When all six are empty, one fallback replaces the whole tooltip and the fields
                // stay empty, so the next click tests them again.
                toolTip.SetToolTip(statusLabel, Module.bq<string>(2200354482u));
                return;
            }

            // From here on, each empty field gets its fallback, which stays stored in the field.
            if (cachedLine1 == "")
                cachedLine1 = Module.bo<string>(872854220u);

            if (cachedLine2 == "")
                cachedLine2 = Module.bo<string>(2250523232u);

            if (cachedLine3 == "")
                cachedLine3 = Module.bp<string>(2235936294u);

            if (cachedLine4 == "")
                cachedLine4 = Module.bo<string>(1399728466u);

            if (lastWordOfLine == "")
                lastWordOfLine = Module.bo<string>(3156520501u);

            if (diskInfo == "")
                diskInfo = Module.bq<string>(844938599u);

            toolTip.SetToolTip(statusLabel, string.Concat(new string[]
            {
                cachedLine1, Module.bo<string>(45196634u),
                cachedLine2, Module.br<string>(405228078u),
                cachedLine3, Module.bn<string>(3428256728u),
                cachedLine4, Module.bo<string>(2444548815u),
                lastWordOfLine, Module.bo<string>(1446002826u),
                diskInfo
            }));
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// This and the other one-line click handlers below only call one helper each, with no checks
    /// of their own.
    /// </summary>
    private void OnPrintClick(object sender, EventArgs e)
    {
        PrintReport();
    }

    private void OnSaveClick(object sender, EventArgs e)
    {
        SaveReport();
    }

    // Returns value limited to the range from minimum to maximum
    public static int Clamp(int value, int minimum, int maximum)
    {
        // With range 0 to 10: 5 returns 5, -3 returns 0, 12 returns 10, and 0 returns minimum. If
        // minimum exceeds maximum, values above minimum return maximum and all others return
        // minimum.
        if (value > minimum)
        {
            if (value >= maximum)
                return maximum;

            return value;
        }

        return minimum;
    }

    private void OnCopyClick(object sender, EventArgs e)
    {
        CopyReport();
    }

    private void OnPrintPreviewClick(object sender, EventArgs e)
    {
        ShowPrintPreview();
    }

    private void OnFontClick(object sender, EventArgs e)
    {
        ChangeFont();
    }

    private void OnHelpClick2(object sender, EventArgs e)
    {
        ShowHelp();
    }

    private void OnLoadRichText(object sender, EventArgs e)
    {
        // The && order keeps new FileInfo from being built for an empty path, which would throw
        // ArgumentException. When IsFileLocked returns true, nothing is saved and no message
        // appears.
        if (documentPath != "" && !IsFileLocked(new FileInfo(documentPath)))
        {
            try
            {
                // Writes logBox's contents to documentPath as RTF, replacing the file; nothing is
                // read into the box.
                logBox.SaveFile(documentPath, RichTextBoxStreamType.RichText);
            }
            catch (Exception ex)
            {
                // pollTimer is stopped before the modal message appears, so it stays stopped after
                // the dialog closes.
                pollTimer.Stop();
                MessageBox.Show(string.Concat(new string[]
                    {
                        Module.bo<string>(3605055064u),
                        Environment.NewLine,
                        Environment.NewLine,
                        Module.bq<string>(2166324468u),
                        Environment.NewLine,
                        Environment.NewLine,
                        Module.bp<string>(3069275853u),
                        ex.Message
                    }),
                    Module.br<string>(3418093859u),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void OnCloseClick(object sender, EventArgs e)
    {
        // The close handler only calls ApplyTheme.
        ApplyTheme();
    }
}
