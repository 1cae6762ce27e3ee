/*
 * The texts and file names that the toolbox window (AppConfig) takes from the program's
 * resources rather than through Module: Resources.Su_N and its named texts (AppConfig.StartButton7DownloadRoutine, AppConfig.InstallButtonDownload and AppConfig.RepairKeepOpenAndAutoStartSteps,
 * which import them as Windows_Repair_Toolbox.Properties / My.Resources; the program's one class
 * Resources holds them) and MyResources.Strings.ID_N (AppConfig.StartButton10And3Downloads). No file held them: written
 * from their callers, in the style of the program's other resource classes. Their values are
 * placeholders, each its own name in angle brackets (Resources/Windows_Repair_Toolbox.Properties.Resources.resx,
 * the base name that Windows_Repair_Toolbox/Properties/Resources.Designer.cs gives).
 */
using System.ComponentModel;
using System.Globalization;

internal partial class Resources
{
    private static System.Resources.ResourceManager toolboxResourceMan;
    private static CultureInfo toolboxResourceCulture;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static System.Resources.ResourceManager ToolboxResourceManager
    {
        get
        {
            if (toolboxResourceMan == null)
            {
                toolboxResourceMan = new System.Resources.ResourceManager("Windows_Repair_Toolbox.Properties.Resources", typeof(Resources).Assembly);
            }
            return toolboxResourceMan;
        }
    }

    internal static string Su_1 => ToolboxResourceManager.GetString("Su_1", toolboxResourceCulture);
    internal static string Su_2 => ToolboxResourceManager.GetString("Su_2", toolboxResourceCulture);
    internal static string Su_3 => ToolboxResourceManager.GetString("Su_3", toolboxResourceCulture);
    internal static string Su_4 => ToolboxResourceManager.GetString("Su_4", toolboxResourceCulture);
    internal static string Su_5 => ToolboxResourceManager.GetString("Su_5", toolboxResourceCulture);
    internal static string Su_6 => ToolboxResourceManager.GetString("Su_6", toolboxResourceCulture);
    internal static string Su_7 => ToolboxResourceManager.GetString("Su_7", toolboxResourceCulture);
    internal static string Su_8 => ToolboxResourceManager.GetString("Su_8", toolboxResourceCulture);
    internal static string Su_9 => ToolboxResourceManager.GetString("Su_9", toolboxResourceCulture);
    internal static string Su_10 => ToolboxResourceManager.GetString("Su_10", toolboxResourceCulture);
    internal static string Su_11 => ToolboxResourceManager.GetString("Su_11", toolboxResourceCulture);
    internal static string Su_12 => ToolboxResourceManager.GetString("Su_12", toolboxResourceCulture);
    internal static string Su_13 => ToolboxResourceManager.GetString("Su_13", toolboxResourceCulture);
    internal static string Su_14 => ToolboxResourceManager.GetString("Su_14", toolboxResourceCulture);
    internal static string Su_15 => ToolboxResourceManager.GetString("Su_15", toolboxResourceCulture);
    internal static string Su_16 => ToolboxResourceManager.GetString("Su_16", toolboxResourceCulture);
    internal static string Su_17 => ToolboxResourceManager.GetString("Su_17", toolboxResourceCulture);
    internal static string Su_18 => ToolboxResourceManager.GetString("Su_18", toolboxResourceCulture);
    internal static string Su_19 => ToolboxResourceManager.GetString("Su_19", toolboxResourceCulture);
    internal static string Su_20 => ToolboxResourceManager.GetString("Su_20", toolboxResourceCulture);
    internal static string Su_21 => ToolboxResourceManager.GetString("Su_21", toolboxResourceCulture);
    internal static string Su_22 => ToolboxResourceManager.GetString("Su_22", toolboxResourceCulture);
    internal static string Su_23 => ToolboxResourceManager.GetString("Su_23", toolboxResourceCulture);
    internal static string Su_24 => ToolboxResourceManager.GetString("Su_24", toolboxResourceCulture);
    internal static string Su_25 => ToolboxResourceManager.GetString("Su_25", toolboxResourceCulture);
    internal static string Su_26 => ToolboxResourceManager.GetString("Su_26", toolboxResourceCulture);
    internal static string Su_27 => ToolboxResourceManager.GetString("Su_27", toolboxResourceCulture);
    internal static string Su_28 => ToolboxResourceManager.GetString("Su_28", toolboxResourceCulture);
    internal static string Su_29 => ToolboxResourceManager.GetString("Su_29", toolboxResourceCulture);
    internal static string Su_30 => ToolboxResourceManager.GetString("Su_30", toolboxResourceCulture);
    internal static string Su_31 => ToolboxResourceManager.GetString("Su_31", toolboxResourceCulture);
    internal static string Su_32 => ToolboxResourceManager.GetString("Su_32", toolboxResourceCulture);
    internal static string Su_33 => ToolboxResourceManager.GetString("Su_33", toolboxResourceCulture);
    internal static string Su_34 => ToolboxResourceManager.GetString("Su_34", toolboxResourceCulture);
    internal static string Su_35 => ToolboxResourceManager.GetString("Su_35", toolboxResourceCulture);
    internal static string Su_36 => ToolboxResourceManager.GetString("Su_36", toolboxResourceCulture);
    internal static string Su_37 => ToolboxResourceManager.GetString("Su_37", toolboxResourceCulture);
    internal static string Su_38 => ToolboxResourceManager.GetString("Su_38", toolboxResourceCulture);
    internal static string Su_39 => ToolboxResourceManager.GetString("Su_39", toolboxResourceCulture);
    internal static string Su_40 => ToolboxResourceManager.GetString("Su_40", toolboxResourceCulture);
    internal static string Su_45_3 => ToolboxResourceManager.GetString("Su_45_3", toolboxResourceCulture);
    internal static string Su_46 => ToolboxResourceManager.GetString("Su_46", toolboxResourceCulture);
    internal static string Su_47 => ToolboxResourceManager.GetString("Su_47", toolboxResourceCulture);
    internal static string Su_48 => ToolboxResourceManager.GetString("Su_48", toolboxResourceCulture);
    internal static string Su_49 => ToolboxResourceManager.GetString("Su_49", toolboxResourceCulture);
    internal static string Su_50 => ToolboxResourceManager.GetString("Su_50", toolboxResourceCulture);
    internal static string An_Error_Occurred => ToolboxResourceManager.GetString("An_Error_Occurred", toolboxResourceCulture);
    internal static string Auto_Install_Target => ToolboxResourceManager.GetString("Auto_Install_Target", toolboxResourceCulture);
    internal static string Cancelled => ToolboxResourceManager.GetString("Cancelled", toolboxResourceCulture);
    internal static string Clear_Zero => ToolboxResourceManager.GetString("Clear_Zero", toolboxResourceCulture);
    internal static string Download_Archive_Path => ToolboxResourceManager.GetString("Download_Archive_Path", toolboxResourceCulture);
    internal static string Download_Error_Log => ToolboxResourceManager.GetString("Download_Error_Log", toolboxResourceCulture);
    internal static string Download_Error_Title => ToolboxResourceManager.GetString("Download_Error_Title", toolboxResourceCulture);
    internal static string Download_Failed => ToolboxResourceManager.GetString("Download_Failed", toolboxResourceCulture);
    internal static string Download_Failed_Log => ToolboxResourceManager.GetString("Download_Failed_Log", toolboxResourceCulture);
    internal static string Download_In_Progress => ToolboxResourceManager.GetString("Download_In_Progress", toolboxResourceCulture);
    internal static string Download_It_Now => ToolboxResourceManager.GetString("Download_It_Now", toolboxResourceCulture);
    internal static string Download_Unavailable => ToolboxResourceManager.GetString("Download_Unavailable", toolboxResourceCulture);
    internal static string Download_Unavailable_Log => ToolboxResourceManager.GetString("Download_Unavailable_Log", toolboxResourceCulture);
    internal static string Downloaded_Of_MILA => ToolboxResourceManager.GetString("Downloaded_Of_MILA", toolboxResourceCulture);
    internal static string Extract_Folder_Path => ToolboxResourceManager.GetString("Extract_Folder_Path", toolboxResourceCulture);
    internal static string Help_Link => ToolboxResourceManager.GetString("Help_Link", toolboxResourceCulture);
    internal static string Newer_Version_Available => ToolboxResourceManager.GetString("Newer_Version_Available", toolboxResourceCulture);
    internal static string No_Internet_Connection => ToolboxResourceManager.GetString("No_Internet_Connection", toolboxResourceCulture);
    internal static string Percent => ToolboxResourceManager.GetString("Percent", toolboxResourceCulture);
    internal static string Please_Wait => ToolboxResourceManager.GetString("Please_Wait", toolboxResourceCulture);
    internal static string Ready_To_Download => ToolboxResourceManager.GetString("Ready_To_Download", toolboxResourceCulture);
    internal static string Request_Header_Name1 => ToolboxResourceManager.GetString("Request_Header_Name1", toolboxResourceCulture);
    internal static string Request_Header_Name2 => ToolboxResourceManager.GetString("Request_Header_Name2", toolboxResourceCulture);
    internal static string Request_Header_Name3 => ToolboxResourceManager.GetString("Request_Header_Name3", toolboxResourceCulture);
    internal static string Request_Header_Value1 => ToolboxResourceManager.GetString("Request_Header_Value1", toolboxResourceCulture);
    internal static string Request_Header_Value3 => ToolboxResourceManager.GetString("Request_Header_Value3", toolboxResourceCulture);
    internal static string Retrying_Download => ToolboxResourceManager.GetString("Retrying_Download", toolboxResourceCulture);
    internal static string Speed_Download_Unit_Per_Second => ToolboxResourceManager.GetString("Speed_Download_Unit_Per_Second", toolboxResourceCulture);
    internal static string Tool_Check_Key => ToolboxResourceManager.GetString("Tool_Check_Key", toolboxResourceCulture);
    internal static string Tool_Config => ToolboxResourceManager.GetString("Tool_Config", toolboxResourceCulture);
    internal static string Tool_File_Prefix => ToolboxResourceManager.GetString("Tool_File_Prefix", toolboxResourceCulture);
    internal static string Tool_Folder => ToolboxResourceManager.GetString("Tool_Folder", toolboxResourceCulture);
    internal static string Tool_Name => ToolboxResourceManager.GetString("Tool_Name", toolboxResourceCulture);
    internal static string Tool_Version_Key => ToolboxResourceManager.GetString("Tool_Version_Key", toolboxResourceCulture);
    internal static string Try_Again_Later => ToolboxResourceManager.GetString("Try_Again_Later", toolboxResourceCulture);
    internal static string Unzipping_Files => ToolboxResourceManager.GetString("Unzipping_Files", toolboxResourceCulture);
    internal static string Update_Available => ToolboxResourceManager.GetString("Update_Available", toolboxResourceCulture);
    internal static string Zero => ToolboxResourceManager.GetString("Zero", toolboxResourceCulture);
    internal static string stringFallbackConfigKey32 => ToolboxResourceManager.GetString("stringFallbackConfigKey32", toolboxResourceCulture);
    internal static string stringFallbackConfigKey64 => ToolboxResourceManager.GetString("stringFallbackConfigKey64", toolboxResourceCulture);
    internal static string stringFallbackFileName32 => ToolboxResourceManager.GetString("stringFallbackFileName32", toolboxResourceCulture);
    internal static string stringFallbackFileName64 => ToolboxResourceManager.GetString("stringFallbackFileName64", toolboxResourceCulture);
    internal static string stringGroupBoxDownloading => ToolboxResourceManager.GetString("stringGroupBoxDownloading", toolboxResourceCulture);
    internal static string stringGroupBoxFallback => ToolboxResourceManager.GetString("stringGroupBoxFallback", toolboxResourceCulture);
    internal static string stringGroupBoxPrimary => ToolboxResourceManager.GetString("stringGroupBoxPrimary", toolboxResourceCulture);
    internal static string stringGroupBoxRetry => ToolboxResourceManager.GetString("stringGroupBoxRetry", toolboxResourceCulture);
    internal static string stringLabelProgress => ToolboxResourceManager.GetString("stringLabelProgress", toolboxResourceCulture);
    internal static string stringLabelSize => ToolboxResourceManager.GetString("stringLabelSize", toolboxResourceCulture);
    internal static string stringLabelSizeFormat => ToolboxResourceManager.GetString("stringLabelSizeFormat", toolboxResourceCulture);
    internal static string stringLabelSpeed => ToolboxResourceManager.GetString("stringLabelSpeed", toolboxResourceCulture);
    internal static string stringLabelSpeedFormat => ToolboxResourceManager.GetString("stringLabelSpeedFormat", toolboxResourceCulture);
    internal static string stringMessageBoxDownloadCancelled => ToolboxResourceManager.GetString("stringMessageBoxDownloadCancelled", toolboxResourceCulture);
    internal static string stringMessageBoxDownloadFailed => ToolboxResourceManager.GetString("stringMessageBoxDownloadFailed", toolboxResourceCulture);
    internal static string stringMessageBoxDownloadTitle => ToolboxResourceManager.GetString("stringMessageBoxDownloadTitle", toolboxResourceCulture);
    internal static string stringMessageBoxPrimaryDownloadFailed => ToolboxResourceManager.GetString("stringMessageBoxPrimaryDownloadFailed", toolboxResourceCulture);
    internal static string stringMessageBoxSetupDownloadFailed => ToolboxResourceManager.GetString("stringMessageBoxSetupDownloadFailed", toolboxResourceCulture);
    internal static string stringNumberFormat => ToolboxResourceManager.GetString("stringNumberFormat", toolboxResourceCulture);
    internal static string stringPercentSuffix => ToolboxResourceManager.GetString("stringPercentSuffix", toolboxResourceCulture);
    internal static string stringPrimaryConfigKey => ToolboxResourceManager.GetString("stringPrimaryConfigKey", toolboxResourceCulture);
    internal static string stringPrimaryFileName => ToolboxResourceManager.GetString("stringPrimaryFileName", toolboxResourceCulture);
    internal static string stringSetupFileName => ToolboxResourceManager.GetString("stringSetupFileName", toolboxResourceCulture);
    internal static string stringTextFallbackSelected => ToolboxResourceManager.GetString("stringTextFallbackSelected", toolboxResourceCulture);
    internal static string stringTextFilename => ToolboxResourceManager.GetString("stringTextFilename", toolboxResourceCulture);
    internal static string stringTextPrimaryDownloaded => ToolboxResourceManager.GetString("stringTextPrimaryDownloaded", toolboxResourceCulture);
    internal static string stringTextSelectedZ => ToolboxResourceManager.GetString("stringTextSelectedZ", toolboxResourceCulture);
    internal static string stringTextSetupDownloaded => ToolboxResourceManager.GetString("stringTextSetupDownloaded", toolboxResourceCulture);
}

internal static class MyResources
{
    internal static class Strings
    {
        internal static string ID_16 => Resources.ToolboxResourceManager.GetString("ID_16", null);
        internal static string ID_20 => Resources.ToolboxResourceManager.GetString("ID_20", null);
        internal static string ID_21 => Resources.ToolboxResourceManager.GetString("ID_21", null);
        internal static string ID_22 => Resources.ToolboxResourceManager.GetString("ID_22", null);
        internal static string ID_23 => Resources.ToolboxResourceManager.GetString("ID_23", null);
        internal static string ID_24 => Resources.ToolboxResourceManager.GetString("ID_24", null);
        internal static string ID_25 => Resources.ToolboxResourceManager.GetString("ID_25", null);
        internal static string ID_26 => Resources.ToolboxResourceManager.GetString("ID_26", null);
        internal static string ID_27 => Resources.ToolboxResourceManager.GetString("ID_27", null);
        internal static string ID_28 => Resources.ToolboxResourceManager.GetString("ID_28", null);
        internal static string ID_29 => Resources.ToolboxResourceManager.GetString("ID_29", null);
        internal static string ID_30 => Resources.ToolboxResourceManager.GetString("ID_30", null);
        internal static string ID_31 => Resources.ToolboxResourceManager.GetString("ID_31", null);
        internal static string ID_32 => Resources.ToolboxResourceManager.GetString("ID_32", null);
        internal static string ID_33 => Resources.ToolboxResourceManager.GetString("ID_33", null);
        internal static string ID_34 => Resources.ToolboxResourceManager.GetString("ID_34", null);
        internal static string ID_35 => Resources.ToolboxResourceManager.GetString("ID_35", null);
        internal static string ID_36 => Resources.ToolboxResourceManager.GetString("ID_36", null);
        internal static string ID_37 => Resources.ToolboxResourceManager.GetString("ID_37", null);
        internal static string ID_38 => Resources.ToolboxResourceManager.GetString("ID_38", null);
        internal static string ID_39 => Resources.ToolboxResourceManager.GetString("ID_39", null);
        internal static string ID_40 => Resources.ToolboxResourceManager.GetString("ID_40", null);
        internal static string ID_41 => Resources.ToolboxResourceManager.GetString("ID_41", null);
        internal static string ID_42 => Resources.ToolboxResourceManager.GetString("ID_42", null);
        internal static string ID_43 => Resources.ToolboxResourceManager.GetString("ID_43", null);
        internal static string ID_44 => Resources.ToolboxResourceManager.GetString("ID_44", null);
        internal static string ID_45 => Resources.ToolboxResourceManager.GetString("ID_45", null);
        internal static string ID_46 => Resources.ToolboxResourceManager.GetString("ID_46", null);
        internal static string ID_47 => Resources.ToolboxResourceManager.GetString("ID_47", null);
        internal static string ID_48 => Resources.ToolboxResourceManager.GetString("ID_48", null);
        internal static string ID_49 => Resources.ToolboxResourceManager.GetString("ID_49", null);
        internal static string ID_50 => Resources.ToolboxResourceManager.GetString("ID_50", null);
        internal static string ID_51 => Resources.ToolboxResourceManager.GetString("ID_51", null);
        internal static string ID_52 => Resources.ToolboxResourceManager.GetString("ID_52", null);
        internal static string ID_53 => Resources.ToolboxResourceManager.GetString("ID_53", null);
        internal static string ID_54 => Resources.ToolboxResourceManager.GetString("ID_54", null);
        internal static string ID_55 => Resources.ToolboxResourceManager.GetString("ID_55", null);
        internal static string ID_56 => Resources.ToolboxResourceManager.GetString("ID_56", null);
        internal static string ID_57 => Resources.ToolboxResourceManager.GetString("ID_57", null);
        internal static string ID_58 => Resources.ToolboxResourceManager.GetString("ID_58", null);
        internal static string ID_59 => Resources.ToolboxResourceManager.GetString("ID_59", null);
        internal static string ID_60 => Resources.ToolboxResourceManager.GetString("ID_60", null);
        internal static string ID_61 => Resources.ToolboxResourceManager.GetString("ID_61", null);
        internal static string ID_62 => Resources.ToolboxResourceManager.GetString("ID_62", null);
        internal static string ID_63 => Resources.ToolboxResourceManager.GetString("ID_63", null);
        internal static string ID_64 => Resources.ToolboxResourceManager.GetString("ID_64", null);
        internal static string ID_65 => Resources.ToolboxResourceManager.GetString("ID_65", null);
        internal static string ID_66 => Resources.ToolboxResourceManager.GetString("ID_66", null);
        internal static string ID_67 => Resources.ToolboxResourceManager.GetString("ID_67", null);
        internal static string ID_88 => Resources.ToolboxResourceManager.GetString("ID_88", null);
    }
}
