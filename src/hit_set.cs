using UnityEngine;

/// <summary>
/// Sits on the combo label (mycontrol.hitui); mycontrol writes the combo count n right after
/// instantiating it, and Start shows it on the label.
/// </summary>
public class hit_set : MonoBehaviour {
	public int n;

	void Start () {
		UILabel label = GetComponentInChildren<UILabel> ();
		if (label != null) {
			label.text = n.ToString ();
		}
	}
}
