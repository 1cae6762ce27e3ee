using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32;
using System.Linq;

public partial class DownloadForm : Form
{
    private static string downloadUrl;
    private bool isBusy = false;
    private long totalBytes = 0L;
    private WebClient webClient;
    private GroupBox statusGroup;
    private ToolTip toolTip;
    private Label statusLabel2;
    private Button actionButton;
    private Stopwatch stopwatch;

    private void DownloadUpdate()
    {
        try
        {
            if (bco(bdd(bdc(), Module.bn<string>(1210560953u))))
            {
                if (!IsDownloadNeeded(bdd(bdc(), Module.br<string>(2548921679u)), Module.bn<string>(3542506405u)))
                {
                    return;
                }
                bdg(bdd(bdc(), Module.bq<string>(3229153550u)), FileAttributes.Normal);
                bcp(bdd(bdc(), Module.bq<string>(3229153550u)));
            }
            if (!TryDownloadData(Module.bo<string>(2289153012u)))
            {
                return;
            }
            WebClient client = webClient = bdh();
            try
            {
                bdi(webClient, OnDownloadCompleted);
                bdj(webClient, OnDownloadProgress);
                bdk(stopwatch);
                bdm(webClient, bdl(Module.bp<string>(1891230113u)), bdd(bdc(), Module.br<string>(2548921679u)));
            }
            finally
            {
                if (client != null)
                {
                    bdn(client);
                }
            }
        }
        catch (Exception)
        {
            webClient = null;
        }
    }

    private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        totalBytes = bdo(e);
    }

    private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            bdp(stopwatch);
            webClient = null;
            if (bdr(bdq(bdd(bdc(), Module.bn<string>(1210560953u)))) == totalBytes)
            {
                bds(bdd(bdc(), Module.bq<string>(3229153550u)), DateTime.Now);
            }
            else
            {
                bdg(bdd(bdc(), Module.bn<string>(1210560953u)), FileAttributes.Normal);
                bcp(bdd(bdc(), Module.bo<string>(1013868192u)));
            }
        }
        catch (Exception)
        {
            webClient = null;
        }
    }

    public static string ExtractBetween(string text, string start, string end)
    {
        if (bdt(text, start) && bdt(text, end))
        {
            int num = bdu(text, start, 0) + bdv(start);
            int num2 = bdu(text, end, num);
            return bdw(text, num, num2 - num);
        }
        return "";
    }

    private void ResetState()
    {
        isBusy = false;
        bbw(statusLabel2, "");
        bbw(statusGroup, Module.bn<string>(3786170111u));
        RunStartupChecks();
        bbw(actionButton, Module.bp<string>(2210800965u));
        bdx(actionButton, true);
        bdy(toolTip, true);
    }

    private void TouchFiles(string binary)
    {
        FileInfo[] array = bea(bdz(binary), Module.bp<string>(1942797815u), SearchOption.AllDirectories);
        for (int i = 0; i < array.Length; i++)
        {
            beb(array[i], DateTime.Now);
        }
    }

    private bool IsDownloadNeeded(string relative, string binary)
    {
        try
        {
            if (!HasInternetConnection())
            {
                return false;
            }
            FileInfo fileInfo = bdq(relative);
            if (!bec(fileInfo))
            {
                return false;
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)bed(binary);
            bee(httpWebRequest, Module.br<string>(2045608211u));
            bef(httpWebRequest, 5000);
            HttpWebResponse httpWebResponse = (HttpWebResponse)beg(httpWebRequest);
            try
            {
                return beh(httpWebResponse) > bei(fileInfo);
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    bdn(httpWebResponse);
                }
            }
        }
        catch (Exception ex)
        {
            if (!isBusy)
            {
                bcj(bbv(new string[8]
                {
                    Module.bn<string>(716377443u),
                    bbu(),
                    bbu(),
                    Module.bq<string>(1085428465u),
                    bbu(),
                    bbu(),
                    Module.bp<string>(2055958790u),
                    bci(ex)
                }), Module.br<string>(3017517899u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return false;
        }
    }

    private bool FetchFileIfChanged(string local, string binary, string md5)
    {
        try
        {
            if (!HasInternetConnection())
            {
                return false;
            }
            FileInfo fileInfo = bdq(local);
            if (!bec(fileInfo))
            {
                return false;
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)bed(binary);
            bee(httpWebRequest, Module.bn<string>(1697888365u));
            bef(httpWebRequest, 5000);
            bej(httpWebRequest, downloadUrl);
            bek(httpWebRequest, md5);
            HttpWebResponse httpWebResponse = (HttpWebResponse)beg(httpWebRequest);
            try
            {
                return beh(httpWebResponse) > bei(fileInfo);
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    bdn(httpWebResponse);
                }
            }
        }
        catch (Exception ex)
        {
            if (!isBusy)
            {
                bcj(bbv(new string[8]
                {
                    Module.bn<string>(716377443u),
                    bbu(),
                    bbu(),
                    Module.bp<string>(3104717460u),
                    bbu(),
                    bbu(),
                    Module.bp<string>(2055958790u),
                    bci(ex)
                }), Module.br<string>(3017517899u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return false;
        }
    }

    private bool SubmitRequest(string local, string binary, string md5, string auth, string header)
    {
        try
        {
            if (!HasInternetConnection())
            {
                return false;
            }
            FileInfo fileInfo = bdq(local);
            if (!bec(fileInfo))
            {
                return false;
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)bed(binary);
            bee(httpWebRequest, Module.bq<string>(3110074306u));
            bef(httpWebRequest, 5000);
            bej(httpWebRequest, downloadUrl);
            bek(httpWebRequest, md5);
            bem(httpWebRequest, bel(auth, header));
            HttpWebResponse httpWebResponse = (HttpWebResponse)beg(httpWebRequest);
            try
            {
                return beh(httpWebResponse) > bei(fileInfo);
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    bdn(httpWebResponse);
                }
            }
        }
        catch (Exception ex)
        {
            if (!isBusy)
            {
                bcj(bbv(new string[8]
                {
                    Module.bp<string>(1162042295u),
                    bbu(),
                    bbu(),
                    Module.bq<string>(1085428465u),
                    bbu(),
                    bbu(),
                    Module.bo<string>(1537694857u),
                    bci(ex)
                }), Module.bn<string>(3059847818u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return false;
        }
    }

    private bool IsRemoteChanged(string local, string binary)
    {
        try
        {
            if (!HasInternetConnection())
            {
                return false;
            }
            FileInfo fileInfo = bdq(local);
            if (!bec(fileInfo))
            {
                return false;
            }
            HttpWebRequest httpWebRequest = (HttpWebRequest)bed(binary);
            bee(httpWebRequest, Module.br<string>(2045608211u));
            bef(httpWebRequest, 5000);
            HttpWebResponse httpWebResponse = (HttpWebResponse)beg(httpWebRequest);
            try
            {
                return ben(httpWebResponse) != beo(fileInfo);
            }
            finally
            {
                if (httpWebResponse != null)
                {
                    bdn(httpWebResponse);
                }
            }
        }
        catch (Exception ex)
        {
            if (!isBusy)
            {
                bcj(bbv(new string[8]
                {
                    Module.bo<string>(3263854570u),
                    bbu(),
                    bbu(),
                    Module.bn<string>(528487590u),
                    bbu(),
                    bbu(),
                    Module.bo<string>(1537694857u),
                    bci(ex)
                }), Module.bn<string>(777457142u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            return false;
        }
    }

    public bool IsEmpty(string relative)
    {
        return !bep(relative).Any();
    }

    internal void ResetDirectory(string relative)
    {
        if (bcm(relative))
        {
            DeleteDirectory(relative);
        }
        beq(relative);
    }

    public static double MillisecondsToSeconds(double d)
    {
        return TimeSpan.FromMilliseconds(d).TotalSeconds;
    }

    public static bool ReadRegistryValue(string alpha, string beta, string gamma)
    {
        RegistryKey registryKey;
        string hive = ber(alpha);
        if (bes(hive, Module.bp<string>(3259559635u)))
        {
            registryKey = bet(Registry.LocalMachine, beta, false);
        }
        else if (bes(hive, Module.bp<string>(3469311369u)))
        {
            registryKey = bet(Registry.CurrentUser, beta, false);
        }
        else
        {
            throw beu(Module.bn<string>(2797803091u));
        }
        return bev(registryKey, gamma) != null;
    }

    public static void DeleteDirectory(string path)
    {
        string[] directories = bew(path);
        for (int i = 0; i < directories.Length; i++)
        {
            DeleteDirectory(directories[i]);
        }
        try
        {
            bcl(3);
            bcn(path, true);
        }
        catch (IOException)
        {
            bcn(path, true);
        }
        catch (UnauthorizedAccessException)
        {
            bcn(path, true);
        }
    }

    private void ClearDirectoryContents(string path)
    {
        string[] directories = bew(path);
        for (int i = 0; i < directories.Length; i++)
        {
            string text = directories[i];
            if (bex(text, bdd(bdc(), Module.bq<string>(3504001589u))) && bex(text, bdd(bdc(), Module.bo<string>(1459669403u))))
            {
                ClearDirectoryContents(text);
            }
        }
        if (bex(path, bdd(bdc(), Module.bo<string>(3012911455u))))
        {
            try
            {
                bcl(3);
                bcn(path, true);
            }
            catch (IOException)
            {
                bcn(path, true);
            }
            catch (UnauthorizedAccessException)
            {
                bcn(path, true);
            }
        }
    }
}
