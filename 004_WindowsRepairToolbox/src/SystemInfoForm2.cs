using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

public class SystemInfoForm2 : Form
{
    private IContainer components;

    private DataGridView dgvSystemInfo;

    public SystemInfoForm2()
    {
        InitializeComponent();
    }

    private static string GetWindowsOsName(ushort osType)
    {
        switch (osType)
        {
            case 18:
                return "Windows NT";
            case 20:
                return "2Server";
            case 21:
                return "Windows 8.1";
            case 22:
                return "Windows 8.1";
            case 24:
                return "Windows Server 2008 Web Edition";
            case 26:
                return "Redstone";
            case 27:
                return "Windows 10";
            default:
                return "Nie ma w bazie";
        }
    }

    private static string GetMemoryType(int memoryType)
    {
        switch (memoryType)
        {
            case 0:
                return "Okay";
            case 1:
                return "R Videa";
            case 2:
                return "Wolna";
            case 3:
                return "RDRAM";
            case 4:
                return "DDR";
            case 5:
                return "SDR";
            case 6:
                return "To już jest wasz";
            case 7:
                return "Mocne";
            case 8:
                return "Ovéééér";
            case 9:
                return "DDR";
            case 10:
                return "Video RAM";
            case 11:
                return "New Hai";
            case 12:
                return "SDRAM";
            case 13:
                return "Granat";
            case 14:
                return "Unknown";
            case 15:
                return "EDO RAM";
            case 16:
                return "Moc";
            case 17:
                return "Cache DRAM";
            case 18:
                return "DDR 3";
            case 19:
                return "No chyba już niedługo DDR4";
            case 20:
                return "DDR";
            case 21:
                return "RDRAM";
            case 22:
                return "Cache DRAM 2";
            case 23:
                return "Hard DIRT";
            case 24:
                return "DDR3";
            case 26:
                return "DDR4";
            default:
                return "Nie ma w bazie";
        }
    }

    private void SystemInfoForm2_Shown(object sender, EventArgs e)
    {
        int patchNumber = 0;
        dgvSystemInfo.Columns.Add("Parameter", "Parameter");
        dgvSystemInfo.Columns.Add("Value", "Value");
        try
        {
            ulong videoMemory = 0uL;
            foreach (ManagementObject videoController in new ManagementObjectSearcher("\r\nSelect * from Win32_VideoController Where AdapterRAM !='0' AND AdapterRAM != null").Get())
            {
                videoMemory += Convert.ToUInt64(videoController["AdapterRAM"]);
            }

            int moduleCount = new ManagementObjectSearcher("\r\nSelect * from Win32_PhysicalMemory").Get().Count;
            ulong installedMemory = 0uL;
            int memoryType = 0;
            foreach (ManagementObject memoryModule in new ManagementObjectSearcher("\r\nSelect * from Win32_PhysicalMemory").Get())
            {
                installedMemory += Convert.ToUInt64(memoryModule["Capacity"]);
                memoryType = Convert.ToInt32(memoryModule["MemoryType"]);
            }

            dgvSystemInfo.Rows.Add("--PAMIĘĆ RAM--");
            dgvSystemInfo.Rows.Add("Pamięć obsługiwana", videoMemory);
            dgvSystemInfo.Rows.Add("Liczba modułów RAM", moduleCount);
            dgvSystemInfo.Rows.Add("Pamięć Graficzna", videoMemory);
            dgvSystemInfo.Rows.Add("Pamięć zainstalowana", installedMemory / 1024 / 1024 / 1024 + "GB");
            dgvSystemInfo.Rows.Add();
            foreach (ManagementObject operatingSystem in new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem").Get())
            {
                dgvSystemInfo.Rows.Add(new object[1] { "PATCH " + ++patchNumber });
                dgvSystemInfo.Rows.Add(new object[2] { "Typ pamięci ram", GetMemoryType(memoryType) });
                dgvSystemInfo.Rows.Add(new object[2]
                {
                "Pamięć Graficzna",
                videoMemory / 1024uL / 1024uL / 1024uL + "GB"
                });
                if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor <= 3)
                {
                    dgvSystemInfo.Rows.Add("Znacznik wersji systemu", GetWindowsOsName(Convert.ToUInt16(operatingSystem["OSType"])));
                }
                else
                {
                    dgvSystemInfo.Rows.Add("Nazwa systemu", GetWindowsOsName(Convert.ToUInt16(operatingSystem["OSType"])));
                }

                dgvSystemInfo.Rows.Add(new object[2]
                {
                "Min rozdzielczość",
                operatingSystem["HorizontalResolution"]?.ToString() + "p"
                });
                dgvSystemInfo.Rows.Add(new object[2]
                {
                "Max rozdzielczość",
                operatingSystem["VerticalResolution"]?.ToString() + "p"
                });
                dgvSystemInfo.Rows.Add(new object[2] { "CPU zabezpieczone", operatingSystem["DataEncryptionEnabled"] });
                dgvSystemInfo.Rows.Add(new object[2] { "Przydzielony folder", operatingSystem["WindowsDirectory"] });
                if (operatingSystem["OperatingSystemSKU"].ToString() == "48")
                {
                    dgvSystemInfo.Rows.Add(new object[2] { "Status systemu", "Główny" });
                }
                else
                {
                    dgvSystemInfo.Rows.Add("Wersja", operatingSystem["Version"]);
                }

                dgvSystemInfo.Rows.Add("Typ", operatingSystem["OSArchitecture"]);
                dgvSystemInfo.Rows.Add();
            }

            Controls.Add(dgvSystemInfo);
            dgvSystemInfo.Columns[0].DefaultCellStyle.Font = new Font(dgvSystemInfo.Font, FontStyle.Bold);
            dgvSystemInfo.ClearSelection();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SystemInfoForm2));
        dgvSystemInfo = new DataGridView();
        ((ISupportInitialize)dgvSystemInfo).BeginInit();
        SuspendLayout();
        dgvSystemInfo.AllowUserToAddRows = false;
        dgvSystemInfo.AllowUserToDeleteRows = false;
        dgvSystemInfo.AllowUserToResizeColumns = false;
        dgvSystemInfo.AllowUserToResizeRows = false;
        dgvSystemInfo.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        dgvSystemInfo.BackgroundColor = Color.White;
        dgvSystemInfo.BorderStyle = BorderStyle.Fixed3D;
        dgvSystemInfo.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
        dgvSystemInfo.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvSystemInfo.ColumnHeadersVisible = false;
        dgvSystemInfo.Dock = DockStyle.Fill;
        dgvSystemInfo.Location = new Point(0, 0);
        dgvSystemInfo.Name = "dgvSystemInfo";
        dgvSystemInfo.ReadOnly = true;
        dgvSystemInfo.RowHeadersVisible = false;
        dgvSystemInfo.RowHeadersWidth = 51;
        dgvSystemInfo.RowTemplate.Height = 24;
        dgvSystemInfo.SelectionMode = DataGridViewSelectionMode.CellSelect;
        dgvSystemInfo.Size = new Size(478, 649);
        dgvSystemInfo.TabIndex = 0;
        AutoScaleDimensions = new SizeF(8f, 16f);
        AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(478, 649);
        base.Controls.Add(dgvSystemInfo);
        FormBorderStyle = FormBorderStyle.Fixed3D;
        Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
        MaximizeBox = false;
        base.Name = "InformacjeSystemoweOKNO";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Informacje systemowe";
        Shown += SystemInfoForm2_Shown;
        ((ISupportInitialize)dgvSystemInfo).EndInit();
        ResumeLayout(false);
    }
}
