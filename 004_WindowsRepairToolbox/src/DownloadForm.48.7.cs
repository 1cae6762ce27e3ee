using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	private void OnExtractCompleted6(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(372696008u), EmptyTextN)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2630493398u), EmptyTextN));
				}
				if (isBusy)
				{
					ClickButton(FilterClearButton);
				}
				else
				{
					ProcessStartInfo processStartInfo = CreateProcessStartInfo();
					SetWindowStyle(processStartInfo, ProcessWindowStyle.Normal);
					SetFileName(processStartInfo, ConcatText(GetStartupPath(), Module.bt<string>(1907061579u)));
					StartProcess(processStartInfo);
				}
				SetControlEnabled(startButton6, true);
				SetControlText(statusGroup, Module.bv<string>(1932182709u));
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bs<string>(2743228669u));
				SetControlText(speedLabel, Module.bs<string>(3939600832u));
				SetControlText(percentLabel, Module.bw<string>(4170348049u));
			}
			catch (Exception ex)
			{
				if (!isBusy)
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				else
				{
					SetControlEnabled(startButton6, true);
					logText = ConcatThreeStrings(logText, Module.bu<string>(475852982u), GetNewLine());
					ClickButton(FilterClearButton);
				}
				SetControlEnabled(startButton6, true);
				SetControlText(statusGroup, Module.bw<string>(614929758u));
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bw<string>(1266035449u));
				SetControlText(speedLabel, Module.bs<string>(3939600832u));
				SetControlText(percentLabel, Module.bw<string>(4170348049u));
			}
			return;
		}
		if (isBusy)
		{
			SetControlEnabled(startButton6, true);
			logText = ConcatThreeStrings(logText, Module.bu<string>(475852982u), GetNewLine());
			ClickButton(FilterClearButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetAsyncError(e)));
		}
		SetControlEnabled(startButton6, true);
		SetControlText(statusGroup, Module.bw<string>(614929758u));
		SetProgressValue(progressBar, 0);
		SetControlText(bytesLabel, Module.bv<string>(2914444656u));
		SetControlText(speedLabel, Module.bw<string>(933747176u));
		SetControlText(percentLabel, Module.bw<string>(4170348049u));
	}

	private void ExtractArchive2(object sender, DoWorkEventArgs e)
	{
		string text = ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4019636495u), fileName);
		string text2 = ConcatText(GetStartupPath(), Module.bw<string>(4128238356u));
		ZipFile zipFile = OpenZipFile(text);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveToNextItem(enumerator))
				{
					ExtractZipEntry(enumerator.Current, text2);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeObject(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				DisposeObject(zipFile);
			}
		}
	}

	private void OnReadCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(FilterRemoveButton, true);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4019636495u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1298266515u), fileName));
				}
				LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(2973907256u)), targetPath);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bw<string>(1266035449u));
				SetControlText(speedLabel, Module.bs<string>(3939600832u));
				SetControlText(percentLabel, Module.bu<string>(2562652918u));
				SetControlText(statusGroup, Module.bt<string>(2095396589u));
			}
			catch (Exception ex)
			{
				ShowMessage(GetExceptionMessage(ex));
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bw<string>(1266035449u));
				SetControlText(speedLabel, Module.bs<string>(3939600832u));
				SetControlText(percentLabel, Module.bt<string>(1241430882u));
				SetControlText(statusGroup, Module.bv<string>(1932182709u));
			}
			return;
		}
		ShowMessage(GetExceptionMessage(GetAsyncError(e)));
		SetProgressValue(progressBar, 0);
		SetControlText(bytesLabel, Module.bw<string>(1266035449u));
		SetControlText(speedLabel, Module.bv<string>(4096091595u));
		SetControlText(percentLabel, Module.bw<string>(4170348049u));
		SetControlText(statusGroup, Module.bv<string>(1932182709u));
		SetControlEnabled(FilterRemoveButton, true);
	}

	private void ReadArchiveEntries(object sender, DoWorkEventArgs e)
	{
		string text = ConcatThreeStrings(GetStartupPath(), Module.bt<string>(367269209u), fileName);
		string text2 = ConcatText(GetStartupPath(), Module.bs<string>(1193163028u));
		ZipFile zipFile = OpenZipFile(text);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveToNextItem(enumerator))
				{
					ExtractZipEntry(enumerator.Current, text2);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeObject(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				DisposeObject(zipFile);
			}
		}
	}

	private void OnCompressCompleted3(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				if (Is64BitOperatingSystem())
				{
					LoadConfigXml(Module.bt<string>(3413741659u));
					SetControlEnabled(AlertApplyButton, true);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName));
					}
					if (isBusy)
					{
						ClickButton(cancelButton2);
					}
					else
					{
						LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(3561034367u)), targetPath);
					}
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bs<string>(2743228669u));
					SetControlText(speedLabel, Module.bs<string>(3939600832u));
					SetControlText(percentLabel, Module.bw<string>(4170348049u));
					SetControlText(statusGroup, Module.bt<string>(2095396589u));
				}
				else
				{
					LoadConfigXml(Module.bu<string>(1390482069u));
					SetControlEnabled(AlertApplyButton, true);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName));
					}
					if (!isBusy)
					{
						LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(2314888588u)), targetPath);
					}
					else
					{
						ClickButton(cancelButton2);
					}
					SetProgressValue(progressBar, 0);
					SetControlText(bytesLabel, Module.bv<string>(2914444656u));
					SetControlText(speedLabel, Module.bu<string>(3038667837u));
					SetControlText(percentLabel, Module.bs<string>(4265007045u));
					SetControlText(statusGroup, Module.bv<string>(1932182709u));
				}
			}
			catch (Exception ex)
			{
				if (!isBusy)
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				else
				{
					SetControlEnabled(AlertApplyButton, true);
					logText = ConcatThreeStrings(logText, Module.bw<string>(1810036601u), GetNewLine());
					ClickButton(cancelButton2);
				}
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bw<string>(1266035449u));
				SetControlText(speedLabel, Module.bt<string>(2046252179u));
				SetControlText(percentLabel, Module.bs<string>(4265007045u));
				SetControlText(statusGroup, Module.bw<string>(614929758u));
			}
			return;
		}
		if (isBusy)
		{
			SetControlEnabled(AlertApplyButton, true);
			logText = ConcatThreeStrings(logText, Module.bu<string>(4187504782u), GetNewLine());
			ClickButton(cancelButton2);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetAsyncError(e)));
		}
		SetProgressValue(progressBar, 0);
		SetControlText(bytesLabel, Module.bv<string>(2914444656u));
		SetControlText(speedLabel, Module.bu<string>(3038667837u));
		SetControlText(percentLabel, Module.bv<string>(3087092840u));
		SetControlText(statusGroup, Module.bt<string>(2095396589u));
		SetControlEnabled(AlertApplyButton, true);
	}

	private void ValidateArchive(object sender, DoWorkEventArgs e)
	{
		string text = ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4098841347u), fileName);
		string text2 = ConcatText(GetStartupPath(), Module.bu<string>(543940151u));
		ZipFile zipFile = OpenZipFile(text);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveToNextItem(enumerator))
				{
					ExtractZipEntry(enumerator.Current, text2);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeObject(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				DisposeObject(zipFile);
			}
		}
	}

	private void OnValidateCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(startButton4, true);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(282944763u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4098841347u), fileName));
				}
				LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(543940151u)), targetPath);
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bw<string>(1266035449u));
				SetControlText(speedLabel, Module.bv<string>(4096091595u));
				SetControlText(percentLabel, Module.bu<string>(2562652918u));
				SetControlText(statusGroup, Module.bv<string>(1932182709u));
			}
			catch (Exception ex)
			{
				ShowMessage(GetExceptionMessage(ex));
				SetProgressValue(progressBar, 0);
				SetControlText(bytesLabel, Module.bw<string>(1266035449u));
				SetControlText(speedLabel, Module.bu<string>(3038667837u));
				SetControlText(percentLabel, Module.bv<string>(3087092840u));
				SetControlText(statusGroup, Module.bv<string>(1932182709u));
			}
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			SetProgressValue(progressBar, 0);
			SetControlText(bytesLabel, Module.bw<string>(1266035449u));
			SetControlText(speedLabel, Module.bw<string>(933747176u));
			SetControlText(percentLabel, Module.bt<string>(1241430882u));
			SetControlText(statusGroup, Module.bt<string>(2095396589u));
			SetControlEnabled(startButton4, true);
		}
	}

	private void ScanArchiveEntries(object sender, DoWorkEventArgs e)
	{
		string text = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1325483919u), fileName);
		string text2 = ConcatText(GetStartupPath(), Module.bu<string>(1546016422u));
		ZipFile zipFile = OpenZipFile(text);
		try
		{
			IEnumerator<ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveToNextItem(enumerator))
				{
					ExtractZipEntry(enumerator.Current, text2);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					DisposeObject(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				DisposeObject(zipFile);
			}
		}
	}
}
