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
