/*
 * Unpacks ZIP archives found under the application folder into target folders under that same
 * folder, with each handler's source and target names coming from Module string lookups. Each
 * handler has the DoWork signature, ignores sender and e, and runs the same pipeline: open the
 * archive, walk its entries with an explicit enumerator, and hand each entry to ExtractEntry with
 * the target path. Nested finally blocks release the enumerator and then the archive, even when an
 * extraction throws. ArchiveFolderFiles and ArchiveDirectoryTree also relocate what was unpacked,
 * and they do so only after the archive is disposed.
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
		/// Unpacks one archive and then makes two passes over the target folder, each with its own
		/// file pattern. Each matching file is moved to a destination below the application folder.
		/// </summary>
		internal void ArchiveFolderFiles(object sender, DoWorkEventArgs e)
		{
			// The target key used here is reused below to rescan the same folder once extraction
			// has finished.
			string text = ConcatPaths(GetAppPath(), Module.bo<string>(931590163u));
			string text2 = ConcatPaths(GetAppPath(), Module.bq<string>(1537831040u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					// Each entry that the enumerator yields is passed on. The loop itself skips
					// nothing, and an empty archive simply leaves the loop at once.
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
					}
				}
				finally
				{
					// The enumerator is released before the archive. This inner finally runs
					// first, so the enumerator is never left open past the archive's own disposal.
					if (entries != null)
					{
						DisposeResource(entries);
					}
				}
			}
			finally
			{
				// The null check stops a second fault inside the finally block if OpenZip returned
				// null.
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
			// This runs only after the archive has been disposed, so the folder scan sees the
			// files that extraction produced.
			DirectoryInfo directoryInfo = CreateDirectoryInfo(ConcatPaths(GetAppPath(), Module.bq<string>(1537831040u)));
			FileInfo[] files = GetFilesMatching(directoryInfo, Module.bq<string>(3908633441u));
			for (int num = 0; num < files.Length; num++)
			{
				FileInfo fileInfo = files[num];
				// A null array element turns into a null third part for JoinThreeParts, not an
				// exception at this point.
				string text3 = fileInfo == null ? null : ObjectToString(fileInfo);
				// The source path joins the application path, a separate key and the file's text
				// form. The destination does not depend on the loop variable, so every file in
				// this pass targets the same path.
				MoveFile(JoinThreeParts(GetAppPath(), Module.br<string>(3544015881u), text3), ConcatPaths(GetAppPath(), Module.bp<string>(3984895524u)));
			}
			// The second pass reuses the same DirectoryInfo, but with another pattern and another
			// pair of source and destination keys.
			FileInfo[] files2 = GetFilesMatching(directoryInfo, Module.bq<string>(2369871263u));
			for (int num = 0; num < files2.Length; num++)
			{
				FileInfo fileInfo2 = files2[num];
				string text4 = fileInfo2 == null ? null : ObjectToString(fileInfo2);
				MoveFile(JoinThreeParts(GetAppPath(), Module.bq<string>(3054177317u), text4), ConcatPaths(GetAppPath(), Module.bp<string>(310776903u)));
			}
		}

		/// <summary>
		/// This is the plain pipeline: it extracts and disposes, with no follow-up moves.
		/// </summary>
		internal void ExtractAllEntries(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.bq<string>(2616849005u));
			string text2 = ConcatPaths(GetAppPath(), Module.bn<string>(949169262u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// Apart from its two keys, the body matches ExtractAllEntries, and the loop applies no
		/// per-entry filter.
		/// </summary>
		internal void ExtractEntriesToSubfolder(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.br<string>(2440224857u));
			string text2 = ConcatPaths(GetAppPath(), Module.br<string>(1284937382u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// No entry is left out by this loop. Every entry that is enumerated goes to ExtractEntry,
		/// the same as in the other handlers.
		/// </summary>
		internal void ExtractUnselectedEntries(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.bn<string>(2938036575u));
			string text2 = ConcatPaths(GetAppPath(), Module.bn<string>(228111237u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// Only the archive and target keys differ from ExtractAllEntries, and no filter condition
		/// is applied here.
		/// </summary>
		internal void ExtractFilteredEntries(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.bq<string>(1579046586u));
			string text2 = ConcatPaths(GetAppPath(), Module.bq<string>(3566209639u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// Whether files are overwritten depends on ExtractEntry, because this body only supplies
		/// different keys.
		/// </summary>
		internal void ExtractEntriesOverwrite(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.br<string>(968847602u));
			string text2 = ConcatPaths(GetAppPath(), Module.bo<string>(963275527u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// Unpacks an archive and then moves each top-level subdirectory of the target folder to a
		/// fixed destination.
		/// </summary>
		internal void ArchiveDirectoryTree(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.bp<string>(2906693557u));
			string text2 = ConcatPaths(GetAppPath(), Module.bn<string>(2160279530u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
			// The key is the same as the extraction target, and the listing happens after
			// disposal, so the newly unpacked subdirectories are included.
			DirectoryInfo[] array = GetSubdirectories(CreateDirectoryInfo(ConcatPaths(GetAppPath(), Module.bn<string>(2160279530u))));
			for (int num = 0; num < array.Length; num++)
			{
				DirectoryInfo directoryInfo = array[num];
				string text3 = directoryInfo == null ? null : ObjectToString(directoryInfo);
				// The destination is the same for every iteration, and the source is built from
				// the directory's text form.
				MoveDirectory(JoinThreeParts(GetAppPath(), Module.bp<string>(2692870981u), text3), ConcatPaths(GetAppPath(), Module.br<string>(500891221u)));
			}
		}

		/// <summary>
		/// This body is identical to the other extract-only handlers apart from its keys, and the
		/// loop checks for no existing files.
		/// </summary>
		internal void ExtractEntriesSkipExisting(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.bo<string>(2836513380u));
			string text2 = ConcatPaths(GetAppPath(), Module.bo<string>(4005187854u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// The loop makes no timestamp comparison; each entry goes straight to ExtractEntry.
		/// </summary>
		internal void ExtractEntriesNewerOnly(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.bq<string>(1253795558u));
			string text2 = ConcatPaths(GetAppPath(), Module.bo<string>(1869272796u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}

		/// <summary>
		/// The entries are not matched by name in this loop, and only the two keys set this handler
		/// apart.
		/// </summary>
		internal void ExtractEntriesByName(object sender, DoWorkEventArgs e)
		{
			string text = ConcatPaths(GetAppPath(), Module.bq<string>(2062878330u));
			string text2 = ConcatPaths(GetAppPath(), Module.bq<string>(2494377206u));
			ZipFile zipFile = OpenZip(text);
			try
			{
				IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
				try
				{
					while (MoveNextEntry(entries))
					{
						ExtractEntry(entries.Current, text2);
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
				if (zipFile != null)
				{
					DisposeResource(zipFile);
				}
			}
		}
	}
}
