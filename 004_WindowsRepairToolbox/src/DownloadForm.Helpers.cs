/*
 * Helpers that the built DownloadForm calls under other names, joined from the files that hold
 * them (each marked with the file it comes from; those files stay out of the build): the tools-list
 * loader, the download-client and reachability checks, the "run all" start's settings check, the
 * tool launcher and the registry date.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using System.Xml;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
	// from DownloadForm.2.2.cs, with the three attributes more that DownloadForm.88.cs's fuller
	// ReadPrimaryConfig reads (the archive's name, the process's and the version, its fileName2,
	// FourthConfigValue and FifthConfigValue), which the sections, the repair run and the load read
	// as archiveName, processName and configSection (DownloadForm.FieldsAndSetup.cs declares the five fields in that order)
	/// <summary>
	/// Scans the whole file and does not stop at the first hit. If several matching elements exist,
	/// the last one sets downloadUrl2, fileName2, archiveName, processName and configSection, the
	/// fields that the sections read. If none match, the fields keep whatever values they held before.
	/// </summary>
	private void LoadConfig(string name)
	{
		// The file is looked up in the application's startup folder, not the current working
		// directory.
		XmlReader xmlReader = CreateXmlReader(ConcatStrings(GetStartupPath(), Module.br<string>(736170991u)));
		try
		{
			while (ReadXmlNode(xmlReader))
			{
				// An element is taken only when its name matches and its attribute equals the
				// requested name.
				if (IsStartElement(xmlReader)
					&& StringEquals(GetXmlReaderName(xmlReader), Module.bn<string>(3755959675u))
					&& StringEquals(GetXmlReaderAttribute(xmlReader, Module.bo<string>(1630606498u)), name))
				{
					downloadUrl2 = GetXmlReaderAttribute(xmlReader, Module.bp<string>(2795160567u));
					fileName2 = GetXmlReaderAttribute(xmlReader, Module.bn<string>(1911253594u));
					archiveName = GetXmlReaderAttribute(xmlReader, Module.ResolvePath<string>(4087739513u));
					processName = GetXmlReaderAttribute(xmlReader, Module.ResolvePath<string>(4026856979u));
					configSection = GetXmlReaderAttribute(xmlReader, Module.ResolveText<string>(2439612479u));
				}
			}
		}
		finally
		{
			// Runs even when reading throws partway through, so the file handle is released on
			// malformed XML too.
			if (xmlReader != null)
			{
				DisposeObject(xmlReader);
			}
		}
	}

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Checks Whether a Download Client Exists
	/// </summary>
	/// <returns></returns>
	private bool IsDownloading()
	{
		if (webClient != null)
		{
			return true;
		}
		return false;
	}

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Confirms Update Server Connection Exists
	/// </summary>
	/// <returns>Returns True / False</returns>
	private static bool IsInternetAvailable()
	{
		// Two hosts are tried on port 80; reaching either counts as online, and failure of both
		// gives false.
		bool Reachable = false;
		try 
		{
			// Only opening the connection matters; it is closed at once.
			using (TcpClient TC = new TcpClient(Module.bx<string>(3395141940u), 80))
				Reachable = true;
		}
		catch
		{
			try
			{
				using (TcpClient TC = new TcpClient(Module.bw<string>(1025049964u), 80))
					Reachable = true;
			}
			catch
			{
				Reachable = false;
			}
		}
		return Reachable;
	}

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Checks if a Remote File Can Be Opened
	/// </summary>
	/// <param Name="URL">The File Link (URL)</param>
	/// <returns>True or False</returns>
	private static bool TryFetchContent(string URL)
	{
		try
		{
			using (WebClient Client = new WebClient())
			{
				using (Stream S = Client.OpenRead(URL))
				{
					S.Close();
					return true;
				}
			}
		}
		catch
		{
			return false;
		}
	}

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Starts an Installer from its Working Directory
	/// </summary>
	/// <param Name="WorkingDirectory">The Working Directory</param>
	/// <param Name="FileName">The Installer to Start</param>
	private void LaunchInstaller(string WorkingDirectory, string FileName)
	{
		// The replacement runs only when the path contains the marker text, and every occurrence
		// of the searched text is replaced.
		if (WorkingDirectory.Contains(Module.bv<string>(4239668283u)))
		{
			WorkingDirectory = WorkingDirectory.Replace(Module.bw<string>(2766086616u), Module.bx<string>(1535747791u));
		}
		ProcessStartInfo StartInfo = new ProcessStartInfo();
		StartInfo.WorkingDirectory = WorkingDirectory;
		StartInfo.FileName = FileName;
		// The shell starts the file, and the call does not wait for the installer to exit.
		Process.Start(StartInfo);
	}

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Reads a Unix Timestamp from the Registry of a Machine
	/// </summary>
	/// <param Name="MachineName">The Machine to Read From</param>
	/// <returns>The Stored Date, or DateTime.MinValue</returns>
	private static DateTime ReadRegistryTimestamp(string MachineName)
	{
		// Registry holds seconds since the Unix epoch; a stored 86400 gives 2 January 1970.
		DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		long lngFileTime;

		using (RegistryKey BaseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, MachineName))
		using (RegistryKey RSubKey = BaseKey.OpenSubKey(Module.bx<string>(4031716548u), false))
		{
			if (RSubKey != null)
			{
				lngFileTime = ToInt64(ObjectToString(RSubKey.GetValue(Module.bz<string>(2487944730u))));
				return dtDateTime.AddSeconds(lngFileTime);
			}
			else
			{
				return DateTime.MinValue;
			}
		}
	}

	// from DownloadForm.2.2.cs
	/// <summary>
	/// Returns true only for major version 5 with minor 1 or higher. For example, 5.1 and 5.2 give
	/// true, while 5.0, 6.0 and 10.0 give false.
	/// </summary>
	private static bool IsWindowsXpOr2003()
	{
		OperatingSystem operatingSystem = GetOperatingSystem();
		// Non-NT platforms are rejected before the version numbers are looked at.
		if (GetPlatformId(operatingSystem) != PlatformID.Win32NT)
		{
			return false;
		}
		if (GetVersionMajor(GetOsVersion(operatingSystem)) != 5)
		{
			return false;
		}
		return GetVersionMinor(GetOsVersion(operatingSystem)) >= 1;
	}

	// from DownloadForm.2.2.cs
	/// <summary>
	/// True only for exactly 6.0. A system reporting 6.1 gives false.
	/// </summary>
	public static bool IsWindowsVista()
	{
		OperatingSystem operatingSystem = GetOperatingSystem();
		if (GetPlatformId(operatingSystem) != PlatformID.Win32NT)
		{
			return false;
		}
		if (GetVersionMajor(GetOsVersion(operatingSystem)) != 6)
		{
			return false;
		}
		return GetVersionMinor(GetOsVersion(operatingSystem)) == 0;
	}

	// from DownloadForm.2.2.cs, reading the settings through LoadGlobalSetting and settingValue (its
	// LoadServerSetting and installDirectory2), which the "run all" start (OnRunAllClick) calls
	/// <summary>
	/// Loads the server setting under each key in turn and accepts on the first match. Each
	/// comparison reads settingValue as left by the LoadGlobalSetting call just before it, so
	/// every load must stay directly ahead of its check. Once a key matches, the keys after it are
	/// never loaded.
	/// </summary>
	private bool CheckPrerequisites()
	{
		// Only five distinct accepted values recur across all the checks below. A key may be
		// paired with any one of them, so keep each key with its own value when reordering.
		LoadGlobalSetting(Module.br<string>(4083974173u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(2939439809u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(2067262152u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(2089948828u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(3559761032u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(791249635u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(4220337013u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(3781990772u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(2526827311u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(1755454882u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(1441242401u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(1271663850u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(3198653844u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(2989778304u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(2545535235u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(3933762710u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(1062738786u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(2435455549u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(2432101855u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(938396572u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(4127788293u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(4163700779u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(3744619871u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(1409861547u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(2923034371u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(877641346u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(2102188271u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(2466131869u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(1612826650u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(211944020u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(3514755624u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(3331931331u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(2968039779u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(2921007684u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(3080525008u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(73120940u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(494469960u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(3965828033u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(1465942905u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(3426151877u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(3513424739u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(2658968615u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(1084962903u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(1187352829u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(2691356382u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(3629116980u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(3134209875u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(1927954469u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(452243963u));
		if (StringEquals(settingValue, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(820092588u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(3238072227u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(1002255389u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(1258197739u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(1713765787u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(3338689665u));
		if (StringEquals(settingValue, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bp<string>(3042838113u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(979118209u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(3114307355u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bn<string>(3107683883u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.br<string>(448236242u));
		if (StringEquals(settingValue, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(3445364711u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bo<string>(2495610301u));
		if (StringEquals(settingValue, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadGlobalSetting(Module.bq<string>(437753270u));
		if (StringEquals(settingValue, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		// Reached only when no key produced its paired value.
		return false;
	}

	/// <summary>
	/// Scans the whole file and does not stop at the first hit. If several matching elements exist,
	/// the last one sets downloadUrl and fileName. If none match, both fields keep whatever values
	/// they held before.
	/// </summary>

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Checks if Remote Site Exists
	/// </summary>
	/// <param Name="URL">The File Link (URL)</param>
	/// <returns>True or False</returns>
	private bool IsUrlReachable(string URL)
	{
		try
		{
			WebRequest WR = WebRequest.Create(new Uri(URL));
			WR.Method = Module.bw<string>(4195691276u);
			WR.Timeout = 15000;
			using (WebResponse W = WR.GetResponse())
			{
				// Only an exact match on the content type counts; a type carrying extra parameters
				// fails.
				if (W.ContentType == Module.bu<string>(1916165139u))
					return true;
				return false;
			}
		}
		catch
		{
			// Any failure, including a timeout after 15 seconds, is reported as unreachable.
			return false;
		}
	}

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Checks if an XML Document Can Be Loaded
	/// </summary>
	/// <param Name="Location">The Document Path or Link</param>
	/// <returns>True or False</returns>
	private bool CanLoadXmlDocument(string Location)
	{
		bool Loaded;
		try
		{
			XmlDocument Document = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			Document.XmlResolver = null;
			// The document is loaded only to prove it parses; it is then discarded.
			Document.Load(Location);
			Loaded = true;
		}
		catch
		{
			Loaded = false;
		}
		return Loaded;
	}

	// from DependenciesForm.Functions.cs
	/// <summary>
	/// Runs the Helper Tool and Reads its Output Into the Download Settings (the load's scan step;
	/// the results land in the fields that DownloadForm.FieldsAndSetup.cs declares for them)
	/// </summary>
	private void RunProcessAndScan()
	{
		try
		{
			ProcessStartInfo StartInfo = new ProcessStartInfo();
			StartInfo.FileName = CombinePaths(Application.StartupPath, Module.bu<string>(693680115u));
			string Drive = Path.GetPathRoot(Environment.SystemDirectory);
			// Path.GetPathRoot returns the root with a trailing separator, so removing the last
			// character turns a root like C:\ into C: before it is joined to the argument.
			Drive = Drive.Remove(Drive.Length - 1, 1);
			StartInfo.Arguments = CombinePaths(Module.bv<string>(2369563733u), Drive);
			StartInfo.UseShellExecute = false;
			StartInfo.RedirectStandardOutput = true;

			using (Process Proc = Process.Start(StartInfo))
			{
				using (StreamReader Reader = Proc.StandardOutput)
				{
					// Each matching line overwrites the field, so when several lines match, the
					// last one wins.
					while ((currentLine = Reader.ReadLine()) != null)
					{
						if (currentLine.Contains(Module.bv<string>(1871466631u)))
						{
							headerLine = currentLine;
						}
						if (currentLine.Contains(Module.bx<string>(2516984892u)))
						{
							separatorText = currentLine;
						}
						if (currentLine.Contains(Module.bw<string>(3382797284u)))
						{
							footerText = currentLine;
						}
						if (currentLine.Contains(Module.bw<string>(461348643u)))
						{
							// Once set, this stays true for the rest of the run; nothing in this
							// loop clears it.
							isRecording = true;
						}
						if (currentLine.Contains(Module.bz<string>(1685115786u)))
						{
							fileName = currentLine;
						}
						if (currentLine.Contains(Module.bx<string>(1870344349u)))
						{
							// Only the text after the last space is kept; a line ending in a space
							// yields an empty name.
							lastToken = currentLine.Split(new char[] { ' ' }).Last();
						}
						if (currentLine.Contains(Module.bu<string>(966846767u)))
						{
							lastWord = currentLine.Split(new char[] { ' ' }).Last();
						}
						// This flag is rewritten on every line, so after the loop it reflects the
						// final line of output only.
						if (!currentLine.Contains(Module.bw<string>(2862639949u)))
						{
							isBusy3 = true;
						}
						else
						{
							isBusy3 = false;
						}
					}
					// The output is read to the end before closing, so the tool must have finished
					// writing for the loop to exit.
					Reader.Close();
				}
				Proc.Close();
			}
		}
		catch (ThreadAbortException)
		{
			Process[] Processes = Process.GetProcessesByName(Module.bv<string>(3868335874u));
			for (int I = 0; I < Processes.Length; I++)
			{
				try
				{
					Processes[I].Kill();
				}
				catch (Exception) { }
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
		}
	}

	// from DownloadForm.47.cs
	/// <summary>
	/// This clamps value into minimum..maximum: (5, 0, 3) gives 3 and (-1, 0, 3) gives 0. If
	/// minimum exceeds maximum, values at or below minimum give minimum and larger ones give
	/// maximum.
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

	/// <summary>
	/// Set by RunProcessAndScan when the helper tool's output holds its marker.
	/// </summary>
	private bool isRecording;

	// from DownloadForm.82.cs
	private static class TemperatureConverter
	{
		/// <summary>
		/// For example, 0 °C gives 32 °F, 100 °C gives 212 °F, and -40 maps to -40.
		/// </summary>
		public static double CelsiusToFahrenheit(double celsius)
		{
			return 1.8 * celsius + 32.0;
		}
	}

	// The strings of HasSuspiciousRegistryKeys, HasVmRegistryEntries and GetWmiPropertyValue
	// (DownloadForm.SystemChecks.cs): the same checks stand in DownloadForm.88.cs (HasInstalledComponent,
	// HasRegistryMarker, GetFirstWmiValue), which reads these strings by id.
	private static string GetCurrentVersion() => Module.ResolveText<string>(2695792890u);

	private static string GetProductName() => Module.ResolveFormat<string>(793312703u);

	private static string GetValue() => Module.ResolveCaption<string>(1552207598u);

	private static string GetSServerProductOptions() => Module.ResolveFormat<string>(1366057933u);

	private static string GetSServerKeyRoot() => Module.ResolveStatus<string>(3924095989u);

	private static string GetSServerKeyName() => Module.ResolveText<string>(2491052241u);

	private static string GetSServerAltRoot() => Module.ResolveFormat<string>(867683628u);

	private static string GetSServerAltPath() => Module.ResolvePath<string>(4151370696u);

	private static string GetSServerAltName() => Module.ResolveCaption<string>(3812420116u);

	private static string GetSServerValueName() => Module.ResolvePath<string>(523362625u);

	private static string GetSServerSystemType() => Module.ResolvePath<string>(3113618969u);

	private static string GetSServerValue() => Module.ResolveCaption<string>(419283780u);

	private static string GetSServerSystemValue() => Module.ResolveText<string>(198162067u);

	private static string GetDiskQuery() => Module.ResolveStatus<string>(414229883u);

	private static string GetDiskProperty() => Module.ResolveText<string>(3466370921u);

	/// <summary>
	/// Starts the file from the given working folder with the given arguments, without waiting
	/// (LaunchInstaller's way, with arguments).
	/// </summary>
	private void StartExecutable(string WorkingDirectory, string FileName, string Arguments)
	{
		ProcessStartInfo StartInfo = new ProcessStartInfo();
		StartInfo.WorkingDirectory = WorkingDirectory;
		StartInfo.FileName = FileName;
		StartInfo.Arguments = Arguments;
		Process.Start(StartInfo);
	}

	// from DownloadForm.49.2.cs (LoadFileEntries there), on the list and the file of DownloadForm.ExtraToolsList.cs
	private void LoadEntries()
	{
		XmlReader xmlReader = CreateXmlReader(ConcatStrings(GetStartupPath(), Module.bn<string>(3754280432u)));
		try
		{
			while (ReadXmlNode(xmlReader))
			{
				if (IsStartElement(xmlReader) && StringEquals(GetXmlReaderName(xmlReader), Module.bn<string>(3755959675u)))
				{
					while (ReadToFollowing(xmlReader, Module.bq<string>(942418803u)))
					{
						string attribute = GetXmlAttributeValue(xmlReader, Module.bq<string>(1042655958u));
						displayName = ConcatStrings(Module.bo<string>(3115527035u), attribute);
						if (!ContainsItem(GetListItems(EntryListBox), displayName))
						{
							entryList.Add(displayName);
							SetDataSource(EntryListBox, null);
							SetDataSource(EntryListBox, entryList);
						}
					}
				}
			}
		}
		finally
		{
			if (xmlReader != null)
			{
				DisposeObject(xmlReader);
			}
		}
	}

}
