/*
 * Holds background-work handlers that each unpack one ZIP archive whose path is built from the
 * application directory into a target folder. Every handler builds its archive path and target
 * path by passing GetAppDirectory() and a value from one of the Module methods to Combine. It then
 * opens the archive with OpenArchive inside a using block and walks the entries with
 * GetEntryEnumerator and MoveNextEntry, handing each entry to ExtractEntry. Three handlers add a
 * second phase that lists files or subfolders under the application directory and moves each one
 * with MoveFile or MoveDirectory. That phase starts only after the archive has been closed, and
 * the handlers share no fields.
 */
using Ionic.Zip;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;

public partial class DownloadForm : Form
{
	private sealed partial class DelegateCache
	{
		/// <summary>
		/// Runs in two phases: first every entry of one archive is extracted, then two batches of
		/// files matching two different patterns are moved. If OpenArchive or ExtractEntry throws,
		/// the handler stops there and no files are moved.
		/// </summary>
		internal void ArchiveFilesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bo<string>(2255419506U));
			string text2 = Combine(GetAppDirectory(), Module.br<string>(1221081411U));
			// The using block disposes the ZipFile when extraction ends or fails, so the archive
			// is closed before the move phase below starts.
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				// The try/finally releases the enumerator through DisposeResource even if
				// ExtractEntry throws partway, for example after two of five entries; the
				// exception still leaves the handler afterwards.
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
			// The DirectoryInfo is obtained once and reused for both pattern searches below.
			DirectoryInfo directoryInfo = GetDirectory(Combine(GetAppDirectory(), Module.bq<string>(2737802322U)));
			FileInfo[] array = GetFilesMatching(directoryInfo, Module.bo<string>(3339685283U));
			int i = 0;
			// An empty match array skips the loop, so nothing is moved; with three matches
			// MoveFile runs three times, once per element in array order.
			while (i < array.Length)
			{
				FileInfo fileInfo = array[i];
				string text3 = GetAppDirectory();
				string text4 = Module.bo<string>(1126174791U);
				FileInfo fileInfo2 = fileInfo;
				string text5;
				// A null element gives a null third argument to Concat3 instead of calling
				// ToStringValue on it.
				if (fileInfo == null)
				{
					text5 = null;
				}
				else
				{
					text5 = ToStringValue(fileInfo2);
				}
				// The source path is built with Concat3 from the app directory, a Module value and
				// the file's string form, while the destination is built with Combine like the
				// archive paths.
				MoveFile(Concat3(text3, text4, text5), Combine(GetAppDirectory(), Module.br<string>(2119068334U)));
				i++;
			}
			// Second batch: the same directory is searched again with another pattern, and i is
			// reset to 0 so the loop starts over on the new array.
			array = GetFilesMatching(directoryInfo, Module.br<string>(1103092204U));
			i = 0;
			while (i < array.Length)
			{
				FileInfo fileInfo3 = array[i];
				string text6 = GetAppDirectory();
				string text7 = Module.bq<string>(503622833U);
				FileInfo fileInfo4 = fileInfo3;
				string text8;
				if (fileInfo3 == null)
				{
					text8 = null;
				}
				else
				{
					text8 = ToStringValue(fileInfo4);
				}
				MoveFile(Concat3(text6, text7, text8), Combine(GetAppDirectory(), Module.bq<string>(1484483330U)));
				i++;
			}
		}

		/// <summary>
		/// Extract-only handler: unlike ArchiveFilesWork it has no move phase and finishes once
		/// every entry has gone through ExtractEntry.
		/// </summary>
		internal void ExtractEntriesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bq<string>(1790295952U));
			string text2 = Combine(GetAppDirectory(), Module.bn<string>(263330521U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}

		/// <summary>
		/// Same extract-only sequence as ExtractEntriesWork; only the Module values that choose the
		/// archive and the target differ.
		/// </summary>
		internal void ReadEntriesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bo<string>(1946060070U));
			string text2 = Combine(GetAppDirectory(), Module.br<string>(681816981U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}

		/// <summary>
		/// Same extract-only sequence as ExtractEntriesWork, with its own archive and target
		/// values.
		/// </summary>
		internal void RemoveEntriesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bq<string>(2780515534U));
			string text2 = Combine(GetAppDirectory(), Module.bp<string>(538264142U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}

		/// <summary>
		/// Same extract-only sequence as ExtractEntriesWork, with its own archive and target
		/// values.
		/// </summary>
		internal void PurgeEntriesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.br<string>(1917820054U));
			string text2 = Combine(GetAppDirectory(), Module.bq<string>(3616161093U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}

		/// <summary>
		/// Like ArchiveFilesWork, but the second phase moves the subfolders returned by
		/// GetSubDirectories with MoveDirectory instead of moving files, and runs one batch rather
		/// than two.
		/// </summary>
		internal void ArchiveFoldersWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.br<string>(1287505556U));
			string text2 = Combine(GetAppDirectory(), Module.bo<string>(2280376838U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
			// The folder to list is resolved only after the archive is disposed, so the listing
			// happens after every entry has gone through ExtractEntry.
			DirectoryInfo[] array = GetSubDirectories(GetDirectory(Combine(GetAppDirectory(), Module.br<string>(4042059265U))));
			int i = 0;
			while (i < array.Length)
			{
				DirectoryInfo directoryInfo = array[i];
				string text3 = GetAppDirectory();
				string text4 = Module.bo<string>(3827036062U);
				DirectoryInfo directoryInfo2 = directoryInfo;
				string text5;
				// Each subfolder's source path comes from Concat3 on the app directory, a Module
				// value and the folder's string form; a null element passes null as that last
				// part.
				if (directoryInfo == null)
				{
					text5 = null;
				}
				else
				{
					text5 = ToStringValue(directoryInfo2);
				}
				MoveDirectory(Concat3(text3, text4, text5), Combine(GetAppDirectory(), Module.bo<string>(393503613U)));
				i++;
			}
		}

		/// <summary>
		/// Same extract-only sequence as ExtractEntriesWork, with its own archive and target
		/// values.
		/// </summary>
		internal void CopyEntriesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bq<string>(1178372015U));
			string text2 = Combine(GetAppDirectory(), Module.br<string>(4221814075U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}

		/// <summary>
		/// Same two-phase shape as ArchiveFoldersWork, using its own Module values for the archive,
		/// the target, the scanned folder and the destination.
		/// </summary>
		internal void ArchiveFolderTreeWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bq<string>(2138523093U));
			string text2 = Combine(GetAppDirectory(), Module.bq<string>(1308552701U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
			DirectoryInfo[] array = GetSubDirectories(GetDirectory(Combine(GetAppDirectory(), Module.bn<string>(1913202610U))));
			int i = 0;
			// With no subfolders the loop body never runs and MoveDirectory is not called.
			while (i < array.Length)
			{
				DirectoryInfo directoryInfo = array[i];
				string text3 = GetAppDirectory();
				string text4 = Module.bn<string>(1039866796U);
				DirectoryInfo directoryInfo2 = directoryInfo;
				string text5;
				if (directoryInfo == null)
				{
					text5 = null;
				}
				else
				{
					text5 = ToStringValue(directoryInfo2);
				}
				MoveDirectory(Concat3(text3, text4, text5), Combine(GetAppDirectory(), Module.bq<string>(1394277818U)));
				i++;
			}
		}

		/// <summary>
		/// Same extract-only sequence as ExtractEntriesWork, with its own archive and target
		/// values.
		/// </summary>
		internal void ScanEntriesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bp<string>(2913810203U));
			string text2 = Combine(GetAppDirectory(), Module.bn<string>(2525789924U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}

		/// <summary>
		/// Extract-only despite the name: no folders are moved afterwards, unlike
		/// ArchiveFoldersWork.
		/// </summary>
		internal void ExtractFoldersWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bp<string>(1465321069U));
			string text2 = Combine(GetAppDirectory(), Module.bn<string>(2400530022U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}

		/// <summary>
		/// Same extract-only sequence as ExtractEntriesWork; every entry goes through ExtractEntry,
		/// and no separate check step follows.
		/// </summary>
		internal void VerifyEntriesWork(object obj, DoWorkEventArgs doWorkEventArgs)
		{
			string text = Combine(GetAppDirectory(), Module.bo<string>(2928166612U));
			string text2 = Combine(GetAppDirectory(), Module.bq<string>(1673307559U));
			using (ZipFile zipFile = OpenArchive(text))
			{
				IEnumerator<ZipEntry> enumerator = GetEntryEnumerator(zipFile);
				try
				{
					while (MoveNextEntry(enumerator))
					{
						ExtractEntry(enumerator.Current, text2);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeResource(enumerator);
					}
				}
			}
		}
	}
}
