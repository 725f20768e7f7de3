/*
 * Drives level flow and scoring. gamestart sets level 0, raises gravity and schedules newlevel.
 * newlevel advances the level, sets the score base to (level-1)*1000, and has the wall object
 * rebuild its areas and report how many stand. While start_flag is on, Update plays queued speech,
 * schedules the next level when wall_count reaches zero, and spawns a ball every 2 s. After level
 * 10, Update ends the game through call_result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CYVATO;
using Refactoring;

namespace ValnoLia
{
	public class mycontrol : MonoBehaviour
	{
		public GameObject mycamera;
		public soundControl soundcontrol;
		public Refactoring.uiControl uicontrol;
		public GameObject wall;
		public GameObject circle;
		public int level;
		public int wall_count;
		public int score_p;
		public int hitball_count;
		public static float hitBall;
		public static float totalBall;
		public bool start_flag;
		/// <summary>
		/// Set when a level's walls are built and cleared when the next level is scheduled, so
		/// newlevel is queued only once per level.
		/// </summary>
		private bool newl_f;
		private float start_time;
		private float piece_time;
		private int score ;
		private Vector3 g ;
		
		/// <summary>
		/// Speech clip numbers waiting for the in-game audio source; update_speak plays one
		/// whenever that source is idle.
		/// </summary>
		public Queue<int> speak = new Queue<int>();
		private bool[] photo_flag=new bool[3];
		
		
		private void takephoto()
		{
			uicontrol.addPhoto();
		}
		
		/// <summary>
		/// The bar shows progress through the current thousand and shows full at an exact multiple:
		/// 1200 gives 0.2, and 2000 gives 1. At levels 2, 5 and 8, the first pass beyond 500 in
		/// that thousand schedules one photo per game.
		/// </summary>
		public void score_plus()
		{
			hitBall++;
			score += score_p ;
			uicontrol.changeScore(score);
			
			if(score % 1000 != 0)
			{
				uicontrol.changeFillAmount((score % 1000)/1000f);
			}
			else
			{
				uicontrol.changeFillAmount(1f);
			}
			
			if(level == 2 || level == 5 || level == 8)
			{
				int photo_index;
				if(level == 2)
				{
					photo_index =0;
				}
				else if(level == 5)
				{
					photo_index =1;
				}
				else
				{
					photo_index =2;
				}
				
				if((score % 1000 >500)&&(photo_flag[photo_index] == false))
				{
					photo_flag[photo_index]=true;	
					Invoke("takephoto",0.2f);
				}
			}
		}
		
		
		/// <summary>
		/// The score never drops below the level's base. At level 3 (base 2000), a score of 2100
		/// with score_p 166 would give 1934, so the change is refused.
		/// </summary>
		public void score_minus()
		{
			//被幹掉小牆時
			if((score-score_p) >=1000*(level-1))
			{
				score -= score_p ;
				uicontrol.changeScore(score);			
				uicontrol.changeFillAmount((score % 1000)/1000f);	
			}
		}

		void update_speak()
		{
			if((speak.Count != 0) && (this.soundcontrol.AtGameAudioSource.isPlaying == false))
			{
				this.soundcontrol.playAtGameSound(speak.Dequeue());
			}
		}
		
		void newlevel()
		{
			level ++;
			score = (level -1)*1000 ;
			uicontrol.changeScore(score);
			if(level<11)
			{
				wall.GetComponent<wall_control>().changewall(level);
				wall_count = wall.GetComponent<wall_control>().updatewall();
				wall.GetComponent<wall_control>().resethit();
				newl_f = true;

				if(level == 1)
				{
					uicontrol.call_level_point();
				}
				else
				{
					uicontrol.ClearFillAmount();
					uicontrol.call_level_point();
				}
				
				
				if(level == 1)
				{
					speak.Enqueue(4);
				}
				else if(level == 2 || level == 4 || level == 7)
				{
					speak.Enqueue(3);
				}
				else if(level == 3 || level == 6 || level == 9)
				{
					speak.Enqueue(5);
				}		
			}
			
		}
		
		public void StartHelp()
		{
			soundcontrol.PlayBeforeGameAudio();
			mycamera.SetActive(false);
		}

		public void Call_Game()
		{
			this.soundcontrol.playback2();
			gamestart();
		}
		
		public void call_adjust()
		{
			uicontrol.ChangeUIState(Refactoring.uiControl.UIState.adjustleft);
		}
		
		public void gamestart( )
		{
			level = 0;
			newl_f = false ;
			start_flag = true;
			start_time = Time.time;
			piece_time = Time.time;
			
			Invoke("newlevel",1f);
			
			circle.SetActive(true);
			wall.SetActive(true);
			
			hitball_count =0;
			
			uicontrol.timingStart();
			
			for(int i=0;i<3;i++)
			{
				photo_flag[i]=false;
			}

			// The old gravity is kept so call_result can restore it.
			g = Physics.gravity;
			Physics.gravity = new Vector3(0 , -25 , 0 ) ;
		}
		
		
		public void After_Pause()
		{
			Time.timeScale = 1.0f ;
			start_flag = true;
		}
		
		
		public void call_result()
		{
			CancelInvoke("newlevel");
			start_flag = false;
			circle.SetActive(false);
			wall.SetActive(false);
			
			Physics.gravity = g ;
		}
		
		private void Start()
		{
			
			start_flag = false;
		}

		private void Update()
		{
			if( start_flag )
			{
				if(level <11)
				{
					update_speak();
					if( wall_count == 0 && newl_f == true)
					{
						Invoke("newlevel",0.6f);
						newl_f = false ;
						piece_time = Time.time;
					}
					
					//productball , every 2 seconds
					if(level <11)
					{
						// A ball spawns once more than 2 s have passed since the last ball or
						// since the last level change.
						if(Time.time - piece_time > 2f)
						{
							totalBall ++;
							circle.GetComponent<circle_control>().createball(gameObject);
							piece_time = Time.time ;
						}
					}
				}
				//result
				else
				{
					call_result();
					uicontrol.call_result();
					uicontrol.timingPause();
				}
				
				//暫停功能
				if( uicontrol.callPause() )
				{
					//停止遊戲
					Time.timeScale = 0f ;
					//暫停時停止遊戲控制
					start_flag = false ;
				}
				
			}
		}
	}
}
