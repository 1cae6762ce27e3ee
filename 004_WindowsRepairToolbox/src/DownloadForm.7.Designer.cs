using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private Button cancelButton5;
	private Label sizeLabel;
	private Label speedLabel2;
	private Label percentLabel2;
	private ProgressBar progressBar2;
}
