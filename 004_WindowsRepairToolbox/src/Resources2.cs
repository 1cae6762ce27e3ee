/*
 * Gives strongly typed access to bitmaps stored under the base name
 * Windows_Repair_Toolbox.Properties.Resources in this assembly. Every property goes through one
 * ResourceManager, created on first use, and passes the shared Culture value, so setting Culture
 * changes which localized variant later reads return. Each getter casts the looked-up object to
 * Bitmap, so a name that GetObject cannot find yields null.
 */
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;

[DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal class Resources2
{
    /// <summary>
    /// Assigned on the first read of Manager and returned as-is afterwards.
    /// </summary>
    private static ResourceManager resourceMan;
    /// <summary>
    /// Stays null unless Culture is set, and then ResourceManager falls back to the current UI
    /// culture.
    /// </summary>
    private static CultureInfo resourceCulture;

    /// <summary>
    /// Holds no instance state, since every member is static.
    /// </summary>
    internal Resources2()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager Manager
    {
        get
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager("Windows_Repair_Toolbox.Properties.Resources", typeof(Resources2).Assembly);
            }
            return resourceMan;
        }
    }

    /// <summary>
    /// Read on each bitmap getter call rather than captured once, so a change applies to the next
    /// lookup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }

    /// <summary>
    /// Stores nothing itself: each read performs a fresh GetObject lookup by the key string.
    /// </summary>
    internal static Bitmap SpareBitmapOne
    {
        get
        {
            return (Bitmap) Manager.GetObject("ct", resourceCulture);
        }
    }

    /// <summary>
    /// The password dialog shows this image at start-up and again on mouse-up while the text is
    /// masked.
    /// </summary>
    internal static Bitmap EyeClosedIcon
    {
        get
        {
            return (Bitmap) Manager.GetObject("ShowvisActive", resourceCulture);
        }
    }

    /// <summary>
    /// Swapped in by the password dialog only while its reveal button is held down.
    /// </summary>
    internal static Bitmap EyeOpenIcon
    {
        get
        {
            return (Bitmap) Manager.GetObject("ShowvisInactive", resourceCulture);
        }
    }

    internal static Bitmap FolderExplore
    {
        get
        {
            return (Bitmap) Manager.GetObject("folder_explore", resourceCulture);
        }
    }

    internal static Bitmap HardwareMonitor
    {
        get
        {
            return (Bitmap) Manager.GetObject("hardware_monitor", resourceCulture);
        }
    }

    internal static Bitmap Logo
    {
        get
        {
            return (Bitmap) Manager.GetObject("Logo", resourceCulture);
        }
    }

    internal static Bitmap LogoMod
    {
        get
        {
            return (Bitmap) Manager.GetObject("LogoMod", resourceCulture);
        }
    }

    internal static Bitmap OpenCmd
    {
        get
        {
            return (Bitmap) Manager.GetObject("open_cmd", resourceCulture);
        }
    }

    internal static Bitmap OpenExplorer
    {
        get
        {
            return (Bitmap) Manager.GetObject("open_explorer", resourceCulture);
        }
    }

    internal static Bitmap OpenPowershell
    {
        get
        {
            return (Bitmap) Manager.GetObject("open_powershell", resourceCulture);
        }
    }

    internal static Bitmap Serial
    {
        get
        {
            return (Bitmap) Manager.GetObject("serial", resourceCulture);
        }
    }

    /// <summary>
    /// Key strings differ from property names, as SpeedTest reads "tl_speedtest". Renaming a
    /// property leaves the loaded resource unchanged, but editing the string does not.
    /// </summary>
    internal static Bitmap SpeedTest
    {
        get
        {
            return (Bitmap) Manager.GetObject("tl_speedtest", resourceCulture);
        }
    }

    internal static Bitmap SpareBitmapEleven
    {
        get
        {
            return (Bitmap) Manager.GetObject("tm", resourceCulture);
        }
    }

    internal static Bitmap WebSearches
    {
        get
        {
            return (Bitmap) Manager.GetObject("web_searches", resourceCulture);
        }
    }
}
