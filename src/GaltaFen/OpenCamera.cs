using System;
using MotionTek;
using UnityEngine;
using UnityEngine.UI;
using Motiontek;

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
            // The camera has to be open before its material is assigned to this mesh.
            MotionTekManager.instance.webCamera.currentState = MotionTekCamera.State.NC_OPEN;
            MotionTekManager.instance.webCamera.cameraMaterial.color = c;
            meshRenderer.material = MotionTekManager.instance.webCamera.cameraMaterial;
        }

        void Update()
        {
            
            // 设置颜色
            MotionTekManager.instance.webCamera.cameraMaterial.color = c;
            meshRenderer.material = MotionTekManager.instance.webCamera.cameraMaterial;
        }
    }
}
