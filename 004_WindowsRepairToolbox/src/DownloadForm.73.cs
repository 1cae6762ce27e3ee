/*
 * Styles a form button from the state of the item its tag names: when that check passes, the
 * button becomes flat with a 2-pixel green border, and otherwise it returns to a standard button.
 * Two methods check for a non-empty directory and two for an existing file, and each pair differs
 * only in its fallback colors.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
    private void UpdateButtonAppearance(string tag, Button button)
    {
        // Both calls must pass, so an existing but empty directory still gets the fallback look.
        if (DirectoryExists(tag) && !IsDirectoryEmpty(tag))
        {
            // BackColor and ForeColor are left untouched, so colors set by an earlier fallback
            // stay on the flat button.
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 2;
            button.FlatAppearance.BorderColor = Color.Green;
        }
        else
        {
            button.FlatStyle = FlatStyle.Standard;
            button.FlatAppearance.BorderSize = 0;
            button.BackColor = SystemColors.ButtonFace;
            button.ForeColor = Color.Empty;
            // With visual styles back on, the button draws its themed background rather than
            // BackColor.
            button.UseVisualStyleBackColor = true;
        }
    }

    private void RefreshButtonAppearance(string tag, Button button)
    {
        if (FileExists(tag))
        {
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 2;
            button.FlatAppearance.BorderColor = Color.Green;
        }
        else
        {
            button.FlatStyle = FlatStyle.Standard;
            button.FlatAppearance.BorderSize = 0;
            button.BackColor = SystemColors.ButtonFace;
            button.ForeColor = Color.Empty;
            button.UseVisualStyleBackColor = true;
        }
    }

    private void StyleButtonForState(string tag, Button button)
    {
        if (DirectoryExists(tag) && !IsDirectoryEmpty(tag))
        {
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 2;
            button.FlatAppearance.BorderColor = Color.Green;
        }
        else
        {
            button.FlatStyle = FlatStyle.Standard;
            button.FlatAppearance.BorderSize = 1;
            // Visual styles are turned off below, so this caption color becomes the visible
            // background.
            button.BackColor = SystemColors.ActiveCaption;
            button.ForeColor = SystemColors.ControlText;
            button.UseVisualStyleBackColor = false;
        }
    }

    private void ResetButtonAppearance(string tag, Button button)
    {
        // This makes the same file check as RefreshButtonAppearance, with the caption-colored
        // fallback instead.
        if (FileExists(tag))
        {
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 2;
            button.FlatAppearance.BorderColor = Color.Green;
        }
        else
        {
            button.FlatStyle = FlatStyle.Standard;
            button.FlatAppearance.BorderSize = 1;
            button.BackColor = SystemColors.ActiveCaption;
            button.ForeColor = SystemColors.ControlText;
            button.UseVisualStyleBackColor = false;
        }
    }
}
