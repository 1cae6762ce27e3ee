/*
 * Four routines each walk a fixed group of button fields on the AppConfig form. For each button
 * they call SetEnabled, or SetToolStripItemEnabled for toolbar items, with true only after
 * IsControlEnabled or IsToolStripItemEnabled reports it as off. The groups do not overlap and
 * together cover all 53 button fields declared here: 22 in RefreshOptionButtons, 2 in
 * RefreshSecondaryButtons, 25 in RefreshPrimaryButtons and 4 ToolStripButtons in
 * RefreshToolBarButtons. The routines share no state besides these fields, return nothing and
 * never call one another, so the caller decides which groups to turn on and in what order.
 */
using System.Windows.Forms;

public partial class AppConfig : System.Windows.Forms.Form
{
    /// <summary>
    /// Every Button field from here to ActionButton41, and again from ActionButton422 on, is passed
    /// to exactly one of the three Button routines below. A new Button added to the form must also
    /// be added to one of those groups, or none of these routines will ever touch it.
    /// </summary>
    private System.Windows.Forms.Button ActionButton01;
    private System.Windows.Forms.Button startButton3;
    private System.Windows.Forms.Button startButton4;
    private System.Windows.Forms.Button ActionButton04;
    private System.Windows.Forms.Button ActionButton05;
    private System.Windows.Forms.Button ActionButton06;
    private System.Windows.Forms.Button ActionButton07;
    private System.Windows.Forms.Button ActionButton08;
    private System.Windows.Forms.Button ActionButton09;
    private System.Windows.Forms.Button runButton;
    private System.Windows.Forms.Button ActionButton11;
    private System.Windows.Forms.Button ActionButton12;
    private System.Windows.Forms.Button ActionButton13;
    private System.Windows.Forms.Button ActionButton14;
    private System.Windows.Forms.Button ActionButton15;
    private System.Windows.Forms.Button ActionButton16;
    private System.Windows.Forms.Button ActionButton17;
    private System.Windows.Forms.Button ActionButton18;
    private System.Windows.Forms.Button ActionButton19;
    private System.Windows.Forms.Button ActionButton20;
    private System.Windows.Forms.Button ActionButton21;
    private System.Windows.Forms.Button ActionButton22;
    private System.Windows.Forms.Button ActionButton23;
    private System.Windows.Forms.Button ActionButton082;
    private System.Windows.Forms.Button ActionButton25;
    private System.Windows.Forms.Button ActionButton26;
    private System.Windows.Forms.Button ActionButton272;
    private System.Windows.Forms.Button ActionButton28;
    private System.Windows.Forms.Button ActionButton292;
    private System.Windows.Forms.Button startButton6;
    private System.Windows.Forms.Button closeButton5;
    private System.Windows.Forms.Button ActionButton32;
    private System.Windows.Forms.Button ActionButton33;
    private System.Windows.Forms.Button ActionButton34;
    private System.Windows.Forms.Button ActionButton35;
    private System.Windows.Forms.Button ActionButton36;
    private System.Windows.Forms.Button downloadButton2;
    private System.Windows.Forms.Button ActionButton382;
    private System.Windows.Forms.Button ActionButton39;
    private System.Windows.Forms.Button startButton10;
    private System.Windows.Forms.Button ActionButton41;
    /// <summary>
    /// These four are ToolStripButtons, which derive from ToolStripItem rather than Control. They
    /// are handled with their own helper pair in RefreshToolBarButtons instead of the one the
    /// Button routines use.
    /// </summary>
    private System.Windows.Forms.ToolStripButton ToolBarButton01;
    private System.Windows.Forms.ToolStripButton ToolBarButton02;
    private System.Windows.Forms.ToolStripButton ToolBarButton03;
    private System.Windows.Forms.ToolStripButton launchButton;
    /// <summary>
    /// ActionButton422 and ActionButton43 make up the whole secondary group. Of the six Buttons
    /// declared after them, ActionButton49 goes to the primary group and the other five go to the
    /// option group.
    /// </summary>
    private System.Windows.Forms.Button ActionButton422;
    private System.Windows.Forms.Button ActionButton43;
    private System.Windows.Forms.Button cancelButton4;
    private System.Windows.Forms.Button startButton;
    private System.Windows.Forms.Button cancelButton6;
    private System.Windows.Forms.Button closeButton3;
    private System.Windows.Forms.Button cancelButton10;
    private System.Windows.Forms.Button ActionButton49;

    /// <summary>
    /// Visits 22 buttons. It starts with startButton10, although that field is declared later, and
    /// then follows roughly the declaration order. Start, close, cancel, download and ActionButton
    /// names all share this group, so a field's group cannot be told from its name.
    /// </summary>
    private void RefreshOptionButtons()
    {
        // Every block follows this rule: SetEnabled is reached only when the check returns false.
        // A button that is already reported as on is skipped, so this routine can only turn
        // buttons on and never off. For example, if startButton10 reports off and startButton3
        // reports on, only startButton10 is passed to SetEnabled.
        if (!IsControlEnabled(startButton10))
        {
            SetEnabled(startButton10, true);
        }

        if (!IsControlEnabled(startButton3))
        {
            SetEnabled(startButton3, true);
        }

        if (!IsControlEnabled(ActionButton01))
        {
            SetEnabled(ActionButton01, true);
        }

        if (!IsControlEnabled(startButton4))
        {
            SetEnabled(startButton4, true);
        }

        if (!IsControlEnabled(ActionButton04))
        {
            SetEnabled(ActionButton04, true);
        }

        if (!IsControlEnabled(ActionButton05))
        {
            SetEnabled(ActionButton05, true);
        }

        if (!IsControlEnabled(ActionButton06))
        {
            SetEnabled(ActionButton06, true);
        }

        if (!IsControlEnabled(ActionButton07))
        {
            SetEnabled(ActionButton07, true);
        }

        if (!IsControlEnabled(ActionButton08))
        {
            SetEnabled(ActionButton08, true);
        }

        if (!IsControlEnabled(ActionButton09))
        {
            SetEnabled(ActionButton09, true);
        }

        // ActionButton082 and ActionButton292 belong to this group, even though most other
        // ActionButton fields numbered above 10 are in the primary group.
        if (!IsControlEnabled(ActionButton082))
        {
            SetEnabled(ActionButton082, true);
        }

        if (!IsControlEnabled(ActionButton292))
        {
            SetEnabled(ActionButton292, true);
        }

        if (!IsControlEnabled(startButton6))
        {
            SetEnabled(startButton6, true);
        }

        if (!IsControlEnabled(closeButton5))
        {
            SetEnabled(closeButton5, true);
        }

        if (!IsControlEnabled(downloadButton2))
        {
            SetEnabled(downloadButton2, true);
        }

        if (!IsControlEnabled(ActionButton39))
        {
            SetEnabled(ActionButton39, true);
        }

        if (!IsControlEnabled(ActionButton41))
        {
            SetEnabled(ActionButton41, true);
        }

        // These last five are the Buttons declared after the secondary pair, apart from
        // ActionButton49, which sits among them but is handled by RefreshPrimaryButtons.
        if (!IsControlEnabled(cancelButton4))
        {
            SetEnabled(cancelButton4, true);
        }

        if (!IsControlEnabled(startButton))
        {
            SetEnabled(startButton, true);
        }

        if (!IsControlEnabled(cancelButton6))
        {
            SetEnabled(cancelButton6, true);
        }

        if (!IsControlEnabled(closeButton3))
        {
            SetEnabled(closeButton3, true);
        }

        if (!IsControlEnabled(cancelButton10))
        {
            SetEnabled(cancelButton10, true);
        }
    }

    /// <summary>
    /// Touches only ActionButton422 and ActionButton43, so calling it leaves every other group
    /// exactly as it was.
    /// </summary>
    private void RefreshSecondaryButtons()
    {
        // Each of the two blocks is checked on its own, so one button being off does not affect
        // whether the other is set.
        if (!IsControlEnabled(ActionButton422))
        {
            SetEnabled(ActionButton422, true);
        }

        if (!IsControlEnabled(ActionButton43))
        {
            SetEnabled(ActionButton43, true);
        }
    }

    /// <summary>
    /// Visits 25 buttons: runButton, then ActionButton11 through ActionButton49. This is the
    /// largest of the four groups.
    /// </summary>
    private void RefreshPrimaryButtons()
    {
        // runButton is the only field in this group that is not named ActionButton.
        if (!IsControlEnabled(runButton))
        {
            SetEnabled(runButton, true);
        }

        if (!IsControlEnabled(ActionButton11))
        {
            SetEnabled(ActionButton11, true);
        }

        if (!IsControlEnabled(ActionButton12))
        {
            SetEnabled(ActionButton12, true);
        }

        if (!IsControlEnabled(ActionButton13))
        {
            SetEnabled(ActionButton13, true);
        }

        if (!IsControlEnabled(ActionButton14))
        {
            SetEnabled(ActionButton14, true);
        }

        if (!IsControlEnabled(ActionButton15))
        {
            SetEnabled(ActionButton15, true);
        }

        if (!IsControlEnabled(ActionButton16))
        {
            SetEnabled(ActionButton16, true);
        }

        if (!IsControlEnabled(ActionButton17))
        {
            SetEnabled(ActionButton17, true);
        }

        if (!IsControlEnabled(ActionButton18))
        {
            SetEnabled(ActionButton18, true);
        }

        if (!IsControlEnabled(ActionButton19))
        {
            SetEnabled(ActionButton19, true);
        }

        if (!IsControlEnabled(ActionButton20))
        {
            SetEnabled(ActionButton20, true);
        }

        if (!IsControlEnabled(ActionButton21))
        {
            SetEnabled(ActionButton21, true);
        }

        if (!IsControlEnabled(ActionButton22))
        {
            SetEnabled(ActionButton22, true);
        }

        if (!IsControlEnabled(ActionButton23))
        {
            SetEnabled(ActionButton23, true);
        }

        // The sequence jumps from ActionButton23 to ActionButton25 because the field declared in
        // between, ActionButton082, belongs to the option group. Later gaps, such as between
        // ActionButton28 and ActionButton32, are the same kind of split.
        if (!IsControlEnabled(ActionButton25))
        {
            SetEnabled(ActionButton25, true);
        }

        if (!IsControlEnabled(ActionButton26))
        {
            SetEnabled(ActionButton26, true);
        }

        if (!IsControlEnabled(ActionButton272))
        {
            SetEnabled(ActionButton272, true);
        }

        if (!IsControlEnabled(ActionButton28))
        {
            SetEnabled(ActionButton28, true);
        }

        if (!IsControlEnabled(ActionButton32))
        {
            SetEnabled(ActionButton32, true);
        }

        if (!IsControlEnabled(ActionButton33))
        {
            SetEnabled(ActionButton33, true);
        }

        if (!IsControlEnabled(ActionButton34))
        {
            SetEnabled(ActionButton34, true);
        }

        if (!IsControlEnabled(ActionButton35))
        {
            SetEnabled(ActionButton35, true);
        }

        if (!IsControlEnabled(ActionButton36))
        {
            SetEnabled(ActionButton36, true);
        }

        if (!IsControlEnabled(ActionButton382))
        {
            SetEnabled(ActionButton382, true);
        }

        // ActionButton49 is declared at the very end of the field list but is handled here rather
        // than with the cancel and close buttons around it.
        if (!IsControlEnabled(ActionButton49))
        {
            SetEnabled(ActionButton49, true);
        }
    }

    /// <summary>
    /// Uses the ToolStripItem pair of helpers in place of the Control pair, but keeps the same
    /// rule: an item is set to true only when its check reports it as off.
    /// </summary>
    private void RefreshToolBarButtons()
    {
        if (!IsToolStripItemEnabled(ToolBarButton01))
        {
            SetToolStripItemEnabled(ToolBarButton01, true);
        }

        if (!IsToolStripItemEnabled(ToolBarButton02))
        {
            SetToolStripItemEnabled(ToolBarButton02, true);
        }

        if (!IsToolStripItemEnabled(ToolBarButton03))
        {
            SetToolStripItemEnabled(ToolBarButton03, true);
        }

        // launchButton is the only toolbar item not named ToolBarButton. It is handled last and
        // exactly like the three before it.
        if (!IsToolStripItemEnabled(launchButton))
        {
            SetToolStripItemEnabled(launchButton, true);
        }
    }
}
