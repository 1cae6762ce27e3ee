using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadClick3(object sender, EventArgs e)
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bw<string>(1512041865u), Module.bu<string>(2540986868u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(SaveFileButton, false);
			LoadConfigXml(Module.bs<string>(1618997857u));
			if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), targetPath)))
			{
				DialogResult dialogResult = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.No)
				{
					SetControlEnabled(SaveFileButton, true);
					LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(2405980988u)), targetPath);
					return;
				}
				if (dialogResult != DialogResult.Yes)
				{
					SetControlEnabled(SaveFileButton, true);
					return;
				}
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1328168753u), targetPath));
			}
			if (!DownloadFile(sourceUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(SaveFileButton, true);
					logText = ConcatThreeStrings(logText, Module.bu<string>(3735606751u), GetNewLine());
					ClickButton(startButton9);
				}
				else
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bs<string>(700010921u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(3089629187u));
					SetControlEnabled(SaveFileButton, true);
				}
				return;
			}
			if (!DirectoryExists(defaultFolder))
			{
				CreateDirectory(defaultFolder);
			}
			using (webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted24);
				AddDownloadProgressHandler(webClient, OnDownloadProgress8);
				StartStopwatch(stopwatch);
				DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), targetPath));
			}
		}
		catch (Exception value)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(SaveFileButton, true);
				logText = ConcatThreeStrings(logText, Module.bs<string>(3956703802u), GetNewLine());
				ClickButton(startButton9);
			}
			else
			{
				ShowMessage(GetExceptionMessage(value));
			}
			SetControlEnabled(SaveFileButton, true);
		}
	}

	private void OnDownloadProgress8(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(4173042220u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(4010623490u);
		bytesLabel.Text = string.Format(Module.bv<string>(1959226599u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(2619968794u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bv<string>(4236196385u)));
		totalBytes = e.TotalBytesToReceive;
	}

	private void OnDownloadCompleted24(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			SetControlEnabled(SaveFileButton, true);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessage(Module.bs<string>(1656933268u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), targetPath));
				}
				if (isBusy)
				{
					ResetRecordingState();
				}
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessage(Module.bt<string>(346322648u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2630493398u), targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), targetPath));
				}
				if (isBusy)
				{
					ResetRecordingState();
				}
			}
			SetControlText(bytesLabel, Module.bu<string>(542910478u));
			SetControlText(speedLabel, Module.bw<string>(933747176u));
			SetControlText(percentLabel, Module.bv<string>(3087092840u));
			SetControlText(statusGroup, Module.bw<string>(614929758u));
			if (IsCancelled(e))
			{
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2630493398u), targetPath))) == totalBytes)
			{
				if (!isBusy)
				{
					LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(3345911575u)), targetPath);
				}
				else
				{
					ClickButton(startButton9);
				}
				return;
			}
			if (ToolbarId < 2)
			{
				ToolbarId++;
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3292410178u), targetPath)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2630493398u), targetPath));
				}
				SetControlText(statusGroup, Module.bs<string>(2324848664u));
				SetControlEnabled(SaveFileButton, true);
				ClickButton(SaveFileButton);
				SetControlEnabled(SaveFileButton, false);
				return;
			}
			if (isBusy)
			{
				SetControlEnabled(SaveFileButton, true);
				logText = ConcatThreeStrings(logText, Module.bt<string>(3986507825u), GetNewLine());
				ClickButton(startButton9);
			}
			else
			{
				ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			ToolbarId = 0;
			SetProgressValue(progressBar, 0);
			SetControlEnabled(SaveFileButton, true);
			SetControlText(bytesLabel, Module.bw<string>(1266035449u));
			SetControlText(speedLabel, Module.bw<string>(933747176u));
			SetControlText(percentLabel, Module.bt<string>(1241430882u));
			SetControlText(statusGroup, Module.bt<string>(2095396589u));
		}
		catch (Exception ex)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(SaveFileButton, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(3735606751u), GetNewLine());
				ClickButton(startButton9);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(SaveFileButton, true);
		}
	}

	private void OnFetchLinkClick(object sender, EventArgs e)
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bs<string>(539719851u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(startButton9, false);
			LoadConfigXml(Module.bs<string>(2214771902u));
			if (AreStringsDifferent(GetControlText(statusGroup), Module.bs<string>(1453882714u)) && !isBusy && ShowMessageWithDefaultButton(Module.bv<string>(3096870513u), Module.bs<string>(2895625427u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				SetControlEnabled(startButton9, true);
				return;
			}
			if (FileExists(ConcatText(GetStartupPath(), Module.bu<string>(2237662168u))))
			{
				DialogResult dialogResult = ShowMessageWithDefaultButton(Module.bw<string>(1056750384u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.No)
				{
					string[] array = ReadAllFileLines(ConcatText(GetStartupPath(), Module.bw<string>(2105603523u)));
					array[0] = ConcatThreeStrings(Module.bv<string>(1155265881u), GetStartupPath(), Module.bt<string>(3292410178u));
					WriteAllFileLines(ConcatText(GetStartupPath(), Module.bw<string>(2105603523u)), array);
					SetControlEnabled(startButton9, true);
					ProcessStartInfo processStartInfo = CreateProcessStartInfo();
					SetWindowStyle(processStartInfo, ProcessWindowStyle.Hidden);
					SetFileName(processStartInfo, ConcatText(GetStartupPath(), Module.bw<string>(2105603523u)));
					StartProcess(processStartInfo);
					return;
				}
				if (dialogResult != DialogResult.Yes)
				{
					SetControlEnabled(startButton9, true);
					return;
				}
				DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1328168753u), EmptyTextO));
			}
			if (!DownloadFile(sourceUrl))
			{
				if (!isBusy)
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(1122876028u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bs<string>(4021390329u));
					SetControlEnabled(startButton9, true);
				}
				else
				{
					SetControlEnabled(startButton9, true);
					logText = ConcatThreeStrings(logText, Module.bt<string>(1089564705u), GetNewLine());
					ClickButton(AlertApplyButton);
				}
				return;
			}
			if (!DirectoryExists(defaultFolder))
			{
				CreateDirectory(defaultFolder);
			}
			using (webClient = CreateWebClient())
			{
				HttpWebRequest httpWebRequest = (HttpWebRequest)CreateWebRequestFromString(sourceUrl);
				SetAllowAutoRedirect(httpWebRequest, false);
				HttpWebResponse httpWebResponse = (HttpWebResponse)GetWebResponse(httpWebRequest);
				string location = GetNameValue(GetResponseHeaders(httpWebResponse), Module.bw<string>(898555582u));
				CloseWebResponse(httpWebResponse);
				Match match = MatchRegex(CreateRegex(Module.bw<string>(4135156455u)), location);
				if (IsGroupSuccess(match))
				{
					EmptyTextO = ConvertToString(match);
					AddDownloadFileCompletedHandler(webClient, HandleDownloadCompleted5);
					AddDownloadProgressHandler(webClient, OnLinkDownloadProgress);
					StartStopwatch(stopwatch);
					DownloadFileAsync(webClient, CreateUri(location), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2750683493u), EmptyTextO));
				}
			}
		}
		catch (Exception value)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton9, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(2458194671u), GetNewLine());
				ClickButton(AlertApplyButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(value));
			}
			SetControlEnabled(startButton9, true);
		}
	}

	private void OnLinkDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(4173042220u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.bu<string>(1855272471u);
		bytesLabel.Text = string.Format(Module.bu<string>(1158725049u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bs<string>(4049677594u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(3875014911u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
