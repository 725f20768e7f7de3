using UnityEngine;
namespace DraraTia
{
	/// <summary>
	/// The red ball the yellow balls chase. It drifts to a new spot near the centre of the view
	/// every move_time seconds; a yellow ball that comes within catch_distance is taken off the
	/// field and costs points.
	/// </summary>
	public class redball : MonoBehaviour
	{
		public GameObject control;
		public float move_time = 2f;
		public float catch_distance = 0.8f;
		private Vector3 from;
		private Vector3 to;
		private float move_start = -100f;

		void Update()
		{
			mycontrol mc = control.GetComponent<mycontrol>();
			if (!mc.start_flag)
				return;

			float f = (Time.time - move_start) / move_time;
			if (f >= 1)
			{
				// Stays within x -3..3 and y 18..22, well inside the 12.8 x 9.2 view around (0,20).
				from = transform.localPosition;
				to = new Vector3(UnityEngine.Random.Range(-3f, 3f), 20 + UnityEngine.Random.Range(-2f, 2f), from.z);
				move_start = Time.time;
				f = 0;
			}
			transform.localPosition = Vector3.Lerp(from, to, f);

			for (int i = mc.yellowball.Count - 1; i >= 0; i--)
			{
				Vector3 d = mc.yellowball[i].transform.position - transform.position;
				if (new Vector2(d.x, d.y).magnitude < catch_distance)
				{
					mc.release_ball(mc.yellowball[i]);
					mc.score_minus();
				}
			}
		}
	}
}
