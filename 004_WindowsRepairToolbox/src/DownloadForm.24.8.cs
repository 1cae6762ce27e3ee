using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Media;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;
using BCrypt.Net;
using Ionic.Zip;
using OpenHardwareMonitor.Hardware;
using RichTextBoxPrintCtrl;

public partial class DownloadForm : Form {

    /// <summary>
    /// Runs when the main window closes. Each cleanup step has its own try/catch, so one failure
    /// shows a message and the later steps still run. The outer catch ends the process outright, so
    /// the app still exits if a message box or exit call throws.
    /// </summary>
    private void OnFormClosingCleanup(Object sender, FormClosingEventArgs e) {
        try {
            try {
                // Stops every running copy of this helper tool. An empty array means none are
                // running, and the loop does nothing.
                Process[] processes = GetProcessesNamed(Module.ResolveStatus<string>(1623320218));
                {
                    int i = 0;
                    while (i < processes.Length) {
                        KillProcess(processes[i]);
                        i++;
                    }
                }
            } catch (Exception ex) {
                ShowMessage(GetExceptionMessage(ex));
            }
            try {
                // On a 64-bit system the tool may run under a second process name. That name is
                // stopped first, then the common name is stopped on every system.
                if (Is64BitSystem()) {
                    Process[] processes64 = GetProcessesNamed(Module.ResolvePath<string>(3401333617));
                    int j = 0;
                    while (j < processes64.Length) {
                        KillProcess(processes64[j]);
                        j++;
                    }
                }
                Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(3298458125));
                int i = 0;
                while (i < processes.Length) {
                    KillProcess(processes[i]);
                    i++;
                }
            } catch (Exception ex) {
                ShowMessage(GetExceptionMessage(ex));
            }
            // The notes are saved only when a file path has been set and the file is not locked.
            // Otherwise closing discards the unsaved notes without asking.
            if (AreStringsDifferent(currentFilePath, "") && !IsFileLocked(CreateFileInfo(currentFilePath))) {
                try {
                    // This overwrites the file at the current path with the box's full rich-text
                    // content.
                    SaveRichText(logBox, currentFilePath, RichTextBoxStreamType.RichText);
                } catch (Exception ex) {
                    ShowMessage(ConcatStrings(Module.ResolveText<string>(1672595307), GetExceptionMessage(ex)));
                }
            }
            try {
                if (videoCaptureDevice != null) {
                    // Capture must be stopped before the picture is cleared. Otherwise a late
                    // frame could put an image back.
                    if (IsCaptureRunning(videoCaptureDevice) == true) {
                        StopVideoCapture(videoCaptureDevice);
                        SetPictureImage(pictureBoxChart, default(Image));
                        // This re-enables the button that is usable only while capture is stopped.
                        SetControlEnabled(buttonChartPrevious, true);
                    }
                }
            } catch (Exception ex) {
                ShowMessage(GetExceptionMessage(ex));
            }
            // This block runs only when both buttons are disabled. Helper tasks are then stopped
            // and their processes ended.
            if (!IsButtonEnabled(buttonGpuExport) && !IsButtonEnabled(startButton)) {
                // Silent mode is set before the tasks are stopped. StopRunningTasks can then check
                // it while it runs.
                IsSilentMode = true;
                StopRunningTasks();
                try {
                    // Each helper name is ended in its own try block. A name that fails does not
                    // stop the rest from being ended.
                    Process[] processes = GetProcessesNamed(Module.ResolveStatus<string>(4279298710));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(3429006404));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(2468050886));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    // This uses the same 64-bit pattern as above: the 64-bit name is stopped
                    // first, then the common name.
                    if (Is64BitSystem()) {
                        Process[] processes64 = GetProcessesNamed(Module.ResolveCaption<string>(599554536));
                        int j = 0;
                        while (j < processes64.Length) {
                            KillProcess(processes64[j]);
                            j++;
                        }
                    }
                    Process[] processes = GetProcessesNamed(Module.ResolvePath<string>(1320745121));
                    int i = 0;
                    while (i < processes.Length) {
                        KillProcess(processes[i]);
                        i++;
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(1850564291));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(3409568975));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(764629976));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolveText<string>(62173963));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolvePath<string>(2162106001));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    Process[] processes = GetProcessesNamed(Module.ResolveCaption<string>(483981597));
                    {
                        int i = 0;
                        while (i < processes.Length) {
                            KillProcess(processes[i]);
                            i++;
                        }
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    if (Is64BitSystem()) {
                        Process[] processes64 = GetProcessesNamed(Module.ResolvePath<string>(3390545149));
                        int j = 0;
                        while (j < processes64.Length) {
                            KillProcess(processes64[j]);
                            j++;
                        }
                    }
                    Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(114432055));
                    int i = 0;
                    while (i < processes.Length) {
                        KillProcess(processes[i]);
                        i++;
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
                try {
                    if (Is64BitSystem()) {
                        Process[] processes64 = GetProcessesNamed(Module.ResolveFormat<string>(1532102279));
                        int j = 0;
                        while (j < processes64.Length) {
                            KillProcess(processes64[j]);
                            j++;
                        }
                    }
                    Process[] processes = GetProcessesNamed(Module.ResolveFormat<string>(2271485905));
                    int i = 0;
                    while (i < processes.Length) {
                        KillProcess(processes[i]);
                        i++;
                    }
                } catch (Exception ex) {
                    ShowMessage(GetExceptionMessage(ex));
                }
            }
            try {
                // The hardware monitoring is closed after the tasks that may still read from it
                // have been stopped.
                CloseComputer(computer);
            } catch (Exception ex) {
                ShowMessage(GetExceptionMessage(ex));
            }
            // A checked box keeps a flag file next to the executable, and an unchecked box removes
            // it. An existing file is left as it is rather than created again.
            if (IsCheckBoxChecked(OptionFlagG)) {
                if (!FileExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3991856528)))) {
                    try {
                        CreateEmptyFile(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(882667695)));
                    } catch (Exception ex) {
                        ShowMessage(GetExceptionMessage(ex));
                    }
                }
            } else {
                // Deleting is attempted only when the file exists, so a missing file never raises
                // an error here.
                if (FileExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(864564142)))) {
                    try {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(882667695)));
                    } catch (Exception ex) {
                        ShowMessage(GetExceptionMessage(ex));
                    }
                }
            }
            // The app exits only after every cleanup step has been tried.
            ExitApplication();
        } catch (Exception) {
            // This is the last resort when cleanup itself throws: the current process is ended
            // directly.
            KillProcess(GetCurrentProcess());
        }
    }

    /// <summary>
    /// Saves the notes as rich text at a path the user chooses. The dialog is always disposed.
    /// </summary>
    private void SaveFileAs(Object sender, EventArgs e) {
        SaveFileDialog dialog = CreateSaveFileDialog();
        try {
            SetDialogFilter(dialog, Module.ResolvePath<string>(3268780081));
            // Filter index 0 is passed unchanged to the dialog.
            SetFilterIndex(dialog, 0);
            SetOverwritePrompt(dialog, true);
            if (ShowCommonDialog(dialog) == DialogResult.OK) {
                try {
                    SaveRichText(logBox, GetDialogFileName(dialog), RichTextBoxStreamType.RichText);
                    // The current path changes only after the save succeeds. On close, the notes
                    // are saved to this path.
                    currentFilePath = ObjectToText(GetDialogFileName(dialog));
                } catch (IOException ex) {
                    ShowMessageWithButtons(ConcatStrings(Module.ResolveText<string>(2808856404), GetExceptionMessage(ex)), Module.ResolveCaption<string>(3626408202), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                } catch (System.ArgumentException ex) {
                    ShowMessageWithButtons(ConcatStrings(Module.ResolveCaption<string>(3042855369), GetExceptionMessage(ex)), Module.ResolvePath<string>(3473416875), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        } finally {
            if (dialog != null)
                DisposeResource(dialog);
        }
    }

    /// <summary>
    /// Loads a rich-text file into the notes box. The current path is not changed, so on close the
    /// notes are saved to the last path set by a save.
    /// </summary>
    private void OpenFile(Object sender, EventArgs e) {
        OpenFileDialog dialog = CreateOpenFileDialog();
        try {
            SetDialogFilter(dialog, Module.ResolveStatus<string>(1105015423));
            SetFilterIndex(dialog, 0);
            if (ShowCommonDialog(dialog) == DialogResult.OK) {
                try {
                    // Loading replaces everything in the notes box.
                    LoadRichText(logBox, GetDialogFileName(dialog), RichTextBoxStreamType.RichText);
                } catch (IOException ex) {
                    ShowMessageWithButtons(ConcatStrings(Module.ResolveStatus<string>(1444996873), GetExceptionMessage(ex)), Module.ResolveText<string>(3240749555), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                } catch (System.ArgumentException ex) {
                    ShowMessageWithButtons(ConcatStrings(Module.ResolvePath<string>(3816722887), GetExceptionMessage(ex)), Module.ResolvePath<string>(3473416875), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        } finally {
            if (dialog != null)
                DisposeResource(dialog);
        }
    }

    /// <summary>
    /// Applies the size chosen from the list to the selected text. The family and style stay the
    /// same.
    /// </summary>
    private void ApplyFontSizeText(Object sender, EventArgs e) {
        try {
            // The selection font is null when the selection holds more than one font. The size is
            // then left unchanged.
            if (GetSelectionFont(logBox) != null) {
                Font font = GetSelectionFont(logBox);
                // The size must parse as a number. Text that does not parse raises an error, and
                // the catch below shows it.
                float size = ParseSingle(ObjectToText(GetComboSelectedItem(fontSizeBox)));
                SetSelectionFont(logBox, CreateFont(GetFontFamily(font), size, GetFontStyle(font)));
            }
        } catch (Exception ex) {
            ShowMessageWithCaption(ObjectToText(GetExceptionMessage(ex)), Module.ResolveFormat<string>(302345788));
        }
    }

    /// <summary>
    /// Applies the size typed into the combo box. Here the edit text is used instead of the
    /// selected item, so typed values also work.
    /// </summary>
    private void ApplyFontSizeSelection(Object sender, EventArgs e) {
        try {
            if (GetSelectionFont(logBox) != null) {
                Font font = GetSelectionFont(logBox);
                // A size that is empty, not a number, or zero or less makes parsing or font
                // creation throw. The catch below shows the error.
                float size = ParseSingle(GetComboText(fontSizeBox));
                SetSelectionFont(logBox, CreateFont(GetFontFamily(font), size, GetFontStyle(font)));
            }
        } catch (Exception ex) {
            ShowMessageWithCaption(ObjectToText(GetExceptionMessage(ex)), Module.ResolveCaption<string>(3626408202));
        }
    }

    /// <summary>
    /// Opens the font dialog with the current selection font, when there is one. The chosen font is
    /// applied to the selection only on OK.
    /// </summary>
    private void ShowFontDialog(Object sender, EventArgs e) {
        FontDialog dialog = CreateFontDialog();
        try {
            if (GetSelectionFont(logBox) != null) {
                SetDialogFont(dialog, GetSelectionFont(logBox));
            }
            if (ShowCommonDialog(dialog) == DialogResult.OK) {
                SetSelectionFont(logBox, GetDialogFont(dialog));
            }
        } finally {
            if (dialog != null)
                DisposeResource(dialog);
        }
    }

    /// <summary>
    /// Opens the colour dialog with the current selection colour. The chosen colour is applied to
    /// the selection only on OK. Any error shows a message and is not passed on.
    /// </summary>
    private void ShowColorDialog(Object sender, EventArgs e) {
        try {
            ColorDialog dialog = CreateColorDialog();
            try {
                SetDialogColor(dialog, GetSelectionColor(logBox));
                if (ShowCommonDialog(dialog) == DialogResult.OK) {
                    SetSelectionColor(logBox, GetDialogColor(dialog));
                }
            } finally {
                if (dialog != null)
                    DisposeResource(dialog);
            }
        } catch (Exception ex) {
            ShowMessageWithCaption(ObjectToText(GetExceptionMessage(ex)), Module.ResolveText<string>(3240749555));
        }
    }
}
