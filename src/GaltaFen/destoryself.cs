using UnityEngine;

namespace GaltaFen
{
	/// <summary>
	/// Destroys its own object once more than last_time seconds have passed since Start. Because it
	/// uses Time.time, a pause that sets timeScale to 0 also stops this countdown.
	/// </summary>
	public class destoryself : MonoBehaviour {

		public float last_time;
		float start_time;

	    // Use this for initialization
	    void Start () {
		    start_time = Time.time;
	    }
	
		// Update is called once per frame
		void Update ()
		{
			// With last_time at 0 or below, the object goes away on the first Update.
			if(Time.time - start_time > last_time)
				Destroy(gameObject);
		}
	}
}
