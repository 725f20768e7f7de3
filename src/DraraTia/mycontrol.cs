using System.Collections.Generic;
using UnityEngine;
using CYVATO;
namespace DraraTia
{
	/// <summary>
	/// Runs the yellow-ball game: yellow balls come in from the sides and chase the red ball, the
	/// player knocks them away by waving (yellowball calls upcountadd) and a yellow ball that reaches
	/// the red ball costs points. Ten knocks make a level; the game ends itself after level 10.
	/// </summary>
	public class mycontrol : MonoBehaviour
	{
		public GameObject mycamera;
		public GameObject effectcamera;
		public soundControl soundcontrol;
		public Refactoring.uiControl uicontrol;
		public GameObject redball;       //被追的红球
		public GameObject pool_yellow;   //黄球的pool

		public bool start_flag;
		public int hit_more;             //连续打中的次数
		public Queue<int> speak = new Queue<int>();
		public List<GameObject> yellowball = new List<GameObject>();   //正在追红球的黄球

		private int level, score, hitsum;
		private int level_num = 10;      //每关要打的次数
		private float piece_time;
		private bool[] photo_flag = new bool[3];

		private void takephoto()
		{
			uicontrol.addPhoto();
		}

		private void update_speak()
		{
			if (speak.Count != 0 && !soundcontrol.AtGameAudioSource.isPlaying)
			{
				soundcontrol.playAtGameSound(speak.Dequeue());
			}
		}

		/// <summary>
		/// One knock: 1000 / level_num points; level_num knocks finish the level.
		/// </summary>
		public void upcountadd()
		{
			hitsum++;
			score += 1000 / level_num;
			uicontrol.changeScore(score);
			uicontrol.changeFillAmount(score % 1000 != 0 ? (score % 1000) / 1000f : 1f);
			if (level == 2 || level == 5 || level == 8)
			{
				int i = level == 2 ? 0 : (level == 5 ? 1 : 2);
				if (score % 1000 > 500 && photo_flag[i] == false)
				{
					photo_flag[i] = true;
					Invoke("takephoto", 0.3f);
				}
			}
			if (hitsum >= level_num)
			{
				newlevel();
			}
		}

		/// <summary>
		/// A yellow ball reached the red ball. The score never drops below the start of the level.
		/// </summary>
		public void score_minus()
		{
			uicontrol.changeColor();
			int onescore = 1000 / level_num;
			if (score - onescore >= 1000 * (level - 1))
			{
				score -= onescore;
				hitsum--;
				uicontrol.changeScore(score);
				uicontrol.changeFillAmount((score % 1000) / 1000f);
			}
			hit_more = 0;
		}

		/// <summary>
		/// Takes a yellow ball off the field and gives it back to its pool.
		/// </summary>
		public void release_ball(GameObject g)
		{
			yellowball.Remove(g);
			g.transform.position = new Vector3(100000, 100000, 100000);
			g.GetComponent<PoolGameObject>().ReleaseObject();
		}

		private void newlevel()
		{
			level++;
			hitsum = 0;
			score = (level - 1) * 1000;
			uicontrol.changeScore(score);
			if (level < 11)
			{
				uicontrol.ClearFillAmount();
				uicontrol.call_level_point();
			}
		}

		/// <summary>
		/// A new yellow ball starts at the left or right edge of the view (x = ±6.4 around the
		/// centre at y = 20). Nothing is made when the pool is empty.
		/// </summary>
		private void createyellow()
		{
			float x = UnityEngine.Random.Range(0, 2) == 0 ? -6.4f : 6.4f;
			float y = 20 + UnityEngine.Random.Range(-4, 5);
			PoolGameObject p = pool_yellow.GetComponent<GameObjectPool>().Alloc(transform.parent, new Vector3(x, y, 0));
			if (p == null)
				return;
			DraraTia.yellowball ball = p.GetComponent<DraraTia.yellowball>();
			ball.control = gameObject;
			ball.redball = redball;
			ball.soundcontrol = soundcontrol;
			ball.restart();
			yellowball.Add(p.gameObject);
		}

		public void StartHelp()
		{
			soundcontrol.PlayBeforeGameAudio();
			mycamera.SetActive(false);
			effectcamera.SetActive(false);
		}

		public void Call_Game()
		{
			soundcontrol.playback2();
			gamestart();
			effectcamera.SetActive(true);
		}

		public void call_adjust()
		{
			uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
			mycamera.SetActive(true);
		}

		private void gamestart()
		{
			level = 1;
			hitsum = 0;
			score = 0;
			hit_more = 0;
			speak.Clear();
			for (int i = 0; i < 3; i++)
				photo_flag[i] = false;
			redball.transform.localPosition = new Vector3(0, 20, redball.transform.localPosition.z);
			redball.GetComponent<DraraTia.redball>().control = gameObject;
			uicontrol.timingStart();
			uicontrol.call_level_point();
			piece_time = Time.time;
			start_flag = true;
		}

		public void After_Pause()
		{
			Time.timeScale = 1;
			start_flag = true;
		}

		public void call_result()
		{
			start_flag = false;
			for (int i = yellowball.Count - 1; i >= 0; i--)
			{
				release_ball(yellowball[i]);
			}
		}

		void Start()
		{
			start_flag = false;
		}

		void Update()
		{
			if (start_flag)
			{
				if (level < 11)
				{
					update_speak();
					// Up to 1 ball at level 1, one more every 3 levels; they come faster each level.
					if (yellowball.Count < 1 + level / 3 && Time.time - piece_time > 2.5f - 0.15f * level)
					{
						createyellow();
						piece_time = Time.time;
					}
				}
				else
				{
					call_result();
					uicontrol.call_result();
					uicontrol.timingPause();
				}

				if (uicontrol.callPause())
				{
					Time.timeScale = 0;
					start_flag = false;
				}
			}
		}
	}
}
