/*
 * Extracts ZIP archives from the resources folder under the application's startup directory into
 * fixed target folders, through methods shaped as DoWork handlers that use neither sender nor e.
 * Every path is built by appending a backslash-led literal to Application.StartupPath. One handler
 * also prepares boot files, feeds a Diskpart script to a hidden CMD through its redirected input,
 * waits, and then moves certificate folders up a level. Two handlers choose their archive by
 * whether the operating system is 64-bit. The static helpers at the end are one-line pass-throughs
 * to framework and DotNetZip calls. A separate nested class tests text against a string built from
 * an endpoint's address.
 */
using Windows_Repair_Toolbox.Properties;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.ComponentModel;
using AForge.Video;
using AForge.Video.DirectShow;
using System.Net.NetworkInformation;

using Ionic.Zip;

//===================//
// Disable Warnings  //
//===================//

// Suppress Warning CS0168 for all declared but never used warnings.
#pragma warning disable 0168

// Suppress Warning 0219 for all assigned but never used warnings.
#pragma warning disable 0219

//===================//

public partial class DownloadForm : Form
{
	private sealed partial class HandlerCache
	{
		internal void ApplyUpdateAndRelaunch(object sender, DoWorkEventArgs e)
		{
			// The archive and its target folder both sit under the startup directory. Example:
			// with a startup path of C:\WRT, the archive is
			// C:\WRT\resources\BootAlternativeFiles.zip.
			string archivePath = CombinePath(GetAppDirectory(), "\\resources\\BootAlternativeFiles.zip");
			string targetDirectory = CombinePath(GetAppDirectory(), "\\BootAlternative");
			ZipFile archive = OpenZipFile(archivePath);
			try
			{
				// The nested try/finally blocks dispose the enumerator and then the archive even
				// when an extraction throws, as nested using statements would.
				IEnumerator<ZipEntry> entries = GetZipEnumerator(archive);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (archive != null)
				{
					DisposeResource(archive);
				}
			}

			// This rescans the extracted folder for *.cmd files, so it sees only what the archive
			// just wrote there.
			FileInfo[] scripts = GetFilesMatching(CreateDirectoryInfo(CombinePath(GetAppDirectory(), "\\BootAlternative")), "*.cmd");
			for (int index = 0; index < scripts.Length; index++)
			{
				FileInfo script = scripts[index];
				// Each matching script is moved onto the single name FixBCD.cmd inside
				// BootAlternative.
				MoveFile(ConcatThree(GetAppDirectory(), "\\BootAlternative\\", script), CombinePath(GetAppDirectory(), "\\BootAlternative\\FixBCD.cmd"));
			}

			// Passing overwrite as true replaces any FixBCD.txt already in BootAlternative instead
			// of throwing.
			CopyFile(CombinePath(GetAppDirectory(), "\\resources\\FixBCD.txt"), CombinePath(GetAppDirectory(), "\\BootAlternative\\FixBCD.txt"), true);
			// Standard input must be redirected, with UseShellExecute off, before Start, or the
			// command lines written below cannot reach CMD.
			Process process = CreateProcess();
			SetFileName(GetStartInfo(process), "CMD.EXE");
			SetCreateNoWindow(GetStartInfo(process), true);
			SetUseShellExecute(GetStartInfo(process), false);
			SetRedirectStandardOutput(GetStartInfo(process), true);
			SetRedirectStandardInput(GetStartInfo(process), true);
			StartProcess(process);
			// The script path is wrapped in double quotes so Diskpart still gets a single /s
			// argument when the startup path contains spaces.
			WriteLineText(GetStandardInput(process), JoinThreeStrings("Diskpart /s \"", GetAppDirectory(), "\\resources\\FixBCD.txt\""));
			WriteLineText(GetStandardInput(process), "activate system");
			// Sleeps one second after writing the commands, before polling begins.
			Pause(1000);

			// Each outer pass sleeps about two seconds and then checks again for the named
			// process. The loop ends only when IsProcessRunning returns false.
			while (DownloadForm.IsProcessRunning("PROCESS_NAME"))
			{
				DateTime waitStart = DateTime.Now;
				// Seconds is the whole-second part of the span, not TotalSeconds. At 1.9 s elapsed
				// it reads 1 and the loop continues; at 2.0 s it reads 2 and the loop exits.
				while (DateTime.Now.Subtract(waitStart).Seconds < 2)
				{
					// Sleeps one millisecond per check, so the two-second wait does not spin the
					// CPU.
					Pause(1);
				}
			}

			// Close frees the Process object's resources. It does not terminate CMD.
			process.Close();
			DirectoryInfo bootDirectory = new DirectoryInfo(Application.StartupPath + "\\BootAlternative");
			// Only subdirectories whose names begin with Certificate are collected.
			DirectoryInfo[] certificateDirectories = bootDirectory.GetDirectories("Certificate*");
			for (int index = 0; index < certificateDirectories.Length; index++)
			{
				DirectoryInfo certificateDirectory = certificateDirectories[index];
				// Each matching folder is moved from BootAlternative up into the startup
				// directory. Directory.Move throws if a folder with that name already exists
				// there.
				Directory.Move(Application.StartupPath + "\\BootAlternative\\" + certificateDirectory, Application.StartupPath + "\\" + certificateDirectory);
			}
		}

		/// <summary>
		/// Same extract-and-dispose pattern as above, here for the Firefox profile archive, with no
		/// later step.
		/// </summary>
		internal void ExtractFirstArchive(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), "\\resources\\FirefoxData.zip");
			string targetDirectory = CombinePath(GetAppDirectory(), "\\Mozilla\\Firefox\\Profiles\\xaudvm1r.WRTBackUp");
			ZipFile archive = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(archive);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (archive != null)
				{
					DisposeResource(archive);
				}
			}
		}

		/// <summary>
		/// Same extract-and-dispose pattern, writing into the comodo_dragon folder.
		/// </summary>
		internal void ExtractSecondArchive(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), "\\resources\\comodo_dragon.zip");
			string targetDirectory = CombinePath(GetAppDirectory(), "\\comodo_dragon");
			ZipFile archive = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(archive);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (archive != null)
				{
					DisposeResource(archive);
				}
			}
		}

		/// <summary>
		/// Same pattern, extracting into the KDE Neon\Development folder.
		/// </summary>
		internal void ExtractThirdArchive(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), "\\resources\\kde_development.zip");
			string targetDirectory = CombinePath(GetAppDirectory(), "\\KDE Neon\\Development");
			ZipFile archive = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(archive);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (archive != null)
				{
					DisposeResource(archive);
				}
			}
		}

		/// <summary>
		/// Same pattern, extracting into the KDE Neon\Daily Use folder.
		/// </summary>
		internal void ExtractFourthArchive(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), "\\resources\\kde_daily_use.zip");
			string targetDirectory = CombinePath(GetAppDirectory(), "\\KDE Neon\\Daily Use");
			ZipFile archive = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(archive);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (archive != null)
				{
					DisposeResource(archive);
				}
			}
		}

		internal void ExtractFor64BitSystem(object sender, DoWorkEventArgs e)
		{
			// On a 64-bit OS this extracts the System32 archive and returns early; otherwise it
			// falls through to the Wow64 archive.
			if (Is64BitOperatingSystem())
			{
				string archivePath = CombinePath(GetAppDirectory(), "\\resources\\System32_Files.zip");
				string targetDirectory = CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\System32");
				ZipFile archive = OpenZipFile(archivePath);
				try
				{
					IEnumerator<ZipEntry> entries = GetZipEnumerator(archive);
					try
					{
						while (AdvanceEnumerator(entries))
						{
							ExtractEntry(entries.Current, targetDirectory);
						}
					}
					finally
					{
						if (entries != null)
						{
							DisposeResource(entries);
						}
					}
				}
				finally
				{
					if (archive != null)
					{
						DisposeResource(archive);
					}
				}
				// Files are extracted into a staging folder first and then renamed to their final
				// folder. Directory.Move throws if System32.Repair Toolbox already exists.
				MoveDirectory(CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\System32"), CombinePath(GetAppDirectory(), "\\System32.Repair Toolbox"));
				return;
			}
			string otherArchivePath = CombinePath(GetAppDirectory(), "\\resources\\Wow64_Files.zip");
			string otherTargetDirectory = CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\Wow64");
			ZipFile otherArchive = OpenZipFile(otherArchivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(otherArchive);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, otherTargetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (otherArchive != null)
				{
					DisposeResource(otherArchive);
				}
			}
			// The same stage-then-rename step for the Wow64 branch, with the same failure if the
			// destination folder already exists.
			MoveDirectory(CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\Wow64"), CombinePath(GetAppDirectory(), "\\Wow64.Repair Toolbox"));
		}

		internal void ExtractFor32BitSystem(object sender, DoWorkEventArgs e)
		{
			// Despite the method name, the branch again depends on the OS: 64-bit picks the
			// SysWOW64 archive, and any other OS picks the INF archive.
			if (Is64BitOperatingSystem())
			{
				string archivePath = CombinePath(GetAppDirectory(), "\\resources\\SysWOW_Files.zip");
				string targetDirectory = CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\SysWOW64");
				ZipFile archive = OpenZipFile(archivePath);
				try
				{
					IEnumerator<ZipEntry> entries = GetZipEnumerator(archive);
					try
					{
						while (AdvanceEnumerator(entries))
						{
							ExtractEntry(entries.Current, targetDirectory);
						}
					}
					finally
					{
						if (entries != null)
						{
							DisposeResource(entries);
						}
					}
				}
				finally
				{
					if (archive != null)
					{
						DisposeResource(archive);
					}
				}
				MoveDirectory(CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\SysWOW64"), CombinePath(GetAppDirectory(), "\\SysWOW64.Repair Toolbox"));
				return;
			}
			string otherArchivePath = CombinePath(GetAppDirectory(), "\\resources\\InF_Files.zip");
			string otherTargetDirectory = CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\INF");
			ZipFile otherArchive = OpenZipFile(otherArchivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(otherArchive);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, otherTargetDirectory);
					}
				}
				finally
				{
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (otherArchive != null)
				{
					DisposeResource(otherArchive);
				}
			}
			// Renames the INF staging folder to its final name; this throws if INF.Repair Toolbox
			// already exists.
			MoveDirectory(CombinePath(GetAppDirectory(), "\\Backup.Repair Toolbox\\INF"), CombinePath(GetAppDirectory(), "\\INF.Repair Toolbox"));
		}

		internal string ObjectToText2(object value)
		{
			// Delegates to ToStringValue, so a null value throws NullReferenceException.
			return ToStringValue(value);
		}

		internal bool IsSkippedFile(string fileName)
		{
			// The || chain short-circuits at the first suffix that matches, ignoring case in an
			// ordinal comparison. A null fileName throws on the first EndsWith call.
			return EndsWithComparison(fileName, "SKIPPED_SUFFIX_1", StringComparison.OrdinalIgnoreCase)
				|| EndsWithComparison(fileName, "SKIPPED_SUFFIX_2", StringComparison.OrdinalIgnoreCase)
				|| EndsWithComparison(fileName, "SKIPPED_SUFFIX_3", StringComparison.OrdinalIgnoreCase)
				|| EndsWithComparison(fileName, "SKIPPED_SUFFIX_4", StringComparison.OrdinalIgnoreCase)
				|| EndsWithComparison(fileName, "SKIPPED_SUFFIX_5", StringComparison.OrdinalIgnoreCase)
				|| EndsWithComparison(fileName, "SKIPPED_SUFFIX_6", StringComparison.OrdinalIgnoreCase)
				|| EndsWithComparison(fileName, "SKIPPED_SUFFIX_7", StringComparison.OrdinalIgnoreCase);
		}

		internal static object GetWmiProperty(ManagementBaseObject managementObject, string propertyName)
		{
			// Reads a named WMI property through the indexer and returns it boxed, so callers must
			// cast or convert the result.
			return managementObject[propertyName];
		}

		internal static string ToStringValue(object value)
		{
			return value.ToString();
		}

		internal static string GetAppDirectory()
		{
			return Application.StartupPath;
		}

		internal static string CombinePath(string first, string second)
		{
			// Plain concatenation with no separator added, which is why every second argument
			// above starts with a backslash. Example: "C:\WRT" plus "\resources\x.zip" gives
			// "C:\WRT\resources\x.zip".
			return first + second;
		}

		internal static ZipFile OpenZipFile(string path)
		{
			return ZipFile.Read(path);
		}

		internal static IEnumerator<ZipEntry> GetZipEnumerator(ZipFile archive)
		{
			return archive.GetEnumerator();
		}

		internal static void ExtractEntry(ZipEntry entry, string targetDirectory)
		{
			entry.Extract(targetDirectory);
		}

		internal static bool AdvanceEnumerator(IEnumerator enumerator)
		{
			// Takes the non-generic IEnumerator, which IEnumerator<ZipEntry> also implements, so
			// the extraction loops pass their enumerators in unchanged.
			return enumerator.MoveNext();
		}

		internal static void DisposeResource(IDisposable resource)
		{
			resource.Dispose();
		}

		internal static bool Is64BitOperatingSystem()
		{
			return Environment.Is64BitOperatingSystem;
		}

		internal static void MoveFile(string source, string destination)
		{
			File.Move(source, destination);
		}

		internal static DirectoryInfo CreateDirectoryInfo(string path)
		{
			return new DirectoryInfo(path);
		}

		internal static DirectoryInfo[] GetSubdirectories(DirectoryInfo directory)
		{
			return directory.GetDirectories();
		}

		internal static string ConcatThree(object first, object second, object third)
		{
			// string.Concat turns each object into a string and treats a null argument as empty
			// text.
			return string.Concat(first, second, third);
		}

		internal static void MoveDirectory(string source, string destination)
		{
			// Directory.Move throws if the destination already exists, which limits the
			// stage-then-rename steps above to a single successful run.
			Directory.Move(source, destination);
		}

		internal static void SetEntryPassword(ZipEntry entry, string password)
		{
			// Assigns the password DotNetZip uses when this entry is later extracted.
			entry.Password = password;
		}

		internal static FileInfo[] GetFilesMatching(DirectoryInfo directory, string pattern)
		{
			return directory.GetFiles(pattern);
		}

		internal static void CopyFile(string source, string destination, bool overwrite)
		{
			File.Copy(source, destination, overwrite);
		}

		internal static Process CreateProcess()
		{
			return new Process();
		}

		internal static ProcessStartInfo GetStartInfo(Process process)
		{
			return process.StartInfo;
		}

		internal static void SetFileName(ProcessStartInfo startInfo, string fileName)
		{
			startInfo.FileName = fileName;
		}

		internal static void SetCreateNoWindow(ProcessStartInfo startInfo, bool value)
		{
			startInfo.CreateNoWindow = value;
		}

		internal static void SetUseShellExecute(ProcessStartInfo startInfo, bool value)
		{
			startInfo.UseShellExecute = value;
		}

		internal static void SetRedirectStandardOutput(ProcessStartInfo startInfo, bool value)
		{
			startInfo.RedirectStandardOutput = value;
		}

		internal static void SetRedirectStandardInput(ProcessStartInfo startInfo, bool value)
		{
			startInfo.RedirectStandardInput = value;
		}

		internal static bool StartProcess(Process process)
		{
			// Returns false when no new process was started, for example when an existing one was
			// reused. ApplyUpdateAndRelaunch ignores this result.
			return process.Start();
		}

		internal static StreamWriter GetStandardInput(Process process)
		{
			return process.StandardInput;
		}

		internal static string JoinThreeStrings(string first, string second, string third)
		{
			return first + second + third;
		}

		internal static void WriteLineText(TextWriter writer, string text)
		{
			writer.WriteLine(text);
		}

		internal static void Pause(int milliseconds)
		{
			// Blocks the calling thread, which is the worker thread when these methods run as
			// DoWork handlers.
			Thread.Sleep(milliseconds);
		}

		internal static bool EndsWithComparison(string text, string suffix, StringComparison comparison)
		{
			return text.EndsWith(suffix, comparison);
		}
	}

	private sealed partial class EndPointMatcher
	{
		/// <summary>
		/// Public and unset by the constructor, so a caller must assign it before calling
		/// MatchesEndPoint.
		/// </summary>
		public IPEndPoint EndPoint;

		public EndPointMatcher()
		{
		}

		internal bool MatchesEndPoint(string text)
		{
			// Passes text, plus a string built from EndPoint's address with the literal
			// \Log_File.txt appended, to ContainsText and returns its result.
			return ContainsText(text, Concatenate(ToText(GetAddress(EndPoint)), "\\Log_File.txt"));
		}
	}
}
