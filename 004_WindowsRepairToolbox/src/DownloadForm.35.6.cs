/*
 * Writes a log of the chosen options to a file in the startup folder, then downloads a file
 * asynchronously with a WebClient and shows its progress in labels and a progress bar. WriteLog
 * truncates the log and then calls DownloadFile, which appends a start time, calls LoadConfig with
 * a string chosen by OS bitness, and starts the download from sourceUrl2 to a path built from
 * fileName2. OnDownloadProgress7 records totalBytes, which OnDownloadCompleted47 compares with the
 * saved file's length to choose success, a retry through DownloadFile, or giving up. BeginUpdate
 * calls WriteLog directly when CheckBox5 is unchecked; otherwise it checks sourceUrl2 and runs
 * RunImportJob on a BackgroundWorker. Errors are shown in a message box and followed by apc.
 */
using	System;
using	System.ComponentModel;
using	System.IO;
using	System.Net;
using	System.Windows.Forms;

public partial	class	DownloadForm	:
Form
{
	private	void	WriteLog()
	{
		try
		{
			// Passing false truncates the log, so each run starts it afresh.
			StreamWriter	writer	=	CreateStreamWriter(	CombinePaths(	GetStartupPath(),	Module.bu<string>(586896321u)),	false);
			try
			{
				WriteFormatted(	writer,	Module.bx<string>(983653858u),	GetControlText(	Label1));
				WriteTextLine(	writer,	"");
				WriteTextLine(	writer,	Module.bx<string>(1235302233u));
				if	(	IsChecked(	CacheCheck))
				{
					WriteTextLine(	writer,	Module.bw<string>(2963446875u));
				}
				if	(	IsChecked(	CheckBox4))
				{
					WriteTextLine(	writer,	Module.bx<string>(1225236298u));
				}
				// Each checkbox paired with two radio buttons writes at most one line, chosen by
				// the checked radio; if neither radio is checked, nothing is written for that
				// checkbox.
				if	(	IsChecked(	CheckBox2)	&&	IsRadioChecked(	CustomRadio))
				{
					WriteTextLine(	writer,	Module.bz<string>(2205995515u));
				}
				if	(	IsChecked(	CheckBox2)	&&	IsRadioChecked(	LargeRadio))
				{
					WriteTextLine(	writer,	Module.bx<string>(588661690u));
				}
				if	(	IsChecked(	AutoStartCheck)	&&	IsRadioChecked(	RadioButton4))
				{
					WriteTextLine(	writer,	Module.bw<string>(2919902889u));
				}
				if	(	IsChecked(	AutoStartCheck)	&&	IsRadioChecked(	RadioButton3))
				{
					WriteTextLine(	writer,	Module.bz<string>(821153122u));
				}
				if	(	IsChecked(	CheckBox3)	&&	IsRadioChecked(	MediumRadio))
				{
					WriteTextLine(	writer,	Module.bv<string>(564793499u));
				}
				if	(	IsChecked(	CheckBox3)	&&	IsRadioChecked(	RadioButton5))
				{
					WriteTextLine(	writer,	Module.bv<string>(376886877u));
				}
				if	(	IsChecked(	CheckBox32))
				{
					WriteTextLine(	writer,	Module.bw<string>(443830243u));
				}
				if	(	IsChecked(	CheckBox6))
				{
					WriteTextLine(	writer,	Module.bw<string>(1817348898u));
				}
				if	(	IsChecked(	CheckBox5)	&&	IsRadioChecked(	RadioButton2))
				{
					WriteTextLine(	writer,	Module.bw<string>(3829350214u));
				}
				if	(	IsChecked(	CheckBox5)	&&	IsRadioChecked(	RadioButton1))
				{
					WriteTextLine(	writer,	Module.bw<string>(3558385550u));
				}
				if	(	IsChecked(	CheckBox34))
				{
					WriteTextLine(	writer,	Module.bu<string>(1491260935u));
				}
				WriteTextLine(	writer,	"");
				// An empty TextBox1 writes a fixed line instead of the formatted line that carries
				// its text.
				if	(	AreEqual(	GetControlText(	TextBox1),	String.Empty))
				{
					WriteTextLine(	writer,	Module.bu<string>(1455423876u));
				}
				else
				{
					WriteFormatted(	writer,	Module.bv<string>(3868047426u),	GetControlText(	TextBox1));
				}
				WriteTextLine(	writer,	"");
				writer.WriteLine(	Module.bu<string>(4227679856u),	DateTime.Now.ToShortTimeString());
				writer.WriteLine(	"");
				writer.Close();
			}	finally
			{
				if(	writer	!=	null)
				{
					writer.Dispose();
				}
			}
			// This runs after the writer is disposed, because DownloadFile reopens the same log
			// file for appending.
			DownloadFile();
		}	catch	(	Exception	ex)
		{
			// Any failure while logging or starting the download is shown, and then apc is called.
			MessageBox.Show(	ex.Message);
			apc();
		}
	}
	private	void	DownloadFile()
	{
		WebClient	client	=	null;
		try
		{
			// The status is set only if it differs from this text, which is the same text the
			// retry path sets before it calls this method.
			if	(	AreNotEqual(	GetControlText(	statusGroup),	Module.bz<string>(2352849518u)))
			{
				SetControlText(	statusGroup,	Module.bz<string>(864027678u));
			}
			StreamWriter	writer	=	CreateStreamWriter(	CombinePaths(	GetStartupPath(),	Module.bu<string>(586896321u)),	true);
			try
			{
				writer.WriteLine(	Module.bx<string>(1617424640u),	DateTime.Now.ToShortTimeString());
				writer.Close();
			}	finally
			{
				if(	writer	!=	null)
				{
					writer.Dispose();
				}
			}
			// The two branches differ only in the string passed to LoadConfig and the folder
			// string joined into the save path.
			if	(	Environment.Is64BitOperatingSystem)
			{
				LoadConfig(	Module.bw<string>(3162706857u));
				// The webClient field and the local client hold the same instance.
				webClient	=	client	=	new	WebClient();
				try
				{
					webClient.DownloadFileCompleted	+=	new	AsyncCompletedEventHandler(
						OnDownloadCompleted47);
					webClient.DownloadProgressChanged	+=	new	DownloadProgressChangedEventHandler(
						OnDownloadProgress7);
					// The progress handler divides by the time elapsed from here to compute speed.
					stopwatch.Start();
					webClient.DownloadFileAsync(	new	Uri(	sourceUrl2),	Application.StartupPath	+	Module.bw<string>(3327888214u)
							+	fileName2);
				}	finally
				{
					if(	client	!=	null)
					{
						client.Dispose();
					}
				}
			}
			else
			{
				LoadConfig(	Module.bu<string>(4146500936u));
				webClient	=	client	=	new	WebClient();
				try
				{
					webClient.DownloadFileCompleted	+=	new	AsyncCompletedEventHandler(	OnDownloadCompleted47);
					webClient.DownloadProgressChanged	+=	new	DownloadProgressChangedEventHandler(
						OnDownloadProgress7);
					stopwatch.Start();
					webClient.DownloadFileAsync(	new	Uri(	sourceUrl2),	Application.StartupPath	+	Module.bv<string>(2068046475u)
							+	fileName2);
				}	finally
				{
					if(	client	!=	null)
					{
						client.Dispose();
					}
				}
			}
		}	catch	(	Exception	ex)
		{
			// The field is cleared so it does not keep a client whose download failed to start.
			webClient	=	null;
			MessageBox.Show(	ex.Message);
			apc();
		}
	}
	private	void	OnDownloadProgress7(	object	sender,	DownloadProgressChangedEventArgs	e)
	{
		// Speed is bytes received / 1024 / elapsed seconds; for example, 2,048,000 bytes after 4
		// seconds gives 500.
		speedLabel.Text	=	String.Format(	Module.bx<string>(2841515515u),	(	GetBytesReceived(	e)	/	1024d	/	GetElapsedTime(	stopwatch).TotalSeconds).ToString(	Module.bu<string>(886395230u)));
		progressBar.Value	=	e.ProgressPercentage;
		percentLabel.Text	=	e.ProgressPercentage.ToString()	+	Module.bz<string>(3892086439u);
		// Sizes are shown in megabytes, so 5,242,880 bytes shows as 5.
		bytesLabel.Text	=	String.Format(	Module.bu<string>(2208341395u),	(((	double)e.BytesReceived	/	1024.0)	/	1024.0)
				.ToString(	Module.bz<string>(2016324614u)),
			(((	double)e.TotalBytesToReceive	/	1024.0)	/	1024.0).ToString(	Module.bv<string>(354771150u)));
		// Kept so that the completion handler can check the saved file's length.
		totalBytes	=	e.TotalBytesToReceive;
	}
	private	void	OnDownloadCompleted47(	object	sender,	AsyncCompletedEventArgs	e)
	{
		try
		{
			// Resetting the stopwatch makes a retry measure speed from its own start.
			ResetStopwatch(	stopwatch);
			SetProgressValue(	progressBar,	0);
			// A cancelled download is reported differently depending on IsInternetAvailable, and
			// the partial file is deleted if it exists.
			if	(	IsCancelled(	e)	&&	!IsInternetAvailable())
			{
				ShowMessage(	Module.bz<string>(591814608u));
				if	(	FileExists(	JoinThreeStrings(	GetStartupPath(),	Module.bw<string>(3327888214u),	fileName2)))
				{
					DeleteFile(	JoinThreeStrings(	GetStartupPath(),	Module.bv<string>(2068046475u),	fileName2));
				}
			}
			else	if	(	IsCancelled(	e)	&&	IsInternetAvailable())
			{
				ShowMessage(	Module.bu<string>(175133834u));
				if	(	FileExists(	JoinThreeStrings(	GetStartupPath(),	Module.bw<string>(3327888214u),	fileName2)))
				{
					DeleteFile(	JoinThreeStrings(	GetStartupPath(),	Module.bx<string>(3819060579u),	fileName2));
				}
			}
			SetControlText(	bytesLabel,	Module.bw<string>(3906266664u));
			SetControlText(	speedLabel,	Module.bv<string>(2976502188u));
			SetControlText(	percentLabel,	Module.bw<string>(3635302000u));
			// A cancelled download stops here after the labels are reset, without a retry.
			if	(	IsCancelled(	e))
			{
				return;
			}
			// Success requires the saved file's length to equal totalBytes from the last progress
			// event, so a shorter file falls through to the retry path.
			if	(	GetFileInfoLength(	CreateFileInfo(	JoinThreeStrings(	GetStartupPath(),	Module.bv<string>(2068046475u),	fileName2)))	==	totalBytes)
			{
				StreamWriter	writer	=	CreateStreamWriter(	CombinePaths(	GetStartupPath(),	Module.bw<string>(1028362009u)),	true);
				try
				{
					writer.WriteLine(	Module.bu<string>(3963290623u),	DateTime.Now.ToShortTimeString());
					writer.WriteLine();
					writer.Close();
				}	finally
				{
					if(	writer	!=	null)
					{
						writer.Dispose();
					}
				}
				// ani runs only after the completion time is appended to the second log file.
				ani();
			}
			else	if	(	counter65	<	2)
			{
				// Each retry increments counter65; starting from 0, two retries are made, and a
				// third mismatch reaches the give-up branch.
				counter65++;
				if	(	File.Exists(	Application.StartupPath	+	Module.bz<string>(338814367u)	+	fileName2))
				{
					File.Delete(	Application.StartupPath	+	Module.bw<string>(3327888214u)	+	fileName2);
				}
				// Setting this text first makes DownloadFile skip setting the status again.
				statusGroup.Text	=	Module.bz<string>(2352849518u);
				DownloadFile();
			}
			else
			{
				MessageBox.Show(	Module.bu<string>(2804041578u),	Module.bx<string>(473983210u),	MessageBoxButtons.OK,
					MessageBoxIcon.Hand,	MessageBoxDefaultButton.Button1);
				// Resetting the counter gives a later attempt its full retries again.
				counter65	=	0;
				progressBar.Value	=	0;
				bytesLabel.Text	=	Module.bv<string>(2727453637u);
				speedLabel.Text	=	Module.bz<string>(977685612u);
				percentLabel.Text	=	Module.bw<string>(3635302000u);
				statusGroup.Text	=	Module.bz<string>(3077469875u);
				apc();
			}
		}	catch	(	Exception	ex)
		{
			MessageBox.Show(	ex.Message);
			apc();
		}
	}
	void	BeginUpdate()
	{
		if	(	!IsChecked(	CheckBox5))
		{
			WriteLog();
			return;
		}
		// LoadConfig is called before sourceUrl2 is checked.
		LoadConfig(	Module.bw<string>(3950752198u));
		// If sourceUrl2 cannot be fetched, an error is shown, apc runs, and no worker is started.
		if	(	!TryFetchContent(	sourceUrl2))
		{
			ShowMessageWithOptions(	Module.bx<string>(52746432u),	Module.bx<string>(2931220719u),	MessageBoxButtons.OK,	MessageBoxIcon.Hand,
				MessageBoxDefaultButton.Button1);
			apc();
			return;
		}
		// RunImportJob runs on the worker, and OnImportJobCompleted handles its end.
		BackgroundWorker	worker	=	CreateBackgroundWorker();
		AddDoWorkHandler(	worker,	new DoWorkEventHandler(	RunImportJob));
		AddWorkerCompletedHandler(	worker,	new RunWorkerCompletedEventHandler(	OnImportJobCompleted));
		StartWorkerAsync(	worker);
	}
}
