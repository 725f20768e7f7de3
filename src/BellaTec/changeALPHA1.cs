/*
 * Animates the alpha of one material color property, named by color or _TintColor when empty, by
 * sampling the curve offsetX at elapsed time each frame. run loops the curve without end and
 * runonce stops after its last key. pause, clear and reset stop it, and reset also restores the
 * alpha read in Start.
 */
using UnityEngine;

namespace BellaTec {
public class changeALPHA1 : MonoBehaviour {

	Material myMaterial;
	public string color;
	float defaultalpha;

	public bool PlayOnEnable = true;
	/// <summary>
	/// The default curve is flat at 0, so running it unedited makes the property fully transparent.
	/// </summary>
	public AnimationCurve offsetX = AnimationCurve.Linear(0, 0, 1, 0);

	float timeX = 0;
	bool canRun = false;
	bool runOnce = false;

	void Start(){
		offsetX.postWrapMode = WrapMode.Loop;
		
		if (PlayOnEnable)
		{
			canRun = true;
			timeX = 0;
		}
		
		if (color == null || color.CompareTo (string.Empty) == 0)
			defaultalpha = GetComponent<Renderer> ().material.GetColor ("_TintColor").a;
		else
			defaultalpha = GetComponent<Renderer> ().material.GetColor (color).a;
	}

	void Update () {
		if(canRun){
			// Renderer.material gives this renderer its own material instance, so objects sharing
			// the asset are unaffected.
			myMaterial = GetComponent<Renderer> ().material;
			timeX += Time.deltaTime;
			if (color == null || color.CompareTo (string.Empty) == 0){
				Color offsetA = new Color (myMaterial.GetColor ("_TintColor").r, myMaterial.GetColor ("_TintColor").g, myMaterial.GetColor ("_TintColor").b,  offsetX.Evaluate(timeX));
				myMaterial.SetColor("_TintColor", offsetA);
			}else{
				Color offsetA = new Color(myMaterial.GetColor(color).r, myMaterial.GetColor(color).g, myMaterial.GetColor(color).b,  offsetX.Evaluate(timeX));
				myMaterial.SetColor (color, offsetA);
			}
			
			// Stops only in runonce mode, once timeX passes the last key time (0 for an empty
			// curve).
			if(timeX>(offsetX.length > 0 ? offsetX[offsetX.length - 1].time : 0f)&&runOnce){
				canRun = false;
			}
		}
	}
	
	public void pause () {
		canRun = false;
	}
	
	/// <summary>
	/// timeX is kept, so the curve resumes where it stopped; call clear first to restart it from 0.
	/// </summary>
	public void run () {
		canRun = true;
		runOnce = false;
		offsetX.postWrapMode = WrapMode.Loop;
	}
	
	public void clear()
	{
		canRun = false;
		timeX = 0f;
	}
	
	public void reset(){
		canRun = false;
		timeX = 0;
		myMaterial = GetComponent<Renderer> ().material;
		if (color == null || color.CompareTo (string.Empty) == 0) {
			Color offsetA = new Color (myMaterial.GetColor ("_TintColor").r, myMaterial.GetColor ("_TintColor").g, myMaterial.GetColor ("_TintColor").b,  defaultalpha);
			myMaterial.SetColor("_TintColor", offsetA);
		}else{
			Color offsetA = new Color(myMaterial.GetColor(color).r, myMaterial.GetColor(color).g, myMaterial.GetColor(color).b,  defaultalpha);
			myMaterial.SetColor (color, offsetA);
		}
	}

	public void runonce(){
		canRun = true;
		runOnce = true;
		offsetX.postWrapMode = WrapMode.ClampForever;
		offsetX.preWrapMode = WrapMode.ClampForever;

	}

}
}
