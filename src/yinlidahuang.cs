using System;
using System.CodeDom.Compiler;
using UnityEngine;
using Microsoft.CSharp;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Object = System.Object;
using UnityEngine.UI;//Introduce the names of the namespaces to be used


/// <summary>
/// Drives a prop by turning particle objects on and reporting completion after a fixed delay rather
/// than by watching an animation.
/// </summary>
public class yinlidahuang : PropEffect
{
    public GameObject eff_hit1;
    public GameObject eff_hit2;
    public GameObject eff_takein;
    public GameObject eff_glow;
    public AudioClip sound1;
    public AudioClip sound2;
    // Use this for initialization
    void Start()
    {

    }

    public override void playanime(Propeffectdef l)
    {
        // Cancels a pending report from an earlier effect so only the newest effect reports, and
        // only once; an effect that reports nothing leaves it pending.
        if ("start".Equals(l.effectname) || "normalhit".Equals(l.effectname) || "finishhit".Equals(l.effectname))
            CancelInvoke();
        playanime(l.effectname);
    }
    public void playanime(string animename)
    {
        if (animename != null && animename.Length > 0)
        {
            // The delays of 0.5 s and 0.8 s are how long each effect runs before PropControl is
            // told it is done.
            if (animename.Equals("start"))
            {
                eff_takein.SetActive(true);
                Invoke("report", 0.5f);
            }
            else if (animename.Equals("normalhit"))
            {

                transform.parent.GetComponent<mainctrl>().playeffectsound(sound1);
                eff_hit1.SetActive(true);
                eff_glow.SetActive(true);
                Invoke("report", 0.5f);
            }
            else if (animename.Equals("finishhit"))
            {
                transform.parent.GetComponent<mainctrl>().playeffectsound(sound2);
                eff_hit2.SetActive(true);
                Invoke("report", 0.8f);
            }
        }
    }
    public void report()
    {
        GetComponent<PropControl>().checkanime();
    }
}
