using BCrypt.Net;
using Ionic.Zip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

public partial class DownloadForm : System.Windows.Forms.Form
{
	private void ConfirmAndRunCleanup(object sender, EventArgs e)
	{
		if (ShowMessageBox(ConcatStrings(new string[] { global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(2615673u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(2637756645u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(53018743u) }), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(2910649413u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
		{
			return;
		}
		try
		{
			try
			{
				if (FileExists(ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(2458264084u))))
				{
					CopyFile(ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(1122059324u)), ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(1792566758u)), true);
				}
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetCheckBoxChecked(this.OptionCheck12, false);
			SetCheckBoxChecked(this.OptionCheck13, false);
			SetCheckBoxChecked(this.OptionCheck15, false);
			SetCheckBoxChecked(this.OptionCheck17, false);
			SetCheckBoxChecked(this.OptionCheck16, false);
			if (FileExists(ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(797953432u))))
			{
				DeleteFile(ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(335223411u)));
			}
			SetFormIcon(this, LoadIconFromFile(ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(289143826u))));
			SetPictureBoxImage(this.logoPicture, ImageResources.Bitmap15);
			RefreshControl(this.logoPicture);
			SetCheckBoxChecked(this.OptionCheck14, false);
			ShowMessageBox(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(400627675u), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(2401921704u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			RestartApplication();
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ResetOptions()
	{
		try
		{
			SetCheckBoxChecked(this.OptionCheck11, false);
			SetCheckBoxChecked(this.FeatureCheck12, false);
			SetCheckBoxChecked(this.FeatureCheck11, false);
			SetCheckBoxChecked(this.OptionCheck07, false);
			SetCheckBoxChecked(this.FeatureCheck08, false);
			SetCheckBoxChecked(this.OptionCheck06, false);
			SetCheckBoxChecked(this.ComponentCheck03, false);
			SetCheckBoxChecked(this.ComponentCheck02, false);
			SetCheckBoxChecked(this.ComponentCheck01, false);
			SetCheckBoxChecked(this.OptionCheck08, false);
			SetCheckBoxChecked(this.FeatureCheck06, false);
			SetCheckBoxChecked(this.FeatureCheck04, false);
			SetCheckBoxChecked(this.OptionCheck02, false);
			SetCheckBoxChecked(this.OptionCheck03, false);
			SetCheckBoxChecked(this.FeatureCheck10, false);
			SetCheckBoxChecked(this.FeatureCheck09, false);
			SetCheckBoxChecked(this.ComponentCheck05, false);
			SetCheckBoxChecked(this.ComponentCheck04, false);
			SetCheckBoxChecked(this.FeatureCheck07, false);
			SetCheckBoxChecked(this.OptionCheck01, false);
			SetCheckBoxChecked(this.FeatureCheck05, false);
			SetCheckBoxChecked(this.FeatureCheck02, false);
			SetCheckBoxChecked(this.FeatureCheck01, false);
			SetCheckBoxChecked(this.FeatureCheck03, false);
			SetCheckBoxChecked(this.OptionCheck10, false);
			SetCheckBoxChecked(this.OptionCheck04, false);
			SetCheckBoxChecked(this.OptionCheck05, false);
			SetCheckBoxChecked(this.CleanCheckBox, false);
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ClearLogBox()
	{
		try
		{
			SetControlText(this.logBox, string.Empty);
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void CheckForUpdates(object sender, EventArgs e)
	{
		string message;
		string title;
		string elementName;
		string elementName2;
		if (!IsUrlReachable(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(2501271154u)) || !RegisterUrl(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(3413118227u)))
		{
			ShowMessageBox(ConcatFourStrings(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(3898872215u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(981097576u)), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(1554280419u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		try
		{
			string path = global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(3413118227u);
			this.xmlReader = CreateXmlTextReader(path);
			MoveToContent(this.xmlReader);
			elementName = "";
			if (GetXmlNodeType(this.xmlReader) == XmlNodeType.Element && StringEquals(GetXmlReaderName(this.xmlReader), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(4248930196u)))
			{
				while (ReadXmlNode(this.xmlReader))
				{
					if (GetXmlNodeType(this.xmlReader) == XmlNodeType.Element)
					{
						elementName = GetXmlReaderName(this.xmlReader);
					}
					else if (GetXmlNodeType(this.xmlReader) == XmlNodeType.Text && HasXmlValue(this.xmlReader))
					{
						if (StringEquals(elementName, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(3287935274u)))
						{
							this.remoteVersion = CreateVersion(GetXmlReaderValue(this.xmlReader));
						}
						else if (StringEquals(elementName, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(2955086611u)))
						{
							this.updateLink = GetXmlReaderValue(this.xmlReader);
						}
					}
				}
			}
			else
			{
				if (this.xmlReader != null)
				{
					CloseXmlReader(this.xmlReader);
				}
				ShowMessageBox(ConcatFourStrings(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(4007034680u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(2464289822u)), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(1554280419u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			if (this.xmlReader != null)
			{
				CloseXmlReader(this.xmlReader);
			}
		}
		if (CompareVersions(GetAssemblyVersion(GetAssemblyName(GetExecutingAssembly())), this.remoteVersion) < 0)
		{
			message = ConcatStrings(new string[] { global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(3969646920u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(1700343546u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(3309681431u) });
			title = global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(947977464u);
			if (ShowMessageBoxOwned(this, message, title, System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if (FileExists(ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(644635901u))))
				{
					try
					{
						LaunchFile(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(25461312u));
					}
					catch (Exception ex)
					{
						ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					try
					{
						ExitEnvironment(0);
					}
					catch (Exception)
					{
						try
						{
							KillProcess(GetCurrentProcess());
						}
						catch (Exception)
						{
						}
					}
				}
			}
			else
			{
				this.updateRequested = false;
			}
		}
		else
		{
			ShowMessageBox(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(2657793776u), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(1782498738u), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
		if (!this.updateRequested)
		{
			ShowMessageBox(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(761669710u), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(219732286u), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return;
		}
		if (!IsUrlReachable(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(4200652702u)))
		{
			message = ConcatFourStrings(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(4007034680u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(2464289822u));
			ShowMessageBox(message, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(2340014613u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		if (!RegisterUrl(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(3930495420u)))
		{
			message = ConcatFourStrings(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(4007034680u), GetNewLine(), GetNewLine(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(2464289822u));
			ShowMessageBox(message, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(2340014613u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			return;
		}
		try
		{
			string path = global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(3930495420u);
			this.xmlReader = CreateXmlTextReader(path);
			MoveToContent(this.xmlReader);
			elementName2 = "";
			if (GetXmlNodeType(this.xmlReader) == XmlNodeType.Element && StringEquals(GetXmlReaderName(this.xmlReader), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(2219977745u)))
			{
				while (ReadXmlNode(this.xmlReader))
				{
					if (GetXmlNodeType(this.xmlReader) == XmlNodeType.Element)
					{
						elementName2 = GetXmlReaderName(this.xmlReader);
					}
					else if (GetXmlNodeType(this.xmlReader) == XmlNodeType.Text && HasXmlValue(this.xmlReader))
					{
						if (StringEquals(elementName2, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(3477315822u)))
						{
							this.remoteVersion = CreateVersion(GetXmlReaderValue(this.xmlReader));
						}
						else if (StringEquals(elementName2, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(1496707758u)))
						{
							this.updateLink = GetXmlReaderValue(this.xmlReader);
						}
					}
				}
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			if (this.xmlReader != null)
			{
				CloseXmlReader(this.xmlReader);
			}
		}
		try
		{
			LoadConfigFields(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(2857256997u));
			if (VersionNotEquals(ParseVersion(this.installPath), this.remoteVersion))
			{
				this.StartDownload9();
			}
			else
			{
				ShowMessageBox(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(1538809093u), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(2578390410u), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		catch (Exception)
		{
			this.StartDownload9();
		}
	}

	private void StartDownload9()
	{
		try
		{
			WebClient webClient = CreateWebClient();
			AddDownloadFileCompletedHandler(webClient, this.OnDownloadCompleted52);
			AddDownloadProgressHandler(webClient, this.ReportDownloadProgress3);
			StartFileDownloadWithState(webClient, CreateUri(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(2980925143u)), ConcatStrings(GetStartupPath(), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(2241117996u)), true);
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ReportDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
	{
		double kilobytes = (double)GetBytesReceived(e) / 1024.0;
		System.TimeSpan elapsed = GetStopwatchElapsed(this.stopwatch);
		this.speedLabel2.Text = string.Format(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(1219701457u), (kilobytes / elapsed.TotalSeconds).ToString(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(1136619260u)));
		SetProgressValue(this.progressBar2, e.ProgressPercentage);
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(963252592u);
		this.bytesLabel2.Text = string.Format(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(1329443479u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(4006765944u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(2088198914u)));
	}

	private void OnDownloadCompleted52(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar2, 0);
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(1843875150u), "", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(2947088310u), "", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}
			SetControlText(this.bytesLabel2, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(356957266u));
			SetControlText(this.speedLabel2, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(2517493795u));
			SetControlText(this.percentLabel2, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(1855218488u));
			SetControlText(this.messageLabel, "");
			if (!IsDownloadCancelled(e))
			{
				if (e.Error != null)
				{
					throw e.Error;
				}
				ShowMessageBox(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bp(2988555064u), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bq(2578390410u), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				LoadConfigFields(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(245212595u));
				System.Version version = ParseVersion(this.installPath);
				SetControlText(this.versionLabel, ObjectToString(version));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void RefreshLocationHint(object sender, EventArgs e)
	{
		if (GetStringLength(GetControlText(this.fromBox)) == 0)
		{
			SetControlText(this.fromBox, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.br(200207187u));
			SetControlForeColor(this.fromBox, System.Drawing.Color.LightGray);
			return;
		}
		try
		{
			if (StringNotEquals(GetControlText(this.fromBox), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(2923440551u)))
			{
				UpdateXmlNode(global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bn(3478893060u), GetControlText(this.fromBox));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlForeColor(this.fromBox, System.Drawing.Color.LightGray);
			SetControlText(this.fromBox, global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(1363902085u));
		}
	}

	private void ClearPlaceholderOnFocus(object sender, System.EventArgs e)
	{
		if (StringEquals(GetControlText(this.fromBox), global::THWJciHAWyDgBdmTHDHSEdSTthXDb.THWJciHAWyDgBdmTHDHSEdSTthXDb.bo(1363902085u)))
		{
			SetControlText(this.fromBox, "");
			SetControlForeColor(this.fromBox, System.Drawing.Color.Black);
		}
	}
}
