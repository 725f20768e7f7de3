/*
 * On start, shows fight_hint and reports to PropControl 1.5 seconds later via Invoke; CancelInvoke
 * first drops any pending report, so a restart reports once.
 */
using UnityEngine;

public class GDjinggong1 : PropEffect {
	public GameObject fight_hint;

	public override void playanime (Propeffectdef l)
	{
		if ("start".Equals (l.effectname))
			CancelInvoke ();
		playanime(l.effectname);
	}
	
	public void playanime(string animename){
		if(animename!=null&&animename.Length>0){
			if(animename.Equals("start")){
				fight_hint.SetActive(true);
				Invoke("report",1.5f);
			}
		}
	}

	public void report(){
		this.GetComponent<PropControl>().checkanime();
	}
}
