/*
 * Hides the form's act control on the first tick of a Windows Forms timer, then stops that timer.
 */
using System;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private sealed class HideControlHandler
    {
        public DownloadForm Owner;
        public Timer HideTimer;

        internal void OnTimerTick(object sender, EventArgs e)
        {
            Owner.act.Visible = false;
            HideTimer.Stop();
        }
    }
}
