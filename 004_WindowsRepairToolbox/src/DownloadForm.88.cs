/*
 * Looks up download settings for a given id in one of two XML files beside the executable, and
 * offers several checks of the running system: OS version, registry values, a WMI query, running
 * process names and whether a file can be opened exclusively. The two config readers write into
 * shared form fields (sourceUrl, fileName and others), which the rest of the form reads after a
 * call. HasFrameworkRegistryEntry and HasInstalledComponent both defer to HasRegistryMarker and
 * report true only when that marker check is false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using Microsoft.Win32;
using System.Linq;
using System.Management;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Scans every start element and never breaks, so when several matching elements carry the same
    /// id, the attributes of the last one win. With no match, the fields keep their previous
    /// values, and a matching element that lacks an attribute sets that field to null.
    /// </summary>
    private void ReadPrimaryConfig(string id)
    {
        string nodeName = null;
        System.Xml.XmlReader reader = System.Xml.XmlReader.Create(GetStartupPath() + Module.ResolveText<string>(2165606548u));
        try
        {
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    nodeName = reader.Name;
                    if (nodeName == Module.ResolveStatus<string>(3703992777u))
                    {
                        if (reader.GetAttribute(Module.ResolveStatus<string>(2856495810u)) == id)
                        {
                            sourceUrl = reader.GetAttribute(Module.ResolveCaption<string>(2234215936u));
                            fileName = reader.GetAttribute(Module.ResolvePath<string>(4148622047u));
                            fileName2 = reader.GetAttribute(Module.ResolvePath<string>(4087739513u));
                            FourthConfigValue = reader.GetAttribute(Module.ResolvePath<string>(4026856979u));
                            FifthConfigValue = reader.GetAttribute(Module.ResolveText<string>(2439612479u));
                        }
                    }
                }
            }
        }
        finally
        {
            // Disposing in finally closes the file even when Read throws partway through malformed
            // XML.
            if (reader != null)
                ((IDisposable)reader).Dispose();
        }
    }

    /// <summary>
    /// Uses the same element name and file-name attribute key as ReadPrimaryConfig but a different
    /// file and id attribute. Only sourceUrl and fileName are set, so the other three fields keep
    /// whatever an earlier primary read left there.
    /// </summary>
    private void ReadSecondaryConfig(string id)
    {
        string nodeName = null;
        System.Xml.XmlReader reader = System.Xml.XmlReader.Create(GetStartupPath() + Module.ResolvePath<string>(66743620u));
        try
        {
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    nodeName = reader.Name;
                    if (nodeName == Module.ResolveStatus<string>(3703992777u))
                    {
                        if (reader.GetAttribute(Module.ResolveCaption<string>(388290631u)) == id)
                        {
                            sourceUrl = reader.GetAttribute(Module.ResolveText<string>(437535357u));
                            fileName = reader.GetAttribute(Module.ResolvePath<string>(4148622047u));
                        }
                    }
                }
            }
        }
        finally
        {
            if (reader != null)
                ((IDisposable)reader).Dispose();
        }
    }

    // Check for the current version of Windows

    private static bool IsWindowsXp()
    {
        var os = Environment.OSVersion;
        // True for versions 5.1 and 5.2 but false for 5.0.
        if (os.Platform == PlatformID.Win32NT)
            if (os.Version.Major == 5)
                return os.Version.Minor >= 1;
        return false;
    }

    private static bool IsWindowsVista()
    {
        var os = Environment.OSVersion;
        if (os.Platform == PlatformID.Win32NT)
            if (os.Version.Major == 6)
                return os.Version.Minor == 0;
        return false;
    }

    private static bool IsWindowsVistaOrLater()
    {
        var os = Environment.OSVersion;
        // Any major version of 6 or higher counts, so both 6.1 and 10.0 return true.
        if (os.Platform == PlatformID.Win32NT)
            return os.Version.Major >= 6;
        return false;
    }

    private static bool IsWindows7()
    {
        var os = Environment.OSVersion;
        if (os.Platform == PlatformID.Win32NT)
            if (os.Version.Major == 6)
                return os.Version.Minor == 1;
        return false;
    }

    private static bool HasFrameworkRegistryEntry()
    {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Module.ResolveStatus<string>(2626565966u)))
        if (key != null)
        {
            // The value must match the expected text exactly. Even then, a true HasRegistryMarker
            // turns the result into false.
            if (ObjectToText(key.GetValue(Module.ResolvePath<string>(371156290u))) == Module.ResolveStatus<string>(3124254851u))
            {
                if (HasRegistryMarker())
                    return false;
                return true;
            }
        }
        return false;
    }

    private static bool IsWindows8OrLater()
    {
        var os = Environment.OSVersion;
        if (os.Platform == PlatformID.Win32NT)
            if (os.Version.Major == 6)
                return os.Version.Minor >= 2;
        return false;
    }

    private static bool HasInstalledComponent()
    {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Module.ResolveText<string>(2695792890u)))
        if (key != null)
        {
            // Same shape as HasFrameworkRegistryEntry but with its own key, value name and
            // expected text. A match counts only when HasRegistryMarker is false.
            if (ObjectToText(key.GetValue(Module.ResolveFormat<string>(793312703u))) == Module.ResolveCaption<string>(1552207598u))
            {
                if (!HasRegistryMarker())
                    return true;
                return false;
            }
        }
        return false;
    }

    private static bool HasRegistryMarker()
    {
        // All four conditions must hold: the key opens, both ReadRegistryValue checks pass, and
        // both values read from this key match their expected text. The second ReadRegistryValue
        // check names the same subkey that is opened here.
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Module.ResolveFormat<string>(1366057933u)))
        if (key != null
            && ReadRegistryValue(Module.ResolveFormat<string>(867683628u), Module.ResolvePath<string>(4151370696u), Module.ResolveCaption<string>(3812420116u))
            && ReadRegistryValue(Module.ResolveStatus<string>(3924095989u), Module.ResolveFormat<string>(1366057933u), Module.ResolveText<string>(2491052241u)))
        {
            object firstValue = key.GetValue(Module.ResolvePath<string>(523362625u));
            object secondValue = key.GetValue(Module.ResolvePath<string>(3113618969u));
            if (ObjectToText(firstValue) == Module.ResolveCaption<string>(419283780u)
                && ObjectToText(secondValue) == Module.ResolveText<string>(198162067u))
                return true;
        }
        return false;
    }

    private static string GetFirstWmiValue()
    {
        string value = String.Empty;
        // Only the first WMI result is read. An empty result set leaves the returned value as
        // String.Empty.
        foreach (ManagementObject item in new ManagementObjectSearcher(Module.ResolveStatus<string>(414229883u)).Get())
        {
            value = ObjectToText(item[Module.ResolveText<string>(3466370921u)]);
            break;
        }
        return value;
    }

    private static bool IsProcessRunning(string name)
    {
        Process[] processes = Process.GetProcesses();
        for (int i = 0; i < processes.Length; i++)
        {
            // Contains is a case-sensitive ordinal substring test, so a name of "note" matches a
            // process called "notepad" but not "Notepad".
            if (processes[i].ProcessName.Contains(name))
                return true;
        }
        return false;
    }

    protected virtual bool IsFileLocked(FileInfo file)
    {
        try
        {
            // Opening with FileShare.None fails while any other handle holds the file, and the
            // catch turns that failure into true. Exceptions other than IOException are not caught
            // and propagate to the caller.
            using (FileStream fs = new FileStream(file.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, FileShare.None))
            {
                fs.Close();
            } return false;
        }
        catch (IOException)
        {
            //the file is unavailable because it is:
            //still being written to
            //or being processed by another thread
            //or does not exist(has already been processed)
            return true;
        }
    }
}
