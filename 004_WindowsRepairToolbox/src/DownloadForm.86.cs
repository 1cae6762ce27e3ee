/*
 * Runs once when the form loads. It reads the command-line arguments a single time and tests them
 * against several PredicateCache predicates, which decide whether controls are locked down,
 * whether system details are gathered, which window title is used and whether saved settings are
 * restored. Most steps sit in their own try/catch, so a failing step shows a message box and the
 * handler moves on to the next one. The update check can end the handler early through
 * Application.Exit. That check shares the fields latestVersion, flag2, lastReadText and
 * manifestReader with the optional component download that follows it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AForge.Video.DirectShow;

public partial class DownloadForm : Form
{
    private void OnFormLoad(object sender, EventArgs e)
    {
        // The same array is reused by every Any check below, so the switches are read once and
        // stay fixed for the whole handler.
        string[] args = ReadCommandLineArgs();

        // Any stops at the first argument the predicate accepts. When one matches, timers stop,
        // options are unchecked and disabled, and panels and labels are hidden. The restore block
        // near the end assigns Checked again to several of these boxes, such as AutoRunCheck,
        // CheckBox22 and AccentCheck, unless an argument also matches MatchesFifthName. Without
        // that second match, the controls stay disabled but may end up checked again.
        if (args.Any(PredicateCache.Instance.MatchesSecondName))
        {
            SetTimerEnabled(FastTimer, false);
            SetCheckedState(CheckBox22, false);
            SetControlEnabled(Button39, false);
            SetControlEnabled(CheckBox19, false);
            SetTimerEnabled(MonitorTimer, false);
            SetTimerEnabled(IdleTimer, false);
            SetControlVisible(Label7, false);
            SetCheckedState(AutoRunCheck, false);
            SetControlEnabled(AccentCheck, false);
            SetTimerEnabled(MediumTimer, false);
            SetCheckedState(CheckBox19, false);
            SetControlEnabled(Button90, false);
            SetControlVisible(TableLayoutPanel8, false);
            SetControlVisible(TableLayoutPanel1, false);
            SetControlVisible(TableLayoutPanel2, false);
            SetControlVisible(TableLayoutPanel3, false);
            SetControlVisible(TableLayoutPanel4, false);
            SetControlVisible(TableLayoutPanel7, false);
            SetControlEnabled(Button91, false);
            SetControlEnabled(TextBox3, false);
            SetControlVisible(TableLayoutPanel5, false);
            SetControlVisible(DetailLabel, false);
            SetControlVisible(Label4, false);
            SetControlVisible(Label3, false);
            SetControlEnabled(AutoRunCheck, false);
            SetControlEnabled(CheckBox31, false);
            SetControlEnabled(CheckBox36, false);
            SetControlEnabled(CheckBox37, false);
            SetControlEnabled(CheckBox22, false);
            SetCheckedState(CheckBox21, false);
            SetControlEnabled(CheckBox21, false);
            SetCheckedState(CheckBox35, false);
            SetControlEnabled(CheckBox35, false);
            SetTimerEnabled(SlowTimer, false);
            SetCheckedState(AccentCheck, false);
        }

        // Everything up to the ToolStripComboBox1 assignment is skipped when any argument matches
        // MatchesThirdName. In that case none of the system labels or tooltips below are filled.
        if (!args.Any(PredicateCache.Instance.MatchesThirdName))
        {
            try
            {
                // ReadProcessOutput runs on a separate thread so the load can cap its wait.
                // JoinThread returns false once five seconds pass, and the thread is then aborted,
                // so this step blocks the UI for at most about five seconds.
                Thread outputThread = CreateThread(new ThreadStart(ReadProcessOutput));
                StartThread(outputThread);
                if (!JoinThread(outputThread, TimeSpan.FromSeconds(5d)))
                {
                    AbortThread(outputThread);
                }

                // The warning image and one shared tooltip text go on both Label53 and
                // PictureBox8. When flag3 is true, the picture is cleared instead and Label53 is
                // left as it is.
                if (!flag3)
                {
                    string warningTip = Module.bv<string>(1357035950u);
                    SetPictureImage(PictureBox8, Constants.WarningImage);
                    SetToolTipText(HelpTips, Label53, warningTip);
                    SetToolTipText(HelpTips, PictureBox8, warningTip);
                    SetControlVisible(Label53, true);
                }
                else
                {
                    SetPictureImage(PictureBox8, null);
                }

                // The path is built from the root of the system directory's drive, so it points at
                // the top of the system drive, not at the system folder itself.
                if (FileExists(CombinePaths(GetPathRootOf(GetSystemDirectory()), Module.bw<string>(361718652u))))
                {
                    StreamReader logReader = CreateStreamReader(CombinePaths(GetPathRootOf(GetSystemDirectory()), Module.bz<string>(4225433229u)));
                    try
                    {
                        Stopwatch readTimer = CreateStopwatch();
                        StartStopwatch(readTimer);
                        string line;
                        // The 3000 ms limit is checked before each line is read, so a large file
                        // is cut off after about three seconds. A single slow ReadLine can still
                        // run past that limit.
                        while (GetElapsedMilliseconds(readTimer) <= 3000L && (line = ReadLineFrom(logReader)) != null)
                        {
                            // Each break stops at the first line that matches. If a line would
                            // satisfy both tests, the check here wins because it runs first.
                            if (ContainsText(line, Module.bx<string>(1208796465u)))
                            {
                                SetControlVisible(Label53, true);
                                SetControlText(Label53, Module.bu<string>(3492995735u));
                                SetControlVisible(Label55, true);
                                SetControlText(Label55, Module.bu<string>(1101417584u));
                                break;
                            }
                            if (ContainsText(line, Module.bu<string>(2279288130u)) || ContainsText(line, Module.bw<string>(1386414645u)))
                            {
                                SetControlVisible(Label53, true);
                                SetControlText(Label53, Module.bw<string>(1037591983u));
                                SetControlVisible(Label55, true);
                                SetControlText(Label55, Module.bw<string>(2488968636u));
                                break;
                            }
                        }
                        StopStopwatch(readTimer);
                        // The reader is closed on the normal path. The finally block disposes it
                        // as well, so the file handle is released even if a read or a text test
                        // throws.
                        CloseReader(logReader);
                    }
                    finally
                    {
                        if (logReader != null)
                        {
                            DisposeResource(logReader);
                        }
                    }
                }

                if (isRecording)
                {
                    SetControlText(Label17, Module.bv<string>(1483800643u));
                }

                // The tooltip is built only when all four fields are non-empty. fileName and
                // archiveName are joined in without any check. For example, an empty targetVersion
                // alone switches Label56 to the fallback text.
                if (AreNotEqual(sourceUrl, "") && AreNotEqual(targetVersion, "") && AreNotEqual(installArguments, "") && AreNotEqual(productName, ""))
                {
                    SetToolTipText(HelpTips, Label56, ConcatStrings(new string[] { sourceUrl, Module.bz<string>(2500801331u), targetVersion, Module.bw<string>(3420187954u), installArguments, Module.bv<string>(308661487u), productName, Module.bx<string>(257757169u), fileName, Module.bv<string>(3358386028u), archiveName }));
                }
                else
                {
                    SetToolTipText(HelpTips, Label56, Module.bz<string>(2425770858u));
                }
            }
            catch (Exception ex)
            {
                // This catch ends only the block above it, so a failure in, say, the log scan
                // skips the remaining tooltip steps but the hardware queries below still run.
                ShowMessage(GetExceptionMessage(ex));
            }

            try
            {
                // The same management query result is combined with one of two suffixes, depending
                // on whether Is64BitSystem reports a 64-bit system.
                if (Is64BitSystem())
                {
                    SetControlText(Label1, CombinePaths(QueryManagementProperty(), Module.bz<string>(958386296u)));
                }
                else
                {
                    SetControlText(Label1, CombinePaths(QueryManagementProperty(), Module.bu<string>(4263128812u)));
                }
            }
            catch (Exception ex)
            {
                ShowMessage(GetExceptionMessage(ex));
            }

            try
            {
                // Label12 is overwritten for every result whose tested property is present, so
                // when several objects come back, the last one shown wins.
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetWmiEnumerator(GetWmiResults(CreateWmiSearcherWithQuery(Module.bu<string>(4227291753u), Module.bz<string>(3828843586u))));
                try
                {
                    while (MoveWmiNext(enumerator))
                    {
                        ManagementObject item = (ManagementObject)GetWmiCurrent(enumerator);
                        if (GetWmiProperty(item, Module.bx<string>(2643000641u)) != null)
                        {
                            SetControlText(Label12, ConvertToText(GetWmiProperty(item, Module.bv<string>(2733524233u))));
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        DisposeResource(enumerator);
                    }
                }
            }
            catch (Exception ex)
            {
                ShowMessageWithButtons(ConcatStrings(new string[] { Module.bz<string>(883355823u), GetNewLine(), GetNewLine(), Module.bu<string>(3998575u), GetNewLine(), GetNewLine(), GetExceptionMessage(ex) }), Module.bu<string>(3788469626u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            try
            {
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = GetWmiEnumerator(GetWmiResults(CreateWmiSearcherWithQuery(Module.bw<string>(1582597969u), Module.bz<string>(4182558673u))));
                try
                {
                    double totalMemory;
                    while (enumerator.MoveNext())
                    {
                        // TryParse quietly skips values that do not parse, so Label20 keeps its
                        // designer text if no result holds a number.
                        if (double.TryParse(ConvertObjectToString(GetWmiProperty((ManagementObject)GetWmiCurrent(enumerator), Module.bv<string>(374284251u))), out totalMemory))
                        {
                            // The value is treated as bytes: dividing by 1048576 gives MB and by
                            // 1073741824 gives GB. For 8589934592, 8192 MB is above 1024, so "8"
                            // is shown with the GB suffix. Convert.ToInt32 rounds half to even, so
                            // 1610612736 (1.5 GB) shows 2. Exactly 1024 MB stays in the MB branch.
                            if (ConvertDoubleToInt(totalMemory / 1048576.0) > 1024)
                            {
                                Label20.Text = Convert.ToInt32(totalMemory / 1073741824.0).ToString() + Module.bz<string>(4118246839u);
                            }
                            else
                            {
                                Label20.Text = ConvertDoubleToInt(totalMemory / 1048576.0).ToString() + Module.bx<string>(3199047769u);
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        ((IDisposable)enumerator).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Module.bv<string>(186377629u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(915511740u) + Environment.NewLine + Environment.NewLine + ex.Message, Module.bw<string>(2065364634u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            try
            {
                string diskPath = Module.bu<string>(219020929u) + Path.GetPathRoot(Environment.SystemDirectory) + Module.bx<string>(703079012u);
                // Remove drops the single character just before the last one of the built path
                // before the object is created.
                ManagementObject disk = new ManagementObject(diskPath.Remove(diskPath.Length - 2, 1));
                // Get fetches the object's properties and throws if the path matches nothing. That
                // sends control to the catch below and leaves Label21 unchanged.
                disk.Get();
                string diskSize = disk[Module.bv<string>(2052001344u)].ToString();
                // Integer division truncates. For 256060514304 bytes this gives 244198 MB and 238
                // GB; since the MB count is above 1024, the GB figure is shown with the drive
                // root.
                long sizeInMb = Convert.ToInt64(diskSize) / 1048576L;
                long sizeInGb = Convert.ToInt64(diskSize) / 1073741824L;
                if (sizeInMb > 1024L)
                {
                    Label21.Text = sizeInGb.ToString() + Module.bu<string>(2888518133u) + Path.GetPathRoot(Environment.SystemDirectory);
                }
                else
                {
                    Label21.Text = sizeInMb.ToString() + Module.bx<string>(86636274u) + Path.GetPathRoot(Environment.SystemDirectory);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // The three strings start empty, and each is filled by one of the three queries below.
            // The tooltip step requires all of them to be non-empty, so any query that fails or
            // returns nothing leads to the fallback tooltip.
            string primaryInfo = "";
            string secondaryInfo = "";
            string tertiaryInfo = "";

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bz<string>(979823574u), Module.bv<string>(1216828752u));
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject item = (ManagementObject)enumerator.Current;
                        if (item[Module.bx<string>(3362523432u)] != null)
                        {
                            // A successful read always produces at least the prefix. If the
                            // value's text is empty, the result equals the bare prefix and is
                            // replaced by the fallback text on the next line.
                            primaryInfo = Module.bx<string>(2129637956u) + item[Module.bw<string>(2118373981u)].ToString();
                            if (primaryInfo == Module.bx<string>(2129637956u))
                            {
                                primaryInfo = Module.bx<string>(3352457497u);
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        ((IDisposable)enumerator).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Module.bu<string>(2781006956u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3998575u) + Environment.NewLine + Environment.NewLine + ex.Message, Module.bx<string>(1482997413u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bw<string>(1582597969u), Module.bw<string>(1383337987u));
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject item = (ManagementObject)enumerator.Current;
                        if (item[Module.bu<string>(3578199673u)] != null)
                        {
                            // As above, the last qualifying result wins. The result is compared
                            // with one fixed text and replaced by a fallback when equal.
                            secondaryInfo = Module.bx<string>(3928636495u) + item[Module.bw<string>(919266657u)].ToString();
                            if (secondaryInfo == Module.bv<string>(2396448743u))
                            {
                                secondaryInfo = Module.bz<string>(1889838908u);
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        ((IDisposable)enumerator).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Module.bw<string>(492585997u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(915511740u) + Environment.NewLine + Environment.NewLine + ex.Message, Module.bu<string>(2687025599u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(Module.bw<string>(1582597969u), Module.bx<string>(826290935u));
                ManagementObjectCollection.ManagementObjectEnumerator enumerator = searcher.Get().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        ManagementObject item = (ManagementObject)enumerator.Current;
                        if (item[Module.bz<string>(3678782640u)] != null)
                        {
                            // The same key is tested for null and then read. An empty value leaves
                            // only the prefix, which the comparison below swaps for the fallback
                            // text.
                            tertiaryInfo = Module.bv<string>(1282451516u) + item[Module.bz<string>(3678782640u)].ToString();
                            if (tertiaryInfo == Module.bv<string>(1282451516u))
                            {
                                tertiaryInfo = Module.bu<string>(640288218u);
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        ((IDisposable)enumerator).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(Module.bz<string>(754732155u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(915511740u) + Environment.NewLine + Environment.NewLine + ex.Message, Module.bv<string>(4144269435u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            try
            {
                // Any successful assignment above makes its string non-empty even when the value
                // itself was blank. So the fallback tooltip appears only when a query threw,
                // returned no rows, or had the tested property null on every row.
                if (primaryInfo != "" && secondaryInfo != "" && tertiaryInfo != "")
                {
                    HelpTips.SetToolTip(Label16, Module.bx<string>(1988714866u) + primaryInfo + Module.bw<string>(3420187954u) + secondaryInfo + Module.bx<string>(2107085383u) + tertiaryInfo);
                }
                else
                {
                    HelpTips.SetToolTip(Label16, Module.bx<string>(2330956656u));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            try
            {
                // The date is formatted with the current culture's short date pattern before the
                // suffix is appended.
                Label42.Text = ReadRegistryTimestamp(Environment.MachineName).ToShortDateString() + Module.bv<string>(3838559790u);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            try
            {
                // The first NextValue call is discarded because many performance counters return 0
                // on their first sample. The second call gives a real reading.
                PerformanceCounter3.NextValue();
                // The counter value is taken as seconds and subtracted from now. For example, 7200
                // gives a start time two hours ago, shown as a short date and a short time.
                TimeSpan uptime = TimeSpan.FromSeconds((double)PerformanceCounter3.NextValue());
                Label54.Text = DateTime.Now.Subtract(uptime).ToShortDateString() + Module.bz<string>(2992789744u) + DateTime.Now.Subtract(uptime).ToShortTimeString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(Module.bx<string>(1694382048u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(2140145974u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3998575u) + Environment.NewLine + ex.Message, Module.bv<string>(234077053u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        // This runs whatever switches were passed.
        ToolStripComboBox1.SelectedItem = Module.bx<string>(2866871914u);

        try
        {
            if (File.Exists(Application.StartupPath + Module.bx<string>(1017543700u)))
            {
                Image logo;
                // A Bitmap loaded from a file keeps the file locked until it is disposed. Copying
                // it into a new Bitmap and disposing the source inside using releases the file,
                // while PictureBox7 keeps the copy.
                using (Bitmap source = new Bitmap(Application.StartupPath + Module.bu<string>(1079110345u)))
                {
                    logo = new Bitmap(source);
                }
                PictureBox7.Image = logo;
                Icon = new Icon(Application.StartupPath + Module.bv<string>(2287607390u));
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }

        try
        {
            if (File.Exists(Application.StartupPath + Module.bw<string>(3918573296u)))
            {
                using (StreamReader titleReader = new StreamReader(Application.StartupPath + Module.bu<string>(3887203384u)))
                {
                    // When an argument matches MatchesFourthName, a suffix is appended to the
                    // title read from the file.
                    if (args.Any(PredicateCache.Instance.MatchesFourthName))
                    {
                        Text = titleReader.ReadToEnd() + Module.bz<string>(358142512u);
                    }
                    else
                    {
                        Text = titleReader.ReadToEnd();
                    }
                    titleReader.Close();
                }
                // TextBox3 mirrors the final title, in black text.
                TextBox3.Text = Text;
                TextBox3.ForeColor = Color.Black;
            }

            // This runs after the file read and overrides the title from the file whenever
            // MatchesFirstNameAlias accepts an argument.
            if (args.Any(PredicateCache.Instance.MatchesFirstNameAlias))
            {
                Text = Module.bv<string>(3095894972u);
                TextBox3.Text = Module.bv<string>(3095894972u);
            }
        }
        catch (Exception ex)
        {
            // If anything above throws, TextBox3 turns light gray. The fallback title then depends
            // on MatchesSecondNameAlias: one branch gives TextBox3 and the window different texts,
            // the other uses a separate pair.
            MessageBox.Show(ex.Message);
            TextBox3.ForeColor = Color.LightGray;
            if (args.Any(PredicateCache.Instance.MatchesSecondNameAlias))
            {
                TextBox3.Text = Module.bz<string>(3207162524u);
                Text = Module.bv<string>(3095894972u);
            }
            else
            {
                TextBox3.Text = Module.bx<string>(4039361780u);
                Text = Module.bw<string>(3628913297u);
            }
        }

        // Only the file's existence is checked; its content is not read.
        if (File.Exists(Application.StartupPath + Module.bv<string>(2509770931u)))
        {
            CheckBox36.Checked = true;
        }

        try
        {
            // The false argument turns off byte-order-mark encoding detection. A missing file
            // throws, shows its message and leaves CheckBox37 unchanged.
            using (StreamReader stateReader = new StreamReader(Application.StartupPath + Module.bx<string>(2859226682u), false))
            {
                // ReadLine returns null for an empty file, which does not match, so an empty file
                // also checks CheckBox37.
                if (stateReader.ReadLine() == Module.bx<string>(1583656763u))
                {
                    stateReader.Close();
                }
                else
                {
                    stateReader.Close();
                    CheckBox37.Checked = true;
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }

        try
        {
            LoadConfig(Module.bx<string>(947082155u));
            // Version.Parse throws on a null or malformed ConfigValue5, and the catch then leaves
            // Label49 unchanged. Parsing normalizes the text, so "1.02.3" is shown as "1.2.3".
            Version configVersion = Version.Parse(ConfigValue5);
            Label49.Text = configVersion.ToString();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }

        // The main update check runs only when the address answers and TryRegisterComponent
        // succeeds. The same string is then opened as the manifest below. Otherwise the message at
        // the end of this if is shown.
        if (IsUrlReachable(Module.bz<string>(1768726936u)) && TryRegisterComponent(Module.bv<string>(2254651784u)))
        {
            try
            {
                string manifestUrl = Module.bv<string>(2254651784u);
                manifestReader = new XmlTextReader(manifestUrl);
                // Ignore skips any DTD in the downloaded document instead of throwing on it.
                manifestReader.DtdProcessing = DtdProcessing.Ignore;
                manifestReader.MoveToContent();
                string elementName = "";
                // Parsing starts only if the root element has the expected name; otherwise
                // latestVersion and lastReadText keep their current values.
                if (manifestReader.NodeType == XmlNodeType.Element && manifestReader.Name == Module.bw<string>(2675921986u))
                {
                    while (manifestReader.Read())
                    {
                        if (manifestReader.NodeType == XmlNodeType.Element)
                        {
                            // The most recent start tag is remembered so that each following text
                            // node can be matched to its element. When an element appears more
                            // than once, the last value read wins.
                            elementName = manifestReader.Name;
                        }
                        else if (manifestReader.NodeType == XmlNodeType.Text && manifestReader.HasValue)
                        {
                            if (elementName == Module.bz<string>(3171799664u))
                            {
                                // new Version throws on malformed text. The empty catch below
                                // swallows that, so latestVersion keeps whatever value it held
                                // before.
                                latestVersion = new Version(manifestReader.Value);
                            }
                            else if (elementName == Module.bv<string>(2315793713u))
                            {
                                lastReadText = manifestReader.Value;
                            }
                        }
                    }
                }
                manifestReader.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (manifestReader != null)
                {
                    manifestReader.Close();
                }
            }

            // CompareTo with a null latestVersion returns a positive result. So if no version was
            // read, there is no update prompt. Choosing Yes starts the update and calls
            // Application.Exit, and the rest of this handler is skipped.
            if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.CompareTo(latestVersion) < 0)
            {
                string updateTitle = Module.bu<string>(846533153u);
                string updateMessage = Module.bz<string>(3354016527u);
                if (DialogResult.Yes == MessageBox.Show(this, updateMessage, updateTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    Process.Start(Module.bw<string>(1495509997u));
                    Application.Exit();
                    return;
                }
                else
                {
                    // Declining the update clears flag2, which skips the component check below.
                    // Otherwise flag2 keeps the value it was given before this handler.
                    flag2 = false;
                }
            }

            if (flag2)
            {
                // The component manifest is fetched only if its address answers and registration
                // succeeds. If not, the error message in the else branch is shown.
                if (IsUrlReachable(Module.bw<string>(2230545991u)) && TryRegisterComponent(Module.bv<string>(638076620u)))
                {
                    try
                    {
                        // latestVersion is cleared first so that a version left over from the main
                        // manifest cannot start a component download.
                        latestVersion = null;
                        string componentManifestUrl = Module.bu<string>(1464540575u);
                        manifestReader = new XmlTextReader(componentManifestUrl);
                        manifestReader.DtdProcessing = DtdProcessing.Ignore;
                        manifestReader.MoveToContent();
                        string componentElement = "";
                        if (manifestReader.NodeType == XmlNodeType.Element && manifestReader.Name == Module.bw<string>(2675921986u))
                        {
                            while (manifestReader.Read())
                            {
                                if (manifestReader.NodeType == XmlNodeType.Element)
                                {
                                    componentElement = manifestReader.Name;
                                }
                                else if (manifestReader.NodeType == XmlNodeType.Text && manifestReader.HasValue)
                                {
                                    if (componentElement == Module.bz<string>(3171799664u))
                                    {
                                        latestVersion = new Version(manifestReader.Value);
                                    }
                                    else if (componentElement == Module.bw<string>(3410957980u))
                                    {
                                        lastReadText = manifestReader.Value;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        if (manifestReader != null)
                        {
                            manifestReader.Close();
                        }
                    }

                    try
                    {
                        LoadConfig(Module.bz<string>(3089257495u));
                        // Version's != compares every component. For example, a config of "2.1"
                        // gives Build -1 while a manifest value of "2.1.0" gives Build 0, so the
                        // two count as different and StartDownload5 runs.
                        if (latestVersion != null && Version.Parse(ConfigValue5) != latestVersion)
                        {
                            StartDownload5();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                else
                {
                    MessageBox.Show(Module.bw<string>(121991342u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(2808066596u), Module.bv<string>(764841313u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        else
        {
            MessageBox.Show(Module.bx<string>(287571851u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(226311901u), Module.bv<string>(764841313u), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        try
        {
            // DirectShow video input devices are listed by name in ComboBox1.
            cameraDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            foreach (FilterInfo device in cameraDevices)
            {
                ComboBox1.Items.Add(device.Name);
                // Setting the index inside the loop keeps reselecting the first entry. When there
                // are no devices, the list stays empty and nothing is selected.
                ComboBox1.SelectedIndex = 0;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }

        try
        {
            // This uses the framework's Environment.Is64BitOperatingSystem rather than the
            // Is64BitSystem helper used for Label1, and chooses between two tooltip texts for
            // ApplyButton.
            if (Environment.Is64BitOperatingSystem)
            {
                HelpTips.SetToolTip(ApplyButton, Module.bw<string>(1613835323u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(926984690u) + Environment.NewLine + Module.bv<string>(3880188618u) + Environment.NewLine + Module.bz<string>(2560837241u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(2830373835u) + Environment.NewLine + Module.bv<string>(454650833u) + Environment.NewLine + Module.bw<string>(529976667u));
            }
            else
            {
                HelpTips.SetToolTip(ApplyButton, Module.bx<string>(2964727438u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(2954661503u) + Environment.NewLine + Module.bu<string>(1379336637u) + Environment.NewLine + Module.bu<string>(3627566552u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(2830373835u) + Environment.NewLine + Module.bx<string>(1178215537u) + Environment.NewLine + Module.bu<string>(1451010755u));
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }

        // ScanPageFiles runs whatever switches were passed.
        ScanPageFiles();

        // Saved user settings are copied into the controls unless an argument matches
        // MatchesFifthName. In WinForms, setting a radio button's Checked to true unchecks the
        // others in the same container. So if two stored radio settings in one group are both
        // true, the later assignment wins.
        if (!args.Any(PredicateCache.Instance.MatchesFifthName))
        {
            CacheCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox27;
            CheckBox28.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox59;
            CheckBox32.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox28;
            CheckBox3.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox3;
            CheckBox18.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox18;
            CheckBox21.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox46;
            CheckBox13.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox23;
            CheckBox25.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox55;
            CheckBox26.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox57;
            CheckBox27.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox58;
            RadioButton4.Checked = RennoRa_RepairPack.Properties.Settings.Default.a2cmd_quick_RB;
            CheckBox15.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox21;
            CheckBox14.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox22;
            CheckBox29.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox26;
            CheckBox35.Checked = RennoRa_RepairPack.Properties.Settings.Default.Fahrenheit_checkbox;
            CheckBox12.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox24;
            CheckBox10.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox29;
            LargeRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.MSERT_full_RB;
            MediumRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.Vipre_quick_RB;
            RadioButton5.Checked = RennoRa_RepairPack.Properties.Settings.Default.Vipre_full_RB;
            // isCancelled comes from a stored setting here. When MatchesFifthName matches, it
            // keeps its current field value instead, and it then decides whether the prompt at the
            // end is shown.
            isCancelled = RennoRa_RepairPack.Properties.Settings.Default.UnattendedFixWarningShown;
            AccentCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox47;
            CheckBox19.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox48;
            CheckBox2.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox4;
            AutoStartCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox5;
            AlwaysOnTopCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox19;
            CheckBox16.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox20;
            TextBox1.Text = RennoRa_RepairPack.Properties.Settings.Default.computer_id_tb;
            CustomRadio.Checked = RennoRa_RepairPack.Properties.Settings.Default.MSERT_quick_RB;
            CheckBox7.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox42;
            CheckBox4.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox1;
            TextBox2.Text = RennoRa_RepairPack.Properties.Settings.Default.email_recipient_tb;
            CheckBox11.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox31;
            CheckBox6.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox10;
            CheckBox8.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox39;
            CheckBox24.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox11;
            RadioButton3.Checked = RennoRa_RepairPack.Properties.Settings.Default.a2cmd_full_RB;
            RadioButton1.Checked = RennoRa_RepairPack.Properties.Settings.Default.Defrag_full_RB;
            CheckBox34.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox54;
            CheckBox30.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox25;
            RadioButton2.Checked = RennoRa_RepairPack.Properties.Settings.Default.Defrag_quick_RB;
            AutoRunCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox7;
            CheckBox31.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox51;
            CheckBox5.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox13;
            CheckBox9.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox40;
            CheckBox22.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox45;
            BeepCheck.Checked = RennoRa_RepairPack.Properties.Settings.Default.checkbox30;
        }

        // Any text other than the value compared against turns TextBox2 black. A matching value
        // leaves its designer color.
        if (TextBox2.Text != Module.bu<string>(515222203u))
        {
            TextBox2.ForeColor = Color.Black;
        }

        // The prompt appears only when the file exists and isCancelled is false.
        if (File.Exists(Application.StartupPath + Module.bu<string>(586896321u)) && !isCancelled)
        {
            try
            {
                // isCancelled is set before the prompt, so the prompt does not show again during
                // this run even if the dialog or the following action throws.
                isCancelled = true;
                if (MessageBox.Show(Module.bv<string>(3355206506u) + Environment.NewLine + Environment.NewLine + Module.bx<string>(461113449u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(2861590239u), Module.bw<string>(1610758665u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    Process.Start(Application.StartupPath + Module.bv<string>(56433414u));
                }
                else
                {
                    // The second argument true makes the delete recursive, so all files and
                    // subfolders go too. A failure, such as a file in use, is reported by the
                    // catch below.
                    Directory.Delete(Application.StartupPath + Module.bz<string>(1735502038u), true);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
