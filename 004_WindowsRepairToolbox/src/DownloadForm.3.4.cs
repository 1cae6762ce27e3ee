using System.Windows.Forms;

public partial class DownloadForm : Form
{
}
