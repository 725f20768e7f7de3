/*
 * Drives the alpha of the material's _TintColor from an animation curve over elapsed time and
 * keeps its RGB; run starts the clock, pause freezes it, and clear freezes and rewinds it.
 */
using UnityEngine;

public class changeALPHA_R : MonoBehaviour {


	public AnimationCurve offsetX = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0.0f);
	public bool PlayOnEnable = true;
	public WrapMode wrapMode = WrapMode.Loop;
	
	private Material myMaterial;
	private float timeX;
	private bool canRun;


	// Use this for initialization
	void Start () 
	{
	

			// Reading .material gives this renderer its own material instance, so other objects
			// are not tinted.
			myMaterial = this.GetComponent<Renderer>().material;


			if (PlayOnEnable==true) run();

			// Both ends of the curve use the same wrap, so with Loop the curve repeats once timeX
			// passes its last key.
			offsetX.preWrapMode = offsetX.postWrapMode = wrapMode;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		if (canRun)
		{

				timeX += Time.deltaTime;

				Color color = new Color(myMaterial.GetColor("_TintColor").r, myMaterial.GetColor("_TintColor").g,
				                        myMaterial.GetColor("_TintColor").b, offsetX.Evaluate(timeX));
				myMaterial.SetColor("_TintColor", color);

		}
	}

	public void pause()
	{
		canRun = false;
		return;
	}
	public void run()
	{
		canRun = true;
		return;
	}
	public void clear()
	{
		canRun = false;
		timeX = 0;
		return;
	}
}
