public partial class CheckListForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Flips the check state of whichever item in firstCheckList lies under the mouse when the
    /// event fires. The sender and event arguments are not read, so the position comes from
    /// GetMousePosition instead of from the event.
    /// </summary>
    private void ToggleFirstListItems(object sender, System.EventArgs e)
    {
        // Every item is tested instead of one being looked up by index. With zero items the loop
        // does nothing, and if the cursor is over no item's rectangle, no state changes.
        for (int index = 0; index < firstCheckList.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(firstCheckList, index);
            // On each pass the mouse position is read, passed through ToClientPoint for this list,
            // and tested against the rectangle from GetItemBounds; items that do not contain that
            // point are skipped. For example, with three items and the cursor inside item 1's
            // bounds, items 0 and 2 reach continue and only item 1 is toggled.
            if (!bounds.Contains(ToClientPoint(firstCheckList, GetMousePosition())))
                continue;

            // The switch has no default, so a state outside the three listed would be left as it
            // is.
            switch (firstCheckList.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                // Indeterminate is grouped with Unchecked, so a partly checked item moves to
                // Checked on its first toggle, never to Unchecked.
                case System.Windows.Forms.CheckState.Indeterminate:
                    firstCheckList.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                // A checked item goes back to Unchecked, so two toggles on an unchecked item
                // return it to where it started, while two toggles on an Indeterminate item end at
                // Unchecked.
                case System.Windows.Forms.CheckState.Checked:
                    firstCheckList.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the same hit-test-and-toggle steps as ToggleFirstListItems to optionList2, with
    /// Unchecked and Indeterminate both becoming Checked.
    /// </summary>
    private void ToggleSecondListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < optionList2.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(optionList2, index);
            // As in the other toggle handlers, the mouse point is fetched again on each pass
            // instead of once before the loop.
            if (!bounds.Contains(ToClientPoint(optionList2, GetMousePosition())))
                continue;

            switch (optionList2.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    optionList2.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    optionList2.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the same hit-test-and-toggle steps to optionList3. The sender is ignored, so the
    /// list acted on is fixed by this method, not by which control raised the event.
    /// </summary>
    private void ToggleThirdListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < optionList3.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(optionList3, index);
            if (!bounds.Contains(ToClientPoint(optionList3, GetMousePosition())))
                continue;

            switch (optionList3.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    optionList3.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    optionList3.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// This handler works on auxFlagsOne and follows the same rules as the other toggle handlers:
    /// only the item under the cursor changes, and Indeterminate moves to Checked.
    /// </summary>
    private void ToggleSixthListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < auxFlagsOne.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(auxFlagsOne, index);
            if (!bounds.Contains(ToClientPoint(auxFlagsOne, GetMousePosition())))
                continue;

            switch (auxFlagsOne.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    auxFlagsOne.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    auxFlagsOne.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the same hit-test-and-toggle steps to fifthCheckList.
    /// </summary>
    private void ToggleFifthListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < fifthCheckList.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(fifthCheckList, index);
            if (!bounds.Contains(ToClientPoint(fifthCheckList, GetMousePosition())))
                continue;

            switch (fifthCheckList.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    fifthCheckList.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    fifthCheckList.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// This handler works on firstList, a different field from firstCheckList, which
    /// ToggleFirstListItems uses. Any change to one handler's list has to be matched against the
    /// field it names here.
    /// </summary>
    private void ToggleFourthListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < firstList.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(firstList, index);
            if (!bounds.Contains(ToClientPoint(firstList, GetMousePosition())))
                continue;

            switch (firstList.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    firstList.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    firstList.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the same hit-test-and-toggle steps to extraFlagsTwo.
    /// </summary>
    private void ToggleNinthListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < extraFlagsTwo.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(extraFlagsTwo, index);
            if (!bounds.Contains(ToClientPoint(extraFlagsTwo, GetMousePosition())))
                continue;

            switch (extraFlagsTwo.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    extraFlagsTwo.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    extraFlagsTwo.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the same hit-test-and-toggle steps to eighthCheckList.
    /// </summary>
    private void ToggleEighthListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < eighthCheckList.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(eighthCheckList, index);
            if (!bounds.Contains(ToClientPoint(eighthCheckList, GetMousePosition())))
                continue;

            switch (eighthCheckList.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    eighthCheckList.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    eighthCheckList.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// Applies the same hit-test-and-toggle steps to auxFlagsTwo. If the cursor lies outside every
    /// item, the loop finishes without touching any state.
    /// </summary>
    private void ToggleSeventhListItems(object sender, System.EventArgs e)
    {
        for (int index = 0; index < auxFlagsTwo.Items.Count; index++)
        {
            System.Drawing.Rectangle bounds = GetItemBounds(auxFlagsTwo, index);
            if (!bounds.Contains(ToClientPoint(auxFlagsTwo, GetMousePosition())))
                continue;

            switch (auxFlagsTwo.GetItemCheckState(index))
            {
                case System.Windows.Forms.CheckState.Unchecked:
                case System.Windows.Forms.CheckState.Indeterminate:
                    auxFlagsTwo.SetItemCheckState(index, System.Windows.Forms.CheckState.Checked);
                    break;
                case System.Windows.Forms.CheckState.Checked:
                    auxFlagsTwo.SetItemCheckState(index, System.Windows.Forms.CheckState.Unchecked);
                    break;
            }
        }
    }

    /// <summary>
    /// Handles a link-label click by passing true to SetListItemChecked for every item in
    /// firstCheckList. The link arguments are not used.
    /// </summary>
    private void CheckAllFirstList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        // If a call throws partway through, items set before the failing index stay set; nothing
        // is rolled back.
        try
        {
            // The loop bound GetListItemCount(GetListItems(...)) is evaluated before each pass, so
            // the count is read afresh each iteration. An empty list runs no passes and raises no
            // message.
            for (int index = 0; index < GetListItemCount(GetListItems(firstCheckList)); index++)
                SetListItemChecked(firstCheckList, index, true);
        }
        catch (System.Exception ex)
        {
            // The error text from GetExceptionMessage is shown in a message box with an empty
            // caption, an OK button and the Hand icon. The handler then returns normally, so the
            // exception does not leave the event handler.
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Mirrors CheckAllFirstList, passing false so that every item in firstCheckList ends
    /// unchecked. Items already unchecked are set again with the same value.
    /// </summary>
    private void UncheckAllFirstList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Because the count is recomputed each pass, the number of iterations follows the list
            // as it stands at each check, not a snapshot taken at the start.
            for (int index = 0; index < GetListItemCount(GetListItems(firstCheckList)); index++)
                SetListItemChecked(firstCheckList, index, false);
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Checks every item in optionList2 using the same loop and error handling as
    /// CheckAllFirstList.
    /// </summary>
    private void CheckAllSecondList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(optionList2)); index++)
                SetListItemChecked(optionList2, index, true);
        }
        catch (System.Exception ex)
        {
            // Failures are reported the same way as in the other check-all handlers: the message
            // box has an empty caption and only an OK button, and no state is restored.
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Unchecks every item in optionList2. With three items, SetListItemChecked is called for
    /// indexes 0, 1 and 2 with false, after which the bound check stops the loop.
    /// </summary>
    private void UncheckAllSecondList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(optionList2)); index++)
                SetListItemChecked(optionList2, index, false);
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Checks every item in optionList3 with the shared loop and catch-and-show pattern.
    /// </summary>
    private void CheckAllThirdList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(optionList3)); index++)
                SetListItemChecked(optionList3, index, true);
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Unchecks every item in optionList3. An exception at index k leaves indexes 0 through k−1
    /// already unchecked.
    /// </summary>
    private void UncheckAllThirdList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(optionList3)); index++)
                SetListItemChecked(optionList3, index, false);
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Checks every item in auxFlagsOne, the same list that ToggleSixthListItems acts on.
    /// </summary>
    private void CheckAllSixthList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(auxFlagsOne)); index++)
                SetListItemChecked(auxFlagsOne, index, true);
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Unchecks every item in auxFlagsOne.
    /// </summary>
    private void UncheckAllSixthList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(auxFlagsOne)); index++)
                SetListItemChecked(auxFlagsOne, index, false);
        }
        catch (System.Exception ex)
        {
            // The catch covers System.Exception, so any failure from the list helpers ends the
            // loop early and shows the box instead of propagating.
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Checks every item in fifthCheckList, the list that ToggleFifthListItems acts on.
    /// </summary>
    private void CheckAllFifthList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(fifthCheckList)); index++)
                SetListItemChecked(fifthCheckList, index, true);
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Unchecks every item in fifthCheckList, using the same loop, bound and error display as the
    /// other check-all and uncheck-all handlers.
    /// </summary>
    private void UncheckAllFifthList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            for (int index = 0; index < GetListItemCount(GetListItems(fifthCheckList)); index++)
                SetListItemChecked(fifthCheckList, index, false);
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand,
                System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }
}
