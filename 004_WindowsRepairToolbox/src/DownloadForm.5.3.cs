/*
 * Handles three form events: a link click opens a fixed target through the shell, a tab change
 * moves a shared set of panels and labels onto the selected tab, and download progress events
 * update speed, percent and size text and a progress bar. The progress handler uses the stopwatch
 * field's elapsed time and stores the reported total size in a field.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OpenWebsite(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Process.Start(Module.br<string>(2378933709u));
    }

    private void ShowCurrentPage(object sender, EventArgs e)
    {
        // A control has only one parent, so setting Parent moves it off its previous tab. Indexes
        // above 3 leave every control where it was.
        switch (mainTabs.SelectedIndex)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                exportPathLabel.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                abs.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                layoutPanelSensors.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                downloadPanel.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                finishPanel.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                layoutPanelTray.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                layoutPanelNotes.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                layoutPanelCamera.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                layoutPanelBattery.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
                break;
        }
        // These five controls move only to tabs 1 and 2.
        if (mainTabs.SelectedIndex == 1 || mainTabs.SelectedIndex == 2)
        {
            historyGroup.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
            statusGroup.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
            sizeLabel.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
            speedLabel.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
            percentLabel.Parent = mainTabs.TabPages[mainTabs.SelectedIndex];
        }
    }

    private void ReportDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is in KB per second: 2,048,000 bytes after 4 seconds gives 2,048,000 / 1024 / 4 =
        // 500.
        speedLabel3.Text = String.Format(Module.bp<string>(2528236625u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bo<string>(773072441u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + Module.bn<string>(2022900178u);
        // Byte counts are divided by 1024 twice to get MB, so 5,242,880 bytes shows as 5.
        bytesLabel.Text = String.Format(Module.bn<string>(3788945318u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(4106317881u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
