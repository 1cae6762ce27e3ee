using System.Windows.Forms;

public partial class XmlSettingsForm : System.Windows.Forms.Form
{
    internal static System.Collections.IEnumerator EnumerateNodes(System.Xml.XmlNodeList nodes)
    {
        return nodes.GetEnumerator();
    }

    internal static object GetCurrentItem(System.Collections.IEnumerator enumerator)
    {
        return enumerator.Current;
    }

    internal static System.Xml.XmlAttributeCollection GetAttributes(System.Xml.XmlNode node)
    {
        return node.Attributes;
    }

    internal static System.Xml.XmlAttribute FindAttribute(System.Xml.XmlAttributeCollection attributes, string name)
    {
        return attributes[name];
    }

    internal static string ReadNodeValue(System.Xml.XmlNode node)
    {
        return node.Value;
    }

    internal static System.Windows.Forms.CheckedListBox.CheckedItemCollection GetCheckedItems(System.Windows.Forms.CheckedListBox listBox)
    {
        return listBox.CheckedItems;
    }

    internal static bool IsItemChecked(System.Windows.Forms.CheckedListBox.CheckedItemCollection checkedItems, object item)
    {
        return checkedItems.Contains(item);
    }

    internal static void WriteNodeValue(System.Xml.XmlNode node, string value)
    {
        node.Value = value;
    }

    internal static bool AdvanceEnumerator(System.Collections.IEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    internal static void SaveDocument(System.Xml.XmlDocument document, string path)
    {
        document.Save(path);
    }

    internal static System.Drawing.Rectangle GetItemBounds(System.Windows.Forms.ListBox listBox, int index)
    {
        return listBox.GetItemRectangle(index);
    }

    internal static System.Drawing.Point GetMousePosition()
    {
        return System.Windows.Forms.Control.MousePosition;
    }

    internal static System.Drawing.Point ToClientPoint(System.Windows.Forms.Control control, System.Drawing.Point point)
    {
        return control.PointToClient(point);
    }

    internal static string GetExceptionMessage(System.Exception exception)
    {
        return exception.Message;
    }

    internal static DialogResult ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static GroupBox CreateGroupBox()
    {
        return new GroupBox();
    }

    internal static CheckedListBox CreateCheckedListBox()
    {
        return new CheckedListBox();
    }

    internal static LinkLabel CreateLinkLabel()
    {
        return new LinkLabel();
    }

    internal static void SuspendControlLayout(Control control)
    {
        control.SuspendLayout();
    }

    internal static void SuspendLayoutOfControl(Control control)
    {
        control.SuspendLayout();
    }

    internal static System.Windows.Forms.Control.ControlCollection GetControlCollection(Control control)
    {
        return control.Controls;
    }

    internal static void AddControlToCollection(System.Windows.Forms.Control.ControlCollection controls, Control control)
    {
        controls.Add(control);
    }
}
