/*
 * Handlers that change the tick marks of the form's checked lists, either one item under the mouse
 * pointer or every item in a list at once. The toggle handlers read no data from their event
 * arguments: they take the pointer's screen position when they run, convert it into the list's
 * client coordinates and flip the item whose rectangle contains it. The check-all and uncheck-all
 * handlers, which take link-label click arguments, set each item in turn. Failures there are
 * reported through ShowMessageBox with text from GetExceptionMessage. The list controls are the
 * only state these methods share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class CheckListForm : Form
{
	/// <summary>
	/// Each item's rectangle is tested against the pointer, converted from screen to list
	/// coordinates. Example: an item at index 1 with rectangle X 0, Y 16, width 120, height 16
	/// covers Y 16 to 31, so a pointer at client point (10, 20) hits it and (10, 32) does not. A
	/// pointer over empty space below the last item hits nothing and nothing changes.
	/// </summary>
	private void ToggleFirstList(object sender, EventArgs e)
	{
		for (int index = 0; index < FirstList.Items.Count; index++)
		{
			if (FirstList.GetItemRectangle(index).Contains(FirstList.PointToClient(Cursor.Position)))
			{
				// Indeterminate is handled like Unchecked, so a click always ends on Checked or
				// Unchecked and never leaves an item in the third state.
				switch (FirstList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					FirstList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					FirstList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and flip as ToggleFirstList, applied to SecondList's items and
	/// rectangles.
	/// </summary>
	private void ToggleSecondList(object sender, EventArgs e)
	{
		for (int index = 0; index < SecondList.Items.Count; index++)
		{
			// The pointer is read from Cursor.Position when the handler runs rather than from
			// event data, so it reflects wherever the mouse is at that moment.
			if (SecondList.GetItemRectangle(index).Contains(SecondList.PointToClient(Cursor.Position)))
			{
				switch (SecondList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					SecondList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					SecondList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// ThirdList version of the pointer toggle; Checked goes to Unchecked, and both other states go
	/// to Checked.
	/// </summary>
	private void ToggleThirdList(object sender, EventArgs e)
	{
		for (int index = 0; index < ThirdList.Items.Count; index++)
		{
			if (ThirdList.GetItemRectangle(index).Contains(ThirdList.PointToClient(Cursor.Position)))
			{
				switch (ThirdList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					ThirdList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					ThirdList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// SixthList version of the pointer toggle, with the same coordinate conversion from screen to
	/// list client space.
	/// </summary>
	private void ToggleSixthList(object sender, EventArgs e)
	{
		for (int index = 0; index < SixthList.Items.Count; index++)
		{
			if (SixthList.GetItemRectangle(index).Contains(SixthList.PointToClient(Cursor.Position)))
			{
				switch (SixthList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					SixthList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					SixthList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// FifthList version of the pointer toggle.
	/// </summary>
	private void ToggleFifthList(object sender, EventArgs e)
	{
		for (int index = 0; index < FifthList.Items.Count; index++)
		{
			if (FifthList.GetItemRectangle(index).Contains(FifthList.PointToClient(Cursor.Position)))
			{
				switch (FifthList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					FifthList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					FifthList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// FourthList version of the pointer toggle.
	/// </summary>
	private void ToggleFourthList(object sender, EventArgs e)
	{
		for (int index = 0; index < FourthList.Items.Count; index++)
		{
			if (FourthList.GetItemRectangle(index).Contains(FourthList.PointToClient(Cursor.Position)))
			{
				switch (FourthList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					FourthList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					FourthList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// NinthList version of the pointer toggle.
	/// </summary>
	private void ToggleNinthList(object sender, EventArgs e)
	{
		for (int index = 0; index < NinthList.Items.Count; index++)
		{
			if (NinthList.GetItemRectangle(index).Contains(NinthList.PointToClient(Cursor.Position)))
			{
				switch (NinthList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					NinthList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					NinthList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// EighthList version of the pointer toggle.
	/// </summary>
	private void ToggleEighthList(object sender, EventArgs e)
	{
		for (int index = 0; index < EighthList.Items.Count; index++)
		{
			if (EighthList.GetItemRectangle(index).Contains(EighthList.PointToClient(Cursor.Position)))
			{
				switch (EighthList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					EighthList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					EighthList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// SeventhList version of the pointer toggle.
	/// </summary>
	private void ToggleSeventhList(object sender, EventArgs e)
	{
		for (int index = 0; index < SeventhList.Items.Count; index++)
		{
			if (SeventhList.GetItemRectangle(index).Contains(SeventhList.PointToClient(Cursor.Position)))
			{
				switch (SeventhList.GetItemCheckState(index))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					SeventhList.SetItemCheckState(index, CheckState.Checked);
					break;
				case CheckState.Checked:
					SeventhList.SetItemCheckState(index, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Ticks every item in FirstList one index at a time. SetItemChecked with true makes
	/// Indeterminate items Checked as well. An empty list skips the loop and shows no message.
	/// </summary>
	private void CheckAllFirstList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < FirstList.Items.Count; index++)
			{
				FirstList.SetItemChecked(index, true);
			}
		}
		catch (Exception error)
		{
			// An exception stops the loop part way, so earlier items keep their new tick and later
			// ones do not. The error text is shown with an empty caption and the Hand icon.
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Clears every tick in FirstList; SetItemChecked with false also turns Indeterminate items
	/// into Unchecked.
	/// </summary>
	private void UncheckAllFirstList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < FirstList.Items.Count; index++)
			{
				FirstList.SetItemChecked(index, false);
			}
		}
		catch (Exception error)
		{
			// As in CheckAllFirstList, an exception ends the loop part way and its text is shown
			// in an OK-only box with an empty caption.
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Ticks every item in SecondList, with the same partial-progress behaviour on an exception.
	/// </summary>
	private void CheckAllSecondList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < SecondList.Items.Count; index++)
			{
				SecondList.SetItemChecked(index, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Clears every tick in SecondList.
	/// </summary>
	private void UncheckAllSecondList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < SecondList.Items.Count; index++)
			{
				SecondList.SetItemChecked(index, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Ticks every item in ThirdList.
	/// </summary>
	private void CheckAllThirdList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < ThirdList.Items.Count; index++)
			{
				ThirdList.SetItemChecked(index, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Clears every tick in ThirdList.
	/// </summary>
	private void UncheckAllThirdList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < ThirdList.Items.Count; index++)
			{
				ThirdList.SetItemChecked(index, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Ticks every item in SixthList.
	/// </summary>
	private void CheckAllSixthList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < SixthList.Items.Count; index++)
			{
				SixthList.SetItemChecked(index, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Clears every tick in SixthList.
	/// </summary>
	private void UncheckAllSixthList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < SixthList.Items.Count; index++)
			{
				SixthList.SetItemChecked(index, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Ticks every item in FifthList.
	/// </summary>
	private void CheckAllFifthList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < FifthList.Items.Count; index++)
			{
				FifthList.SetItemChecked(index, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Clears every tick in FifthList.
	/// </summary>
	private void UncheckAllFifthList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < FifthList.Items.Count; index++)
			{
				FifthList.SetItemChecked(index, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Ticks every item in FourthList; items before a failing index stay ticked.
	/// </summary>
	private void CheckAllFourthList(object sender, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int index = 0; index < FourthList.Items.Count; index++)
			{
				FourthList.SetItemChecked(index, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
