/*
 * Finishes a download started from the download button. It clears the client, resets progress, and
 * deals with a cancelled download. Otherwise it compares the saved file's length with totalBytes.
 * A match loads a config chosen by system bitness, then either clicks cancelButton12 or launches
 * the installer. A mismatch retries up to twice before the file is deleted. isBusy switches
 * between message boxes and logging to logText followed by clicking cancelButton12, and
 * downloadButtonRetries carries the retry count across calls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Management;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

public partial class DownloadForm : Form
{

	private void OnDownloadButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Clearing webClient here lets the retry branch tell afterwards whether the repeated
			// click created a new client.
			webClient = null;
			ResetStopwatch(downloadTimer);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(downloadButton, true);
			// A cancellation without connectivity gets a hand-icon message, while a plain
			// cancellation gets an asterisk one; both remove the partial file.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(1233332792u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2521470224u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), fileName2));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
			}
			else if (IsCancelled(e))
			{
				ShowMessageBox(Module.bn<string>(3275971376u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), fileName2));
				}
				if (isBusy)
				{
					ShowIdleState();
				}
			}
			SetControlText(sizeLabel, Module.bo<string>(278914302u));
			SetControlText(speedLabel, Module.bp<string>(3118066190u));
			SetControlText(percentLabel, Module.bq<string>(2505309687u));
			if (isBusy)
			{
				SetControlText(statusGroup, Module.bq<string>(2013926243u));
			}
			else
			{
				SetControlText(statusGroup, Module.bo<string>(3739145942u));
			}
			// After the labels are reset, cancelled downloads end here; only completed ones reach
			// the length check.
			if (IsCancelled(e))
			{
				return;
			}
			// The download counts as complete only when the file length equals totalBytes exactly;
			// for example, 998 bytes against a totalBytes of 1000 falls through to the retry
			// branch.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1854818843u), fileName2))) == totalBytes)
			{
				downloadButtonRetries = 0;
				if (Is64BitSystem())
				{
					LoadConfig(Module.bq<string>(2472212561u));
					if (isBusy)
					{
						ClickButton(cancelButton12);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3905238160u)), fileName2);
					}
				}
				else
				{
					LoadConfig(Module.br<string>(251234194u));
					if (isBusy)
					{
						ClickButton(cancelButton12);
					}
					else
					{
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(559146667u)), fileName2);
					}
				}
			}
			else if (downloadButtonRetries < 2)
			{
				downloadButtonRetries++;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1854818843u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), fileName2));
				}
				SetControlText(statusGroup, Module.bp<string>(1476649122u));
				// The button is enabled before the programmatic click, and it stays disabled
				// afterwards only if that click left a new webClient in place.
				SetControlEnabled(downloadButton, true);
				ClickButton(downloadButton);
				SetControlEnabled(downloadButton, webClient == null);
			}
			else
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1763538268u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1854818843u), fileName2));
				}
				if (!isBusy)
				{
					ShowMessageBox(Module.bq<string>(368737618u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetControlEnabled(downloadButton, true);
					SetControlText(statusGroup, Module.bn<string>(2232367590u));
					logText = ConcatThreeStrings(logText, Module.bn<string>(4110065784u), GetNewLine());
					ClickButton(cancelButton12);
				}
				// Resetting the counter gives the next manual download its own two retries.
				downloadButtonRetries = 0;
				SetProgressValue(progressBar, 0);
				SetControlEnabled(downloadButton, true);
				SetControlText(sizeLabel, Module.bo<string>(278914302u));
				SetControlText(speedLabel, Module.br<string>(2350961781u));
				SetControlText(percentLabel, Module.bp<string>(1649964981u));
				if (isBusy)
				{
					SetControlText(statusGroup, Module.bq<string>(2013926243u));
				}
				else
				{
					SetControlText(statusGroup, Module.bq<string>(1946652226u));
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure in the handler also drops the client, so a later click can start a fresh
			// download.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				downloadButtonRetries = 0;
				SetProgressValue(progressBar, 0);
				SetControlEnabled(downloadButton, true);
				SetControlText(sizeLabel, Module.bp<string>(2680720866u));
				SetControlText(speedLabel, Module.bo<string>(2502149522u));
				SetControlText(percentLabel, Module.bn<string>(2861317474u));
				SetControlText(statusGroup, Module.bq<string>(1946652226u));
			}
			else
			{
				// In busy mode the error is only logged, and clicking cancelButton12 hands control
				// on instead of showing a dialog.
				SetControlEnabled(downloadButton, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(1726172171u), GetNewLine());
				ClickButton(cancelButton12);
			}
		}
	}
}
