using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnExtractCompleted5(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(OpenFilePrevButton, true);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1143959791u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(885707423u), fileName));
                if (!isBusy)
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(1426391708u)), targetPath);
                else
                    ClickButton(cancelButton8);
                SetControlText(statusLabel, Module.bs<string>(1096461824u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex2)
            {
                if (isBusy)
                {
                    SetControlEnabled(OpenFilePrevButton, true);
                    logText = ConcatThreeStrings(logText, Module.bs<string>(3781940513u), GetNewLine());
                    ClickButton(cancelButton8);
                }
                ShowMessage(GetExceptionMessage(ex2));
                SetControlText(statusLabel, Module.bs<string>(1096461824u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                SetControlEnabled(OpenFilePrevButton, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(2027962690u), GetNewLine());
                ClickButton(cancelButton8);
            }
            ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            SetControlText(statusLabel, Module.bs<string>(1096461824u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
            SetControlText(speedLabel2, Module.bu<string>(3038667837u));
            SetControlText(percentLabel2, Module.bs<string>(4265007045u));
            SetControlText(messageLabel, "");
            SetControlEnabled(OpenFilePrevButton, true);
        }
    }

    private void ExtractArchive(object sender, DoWorkEventArgs e)
	{
		string text = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3722322888u), fileName);
		string text2 = ConcatText(GetStartupPath(), Module.bw<string>(3358619742u));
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

    private void OnCreateCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(cancelButton8, true);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(167504430u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(167504430u), fileName));
                if (isBusy)
                    ClickButton(ImportButton);
                else
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(3126304014u)), targetPath);
                SetControlText(statusLabel, Module.bw<string>(297177768u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex2)
            {
                if (isBusy)
                {
                    SetControlEnabled(cancelButton8, true);
                    logText = ConcatThreeStrings(logText, Module.bs<string>(1494448876u), GetNewLine());
                    ClickButton(ImportButton);
                }
                ShowMessage(GetExceptionMessage(ex2));
                SetControlText(statusLabel, Module.bv<string>(347794699u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                SetControlEnabled(cancelButton8, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(1226565529u), GetNewLine());
                ClickButton(ImportButton);
            }
            ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            SetControlText(statusLabel, Module.bs<string>(1096461824u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
            SetControlText(speedLabel2, Module.bw<string>(933747176u));
            SetControlText(percentLabel2, Module.bu<string>(2562652918u));
            SetControlText(messageLabel, "");
            SetControlEnabled(cancelButton8, true);
        }
    }

    private void ExtractArchiveToPath(object sender, DoWorkEventArgs e)
	{
		string text = ConcatThreeStrings(GetStartupPath(), Module.bv<string>(717992376u), fileName);
		string text2 = ConcatText(GetStartupPath(), Module.bs<string>(513406164u));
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

    private void OnCompressCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                SetControlEnabled(ImportButton, true);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(717992376u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(717992376u), fileName));
                if (isBusy)
                    ClickButton(OpenFileButton);
                else
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(147433789u)), targetPath);
                SetControlText(statusLabel, Module.bt<string>(2163688915u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bv<string>(4096091595u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
            }
            catch (Exception ex2)
            {
                if (isBusy)
                {
                    SetControlEnabled(ImportButton, true);
                    logText = ConcatThreeStrings(logText, Module.bu<string>(204635865u), GetNewLine());
                    ClickButton(OpenFileButton);
                }
                ShowMessage(GetExceptionMessage(ex2));
                SetControlText(statusLabel, Module.bt<string>(2163688915u));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bw<string>(4170348049u));
                SetControlText(messageLabel, "");
            }
        }
        else
        {
            if (isBusy)
            {
                SetControlEnabled(ImportButton, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(811375668u), GetNewLine());
                ClickButton(OpenFileButton);
            }
            ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            SetControlText(statusLabel, Module.bv<string>(347794699u));
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bu<string>(542910478u));
            SetControlText(speedLabel2, Module.bw<string>(933747176u));
            SetControlText(percentLabel2, Module.bs<string>(4265007045u));
            SetControlText(messageLabel, "");
            SetControlEnabled(ImportButton, true);
        }
    }

    private void RunProcessWithRetry(object sender, DoWorkEventArgs e)
	{
		CopyFileOverwrite(ConcatText(GetStartupPath(), Module.bu<string>(895498627u)), ConcatText(GetStartupPath(), Module.bw<string>(1949105849u)), true);
		Process process = CreateProcess();
		SetFileName(GetProcessStartInfo(process), Module.bv<string>(1682988106u));
		SetCreateNoWindow(GetProcessStartInfo(process), true);
		SetUseShellExecute(GetProcessStartInfo(process), false);
		SetRedirectStandardOutput(GetProcessStartInfo(process), true);
		SetRedirectStandardInput(GetProcessStartInfo(process), true);
		StartProcess(process);
		WriteLineToWriter(GetStandardInput(process), ConcatThreeStrings(Module.bv<string>(1155265881u), GetStartupPath(), Module.bt<string>(132367383u)));
		WriteLineToWriter(GetStandardInput(process), ConcatText(Module.bt<string>(1108953368u), targetPath));
		SleepThread(5000);
		while (IsProcessRunning(Module.bw<string>(2116646564u)))
		{
			DateTime start = DateTime.Now;
			while (true)
			{
				DateTime now = DateTime.Now;
				TimeSpan timeSpan = now.Subtract(start);
				if (timeSpan.Seconds >= 2)
				{
					break;
				}
				SleepThread(1);
			}
		}
		process.Close();
	}

    private void OnProcessCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetAsyncError(e) == null)
        {
            try
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), targetPath)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), targetPath));
                if (isBusy)
                    ClickButton(startButton6);
                else
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(73356420u)), EmptyTextK);
                SetControlEnabled(startButton2, true);
                SetProgressValue(progressBar, 0);
                SetControlText(percentLabel, Module.bv<string>(3087092840u));
                SetControlText(statusGroup, Module.bt<string>(2095396589u));
                SetControlText(bytesLabel, Module.bw<string>(1266035449u));
                SetControlText(speedLabel, Module.bt<string>(2046252179u));
            }
            catch (Exception ex2)
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton2, true);
                    logText = ConcatThreeStrings(logText, Module.bt<string>(643044461u), GetNewLine());
                    ClickButton(startButton6);
                }
                ShowMessage(GetExceptionMessage(ex2));
                SetControlEnabled(startButton2, true);
                SetProgressValue(progressBar, 0);
                SetControlText(bytesLabel, Module.bw<string>(1266035449u));
                SetControlText(speedLabel, Module.bw<string>(933747176u));
                SetControlText(percentLabel, Module.bw<string>(4170348049u));
                SetControlText(statusGroup, Module.bt<string>(2095396589u));
            }
        }
        else
        {
            if (isBusy)
            {
                SetControlEnabled(startButton2, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(1704954254u), GetNewLine());
                ClickButton(startButton6);
            }
            ShowMessage(GetExceptionMessage(GetAsyncError(e)));
            SetControlEnabled(startButton2, true);
            SetProgressValue(progressBar, 0);
            SetControlText(percentLabel, Module.bs<string>(4265007045u));
            SetControlText(statusGroup, Module.bu<string>(4289903683u));
            SetControlText(bytesLabel, Module.bu<string>(542910478u));
            SetControlText(speedLabel, Module.bu<string>(3038667837u));
        }
    }

    private void WriteLogFile(object sender, DoWorkEventArgs e)
	{
		CopyFileOverwrite(ConcatText(GetStartupPath(), Module.bt<string>(2094348539u)), ConcatText(GetStartupPath(), Module.bv<string>(368878462u)), true);
		Process process = CreateProcess();
		SetFileName(GetProcessStartInfo(process), Module.bw<string>(4127971999u));
		SetCreateNoWindow(GetProcessStartInfo(process), true);
		SetUseShellExecute(GetProcessStartInfo(process), false);
		SetRedirectStandardOutput(GetProcessStartInfo(process), true);
		SetRedirectStandardInput(GetProcessStartInfo(process), true);
		StartProcess(process);
		WriteLineToWriter(GetStandardInput(process), ConcatThreeStrings(Module.bu<string>(2896808839u), GetStartupPath(), Module.bs<string>(2405980988u)));
		WriteLineToWriter(GetStandardInput(process), ConcatText(Module.bs<string>(3271683377u), EmptyTextN));
		SleepThread(5000);
		while (IsProcessRunning(Module.bv<string>(2785492415u)))
		{
			DateTime start = DateTime.Now;
			while (true)
			{
				DateTime now = DateTime.Now;
				TimeSpan timeSpan = now.Subtract(start);
				if (timeSpan.Seconds >= 2)
				{
					break;
				}
				SleepThread(1);
			}
		}
		process.Close();
		StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bw<string>(1033499888u), false);
		try
		{
			streamWriter.WriteLine(Module.bu<string>(2896808839u) + Application.StartupPath + Module.bv<string>(372696008u));
			streamWriter.WriteLine(targetPath);
			streamWriter.Close();
		}
		finally
		{
			if (streamWriter != null)
			{
				((IDisposable)streamWriter).Dispose();
			}
		}
	}
}
