using UnityEngine;

/// <summary>
/// This script allows you to make a pop-up list of all the possible language choices.
/// As the user makes a choice, the language used by Localization will change automatically.
/// The pop-up list's starting position is automatically chosen in the Awake() function based
/// on the language set by Localization. If you alter the Localization's language at run-time,
/// make sure to call Localization.language = xxx, and then call Refresh() on this script.
/// It will update its own selection instead of changing the language again.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake ()
	{
		mList = GetComponent<UIPopupList>();
		// mList must be set before Refresh, which does nothing while it is null.
		Refresh();
	}

	void Start ()
	{
		// Register the selection callback
		EventDelegate.Add(mList.onChange, 
			()=> {
				// current is the popup list raising this change.
				Localization.language = UIPopupList.current.value;
			});
	}

	/// <summary>
	/// Refresh the list of available language options.
	/// </summary>

	public void Refresh ()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			// Cleared first so repeated Refresh calls do not duplicate entries.
			mList.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			// Exclusive callback -- should not result in OnSelectionChange events
			mList.value = Localization.language;
		}
	}
}
