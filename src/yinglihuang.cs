using System;
using System.CodeDom.Compiler;
using UnityEngine;
using Microsoft.CSharp;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Object = System.Object;
using UnityEngine.UI;//Introduce the names of the namespaces to be used



/// <summary>
/// A prop with no animation; it never calls checkanime, so nothing waits on its completion.
/// </summary>
public class yinglihuang : PropEffect
{
    public override void playanime(Propeffectdef l)
    {
    }
}
