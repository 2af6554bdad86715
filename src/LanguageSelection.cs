/*
 * Fills the attached popup list with the names of the Localization instance's language assets and
 * selects the current language. It then registers this object and the OnLanguageSelection name as
 * the popup's event receiver, and OnLanguageSelection sets Localization's current language.
 */
using UnityEngine;

/// <summary>
/// Very simple example script of how the Localization script can be used.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		// Leaves the list untouched when there is no Localization instance or language array. Null
		// entries are skipped, so list positions need not match array positions.
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset ta = Localization.instance.languages[i];
				if (ta != null) mList.items.Add(ta.name);
			}
			mList.selection = Localization.instance.currentLanguage;
		}
	}

	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
			Localization.instance.currentLanguage = language;
	}
}
