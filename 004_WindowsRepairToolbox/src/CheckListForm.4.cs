/*
 * Wires link-label clicks and other events to bulk actions on four checked lists, to option-wide
 * helpers, to form closing and to disposal. Each Check/Uncheck pair sets the checked state of
 * every item in one list to true or false, using the shared GetListItems, GetListItemCount and
 * SetListItemChecked helpers. The other handlers delegate to SelectAllOptions, ClearAllOptions,
 * LoadSettings and LoadConfiguration. Every event handler wraps its work in the same catch, which
 * reports the exception text in an OK-only message box with a Hand icon and an empty caption, so
 * no exception from these helpers escapes the handler.
 */
using System;
using System.Windows.Forms;

public partial class CheckListForm : Form {
    private void CheckFirstList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            // The item count is fetched again on every pass rather than cached. An empty list runs
            // no iterations, and a list of 3 items sets indexes 0, 1 and 2. If a call throws at
            // index 1, item 0 stays checked and later items are left as they were.
            for (int index = 0; index < GetListItemCount(GetListItems(firstList)); index++) {
                SetListItemChecked(firstList, index, true);
            }
        }
        catch (Exception ex) {
            // Only the exception message is shown. Afterwards the handler returns normally, so a
            // partial update is not rolled back.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// This loop matches CheckFirstList but passes false, which clears every item of firstList.
    /// </summary>
    private void UncheckFirstList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            for (int index = 0; index < GetListItemCount(GetListItems(firstList)); index++) {
                SetListItemChecked(firstList, index, false);
            }
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// This pair acts on extraFlagsTwo with the same loop and error handling as the firstList pair.
    /// </summary>
    private void CheckFourthList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            for (int index = 0; index < GetListItemCount(GetListItems(extraFlagsTwo)); index++) {
                SetListItemChecked(extraFlagsTwo, index, true);
            }
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void UncheckFourthList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            for (int index = 0; index < GetListItemCount(GetListItems(extraFlagsTwo)); index++) {
                SetListItemChecked(extraFlagsTwo, index, false);
            }
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// This pair acts on eighthCheckList. The list a handler touches is set by the field it passes,
    /// not by the handler's name.
    /// </summary>
    private void CheckThirdList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            for (int index = 0; index < GetListItemCount(GetListItems(eighthCheckList)); index++) {
                SetListItemChecked(eighthCheckList, index, true);
            }
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void UncheckThirdList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            for (int index = 0; index < GetListItemCount(GetListItems(eighthCheckList)); index++) {
                SetListItemChecked(eighthCheckList, index, false);
            }
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// This pair acts on auxFlagsTwo with the same per-index loop.
    /// </summary>
    private void CheckSecondList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            for (int index = 0; index < GetListItemCount(GetListItems(auxFlagsTwo)); index++) {
                SetListItemChecked(auxFlagsTwo, index, true);
            }
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void UncheckSecondList(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            for (int index = 0; index < GetListItemCount(GetListItems(auxFlagsTwo)); index++) {
                SetListItemChecked(auxFlagsTwo, index, false);
            }
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void ClickActionOne(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            SelectAllOptions();
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void ClickActionTwo(object sender, LinkLabelLinkClickedEventArgs e) {
        try {
            ClearAllOptions();
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Unlike the handlers above it, this one takes plain EventArgs, so it can be attached to any
    /// event with the standard signature.
    /// </summary>
    private void ClickActionThree(object sender, EventArgs e) {
        try {
            LoadSettings();
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// The handler never sets e.Cancel. Even when LoadConfiguration throws and the message box
    /// appears, the form goes on closing.
    /// </summary>
    private void ConfirmClose(object sender, FormClosingEventArgs e) {
        try {
            LoadConfiguration();
        }
        catch (Exception ex) {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    protected override void Dispose(bool disposing) {
        // The components field is null when the form holds no container-managed components. In
        // either case base.Dispose still runs, so the form's own handle and controls are released.
        if (disposing && components != null) {
            DisposeResource(components);
        }
        base.Dispose(disposing);
    }
}
