/*
 * Flips the check state of list items under the mouse pointer, and sets every item of a list to
 * checked or unchecked, across the form's lists. Nine handlers with the EventHandler signature
 * each scan one list, map the current mouse position relative to that list, and toggle each item
 * whose bounds contain the point. Twelve handlers with the link-clicked signature form check-all
 * and uncheck-all pairs for six of those lists. Each pair walks every index and reports any
 * exception in an error message box. The methods share no state beyond the list fields themselves.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using System.Security.Principal;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Net.Sockets;
using System.Drawing.Drawing2D;

public partial class CheckedListForm : Form
{
		/// <summary>
		/// Reads the pointer position when the handler runs and ignores e, so the result depends on
		/// where the mouse is at that moment.
		/// </summary>
		private void TogglePrimaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			// The loop does not stop at the first hit, so every item whose bounds contain the
			// point is toggled. When no item contains it, nothing changes.
			for(int index = 0; index < this.AppearanceOptions.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.AppearanceOptions, index);
				// The mouse position is converted relative to AppearanceOptions before it is
				// tested against each item's bounds.
				if(bounds.Contains(ConvertToClientPoint(AppearanceOptions, GetMousePosition())))
				{
					// Checked becomes Unchecked. Any other state, Unchecked or Indeterminate,
					// falls to default and becomes Checked, so an Indeterminate item goes to
					// Checked rather than Unchecked.
					switch(this.AppearanceOptions.GetItemCheckState(index))
					{
						case CheckState.Checked:
							this.AppearanceOptions.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.AppearanceOptions.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle as TogglePrimaryItems, applied to SecondOptionBox.
		/// </summary>
		private void ToggleSecondaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			CheckState state;
			for(int index = 0; index < this.SecondOptionBox.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.SecondOptionBox, index);
				if(bounds.Contains(ConvertToClientPoint(SecondOptionBox, GetMousePosition())))
				{
					// The state local only holds the value the switch reads; it has the same
					// effect as switching on the call directly.
					state = this.SecondOptionBox.GetItemCheckState(index);
					switch(state)
					{
						case CheckState.Checked:
							this.SecondOptionBox.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.SecondOptionBox.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle, applied to FilterOptions.
		/// </summary>
		private void ToggleTertiaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			CheckState state;
			for(int index = 0; index < this.FilterOptions.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.FilterOptions, index);
				if(bounds.Contains(ConvertToClientPoint(FilterOptions, GetMousePosition())))
				{
					state = this.FilterOptions.GetItemCheckState(index);
					switch(state)
					{
						case CheckState.Checked:
							this.FilterOptions.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.FilterOptions.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle, applied to SenaryList.
		/// </summary>
		private void ToggleSenaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			CheckState state;
			for(int index = 0; index < this.SenaryList.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.SenaryList, index);
				if(bounds.Contains(ConvertToClientPoint(SenaryList, GetMousePosition())))
				{
					state = this.SenaryList.GetItemCheckState(index);
					switch(state)
					{
						case CheckState.Checked:
							this.SenaryList.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.SenaryList.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle, applied to ColumnOptions.
		/// </summary>
		private void ToggleQuinaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			for(int index = 0; index < this.ColumnOptions.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.ColumnOptions, index);
				if(bounds.Contains(ConvertToClientPoint(ColumnOptions, GetMousePosition())))
				{
					switch(this.ColumnOptions.GetItemCheckState(index))
					{
						case CheckState.Checked:
							this.ColumnOptions.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.ColumnOptions.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle, applied to ExportOptions.
		/// </summary>
		private void ToggleQuaternaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			CheckState state;
			for(int index = 0; index < this.ExportOptions.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.ExportOptions, index);
				if(bounds.Contains(ConvertToClientPoint(ExportOptions, GetMousePosition())))
				{
					state = this.ExportOptions.GetItemCheckState(index);
					switch(state)
					{
						case CheckState.Checked:
							this.ExportOptions.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.ExportOptions.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle, applied to NinthOptionBox. This list has no check-all or
		/// uncheck-all pair here.
		/// </summary>
		private void ToggleNonaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			for(int index = 0; index < this.NinthOptionBox.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.NinthOptionBox, index);
				if(bounds.Contains(ConvertToClientPoint(NinthOptionBox, GetMousePosition())))
				{
					switch(this.NinthOptionBox.GetItemCheckState(index))
					{
						case CheckState.Checked:
							this.NinthOptionBox.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.NinthOptionBox.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle, applied to EighthOptionBox. This list has no check-all or
		/// uncheck-all pair here.
		/// </summary>
		private void ToggleOctonaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			CheckState state;
			for(int index = 0; index < this.EighthOptionBox.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.EighthOptionBox, index);
				if(bounds.Contains(ConvertToClientPoint(EighthOptionBox, GetMousePosition())))
				{
					state = this.EighthOptionBox.GetItemCheckState(index);
					switch(state)
					{
						case CheckState.Checked:
							this.EighthOptionBox.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.EighthOptionBox.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same hit test and toggle, applied to SeptenaryList. This list has no check-all or
		/// uncheck-all pair here.
		/// </summary>
		private void ToggleSeptenaryItems(object sender, EventArgs e)
		{
			Rectangle bounds;
			for(int index = 0; index < this.SeptenaryList.Items.Count; index++)
			{
				bounds = GetListItemBounds(this.SeptenaryList, index);
				if(bounds.Contains(ConvertToClientPoint(SeptenaryList, GetMousePosition())))
				{
					switch(this.SeptenaryList.GetItemCheckState(index))
					{
						case CheckState.Checked:
							this.SeptenaryList.SetItemCheckState(index, CheckState.Unchecked);
						break;
						default:
							this.SeptenaryList.SetItemCheckState(index, CheckState.Checked);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Sets every AppearanceOptions item to checked, one index at a time. With an empty list
		/// the loop body never runs and nothing is shown.
		/// </summary>
		private void CheckAllPrimary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// The bound is re-read through GetListItems and GetListCount before each pass, so
				// it follows the list if its item count changes during the loop.
				for(int index = 0; index < GetListCount(GetListItems(AppearanceOptions)); index++)
				{
					SetListItemChecked(AppearanceOptions, index, true);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Mirror of CheckAllPrimary: passes false so every AppearanceOptions item ends unchecked.
		/// </summary>
		private void UncheckAllPrimary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(AppearanceOptions)); index++)
				{
					SetListItemChecked(AppearanceOptions, index, false);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Checks every SecondOptionBox item, with the same per-pass count and error handling as
		/// CheckAllPrimary.
		/// </summary>
		private void CheckAllSecondary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(SecondOptionBox)); index++)
				{
					SetListItemChecked(SecondOptionBox, index, true);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Unchecks every SecondOptionBox item. A failure part way leaves earlier items already
		/// unchecked.
		/// </summary>
		private void UncheckAllSecondary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(SecondOptionBox)); index++)
				{
					SetListItemChecked(SecondOptionBox, index, false);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Checks every FilterOptions item by index.
		/// </summary>
		private void CheckAllTertiary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(FilterOptions)); index++)
				{
					SetListItemChecked(FilterOptions, index, true);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Unchecks every FilterOptions item by index.
		/// </summary>
		private void UncheckAllTertiary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(FilterOptions)); index++)
				{
					SetListItemChecked(FilterOptions, index, false);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Checks every SenaryList item. For a list of three items, indexes 0, 1 and 2 are set, and
		/// then the fourth test fails because 3 is not less than 3.
		/// </summary>
		private void CheckAllSenary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(SenaryList)); index++)
				{
					SetListItemChecked(SenaryList, index, true);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Unchecks every SenaryList item by index.
		/// </summary>
		private void UncheckAllSenary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(SenaryList)); index++)
				{
					SetListItemChecked(SenaryList, index, false);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Checks every ColumnOptions item by index.
		/// </summary>
		private void CheckAllQuinary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(ColumnOptions)); index++)
				{
					SetListItemChecked(ColumnOptions, index, true);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Unchecks every ColumnOptions item by index.
		/// </summary>
		private void UncheckAllQuinary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(ColumnOptions)); index++)
				{
					SetListItemChecked(ColumnOptions, index, false);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Checks every ExportOptions item by index.
		/// </summary>
		private void CheckAllQuaternary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(ExportOptions)); index++)
				{
					SetListItemChecked(ExportOptions, index, true);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Unchecks every ExportOptions item, last of the six check and uncheck pairs.
		/// </summary>
		private void UncheckAllQuaternary(Object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				for(int index = 0; index < GetListCount(GetListItems(ExportOptions)); index++)
				{
					SetListItemChecked(ExportOptions, index, false);
				}
			}
			catch(Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
}
