/*
 * Two helpers show on-disk state on a button: a 2-pixel green flat border when the target exists,
 * and the standard system look otherwise. One checks a directory, which must also not be reported
 * empty by IsEmpty; the other checks a single file.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void ApplyButtonStyle(string path, Button button)
    {
        // Because && short-circuits, IsEmpty is only called for a path that exists as a directory.
        if (Directory.Exists(path) && !IsEmpty(path))
        {
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 2;
            button.FlatAppearance.BorderColor = Color.Green;
        }
        else
        {
            button.FlatStyle = FlatStyle.Standard;
            button.FlatAppearance.BorderSize = 0;
            button.ForeColor = SystemColors.ControlText;
            // Clearing BackColor and turning UseVisualStyleBackColor back on lets the system theme
            // draw the background again.
            button.BackColor = default(Color);
            button.UseVisualStyleBackColor = true;
        }
    }

    private void RefreshButtonStyle(string path, Button button)
    {
        if (File.Exists(path))
        {
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 2;
            button.FlatAppearance.BorderColor = Color.Green;
        }
        else
        {
            button.FlatStyle = FlatStyle.Standard;
            button.FlatAppearance.BorderSize = 0;
            button.ForeColor = SystemColors.ControlText;
            button.BackColor = default(Color);
            button.UseVisualStyleBackColor = true;
        }
    }
}
