using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    private void OnExtractCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                if (Is64BitSystem())
                {
                    LoadConfig(Module.bn<string>(3538425514u));
                    SetEnabled(this.cancelButton18, true);
                    if (FileExists(ConcatPath(GetBaseDirectory(), Module.bo<string>(224562961u))))
                    {
                        DeleteFile(ConcatPath(GetBaseDirectory(), Module.br<string>(1910398540u)));
                    }
                    TouchFiles(ConcatPath(GetBaseDirectory(), Module.bq<string>(3600529455u)));
                    RunInstaller(ConcatPath(GetBaseDirectory(), Module.bn<string>(2280276080u)), this.fileName);
                    this.statusLabel2.Text = Module.bo<string>(178487350u);
                    this.progressBar2.Value = 0;
                    this.bytesLabel.Text = Module.br<string>(3923652412u);
                    this.speedLabel3.Text = Module.bn<string>(2438510788u);
                    this.percentLabel2.Text = Module.br<string>(3761873083u);
                    this.messageLabel.Text = "";
                }
                else
                {
                    LoadConfig(Module.bo<string>(56033387u));
                    SetEnabled(this.cancelButton18, true);
                    if (FileExists(ConcatPath(GetBaseDirectory(), Module.br<string>(1910398540u))))
                    {
                        DeleteFile(ConcatPath(GetBaseDirectory(), Module.bq<string>(1344943559u)));
                    }
                    TouchFiles(ConcatPath(GetBaseDirectory(), Module.bp<string>(80282262u)));
                    RunInstaller(ConcatPath(GetBaseDirectory(), Module.bq<string>(3600529455u)), this.fileName);
                    this.statusLabel2.Text = Module.bo<string>(178487350u);
                    this.progressBar2.Value = 0;
                    this.bytesLabel.Text = Module.bo<string>(502520193u);
                    this.speedLabel3.Text = Module.bn<string>(2438510788u);
                    this.percentLabel2.Text = Module.bp<string>(1589297073u);
                    this.messageLabel.Text = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.statusLabel2.Text = Module.bq<string>(2207421800u);
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = Module.bn<string>(106565336u);
                this.speedLabel3.Text = Module.bo<string>(971633029u);
                this.percentLabel2.Text = Module.bp<string>(1589297073u);
                this.messageLabel.Text = "";
            }
        }
        else
        {
            MessageBox.Show(e.Error.Message);
            this.statusLabel2.Text = Module.bp<string>(1243825779u);
            this.progressBar2.Value = 0;
            this.bytesLabel.Text = Module.bq<string>(176105111u);
            this.speedLabel3.Text = Module.bo<string>(971633029u);
            this.percentLabel2.Text = Module.bq<string>(205874922u);
            this.messageLabel.Text = "";
            SetEnabled(this.cancelButton18, true);
        }
    }

    private void OnRetryCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                SetEnabled(this.closeButton8, true);
                if (FileExists(ConcatPath(GetBaseDirectory(), Module.bn<string>(4012040730u))))
                {
                    DeleteFile(ConcatPath(GetBaseDirectory(), Module.bp<string>(1144543552u)));
                }
                TouchFiles(ConcatPath(GetBaseDirectory(), Module.bp<string>(3491219565u)));
                RunInstaller(ConcatPath(GetBaseDirectory(), Module.bn<string>(85997042u)), this.fileName);
                this.statusLabel2.Text = Module.bq<string>(2207421800u);
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = Module.bo<string>(502520193u);
                this.speedLabel3.Text = Module.bp<string>(4051408322u);
                this.percentLabel2.Text = Module.bn<string>(3113728053u);
                this.messageLabel.Text = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.statusLabel2.Text = Module.br<string>(1375069745u);
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = Module.br<string>(3923652412u);
                this.speedLabel3.Text = Module.bo<string>(971633029u);
                this.percentLabel2.Text = Module.bq<string>(205874922u);
                this.messageLabel.Text = "";
            }
        }
        else
        {
            MessageBox.Show(e.Error.Message);
            this.statusLabel2.Text = Module.bo<string>(178487350u);
            this.progressBar2.Value = 0;
            this.bytesLabel.Text = Module.bn<string>(106565336u);
            this.speedLabel3.Text = Module.bp<string>(4051408322u);
            this.percentLabel2.Text = Module.bq<string>(205874922u);
            this.messageLabel.Text = "";
            SetEnabled(this.closeButton8, true);
        }
    }

    private void ExtractArchives(object sender, DoWorkEventArgs e)
    {
        string archivePath;
        string targetPath;
        if (Is64BitSystem())
        {
            LoadConfig(Module.br<string>(2718122522u));
            archivePath = ConcatPath(GetBaseDirectory(), Module.bp<string>(1919822023u));
        }
        else
        {
            LoadConfig(Module.bn<string>(3824150877u));
            archivePath = ConcatPath(GetBaseDirectory(), Module.bn<string>(1344527091u));
        }
        targetPath = ConcatPath(GetBaseDirectory(), Module.bn<string>(1723462619u));

        using (ZipFile zip = ZipFile.Read(archivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                entry.Extract(targetPath);
            }
        }
    }

    private void OnCancelCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                if (Is64BitSystem())
                {
                    LoadConfig(Module.bo<string>(1974034299u));
                    SetEnabled(this.cancelButton19, true);
                    if (FileExists(ConcatPath(GetBaseDirectory(), Module.bp<string>(1919822023u))))
                    {
                        DeleteFile(ConcatPath(GetBaseDirectory(), Module.bp<string>(1919822023u)));
                    }
                    TouchFiles(ConcatPath(GetBaseDirectory(), Module.bq<string>(124381308u)));
                    RunInstaller(ConcatPath(GetBaseDirectory(), Module.bn<string>(1723462619u)), this.fileName);
                    this.statusLabel2.Text = Module.bn<string>(3334756551u);
                    this.progressBar2.Value = 0;
                    this.bytesLabel.Text = Module.bq<string>(176105111u);
                    this.speedLabel3.Text = Module.bn<string>(2438510788u);
                    this.percentLabel2.Text = Module.bq<string>(205874922u);
                    this.messageLabel.Text = "";
                }
                else
                {
                    LoadConfig(Module.bn<string>(3824150877u));
                    SetEnabled(this.cancelButton19, true);
                    if (FileExists(ConcatPath(GetBaseDirectory(), Module.br<string>(2915852813u))))
                    {
                        DeleteFile(ConcatPath(GetBaseDirectory(), Module.bo<string>(2930497914u)));
                    }
                    TouchFiles(ConcatPath(GetBaseDirectory(), Module.bq<string>(124381308u)));
                    RunInstaller(ConcatPath(GetBaseDirectory(), Module.bq<string>(124381308u)), this.fileName);
                    this.statusLabel2.Text = Module.bq<string>(2207421800u);
                    this.progressBar2.Value = 0;
                    this.bytesLabel.Text = Module.bp<string>(175944494u);
                    this.speedLabel3.Text = Module.br<string>(3851750488u);
                    this.percentLabel2.Text = Module.br<string>(3761873083u);
                    this.messageLabel.Text = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.statusLabel2.Text = Module.bp<string>(1243825779u);
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = Module.bq<string>(176105111u);
                this.speedLabel3.Text = Module.bp<string>(4051408322u);
                this.percentLabel2.Text = Module.bn<string>(3113728053u);
                this.messageLabel.Text = "";
            }
        }
        else
        {
            MessageBox.Show(e.Error.Message);
            this.statusLabel2.Text = Module.bq<string>(2207421800u);
            this.progressBar2.Value = 0;
            this.bytesLabel.Text = Module.bo<string>(502520193u);
            this.speedLabel3.Text = Module.bp<string>(4051408322u);
            this.percentLabel2.Text = Module.bo<string>(1928096644u);
            this.messageLabel.Text = "";
            SetEnabled(this.cancelButton19, true);
        }
    }
}
