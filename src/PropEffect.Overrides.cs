/*
 * Default hooks: playanime does nothing and getjoint returns null unless overridden.
 */
using UnityEngine;

public partial class PropEffect : MonoBehaviour {
	
	public virtual void playanime(Propeffectdef animename){
		
	}


	public virtual Transform getjoint(string s){
		return null;
	}
}
