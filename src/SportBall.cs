using System;
using System.CodeDom.Compiler;
using UnityEngine;
using Microsoft.CSharp;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Object = System.Object;
using UnityEngine.UI;//Introduce the names of the namespaces to be used




/// <summary>
/// Plays a prop's animation clips on demand and tells PropControl when the clips have finished so
/// the next effect can be checked.
/// </summary>
public class SportBall : PropEffect
{
	public AudioClip sound;
	bool needcheck=false;
	void Update()
	{
		// Polled every frame because Animation gives no completion callback; needcheck makes the
		// report fire once per playanime call.
		if(needcheck&&!GetComponent<Animation>().isPlaying){
      
			needcheck=false;
			GetComponent<PropControl>().checkanime();
		}
	}

	public override void playanime(Propeffectdef l)
	{
		playanime(l.effectname);
		// 999999 means loop without end; it queues no repeats and never reports completion. For
		// example, times = 3 plays once and queues two more.
		if(l.times>1&&l.times!=999999)
		{
			for(int i=1;i<l.times;i++)
			{
				playqueuedanime(l.effectname);
			}
		}
		needcheck=true;
		// Endless play must not arm the completion check, or an animation that stops would report
		// a finish that never applies.
		if(l.times==999999)
		{
			needcheck=false;
		}
	}

	public void playanime(string animename)
	{
		if (!string.IsNullOrEmpty(animename))
		{
            GetComponent<Animation>().Play(animename);
			
			// The hit sound comes from mainctrl on the parent, so this prop must sit under an
			// object carrying mainctrl.
			if (animename.Equals("hit"))
			{
				transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
			}
		}
	}

	/// <summary>
	/// This calls PlayQueued, not Play, so each repeat waits for the previous one rather than
	/// restarting the clip.
	/// </summary>
	public void playqueuedanime(string animename)
	{
		if (!string.IsNullOrEmpty(animename))
		{
			GetComponent<Animation>().PlayQueued(animename);
		
			if (animename.Equals("hit"))
			{
				transform.parent.GetComponent<mainctrl>().playeffectsound(sound);
			}
		}
	}
}
