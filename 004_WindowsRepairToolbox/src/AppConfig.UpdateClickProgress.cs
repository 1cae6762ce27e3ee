public partial class AppConfig : System.Windows.Forms.Form {
    /// <summary>
    /// Holds the expected download size in bytes, overwritten on every progress event by either
    /// handler.
    /// </summary>
    private System.Windows.Forms.Button startButton12;
    private System.Windows.Forms.Button retryButton3;
    private System.Windows.Forms.Button cancelButton9;

    /// <summary>
    /// Refreshes the speed, percentage, megabyte and bar displays from one progress event; speed is
    /// GetBytesReceived's result over 1024 and over GetElapsed's seconds for downloadStopwatch, so
    /// 2,048,000 over 2 seconds shows 1000.
    /// </summary>
    private void UpdateProgressText(object sender, System.Net.DownloadProgressChangedEventArgs e) {
        speedLabel2.Text = string.Format(Module.bp<string>(1227641500u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
        // ProgressPercentage runs from 0 to 100, so the bar's range must cover those values or the
        // assignment throws.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
        // Dividing by 1024 twice turns bytes into megabytes, so 5,242,880 becomes 5; when the size
        // is unknown the library reports -1 for the total.
        bytesLabel2.Text = string.Format(Module.bp<string>(804793577u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(399911365u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3720916945u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Makes the same updates as UpdateProgressText, but the speed text uses different format
    /// lookups.
    /// </summary>
    private void HandleProgressChanged2(object sender, System.Net.DownloadProgressChangedEventArgs e) {
        speedLabel2.Text = string.Format(Module.bn<string>(3426168370u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bp<string>(2068391673u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(859132360u);
        bytesLabel2.Text = string.Format(Module.bp<string>(804793577u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(3720916945u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(399911365u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
