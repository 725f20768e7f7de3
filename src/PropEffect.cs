/*
 * Base component for prop effects; its Start and Update are empty.
 */
using UnityEngine;

public partial class PropEffect : MonoBehaviour
{
	void Start ()
	{
		
	}

	void Update ()
	{
	}
}
