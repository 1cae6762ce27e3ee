using System.Windows.Forms;

/// <summary>
/// The system facts that the system-information grid (GridForm) shows, each text beginning with its
/// label. DownloadForm.47's CollectSystemInfo, a version of the main window left out of the build,
/// fills them.
/// </summary>
public partial class DownloadForm : Form
{
	public static string ComputerName;

	public static string UserName;

	public static string OsVersion;

	public static string ReportBody;

	public static string ProcessorInfo;

	public static string NetworkAddress;

	public static string Manufacturer;

	public static string ModelName;

	public static string GatewayAddress;

	public static string SystemSerial;

	public static string DiskSerial;
}
