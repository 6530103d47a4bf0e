// Replacement for NGUI's Localization: the known languages come from the Resources text "Localization",
// a CSV whose first row is KEY followed by the language names; language is the chosen one (the first
// known language until set).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static string mLanguage;

	public static string[] knownLanguages
	{
		get
		{
			if (mLanguages == null)
			{
				var asset = Resources.Load("Localization") as TextAsset;
				if (asset != null && asset.text != null)
				{
					string header = asset.text.Split('\n')[0].TrimEnd('\r');
					var names = new List<string>();
					string[] cells = header.Split(',');
					for (int i = 1; i < cells.Length; i++)
					{
						string cell = cells[i].Trim().Trim('"');
						if (cell.Length > 0)
						{
							names.Add(cell);
						}
					}
					mLanguages = names.ToArray();
				}
			}
			return mLanguages;
		}
	}

	public static string language
	{
		get
		{
			if (mLanguage == null)
			{
				string[] known = knownLanguages;
				mLanguage = known != null && known.Length > 0 ? known[0] : "";
			}
			return mLanguage;
		}
		set
		{
			mLanguage = value;
		}
	}

	// Host side: a fresh world reads the resource again.
	internal static void Reset()
	{
		mLanguages = null;
		mLanguage = null;
	}
}
