/*
 * Shows system details held in static DownloadForm members as a two-column, read-only grid, then
 * shrinks or grows the window so every row fits without scrolling. The columns and rows are filled
 * in the Shown handler rather than the constructor. ResizeToFit must run after the rows exist,
 * because it measures their heights.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class GridForm : Form
{
	private IContainer components;

	private DataGridView dataGridView;

	public GridForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Sets the form's outer height from the total height of the visible rows plus the grid's own
	/// border.
	/// </summary>
	private void ResizeToFit()
	{
		int height = dataGridView.Rows.GetRowsHeight(DataGridViewElementStates.Visible);
		if (dataGridView.BorderStyle == BorderStyle.Fixed3D)
		{
			height += SystemInformation.Border3DSize.Height * 2;
		}
		else if (dataGridView.BorderStyle == BorderStyle.FixedSingle)
		{
			height += SystemInformation.BorderSize.Height * 2;
		}
		// Height minus ClientSize.Height is the title bar and frame, so the client area ends up
		// exactly as tall as the grid needs. If 11 rows stay 24 pixels each, the rows give 264.
		Height = height + Height - ClientSize.Height;
	}

	private void GridForm_Shown(object sender, EventArgs e)
	{
		try
		{
			dataGridView.Columns.Add("Item", "Item");
			dataGridView.Columns.Add("Value", "Value");
			// Each source string is assumed to start with its label, which Substring cuts off by
			// length, so "Model: X" becomes "X". A shorter or null value throws, and the catch
			// below reports it.
			dataGridView.Rows.Add(new object[] { "Computer Name", DownloadForm.ComputerName.Substring("Computer Name: ".Length) });
			dataGridView.Rows.Add(new object[] { "User Name", DownloadForm.UserName.Substring("User Name: ".Length) });
			dataGridView.Rows.Add(new object[] { "OS Version", DownloadForm.OsVersion.Substring("OS Version: ".Length) });
			dataGridView.Rows.Add(new object[] { "Report", DownloadForm.ReportBody.Substring("Report: ".Length) });
			dataGridView.Rows.Add(new object[] { "Processor", DownloadForm.ProcessorInfo.Substring("Processor: ".Length) });
			dataGridView.Rows.Add(new object[] { "Network Address", DownloadForm.NetworkAddress.Substring("Network Address: ".Length) });
			dataGridView.Rows.Add(new object[] { "Manufacturer", DownloadForm.Manufacturer.Substring("Manufacturer: ".Length) });
			dataGridView.Rows.Add(new object[] { "Model", DownloadForm.ModelName.Substring("Model: ".Length) });
			dataGridView.Rows.Add(new object[] { "Gateway", DownloadForm.GatewayAddress.Substring("Gateway: ".Length) });
			dataGridView.Rows.Add(new object[] { "System Serial", DownloadForm.SystemSerial.Substring("System Serial: ".Length) });
			dataGridView.Rows.Add(new object[] { "Disk Serial", DownloadForm.DiskSerial.Substring("Disk Serial: ".Length) });
			dataGridView.Columns[0].DefaultCellStyle.Font = new Font(dataGridView.Font, FontStyle.Bold);
			Controls.Add(dataGridView);
			ResizeToFit();
			// Clears the cell selection so that no cell is highlighted when the window opens.
			dataGridView.ClearSelection();
		}
		catch (Exception ex)
		{
			// Any failure while filling the grid is only shown in a message box, leaving the grid
			// partly filled.
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(GridForm));
		dataGridView = new DataGridView();
		((ISupportInitialize)dataGridView).BeginInit();
		SuspendLayout();
		dataGridView.AllowUserToAddRows = false;
		dataGridView.AllowUserToDeleteRows = false;
		dataGridView.AllowUserToResizeColumns = false;
		dataGridView.AllowUserToResizeRows = false;
		dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		dataGridView.BackgroundColor = Color.White;
		dataGridView.BorderStyle = BorderStyle.Fixed3D;
		dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
		dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		dataGridView.ColumnHeadersVisible = false;
		dataGridView.Dock = DockStyle.Fill;
		dataGridView.Location = new Point(0, 0);
		dataGridView.Name = "dataGridView";
		dataGridView.ReadOnly = true;
		dataGridView.RowHeadersVisible = false;
		dataGridView.RowHeadersWidth = 51;
		dataGridView.RowTemplate.Height = 24;
		dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
		dataGridView.Size = new Size(640, 237);
		dataGridView.TabIndex = 0;
		this.AutoScaleDimensions = new SizeF(8f, 16f);
		this.AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(640, 237);
		this.Controls.Add(dataGridView);
		FormBorderStyle = FormBorderStyle.Fixed3D;
		Icon = (Icon)resources.GetObject("$this.Icon");
		MaximizeBox = false;
		this.Name = "GridForm";
		StartPosition = FormStartPosition.CenterScreen;
		this.Text = "System Information";
		Shown += new EventHandler(GridForm_Shown);
		((ISupportInitialize)dataGridView).EndInit();
		this.ResumeLayout(false);
	}
}
