/*
 * Sets the look of the download form's buttons in one pass. Each button either gets a style built
 * from a value read from the form's settings, or has its flat style, border, colours and
 * visual-style flag set directly. ConfigureControls runs this work through one integer state,
 * which the loop turns into a switch key, so the constants in each case fix the order of the
 * calls, not their order in the source. Some steps choose the next step from a button's current
 * FlatStyle or from IsWin11(), so the route can change with the system and with what earlier calls
 * left on the buttons. Any exception stops the remaining steps and is shown in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Has no parameters and no result, so its only effects are on the form's buttons and, when a
    /// step fails, a message box. It returns as soon as a key lands on a remainder that has no
    /// case, so only the steps on the route from the starting state ever run.
    /// </summary>
    private void ConfigureControls()
    {
        // The try covers the whole sequence, so a failure in any helper or settings lookup skips
        // every later step. Buttons styled before the failure keep their new look, and the rest
        // keep whatever look they had.
        try
        {
            // installButton2 goes through ApplyButtonStyle before the loop starts, so cases 139
            // and 41 read its FlatStyle after this call. Here and below, GetSettings() is called
            // again for every lookup instead of being read once and reused.
            ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(3116695353u)), installButton2);

            // This is the starting state, and case 87 sets it again. Worked example: -343898610 is
            // 0xEB80860E, and XOR with -298036128 (0xEE3C5460) gives 0x05BCD26E, which is
            // 96260718. Since 96260718 % 154 = 92, the first step is case 92, which styles
            // cancelButton18.
            int state = -343898610;
            // The loop has no condition of its own. It ends only through the return in the default
            // branch or through an exception, so every case must pass on a state whose key leads
            // to another step or to a remainder with no case.
            while (true)
            {
                // The state is XORed with a fixed mask and cast to uint, so a negative state gives
                // a large positive key and the remainder below can't be negative. The same key
                // also feeds most successor formulas through (int)key times a constant.
                uint key = (uint)(state ^ -298036128);
                // Only the remainder modulo 154 picks the step, so many states map to the same
                // case. Changing the mask, the modulus or any successor constant reroutes the
                // sequence, which can skip styling, repeat steps without end, or exit early.
                switch (key % 154u)
                {
                    // Sets the state back to the starting value, which leads to case 92 again as
                    // traced at the start, so this step re-enters the route from its first step.
                    case 87u:
                        state = -343898610;
                        continue;
                    // Sets SaveButtonAeu's fore colour to default(Color), which is Color.Empty.
                    // With cases 107, 44, 28 and 148 this gives SaveButtonAeu its Standard,
                    // borderless look. Cases 37 and 116 give it the Flat look instead.
                    case 117u:
                        SetForeColor(SaveButtonAeu, default(Color));
                        // In this successor formula the key is multiplied by a constant, the
                        // product wraps to 32 bits in an unchecked context, and the result is
                        // XORed with a second constant. Each pair of constants works only with the
                        // key of its own case, so moving a case body under another number changes
                        // where it leads.
                        state = (int)key * -480451787 ^ -2057566187;
                        continue;
                    // ApplyButtonStyle styles actionButton6 in case 12. This step tests it against
                    // Flat and case 42 tests it against Standard, so the route can differ for a
                    // Flat, a Standard and any other style.
                    case 52u:
                        state = (GetFlatStyle(actionButton6) == FlatStyle.Flat ? 435824813 : 1898770170) ^ (int)key * 70865071;
                        continue;
                    // startButton2 gets its style from its own settings value here. Cases 136 and
                    // 149 branch on its FlatStyle.
                    case 67u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(2430668469u)), startButton2);
                        state = (int)key * 1224253005 ^ 650093507;
                        continue;
                    // The ternary picks one of two constants and then XORs in the key product, so
                    // both outcomes still depend on this case's key. Swapping the two constants
                    // swaps the routes for a Standard and a non-Standard cancelButton5.
                    case 100u:
                        state = (GetFlatStyle(cancelButton5) == FlatStyle.Standard ? -189551583 : -986769887) ^ (int)key * -1705482697;
                        continue;
                    // Tests startButton7, which case 1 styles from settings, against Standard.
                    // Case 34 tests the same button against Flat.
                    case 16u:
                        state = (GetFlatStyle(startButton7) != FlatStyle.Standard ? -630703191 : -1739983475) ^ (int)key * -396049228;
                        continue;
                    // Both calls here use RefreshButtonStyle, which takes the same arguments as
                    // ApplyButtonStyle: a settings value, then a button.
                    case 11u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(996119032u)), cancelButton25);
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(2290960577u)), closeButton6);
                        state = (int)key * 391402354 ^ 494094618;
                        continue;
                    // Styles three buttons in one step, each with its own settings lookup. An
                    // exception from any of them skips the rest of this case and every later case.
                    // installButton is tested in cases 134 and 47, closeButton8 in 138 and 146,
                    // and cancelButton19 in 14 and 9.
                    case 27u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(3700971299u)), installButton);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(1848722521u)), closeButton8);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(2442460895u)), cancelButton19);
                        state = (int)key * 1309913760 ^ -2014442250;
                        continue;
                    // Tests closeButton5, which case 68 styles, against Standard. Case 123 tests
                    // it against Flat.
                    case 142u:
                        state = (GetFlatStyle(closeButton5) == FlatStyle.Standard ? -567010278 : -1104289857) ^ (int)key * 1912913083;
                        continue;
                    // This branch assigns the chosen constant directly, without mixing in the key,
                    // so installButton2's style alone picks one of two fixed next states.
                    case 139u:
                        state = GetFlatStyle(installButton2) != FlatStyle.Standard ? -1238246793 : -113773342;
                        continue;
                    // Tests actionButton5, which case 106 styles, against Flat. Case 31 tests it
                    // against Standard.
                    case 94u:
                        state = (GetFlatStyle(actionButton5) != FlatStyle.Flat ? -294926630 : -1600531692) ^ (int)key * 1535254966;
                        continue;
                    // cancelButton15 and cancelButton17 get their styles from separate settings
                    // keys. No branch in this method reads either button's FlatStyle.
                    case 50u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(794948788u)), cancelButton15);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(3429765361u)), cancelButton17);
                        state = (int)key * 938171333 ^ -1819139566;
                        continue;
                    case 109u:
                        state = (GetFlatStyle(cancelButton16) != FlatStyle.Flat ? -977277510 : -588646916) ^ (int)key * -578580482;
                        continue;
                    case 121u:
                        state = (GetFlatStyle(cancelButton11) == FlatStyle.Standard ? -425759186 : -865136011) ^ (int)key * 1978609050;
                        continue;
                    case 144u:
                        state = (GetFlatStyle(cancelButton7) == FlatStyle.Flat ? -336244551 : -1273390872) ^ (int)key * -466842364;
                        continue;
                    // Assigns the next state directly, so actionButton11's style (set in case 141)
                    // alone picks the next step. Case 1 tests the same button against Flat.
                    case 98u:
                        state = GetFlatStyle(actionButton11) != FlatStyle.Standard ? -1868598959 : -1178222466;
                        continue;
                    case 74u:
                        state = (GetFlatStyle(actionButton10) != FlatStyle.Standard ? -1704279271 : -1584976290) ^ (int)key * 573915724;
                        continue;
                    // Styles cancelButton4 and cancelButton8 together. Cases 112 and 82 branch on
                    // cancelButton4, and cases 49 and 103 branch on cancelButton8.
                    case 85u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(3145233336u)), cancelButton4);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(3784472768u)), cancelButton8);
                        state = (int)key * 1386540845 ^ -373502711;
                        continue;
                    case 97u:
                        state = (GetFlatStyle(cancelButton12) != FlatStyle.Flat ? 580507414 : 437245389) ^ (int)key * 466743030;
                        continue;
                    case 118u:
                        state = (GetFlatStyle(cancelButton26) != FlatStyle.Standard ? -1279995525 : -703275146) ^ (int)key * 1304794348;
                        continue;
                    // This is one of four branches on IsWin11(), with cases 33, 150 and 8. The
                    // result picks the next step, so the rest of the route, including which direct
                    // styling steps run, can differ between systems where it returns true and
                    // systems where it returns false.
                    case 36u:
                        state = (IsWin11() ? 1912413916 : 1744711290) ^ (int)key * -1758146640;
                        continue;
                    // Gives browseButton a YellowGreen border colour. With case 38 (Flat) and case
                    // 119 (border size 2) this makes its flat look. Cases 90, 126, 91, 105 and 21
                    // give it the Standard, borderless look with default colours.
                    case 63u:
                        SetBorderColor(GetFlatAppearance(browseButton), Color.YellowGreen);
                        state = (int)key * -51166015 ^ 180934103;
                        continue;
                    // ConfirmButtonZm is styled only here, and no branch in this method reads its
                    // FlatStyle.
                    case 108u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(444364276u)), ConfirmButtonZm);
                        state = (int)key * -1344070592 ^ -2076505687;
                        continue;
                    // ControlButtonSm appears only in this step and isn't tested by any branch.
                    case 75u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(239784007u)), ControlButtonSm);
                        state = (int)key * -819204468 ^ 1955750475;
                        continue;
                    // Styles cancelButton23. Cases 128 and 46 branch on its FlatStyle.
                    case 124u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(3073897149u)), cancelButton23);
                        state = (int)key * -130190134 ^ -1427961416;
                        continue;
                    // BrowseButtonAdx and startButton3 appear nowhere else in the method. The step
                    // ends with a fixed state, so what follows doesn't depend on this case's key.
                    case 57u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(1301334268u)), BrowseButtonAdx);
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(2567110244u)), startButton3);
                        state = -1597353583;
                        continue;
                    // Tests cancelButton8, which case 85 styles, against Flat. Case 103 makes the
                    // Standard test.
                    case 49u:
                        state = (GetFlatStyle(cancelButton8) == FlatStyle.Flat ? -2129940702 : -153700511) ^ (int)key * 2140052693;
                        continue;
                    case 136u:
                        state = (GetFlatStyle(startButton2) == FlatStyle.Standard ? -1019333957 : -1259961343) ^ (int)key * -90463528;
                        continue;
                    // Styles cancelButton7, which cases 144 and 0 test against Flat and Standard.
                    case 127u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(263330521u)), cancelButton7);
                        state = (int)key * 33206350 ^ -1134249148;
                        continue;
                    // Turns on UseVisualStyleBackColor for voltageResetButton. This is part of its
                    // Standard group with cases 132, 51, 4 and 56, and case 43 sets the opposite
                    // Flat look.
                    case 17u:
                        SetUseVisualStyleBackColor(voltageResetButton, true);
                        state = (int)key * 2118208370 ^ 88224037;
                        continue;
                    // Puts pluginRemoveButton's visual-style flag and browseButton's Standard flat
                    // style in one step, so whenever this case runs, both changes happen together.
                    case 90u:
                        SetUseVisualStyleBackColor(pluginRemoveButton, true);
                        SetFlatStyle(browseButton, FlatStyle.Standard);
                        state = (int)key * -1142148951 ^ 1093769434;
                        continue;
                    // Styles cancelButton9, then reads installButton2's style, which the call
                    // before the loop set up, to pick the next step. Cases 111 and 79 branch on
                    // cancelButton9 itself.
                    case 41u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(3846205069u)), cancelButton9);
                        state = (GetFlatStyle(installButton2) == FlatStyle.Flat ? 1627460729 : 1588561339) ^ (int)key * -1589164144;
                        continue;
                    // GetDefaultBackColor() sets SaveButtonAeu's back colour. The Standard steps
                    // for browseButton, voltageResetButton, ControlButtonSq, pluginRemoveButton
                    // and networkPasteButton use the same call.
                    case 107u:
                        SetBackColor(SaveButtonAeu, GetDefaultBackColor());
                        state = (int)key * 1238484035 ^ -1139394660;
                        continue;
                    // Sets voltageResetButton back to Standard, the reverse of the Flat set in
                    // case 43.
                    case 132u:
                        SetFlatStyle(voltageResetButton, FlatStyle.Standard);
                        state = (int)key * -1227950576 ^ -1590630961;
                        continue;
                    // Gives ControlButtonSq border size 2 and a YellowGreen border. With case 120
                    // setting it to Flat, this is its flat look. Cases 84, 86 and 148 give it the
                    // Standard look.
                    case 102u:
                        SetBorderSize(GetFlatAppearance(ControlButtonSq), 2);
                        SetBorderColor(GetFlatAppearance(ControlButtonSq), Color.YellowGreen);
                        state = (int)key * 829535520 ^ -330400103;
                        continue;
                    case 122u:
                        state = (GetFlatStyle(cancelButton13) == FlatStyle.Flat ? -1459590489 : -433841184) ^ (int)key * 1094780811;
                        continue;
                    case 91u:
                        SetBackColor(browseButton, GetDefaultBackColor());
                        state = (int)key * -837409991 ^ 968044808;
                        continue;
                    case 14u:
                        state = (GetFlatStyle(cancelButton19) != FlatStyle.Standard ? -1238510921 : -1706400230) ^ (int)key * 1828381686;
                        continue;
                    // cancelButton16 and actionButton6 are styled here. Cases 109 and 59 test
                    // cancelButton16, and cases 52 and 42 test actionButton6.
                    case 12u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(381734325u)), cancelButton16);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(4197692155u)), actionButton6);
                        state = (int)key * -1897224904 ^ 1883631699;
                        continue;
                    // Ends with a fixed state after styling cancelButton20, and no branch reads
                    // that button.
                    case 5u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(2953809539u)), cancelButton20);
                        state = -355601561;
                        continue;
                    // Tests closeButton8, which case 27 styles, against Standard. Case 146 makes
                    // the Flat test.
                    case 138u:
                        state = (GetFlatStyle(closeButton8) != FlatStyle.Standard ? -1455668361 : -1481051584) ^ (int)key * -1624922336;
                        continue;
                    // Gives voltageResetButton its whole flat look in one step: Flat style, border
                    // size 2 and a YellowGreen border. WinForms uses FlatAppearance border
                    // settings only while FlatStyle is Flat, so the size and colour show only
                    // after the style is set.
                    case 43u:
                        SetFlatStyle(voltageResetButton, FlatStyle.Flat);
                        SetBorderSize(GetFlatAppearance(voltageResetButton), 2);
                        SetBorderColor(GetFlatAppearance(voltageResetButton), Color.YellowGreen);
                        state = (int)key * 320490659 ^ 644724809;
                        continue;
                    case 111u:
                        state = (GetFlatStyle(cancelButton9) == FlatStyle.Flat ? -1873168163 : -835540551) ^ (int)key * 714879234;
                        continue;
                    // Makes the Standard look for ControlButtonSq: Standard style, border size 0
                    // in place of the 2 that case 102 sets, and the default back colour.
                    case 84u:
                        SetFlatStyle(ControlButtonSq, FlatStyle.Standard);
                        SetBorderSize(GetFlatAppearance(ControlButtonSq), 0);
                        SetBackColor(ControlButtonSq, GetDefaultBackColor());
                        state = (int)key * 900421269 ^ -262008410;
                        continue;
                    // Styles closeButton4, which cases 70 and 93 test against Flat and Standard.
                    case 62u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(124577070u)), closeButton4);
                        state = (int)key * 84395950 ^ -125515504;
                        continue;
                    case 116u:
                        SetBorderColor(GetFlatAppearance(SaveButtonAeu), Color.YellowGreen);
                        state = (int)key * 1865768320 ^ -122676294;
                        continue;
                    case 31u:
                        state = (GetFlatStyle(actionButton5) != FlatStyle.Standard ? -924054903 : -609321236) ^ (int)key * 533344500;
                        continue;
                    // cancelButton6 is refreshed in two separate cases, here and in case 78, each
                    // with a different settings key. The route decides which of them run.
                    // SearchButtonAcy (110, 77), ActionButtonWr (115, 80) and startButton5 (2, 73)
                    // are handled the same way.
                    case 30u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(1435614520u)), cancelButton6);
                        state = (int)key * 692450943 ^ -145376270;
                        continue;
                    case 44u:
                        SetBorderSize(GetFlatAppearance(SaveButtonAeu), 0);
                        state = (int)key * -33765242 ^ 194467917;
                        continue;
                    case 18u:
                        state = (GetFlatStyle(startButton) == FlatStyle.Standard ? -1771319519 : -761478517) ^ (int)key * -2104089858;
                        continue;
                    // Sets pluginRemoveButton to Flat with border size 2. Case 38 adds the
                    // YellowGreen border colour.
                    case 129u:
                        SetFlatStyle(pluginRemoveButton, FlatStyle.Flat);
                        SetBorderSize(GetFlatAppearance(pluginRemoveButton), 2);
                        state = (int)key * 168965446 ^ 529897144;
                        continue;
                    case 6u:
                        state = (GetFlatStyle(startButton6) != FlatStyle.Flat ? -1242302157 : -1550491935) ^ (int)key * 473380414;
                        continue;
                    case 34u:
                        state = (GetFlatStyle(startButton7) != FlatStyle.Flat ? 681356168 : 1029440941) ^ (int)key * -955516409;
                        continue;
                    // Turns SaveButtonAeu's visual-style back colour back on as part of its
                    // Standard group.
                    case 28u:
                        SetUseVisualStyleBackColor(SaveButtonAeu, true);
                        state = (int)key * -1243601246 ^ -1957557655;
                        continue;
                    case 119u:
                        SetBorderSize(GetFlatAppearance(browseButton), 2);
                        state = (int)key * 14469459 ^ 857559454;
                        continue;
                    // Assigns the next state directly from SaveButtonAeg's style. Case 106 tests
                    // the same button against Flat.
                    case 88u:
                        state = GetFlatStyle(SaveButtonAeg) == FlatStyle.Standard ? -826126577 : -452919483;
                        continue;
                    case 110u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(2073668071u)), SearchButtonAcy);
                        state = -2087479339;
                        continue;
                    case 42u:
                        state = (GetFlatStyle(actionButton6) != FlatStyle.Standard ? 213236347 : 1881644890) ^ (int)key * 807750697;
                        continue;
                    // Sets pluginRemoveButton back to Standard. Cases 101 and 113 finish that look
                    // with border size 0, the default back colour and an empty fore colour.
                    case 7u:
                        SetFlatStyle(pluginRemoveButton, FlatStyle.Standard);
                        state = (int)key * -320461428 ^ 125047463;
                        continue;
                    // Clears browseButton's fore colour to Color.Empty, as in the other Standard
                    // groups.
                    case 105u:
                        SetForeColor(browseButton, default(Color));
                        state = (int)key * -1988090416 ^ -1745162101;
                        continue;
                    // Styles actionButton11 and then jumps to a fixed state, so the next step
                    // doesn't depend on this key.
                    case 141u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(4042059265u)), actionButton11);
                        state = -965753957;
                        continue;
                    case 95u:
                        state = (GetFlatStyle(cancelButton22) != FlatStyle.Standard ? 2134528679 : 494539079) ^ (int)key * -2079093040;
                        continue;
                    case 55u:
                        state = (GetFlatStyle(startButton) == FlatStyle.Flat ? 1649035119 : 612211579) ^ (int)key * 635505599;
                        continue;
                    case 115u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(1494688693u)), ActionButtonWr);
                        state = -185665664;
                        continue;
                    case 60u:
                        state = (GetFlatStyle(actionButton9) != FlatStyle.Standard ? 13205409 : 541456460) ^ (int)key * 558461167;
                        continue;
                    case 56u:
                        SetForeColor(voltageResetButton, default(Color));
                        state = (int)key * 676870917 ^ -544507887;
                        continue;
                    case 4u:
                        SetBackColor(voltageResetButton, GetDefaultBackColor());
                        state = (int)key * 684392682 ^ -1046630410;
                        continue;
                    case 143u:
                        state = (GetFlatStyle(closeButton7) != FlatStyle.Flat ? 88954764 : 1240901518) ^ (int)key * -1337225204;
                        continue;
                    // Assigns the next state directly from actionButton4's style. Case 130 styles
                    // that button and case 26 tests it against Flat.
                    case 66u:
                        state = GetFlatStyle(actionButton4) == FlatStyle.Standard ? -14093955 : -147229461;
                        continue;
                    case 96u:
                        state = (GetFlatStyle(cancelButton11) == FlatStyle.Flat ? -2035638785 : -1939593638) ^ (int)key * 18253019;
                        continue;
                    case 77u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(3699352463u)), SearchButtonAcy);
                        state = (int)key * 1375055739 ^ -2025596190;
                        continue;
                    // startButton5 is refreshed here and in case 73 with different settings keys.
                    // This case then moves to a fixed state.
                    case 2u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(3504447924u)), startButton5);
                        state = -291209375;
                        continue;
                    case 146u:
                        state = (GetFlatStyle(closeButton8) != FlatStyle.Flat ? 1961008155 : 509263629) ^ (int)key * -1773908652;
                        continue;
                    case 21u:
                        SetUseVisualStyleBackColor(browseButton, true);
                        state = (int)key * -175111984 ^ -1898568543;
                        continue;
                    case 134u:
                        state = (GetFlatStyle(installButton) == FlatStyle.Standard ? 1445958980 : 1889009755) ^ (int)key * -1870135378;
                        continue;
                    case 112u:
                        state = (GetFlatStyle(cancelButton4) != FlatStyle.Standard ? 799510075 : 1840524495) ^ (int)key * -508163208;
                        continue;
                    // Refreshes ConfirmButtonZi and startButton4, and neither is tested by any
                    // branch.
                    case 72u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(2298437608u)), ConfirmButtonZi);
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(4175662013u)), startButton4);
                        state = (int)key * 1012461258 ^ 896037738;
                        continue;
                    case 22u:
                        state = (GetFlatStyle(startButton6) == FlatStyle.Standard ? -1661647463 : -700397721) ^ (int)key * 1828502984;
                        continue;
                    // Makes the Standard look for networkPasteButton with cases 25 and 137. Cases
                    // 69 and 131 make its Flat look with border size 2 and a YellowGreen border.
                    case 3u:
                        SetFlatStyle(networkPasteButton, FlatStyle.Standard);
                        SetBorderSize(GetFlatAppearance(networkPasteButton), 0);
                        state = (int)key * 1570236575 ^ 900996458;
                        continue;
                    case 58u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(3000375391u)), closeButton7);
                        state = (int)key * -284815905 ^ 603656131;
                        continue;
                    // Styles actionButton3, which no branch reads.
                    case 54u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(1418811702u)), actionButton3);
                        state = (int)key * 1406078539 ^ -1701578697;
                        continue;
                    case 78u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(2143154120u)), cancelButton6);
                        state = -1741839562;
                        continue;
                    // Styles actionButton5, then branches on SaveButtonAeg, which case 99 styles.
                    // The style read here is whatever SaveButtonAeg has when this step runs.
                    case 106u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(966897247u)), actionButton5);
                        state = (GetFlatStyle(SaveButtonAeg) != FlatStyle.Flat ? -994831814 : -2044613392) ^ (int)key * 286892040;
                        continue;
                    case 123u:
                        state = (GetFlatStyle(closeButton5) != FlatStyle.Flat ? 1892468481 : 1821816686) ^ (int)key * -492359518;
                        continue;
                    case 59u:
                        state = (GetFlatStyle(cancelButton16) == FlatStyle.Standard ? 288375545 : 1593381074) ^ (int)key * 1142711649;
                        continue;
                    case 99u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(1991162729u)), SaveButtonAeg);
                        state = (int)key * 1522926630 ^ -489227174;
                        continue;
                    // Styles cancelButton13 and actionButton10. Cases 122 and 48 test
                    // cancelButton13, and cases 74 and 15 test actionButton10.
                    case 20u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(702992819u)), cancelButton13);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(1368092323u)), actionButton10);
                        state = (int)key * -2126111429 ^ 354666357;
                        continue;
                    case 40u:
                        state = (GetFlatStyle(cancelButton5) == FlatStyle.Flat ? 569125538 : 70473708) ^ (int)key * -900832886;
                        continue;
                    // This is the first step reached from the starting state, as traced at the
                    // start. Cases 133 and 10 test cancelButton18's resulting FlatStyle.
                    case 92u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(80282262u)), cancelButton18);
                        state = (int)key * 1179857758 ^ -1882018157;
                        continue;
                    case 69u:
                        SetFlatStyle(networkPasteButton, FlatStyle.Flat);
                        SetBorderSize(GetFlatAppearance(networkPasteButton), 2);
                        state = (int)key * -1027773828 ^ 111217267;
                        continue;
                    case 152u:
                        state = (GetFlatStyle(startButton8) == FlatStyle.Flat ? -1725534889 : -964556988) ^ (int)key * 824345457;
                        continue;
                    case 133u:
                        state = (GetFlatStyle(cancelButton18) == FlatStyle.Flat ? 695346704 : 231188768) ^ (int)key * -471991757;
                        continue;
                    // Styles cancelButton2, which no branch reads, then jumps to a fixed state.
                    case 145u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(1673307559u)), cancelButton2);
                        state = -1109371397;
                        continue;
                    case 65u:
                        state = (GetFlatStyle(closeButton7) != FlatStyle.Standard ? -1643160013 : -898937858) ^ (int)key * -296613016;
                        continue;
                    case 9u:
                        state = (GetFlatStyle(cancelButton19) == FlatStyle.Flat ? -643659983 : -2050498824) ^ (int)key * 1212418223;
                        continue;
                    case 153u:
                        state = (GetFlatStyle(cancelButton26) != FlatStyle.Flat ? -641527502 : -934425332) ^ (int)key * 1139161926;
                        continue;
                    case 79u:
                        state = (GetFlatStyle(cancelButton9) != FlatStyle.Standard ? -5245017 : -1934590287) ^ (int)key * 137223504;
                        continue;
                    // Branches on IsWin11(). Each result is XORed with the key product, so both
                    // possible successors are tied to this case.
                    case 33u:
                        state = (IsWin11() ? -1381167613 : -370285544) ^ (int)key * 409872246;
                        continue;
                    case 103u:
                        state = (GetFlatStyle(cancelButton8) != FlatStyle.Standard ? 1759279185 : 6032198) ^ (int)key * -531127738;
                        continue;
                    case 38u:
                        SetBorderColor(GetFlatAppearance(pluginRemoveButton), Color.YellowGreen);
                        SetFlatStyle(browseButton, FlatStyle.Flat);
                        state = (int)key * 623436734 ^ -1319010473;
                        continue;
                    case 15u:
                        state = (GetFlatStyle(actionButton10) == FlatStyle.Flat ? 207509709 : 1631264533) ^ (int)key * -1160437341;
                        continue;
                    case 48u:
                        state = (GetFlatStyle(cancelButton13) != FlatStyle.Standard ? 791864789 : 1686201986) ^ (int)key * -1203840793;
                        continue;
                    case 149u:
                        state = (GetFlatStyle(startButton2) == FlatStyle.Flat ? -1689447075 : -1808887221) ^ (int)key * 1278422229;
                        continue;
                    case 80u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(1105869345u)), ActionButtonWr);
                        state = (int)key * -2011142536 ^ -610888377;
                        continue;
                    case 131u:
                        SetBorderColor(GetFlatAppearance(networkPasteButton), Color.YellowGreen);
                        state = (int)key * 957249075 ^ 606222878;
                        continue;
                    // Styles cancelButton, which no branch in this method tests.
                    case 114u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(1600052855u)), cancelButton);
                        state = (int)key * -1041355012 ^ 513895762;
                        continue;
                    // Styles three buttons in one step: actionButton7, cancelButton3 and
                    // closeButton2. None of them is tested by a later branch.
                    case 23u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(1382860740u)), actionButton7);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(2863305419u)), cancelButton3);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(1634517474u)), closeButton2);
                        state = (int)key * -1165905385 ^ 785603941;
                        continue;
                    case 113u:
                        SetForeColor(pluginRemoveButton, default(Color));
                        state = (int)key * 1303108795 ^ 1798284905;
                        continue;
                    // Styles cancelButton24 and closeButton3, and neither appears in any branch.
                    case 45u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(2940645278u)), cancelButton24);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(408313581u)), closeButton3);
                        state = (int)key * -1634867448 ^ 97900370;
                        continue;
                    case 39u:
                        state = (GetFlatStyle(cancelButton22) != FlatStyle.Flat ? -1994513370 : -710470320) ^ (int)key * -647190151;
                        continue;
                    // Styles ControlButtonTt and then jumps to a fixed state.
                    case 89u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(3199383739u)), ControlButtonTt);
                        state = -63360147;
                        continue;
                    case 47u:
                        state = (GetFlatStyle(installButton) != FlatStyle.Flat ? 1154836454 : 1679915081) ^ (int)key * 2137035479;
                        continue;
                    case 10u:
                        state = (GetFlatStyle(cancelButton18) != FlatStyle.Standard ? 1166339775 : 51384434) ^ (int)key * -1031470748;
                        continue;
                    case 147u:
                        state = (GetFlatStyle(actionButton9) != FlatStyle.Flat ? 1911716210 : 108597970) ^ (int)key * 1684180430;
                        continue;
                    case 82u:
                        state = (GetFlatStyle(cancelButton4) != FlatStyle.Flat ? -2028177382 : -1193739993) ^ (int)key * -2064168611;
                        continue;
                    // Styles OptionButtonXl, which appears only here.
                    case 61u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(2232709161u)), OptionButtonXl);
                        state = (int)key * 1975564284 ^ 3009787;
                        continue;
                    // Styles ControlButtonSn, which appears only here.
                    case 24u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(3124137071u)), ControlButtonSn);
                        state = (int)key * 610130180 ^ 1254875896;
                        continue;
                    case 101u:
                        SetBorderSize(GetFlatAppearance(pluginRemoveButton), 0);
                        SetBackColor(pluginRemoveButton, GetDefaultBackColor());
                        state = (int)key * 199139048 ^ 2053879437;
                        continue;
                    // Starts SaveButtonAeu's flat look with the Flat style and border size 2. Case
                    // 116 supplies the YellowGreen colour.
                    case 37u:
                        SetFlatStyle(SaveButtonAeu, FlatStyle.Flat);
                        SetBorderSize(GetFlatAppearance(SaveButtonAeu), 2);
                        state = (int)key * -1197693975 ^ -2023934663;
                        continue;
                    case 86u:
                        SetForeColor(ControlButtonSq, default(Color));
                        state = (int)key * -9781656 ^ -2116368968;
                        continue;
                    // Styles startButton7, then picks the next step from actionButton11's
                    // FlatStyle, which case 141 sets through ApplyButtonStyle.
                    case 1u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(1189473457u)), startButton7);
                        state = (GetFlatStyle(actionButton11) != FlatStyle.Flat ? 1853803641 : 902567526) ^ (int)key * 1383839255;
                        continue;
                    case 81u:
                        state = (GetFlatStyle(cancelButton12) == FlatStyle.Standard ? -743421087 : -1977736397) ^ (int)key * 18309486;
                        continue;
                    // Styles cancelButton12, which cases 97 and 81 test.
                    case 32u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(1222428903u)), cancelButton12);
                        state = (int)key * -2026520208 ^ 161449732;
                        continue;
                    case 137u:
                        SetUseVisualStyleBackColor(networkPasteButton, true);
                        state = (int)key * 101249526 ^ 914859681;
                        continue;
                    // Styles five buttons in one step, and branches elsewhere test each of them:
                    // actionButton4 (66, 26), startButton8 (152, 151), cancelButton26 (118, 153),
                    // cancelButton5 (100, 40) and cancelButton11 (121, 96).
                    case 130u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(1532113253u)), actionButton4);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(318631812u)), startButton8);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(2316210630u)), cancelButton26);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bo<string>(3519185772u)), cancelButton5);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(862005536u)), cancelButton11);
                        state = (int)key * 310074271 ^ 1803575057;
                        continue;
                    case 19u:
                        state = (GetFlatStyle(closeButton) != FlatStyle.Standard ? -1764762152 : -1225815273) ^ (int)key * 646055433;
                        continue;
                    // Styles startButton and actionButton2. Cases 18 and 55 test startButton, and
                    // cases 83 and 64 test actionButton2.
                    case 71u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(430160247u)), startButton);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(415089746u)), actionButton2);
                        state = (int)key * -2001166435 ^ -1657480590;
                        continue;
                    case 104u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(2492126708u)), cancelButton14);
                        state = -1195898511;
                        continue;
                    // This one case covers two buttons: ControlButtonSq's visual-style flag and
                    // SaveButtonAeu's Standard flat style.
                    case 148u:
                        SetUseVisualStyleBackColor(ControlButtonSq, true);
                        SetFlatStyle(SaveButtonAeu, FlatStyle.Standard);
                        state = (int)key * -1923665889 ^ 813703318;
                        continue;
                    case 83u:
                        state = (GetFlatStyle(actionButton2) == FlatStyle.Standard ? -1315571148 : -1998872973) ^ (int)key * 2052931480;
                        continue;
                    case 150u:
                        state = (IsWin11() ? 1092800130 : 2118506149) ^ (int)key * 245606561;
                        continue;
                    case 126u:
                        SetBorderSize(GetFlatAppearance(browseButton), 0);
                        state = (int)key * 1866596041 ^ -1794945665;
                        continue;
                    case 73u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.bq<string>(4263878502u)), startButton5);
                        state = (int)key * -322344535 ^ -248838510;
                        continue;
                    // Unlike the other IsWin11() branches, this one negates the test and assigns
                    // the constant directly, so on Windows 11 the next state is -2048166821
                    // whatever this case's key is.
                    case 8u:
                        state = !IsWin11() ? -260050736 : -2048166821;
                        continue;
                    case 76u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(3519597653u)), ControlButtonSl);
                        state = (int)key * 1309569743 ^ 1310819212;
                        continue;
                    // Styles closeButton, closeButton5 and startButton6. Cases 19/29, 142/123 and
                    // 22/6 branch on their styles.
                    case 68u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(2173781904u)), closeButton);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(2342528279u)), closeButton5);
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bp<string>(2132776545u)), startButton6);
                        state = (int)key * 545452890 ^ 1060968099;
                        continue;
                    case 70u:
                        state = (GetFlatStyle(closeButton4) != FlatStyle.Flat ? 446778130 : 1725624443) ^ (int)key * 77718779;
                        continue;
                    case 29u:
                        state = (GetFlatStyle(closeButton) != FlatStyle.Flat ? -1817089435 : -1388812581) ^ (int)key * 958676742;
                        continue;
                    case 128u:
                        state = (GetFlatStyle(cancelButton23) != FlatStyle.Flat ? -680177359 : -135355761) ^ (int)key * -1335717747;
                        continue;
                    case 46u:
                        state = (GetFlatStyle(cancelButton23) == FlatStyle.Standard ? -1088165849 : -1639330799) ^ (int)key * -701713969;
                        continue;
                    // Styles cancelButton22, which cases 95 and 39 test.
                    case 140u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(2784948258u)), cancelButton22);
                        state = (int)key * 2055994804 ^ 1373541578;
                        continue;
                    case 151u:
                        state = (GetFlatStyle(startButton8) != FlatStyle.Standard ? -630360407 : -280460338) ^ (int)key * 1641693610;
                        continue;
                    case 125u:
                        RefreshButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(3915058235u)), cancelButton10);
                        state = -1190827008;
                        continue;
                    case 120u:
                        SetFlatStyle(ControlButtonSq, FlatStyle.Flat);
                        state = (int)key * 831271859 ^ -96973426;
                        continue;
                    // Styles actionButton9, which cases 60 and 147 test against Standard and Flat.
                    case 135u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.br<string>(3341015506u)), actionButton9);
                        state = (int)key * 1595678417 ^ 2086536381;
                        continue;
                    // Styles cancelButton21, which no branch reads.
                    case 13u:
                        ApplyButtonStyle(GetSettingValue(GetSettings(), Module.bn<string>(207556668u)), cancelButton21);
                        state = (int)key * 1581288279 ^ -949198743;
                        continue;
                    // This step does no styling. It only computes the next state, so its one
                    // effect is to route to another step.
                    case 53u:
                        state = (int)key * 1863260366 ^ 817194530;
                        continue;
                    case 93u:
                        state = (GetFlatStyle(closeButton4) != FlatStyle.Standard ? 1382606601 : 1619001199) ^ (int)key * -1161286136;
                        continue;
                    case 51u:
                        SetBorderSize(GetFlatAppearance(voltageResetButton), 0);
                        state = (int)key * 999126973 ^ -1881607277;
                        continue;
                    // Finishes networkPasteButton's Standard look with the default back colour and
                    // an empty fore colour.
                    case 25u:
                        SetBackColor(networkPasteButton, GetDefaultBackColor());
                        SetForeColor(networkPasteButton, default(Color));
                        state = (int)key * -1290971967 ^ 405880164;
                        continue;
                    case 26u:
                        state = (GetFlatStyle(actionButton4) == FlatStyle.Flat ? 1162249684 : 1232577712) ^ (int)key * 1383835276;
                        continue;
                    case 64u:
                        state = (GetFlatStyle(actionButton2) != FlatStyle.Flat ? 321967420 : 870705430) ^ (int)key * 1346701787;
                        continue;
                    case 0u:
                        state = (GetFlatStyle(cancelButton7) != FlatStyle.Standard ? 1177999103 : 2140199571) ^ (int)key * -548319385;
                        continue;
                    // A remainder with no case ends the method normally, and any steps not yet
                    // visited are left undone. This is the only normal exit.
                    default:
                        return;
                }
            }
        }
        catch (Exception ex)
        {
            // Shows only the exception's message, with an empty caption, an OK button and the Hand
            // icon. The exception isn't rethrown, so the caller can't tell that styling stopped
            // early.
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
}
