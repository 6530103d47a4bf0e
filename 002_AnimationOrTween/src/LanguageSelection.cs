using UnityEngine;

/// <summary>
/// Attach this script to a UIPopupList to make it auto-populate by the list of languages available.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// Filled in Awake so the items exist before any Start runs.
		Refresh();
	}

	void Start ()
	{
		EventDelegate.Add(mList.onChange, delegate()
		{
			// UIPopupList.current is the list raising the change, so the chosen item becomes the
			// active language.
			Localization.language = UIPopupList.current.value;
		});
	}

	/// <summary>
	/// Refresh the list of languages available.
	/// </summary>

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			// Items are replaced rather than appended, so repeated Refresh calls leave no
			// duplicates.
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			mList.value = Localization.language;
		}
	}
}
