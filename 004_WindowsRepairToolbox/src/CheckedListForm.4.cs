/*
 * Static one-line wrappers around WinForms, System.Xml and IEnumerator members, so the rest of
 * CheckedListForm can work its checked list, XML files, mouse hit-testing and message boxes
 * through helper calls. XML is handled two ways: a forward-only XmlReader pass (create, Read, test
 * start elements, read attributes, dispose) and an XmlDocument edit (load, select nodes,
 * enumerate, change values, save).
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Drawing;

public partial class CheckedListForm : Form
{
	internal static void SetListItemChecked(CheckedListBox listBox, int index, bool isChecked)
	{
		// SetItemChecked raises the list's ItemCheck event, so handlers attached there also run
		// for changes made through this helper.
		listBox.SetItemChecked(index, isChecked);
	}

	internal static CheckedListBox.ObjectCollection GetListItems(CheckedListBox listBox)
	{
		return listBox.Items;
	}

	internal static int GetListCount(ListBox.ObjectCollection items)
	{
		return items.Count;
	}

	internal static string GetStartupPath()
	{
		return Application.StartupPath;
	}

	/// <summary>
	/// In C# concatenation a null operand counts as empty, so ConcatStrings(null, "a") returns "a"
	/// instead of throwing.
	/// </summary>
	internal static string ConcatStrings(string first, string second)
	{
		return first + second;
	}

	internal static XmlReader CreateXmlReader(string path)
	{
		return XmlReader.Create(path);
	}

	internal static bool IsXmlStartElement(XmlReader reader)
	{
		return reader.IsStartElement();
	}

	internal static string GetXmlNodeName(XmlReader reader)
	{
		return reader.Name;
	}

	/// <summary>
	/// Ordinal, case-sensitive comparison: two nulls are equal, "A" and "a" are not.
	/// </summary>
	internal static bool AreStringsEqual(string first, string second)
	{
		return first == second;
	}

	internal static string GetXmlAttributeValue(XmlReader reader, string name)
	{
		// Gives null when the current node has no attribute of that name, so callers need to check
		// before use.
		return reader[name];
	}

	internal static bool ReadXmlNode(XmlReader reader)
	{
		// Returns false at the end of the input, which ends a read loop; the reader keeps the file
		// open until DisposeObject is called on it.
		return reader.Read();
	}

	internal static void DisposeObject(IDisposable disposable)
	{
		disposable.Dispose();
	}

	internal static XmlDocument CreateXmlDocument()
	{
		return new XmlDocument();
	}

	internal static void LoadXmlDocument(XmlDocument document, string path)
	{
		// Load parses the whole file into memory; changes made with SetXmlNodeValue stay in memory
		// until SaveXmlDocument writes them to a path.
		document.Load(path);
	}

	internal static XmlNodeList SelectXmlNodes(XmlNode node, string xpath)
	{
		return node.SelectNodes(xpath);
	}

	internal static IEnumerator GetNodeEnumerator(XmlNodeList nodes)
	{
		return nodes.GetEnumerator();
	}

	internal static object GetCurrentObject(IEnumerator enumerator)
	{
		// Valid only after MoveToNextNode has returned true; before the first move, or after it
		// returns false, there is no current node.
		return enumerator.Current;
	}

	internal static XmlAttributeCollection GetXmlAttributes(XmlNode node)
	{
		return node.Attributes;
	}

	internal static XmlAttribute GetXmlAttribute(XmlAttributeCollection attributes, string name)
	{
		return attributes[name];
	}

	internal static string GetXmlNodeValue(XmlNode node)
	{
		return node.Value;
	}

	internal static CheckedListBox.CheckedItemCollection GetCheckedItems(CheckedListBox listBox)
	{
		return listBox.CheckedItems;
	}

	internal static bool ContainsCheckedItem(CheckedListBox.CheckedItemCollection items, object item)
	{
		return items.Contains(item);
	}

	internal static void SetXmlNodeValue(XmlNode node, string value)
	{
		node.Value = value;
	}

	internal static bool MoveToNextNode(IEnumerator enumerator)
	{
		return enumerator.MoveNext();
	}

	internal static void SaveXmlDocument(XmlDocument document, string path)
	{
		document.Save(path);
	}

	/// <summary>
	/// The rectangle is in the list's client coordinates, so compare it with
	/// ConvertToClientPoint(listBox, GetMousePosition()) to find the item under the cursor.
	/// </summary>
	internal static Rectangle GetListItemBounds(ListBox listBox, int index)
	{
		return listBox.GetItemRectangle(index);
	}

	internal static Point GetMousePosition()
	{
		return Control.MousePosition;
	}

	internal static Point ConvertToClientPoint(Control control, Point screenPoint)
	{
		return control.PointToClient(screenPoint);
	}

	internal static string GetExceptionMessage(Exception exception)
	{
		return exception.Message;
	}

	internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		return MessageBox.Show(text, caption, buttons, icon, defaultButton);
	}

	internal static GroupBox CreateGroupBox()
	{
		return new GroupBox();
	}

	internal static LinkLabel CreateLinkLabel()
	{
		return new LinkLabel();
	}

	internal static CheckedListBox CreateCheckedListBox()
	{
		return new CheckedListBox();
	}

	internal static void SuspendControlLayout(Control control)
	{
		control.SuspendLayout();
	}

	internal static void SuspendLayoutOfControl(Control control)
	{
		// Same SuspendLayout call as SuspendControlLayout; each has to be matched by a
		// ResumeLayout on that control or its layout stays paused.
		control.SuspendLayout();
	}

	internal static Control.ControlCollection GetControlCollection(Control control)
	{
		return control.Controls;
	}

	internal static void AddControlToCollection(Control.ControlCollection controls, Control control)
	{
		controls.Add(control);
	}
}
