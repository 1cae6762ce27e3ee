/*
 * Handles a click on a context-menu item by finding the control the menu belongs to and acting on
 * that control's text. A first five-case state loop checks that sender is a ToolStripMenuItem and
 * that its owner is a ContextMenuStrip, and returns early if either is missing. A second 164-case
 * state loop compares the control's text against a series of strings. The outcome of each
 * comparison steers the key toward cases that join GetStartupPath() with another string and pass
 * the result to aje or ajf, and some branches depend on Is64BitOs() instead. Exceptions raised in
 * the second loop are passed to ShowMessage.
 */
using System;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Both loops use one scheme. The key is XORed with -1708791133, the result is read as an
	/// unsigned state, and its remainder picks a case. Each case does its work and writes a new
	/// key, often as state times a constant XOR another constant, so the order of steps lives only
	/// in these numbers. Changing any constant or case label reroutes the whole flow.
	/// </summary>
	private void OnContextMenuItemClick(object sender, EventArgs e)
	{
		// Starts as null so that case 3 can return when the owner lookup in case 4 yields no
		// ContextMenuStrip; the as-cast there turns any other owner type into null.
		ContextMenuStrip menu = null;
		// The as-cast leaves item null when the event comes from anything but a ToolStripMenuItem,
		// and case 2 then returns without doing anything.
		ToolStripMenuItem item = sender as ToolStripMenuItem;
		// Holds the unsigned form of the decoded key. The second loop reuses it, and many cases
		// there multiply it into the next key.
		uint state;
		// Traced: -641760970 XOR -1708791133 is 0x439A6B95, which is 1134193557, and its remainder
		// by 5 is 2, so the null check on item runs first. The key written by that case decodes to
		// 1998496574, remainder 4, so the owner lookup follows.
		int key = -641760970;
		bool resolved = false;
		// resolved is set only in the default case, which ends this loop and lets the handler go
		// on to GetSourceControl.
		while (!resolved)
		{
			int value = key ^ -1708791133;
			state = (uint)value;
			switch (state % 5u)
			{
			// Case 0 reloads the starting key, which sends the flow back to case 2.
			case 0u:
				key = -641760970;
				continue;
			// A null menu here means the item had no ContextMenuStrip owner, so the handler
			// returns before touching any control.
			case 3u:
				if (menu == null)
				{
					return;
				}
				key = (int)state * -270370853 ^ -185018610;
				continue;
			case 4u:
				// GetOwnerToolStrip(item) may return any owner; only a ContextMenuStrip survives
				// the as-cast, and anything else leaves menu null for case 3.
				menu = GetOwnerToolStrip(item) as ContextMenuStrip;
				key = (int)state * 918560366 ^ -966632480;
				continue;
			case 2u:
				if (item == null)
				{
					return;
				}
				key = (int)state * -2147457505 ^ -609538922;
				continue;
			// Cases 0, 2, 3 and 4 have labels, so only a remainder of 1 reaches this default and
			// finishes the checks.
			default:
				resolved = true;
				break;
			}
		}
		// This call, like the first loop, runs outside the try block, so an exception here or
		// above is not caught by the handler at the end.
		Control source = GetSourceControl(menu);
		// Everything from here on, including every GetControlText, StringsEqual, aje and ajf call,
		// is covered by the catch at the end.
		try
		{
			// The first two comparisons choose the entry key directly. Traced: -660105158 XOR
			// -1708791133 is 1115845273, whose remainder by 164 is 97, so a match here goes
			// straight to case 97 and its aje call.
			if (StringsEqual(GetControlText(source), Module.bt<string>(4243373599u)))
			{
				key = -660105158;
			}
			else
			{
				// The same comparison, with the same two keys, reappears in case 62, so the loop
				// can re-enter this test from inside.
				key = StringsEqual(GetControlText(source), Module.bu<string>(3767683278u)) ? -624778614 : -1954712495;
			}
			// This loop has no exit condition of its own; it ends only through the default case's
			// return or an exception. GetControlText(source) is called again in each comparing
			// case, so the text is read afresh at every test.
			while (true)
			{
				// Decoding uses the same XOR as the first loop, but the remainder is taken by 164,
				// so the labels run from 0 to 163.
				int value = key ^ -1708791133;
				state = (uint)value;
				// The case labels appear in no numeric order, and their order in the text says
				// nothing about the order in which they run; only the keys decide which case
				// follows which.
				switch (state % 164u)
				{
				// Sets the same key as the first match at the top, which routes to case 97.
				case 107u:
					key = -660105158;
					continue;
				// Cases written with !StringsEqual pick the first key on a mismatch and the second
				// on a match. Cases without the negation do the opposite, so the two key columns
				// do not map to match and mismatch the same way in every case.
				case 19u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(3639693525u)) ? -2061645914 : -1128165471;
					continue;
				// Action cases follow one pattern: they join GetStartupPath() with the value of a
				// Module call, pass the result to aje or ajf, and then derive the next key from
				// state so that the following step is fixed.
				case 162u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(4132947131u)));
					key = (int)state * 1289421189 ^ -1168162003;
					continue;
				// Cases such as this one do no work and only step to another key; they sit between
				// tests and actions in the chain.
				case 155u:
					key = (int)state * -858740811 ^ 546571790;
					continue;
				case 89u:
					key = StringsEqual(GetControlText(source), Module.bw<string>(3118204425u)) ? -1197068731 : -812145659;
					continue;
				case 124u:
					key = !StringsEqual(GetControlText(source), Module.bu<string>(295976480u)) ? -656583415 : -868611301;
					continue;
				case 80u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(2352695382u)));
					key = (int)state * 2049090702 ^ -1877207025;
					continue;
				case 157u:
					key = StringsEqual(GetControlText(source), Module.bu<string>(1026257781u)) ? -1502701334 : -920510096;
					continue;
				case 39u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(277012359u)));
					key = (int)state * 1812785158 ^ -738178727;
					continue;
				case 163u:
					key = (int)state * 892188493 ^ 187255688;
					continue;
				case 149u:
					key = (int)state * 1390218573 ^ 686745728;
					continue;
				case 63u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(1272315709u)));
					key = (int)state * 2134732458 ^ 389808997;
					continue;
				case 23u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(1207928728u)));
					key = (int)state * -1724920627 ^ -622361174;
					continue;
				case 117u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(3032004821u)) ? -1553222611 : -105336952;
					continue;
				case 38u:
					key = (int)state * -62065837 ^ 257567645;
					continue;
				case 75u:
					key = StringsEqual(GetControlText(source), Module.bu<string>(1848483378u)) ? -1724448269 : -1921821341;
					continue;
				case 81u:
					// Case 81 and case 120 compare against the same Module.bs number, 1690819124,
					// but lead to different keys.
					key = !StringsEqual(GetControlText(source), Module.bs<string>(1690819124u)) ? -339407508 : -340569417;
					continue;
				case 98u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(1830782503u)) ? -870091417 : -1482511023;
					continue;
				case 100u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(301191737u)));
					key = (int)state * 635235696 ^ 911880067;
					continue;
				case 137u:
					key = StringsEqual(GetControlText(source), Module.bw<string>(2886005862u)) ? -795642771 : -671319888;
					continue;
				case 133u:
					// This case makes two ajf calls in a row; if the first one throws, the second
					// is skipped and control goes to the catch.
					ajf(ConcatStrings(GetStartupPath(), Module.bw<string>(1677390518u)));
					ajf(ConcatStrings(GetStartupPath(), Module.bs<string>(1370068590u)));
					key = (int)state * -338536065 ^ 1788279601;
					continue;
				case 84u:
					ajf(ConcatStrings(GetStartupPath(), Module.bv<string>(743869002u)));
					key = (int)state * 508579643 ^ 137972429;
					continue;
				case 114u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(1732447190u)) ? -1018706925 : -752384945;
					continue;
				case 134u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(5874011u)));
					key = (int)state * -1105267268 ^ 1020534497;
					continue;
				case 41u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(2650927005u)));
					key = (int)state * 280361381 ^ -807272541;
					continue;
				case 52u:
					key = StringsEqual(GetControlText(source), Module.bs<string>(1649048727u)) ? -143208667 : -2129804481;
					continue;
				case 77u:
					ajf(ConcatStrings(GetStartupPath(), Module.bt<string>(1972832943u)));
					key = (int)state * -9835781 ^ 1292921076;
					continue;
				case 120u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(1690819124u)) ? -505996638 : -1209730091;
					continue;
				case 49u:
					key = !StringsEqual(GetControlText(source), Module.bw<string>(1158211990u)) ? -1052216815 : -852421844;
					continue;
				case 160u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(849637520u)) ? -160634510 : -939330310;
					continue;
				case 132u:
					key = (int)state * 1385287965 ^ -745190301;
					continue;
				case 8u:
					key = (int)state * -1283749927 ^ 2020727443;
					continue;
				case 29u:
					key = (int)state * 1131212951 ^ 1617411176;
					continue;
				case 151u:
					ajf(ConcatStrings(GetStartupPath(), Module.bt<string>(3985226252u)));
					key = (int)state * -863518308 ^ -159339709;
					continue;
				case 57u:
					key = StringsEqual(GetControlText(source), Module.bv<string>(1118694838u)) ? -303583212 : -937646570;
					continue;
				case 95u:
					key = (int)state * -1651791388 ^ 1656312159;
					continue;
				case 110u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(102503400u)));
					key = (int)state * 612571151 ^ 258580523;
					continue;
				case 46u:
					// Here the chosen constant is XORed with state times -1124914200 instead of
					// being used directly, so the next case depends on both the comparison and the
					// current state. Cases 111, 158 and 99 use the same form.
					key = (StringsEqual(GetControlText(source), Module.bw<string>(483246414u)) ? 1173658969 : 792032584) ^ (int)state * -1124914200;
					continue;
				case 109u:
					key = (int)state * 2112605523 ^ -650910250;
					continue;
				case 135u:
					key = StringsEqual(GetControlText(source), Module.bu<string>(3584829587u)) ? -677521898 : -2125619325;
					continue;
				case 136u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(1622109542u)));
					key = (int)state * -1643407753 ^ -1701023409;
					continue;
				case 4u:
					key = (int)state * -1039536768 ^ 634970616;
					continue;
				case 88u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(3429140971u)) ? -1467049404 : -569829541;
					continue;
				case 6u:
					key = (int)state * -370241911 ^ 1950280665;
					continue;
				case 50u:
					key = StringsEqual(GetControlText(source), Module.bv<string>(2442829129u)) ? -804526024 : -950323197;
					continue;
				case 103u:
					// Case 103 branches on Is64BitOs() rather than on the text. Cases 24, 112 and
					// 144 do the same, and 24 and 112 are written with the negation, which swaps
					// which key goes with which result.
					key = Is64BitOs() ? -322650268 : -1247382540;
					continue;
				case 54u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(2669821917u)));
					key = (int)state * -747161935 ^ 680379200;
					continue;
				case 47u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(2267875536u)));
					key = (int)state * -1102906823 ^ -1646640201;
					continue;
				case 56u:
					ajf(ConcatStrings(GetStartupPath(), Module.bt<string>(3886906437u)));
					key = (int)state * 1955396028 ^ -2038123917;
					continue;
				case 9u:
					key = StringsEqual(GetControlText(source), Module.bs<string>(1049806740u)) ? -1738905572 : -1889054597;
					continue;
				case 119u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(2167780060u)));
					key = (int)state * 1181166484 ^ 1994232687;
					continue;
				case 125u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(122430624u)));
					key = (int)state * -181836483 ^ -1697456014;
					continue;
				case 40u:
					key = (int)state * -1890992257 ^ -868689565;
					continue;
				case 127u:
					key = (int)state * -281984766 ^ -275410931;
					continue;
				case 24u:
					key = !Is64BitOs() ? -1328841072 : -1424733651;
					continue;
				case 141u:
					key = !StringsEqual(GetControlText(source), Module.bu<string>(1665728249u)) ? -257251406 : -296229280;
					continue;
				case 121u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(2275651546u)));
					key = (int)state * 1499879156 ^ 2051685760;
					continue;
				case 30u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(3674391088u)) ? -860792777 : -1087609672;
					continue;
				case 143u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(3065489342u)));
					key = (int)state * 1238511965 ^ -2141825973;
					continue;
				case 36u:
					ajf(ConcatStrings(GetStartupPath(), Module.bs<string>(2937901987u)));
					key = (int)state * -2037982627 ^ 1043406821;
					continue;
				case 111u:
					key = (StringsEqual(GetControlText(source), Module.bt<string>(165422001u)) ? -1899062017 : -897292429) ^ (int)state * -1976760228;
					continue;
				case 53u:
					// Case 53 runs three calls in order, two ajf and then one aje; an exception in
					// any of them stops the ones after it.
					ajf(ConcatStrings(GetStartupPath(), Module.bs<string>(2403747140u)));
					ajf(ConcatStrings(GetStartupPath(), Module.bt<string>(1506178931u)));
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(1749639742u)));
					key = (int)state * -1145472655 ^ -482354011;
					continue;
				case 106u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(237237812u)) ? -1639936409 : -2007099319;
					continue;
				case 5u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(4235114010u)));
					key = (int)state * 1189553074 ^ -1281179559;
					continue;
				case 72u:
					ajf(ConcatStrings(GetStartupPath(), Module.bw<string>(941882952u)));
					key = (int)state * -1515382861 ^ -123953806;
					continue;
				case 18u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(2611987220u)));
					key = (int)state * -905782115 ^ 943314123;
					continue;
				case 161u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(3699673234u)));
					key = (int)state * -1830465972 ^ 79281455;
					continue;
				case 43u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(2905236246u)));
					key = (int)state * -1825386900 ^ 874456151;
					continue;
				case 28u:
					key = (int)state * -390267141 ^ 1962888035;
					continue;
				case 73u:
					key = StringsEqual(GetControlText(source), Module.bv<string>(3132326149u)) ? -508196045 : -1922399286;
					continue;
				case 78u:
					ajf(ConcatStrings(GetStartupPath(), Module.bw<string>(2727366428u)));
					key = (int)state * -306031997 ^ -1879041795;
					continue;
				case 37u:
					key = (int)state * -1136141170 ^ -1350543555;
					continue;
				case 97u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(951102120u)));
					key = (int)state * 1966069760 ^ -850305406;
					continue;
				case 92u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(1209160753u)));
					key = (int)state * -1997019430 ^ -2049648904;
					continue;
				case 27u:
					ajf(ConcatStrings(GetStartupPath(), Module.bt<string>(1223798626u)));
					key = (int)state * -559804456 ^ -1306693745;
					continue;
				case 145u:
					ajf(ConcatStrings(GetStartupPath(), Module.bt<string>(3544442625u)));
					key = (int)state * 1971688492 ^ 882268396;
					continue;
				case 71u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(385259602u)));
					key = (int)state * 366770377 ^ 381615892;
					continue;
				case 0u:
					// In this loop case 0 is an ordinary comparison step, unlike the reset role
					// that case 0 has in the first loop.
					key = StringsEqual(GetControlText(source), Module.bw<string>(3040324855u)) ? -1950307708 : -950817148;
					continue;
				case 76u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(1251830233u)) ? -1866784861 : -1555237372;
					continue;
				case 14u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(1348590474u)));
					key = (int)state * 253022110 ^ -610951058;
					continue;
				case 150u:
					ajf(ConcatStrings(GetStartupPath(), Module.bw<string>(2805245998u)));
					key = (int)state * -874544006 ^ -1942029833;
					continue;
				case 21u:
					key = (int)state * -1575851177 ^ -1892060620;
					continue;
				case 44u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(2761715743u)) ? -599876542 : -808482728;
					continue;
				case 116u:
					key = (int)state * 1880660215 ^ -1288567393;
					continue;
				case 153u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(4257144824u)));
					key = (int)state * -299010492 ^ 1975456583;
					continue;
				case 35u:
					ajf(ConcatStrings(GetStartupPath(), Module.bu<string>(1939688459u)));
					key = (int)state * -581379468 ^ -718143449;
					continue;
				case 93u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(2043991057u)) ? -556058006 : -1831814035;
					continue;
				case 74u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(2794073479u)));
					key = (int)state * 71093303 ^ -325757919;
					continue;
				case 58u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(1541786352u)) ? -318924950 : -2125009047;
					continue;
				case 138u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(1740722277u)) ? -324006471 : -1682805913;
					continue;
				case 131u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(759577294u)) ? -1200642912 : -317462661;
					continue;
				case 55u:
					ajf(ConcatStrings(GetStartupPath(), Module.bs<string>(157372529u)));
					key = (int)state * 969873987 ^ 1945654418;
					continue;
				case 115u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(556867187u)));
					key = (int)state * 135539931 ^ 201829630;
					continue;
				case 7u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(1450248679u)) ? -1864852147 : -486886342;
					continue;
				case 86u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(2237779212u)));
					key = (int)state * -750580391 ^ -372665883;
					continue;
				case 70u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(2039323366u)) ? -745716569 : -75937912;
					continue;
				case 79u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(2212958735u)));
					key = (int)state * 2118529690 ^ -741457799;
					continue;
				case 104u:
					ajf(ConcatStrings(GetStartupPath(), Module.bu<string>(2030942821u)));
					key = (int)state * 106849697 ^ 2007614880;
					continue;
				case 139u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(2125255687u)) ? -1046892153 : -856623889;
					continue;
				case 96u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(1341782404u)));
					key = (int)state * 455324062 ^ 407518490;
					continue;
				case 108u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(3583794686u)));
					key = (int)state * -869749479 ^ -1806859281;
					continue;
				case 20u:
					key = (int)state * 932026911 ^ -435385761;
					continue;
				case 105u:
					// Cases 105 and 140 pass the same Module.bu number, 293906678, to aje, so two
					// routes end in the same call; they differ only in the constants that derive
					// the next key.
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)));
					key = (int)state * 735788543 ^ 981752184;
					continue;
				case 128u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(3841408920u)) ? -812389522 : -1498196778;
					continue;
				case 152u:
					key = (int)state * 1832136189 ^ -1205502261;
					continue;
				case 113u:
					key = (int)state * -1796239271 ^ -1408555480;
					continue;
				case 22u:
					key = (int)state * 3688335 ^ -1855039065;
					continue;
				case 31u:
					ajf(ConcatStrings(GetStartupPath(), Module.bt<string>(1542195776u)));
					key = (int)state * 409667279 ^ -615768896;
					continue;
				case 42u:
					key = StringsEqual(GetControlText(source), Module.bs<string>(1890566453u)) ? -569742428 : -1659114979;
					continue;
				case 16u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(1711304600u)));
					key = (int)state * 639827977 ^ -912763373;
					continue;
				case 129u:
					key = StringsEqual(GetControlText(source), Module.bs<string>(578152108u)) ? -2113653515 : -1221345847;
					continue;
				case 12u:
					key = (int)state * 1302849565 ^ 1296413579;
					continue;
				case 123u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(2553151182u)));
					key = (int)state * -1910038029 ^ -1865975782;
					continue;
				case 67u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(2541746808u)) ? -693463147 : -860750125;
					continue;
				case 68u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(2263306541u)));
					key = (int)state * 1400451533 ^ -1302789599;
					continue;
				case 59u:
					key = !StringsEqual(GetControlText(source), Module.bt<string>(2471350545u)) ? -1849572027 : -142607956;
					continue;
				case 83u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(1251961085u)));
					key = (int)state * -2082703317 ^ 355744958;
					continue;
				case 60u:
					key = (int)state * -229614199 ^ 1515782203;
					continue;
				case 158u:
					key = (StringsEqual(GetControlText(source), Module.bt<string>(2391436779u)) ? -1523048584 : -166034995) ^ (int)state * -898746468;
					continue;
				case 154u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(914591448u)));
					key = (int)state * 842722022 ^ 1456207206;
					continue;
				case 87u:
					key = StringsEqual(GetControlText(source), Module.bv<string>(659030158u)) ? -1940485654 : -325905946;
					continue;
				case 69u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(2586084602u)) ? -1417677094 : -1960184101;
					continue;
				case 112u:
					key = !Is64BitOs() ? -36317006 : -1144741347;
					continue;
				case 33u:
					key = !StringsEqual(GetControlText(source), Module.bu<string>(4224546460u)) ? -868340859 : -679449789;
					continue;
				case 85u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(2092703592u)));
					key = (int)state * 652062296 ^ -75877221;
					continue;
				case 147u:
					key = (int)state * -911358220 ^ -1907087505;
					continue;
				case 142u:
					// Like the other negated tests, a mismatch takes the first key, -1493811767,
					// and a match takes the second.
					key = !StringsEqual(GetControlText(source), Module.bs<string>(2845256537u)) ? -1493811767 : -610302894;
					continue;
				case 122u:
					key = !StringsEqual(GetControlText(source), Module.bw<string>(193358247u)) ? -1017987140 : -1254514351;
					continue;
				case 65u:
					key = (int)state * 1514969281 ^ -89526374;
					continue;
				case 144u:
					key = Is64BitOs() ? -1296376588 : -1975415507;
					continue;
				case 156u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(1771618692u)) ? -1048425163 : -530707490;
					continue;
				case 48u:
					key = StringsEqual(GetControlText(source), Module.bw<string>(222203049u)) ? -682079765 : -228684498;
					continue;
				case 1u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(3576638207u)));
					key = (int)state * -2030719915 ^ -930576282;
					continue;
				case 64u:
					key = StringsEqual(GetControlText(source), Module.bu<string>(2396847327u)) ? -609708737 : -1595281037;
					continue;
				case 26u:
					ajf(ConcatStrings(GetStartupPath(), Module.bu<string>(3767387592u)));
					key = (int)state * -1657955424 ^ 1914601335;
					continue;
				case 90u:
					ajf(ConcatStrings(GetStartupPath(), Module.bu<string>(3310524410u)));
					key = (int)state * 417055928 ^ 2107652437;
					continue;
				case 94u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(506241654u)) ? -2042375376 : -1367877343;
					continue;
				case 61u:
					key = (int)state * 205524234 ^ 835397817;
					continue;
				case 15u:
					key = (int)state * -2112251774 ^ -1549552827;
					continue;
				case 159u:
					ajf(ConcatStrings(GetStartupPath(), Module.bv<string>(2871117315u)));
					key = (int)state * 1257252397 ^ 521289243;
					continue;
				case 3u:
					key = (int)state * -831965928 ^ -577636245;
					continue;
				case 140u:
					aje(ConcatStrings(GetStartupPath(), Module.bu<string>(293906678u)));
					key = (int)state * -628716116 ^ -1254774466;
					continue;
				case 102u:
					aje(ConcatStrings(GetStartupPath(), Module.bt<string>(2262677584u)));
					key = (int)state * -103841889 ^ -1627093203;
					continue;
				case 34u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(2121563874u)));
					key = (int)state * -1102460691 ^ 448414948;
					continue;
				case 130u:
					aje(ConcatStrings(GetStartupPath(), Module.bs<string>(2380430397u)));
					key = (int)state * -1476539105 ^ 933398956;
					continue;
				case 45u:
					key = (int)state * -796323123 ^ -2101252502;
					continue;
				case 91u:
					key = StringsEqual(GetControlText(source), Module.bt<string>(1039904432u)) ? -1966319380 : -1232195592;
					continue;
				case 148u:
					key = !StringsEqual(GetControlText(source), Module.bu<string>(1117561424u)) ? -2012918580 : -549592838;
					continue;
				case 66u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(3876824113u)));
					key = (int)state * 1298149487 ^ -303885347;
					continue;
				case 17u:
					key = StringsEqual(GetControlText(source), Module.bw<string>(3484532015u)) ? -1046824068 : -427506119;
					continue;
				case 13u:
					key = StringsEqual(GetControlText(source), Module.bu<string>(2762406866u)) ? -2053157110 : -1832315532;
					continue;
				case 101u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(550609828u)));
					key = (int)state * -331240497 ^ 691385680;
					continue;
				case 11u:
					key = !StringsEqual(GetControlText(source), Module.bt<string>(1360188453u)) ? -1560583490 : -965067226;
					continue;
				case 82u:
					key = (int)state * 561497161 ^ 1447587979;
					continue;
				case 32u:
					key = !StringsEqual(GetControlText(source), Module.bv<string>(736073994u)) ? -310287143 : -1423748634;
					continue;
				case 99u:
					key = (StringsEqual(GetControlText(source), Module.bs<string>(1888290289u)) ? -1354396211 : -373658321) ^ (int)state * -380090380;
					continue;
				case 25u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(3637417361u)) ? -1296303842 : -99429259;
					continue;
				case 51u:
					ajf(ConcatStrings(GetStartupPath(), Module.bu<string>(3219023643u)));
					key = (int)state * 1884366572 ^ 75408501;
					continue;
				case 10u:
					aje(ConcatStrings(GetStartupPath(), Module.bw<string>(499115939u)));
					key = (int)state * -110519498 ^ 102797384;
					continue;
				case 62u:
					// Case 62 repeats the second entry comparison, so reaching it puts the flow
					// back at the same choice as before the loop.
					key = StringsEqual(GetControlText(source), Module.bu<string>(3767683278u)) ? -624778614 : -1954712495;
					continue;
				case 118u:
					aje(ConcatStrings(GetStartupPath(), Module.bv<string>(1949189619u)));
					key = (int)state * 484148972 ^ -561585404;
					continue;
				case 2u:
					key = !StringsEqual(GetControlText(source), Module.bs<string>(2645509208u)) ? -1437112051 : -2093357055;
					continue;
				case 126u:
					key = !StringsEqual(GetControlText(source), Module.bu<string>(3668642518u)) ? -1067356509 : -1215655313;
					continue;
				default:
					// A remainder with no label ends the handler normally. This is the only return
					// inside the try, so every path must eventually produce such a remainder, or
					// end in an exception, for the handler to finish.
					return;
				}
			}
		}
		catch (Exception ex)
		{
			// Any exception raised in the loop is handed to ShowMessage with the result of
			// GetExceptionMessage, an empty caption, an OK button, the Hand icon and Button1 as
			// default. Afterwards the handler returns, so actions that already ran stay done and
			// later ones in that chain are skipped.
			ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}
}
