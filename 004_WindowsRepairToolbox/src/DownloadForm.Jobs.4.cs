/*
 * Pieces of the main window's other jobs (the live monitor, the notes, the extra-tools list, the
 * repair run) that series 4 calls or needs but that stand in no file, written from their callers
 * and from the versions of the same piece in the files beside them.
 */
using System;
using System.Linq;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	// -- The live monitor. The load (7.4 OnFormLoad) runs each reading once through 84's Ensure*
	// methods and then enables its timer unless the reading failed; 59.4's failure paths stop the
	// timer and clear the reading's check box. Each tick reads again through the same worker, and
	// each check box starts its timer, or stops it and clears the reading (as 64.2's
	// On*CheckChanged do for the other version of this window).

	private void OnCpuTimerTick(object sender, EventArgs e)
	{
		EnsureSensorWorker();
	}

	private void OnMemoryTimerTick(object sender, EventArgs e)
	{
		EnsureDataWorker();
	}

	private void OnLoadTimerTick(object sender, EventArgs e)
	{
		EnsureCpuWorker();
	}

	private void OnDiskTimerTick(object sender, EventArgs e)
	{
		EnsureNetworkWorker();
	}

	private void OnTemperatureTimerTick(object sender, EventArgs e)
	{
		EnsureMemoryWorker();
	}

	private void OnConnectionTimerTick(object sender, EventArgs e)
	{
		EnsureDiskWorker();
	}

	private void OnCpuCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (ShowPointsCheckBox.Checked)
			{
				SensorPollTimer.Start();
			}
			else
			{
				SensorPollTimer.Stop();
				cpuGauge.Value = 0;
				MemoryLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnMemoryCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (ShowLegendCheckBox.Checked)
			{
				UiRefreshTimer.Start();
			}
			else
			{
				UiRefreshTimer.Stop();
				diskSeries.Value = 0;
				CpuLabel.Text = string.Empty;
				NetLoadLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnLoadCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (ShowGridCheckBox.Checked)
			{
				ClockTimer.Start();
			}
			else
			{
				ClockTimer.Stop();
				loadGauge.Value = 0;
				CounterValueLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnDiskCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (DiskEnabledCheckBox.Checked)
			{
				AlarmCheckTimer.Start();
			}
			else
			{
				AlarmCheckTimer.Stop();
				RamLoadLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnTemperatureCheckChanged(object sender, EventArgs e)
	{
		try
		{
			if (SmoothLinesCheckBox.Checked)
			{
				AlertTimer.Start();
			}
			else
			{
				AlertTimer.Stop();
				networkSeries.Value = 0;
				GraphPictureBox.Image = null;
				VoltageLabel.Text = string.Empty;
				ProxyPortLabel.Text = string.Empty;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	// -- The extra-tools list (47.4): its search box and its refresh button have no handler in
	// series 4. Written as 49.2's OnSearchTextChanged and OnRefreshClicked (the same list in
	// another version of this window, whose loader 47.4 uses as LoadEntries): typing selects the
	// first entry that starts with the text, which 84 keeps in searchTerm; the refresh button
	// (NetworkPingButton, whose text and state RefreshFileList sets) reloads the list.

	private void OnSearchTextChanged(object sender, EventArgs e)
	{
		try
		{
			searchTerm = GetControlText(searchBox);
			string match = GetListItems(EntryListBox).Cast<object>().Select(ObjectToText).Where(MatchesSearch).FirstOrDefault();
			if (!IsNullOrEmptyString(match))
			{
				SetSelectedItem(EntryListBox, match);
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>Only the entry is lower-cased; the search text is used as it stands (60.cs MatchesFilter).</summary>
	private bool MatchesSearch(string text)
	{
		return StringStartsWith(text.ToLower(), searchTerm);
	}

	private void OnRefreshClicked(object sender, EventArgs e)
	{
		RefreshFileList();
	}
}
