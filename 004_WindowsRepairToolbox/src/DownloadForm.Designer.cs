using System.Management;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void SyncToggleButtons()
    {
        if (!GetControlEnabled(EnableToggleButton))
        {
            SetControlEnabled(EnableToggleButton, true);
        }
        if (!GetControlEnabled(age))
        {
            SetControlEnabled(age, true);
        }
    }

    private void SyncButtonStates()
    {
        Control[] buttons =
        {
            startButton6, SecondaryButton, TertiaryButton, QuaternaryButton, SaveButton,
            OpenButton, CloseButton, ResetButton, ApplyButton, BrowseButton,
            startButton7, RefreshButton, ExportButton3, ImportButton2, HelpButton,
            AddButton, RemoveButton, EditButton, MoveUpButton, MoveDownButton,
            CopyButton, PasteButton, actionButton, UndoButton, CancelButton
        };
        foreach (Control button in buttons)
        {
            if (!GetControlEnabled(button))
            {
                SetControlEnabled(button, true);
            }
        }
    }

    private void SyncToolStripStates()
    {
        ToolStripItem[] items = { BoldToolButton, ItalicToolButton, UnderlineToolButton, StrikeToolButton };
        foreach (ToolStripItem item in items)
        {
            if (!GetToolStripItemEnabled(item))
            {
                SetToolStripItemEnabled(item, true);
            }
        }
    }

    private bool MatchesWmiProperty(string name)
    {
        ManagementObjectCollection.ManagementObjectEnumerator results = GetManagementEnumerator(GetManagementObjectsFromSearcher(CreateManagementSearcher(Module.bu<string>(480357882u))));
        try
        {
            while (MoveManagementEnumerator(results))
            {
                ManagementObject os = (ManagementObject)GetManagementEnumeratorCurrent(results);
                if (!ContainsText(ToLowerText2(ObjectToString(GetManagementPropertyValue(os, Module.bv<string>(3444497228u)))), Module.bt<string>(2828446664u))
                    && !ContainsText(ToLowerText2(ObjectToString(GetManagementPropertyValue(os, Module.bs<string>(3051032913u)))), Module.bs<string>(107974195u)))
                {
                    continue;
                }

                ManagementObjectCollection.ManagementObjectEnumerator children = GetManagementEnumerator(GetRelatedManagementObjects(os, Module.bs<string>(2414572857u)));
                try
                {
                    while (MoveManagementEnumerator(children))
                    {
                        ManagementObject childobject = (ManagementObject)GetManagementEnumeratorCurrent(children);
                        ManagementObjectCollection.ManagementObjectEnumerator subchildren = GetManagementEnumerator(GetRelatedManagementObjects(childobject, Module.bv<string>(2179120190u)));
                        try
                        {
                            while (MoveManagementEnumerator(subchildren))
                            {
                                ManagementObject subchild = (ManagementObject)GetManagementEnumeratorCurrent(subchildren);
                                if (StringStartsWith(ObjectToString(GetManagementPropertyValue(subchild, Module.bu<string>(1576839375u))), name))
                                {
                                    return true;
                                }
                            }
                        }
                        finally
                        {
                            if (subchildren != null)
                            {
                                DisposeObject(subchildren);
                            }
                        }
                    }
                }
                finally
                {
                    if (children != null)
                    {
                        DisposeObject(children);
                    }
                }
            }
        }
        finally
        {
            if (results != null)
            {
                DisposeObject(results);
            }
        }

        return false;
    }
}
