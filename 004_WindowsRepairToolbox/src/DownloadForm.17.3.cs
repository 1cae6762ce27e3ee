/*
 * Handles the end of an asynchronous download for DownloadForm. When bih flags the completion
 * args, it calls bcj with message-box settings chosen by HasInternetConnection, calls bcp when bco
 * accepts a path under bdc, and resets wj and the text controls. Otherwise it compares a value
 * from bdr and bdq, taken from a path under bdc, against mm. On a mismatch it calls bic(ads) again
 * up to two times. On a match it starts a BackgroundWorker that runs ExtractEntriesFiltered and
 * reports to HandleExtractCompleted. The field oe keeps the mismatch count between calls, and mi
 * chooses between the reset paths.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void HandleDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.bdp(this.na);
            // mz is cleared here and again in the catch block, so it ends up null on every path.
            this.mz = null;
            // The two branches differ only in the bcj icon and their strings. Both leave bih(e)
            // true, so control then reaches the early return below.
            if (this.bih(e) && !this.HasInternetConnection())
            {
                this.bcj(Module.bo<string>(484282250u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.bco(this.bdd(this.bdc(), Module.br<string>(1851781445u))))
                {
                    this.bcp(this.bdd(this.bdc(), Module.bq<string>(1693170700u)));
                }
                this.bii(this.wj, 0);
                this.bbw(this.wf, Module.bo<string>(502520193u));
                this.bbw(this.wg, Module.bp<string>(4051408322u));
                this.bbw(this.wh, Module.bq<string>(205874922u));
                this.bbw(this.abg, "");
                // ResetState runs only when mi is set, and bdx(ads, true) follows either way.
                if (this.mi)
                {
                    this.ResetState();
                }
                this.bdx(this.ads, true);
            }
            else if (this.bih(e) && this.HasInternetConnection())
            {
                this.bcj(Module.bq<string>(1553332236u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.bco(this.bdd(this.bdc(), Module.bp<string>(3395835471u))))
                {
                    this.bcp(this.bdd(this.bdc(), Module.bq<string>(1693170700u)));
                }
                this.bii(this.wj, 0);
                this.bbw(this.wf, Module.bo<string>(502520193u));
                this.bbw(this.wg, Module.bo<string>(971633029u));
                this.bbw(this.wh, Module.br<string>(3761873083u));
                this.bbw(this.abg, "");
                if (this.mi)
                {
                    this.ResetState();
                }
                this.bdx(this.ads, true);
            }

            // Any completion that bih flags stops here, so the comparison and the extraction run
            // only for other completions.
            if (this.bih(e))
            {
                return;
            }

            if (this.bdr(this.bdq(this.bdd(this.bdc(), Module.bo<string>(615375826u)))) != this.mm)
            {
                // oe counts mismatches since its last reset. With oe at 0 or 1 it is incremented
                // and bic(ads) is called between bdx(ads, true) and bdx(ads, false). The third
                // mismatch, with oe at 2, takes the else branch, which sets oe back to 0.
                if (this.oe < 2)
                {
                    this.oe++;
                    if (this.bcm(this.bdd(this.bdc(), Module.bo<string>(2526246271u))))
                    {
                        this.bcn(this.bdd(this.bdc(), Module.bn<string>(1557991198u)), true);
                    }
                    this.bbw(this.abg, Module.bq<string>(1239106409u));
                    this.bdx(this.ads, true);
                    this.bic(this.ads);
                    this.bdx(this.ads, false);
                }
                else
                {
                    if (this.bcm(this.bdd(this.bdc(), Module.bn<string>(1557991198u))))
                    {
                        this.bcn(this.bdd(this.bdc(), Module.bp<string>(3464901916u)), true);
                    }
                    if (!this.mi)
                    {
                        this.bcj(Module.bo<string>(3845411961u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        this.bdx(this.ads, true);
                        this.bbw(this.abg, "");
                        // qm is rebuilt by bfp from its current value, a string and bbu before
                        // bic(vj) is called. The catch block repeats this with a different string.
                        this.qm = this.bfp(this.qm, Module.br<string>(2714604533u), this.bbu());
                        this.bic(this.vj);
                    }
                    this.oe = 0;
                    this.bii(this.wj, 0);
                    this.bbw(this.wf, Module.bp<string>(175944494u));
                    this.bbw(this.wg, Module.bo<string>(971633029u));
                    this.bbw(this.wh, Module.br<string>(3761873083u));
                    this.bbw(this.abg, "");
                    this.bdx(this.ads, true);
                }
            }
            else
            {
                // wk gets new text only when mi is not set.
                if (!this.mi)
                {
                    this.bbw(this.wk, Module.bn<string>(2682174494u));
                }
                // The worker gets its DoWork and RunWorkerCompleted handlers before bct is called
                // on it.
                BackgroundWorker worker = this.bcq();
                this.bcr(worker, new DoWorkEventHandler(DelegateCache.FileFilters.ExtractEntriesFiltered));
                this.bcs(worker, new RunWorkerCompletedEventHandler(this.HandleExtractCompleted));
                this.bct(worker);
            }
        }
        catch (Exception ex)
        {
            // Any exception above lands here. With mi set, it follows the same qm and bic(vj) path
            // as the exhausted-mismatch case. Otherwise it passes the text from bci(ex) to bcj and
            // resets oe, wj and the text controls.
            this.mz = null;
            if (this.mi)
            {
                this.bdx(this.ads, true);
                this.qm = this.bfp(this.qm, Module.bq<string>(2221510172u), this.bbu());
                this.bic(this.vj);
            }
            else
            {
                this.bcj(this.bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.oe = 0;
                this.bii(this.wj, 0);
                this.bbw(this.wf, Module.bp<string>(175944494u));
                this.bbw(this.wg, Module.bp<string>(4051408322u));
                this.bbw(this.wh, Module.br<string>(3761873083u));
                this.bbw(this.abg, "");
                this.bdx(this.ads, true);
            }
        }
    }
}
