/*
 * Returns the form to its idle state after or before a download. ResetControlStates first stops
 * any active download client, then zeroes the form's counters so the next run starts from scratch.
 * It then sets the progress bar to zero and replaces the four status texts. Last, it enables each
 * button, option and checkbox that is currently disabled. It touches only fields of the partial
 * AppConfig class, so it depends on those fields and helper methods being declared alongside it.
 */
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Takes no input and returns nothing. Its effect is entirely on shared form state, and calling
    /// it twice leaves the same result as calling it once.
    /// </summary>
    private void ResetControlStates()
    {
        // The download is cancelled only when a client exists. Clearing the field afterwards means
        // a second reset finds null and skips CancelDownload instead of cancelling the same client
        // again.
        if (webClient != null)
        {
            CancelDownload(webClient);
            webClient = null;
        }
        // All ten counters go back to zero together, so no count carries over into the next run.
        // For example, an errorCount of 3 left by a failed run becomes 0 here and does not add to
        // the next run's total.
        updatePackageRetries = 0;
        primaryAttempts = 0;
        batchIndex = 0;
        offset = 0;
        errorCount = 0;
        doneCount = 0;
        checkRetries = 0;
        extractRetries = 0;
        lastIndex = 0;
        failedAttempts = 0;
        // The bar is cleared through SetProgressValue rather than by setting its value directly,
        // so that helper alone decides how the value is applied.
        SetProgressValue(progressBar, 0);
        // Each of the four texts comes from a Module call with a fixed numeric argument. Whatever
        // those calls return is what the labels and the status group show after the reset.
        SetControlText(bytesLabel, Module.bq<string>(536491620u));
        SetControlText(speedLabel, Module.bn<string>(3275398497u));
        SetControlText(percentLabel, Module.bo<string>(2442420873u));
        SetControlText(statusGroup, Module.bq<string>(981822620u));
        // Each control is enabled only if it is currently disabled, so controls that are already
        // enabled get no extra SetEnabled call. Every control in the list ends up enabled either
        // way.
        if (!IsControlEnabled(startButton10))
        {
            SetEnabled(startButton10, true);
        }
        if (!IsControlEnabled(startButton3))
        {
            SetEnabled(startButton3, true);
        }
        if (!IsControlEnabled(cancelButton4))
        {
            SetEnabled(cancelButton4, true);
        }
        if (!IsControlEnabled(startButton6))
        {
            SetEnabled(startButton6, true);
        }
        if (!IsControlEnabled(ActionButton39))
        {
            SetEnabled(ActionButton39, true);
        }
        if (!IsControlEnabled(closeButton5))
        {
            SetEnabled(closeButton5, true);
        }
        if (!IsControlEnabled(closeButton3))
        {
            SetEnabled(closeButton3, true);
        }
        if (!IsControlEnabled(ActionButton01))
        {
            SetEnabled(ActionButton01, true);
        }
        if (!IsControlEnabled(startButton))
        {
            SetEnabled(startButton, true);
        }
        if (!IsControlEnabled(cancelButton10))
        {
            SetEnabled(cancelButton10, true);
        }
        if (!IsControlEnabled(cancelButton6))
        {
            SetEnabled(cancelButton6, true);
        }
        if (!IsControlEnabled(ActionButton292))
        {
            SetEnabled(ActionButton292, true);
        }
        if (!IsControlEnabled(ActionButton05))
        {
            SetEnabled(ActionButton05, true);
        }
        if (!IsControlEnabled(ActionButton04))
        {
            SetEnabled(ActionButton04, true);
        }
        if (!IsControlEnabled(startButton4))
        {
            SetEnabled(startButton4, true);
        }
        if (!IsControlEnabled(ActionButton41))
        {
            SetEnabled(ActionButton41, true);
        }
        if (!IsControlEnabled(ActionButton09))
        {
            SetEnabled(ActionButton09, true);
        }
        if (!IsControlEnabled(ActionButton08))
        {
            SetEnabled(ActionButton08, true);
        }
        if (!IsControlEnabled(ActionButton07))
        {
            SetEnabled(ActionButton07, true);
        }
        if (!IsControlEnabled(ActionButton06))
        {
            SetEnabled(ActionButton06, true);
        }
        if (!IsControlEnabled(downloadButton2))
        {
            SetEnabled(downloadButton2, true);
        }
        if (!IsControlEnabled(NextButton))
        {
            SetEnabled(NextButton, true);
        }
        if (!IsControlEnabled(ExitButton))
        {
            SetEnabled(ExitButton, true);
        }
        if (!IsControlEnabled(RemoveButton))
        {
            SetEnabled(RemoveButton, true);
        }
        if (!IsControlEnabled(AddButton))
        {
            SetEnabled(AddButton, true);
        }
        if (!IsControlEnabled(DeleteButton))
        {
            SetEnabled(DeleteButton, true);
        }
        if (!IsControlEnabled(HelpButton))
        {
            SetEnabled(HelpButton, true);
        }
        // The same check-then-enable step continues through the option controls, so any of them
        // can be chosen again.
        if (!IsControlEnabled(OptionOldest))
        {
            SetEnabled(OptionOldest, true);
        }
        if (!IsControlEnabled(OptionNewest))
        {
            SetEnabled(OptionNewest, true);
        }
        if (!IsControlEnabled(OptionDefault))
        {
            SetEnabled(OptionDefault, true);
        }
        if (!IsControlEnabled(OptionCustom))
        {
            SetEnabled(OptionCustom, true);
        }
        if (!IsControlEnabled(OptionLast))
        {
            SetEnabled(OptionLast, true);
        }
        if (!IsControlEnabled(FirstOptionButton))
        {
            SetEnabled(FirstOptionButton, true);
        }
        if (!IsControlEnabled(OptionNone))
        {
            SetEnabled(OptionNone, true);
        }
        if (!IsControlEnabled(OptionAll))
        {
            SetEnabled(OptionAll, true);
        }
        // The checkboxes follow the same pattern, so their settings can be changed for the next
        // run.
        if (!IsControlEnabled(Compress))
        {
            SetEnabled(Compress, true);
        }
        if (!IsControlEnabled(KeepOpen))
        {
            SetEnabled(KeepOpen, true);
        }
        if (!IsControlEnabled(AutoStart))
        {
            SetEnabled(AutoStart, true);
        }
        if (!IsControlEnabled(ConfirmCheckBox))
        {
            SetEnabled(ConfirmCheckBox, true);
        }
        if (!IsControlEnabled(ShowHidden))
        {
            SetEnabled(ShowHidden, true);
        }
        if (!IsControlEnabled(ShowTips))
        {
            SetEnabled(ShowTips, true);
        }
        if (!IsControlEnabled(Overwrite))
        {
            SetEnabled(Overwrite, true);
        }
        if (!IsControlEnabled(Silent))
        {
            SetEnabled(Silent, true);
        }
        // This is the last control in the list; the listed order has no effect on the result.
        if (!IsControlEnabled(Verbose))
        {
            SetEnabled(Verbose, true);
        }
    }
}
