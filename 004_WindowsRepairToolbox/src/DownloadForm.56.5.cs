/*
 * Updates the form when a background worker finishes, choosing among a success layout, a reset
 * layout and an error path. When GetError reports no error, canStart picks the branch: true shows
 * the cdj image, text17 tooltips and status texts, while false cancels any pending web download,
 * shows the cdn image, clears the tooltips and re-enables a long list of buttons and items. A
 * failure, whether reported by the worker or thrown while updating, stops Timer5, clears
 * fifthWorker and shows the exception message. Nearly every update first reads the current value
 * and writes only when it differs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for a BackgroundWorker, given the worker's RunWorkerCompletedEventArgs.
    /// Every path ends in a return or at the end of the method. The error path is reached only when
    /// GetError(e) is not null.
    /// </summary>
    private void OnWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Only a null result from GetError leads into the UI update. Anything else skips straight
        // to the cleanup at the bottom.
        if (this.GetError(e) == null)
        {
            // The try covers only the success-side updates. An exception thrown by any setter gets
            // the same cleanup as a worker error: Timer5 stops, fifthWorker is cleared and a
            // message is shown.
            try
            {
                // canStart alone picks the layout. The true branch touches only PictureBox3,
                // statusLabel and Label30 and enables no buttons; the false branch also resets the
                // download and the buttons.
                if (this.canStart)
                {
                    // Each image, tooltip and text update follows the same pattern: compare first,
                    // assign only on a mismatch, so a value that is already right is never written
                    // again.
                    if (this.GetImage(this.PictureBox3) != Constants.cdj)
                        this.SetPictureImage(this.PictureBox3, Constants.cdj);
                    // The tooltip for PictureBox3 is set through the shared HelpTips component,
                    // using the text held in text17.
                    if (this.AreNotEqual(this.GetToolTipText(this.HelpTips, this.PictureBox3), this.text17))
                        this.SetToolTipText(this.HelpTips, this.PictureBox3, this.text17);
                    // isBusy2 chooses which status text applies. When it is false, the else-if
                    // below runs instead.
                    if (this.isBusy2)
                    {
                        // The text compared here comes from Module.bu with one key. The text
                        // written comes from Module.bv with a different key. Changing either key
                        // changes when the label is rewritten.
                        if (this.AreNotEqual(this.GetControlText(this.statusLabel), Module.bu<string>(2177644840u)))
                            this.SetControlText(this.statusLabel, Module.bv<string>(4146872061u));
                    }
                    else if (this.AreNotEqual(this.GetControlText(this.statusLabel), Module.bu<string>(97591829u))
                        && this.AreNotEqual(this.GetControlText(this.statusLabel), Module.bz<string>(913373778u)))
                    {
                        // This write happens only when statusLabel matches neither of the two
                        // texts checked above. A label already showing either one is left as it
                        // is.
                        this.SetControlText(this.statusLabel, Module.bw<string>(2628595181u));
                    }
                    // Label30 is compared against the Module.bz value but assigned the Module.bx
                    // value, each with its own key.
                    if (this.AreNotEqual(this.GetControlText(this.Label30), Module.bz<string>(3897460173u)))
                        this.SetControlText(this.Label30, Module.bx<string>(2355546809u));
                    // Label30 gets the same text17 tooltip as PictureBox3, so both show the same
                    // help text in this state.
                    if (this.AreNotEqual(this.GetToolTipText(this.HelpTips, this.Label30), this.text17))
                        this.SetToolTipText(this.HelpTips, this.Label30, this.text17);
                }
                else
                {
                    // A pending download is cancelled only when a client exists. With webClient
                    // already null, nothing is cancelled.
                    if (this.webClient != null)
                    {
                        this.CancelDownload(this.webClient);
                        // Clearing the field means a later completion sees no client and skips the
                        // cancel. Any code reading webClient afterwards must handle null.
                        this.webClient = null;
                    }
                    // apc runs only when actionButton and Button99 are both disabled and isRunning
                    // is false. With both disabled and isRunning true, apc is skipped and the
                    // early return below applies instead.
                    if (!this.IsEnabled(this.actionButton) && !this.IsEnabled(this.Button99) && !this.isRunning)
                        this.apc();
                    // The reset state shows the cdn image in place of the cdj image used when
                    // canStart is true.
                    if (this.GetImage(this.PictureBox3) != Constants.cdn)
                        this.SetPictureImage(this.PictureBox3, Constants.cdn);
                    // The tooltip is cleared to an empty string rather than removed. The compare
                    // keeps the clear from being repeated on every completion.
                    if (this.AreNotEqual(this.GetToolTipText(this.HelpTips, this.PictureBox3), ""))
                        this.SetToolTipText(this.HelpTips, this.PictureBox3, "");
                    // As in the other branch, statusLabel is left alone if it already shows either
                    // of the two checked texts; otherwise it receives the Module.bw value.
                    if (this.AreNotEqual(this.GetControlText(this.statusLabel), Module.bu<string>(1335449542u))
                        && this.AreNotEqual(this.GetControlText(this.statusLabel), Module.bx<string>(2154611232u)))
                    {
                        this.SetControlText(this.statusLabel, Module.bw<string>(9348558u));
                    }
                    // Here the compare and the assignment use the same bv key, so the label is
                    // written only when it differs from that exact text.
                    if (this.AreNotEqual(this.GetControlText(this.Label30), Module.bv<string>(1602039635u)))
                        this.SetControlText(this.Label30, Module.bv<string>(1602039635u));
                    // Label30's tooltip is emptied to match PictureBox3's.
                    if (this.AreNotEqual(this.GetToolTipText(this.HelpTips, this.Label30), ""))
                        this.SetToolTipText(this.HelpTips, this.Label30, "");

                    // This first group of buttons is enabled on every reset pass, before the gate
                    // below. Each one is enabled only if currently disabled, so buttons that are
                    // already enabled get no redundant write.
                    if (!this.IsEnabled(this.Button59))
                        this.SetControlEnabled(this.Button59, true);
                    if (!this.IsEnabled(this.Button89))
                        this.SetControlEnabled(this.Button89, true);
                    if (!this.IsEnabled(this.Button64))
                        this.SetControlEnabled(this.Button64, true);
                    if (!this.IsEnabled(this.Button110))
                        this.SetControlEnabled(this.Button110, true);
                    if (!this.IsEnabled(this.Button65))
                        this.SetControlEnabled(this.Button65, true);
                    if (!this.IsEnabled(this.Button98))
                        this.SetControlEnabled(this.Button98, true);
                    if (!this.IsEnabled(this.Button76))
                        this.SetControlEnabled(this.Button76, true);
                    if (!this.IsEnabled(this.Button67))
                        this.SetControlEnabled(this.Button67, true);
                    if (!this.IsEnabled(this.Button68))
                        this.SetControlEnabled(this.Button68, true);
                    if (!this.IsEnabled(this.Button104))
                        this.SetControlEnabled(this.Button104, true);
                    if (!this.IsEnabled(this.Button101))
                        this.SetControlEnabled(this.Button101, true);
                    if (!this.IsEnabled(this.retryButton2))
                        this.SetControlEnabled(this.retryButton2, true);
                    if (!this.IsEnabled(this.Button109))
                        this.SetControlEnabled(this.Button109, true);
                    if (!this.IsEnabled(this.Button69))
                        this.SetControlEnabled(this.Button69, true);
                    if (!this.IsEnabled(this.closeButton2))
                        this.SetControlEnabled(this.closeButton2, true);
                    if (!this.IsEnabled(this.Button70))
                        this.SetControlEnabled(this.Button70, true);
                    if (!this.IsEnabled(this.Button36))
                        this.SetControlEnabled(this.Button36, true);
                    if (!this.IsEnabled(this.cancelButton9))
                        this.SetControlEnabled(this.cancelButton9, true);
                    if (!this.IsEnabled(this.Button103))
                        this.SetControlEnabled(this.Button103, true);
                    if (!this.IsEnabled(this.Button6))
                        this.SetControlEnabled(this.Button6, true);
                    if (!this.IsEnabled(this.Button5))
                        this.SetControlEnabled(this.Button5, true);
                    if (!this.IsEnabled(this.Button108))
                        this.SetControlEnabled(this.Button108, true);
                    if (!this.IsEnabled(this.Button34))
                        this.SetControlEnabled(this.Button34, true);
                    if (!this.IsEnabled(this.Button87))
                        this.SetControlEnabled(this.Button87, true);
                    if (!this.IsEnabled(this.Button35))
                        this.SetControlEnabled(this.Button35, true);
                    if (!this.IsEnabled(this.Button86))
                        this.SetControlEnabled(this.Button86, true);
                    // The cancel and close buttons in this first group are re-enabled together
                    // with the others; none of them is handled differently here.
                    if (!this.IsEnabled(this.cancelButton5))
                        this.SetControlEnabled(this.cancelButton5, true);
                    if (!this.IsEnabled(this.cancelButton3))
                        this.SetControlEnabled(this.cancelButton3, true);
                    if (!this.IsEnabled(this.cancelButton4))
                        this.SetControlEnabled(this.cancelButton4, true);
                    if (!this.IsEnabled(this.Button94))
                        this.SetControlEnabled(this.Button94, true);
                    if (!this.IsEnabled(this.Button88))
                        this.SetControlEnabled(this.Button88, true);
                    if (!this.IsEnabled(this.Button30))
                        this.SetControlEnabled(this.Button30, true);
                    if (!this.IsEnabled(this.cancelButton))
                        this.SetControlEnabled(this.cancelButton, true);
                    if (!this.IsEnabled(this.startButton7))
                        this.SetControlEnabled(this.startButton7, true);
                    if (!this.IsEnabled(this.Button107))
                        this.SetControlEnabled(this.Button107, true);
                    if (!this.IsEnabled(this.Button32))
                        this.SetControlEnabled(this.Button32, true);
                    if (!this.IsEnabled(this.closeButton))
                        this.SetControlEnabled(this.closeButton, true);
                    if (!this.IsEnabled(this.startButton))
                        this.SetControlEnabled(this.startButton, true);
                    if (!this.IsEnabled(this.Button8))
                        this.SetControlEnabled(this.Button8, true);
                    if (!this.IsEnabled(this.Button1))
                        this.SetControlEnabled(this.Button1, true);
                    if (!this.IsEnabled(this.cancelButton8))
                        this.SetControlEnabled(this.cancelButton8, true);
                    if (!this.IsEnabled(this.Button56))
                        this.SetControlEnabled(this.Button56, true);
                    if (!this.IsEnabled(this.Button66))
                        this.SetControlEnabled(this.Button66, true);
                    if (!this.IsEnabled(this.Button60))
                        this.SetControlEnabled(this.Button60, true);
                    if (!this.IsEnabled(this.Button29))
                        this.SetControlEnabled(this.Button29, true);
                    if (!this.IsEnabled(this.Button31))
                        this.SetControlEnabled(this.Button31, true);
                    if (!this.IsEnabled(this.Button28))
                        this.SetControlEnabled(this.Button28, true);
                    if (!this.IsEnabled(this.Button100))
                        this.SetControlEnabled(this.Button100, true);
                    if (!this.IsEnabled(this.startButton5))
                        this.SetControlEnabled(this.startButton5, true);
                    if (!this.IsEnabled(this.cancelButton7))
                        this.SetControlEnabled(this.cancelButton7, true);
                    if (!this.IsEnabled(this.Button85))
                        this.SetControlEnabled(this.Button85, true);
                    if (!this.IsEnabled(this.Button95))
                        this.SetControlEnabled(this.Button95, true);
                    if (!this.IsEnabled(this.Button96))
                        this.SetControlEnabled(this.Button96, true);
                    if (!this.IsEnabled(this.Button2))
                        this.SetControlEnabled(this.Button2, true);
                    if (!this.IsEnabled(this.Button71))
                        this.SetControlEnabled(this.Button71, true);
                    if (!this.IsEnabled(this.Button83))
                        this.SetControlEnabled(this.Button83, true);
                    if (!this.IsEnabled(this.Button97))
                        this.SetControlEnabled(this.Button97, true);
                    // These four members go through IsItemEnabled/SetItemEnabled instead of the
                    // control helpers. A new member added to this list must use the helper pair
                    // that matches its type.
                    if (!this.IsItemEnabled(this.startButton6))
                        this.SetItemEnabled(this.startButton6, true);
                    if (!this.IsItemEnabled(this.updateButton))
                        this.SetItemEnabled(this.updateButton, true);
                    if (!this.IsItemEnabled(this.RunButton))
                        this.SetItemEnabled(this.RunButton, true);
                    if (!this.IsItemEnabled(this.ToolStripButton20))
                        this.SetItemEnabled(this.ToolStripButton20, true);
                    // These three buttons still belong to the unconditional group, so they are
                    // enabled even when the early return below fires.
                    if (!this.IsEnabled(this.Button19))
                        this.SetControlEnabled(this.Button19, true);
                    if (!this.IsEnabled(this.Button77))
                        this.SetControlEnabled(this.Button77, true);
                    if (!this.IsEnabled(this.Button52))
                        this.SetControlEnabled(this.Button52, true);

                    // This check rereads both Enabled states after apc may have run. Example:
                    // actionButton and Button99 both disabled with isRunning true returns here, so
                    // the second group, including actionButton and Button99 themselves, stays
                    // disabled. If either is enabled, or isRunning is false, execution continues.
                    if (!this.IsEnabled(this.actionButton) && !this.IsEnabled(this.Button99) && this.isRunning)
                        return;

                    // The second group is enabled only when the gate above lets execution through.
                    // Moving a button above the gate makes it re-enable unconditionally.
                    if (!this.IsEnabled(this.Button9))
                        this.SetControlEnabled(this.Button9, true);
                    if (!this.IsEnabled(this.Button15))
                        this.SetControlEnabled(this.Button15, true);
                    if (!this.IsEnabled(this.startButton3))
                        this.SetControlEnabled(this.startButton3, true);
                    if (!this.IsEnabled(this.cancelButton2))
                        this.SetControlEnabled(this.cancelButton2, true);
                    // Button99 is one of the two gating buttons. Enabling it here means the next
                    // completion's checks will see it enabled and will not take the early return.
                    if (!this.IsEnabled(this.Button99))
                        this.SetControlEnabled(this.Button99, true);
                    if (!this.IsEnabled(this.Button12))
                        this.SetControlEnabled(this.Button12, true);
                    if (!this.IsEnabled(this.Button75))
                        this.SetControlEnabled(this.Button75, true);
                    if (!this.IsEnabled(this.startButton4))
                        this.SetControlEnabled(this.startButton4, true);
                    if (!this.IsEnabled(this.Button46))
                        this.SetControlEnabled(this.Button46, true);
                    if (!this.IsEnabled(this.Button73))
                        this.SetControlEnabled(this.Button73, true);
                    if (!this.IsEnabled(this.cancelButton6))
                        this.SetControlEnabled(this.cancelButton6, true);
                    if (!this.IsEnabled(this.Button16))
                        this.SetControlEnabled(this.Button16, true);
                    if (!this.IsEnabled(this.Button92))
                        this.SetControlEnabled(this.Button92, true);
                    if (!this.IsEnabled(this.Button105))
                        this.SetControlEnabled(this.Button105, true);
                    if (!this.IsEnabled(this.Button17))
                        this.SetControlEnabled(this.Button17, true);
                    if (!this.IsEnabled(this.Button74))
                        this.SetControlEnabled(this.Button74, true);
                    if (!this.IsEnabled(this.startButton2))
                        this.SetControlEnabled(this.startButton2, true);
                    // actionButton, the other gating button, is enabled last among the
                    // gate-related members. After this pass both gates read enabled.
                    if (!this.IsEnabled(this.actionButton))
                        this.SetControlEnabled(this.actionButton, true);
                    if (!this.IsEnabled(this.Button45))
                        this.SetControlEnabled(this.Button45, true);
                    if (!this.IsEnabled(this.Button18))
                        this.SetControlEnabled(this.Button18, true);
                    if (!this.IsEnabled(this.Button54))
                        this.SetControlEnabled(this.Button54, true);
                }
            }
            catch (Exception ex)
            {
                // Stopping Timer5 first keeps it from firing again after the failure.
                this.StopTimer(this.Timer5);
                // Dropping the worker reference means code that tests fifthWorker for null sees no
                // active worker.
                this.fifthWorker = null;
                // The message is built from the exception raised inside the update, not from the
                // worker's result.
                this.ShowMessage(this.GetExceptionMessage(ex));
            }
            // This return keeps the success path from falling into the error cleanup below.
            return;
        }
        // Worker-reported errors get the same three steps as the catch block: stop Timer5, clear
        // fifthWorker, then show the message.
        this.StopTimer(this.Timer5);
        this.fifthWorker = null;
        // GetError(e) is called again here to get the failure that the null check at the top
        // rejected.
        this.ShowMessage(this.GetExceptionMessage(this.GetError(e)));
    }
}
