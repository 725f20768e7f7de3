// Stand-in for NGUI: the tweens, as the game's scripts use them.
using UnityEngine;

public class UITweener : MonoBehaviour
{
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
}
