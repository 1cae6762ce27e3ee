using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			DisposeResource(components);
		}
		base.Dispose(disposing);
	}
}
