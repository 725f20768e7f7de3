/*
 * Create adds this component to a parent object and stores a linked object. On a runtime speed
 * change, it passes the new rate to AdjustSpeedRuntime for that linked object.
 */
using UnityEngine;

public class NcDetachObject : NcEffectBehaviour
{
    public GameObject           m_LinkGameObject;

	public NcDetachObject()
	{		
	}

	public static void Create( GameObject parentObj, GameObject linkObject )
	{
		NcDetachObject attachObject1 = parentObj.AddComponent<NcDetachObject>();
        attachObject1.m_LinkGameObject = linkObject;
	}

	public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
	{
		if (bRuntime) {
            AdjustSpeedRuntime(m_LinkGameObject, fSpeedRate);
		}
	}
}  
