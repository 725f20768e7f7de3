using System.Collections.Generic;
using UnityEngine;
using CYVATO;

namespace FenneRen
{
	/// <summary>
	/// Runs the brick-wall game: each level builds the four walls (Brick_control, index 1..4); every
	/// broken brick scores, every brick that grows back takes the points off again, and the level is
	/// won when all four walls are cleared. The game ends itself after level 10.
	/// </summary>
	public class mycontrol : MonoBehaviour
	{
		public GameObject mycamera;
		public GameObject effectcamera;
		public soundControl soundcontrol;
		public Refactoring.uiControl uicontrol;
		public GameObject[] brick_area;   //四面墙，Brick_control
		public int level;
		public bool start_flag;
		public Queue<int> speak = new Queue<int>();

		private int score;
		private int score_p;               //每块砖的分数
		private bool[] area_clear = new bool[0];   //打完的墙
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

		public void score_plus()
		{
			score += score_p;
			uicontrol.changeScore(score);
			uicontrol.changeFillAmount((score % 1000) / 1000f);
			if (level == 2 || level == 5 || level == 8)
			{
				int i = level == 2 ? 0 : (level == 5 ? 1 : 2);
				if (score % 1000 > 500 && photo_flag[i] == false)
				{
					photo_flag[i] = true;
					Invoke("takephoto", 0.2f);
				}
			}
		}

		/// <summary>
		/// A brick grew back. The score never drops below the start of the level.
		/// </summary>
		public void score_minus()
		{
			if (score - score_p >= 1000 * (level - 1))
			{
				score -= score_p;
				uicontrol.changeScore(score);
				uicontrol.changeFillAmount((score % 1000) / 1000f);
			}
		}

		/// <summary>
		/// Wall a (0..3) has been cleared; the last one ends the level.
		/// </summary>
		public void area_minus(int a)
		{
			if (area_clear[a])
				return;
			area_clear[a] = true;
			if (System.Array.IndexOf(area_clear, false) < 0)
			{
				Invoke("newlevel", 1f);
			}
		}

		/// <summary>
		/// The score is snapped to the level's base, then every wall is rebuilt with a new set of
		/// shake areas (the old ones are dropped first).
		/// </summary>
		private void newlevel()
		{
			level++;
			score = (level - 1) * 1000;
			uicontrol.changeScore(score);
			if (level < 11)
			{
				if (level > 1)
				{
					uicontrol.ClearFillAmount();
				}
				uicontrol.call_level_point();
				TortaLinManager.instance.webCamera.shakeAreas.Clear();
				area_clear = new bool[brick_area.Length];
				for (int i = 0; i < brick_area.Length; i++)
				{
					Brick_control b = brick_area[i].GetComponent<Brick_control>();
					b.control = gameObject;
					// Checking waits for the wall to appear again (reset_active sets it after 1.5 s).
					b.flag_s = false;
					b.reset_active();
				}
			}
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
			level = 0;
			score = 0;
			// A level is worth 1000 points over all the bricks (60 per wall); the rounding left over
			// is made up when the score is snapped at the next level.
			score_p = 1000 / (brick_area.Length * 60);
			speak.Clear();
			for (int i = 0; i < 3; i++)
				photo_flag[i] = false;
			uicontrol.timingStart();
			start_flag = true;
			newlevel();
		}

		public void After_Pause()
		{
			Time.timeScale = 1;
			start_flag = true;
		}

		public void call_result()
		{
			start_flag = false;
			CancelInvoke("newlevel");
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
