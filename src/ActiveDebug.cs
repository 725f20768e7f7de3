/*
 * Logs each enable and disable with the object's hierarchy-active and self-active flags, in that
 * order.
 */
using UnityEngine;

public class ActiveDebug : MonoBehaviour 
{
    void OnEnable()
    {
        Debug.Log("OnEnable      " + gameObject.activeInHierarchy + "  " + gameObject.activeSelf);
    }

    void OnDisable()
    {
        Debug.Log("OnDisable    " + gameObject.activeInHierarchy + "  " + gameObject.activeSelf);
    }
}
