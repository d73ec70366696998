/*
 * Reads the "data/itemdata" text asset into m_lstItemData, one ItemData per line. Each line is
 * split on commas and whitespace, and blank lines and lines whose first token is "//" are skipped.
 * The remaining tokens go to HelpUtil.ReadObjectLine.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class ItemDataMgr {

	public List<ItemData> m_lstItemData = new List<ItemData>();


	public ItemDataMgr() {
	}


	/// <summary>
	/// Appends to the list without clearing it and always returns true.
	/// </summary>
	public bool LoadData() {
        string filename = "data/itemdata";
        StreamReader sr = HelpUtil.OpenTextAssetStreamReader(filename);
		char[] split_char = { '\n', '\r', ',', ' ', '\t' };
		string line_val;
		while ((line_val = sr.ReadLine()) != null) {
			//====================
			line_val.Trim();
			string[] words = line_val.Split(split_char, System.StringSplitOptions.RemoveEmptyEntries);
			if (words.Length <= 0) {
				// It is just empty line.
				continue;
			}
			// The marker must be a separate token: "// note" is skipped, but "//note" is parsed as
			// data.
			if (words[0].Equals("//")) {
				// It is a Comment line
				continue;
			}

			ItemData data = new ItemData();
			HelpUtil.ReadObjectLine(words, data);
			
			m_lstItemData.Add(data);
            Debug.Log(data);
		}
		sr.Close();

		return true;
	}

}
