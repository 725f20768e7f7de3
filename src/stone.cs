/*
 * Plays the Idle and Hit clips of the object's Animation for prop effect definitions named idle
 * and hit, and queues the repeats. Once playback has ended it tells PropControl through
 * checkanime.
 */
using System;
using System.CodeDom.Compiler;
using UnityEngine;
using Microsoft.CSharp;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Object = System.Object;
using UnityEngine.UI;//Introduce the names of the namespaces to be used



public class stone : PropEffect
{
    bool needcheck=false;
    void Update()
    {
        // Polled every frame; after an effect starts, checkanime runs once, on the first frame
        // with no clip playing.
        if(needcheck&&!GetComponent<Animation>().isPlaying){
            needcheck=false;
            GetComponent<PropControl>().checkanime();
        }
    }
    public override void playanime(Propeffectdef l)
    {
        playanime(l.effectname);
        // With times 3 this gives one Play and two PlayQueued calls. With times 999999 the clip
        // plays once and needcheck is cleared, so no report follows.
        if(l.times>1&&l.times!=999999)
        {
            for(int i=1;i<l.times;i++)
            {
                playqueuedanime(l.effectname);
            }
        }
        needcheck=true;
        if(l.times==999999)
        {
            needcheck=false;
        }
    }
    public void playanime(string animename)
    {
        if (animename != null&&animename.Length>0)
        {
            if (animename.Equals("idle"))
            {
                GetComponent<Animation>().Play("Idle");
            }
            else if (animename.Equals("hit"))
            {
                GetComponent<Animation>().Play("Hit");
            }
            
        }
    }
    public void playqueuedanime(string animename)
    {
        if (animename != null&&animename.Length>0)
        {
            if (animename.Equals("hit"))
            {
                GetComponent<Animation>().PlayQueued("Hit");
            }
            else if (animename.Equals("idle"))
            {
                GetComponent<Animation>().PlayQueued("Idle");
            }
        }
    }
}
