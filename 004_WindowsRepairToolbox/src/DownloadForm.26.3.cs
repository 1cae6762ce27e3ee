using System.Drawing.Imaging;
using System.IO.Compression;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;
using BCrypt.Net;
using HcDkezQnNlhTajvWAGWVslCgNizBb;
using Ionic.Zip;
using Microsoft.VisualBasic.CompilerServices;
using OpenHardwareMonitor.Collections;
using OpenHardwareMonitor.Hardware;
using RichTextBoxPrintCtrl;
using ShareX.UploadersLib;
using ShareX.UploadersLib.OtherServices;
using WobbleButtonDotNet;
public partial class DownloadForm : Form
{
        void OnDownloadProgressChanged20(object sender, DownloadProgressChangedEventArgs e)
        {
            // Kilobytes per second since the stopwatch started. The division is in doubles, so
            // zero elapsed seconds gives infinity rather than an exception.
            speedLabel3.Text = string.Format(Module.bq<string>(3652253258u), (bif(e) / 1024.0 / big(stopwatch).TotalSeconds).ToString(Module.br<string>(1900631700u)));
            // ProgressPercentage runs from 0 to 100, matching the bar's default range.
            progressBar2.Value = e.ProgressPercentage;
            percentLabel2.Text = e.ProgressPercentage + Module.bp<string>(2926760424u);
            // Bytes divided by 1024 twice gives megabytes, so 5242880 bytes shows as 5.
            bytesLabel.Text = string.Format(Module.br<string>(3671995678u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(2989800290u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)));
            // Overwritten on every event, so it keeps the last reported total. That total is -1
            // when the size is unknown.
            totalBytes = e.TotalBytesToReceive;
        }
}
