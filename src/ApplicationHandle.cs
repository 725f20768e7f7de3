/*
 * Forwards Unity's OnDestroy to whatever callback is assigned to onDestroy, if any.
 */
using UnityEngine;

public class ApplicationHandle : MonoBehaviour {

    public delegate void Action();
    public Action onDestroy;
    void OnDestroy()
    {
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
}
