/*
 * Plays numbered clips on animeGameObject for a fighter prop and places hiteffect on one of four
 * hint points. Every frame, Update pins each hint point to its parent's position minus 3 on z.
 * After playanime(Propeffectdef) has run, Update calls PropControl.checkanime once animeGameObject
 * goes idle. getjoint exposes the same four points by name.
 */
using UnityEngine;

public class gedoushi : PropEffect {
	public GameObject hiteffect;
	public GameObject[] fight_hint_p;
	public AudioClip[] sound;
    public GameObject animeGameObject;
	private bool needcheck = false;
	void Update(){
		if(needcheck&&!animeGameObject.GetComponent<Animation>().isPlaying){
			needcheck = false;
			this.GetComponent<PropControl>().checkanime();
		}
		changeposition ();
	}

	private void changeposition(){
		for(int i=0;i<fight_hint_p.Length;i++){
            // World-space offset, reapplied every frame so each hint follows its parent.
            fight_hint_p[i].transform.position = fight_hint_p[i].transform.parent.position - new Vector3(0, 0, 3);
        }
	}

	public override Transform getjoint (string s)
	{
		// head, shoulder, hand and leg map to fight_hint_p 0 to 3, so the array needs four
		// entries; any other name falls back to the base, which returns null.
		if (s.Equals ("head")) {
			return fight_hint_p[0].transform;
		}else if(s.Equals("shoulder")){
			return fight_hint_p[1].transform;
        }else if(s.Equals("hand")){
            return fight_hint_p[2].transform;
        }else if(s.Equals("leg")){
            return fight_hint_p[3].transform;
        }
		return base.getjoint (s);
	}

	public override void playanime (Propeffectdef l)
{
		playanime(l.effectname);
		if (l.times > 1&&l.times!=999999) {
			for(int i=1;i<l.times;i++){
				playqueuedanime(l.effectname);
			}
		}
		// needcheck is armed for every times value, 999999 included, so that sequence still
		// reports when the clip stops.
		needcheck = true;
	}
	
	
	public void playanime(string animename){
		if(animename!=null&&animename.Length>0){
			Debug.Log(animename);
            // The name is used as the clip name as is; a name with no clip plays nothing.
            animeGameObject.GetComponent<Animation>().Play(animename);
			if(animename.Equals("2")||animename.Equals("3")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[0]);
                // Assigning transform.parent keeps the effect's world position, and
                // SetActive(true) on an already active effect does not rerun its OnEnable.
                hiteffect.transform.parent = fight_hint_p[0].transform;
				hiteffect.SetActive(true);
			}else if(animename.Equals("4")||animename.Equals("5")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[1]);
                hiteffect.transform.parent = fight_hint_p[1].transform;
                hiteffect.SetActive(true);
            }else if(animename.Equals("6")||animename.Equals("7")){
                this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[1]);
                hiteffect.transform.parent = fight_hint_p[2].transform;
                hiteffect.SetActive(true);
            }else if(animename.Equals("8")||animename.Equals("9")){
                this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[2]);
                hiteffect.transform.parent = fight_hint_p[3].transform;
                hiteffect.SetActive(true);
            }
		}
	}
	
	public void playqueuedanime(string animename)
	{
		if(animename!=null&&animename.Length>0){
            animeGameObject.GetComponent<Animation>().PlayQueued(animename);
			if(animename.Equals("2")||animename.Equals("3")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[0]);
                hiteffect.transform.parent = fight_hint_p[0].transform;
                hiteffect.SetActive(true);
            }else if(animename.Equals("4")||animename.Equals("5")){
				this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[1]);
                hiteffect.transform.parent = fight_hint_p[1].transform;
                hiteffect.SetActive(true);
            }else if(animename.Equals("6")||animename.Equals("7")){
                this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[1]);
                hiteffect.transform.parent = fight_hint_p[2].transform;
                hiteffect.SetActive(true);
            }else if(animename.Equals("8")||animename.Equals("9")){
                this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[2]);
                hiteffect.transform.parent = fight_hint_p[3].transform;
                hiteffect.SetActive(true);
            }else if(animename.Equals("10")||animename.Equals("11")||animename.Equals("12")||animename.Equals("13")){
                    this.transform.parent.GetComponent<mainctrl>().playeffectsound(sound[3]);
            }
		}
	}

	/// <summary>
	/// Reports to PropControl directly, without waiting on needcheck.
	/// </summary>
	public void report(){
		this.GetComponent<PropControl>().checkanime();
	}

}
