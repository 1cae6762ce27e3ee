/*
 * Decides, from configuration, the operating system version and the registry, what the download
 * form should fetch and whether its requirements hold. CheckPrerequisites calls LoadServerSetting
 * over and over with different arguments and stops at the first call after which installDirectory2
 * equals the value paired with it. LoadConfig scans an XML document at a path built from the
 * startup path and fills downloadUrl and fileName for a named entry. The static version helpers
 * each read the operating system once and test its platform and major/minor numbers.
 * IsFrameworkInstalled combines a registry value check with HasMatchingRegistryValues.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Works as an ordered chain of probe-and-compare steps. Each step calls LoadServerSetting with
	/// its own argument, then reads installDirectory2 and compares it with one of a small set of
	/// recurring values. The first step that matches returns true at once, so every later
	/// LoadServerSetting call is skipped. Reordering, adding or removing steps therefore changes
	/// which settings get loaded and which one the object is left with.
	/// </summary>
	private bool CheckPrerequisites()
	{
		// installDirectory2 is read only after this call, so whatever the call leaves in it is
		// what gets compared. A value from before the call plays no part in this step.
		LoadServerSetting(Module.br<string>(4083974173u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(2939439809u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(2067262152u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(2089948828u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		// The argument here differs from the one at the start of the chain, but the comparison
		// value is the same as an earlier step's. Arguments and expected values are not
		// one-to-one, so each pair must be kept together when editing.
		LoadServerSetting(Module.br<string>(3559761032u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(791249635u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(4220337013u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(3781990772u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(2526827311u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(1755454882u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(1441242401u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(1271663850u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(3198653844u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(2989778304u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(2545535235u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(3933762710u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(1062738786u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(2435455549u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(2432101855u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(938396572u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(4127788293u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(4163700779u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(3744619871u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(1409861547u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(2923034371u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(877641346u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(2102188271u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(2466131869u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(1612826650u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(211944020u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(3514755624u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(3331931331u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(2968039779u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(2921007684u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(3080525008u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(73120940u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(494469960u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(3965828033u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(1465942905u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(3426151877u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(3513424739u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(2658968615u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(1084962903u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(1187352829u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(2691356382u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(3629116980u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(3134209875u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(1927954469u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(452243963u));
		if (StringEquals(installDirectory2, Module.bo<string>(1395587449u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(820092588u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(3238072227u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(1002255389u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(1258197739u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(1713765787u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(3338689665u));
		if (StringEquals(installDirectory2, Module.bn<string>(1959335323u)))
		{
			return true;
		}
		LoadServerSetting(Module.bp<string>(3042838113u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(979118209u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(3114307355u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bn<string>(3107683883u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.br<string>(448236242u));
		if (StringEquals(installDirectory2, Module.br<string>(848684511u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(3445364711u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		LoadServerSetting(Module.bo<string>(2495610301u));
		if (StringEquals(installDirectory2, Module.bq<string>(4209074131u)))
		{
			return true;
		}
		LoadServerSetting(Module.bq<string>(437753270u));
		if (StringEquals(installDirectory2, Module.bp<string>(1363035612u)))
		{
			return true;
		}
		// Reached only when no step matched. installDirectory2 then holds whatever the last
		// LoadServerSetting call left, not the value from before the method ran.
		return false;
	}

	/// <summary>
	/// Reads the whole document and does not stop at the first hit. When several elements match
	/// `name`, the last one wins. When none match, downloadUrl and fileName keep their previous
	/// values.
	/// </summary>
	private void LoadConfig(string name)
	{
		// The reader is created outside the try block. If creation throws, the finally block never
		// runs and there is nothing to dispose.
		XmlReader xmlReader = CreateXmlReader(ConcatStrings(GetStartupPath(), Module.br<string>(736170991u)));
		try
		{
			while (ReadXmlNode(xmlReader))
			{
				// All three conditions must hold: a start element, the expected element name, and
				// an attribute equal to `name`. The && operators short-circuit, so the attribute
				// lookups run only on start elements with that name.
				if (IsStartElement(xmlReader)
					&& StringEquals(GetXmlReaderName(xmlReader), Module.bn<string>(3755959675u))
					&& StringEquals(GetXmlReaderAttribute(xmlReader, Module.bo<string>(1630606498u)), name))
				{
					// Both fields are taken from the same element, so downloadUrl and fileName
					// always come from one matching entry.
					downloadUrl = GetXmlReaderAttribute(xmlReader, Module.bp<string>(2795160567u));
					fileName = GetXmlReaderAttribute(xmlReader, Module.bn<string>(1911253594u));
				}
			}
		}
		finally
		{
			// The null check keeps DisposeObject from being called without a reader, and the
			// finally block disposes the reader even if reading throws.
			if (xmlReader != null)
			{
				DisposeObject(xmlReader);
			}
		}
	}

	/// <summary>
	/// Despite the name, this is true only on NT with major version 5 and minor version of at least
	/// 1. For example, 5.1 and 5.2 give true, while 5.0 and 6.0 give false.
	/// </summary>
	private static bool IsWindowsXpOrLater()
	{
		OperatingSystem oSVersion = GetOperatingSystem();
		if (GetPlatformId(oSVersion) != PlatformID.Win32NT)
		{
			return false;
		}
		// Any major version other than 5 ends the check here, including newer ones such as 6 or
		// 10.
		if (GetVersionMajor(GetOsVersion(oSVersion)) != 5)
		{
			return false;
		}
		return GetVersionMinor(GetOsVersion(oSVersion)) >= 1;
	}

	/// <summary>
	/// Matches exactly NT 6.0. Version 6.1 fails the minor check, and 5.x fails the major check.
	/// </summary>
	public static bool IsWindowsVista()
	{
		OperatingSystem oSVersion = GetOperatingSystem();
		if (GetPlatformId(oSVersion) != PlatformID.Win32NT)
		{
			return false;
		}
		if (GetVersionMajor(GetOsVersion(oSVersion)) != 6)
		{
			return false;
		}
		return GetVersionMinor(GetOsVersion(oSVersion)) == 0;
	}

	/// <summary>
	/// Ignores the minor version. NT 6.0, 6.1 and 10.0 all give true, and 5.2 gives false.
	/// </summary>
	private static bool IsWindowsVistaOrLater()
	{
		OperatingSystem oSVersion = GetOperatingSystem();
		if (GetPlatformId(oSVersion) != PlatformID.Win32NT)
		{
			return false;
		}
		return GetVersionMajor(GetOsVersion(oSVersion)) >= 6;
	}

	/// <summary>
	/// Matches exactly NT 6.1. Non-NT platforms return false without reading the version numbers.
	/// </summary>
	private static bool IsWindows7()
	{
		OperatingSystem oSVersion = GetOperatingSystem();
		if (GetPlatformId(oSVersion) == PlatformID.Win32NT)
		{
			if (GetVersionMajor(GetOsVersion(oSVersion)) != 6)
			{
				return false;
			}
			return GetVersionMinor(GetOsVersion(oSVersion)) == 1;
		}
		return false;
	}

	/// <summary>
	/// Needs all three checks to pass: the key exists, one of its values equals the expected text,
	/// and HasMatchingRegistryValues reports false.
	/// </summary>
	public static bool IsFrameworkInstalled()
	{
		RegistryKey registryKey = OpenRegistrySubKey(Registry.LocalMachine, Module.bo<string>(201382232u));
		// A missing subkey means not installed, and no key is left open to dispose.
		if (registryKey == null)
		{
			return false;
		}
		// The using block disposes the key on every return below, including the early false
		// returns.
		using (registryKey)
		{
			// The value is converted to text before comparison, so a stored number is compared in
			// its string form.
			if (!StringEquals(ObjectToString(GetRegistryValue(registryKey, Module.bq<string>(3539817189u))), Module.bn<string>(1505323388u)))
			{
				return false;
			}
			// A true result from HasMatchingRegistryValues vetoes the positive result, even though
			// the first value already matched.
			if (HasMatchingRegistryValues())
			{
				return false;
			}
			return true;
		}
	}
}
