/*
 * On start, replaces the renderer's materials with the array for the running player platform:
 * standalone for macOS or Windows players, Android, or iOS.
 */
using UnityEngine;

public class MaterialSelector : MonoBehaviour 
{	
	public	Material[] standalone;
    public  Material[] ios;
	public  Material[] android;
	
	void Start()
	{
		Material[] select = null;
		
		switch (Application.platform)
		{
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.WindowsPlayer:
			select = standalone;
			break;
		case RuntimePlatform.Android:
			select = android;
			break;
		case RuntimePlatform.IPhonePlayer:
			select = ios;
			break;
		default:
			break;
		}
		
		// The editor and any other platform keep the renderer's own materials.
		if (select != null)
			GetComponent<Renderer>().materials = select;
	}
}
