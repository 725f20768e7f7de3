using System;
using System.CodeDom.Compiler;
using UnityEngine;
using Microsoft.CSharp;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Object = System.Object;
using UnityEngine.UI;//Introduce the names of the namespaces to be used



/// <summary>
/// Places a static prop only after its InitialTime, given in milliseconds, has passed since create.
/// </summary>
public class StaticPropControl : MonoBehaviour
{
    public Prop prop;
    float time;
    bool inited;
    bool created = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (created)
        {
            // The timer is kept in milliseconds to match prop.InitialTime; for example, 0.5 s is
            // 500.
            time += Time.deltaTime * 1000;
            if (!inited && time > prop.InitialTime)
            {
                inited = true;
                init();
            }
        }

    }

    /// <summary>
    /// Parks the prop off screen at (99, 99) until init moves it into place. The scale is
    /// multiplied, so calling create twice compounds it.
    /// </summary>
    public void create(Prop p)
    {

        prop = p;
        transform.position = new Vector3(99, 99, 0);
        // Multiplies the current scale instead of setting it, so the prefab's own scale is kept as
        // the base.
        transform.localScale *= prop.InitialSize;
        time = 0;
        created = true;
    }
    public void init()
    {
        transform.localPosition = prop.InitialPosition;
    }

}
