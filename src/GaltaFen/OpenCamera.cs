/*
 * Shows the shared web camera material on this object's mesh in colour c. Start sets the camera
 * state to NC_OPEN and assigns the material, and Update repeats the colour and material assignment
 * every frame so later changes to c show up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Random = System.Random;

namespace GaltaFen
{
    public class OpenCamera : MonoBehaviour
    {
        //*************** 颜色属性  ***************
        public Color c;
        private MeshRenderer meshRenderer;

        void Start()
        {
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
            TortaLinManager.instance.webCamera.currentState = TortaLinCamera.State.NC_OPEN;
            TortaLinManager.instance.webCamera.cameraMaterial.color = c;
            meshRenderer.material = TortaLinManager.instance.webCamera.cameraMaterial;
        }

        void Update()
        {
            
            // 设置颜色
            TortaLinManager.instance.webCamera.cameraMaterial.color = c;
            meshRenderer.material = TortaLinManager.instance.webCamera.cameraMaterial;
        }
    }
}
