using System.Windows.Forms;

public partial class AppConfig : Form
{
}
