using System;
using System.Windows.Forms;

public partial class XmlSettingsForm : Form
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                DisposeResource(components);
            }
        }
        base.Dispose(disposing);
    }

    private System.Windows.Forms.CheckedListBox TopLeftList;
    private System.Windows.Forms.CheckedListBox TopMiddleList;
    private System.Windows.Forms.CheckedListBox TopRightList;
    private System.Windows.Forms.CheckedListBox MiddleRightList;
    private System.Windows.Forms.CheckedListBox MiddleCenterList;
    private System.Windows.Forms.CheckedListBox MiddleLeftList;
    private System.Windows.Forms.CheckedListBox BottomRightList;
    private System.Windows.Forms.CheckedListBox BottomCenterList;
    private System.Windows.Forms.CheckedListBox BottomLeftList;


    private void ToggleListOne(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;


        while (i < TopLeftList.Items.Count)
        {
            if (GetItemBounds(TopLeftList, i).Contains(ToClientPoint(TopLeftList, GetMousePosition())))
            {
                // your mouse is over the item
                state = TopLeftList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        TopLeftList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        TopLeftList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListTwo(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;

        while (i < TopMiddleList.Items.Count)
        {
            if (GetItemBounds(TopMiddleList, i).Contains(ToClientPoint(TopMiddleList, GetMousePosition())))
            {
                state = TopMiddleList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        TopMiddleList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        TopMiddleList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListThree(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;

        while (i < TopRightList.Items.Count)
        {
            if (GetItemBounds(TopRightList, i).Contains(ToClientPoint(TopRightList, GetMousePosition())))
            {
                state = TopRightList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        TopRightList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        TopRightList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListNine(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;


        while (i < BottomLeftList.Items.Count)
        {
            if (GetItemBounds(BottomLeftList, i).Contains(ToClientPoint(BottomLeftList, GetMousePosition())))
            {
                state = BottomLeftList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        BottomLeftList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        BottomLeftList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListFour(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;

        while (i < MiddleRightList.Items.Count)
        {
            if (GetItemBounds(MiddleRightList, i).Contains(ToClientPoint(MiddleRightList, GetMousePosition())))
            {
                state = MiddleRightList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        MiddleRightList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        MiddleRightList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListFive(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;

        while (i < MiddleCenterList.Items.Count)
        {
            if (GetItemBounds(MiddleCenterList, i).Contains(ToClientPoint(MiddleCenterList, GetMousePosition())))
            {
                state = MiddleCenterList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        MiddleCenterList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        MiddleCenterList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListSix(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;


        while (i < MiddleLeftList.Items.Count)
        {
            if (GetItemBounds(MiddleLeftList, i).Contains(ToClientPoint(MiddleLeftList, GetMousePosition())))
            {
                state = MiddleLeftList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        MiddleLeftList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        MiddleLeftList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListSeven(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;


        while (i < BottomRightList.Items.Count)
        {
            if (GetItemBounds(BottomRightList, i).Contains(ToClientPoint(BottomRightList, GetMousePosition())))
            {
                state = BottomRightList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        BottomRightList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        BottomRightList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void ToggleListEight(object sender, EventArgs e)
    {
        CheckState state;
        int i = 0;


        while (i < BottomCenterList.Items.Count)
        {
            if (GetItemBounds(BottomCenterList, i).Contains(ToClientPoint(BottomCenterList, GetMousePosition())))
            {
                state = BottomCenterList.GetItemCheckState(i);

                switch (state)
                {
                    case CheckState.Checked:
                        BottomCenterList.SetItemCheckState(i, CheckState.Unchecked);
                        break;
                    default:
                        BottomCenterList.SetItemCheckState(i, CheckState.Checked);
                        break;
                }
            }

            i++;
        }
    }

    private void OnFirstLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            CheckAllItems();
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnSecondLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            UncheckAllItems();
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnActionClicked(object sender, EventArgs e)
    {
        try
        {
            LoadOptionsFromXml();
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnFormClosingSafely(object sender, FormClosingEventArgs e)
    {
        try
        {
            ApplyXmlChanges();
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
}
