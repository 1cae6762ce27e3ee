/*
 * Starts one of two download routines when NotifyMuteButton is clicked, chosen by system bitness, then
 * refreshes speed, percent and megabyte labels on each progress event.
 */
using System;
using System.Net;
using System.Windows.Forms;
public partial class DownloadForm:Form
{
private void OnNotifyMuteButtonClick(object sender,EventArgs e)
{
if(Is64BitSystem())
{
StartNotifyMuteButtonDownload64();
return;
}
RunUpdate();
}

private void OnDownloadProgressChanged19(object sender,DownloadProgressChangedEventArgs e)
{
// Speed is bytes received over 1024, divided by downloadTimer's elapsed seconds: 2048000 bytes
// after 4 seconds gives 500 kilobytes per second.
speedLabel2.Text=string.Format(Module.bo<string>(2275786637u),(GetBytesReceived(e)/1024d/GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220u)));
progressBar2.Value=e.ProgressPercentage;
percentLabel2.Text=e.ProgressPercentage+Module.bq<string>(4287436633u);
statusLabel.Text=string.Format(Module.bo<string>(1795729404u),(e.BytesReceived/1024d/1024d).ToString(Module.bq<string>(640948751u)),(e.TotalBytesToReceive/1024d/1024d).ToString(Module.bq<string>(640948751u)));
totalBytes=e.TotalBytesToReceive;
}
}
