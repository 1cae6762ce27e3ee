/*
 * Background-work handlers that each open one zip archive from the application directory, unpack
 * every entry into a folder there, and in some cases then move extracted files or subfolders into
 * place. Every handler follows the same order: build the archive and target paths, walk the
 * archive's entries one at a time, release the enumerator and then the archive in nested finally
 * blocks, and only after that do any moves. Two handlers pick a different target folder, and a
 * different archive in one of them, depending on whether the operating system is 64-bit. No state
 * is shared between handlers beyond the application directory that every path is built from.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	private sealed partial class HandlerCache
	{
		/// <summary>
		/// Unpacks one archive into one folder with no follow-up step; it has the DoWork signature,
		/// so it runs on a background worker thread.
		/// </summary>
		internal void ExtractArchiveToFolder(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.cb<string>(24213134u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.cc<string>(3061500063u));
			// The archive is opened before the try block, so if opening throws, nothing has been
			// acquired and there is nothing to release.
			ZipFile zip = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
				try
				{
					// Entries are extracted one at a time in the archive's own order, each into
					// the same target folder.
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
					}
				}
				finally
				{
					// Disposal happens in finally, so an exception from any entry still releases
					// the enumerator and then the archive before it propagates out of the handler.
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
		}

		/// <summary>
		/// Picks a target folder by operating-system bitness, unpacks into it, and then moves one
		/// file; each branch performs its own move and the 64-bit branch returns early.
		/// </summary>
		internal void ExtractArchiveOrFallback(object sender, DoWorkEventArgs e)
		{
			// In both branches the archive path is built from the same key, so only the target
			// folder and the paths of the follow-up move differ.
			if (Is64BitOperatingSystem())
			{
				string archivePath = CombinePath(GetAppDirectory(), Module.bz<string>(3903473815u));
				string targetFolder = CombinePath(GetAppDirectory(), Module.cc<string>(912805048u));
				ZipFile zip = OpenZipFile(archivePath);
				try
				{
					IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
					try
					{
						while (AdvanceEnumerator(entries))
						{
							ExtractEntry(entries.Current, targetFolder);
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
					if (zip != null)
					{
						DisposeResource(zip);
					}
				}
				// The move runs only after the archive has been disposed, so the extracted file it
				// depends on is already complete on disk.
				MoveFile(CombinePath(GetAppDirectory(), Module.cc<string>(1676964903u)), CombinePath(GetAppDirectory(), Module.cc<string>(2137493263u)));
				return;
			}
			// This path runs when the operating system is not 64-bit.
			string fallbackArchivePath = CombinePath(GetAppDirectory(), Module.bz<string>(3903473815u));
			string fallbackTargetFolder = CombinePath(GetAppDirectory(), Module.bz<string>(3005510060u));
			ZipFile fallbackZip = OpenZipFile(fallbackArchivePath);
			try
			{
				IEnumerator<ZipEntry> fallbackEntries = GetZipEnumerator(fallbackZip);
				try
				{
					while (AdvanceEnumerator(fallbackEntries))
					{
						ExtractEntry(fallbackEntries.Current, fallbackTargetFolder);
					}
				}
				finally
				{
					if (fallbackEntries != null)
					{
						DisposeResource(fallbackEntries);
					}
				}
			}
			finally
			{
				if (fallbackZip != null)
				{
					DisposeResource(fallbackZip);
				}
			}
			MoveFile(CombinePath(GetAppDirectory(), Module.bx<string>(2211806130u)), CombinePath(GetAppDirectory(), Module.cc<string>(1924820017u)));
		}

		/// <summary>
		/// Unpacks one archive into a single folder; nothing happens after the archive is released.
		/// </summary>
		internal void ExtractArchiveInPlace(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.bx<string>(1513710338u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.bz<string>(3102998776u));
			ZipFile zip = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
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
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
		}

		/// <summary>
		/// Unpacks an archive, then moves every subdirectory of a folder under the application
		/// directory, and finally moves one file.
		/// </summary>
		internal void ExtractArchiveAndAddFolders(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.cb<string>(2398862452u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.bz<string>(1898900650u));
			ZipFile zip = OpenZipFile(archivePath);
			IEnumerator<ZipEntry> entries;
			try
			{
				entries = GetZipEnumerator(zip);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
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
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
			// The subdirectory list is read once, after extraction, so folders the archive has
			// just created are included; if there are none, the loop is skipped and the file move
			// still runs.
			DirectoryInfo[] folders = GetSubdirectories(CreateDirectoryInfo(CombinePath(GetAppDirectory(), Module.ca<string>(3346134998u))));
			for (int index = 0; index < folders.Length; index++)
			{
				DirectoryInfo folder = folders[index];
				// The source path joins the application directory, a fixed piece and the folder
				// object; the destination is the same combined path for every folder.
				MoveDirectory(ConcatThree(GetAppDirectory(), Module.bz<string>(2983763359u), folder), CombinePath(GetAppDirectory(), Module.ca<string>(1317648503u)));
			}
			MoveFile(CombinePath(GetAppDirectory(), Module.cc<string>(3653857252u)), CombinePath(GetAppDirectory(), Module.cb<string>(694127121u)));
		}

		/// <summary>
		/// Uses the same archive path as the handler above but a different target folder, then
		/// moves that folder's subdirectories and one file.
		/// </summary>
		internal void AddFoldersToArchive(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.cb<string>(2398862452u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.bx<string>(2450574447u));
			ZipFile zip = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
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
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
			// The folder listed here is built from the same key as the extraction target, so the
			// loop walks exactly what was just unpacked plus anything already there.
			DirectoryInfo[] folders = GetSubdirectories(CreateDirectoryInfo(CombinePath(GetAppDirectory(), Module.bx<string>(2450574447u))));
			int index = 0;
			// The loop stops when index reaches folders.Length. For example, with three
			// subdirectories the indexes 0, 1 and 2 are moved and the loop exits at 3.
			while (true)
			{
				if (index < folders.Length)
				{
					DirectoryInfo folder = folders[index];
					MoveDirectory(ConcatThree(GetAppDirectory(), Module.cb<string>(2637364761u), folder), CombinePath(GetAppDirectory(), Module.cc<string>(4014895569u)));
					index++;
					continue;
				}
				break;
			}
			// This file move follows the directory moves and runs even when the subdirectory array
			// is empty.
			MoveFile(CombinePath(GetAppDirectory(), Module.bz<string>(3098116936u)), CombinePath(GetAppDirectory(), Module.cc<string>(4137137912u)));
		}

		/// <summary>
		/// A plain unpack of one archive into one folder.
		/// </summary>
		internal void ExtractArchiveEntries(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.cc<string>(233282934u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.ca<string>(3342315228u));
			ZipFile zip = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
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
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
		}

		/// <summary>
		/// Chooses the archive by operating-system bitness while keeping one target folder, then
		/// moves a file whose paths also depend on the branch.
		/// </summary>
		internal void ExtractArchiveOrCompressSource(object sender, DoWorkEventArgs e)
		{
			// The 64-bit branch returns right after its own move, so the move that follows the
			// other branch never runs for it.
			if (Is64BitOperatingSystem())
			{
				string archivePath = CombinePath(GetAppDirectory(), Module.cc<string>(4208028994u));
				string targetFolder = CombinePath(GetAppDirectory(), Module.cb<string>(3211805535u));
				ZipFile zip = OpenZipFile(archivePath);
				try
				{
					IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
					try
					{
						while (AdvanceEnumerator(entries))
						{
							ExtractEntry(entries.Current, targetFolder);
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
					if (zip != null)
					{
						DisposeResource(zip);
					}
				}
				MoveFile(CombinePath(GetAppDirectory(), Module.bz<string>(2755056205u)), CombinePath(GetAppDirectory(), Module.bz<string>(3980775079u)));
				return;
			}
			// On a non-64-bit system a different archive is read, but it is unpacked into the same
			// target folder as in the 64-bit branch.
			string fallbackArchivePath = CombinePath(GetAppDirectory(), Module.bz<string>(267669394u));
			string fallbackTargetFolder = CombinePath(GetAppDirectory(), Module.cb<string>(3211805535u));
			ZipFile fallbackZip = OpenZipFile(fallbackArchivePath);
			try
			{
				IEnumerator<ZipEntry> fallbackEntries = GetZipEnumerator(fallbackZip);
				try
				{
					while (AdvanceEnumerator(fallbackEntries))
					{
						ExtractEntry(fallbackEntries.Current, fallbackTargetFolder);
					}
				}
				finally
				{
					if (fallbackEntries != null)
					{
						DisposeResource(fallbackEntries);
					}
				}
			}
			finally
			{
				if (fallbackZip != null)
				{
					DisposeResource(fallbackZip);
				}
			}
			// The source and destination paths for this move differ from the ones in the 64-bit
			// branch.
			MoveFile(CombinePath(GetAppDirectory(), Module.bx<string>(1665475046u)), CombinePath(GetAppDirectory(), Module.bx<string>(3680368071u)));
		}

		/// <summary>
		/// Unpacks an archive into a folder and then moves each of that folder's subdirectories to
		/// one fixed destination; no file move follows.
		/// </summary>
		internal void AddFolderContentsToArchive(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.cc<string>(780871769u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.ca<string>(2296364117u));
			ZipFile zip = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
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
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
			// The target folder key is reused here, so the directory listed is the one that
			// extraction just filled.
			DirectoryInfo[] folders = GetSubdirectories(CreateDirectoryInfo(CombinePath(GetAppDirectory(), Module.ca<string>(2296364117u))));
			int index = 0;
			while (true)
			{
				// An empty folder ends the loop at once, with index 0.
				if (index >= folders.Length)
				{
					break;
				}
				DirectoryInfo folder = folders[index];
				MoveDirectory(ConcatThree(GetAppDirectory(), Module.cc<string>(2216495791u), folder), CombinePath(GetAppDirectory(), Module.cc<string>(106195123u)));
				index++;
			}
		}

		/// <summary>
		/// A plain unpack; any failure while opening or extracting is left to the caller of the
		/// DoWork handler.
		/// </summary>
		internal void ExtractArchiveToTarget(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.cc<string>(1169561353u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.cb<string>(3800730755u));
			ZipFile zip = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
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
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
		}

		/// <summary>
		/// Same pattern as the other plain unpack handlers, with its own archive and target folder
		/// keys.
		/// </summary>
		internal void ExtractArchiveFromSource(object sender, DoWorkEventArgs e)
		{
			string archivePath = CombinePath(GetAppDirectory(), Module.ca<string>(4173190653u));
			string targetFolder = CombinePath(GetAppDirectory(), Module.cb<string>(514301748u));
			ZipFile zip = OpenZipFile(archivePath);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEnumerator(zip);
				try
				{
					while (AdvanceEnumerator(entries))
					{
						ExtractEntry(entries.Current, targetFolder);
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
				if (zip != null)
				{
					DisposeResource(zip);
				}
			}
		}
	}
}
