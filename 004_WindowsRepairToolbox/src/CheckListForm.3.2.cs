using System;
using System.Drawing;
using System.Windows.Forms;

public partial class CheckListForm : Form
{
	/// <summary>
	/// Flips the tick of the FirstList item under the pointer. The handlers below repeat this
	/// pattern for the other lists.
	/// </summary>
	private void ToggleFirstList(object a, EventArgs e)
	{
		for (int num = 0; num < FirstList.Items.Count; num++)
		{
			Rectangle rectangle = FirstList.GetItemRectangle(num);
			// Cursor.Position is in screen coordinates, so it is mapped into this list's client
			// area before the hit test. It is read when the handler runs rather than taken from
			// the event. If the pointer is over no item, nothing changes.
			if (rectangle.Contains(FirstList.PointToClient(Cursor.Position)))
			{
				switch (FirstList.GetItemCheckState(num))
				{
				// Indeterminate is handled like Unchecked, so a click on it always ends Checked
				// and never cycles through three states.
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					// SetItemCheckState raises the list's ItemCheck event, so any handler on that
					// event runs for each toggle made here.
					FirstList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					FirstList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on SecondList.
	/// </summary>
	private void ToggleSecondList(object a, EventArgs e)
	{
		for (int num = 0; num < SecondList.Items.Count; num++)
		{
			Rectangle rectangle = SecondList.GetItemRectangle(num);
			if (rectangle.Contains(SecondList.PointToClient(Cursor.Position)))
			{
				switch (SecondList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					SecondList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					SecondList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on ThirdList.
	/// </summary>
	private void ToggleThirdList(object a, EventArgs e)
	{
		for (int num = 0; num < ThirdList.Items.Count; num++)
		{
			Rectangle rectangle = ThirdList.GetItemRectangle(num);
			if (rectangle.Contains(ThirdList.PointToClient(Cursor.Position)))
			{
				switch (ThirdList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					ThirdList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					ThirdList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on SixthList.
	/// </summary>
	private void ToggleSixthList(object a, EventArgs e)
	{
		for (int num = 0; num < SixthList.Items.Count; num++)
		{
			Rectangle rectangle = SixthList.GetItemRectangle(num);
			if (rectangle.Contains(SixthList.PointToClient(Cursor.Position)))
			{
				switch (SixthList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					SixthList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					SixthList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on FifthList.
	/// </summary>
	private void ToggleFifthList(object a, EventArgs e)
	{
		for (int num = 0; num < FifthList.Items.Count; num++)
		{
			Rectangle rectangle = FifthList.GetItemRectangle(num);
			if (rectangle.Contains(FifthList.PointToClient(Cursor.Position)))
			{
				switch (FifthList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					FifthList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					FifthList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on FourthList.
	/// </summary>
	private void ToggleFourthList(object a, EventArgs e)
	{
		for (int num = 0; num < FourthList.Items.Count; num++)
		{
			Rectangle rectangle = FourthList.GetItemRectangle(num);
			if (rectangle.Contains(FourthList.PointToClient(Cursor.Position)))
			{
				switch (FourthList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					FourthList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					FourthList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on NinthList.
	/// </summary>
	private void ToggleNinthList(object a, EventArgs e)
	{
		for (int num = 0; num < NinthList.Items.Count; num++)
		{
			Rectangle rectangle = NinthList.GetItemRectangle(num);
			if (rectangle.Contains(NinthList.PointToClient(Cursor.Position)))
			{
				switch (NinthList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					NinthList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					NinthList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on EighthList.
	/// </summary>
	private void ToggleEighthList(object a, EventArgs e)
	{
		for (int num = 0; num < EighthList.Items.Count; num++)
		{
			Rectangle rectangle = EighthList.GetItemRectangle(num);
			if (rectangle.Contains(EighthList.PointToClient(Cursor.Position)))
			{
				switch (EighthList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					EighthList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					EighthList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same pointer hit test and toggle as ToggleFirstList, on SeventhList.
	/// </summary>
	private void ToggleSeventhList(object a, EventArgs e)
	{
		for (int num = 0; num < SeventhList.Items.Count; num++)
		{
			Rectangle rectangle = SeventhList.GetItemRectangle(num);
			if (rectangle.Contains(SeventhList.PointToClient(Cursor.Position)))
			{
				switch (SeventhList.GetItemCheckState(num))
				{
				case CheckState.Unchecked:
				case CheckState.Indeterminate:
					SeventhList.SetItemCheckState(num, CheckState.Checked);
					break;
				case CheckState.Checked:
					SeventhList.SetItemCheckState(num, CheckState.Unchecked);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Ticks every item of FirstList. An empty list skips the loop.
	/// </summary>
	private void CheckAllFirstList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < FirstList.Items.Count; num++)
			{
				FirstList.SetItemChecked(num, true);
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
	/// Unticks every item of FirstList.
	/// </summary>
	private void UncheckAllFirstList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < FirstList.Items.Count; num++)
			{
				// SetItemChecked with false gives Unchecked, which also clears an Indeterminate
				// tick.
				FirstList.SetItemChecked(num, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Same as CheckAllFirstList, on SecondList.
	/// </summary>
	private void CheckAllSecondList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < SecondList.Items.Count; num++)
			{
				SecondList.SetItemChecked(num, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void UncheckAllSecondList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < SecondList.Items.Count; num++)
			{
				SecondList.SetItemChecked(num, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Same as CheckAllFirstList, on ThirdList.
	/// </summary>
	private void CheckAllThirdList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < ThirdList.Items.Count; num++)
			{
				ThirdList.SetItemChecked(num, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void UncheckAllThirdList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < ThirdList.Items.Count; num++)
			{
				ThirdList.SetItemChecked(num, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Same as CheckAllFirstList, on SixthList.
	/// </summary>
	private void CheckAllSixthList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < SixthList.Items.Count; num++)
			{
				SixthList.SetItemChecked(num, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void UncheckAllSixthList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < SixthList.Items.Count; num++)
			{
				SixthList.SetItemChecked(num, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Same as CheckAllFirstList, on FifthList.
	/// </summary>
	private void CheckAllFifthList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < FifthList.Items.Count; num++)
			{
				FifthList.SetItemChecked(num, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void UncheckAllFifthList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < FifthList.Items.Count; num++)
			{
				FifthList.SetItemChecked(num, false);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Same as CheckAllFirstList, on FourthList.
	/// </summary>
	private void CheckAllFourthList(object a, LinkLabelLinkClickedEventArgs e)
	{
		try
		{
			for (int num = 0; num < FourthList.Items.Count; num++)
			{
				FourthList.SetItemChecked(num, true);
			}
		}
		catch (Exception error)
		{
			ShowMessageBox(GetExceptionMessage(error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
