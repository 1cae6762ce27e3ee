/*
 * Turns back on every button field of the download window that is currently off, and never turns
 * any off. Four methods each build an array of buttons and run the same loop over it. Each entry
 * goes through a check helper first, and only entries it reports as off are passed to the setter
 * with true. The methods share no state apart from the fields and do not depend on each other, so
 * they can be called in any order.
 */
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Each button field below appears in exactly one of the four arrays, so calling all four
	/// methods covers all 52 buttons on the window.
	/// </summary>
	private Button ResetButton;
	private Button startButton6;
	private Button browseButton;
	private Button SaveButton;
	private Button cancelButton10;
	private Button CloseButton2;
	private Button ZoomInButton;
	private Button ZoomOutButton;
	private Button FitWidthButton;
	private Button FitPageButton;
	private Button PrevPageButton;
	private Button NextPageButton;
	private Button FirstPageButton;
	private Button LastPageButton;
	private Button PrintButton;
	private Button PrintSetupButton;
	private Button PreviewButton;
	private Button RefreshButton;
	private Button ConnectButton;
	private Button DisconnectButton;
	private Button AlarmTestButton;
	private Button AlarmClearButton;
	private Button AlarmAddButton;
	private Button AlarmRemoveButton;
	private Button AlarmUpButton;
	private Button AlarmDownButton;
	private Button AlarmSaveButton;
	private Button CheckUpdateButton;
	private Button DownloadUpdateButton;
	private Button InstallUpdateButton;
	private Button ProxyTestButton;
	private Button ActionButton2;
	private Button cancelButton12;
	private Button LogExportButton;
	private Button NotifyTestButton;
	private Button NotifyConfigButton;
	private Button NotifyDismissButton;
	private ToolStripButton FindToolButton;
	private ToolStripButton startButton;
	private ToolStripButton cancelButton;
	private ToolStripButton HelpToolButton;
	private Button ListAddButton;
	private Button NetworkPingButton;
	private Button downloadButton;
	private Button WifiScanButton;
	private Button closeButton2;
	private Button startButton3;
	private Button cancelButton8;
	private Button ShutdownSkipButton;
	private Button cancelButton9;
	private Button ShutdownApplyButton;
	private Button ShutdownResetButton;

	private void UpdateMainButtonStates()
	{
		// The array is rebuilt from the current field values on every call, so a field reassigned
		// after construction is still covered; this group holds 21 buttons.
		Control[] controls = new Control[]
		{
			NotifyConfigButton, startButton6, startButton3, AlarmSaveButton, ShutdownApplyButton,
			cancelButton9, ResetButton, WifiScanButton, AlarmDownButton, SaveButton,
			cancelButton10, NotifyTestButton, CloseButton2, NotifyDismissButton, cancelButton12,
			ShutdownResetButton, closeButton2, AlarmTestButton, cancelButton8, downloadButton,
			browseButton
		};
		foreach (Control control in controls)
		{
			// Checking first means SetControlEnabled runs only for controls reported as off, and
			// controls already on are left alone.
			if (!IsControlEnabled(control))
			{
				SetControlEnabled(control, true);
			}
		}
	}

	private void UpdateSecondaryButtonStates()
	{
		// This group holds just the list-add and network-ping buttons and uses the same
		// check-then-enable loop.
		Control[] controls = new Control[] { ListAddButton, NetworkPingButton };
		foreach (Control control in controls)
		{
			if (!IsControlEnabled(control))
			{
				SetControlEnabled(control, true);
			}
		}
	}

	private void UpdateTertiaryButtonStates()
	{
		// The largest group, 25 buttons, covers the viewer, printing, connection, update and
		// shutdown-skip buttons.
		Control[] controls = new Control[]
		{
			ZoomInButton, ZoomOutButton, FitWidthButton, FitPageButton, PrevPageButton,
			NextPageButton, FirstPageButton, LastPageButton, PrintButton, PrintSetupButton,
			PreviewButton, RefreshButton, ConnectButton, DisconnectButton, AlarmClearButton,
			AlarmAddButton, AlarmRemoveButton, AlarmUpButton, CheckUpdateButton, DownloadUpdateButton,
			InstallUpdateButton, ProxyTestButton, ActionButton2, LogExportButton, ShutdownSkipButton
		};
		foreach (Control control in controls)
		{
			if (!IsControlEnabled(control))
			{
				SetControlEnabled(control, true);
			}
		}
	}

	private void UpdateToolStripButtonStates()
	{
		// ToolStripButton derives from ToolStripItem, not Control, so these four need their own
		// array and their own check and set helpers.
		ToolStripItem[] items = new ToolStripItem[] { FindToolButton, startButton, cancelButton, HelpToolButton };
		foreach (ToolStripItem item in items)
		{
			if (!IsToolStripItemEnabled(item))
			{
				SetToolStripItemEnabled(item, true);
			}
		}
	}
}
