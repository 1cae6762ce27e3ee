using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	private void ExtractArchiveWork(object sender, DoWorkEventArgs e)
	{
		string filename = ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1645190057u), fileName);
		string path = ConcatText(GetStartupPath(), Module.bw<string>(3552637838u));
		ZipFile archive = OpenZipFile(filename);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(archive);
			try
			{
				while (MoveToNextItem(entries))
				{
					ExtractZipEntry(entries.Current, path);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			if (archive != null)
			{
				DisposeObject(archive);
			}
		}
	}

	private void OnExtractCompleted3(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(AboutLinkButton, true);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(12338942u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2103426826u), fileName));
				}
				if (isBusy)
				{
					ClickButton(PrintButton);
				}
				else
				{
					LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(1659753277u)), targetPath);
				}
				SetControlText(statusLabel, Module.bu<string>(4146478717u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bs<string>(3939600832u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, string.Empty);
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(AboutLinkButton, true);
					logText = ConcatThreeStrings(logText, Module.bw<string>(1312901784u), GetNewLine());
					ClickButton(PrintButton);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlText(statusLabel, Module.bv<string>(347794699u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
				SetControlText(speedLabel2, Module.bv<string>(4096091595u));
				SetControlText(percentLabel2, Module.bs<string>(4265007045u));
				SetControlText(messageLabel, string.Empty);
			}
		}
		else
		{
			if (isBusy)
			{
				SetControlEnabled(AboutLinkButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(648699952u), GetNewLine());
				ClickButton(PrintButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel, Module.bu<string>(4146478717u));
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
			SetControlText(speedLabel2, Module.bv<string>(4096091595u));
			SetControlText(percentLabel2, Module.bw<string>(4170348049u));
			SetControlText(messageLabel, string.Empty);
			SetControlEnabled(AboutLinkButton, true);
		}
	}

	private void ExtractNewEntriesWork(object sender, DoWorkEventArgs e)
	{
		string filename = ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3995988221u), fileName);
		string path = ConcatText(GetStartupPath(), Module.bt<string>(1667514413u));
		ZipFile archive = OpenZipFile(filename);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(archive);
			try
			{
				while (MoveToNextItem(entries))
				{
					ExtractZipEntry(entries.Current, path);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			if (archive != null)
			{
				DisposeObject(archive);
			}
		}
	}

	private void OnSaveCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(FilterEditButton, true);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3995988221u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(297688086u), fileName));
				}
				if (isBusy)
				{
					ClickButton(FilterSaveButton);
				}
				else
				{
					LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(1734517942u)), targetPath);
				}
				SetControlText(statusLabel, Module.bv<string>(347794699u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bv<string>(4096091595u));
				SetControlText(percentLabel2, Module.bs<string>(4265007045u));
				SetControlText(messageLabel, string.Empty);
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(FilterEditButton, true);
					logText = ConcatThreeStrings(logText, Module.bs<string>(277903504u), GetNewLine());
					ClickButton(FilterSaveButton);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlText(statusLabel, Module.bw<string>(297177768u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
				SetControlText(speedLabel2, Module.bu<string>(3038667837u));
				SetControlText(percentLabel2, Module.bv<string>(3087092840u));
				SetControlText(messageLabel, string.Empty);
			}
		}
		else
		{
			if (isBusy)
			{
				SetControlEnabled(FilterEditButton, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(2178191491u), GetNewLine());
				ClickButton(FilterSaveButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel, Module.bw<string>(297177768u));
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
			SetControlText(speedLabel2, Module.bs<string>(3939600832u));
			SetControlText(percentLabel2, Module.bs<string>(4265007045u));
			SetControlText(messageLabel, string.Empty);
			SetControlEnabled(FilterEditButton, true);
		}
	}

	private void SaveArchiveWork(object sender, DoWorkEventArgs e)
	{
		string filename = ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1858693124u), fileName);
		string path = ConcatText(GetStartupPath(), Module.bu<string>(3946974083u));
		ZipFile archive = OpenZipFile(filename);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(archive);
			try
			{
				while (MoveToNextItem(entries))
				{
					ExtractZipEntry(entries.Current, path);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			if (archive != null)
			{
				DisposeObject(archive);
			}
		}
	}

	private void OnVerifyCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(FilterEditButton, true);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(297688086u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(297688086u), fileName));
				}
				if (isBusy)
				{
					ClickButton(FilterSaveButton);
				}
				else
				{
					LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(2088697345u)), targetPath);
				}
				SetControlText(statusLabel, Module.bt<string>(2163688915u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
				SetControlText(speedLabel2, Module.bv<string>(4096091595u));
				SetControlText(percentLabel2, Module.bs<string>(4265007045u));
				SetControlText(messageLabel, string.Empty);
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(FilterEditButton, true);
					logText = ConcatThreeStrings(logText, Module.bt<string>(2178191491u), GetNewLine());
					ClickButton(FilterSaveButton);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlText(statusLabel, Module.bw<string>(297177768u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bu<string>(542910478u));
				SetControlText(speedLabel2, Module.bw<string>(933747176u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, string.Empty);
			}
		}
		else
		{
			if (isBusy)
			{
				SetControlEnabled(FilterEditButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(277903504u), GetNewLine());
				ClickButton(FilterSaveButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel, Module.bs<string>(1096461824u));
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bu<string>(542910478u));
			SetControlText(speedLabel2, Module.bu<string>(3038667837u));
			SetControlText(percentLabel2, Module.bt<string>(1241430882u));
			SetControlText(messageLabel, string.Empty);
			SetControlEnabled(FilterEditButton, true);
		}
	}

	private void VerifyArchiveWork(object sender, DoWorkEventArgs e)
	{
		string filename = ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2859613561u), fileName);
		string path = ConcatText(GetStartupPath(), Module.bs<string>(1893312845u));
		ZipFile archive = OpenZipFile(filename);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(archive);
			try
			{
				while (MoveToNextItem(entries))
				{
					ExtractZipEntry(entries.Current, path);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			if (archive != null)
			{
				DisposeObject(archive);
			}
		}
	}

	private void OnBrowseCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(FilterSaveButton, true);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2954062983u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(870449458u), fileName));
				}
				if (isBusy)
				{
					ClickButton(startButton10);
				}
				else
				{
					LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(3664434858u)), targetPath);
				}
				SetControlText(statusLabel, Module.bw<string>(297177768u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bs<string>(3939600832u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, string.Empty);
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(FilterSaveButton, true);
					logText = ConcatThreeStrings(logText, Module.bv<string>(729452007u), GetNewLine());
					ClickButton(startButton10);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlText(statusLabel, Module.bt<string>(2163688915u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
				SetControlText(speedLabel2, Module.bs<string>(3939600832u));
				SetControlText(percentLabel2, Module.bv<string>(3087092840u));
				SetControlText(messageLabel, string.Empty);
			}
		}
		else
		{
			if (isBusy)
			{
				SetControlEnabled(FilterSaveButton, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(1535026004u), GetNewLine());
				ClickButton(startButton10);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel, Module.bv<string>(347794699u));
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
			SetControlText(speedLabel2, Module.bu<string>(3038667837u));
			SetControlText(percentLabel2, Module.bu<string>(2562652918u));
			SetControlText(messageLabel, string.Empty);
			SetControlEnabled(FilterSaveButton, true);
		}
	}

	private void ScanArchiveWork(object sender, DoWorkEventArgs e)
	{
		string filename = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(132923382u), fileName);
		string path = ConcatText(GetStartupPath(), Module.bu<string>(3986825672u));
		ZipFile archive = OpenZipFile(filename);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntries(archive);
			try
			{
				while (MoveToNextItem(entries))
				{
					ExtractZipEntry(entries.Current, path);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			if (archive != null)
			{
				DisposeObject(archive);
			}
		}
	}
}
