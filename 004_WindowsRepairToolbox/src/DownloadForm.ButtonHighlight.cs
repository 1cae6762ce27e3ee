/*
 * Switches a tool button between a green two-pixel flat border, when its folder holds entries or
 * its file exists, and the standard system look otherwise. Both methods share the same two styling
 * branches and differ only in the disk test.
 */
using System.Drawing;
using System.Windows.Forms;


public partial class DownloadForm : Form
{
	private void ApplyButtonTheme(string path, Button button)
	{
		// The && short-circuits, so the emptiness check runs only on a folder that exists.
		if (DirectoryExists(path) && !IsDirectoryEmpty(path))
		{
			SetButtonFlatStyle(button, FlatStyle.Flat);
			SetBorderSize(GetFlatAppearance(button), 2);
			SetBorderColor(GetFlatAppearance(button), Color.Green);
			return;
		}
		// Restores face color and visual styles, undoing an earlier highlight on the same button.
		SetButtonFlatStyle(button, FlatStyle.Standard);
		SetBorderSize(GetFlatAppearance(button), 0);
		SetBackColor(button, GetButtonFaceColor());
		SetForeColor(button, default(Color));
		SetUseVisualStyleBackColor(button, true);
	}

	private void ApplyAlternateButtonTheme(string path, Button button)
	{
		// Tests a single file rather than a folder's contents.
		if (FileExists(path))
		{
			SetButtonFlatStyle(button, FlatStyle.Flat);
			SetBorderSize(GetFlatAppearance(button), 2);
			SetBorderColor(GetFlatAppearance(button), Color.Green);
			return;
		}
		SetButtonFlatStyle(button, FlatStyle.Standard);
		SetBorderSize(GetFlatAppearance(button), 0);
		SetBackColor(button, GetButtonFaceColor());
		SetForeColor(button, default(Color));
		SetUseVisualStyleBackColor(button, true);
	}
}
