/*
 * Thin static wrappers around WinForms controls, XML reading and writing, and message boxes; each
 * forwards to one framework member and returns its result unchanged. The XML helpers support two
 * paths: a forward-only XmlReader pass (create, test for start elements, read names and
 * attributes, advance, dispose) and an XmlDocument pass (load, select nodes by XPath, enumerate
 * them, read or set attribute values, save). None of the wrappers keeps state of its own.
 */
using Ionic.Zip;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;

public partial class CheckListForm : Form
{
    internal static void SetListItemChecked(CheckedListBox listBox, int index, bool value)
    {
        // Throws ArgumentOutOfRangeException for an index outside the item list, and raises the
        // list box's ItemCheck event.
        listBox.SetItemChecked(index, value);
    }

    internal static CheckedListBox.ObjectCollection GetListItems(CheckedListBox listBox)
    {
        return listBox.Items;
    }

    internal static int GetListItemCount(ListBox.ObjectCollection items)
    {
        return items.Count;
    }

    internal static string GetStartupPath()
    {
        return Application.StartupPath;
    }

    internal static string ConcatStrings(string first, string second)
    {
        // A null operand is treated as an empty string, so the result is never null.
        return first + second;
    }

    internal static XmlReader CreateXmlReader(string path)
    {
        // The returned reader has read nothing yet and holds the file open until it is passed to
        // DisposeResource.
        return XmlReader.Create(path);
    }

    internal static bool IsAtStartElement(XmlReader reader)
    {
        // Moves the reader past whitespace, comments and processing instructions to the next
        // content node before testing it.
        return reader.IsStartElement();
    }

    internal static string GetReaderNodeName(XmlReader reader)
    {
        return reader.Name;
    }

    /// <summary>
    /// Compares by ordinal value, so case matters; two nulls count as equal.
    /// </summary>
    internal static bool AreStringsEqual(string first, string second)
    {
        return first == second;
    }

    internal static string GetReaderAttribute(XmlReader reader, string name)
    {
        // Yields null when the current element has no attribute of that name.
        return reader[name];
    }

    internal static bool ReadNextNode(XmlReader reader)
    {
        // Returns false once the end of the input is reached.
        return reader.Read();
    }

    internal static void DisposeResource(IDisposable resource)
    {
        resource.Dispose();
    }

    internal static XmlDocument CreateXmlDocument()
    {
        return new XmlDocument();
    }

    internal static void LoadXmlDocument(XmlDocument document, string path)
    {
        document.Load(path);
    }

    internal static XmlNodeList SelectXmlNodes(XmlNode node, string xpath)
    {
        // Throws XPathException for an invalid expression; a valid expression with no matches
        // gives an empty list.
        return node.SelectNodes(xpath);
    }

    internal static System.Collections.IEnumerator GetNodeListEnumerator(XmlNodeList nodes)
    {
        return nodes.GetEnumerator();
    }

    internal static object GetEnumeratorCurrent(System.Collections.IEnumerator enumerator)
    {
        // Valid only after MoveEnumeratorNext has returned true.
        return enumerator.Current;
    }

    internal static XmlAttributeCollection GetNodeAttributes(XmlNode node)
    {
        // Null for nodes that are not elements.
        return node.Attributes;
    }

    internal static XmlAttribute GetAttributeByName(XmlAttributeCollection attributes, string name)
    {
        // Null when no attribute has that name.
        return attributes[name];
    }

    internal static string GetNodeValue(XmlNode node)
    {
        // Null for element nodes; an attribute yields its text.
        return node.Value;
    }

    internal static CheckedListBox.CheckedItemCollection GetCheckedItems(CheckedListBox listBox)
    {
        return listBox.CheckedItems;
    }

    internal static bool ContainsCheckedItem(CheckedListBox.CheckedItemCollection checkedItems, object item)
    {
        return checkedItems.Contains(item);
    }

    internal static void SetNodeValue(XmlNode node, string value)
    {
        node.Value = value;
    }

    internal static bool MoveEnumeratorNext(System.Collections.IEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    internal static void SaveXmlDocument(XmlDocument document, string path)
    {
        // Replaces any existing file at the path.
        document.Save(path);
    }

    internal static Rectangle GetItemBounds(ListBox listBox, int index)
    {
        // The rectangle is in the list box's client coordinates.
        return listBox.GetItemRectangle(index);
    }

    internal static Point GetMousePosition()
    {
        // Screen coordinates; convert them with ToClientPoint before comparing with GetItemBounds.
        return Control.MousePosition;
    }

    internal static Point ToClientPoint(Control control, Point point)
    {
        return control.PointToClient(point);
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
        // Layout stays suspended until ResumeLayout is called on the same control.
        control.SuspendLayout();
    }

    internal static void SuspendContainerLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static Control.ControlCollection GetControlCollection(Control control)
    {
        return control.Controls;
    }

    internal static void AddControlToCollection(Control.ControlCollection controls, Control control)
    {
        // The collection's owner becomes the control's parent.
        controls.Add(control);
    }
}
