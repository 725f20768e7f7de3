/*
 * Fades this object's material _TintColor alpha along the offsetX curve over time, keeping its
 * RGB.
 */
using UnityEngine;

public class changeALPHA : MonoBehaviour {

	private Material myMaterial;
	private float timeX;
	private bool canRun = false;

	/// <summary>
	/// The default curve is 0 at both ends, so alpha stays 0 until another curve is set.
	/// </summary>
	public AnimationCurve offsetX = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 0);
	public bool PlayOnEnable = true;
	// Use this for initialization
	void Start () {
		myMaterial = GetComponent<Renderer>().material;
		if(PlayOnEnable)
		{
			canRun = true;
			timeX = 0.0f;
		}
		
		// Both repeat every second from 1 s on: clear zeroes timeX and stops the fade, and run
		// restarts it.
		InvokeRepeating("clear",1.0f,1.0f);
		InvokeRepeating("run",1.0f,1.0f);
	}

	// Update is called once per frame
	void Update () {
		if(canRun)
		{
			timeX += Time.deltaTime;
			Color temp = new Color(myMaterial.GetColor("_TintColor").r,myMaterial.GetColor("_TintColor").g,myMaterial.GetColor("_TintColor").b,this.offsetX.Evaluate(timeX));
			
			myMaterial.SetColor("_TintColor",temp);

		}
	}
	
	public void pause()
	{
		canRun = false;
	}

	public void run()
	{
		canRun = true;
	}
	
	public void clear()
	{
		canRun = false;
		timeX = 0.0f;
	}
}
