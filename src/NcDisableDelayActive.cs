/*
 * This component has no behaviour beyond an empty constructor.
 */
using UnityEngine;

public class NcDisableDelayActive : MonoBehaviour
{
    public NcDisableDelayActive()
	{
	}
}
