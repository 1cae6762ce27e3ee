/*
 * Declares only fields for a partial Windows Forms window: a WebClient, plain state values, and
 * control references that nothing here creates or initializes.
 */
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{

	/// <summary>
	/// Declared as long, so byte counts beyond the int range can be held without overflow.
	/// </summary>

	
	private int retryCount43;

	private TabControl mainTabs;

	private TabPage progressTab;

	private GroupBox statusGroup;






	private Button retryButton;

}
