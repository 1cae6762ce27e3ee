/*
 * Edits an XML settings file to match what is ticked in the form's checklists. It loads the
 * document from a path built on the startup directory and selects one node set. It then runs a
 * fixed series of loops, one per setting, in source order. Each loop finds the first node whose
 * chosen attribute holds a given key value, asks one list (or either of two) whether a given item
 * is checked, and writes one of two values into an attribute of that node. After the last loop the
 * document is saved back under the startup directory. Loading, editing and saving all happen in
 * one call, so every run rewrites the saved file.
 */
using System.Windows.Forms;
using System.Xml;

public partial class CheckListForm : Form
{
	/// <summary>
	/// There is no try/catch here. Any exception from loading, selecting, reading an attribute or
	/// saving leaves the method before the save, and edits already made in memory are lost. Order
	/// matters only where two loops find the same node: the loops at 477 and 909 search for the
	/// same attribute/value pair, and the later loop's write wins for the attribute both touch.
	/// Reordering or merging loops must keep that sequence.
	/// </summary>
	private void LoadConfiguration()
	{
		// The document is local to this call. Nothing is cached between calls, so every run starts
		// from the file as it is on disk.
		XmlDocument document = CreateXmlDocument();
		// The code puts no separator between the startup path and the second string. Any separator
		// must already be in the string returned for key 233573186.
		LoadXmlDocument(document, ConcatStrings(GetStartupPath(), Module.bq<string>(233573186u)));
		// The node set is selected once and reused by every loop below. Each foreach starts again
		// at its first node. With 67 loops over n nodes this costs at most 67 × n comparisons; for
		// 100 nodes that is 6,700.
		XmlNodeList nodes = SelectXmlNodes(document, Module.bo<string>(3586705010u));

		// Every loop follows the same shape: scan, match, test a checkbox, write, break. For
		// example, with nodes A, B and C where only B carries the matching value, the loop
		// compares A, then B, writes to B and stops, so C is never read. If no node matches, the
		// loop runs to its end, nothing is written for this setting, and the method carries on to
		// the next loop.
		foreach (XmlNode node in nodes)
		{
			// A match needs both parts: the attribute picked by key 2972640182 must hold the value
			// for key 3531502507. Two nodes with the same value on a different attribute do not
			// match here.
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bo<string>(3531502507u)))
			{
				// The checked state is read again for each loop, not once up front. Ticks made
				// while the method runs could therefore affect only the later loops.
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bn<string>(3313989161u)))
				{
					// Across all loops the "checked" branch writes a value from the same five
					// keys: bq 4209074131, br 848684511, bo 1395587449, bn 1959335323, bp
					// 1363035612.
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					// Across all loops the "unchecked" branch writes a value from a separate five
					// keys: bp 395453548, br 1006203439, bq 1759139139, bn 1609486475, bo
					// 3919553673. No key appears in both groups.
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bp<string>(395453548u));
				}
				// Because of the break, only the first matching node is updated. Any later
				// duplicate carrying the same attribute value keeps whatever the file held.
				break;
			}
		}

		// The loops do not depend on one another. If the loop above found no node, this loop still
		// searches the full node set from the start.
		foreach (XmlNode node in nodes)
		{
			// Matching draws its attribute from five keys: br 2972640182, bo 1630606498, bq
			// 1042655958, bn 4140529552 and bp 1978596739. A node can only be found by a loop that
			// reads an attribute the node actually carries.
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bo<string>(683615763u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bn<string>(2939439809u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// This setting is keyed through bq 1042655958. As with the others, the match value and the
		// checked-item key are separate keys, so the item text does not have to equal the node's
		// value.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bn<string>(114629242u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bn<string>(3079643204u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// Both branches write through attribute key bo 1728436112 here; only the written value
		// changes with the checkbox.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bq<string>(2089948828u)))
			{
				// The item tested is bn 3573035622 in firstCheckList. Unticking it switches the
				// stored value to bq 1759139139 on the next run.
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bn<string>(3573035622u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// The match attribute here is read through bn 4140529552, the same key used by many later
		// loops. Those loops tell their nodes apart by the value key, here bo 3129242304.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bo<string>(3129242304u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bq<string>(1235492704u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// This setting follows two lists, not one.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bn<string>(2708434027u)))
			{
				// The setting counts as on if either list has its item checked. With `||`,
				// eighthCheckList is only queried when firstCheckList lacks bn 744884880. The same
				// item key bn 744884880 is tested again at 1073, against eighthCheckList.
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bn<string>(744884880u)) || ContainsCheckedItem(GetCheckedItems(eighthCheckList), Module.bq<string>(2192038870u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// The match attribute comes from bp 1978596739, the key also used for the pair shared by
		// the loops at 477 and 909.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bq<string>(4231760807u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.br<string>(3013045187u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Another firstCheckList setting. Its write goes to the first node whose attribute under
		// bo 1630606498 equals bq 4254447483.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bq<string>(4254447483u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bn<string>(835687267u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Matched through bn 4140529552 with value br 369476778. The node is changed only if such
		// a node exists in the selected set.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.br<string>(369476778u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bq<string>(1246836042u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// The item key bn 3776000725 is used only here, so this setting is the only one that
		// follows that checkbox.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bq<string>(1679735773u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bn<string>(3776000725u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// This is the last loop driven by firstCheckList on its own; it is tested again only in
		// the two-list loop at 1069.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bn<string>(1441242401u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bo<string>(2176970675u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// From here the settings follow auxFlagsOne. Key bq 3388648021 serves as both the node's
		// match value and the item to look for, so the node value and the checkbox text are the
		// same string.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bq<string>(3388648021u)))
			{
				// If this item is absent from auxFlagsOne's checked entries, including when
				// nothing is checked, the unchecked value is written, not left alone.
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsOne), Module.bq<string>(3388648021u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Match value br 1462908468 differs from the item key bn 2074838214, unlike the loop
		// above.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.br<string>(1462908468u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsOne), Module.bn<string>(2074838214u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Matched through bn 4140529552 with value br 3604766440. The unchecked branch writes bo
		// 3919553673.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.br<string>(3604766440u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsOne), Module.bn<string>(4035047186u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Looks for auxFlagsOne item bp 4265781804. Either branch writes to the first node whose
		// bo 1630606498 attribute equals bo 4289748553.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bo<string>(4289748553u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsOne), Module.bp<string>(4265781804u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Matched through bp 1978596739 with value bo 3933762710, using auxFlagsOne item bo
		// 2949425758.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bo<string>(3933762710u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsOne), Module.bo<string>(2949425758u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// Both branches write under bo 1728436112. Only the value changes, between br 848684511
		// and bo 3919553673.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bn<string>(345635024u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsOne), Module.bp<string>(3252513859u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// From here the settings follow optionList2. Key bn 1525364438 is both the match value and
		// the item looked for.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bn<string>(1525364438u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bn<string>(1525364438u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// Key bq 2432101855 is shared by the match value and the item. Both branches write under
		// bn 489178594.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bq<string>(2432101855u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bq<string>(2432101855u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Matched through bn 4140529552 with value bn 660762843. The item tested, bp 938396572, is
		// a different key.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bn<string>(660762843u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bp<string>(938396572u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// Matched through bq 1042655958 with value bn 2620971815, using item bp 2532114859.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bn<string>(2620971815u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bp<string>(2532114859u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Matched through br 2972640182 with value bp 2389769668, using item bo 101539014.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bp<string>(2389769668u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bo<string>(101539014u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Matched through bo 1630606498 with value br 2934285723, using item bp 2631665184.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.br<string>(2934285723u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bp<string>(2631665184u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Matched through bp 1978596739 with value bp 1905978636, using item bq 1496389478.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bp<string>(1905978636u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bq<string>(1496389478u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Key bp 2147874152 is shared by the match value and the optionList2 item.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bp<string>(2147874152u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bp<string>(2147874152u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Matched through bn 4140529552 with value bq 2010545462, using item bn 545259952.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bq<string>(2010545462u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bn<string>(545259952u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Key bq 2033232138 is shared by the match value and the item.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bq<string>(2033232138u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bq<string>(2033232138u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// This is the last optionList2 loop, matched through bq 1042655958 with value bp
		// 1330815842.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bp<string>(1330815842u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList2), Module.bn<string>(2477428245u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// From here the settings follow optionList3.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bn<string>(3947584974u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bp<string>(3886828645u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// This loop and the one at 909 search for the same pair: attribute bp 1978596739 with
		// value br 3481001568. Both therefore find the same first node, and this loop runs first.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.br<string>(3481001568u)))
			{
				// On if either optionList3 has bp 4128724161 checked or extraFlagsTwo has bq
				// 312976552 checked. The loop at 913 tests bq 312976552 the other way round,
				// against optionList3.
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bp<string>(4128724161u)) || ContainsCheckedItem(GetCheckedItems(extraFlagsTwo), Module.bq<string>(312976552u)))
				{
					// Both branches at 915 and 919 also write under bp 3101990105. The value saved
					// under that key is therefore the later loop's, whatever is stored here.
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Matched through bo 1630606498 with value br 1372897652, using item bo 1835193869.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.br<string>(1372897652u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bo<string>(1835193869u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Key bo 1635887392 is shared by the match value and the item.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bo<string>(1635887392u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bo<string>(1635887392u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Matched through bq 1042655958 with value bn 4206631435, using item bq 653276692.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bn<string>(4206631435u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bq<string>(653276692u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Matched through bp 1978596739 with value bp 4083038280, using item bq 2477475207.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bp<string>(4083038280u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bq<string>(2477475207u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Matched through bo 1630606498 with value bo 2921007684, using item bq 3934981132.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bo<string>(2921007684u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bq<string>(3934981132u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Matched through bq 1042655958 with value bn 2187000930, using item bn 2253102813.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bn<string>(2187000930u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bn<string>(2253102813u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// Key bp 3225581637 is shared by the match value and the item.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bp<string>(3225581637u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bp<string>(3225581637u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// This is the last optionList3 loop, matched through br 2972640182 with value bn
		// 1812451578.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bn<string>(1812451578u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(optionList3), Module.bp<string>(3467477153u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// From here the settings follow fifthCheckList.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bp<string>(3663686788u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(fifthCheckList), Module.bq<string>(1804512491u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Both branches write under br 3537258328; only the value changes with the checkbox.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bo<string>(3253856347u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(fifthCheckList), Module.br<string>(4286498509u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Both branches write under bo 1728436112.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bo<string>(382832423u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(fifthCheckList), Module.br<string>(2133389185u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Both branches write under bq 358349904, switching between bp 1363035612 and bp
		// 395453548.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bn<string>(111289067u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(fifthCheckList), Module.bp<string>(3179895756u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Matched through br 2972640182 with value bo 2541884661, using item bp 3421791272.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bo<string>(2541884661u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(fifthCheckList), Module.bp<string>(3421791272u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// This is the last fifthCheckList loop, matched through bn 4140529552 with value br
		// 1084962903.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.br<string>(1084962903u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(fifthCheckList), Module.bp<string>(4225383471u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// From here the settings follow firstList. Key bn 198751279 is both the match value and
		// the item looked for.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1630606498u))), Module.bn<string>(198751279u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bn<string>(198751279u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// Matched through br 2972640182 with value br 2691356382, using item bp 3618000907.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.br<string>(2691356382u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bp<string>(3618000907u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Matched through bn 4140529552 with value bp 2892314359, using item bo 854504166.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bp<string>(2892314359u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bo<string>(854504166u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Matched through bn 4140529552 with value bp 3134209875, using item br 2680105030.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bp<string>(3134209875u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.br<string>(2680105030u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Key bo 1876187335 is shared by the match value and the item.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bo<string>(1876187335u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bo<string>(1876187335u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Matched through bp 1978596739 with value bp 3330419510, using item bo 452243963.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bp<string>(3330419510u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bo<string>(452243963u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Matched through bq 1042655958 with value bp 820092588, using item br 1096214255.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bp<string>(820092588u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.br<string>(1096214255u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Both branches write under br 3537258328.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.br<string>(3238072227u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bo<string>(4035239573u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bq<string>(4209074131u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Matched through br 2972640182 with value bp 2513361200, using item bo 1002255389.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bp<string>(2513361200u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bo<string>(1002255389u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// Matched through br 2972640182 with value br 2556340158, using item bn 1868532936.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.br<string>(2556340158u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bn<string>(1868532936u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bn<string>(1959335323u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Matched through bn 4140529552 with value br 949946679, using item bo 3873279313.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.br<string>(949946679u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.bo<string>(3873279313u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// This is the last firstList loop, matched through bq 1042655958 with value bo 313420883.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bo<string>(313420883u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(firstList), Module.br<string>(3591464542u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bp<string>(395453548u));
				}
				break;
			}
		}

		// This loop finds the same node as the loop at 477, because the attribute and value are
		// the same. It runs later, so its write under bp 3101990105 is the one that reaches the
		// saved file.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.br<string>(3481001568u)))
			{
				// On if extraFlagsTwo has bn 1612826650 checked or optionList3 has bq 312976552
				// checked. The second list is only queried when the first test fails.
				if (ContainsCheckedItem(GetCheckedItems(extraFlagsTwo), Module.bn<string>(1612826650u)) || ContainsCheckedItem(GetCheckedItems(optionList3), Module.bq<string>(312976552u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// From here the settings follow extraFlagsTwo, matched through bq 1042655958 with value bn
		// 513879098.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bn<string>(513879098u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(extraFlagsTwo), Module.bo<string>(2805321784u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Both branches write under bo 1728436112.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bq<string>(2590908587u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(extraFlagsTwo), Module.bp<string>(2728324494u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bq<string>(1759139139u));
				}
				break;
			}
		}

		// Key bo 1497064312 is the match value and is also looked for in both extraFlagsTwo and
		// optionList3; a tick in either list turns the setting on.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bo<string>(1497064312u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(extraFlagsTwo), Module.bo<string>(1497064312u)) || ContainsCheckedItem(GetCheckedItems(optionList3), Module.bo<string>(1497064312u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(3537258328u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Key bo 2403061581 is shared by the match value and the item.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bo<string>(2403061581u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(extraFlagsTwo), Module.bo<string>(2403061581u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.br<string>(848684511u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Both branches write under bp 3101990105, switching between bp 1363035612 and br
		// 1006203439.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bo<string>(2426198761u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(extraFlagsTwo), Module.bq<string>(243063637u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// From here the settings follow auxFlagsTwo, matched through br 2972640182 with value bo
		// 3850142133.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bo<string>(3850142133u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsTwo), Module.bp<string>(2997152232u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// Matched through bq 1042655958 with value bq 437753270, using item bn 2243082288.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(1042655958u))), Module.bq<string>(437753270u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsTwo), Module.bn<string>(2243082288u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bo<string>(3919553673u));
				}
				break;
			}
		}

		// Both branches write under bp 3101990105.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(4140529552u))), Module.bq<string>(2613595263u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(auxFlagsTwo), Module.bp<string>(897998239u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.bn<string>(1609486475u));
				}
				break;
			}
		}

		// From here the settings follow eighthCheckList, matched through br 2972640182 with value
		// bo 2162761638.
		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.br<string>(2972640182u))), Module.bo<string>(2162761638u)))
			{
				if (ContainsCheckedItem(GetCheckedItems(eighthCheckList), Module.bq<string>(2169352194u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bn<string>(489178594u)), Module.bp<string>(1363035612u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bq<string>(358349904u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		foreach (XmlNode node in nodes)
		{
			if (AreStringsEqual(GetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(1978596739u))), Module.bq<string>(791249635u)))
			{
				// On if eighthCheckList has bn 744884880 checked or firstCheckList has bo
				// 692543906 checked. The same bn 744884880 key is tested against firstCheckList at
				// 97.
				if (ContainsCheckedItem(GetCheckedItems(eighthCheckList), Module.bn<string>(744884880u)) || ContainsCheckedItem(GetCheckedItems(firstCheckList), Module.bo<string>(692543906u)))
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bo<string>(1728436112u)), Module.bo<string>(1395587449u));
				}
				else
				{
					SetNodeValue(GetAttributeByName(GetNodeAttributes(node), Module.bp<string>(3101990105u)), Module.br<string>(1006203439u));
				}
				break;
			}
		}

		// The save is reached only if every loop above completes without an exception. The path is
		// built like the load path, with the startup directory joined to the string for its own
		// key, bn 2729794356.
		SaveXmlDocument(document, ConcatStrings(GetStartupPath(), Module.bn<string>(2729794356u)));
	}
}
