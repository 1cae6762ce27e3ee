/*
 * Looks up a download entry in a language-specific XML file and classifies the running Windows
 * version. LoadSettingsFromXml2 fills the downloadUrl and fileName fields for a named folder. The
 * version checks read either the OS version object (platform, major, minor) or the CurrentVersion
 * registry string. The registry-based checks also require IsFrameworkInstalled to be false, and
 * that method tests ProductOptions values for a server product.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using Microsoft.Win32;
using System.Management;
using RichTextBoxPrintCtrl;

public partial class DownloadForm : Form
{
    public static string installPath;
    private string downloadUrl;
    private string fileName;

    private void LoadSettingsFromXml2(string target)
    {
        // The path is the startup folder plus the FolderLang setting, so "en" gives
        // "<startup>\en.xml". The loop reads the whole file, so a later matching Folder overwrites
        // an earlier one. If nothing matches, both fields keep their previous values.
        XmlReader xmlFile = CreateXmlReader(ConcatStrings(GetStartupPath(), "\\" + Settings.Default.FolderLang + ".xml"));
        try
        {
            while (ReadXmlNode(xmlFile))
            {
                // Only 'Folder' elements whose name matches the target are read
                if (IsAtStartElement(xmlFile) && StringsEqual(GetXmlNodeName(xmlFile), "Folder") && StringsEqual(GetXmlAttributeValue(xmlFile, "name"), target))
                {
                    downloadUrl = GetXmlAttributeValue(xmlFile, "text");
                    fileName = GetXmlAttributeValue(xmlFile, "translate");
                }
            }
        }
        finally
        {
            // Runs in finally so the reader is disposed even when reading throws.
            if (xmlFile != null)
                DisposeObject(xmlFile);
        }
    }


    /// <summary>
    /// Check if OS is Windows 7 (NT 6.1).
    /// </summary>
    static bool IsWindows7()
    {
	    var osVersion = GetOperatingSystem();
	    // A non-NT platform returns false before any version numbers are read.
	    if (GetPlatformId(osVersion) != System.PlatformID.Win32NT)
		    return false;

        // Version 6.1 gives true, while 6.0 or any major other than 6 gives false.
        if (GetVersionMajor(GetOsVersion(osVersion)) == 6)
            return GetVersionMinor(GetOsVersion(osVersion)) == 1;
	    return false;
    }


    public static bool HasRegistryFlag()
    {
        using (RegistryKey baseKey = OpenRegistrySubKeySimple(Registry.LocalMachine, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
        if (baseKey != null)
        {
            // The string must equal "6.1" exactly, and the server check must fail.
            if (StringsEqual(ObjectToString(GetRegistryValue(baseKey, "CurrentVersion")), "6.1") && IsFrameworkInstalled() == false)
                return true;
        }
        return false;
    }

    private static bool IsVistaOrNewer()
    {
        var osVersion = GetOperatingSystem();
	    if (GetPlatformId(osVersion) != System.PlatformID.Win32NT)
		    return false;

        // Versions 6.2 and 6.3 give true, while 6.0, 6.1 and any major other than 6 give false.
        if (GetVersionMajor(GetOsVersion(osVersion)) == 6)
            return GetVersionMinor(GetOsVersion(osVersion)) >= 2;
        return false;
    }


    static bool IsRegistryKeyPresent()
    {
        using (RegistryKey baseKey = OpenRegistrySubKeySimple(Registry.LocalMachine, "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
        if (baseKey != null)
        {
            if (StringsEqual(ObjectToString(GetRegistryValue(baseKey, "CurrentVersion")), "6.3") && IsFrameworkInstalled() == false)
                return true;
        }
        return false;
    }

    static bool IsFrameworkInstalled()
    {
        object productName = null, className = null;

        using (RegistryKey baseKey = OpenRegistrySubKeySimple(Registry.LocalMachine, "SYSTEM\\CurrentControlSet\\Control\\ProductOptions"))
        if (baseKey != null)
        {
            // Both RegistryValueExists checks must pass before the values are read; otherwise the
            // result is false.
            if (RegistryValueExists("Microsoft", "Server", "ServerNT") == true
                && RegistryValueExists("Microsoft", "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductType") == true)
            {
                productName = GetRegistryValue(baseKey, "ProductName");
                className = GetRegistryValue(baseKey, "ProductType");
                // True only when ProductName is exactly "Server" and ProductType is exactly
                // "ServerNT".
                if (StringsEqual(ObjectToString(productName), "Server") && StringsEqual(ObjectToString(className), "ServerNT"))
                    return true;
            }
        }
        return false;
    }
}
