using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                DisposeObject(components);
            }
        }
        base.Dispose(disposing);
    }

    private void HandleKeyDown2(object sender, KeyEventArgs e)
    {
        if (GetKeyCode(e) == Keys.Escape)
        {
            if (this.isBusy)
            {
                this.needsCleanup = true;
                if (GetSelectedTab(this.mainTabs) == this.firstTab)
                {
                    ClickButton(this.ActionButton19);
                }
                if (GetSelectedTab(this.mainTabs) == this.progressTab)
                {
                    ClickButton(this.okButton);
                }
            }
        }
    }
}
