using UnityEngine;

/// <summary>
/// Base class for per-target visual effects; subclasses play an effect and then call
/// PropControl.checkanime.
/// </summary>
public class PropEffect : MonoBehaviour
{
	void Start ()
	{
		
	}

	void Update ()
	{
	}

	public virtual void playanime (Propeffectdef l)
	{
	}
}
