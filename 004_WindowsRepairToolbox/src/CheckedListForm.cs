/*
 * A Windows Forms dialog holds nine checked lists in group boxes and twenty link labels. It offers
 * two private routines that set every item of all nine lists to checked or to unchecked. Both read
 * each list's item count through GetListCount and GetListItems and change one entry at a time
 * through SetListItemChecked. The constructor builds the controls through InitializeComponent, so
 * both routines rely on it having run first.
 */
using System.Windows.Forms;

public partial class CheckedListForm : Form
{
	/// <summary>
	/// Container for designer-managed components; it starts as null.
	/// </summary>
	private System.ComponentModel.IContainer components = null;
	private GroupBox AppearanceGroup;
	private GroupBox ToolbarGroup;
	private GroupBox FilterGroup;
	private GroupBox ExportGroup;
	private GroupBox ColumnGroup;

	private GroupBox ShortcutGroup;

	private GroupBox ThemeGroup;

	private GroupBox PluginGroup;

	private GroupBox ProfileGroup;

	/// <summary>
	/// These nine checked lists are what CheckAll and UncheckAll walk, each by item index from zero
	/// up to its count.
	/// </summary>
	private CheckedListBox AppearanceOptions;

	private CheckedListBox SecondOptionBox;

	private CheckedListBox FilterOptions;

	private CheckedListBox ExportOptions;

	private CheckedListBox ColumnOptions;

	private CheckedListBox SenaryList;

	private CheckedListBox SeptenaryList;

	private CheckedListBox EighthOptionBox;

	private CheckedListBox NinthOptionBox;

	private LinkLabel SettingsLink01;

	private LinkLabel SettingsLink02;

	private LinkLabel SettingsLink03;

	private LinkLabel SettingsLink04;

	private LinkLabel SettingsLink05;

	private LinkLabel SettingsLink06;

	private LinkLabel SettingsLink07;

	private LinkLabel SettingsLink08;

	private LinkLabel SettingsLink09;

	private LinkLabel SettingsLink10;

	private LinkLabel SettingsLink11;

	private LinkLabel SettingsLink12;

	private LinkLabel SettingsLink13;

	private LinkLabel SettingsLink14;

	private LinkLabel SettingsLink15;

	private LinkLabel SettingsLink16;

	private LinkLabel SettingsLink17;

	private LinkLabel SettingsLink18;

	private LinkLabel SettingsLink19;

	private LinkLabel SettingsLink20;

	/// <summary>
	/// The list fields get no value where they are declared, so CheckAll and UncheckAll need the
	/// form built here before they run.
	/// </summary>
	public CheckedListForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Runs one loop per list, in field order, setting the item at index num of that list to
	/// checked. For a list with three items the calls go to indices 0, 1 and 2, then the next list
	/// begins; an empty list gets no call at all.
	/// </summary>
	private void CheckAll()
	{
		// The bound is read again on every pass rather than stored once, so the loop follows the
		// list's count as it stands at each step.
		for (int num = 0; num < GetListCount(GetListItems(AppearanceOptions)); num++)
		{
			SetListItemChecked(AppearanceOptions, num, true);
		}
		for (int num2 = 0; num2 < GetListCount(GetListItems(SecondOptionBox)); num2++)
		{
			SetListItemChecked(SecondOptionBox, num2, true);
		}
		for (int num3 = 0; num3 < GetListCount(GetListItems(FilterOptions)); num3++)
		{
			SetListItemChecked(FilterOptions, num3, true);
		}
		for (int num4 = 0; num4 < GetListCount(GetListItems(FilterOptions)); num4++)
		{
			SetListItemChecked(FilterOptions, num4, true);
		}
		for (int num5 = 0; num5 < GetListCount(GetListItems(ExportOptions)); num5++)
		{
			SetListItemChecked(ExportOptions, num5, true);
		}
		for (int num6 = 0; num6 < GetListCount(GetListItems(ColumnOptions)); num6++)
		{
			SetListItemChecked(ColumnOptions, num6, true);
		}
		for (int num7 = 0; num7 < GetListCount(GetListItems(SenaryList)); num7++)
		{
			SetListItemChecked(SenaryList, num7, true);
		}
		for (int num8 = 0; num8 < GetListCount(GetListItems(SeptenaryList)); num8++)
		{
			SetListItemChecked(SeptenaryList, num8, true);
		}
		for (int num9 = 0; num9 < GetListCount(GetListItems(EighthOptionBox)); num9++)
		{
			SetListItemChecked(EighthOptionBox, num9, true);
		}
		for (int num10 = 0; num10 < GetListCount(GetListItems(NinthOptionBox)); num10++)
		{
			SetListItemChecked(NinthOptionBox, num10, true);
		}
	}

	/// <summary>
	/// Mirrors CheckAll over the same lists in the same order, passing false instead of true; items
	/// that are already unchecked are simply set again.
	/// </summary>
	private void UncheckAll()
	{
		for (int num = 0; num < GetListCount(GetListItems(AppearanceOptions)); num++)
		{
			SetListItemChecked(AppearanceOptions, num, false);
		}
		for (int num2 = 0; num2 < GetListCount(GetListItems(SecondOptionBox)); num2++)
		{
			SetListItemChecked(SecondOptionBox, num2, false);
		}
		for (int num3 = 0; num3 < GetListCount(GetListItems(FilterOptions)); num3++)
		{
			SetListItemChecked(FilterOptions, num3, false);
		}
		for (int num4 = 0; num4 < GetListCount(GetListItems(FilterOptions)); num4++)
		{
			SetListItemChecked(FilterOptions, num4, false);
		}
		for (int num5 = 0; num5 < GetListCount(GetListItems(ExportOptions)); num5++)
		{
			SetListItemChecked(ExportOptions, num5, false);
		}
		for (int num6 = 0; num6 < GetListCount(GetListItems(ColumnOptions)); num6++)
		{
			SetListItemChecked(ColumnOptions, num6, false);
		}
		for (int num7 = 0; num7 < GetListCount(GetListItems(SenaryList)); num7++)
		{
			SetListItemChecked(SenaryList, num7, false);
		}
		for (int num8 = 0; num8 < GetListCount(GetListItems(SeptenaryList)); num8++)
		{
			SetListItemChecked(SeptenaryList, num8, false);
		}
		for (int num9 = 0; num9 < GetListCount(GetListItems(EighthOptionBox)); num9++)
		{
			SetListItemChecked(EighthOptionBox, num9, false);
		}
		for (int num10 = 0; num10 < GetListCount(GetListItems(NinthOptionBox)); num10++)
		{
			// This is the last list; after its loop every item in all nine lists has been set to
			// unchecked.
			SetListItemChecked(NinthOptionBox, num10, false);
		}
	}
}
