using UnityEngine;

/// <summary>
/// 이펙트 스크립트 작성시 예제.
/// 복사해서 사용
/// </summary>
public class EffectScriptSample : NcEffectBehaviour
{
	// Use this for initialization
	void Awake () {
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Unity still calls these empty handlers each physics step, frame and redraw.
	/// </summary>
	void FixedUpdate() {		
	}
	
	public void LateUpdate() {
	}

	void OnDrawGizmos() {
	}
}
