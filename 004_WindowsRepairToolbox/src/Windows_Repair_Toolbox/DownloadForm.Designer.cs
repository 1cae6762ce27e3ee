using System.Windows.Forms;

namespace Windows_Repair_Toolbox;

public partial class DownloadForm : Form
{
	private void OnDownloadProgressChanged32(object sender, System.Net.DownloadProgressChangedEventArgs e3)
	{
		speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e3) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
		progressBar2.Value = e3.ProgressPercentage;
		Label obj = percentLabel2;
		int num4 = e3.ProgressPercentage;
		obj.Text = num4.ToString() + Module.bn<string>(2701163688u);
		statusLabel.Text = string.Format(Module.bn<string>(1904789737u), (e3.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(2427289781u)), (e3.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)));
		totalBytes = e3.TotalBytesToReceive;
	}
}
