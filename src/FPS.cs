/*
 * Shows frames per second in a label by counting Update calls over each real-time second, so time
 * scale has no effect; D2 pads the count to two digits, so 7 frames show as FPS:07. In non-debug
 * builds with FitnessMain.useInMES set, it deactivates its object instead.
 */
using UnityEngine;

public class FPS : MonoBehaviour 
{
	public UILabel label;
	
	private float time;
	private int fps;

    void Start()
    {
        if (!Debug.isDebugBuild && FitnessMain.useInMES)
        {
            gameObject.SetActive(false);
            return;
        }
    
        time = Time.realtimeSinceStartup;
		fps = 0;

        label.text = string.Format("FPS:{0:D2}", fps);
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
        if (Time.realtimeSinceStartup - time >= 1)
        {
            label.text = string.Format("FPS:{0:D2}", fps);
            time = Time.realtimeSinceStartup	;
			fps = 0;
        }

		fps++;

      
	}
}
