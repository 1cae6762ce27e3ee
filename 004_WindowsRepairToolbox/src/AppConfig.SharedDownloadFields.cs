/*
 * Declares the state the toolbox download shares: the busy flag, byte total, active WebClient, a
 * counter, a static target path, and the controls it updates.
 */
using System.Windows.Forms;
using System.Net;

public partial class AppConfig : Form
{
    #region Variables

    private long totalBytes;

    private WebClient webClient = null;
    private int retryCount9 = 0;

    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Button startButton7;
    private Label messageLabel;
    private Button cancelButton5;
    private Button ActionButton45;
    #endregion
}
