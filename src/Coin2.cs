/*
 * Same behaviour as the other coin effects: plays a named clip, and for a clip named "hit" or
 * "wrongHit" has the parent's mainctrl play a sound. playanime(Propeffectdef) plays the clip once,
 * queues the remaining repeats and sets needcheck. Update calls PropControl.checkanime once the
 * Animation component reports it is no longer playing.
 */
using UnityEngine;

public class Coin2 : PropEffect
{
	public AudioClip sound;
	public AudioClip WrongHitSound;
	/// <summary>
	/// True from the end of playanime(Propeffectdef) until Update sees the Animation idle, so the
	/// callback fires once per effect.
	/// </summary>
	bool needcheck = false;

	void Update ()
	{
		if (needcheck && !GetComponent<Animation> ().isPlaying) {
			needcheck = false;
			if(GetComponent<PropControl>()){
				GetComponent<PropControl>().checkanime();
			}
		}
	}

	/// <summary>
	/// Example: times 1 gives one play and no queue. Any times of 999999 leaves needcheck false, so
	/// PropControl gets no callback from this effect.
	/// </summary>
	public override void playanime (Propeffectdef l)
	{
		playanime (l.effectname);
		// Each extra play is queued after the previous one, so the callback fires after the last play.
		if (l.times > 1 && l.times != 999999) {
			for (int i = 1; i < l.times; i++) {
				playqueuedanime (l.effectname);
			}
		}
		needcheck = true;
		if (l.times == 999999) {
			needcheck = false;
		}
	}


	public void playanime (string animename)
	{
		if (!string.IsNullOrEmpty (animename)) {
			GetComponent<Animation> ().Play (animename);
			if (animename.Equals ("hit")) {
				// Requires a parent transform; the sound is skipped if the parent has no mainctrl.
				if (transform.parent.GetComponent<mainctrl> ()) {
					transform.parent.GetComponent<mainctrl> ().playeffectsound (sound);
				}
			}
			if (animename.Equals ("wrongHit")) {
				if (transform.parent.GetComponent<mainctrl> ()) {
					transform.parent.GetComponent<mainctrl> ().playeffectsound (WrongHitSound);
				}
			}
		}
	}

	public void playqueuedanime (string animename)
	{
		if (!string.IsNullOrEmpty (animename)) {
			// The sound for a queued clip is requested now, alongside the play call, rather than
			// when the queue reaches it.
			GetComponent<Animation> ().PlayQueued (animename);
			if (animename.Equals ("hit")) {
				if (transform.parent.GetComponent<mainctrl> ()) {
					transform.parent.GetComponent<mainctrl> ().playeffectsound (sound);
				}
			}
			if (animename.Equals ("wrongHit")) {
				if (transform.parent.GetComponent<mainctrl> ()) {
					transform.parent.GetComponent<mainctrl> ().playeffectsound (WrongHitSound);
				}
			}
		}
	}
}
