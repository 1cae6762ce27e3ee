using System.Windows.Forms;
using System.Xml;

/// <summary>
/// The program's settings file beside it, as the start-up, UpdateForm and CheckedListForm read it:
/// setting elements, each with the setting's name and its value as attributes.
/// </summary>
public partial class DownloadForm : Form
{
	/// <summary>
	/// The value that the last LoadGlobalSetting call found.
	/// </summary>
	public static string settingValue;

	/// <summary>
	/// Leaves the value of the named setting in settingValue, in place of the last one. The whole
	/// file is scanned, so of two elements with the same name the later one counts; a name that the
	/// file does not hold leaves "". A missing or malformed file throws to the caller.
	/// </summary>
	public static void LoadGlobalSetting(string name)
	{
		settingValue = "";
		using (XmlReader reader = XmlReader.Create(Application.StartupPath + Module.bs<string>(461945573u)))
		{
			while (reader.Read())
			{
				if (reader.IsStartElement() && reader.Name == Module.bs<string>(1056635232u) && reader[Module.bt<string>(458957236u)] == name)
				{
					settingValue = reader[Module.bv<string>(45277806u)];
				}
			}
		}
	}

	/// <summary>
	/// Writes the value into every setting element of that name and saves the file. No element is
	/// created: a name that the file does not hold changes nothing.
	/// </summary>
	public static void UpdateXmlNodes(string name, string value)
	{
		XmlDocument document = new XmlDocument();
		document.Load(Application.StartupPath + Module.bs<string>(461945573u));
		foreach (XmlNode node in document.GetElementsByTagName(Module.bs<string>(1056635232u)))
		{
			XmlAttribute key = node.Attributes[Module.bt<string>(458957236u)];
			if (key != null && key.Value == name)
			{
				node.Attributes[Module.bv<string>(45277806u)].Value = value;
			}
		}
		document.Save(Application.StartupPath + Module.bs<string>(461945573u));
	}

	public static void UpdateXmlNode(string name, string value) => UpdateXmlNodes(name, value);
}
