/*
 * Runs one 10-by-6 wall of bricks that are broken by motion seen in camera shake areas, and that
 * regrow after a pause in hits. reset_active reveals the bricks column by column. It also
 * registers one ShakeArea per brick with the webcam manager through addsa. After 1.5 s it sets
 * flag_s so Update starts polling. Update calls checkshake every 0.1 s to count hits, play crack
 * clips, effects and sound, and open the brick behind a broken one. After grow_back_time without a
 * hit, Update calls grow_back to restore the deepest damaged brick in each row. Only one brick per
 * row is hittable at a time, and polling stops once all 60 are broken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static TortaLinCamera;
using CYVATO;

namespace FenneRen
{
	public class Brick_control : MonoBehaviour
	{
		/// <summary>
		/// Sixty bricks indexed s = column*6 + row, with column 0..9 and row 0..5; sa, shake_c and
		/// shake_set share this index.
		/// </summary>
		public GameObject[] brick;
		public GameObject control;
		public soundControl soundcontrol;
		/// <summary>
		/// Below 3 is the left layout: its front column is 9 and hits move toward column 0. From 3
		/// up is the right layout: its front column is 0 and hits move toward 9. addsa places areas
		/// only for values 1 to 4.
		/// </summary>
		public int index;
		/// <summary>
		/// Entries 0 to 6 are used: index_e (1 on the left layout, 0 on the right) picks one of the
		/// pairs 0/1, 2/3 and 4/5, and entry 6 is shared by both sides.
		/// </summary>
		public GameObject[] eff;
		public GameObject red_hint;
		/// <summary>
		/// Bricks currently broken; reaching 30 slows regrowth, and reaching 60 finishes this wall.
		/// </summary>
		public int broken_count;
		public bool flag_s;
	
		float last_time;
		bool speak_f;
		/// <summary>
		/// Time of the last counted hit; zero means no hit yet, which keeps Update from regrowing
		/// anything.
		/// </summary>
		float last_hit_time;
		/// <summary>
		/// Idle time before grow_back runs: 1.3 s normally, 1.8 s while at least 30 bricks are
		/// broken.
		/// </summary>
		float grow_back_time;		
		
		ShakeArea[] sa = new ShakeArea[60];
		/// <summary>
		/// Hits left per brick; counts down from shake_set, and zero means broken.
		/// </summary>
		int[] shake_c = new int[60];
		/// <summary>
		/// Hits each brick needs, from 1 to 4, filled by shakeset.
		/// </summary>
		int[] shake_set = new int[60];
		
		/// <summary>
		/// Start index of each column, in the order appear_brick reveals them.
		/// </summary>
		Queue<int> appear_q = new Queue<int>();
		
		/// <summary>
		/// Tables 0 and 1 serve level 5 and below, tables 2 and 3 serve higher levels; the even
		/// table is for the left layout and the odd one for the right. Any other i leaves the
		/// current table in place.
		/// </summary>
		void shakeset(int i)
		{
			if(i == 0)
			{
				shake_set = new int[] {
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
					3, 3, 2, 2, 3, 3, 3, 2, 2, 2,
					2, 3, 3, 2, 2, 2, 2, 3, 3, 1,
					1, 1, 1, 3, 3, 1, 1, 1, 1, 3,};
			}
			else if(i ==1)
			{
				shake_set = new int[] {
					3, 1, 1, 1, 1, 3, 3, 1, 1, 1,
					1, 3, 3, 2, 2, 2, 2, 3, 3, 2,
					2, 2, 2, 3, 3, 3, 2, 2, 3, 3,
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,};
			}
			else if(i == 2)
			{
				shake_set = new int[] {
					4, 4, 4, 4, 4, 4, 3, 3, 3, 3,
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
					3, 3, 3, 3, 2, 2, 2, 2, 2, 2,
					2, 2, 2, 2, 2, 2, 2, 2, 2, 2,
					2, 2, 2, 2, 2, 2, 2, 2, 2, 1,
					1, 1, 1, 2, 2, 1, 1, 1, 1, 2,};
			}
			else if(i ==3)
			{
				shake_set = new int[] {
					2, 1, 1, 1, 1, 2, 2, 1, 1, 1,
					1, 2, 2, 2, 2, 2, 2, 2, 2, 2,
					2, 2, 2, 2, 2, 2, 2, 2, 2, 2,
					2, 2, 2, 2, 2, 2, 3, 3, 3, 3,
					3, 3, 3, 3, 3, 3, 3, 3, 3, 3,
					3, 3, 3, 3, 4, 4, 4, 4, 4, 4,};
			}
		}
		
		//調整震動區
		void addsa(int x , int y)
		{

			// Brick s = i*6 + j gets a 17-by-15 cell at (x + 17i, y + 15j). For example, s = 13 (i
			// 2, j 1) with origin (50,158) is placed at (84,173). Only the front column starts
			// enabled, and every hit counter is refilled from the table chosen here.
			int y_h = 17 ;
			int x_v = 15 ;
			
			//決定打哪種遊戲
			if(control.GetComponent<mycontrol>().level > 5)
			{
				if(index <3)
				{
					shakeset(2);
				}
				else
				{
					shakeset(3);
				}
				
			}
			else
			{
				if(index <3)
				{
					shakeset(0);
				}
				else
				{
					shakeset(1);
				}
			}
			
			for(int i = 0 ; i <10 ; i ++)
			{
				for(int j = 0 ; j < 6 ; j++)
				{
					int s = i*6+j ;
					sa[s] = new ShakeArea();
					// Every call adds new areas to the manager's list as well as to sa.
					TortaLinManager.instance.webCamera.shakeAreas.Add(sa[s]);
					sa[s].position = new Rect(x + i*y_h , y + j*x_v , y_h , x_v );
					sa[s].enable = false;
					
					// The left layout enables s 54..59 (column 9); the right layout enables s 0..5
					// (column 0).
					if(index < 3)
					{
						if(s + 6 >= 60)
						{
							sa[s].enable = true;
						}
					}
					else
					{
						if(s - 6 < 0)
						{
							sa[s].enable = true;
						}
					}
					shake_c[s] = shake_set[s];
				}
			}
		}
		
		
		/// <summary>
		/// An enabled area whose shake value exceeds 2 counts as one hit. shake_c drops by one but
		/// never below -1. While it is still 0 or more, the brick plays the clip for its hits left,
		/// sound and effects play, and last_hit_time restarts the regrowth delay.
		/// </summary>
		void checkshake()
		{
		
			for(int i = 0 ; i < 60 ; i++)
			{
				
				
				if(sa[i].enable && sa[i].shake > 2 )
				{
					//接下設定磚塊震動
					if(shake_c[i] > -1)
					{
						shake_c[i] -= 1;
					}

					if(shake_c[i] > -1)
					{
						last_hit_time = Time.time;
					
						// The clip depends on the table value and the hits left. A 3-hit brick
						// plays 04, 05, 06 as shake_c goes 2, 1, 0; a 1-hit brick plays 01, which
						// runs backward here.
						string play_name = string.Empty;
						if(shake_set[i] == 1 && shake_c[i] == 0)
						{
							play_name = "01";
						}
						else if(shake_set[i] == 2)
						{
							if(shake_c[i] == 1)
							{
								play_name = "02";
							}
							else if(shake_c[i] == 0)
							{
								play_name = "03";
							}
						}
						else if(shake_set[i] == 3)
						{
							if(shake_c[i] == 2)
							{
								play_name = "04";
							}
							else if(shake_c[i] == 1)
							{
								play_name = "05";
							}
							else if(shake_c[i] == 0)
							{
								play_name = "06";
							}
						}
						else if(shake_set[i] == 4)
						{
							if(shake_c[i] == 3)
							{
								play_name = "07";
							}
							else if(shake_c[i] == 2)
							{
								play_name = "08";
							}
							else if(shake_c[i] == 1)
							{
								play_name = "09";
							}
							else if(shake_c[i] == 0)
							{
								play_name = "10";
							}
						}
						
						if(play_name.CompareTo("01") == 0)
						{
							brick[i].GetComponent<Animation>()["zhuan_"+play_name].speed = -1;
						}
						else
						{
							brick[i].GetComponent<Animation>()["zhuan_"+play_name].speed = 1;
						}
						
						brick[i].GetComponent<Animation>().Play("zhuan_"+play_name);
						
						// The wall's own index-d clip starts only when its Animation is idle, so
						// rapid hits do not restart it.
						if(GetComponent<Animation>().isPlaying == false)
						{
							GetComponent<Animation>().Play(index+"-d");
						}
						
						this.soundcontrol.EffectAudioSource.volume = (soundControl.enableSE == true)? 0.2f : 0f;
						this.soundcontrol.playEffectSound(0);
						
						// e_r is 0..9 and adds at most one extra effect. 0-2 spawn eff[index_e]
						// 0.1 below the brick, 3-5 spawn eff[index_e+2] 0.4 to the left, 6-7 spawn
						// eff[6], and 8-9 spawn none. eff[index_e+4] always spawns.
						int e_r  = Random.Range(0,10);
						int index_e;
						if(index < 3)
						{
							index_e = 1;	
						}
						else
						{
							index_e = 0;	
						}
						
						PoolGameObject go_E = eff[index_e+4].GetComponent<GameObjectPool>().Alloc(brick[i].transform.parent, brick[i].transform.localPosition);
						if(e_r == 0 || e_r == 1 || e_r == 2)
						{
							float f = -0.1f;
							Vector3 v_e = new Vector3(brick[i].transform.localPosition.x , brick[i].transform.localPosition.y + f , brick[i].transform.localPosition.z);
							PoolGameObject go_E2 = eff[index_e].GetComponent<GameObjectPool>().Alloc(brick[i].transform.parent, v_e);
						}
						if(e_r == 3 || e_r == 4 || e_r == 5)
						{
							float f_x = -0.4f;
							Vector3 v_e = new Vector3(brick[i].transform.localPosition.x + f_x , brick[i].transform.localPosition.y , brick[i].transform.localPosition.z);
							PoolGameObject go_E3 = eff[index_e+2].GetComponent<GameObjectPool>().Alloc(brick[i].transform.parent, v_e);
						}
						if(e_r == 6 || e_r == 7)
						{
							
							PoolGameObject go_E4 = eff[6].GetComponent<GameObjectPool>().Alloc(brick[i].transform.parent, brick[i].transform.localPosition);
						}
					
					}
					
						
					// The hit that reaches zero hides the brick, counts it as broken and scores
					// it. Its area then passes to the brick behind it in the same row: s-6 on the
					// left layout, s+6 on the right. The last column has none to open.
					if(shake_c[i] == 0)
					{
						brick[i].SetActive(false);							
						broken_count ++ ;
						if(broken_count >= 30)
						{
							grow_back_time = 1.8f;
						}
						control.GetComponent<mycontrol>().score_plus();

						sa[i].enable = false ;
						if(index < 3)
						{
							//check have block 
							if(i - 6 >=0 )
							{
								sa[i - 6].enable = true ;
							}
						}
						else
						{
							//check have block >= 0
							if(i + 6 < 60)
							{
								sa[i + 6].enable = true ;
							}
						}
					}
					// Once all 60 are broken, a louder effect plays, speech 5 to 8 is queued and
					// area_minus(index-1) runs. speak_f is also set, which stops Update for this
					// wall until reset_active clears it.
					if(broken_count >= 60 && speak_f == false)
					{
						this.soundcontrol.EffectAudioSource.volume = (soundControl.enableSE == true)? 1f : 0f;
						this.soundcontrol.playEffectSound(1);
						
						int sp_r  = Random.Range(5,9);
						control.GetComponent<mycontrol>().speak.Enqueue(sp_r);
						control.GetComponent<mycontrol>().area_minus(index -1);
						speak_f = true ;
					}
				}
			}
		
		}
		
		/// <summary>
		/// Reverses one break for grow_back: the brick is shown again at zero scale, broken_count
		/// drops, and the score is taken back. Falling under 30 broken restores the 1.3 s delay.
		/// </summary>
		void broken_back( int b)
		{
			brick[b].SetActive(true);
			brick[b].transform.localScale = Vector3.zero ;		
			broken_count -- ;
			if(broken_count < 30)
			{
				grow_back_time = 1.3f;
			}
			control.GetComponent<mycontrol>().score_minus();
		}
		
		/// <summary>
		/// Heals one brick per row per call. For each row, the scan runs from the back column
		/// toward the front and stops at the first brick whose shake_c differs from its table
		/// value, which is the deepest brick touched. Rows never hit are skipped. Example on the
		/// left layout: if columns 9 and 8 of a row are broken and column 7 is intact, the scan
		/// stops at column 8. Column 8's area is enabled again, column 7's is disabled, and column
		/// 8 is refilled.
		/// </summary>
		void grow_back()
		{
			int n = 0;
			string play_name = string.Empty;
			int i_lj=0;
			//紅標消失
			control.GetComponent<mycontrol>().uicontrol.changeColor();
			
		for(int j=0 ; j < 6 ; j++)
		{
			play_name = string.Empty;
			for(i_lj=0;i_lj<10;i_lj++)
			{
				if(index < 3)
				{
					n = j+i_lj*6;	
				}
				else
				{
					n = j+(9-i_lj)*6;	
				}
				
				if(shake_c[n] != shake_set[n])
				{
					break;	
				}
			}
			
			if(i_lj != 10)
			{
				sa[n].enable = true ;
				if(index < 3)
				{
					//check have block 
					if(n - 6 >=0 )
					{
						sa[n - 6].enable = false ;
					}
				}
				else
				{
					//check have block >= 0
					if(n + 6 < 60)
					{
						sa[n + 6].enable = false ;
					}
				}
				
				GameObject go = (GameObject)Instantiate(red_hint);
				go.transform.parent = brick[n].transform.parent;
				go.transform.localPosition = brick[n].transform.localPosition;
				go.transform.localScale = Vector3.one;
				go.transform.localEulerAngles = Vector3.zero;
				
				//修正動畫
					if(shake_set[n] == 1)
					{
						play_name = "01";
						broken_back(n);
						shake_c[n] = 1;
					}
					else if(shake_set[n] == 2)
					{
						if(shake_c[n] == 1)
						{
							play_name = "02";
						}
						else
						{
							play_name = "01";
							broken_back(n);
						}
						shake_c[n] = 2 ;
					}
					else if(shake_set[n] == 3)
					{
						if(shake_c[n] == 2)
						{
							play_name = "04";
						}
						else if(shake_c[n] == 1)
						{
							play_name = "11";
						}
						else
						{
							play_name = "01";
							broken_back(n);
						}
						shake_c[n] = 3;
					}
					else if(shake_set[n] == 4)
					{
						if(shake_c[n] == 3)
						{
							play_name = "07";
						}
						else if(shake_c[n] == 2)
						{
							play_name = "02";
						}
						else if(shake_c[n] == 1)
						{
							play_name = "12";
						}
						else
						{
							play_name = "01";
							broken_back(n);
						}
						shake_c[n] = 4;
					}
					
					
					
					
					// Clips 01, 11 and 12 run forward; all others run backward, rewinding a crack
					// clip played in checkshake.
					if(play_name.CompareTo("01") != 0 && play_name.CompareTo("11") != 0 && play_name.CompareTo("12") != 0)
					{
						brick[n].GetComponent<Animation>()["zhuan_"+play_name].speed = -1;
					}
					else
					{
						brick[n].GetComponent<Animation>()["zhuan_"+play_name].speed = 1;
					}
					
					brick[n].GetComponent<Animation>().Play("zhuan_"+play_name);
			}
		}
			
		}
		
		/// <summary>
		/// Reveals the six bricks of the next queued column, playing zhuan_01 forward; reset_active
		/// schedules one call per queued column.
		/// </summary>
		void appear_brick()
		{
			int x = appear_q.Dequeue();
			int lj_max = 6 + x;
			for(int i = x;i < lj_max ; i++)
			{
				brick[i].SetActive(true);
				
				brick[i].GetComponent<Animation>()["zhuan_01"].speed = 1;
				brick[i].GetComponent<Animation>().Play("zhuan_01");

			}
		}
		
		/// <summary>
		/// Runs 1.5 s after reset_active, after the last column has appeared at 0.72 s, so that
		/// Update starts polling.
		/// </summary>
		void reset_afterani()
		{
			flag_s =true;
		}
		
		/// <summary>
		/// Starts a round for this wall. It clears the regrowth timer and queues column starts from
		/// back to front: 0, 6 … 54 on the left layout, 54 down to 0 on the right. It then
		/// schedules ten reveals 0.08 s apart and places the shake areas by index.
		/// </summary>
		public void reset_active()
		{

			last_hit_time = 0;
			grow_back_time = 1.3f;
			
			appear_q.Clear();
			if(index < 3)
			{
				for(int lj_i =0 ;lj_i < 10 ; lj_i++)
				{
					appear_q.Enqueue(6*lj_i);
				}
			}
			else
			{
				for(int lj_i =9 ;lj_i >= 0 ; lj_i--)
				{
					appear_q.Enqueue(6*lj_i);
				}
			}
			
			for(int i =0 ; i < 10 ; i++)
			{
			Invoke("appear_brick",0.08f*i);
			}
			
			if(index == 1)
			{
				addsa(50,158);
			}
			else if(index == 2)
			{
				addsa(50,285);
			}
			else if(index == 3)
			{
				addsa(420,158);
			}
			else if(index == 4)
			{
				addsa(420,285);
			}
			
			if(index ==2 || index == 4)
			{
				
				// r runs from 0 to 4, giving a one-in-five chance of queuing speech 1 for walls 2
				// and 4.
				int r = Random.Range(0,5);
				if(r ==0)
				{
					control.GetComponent<mycontrol>().speak.Enqueue(1);
				}
			}
			
			last_time = Time.time;
			broken_count = 0;
			speak_f = false; 
			Invoke("reset_afterani",60*0.025f);
		}

		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
			// Polling needs the reveal finished, the control's start_flag on, and this wall not
			// yet completed.
			if(flag_s == true && control.GetComponent<mycontrol>().start_flag == true  && speak_f == false)
			{
		
				//checkshake
				if(Time.time - last_time > 0.1f)
				{
					checkshake();
				       last_time = Time.time;
				}

				//grow back
				if(last_hit_time != 0 && Time.time - last_hit_time > grow_back_time )
				{

					// Runs once grow_back_time passes with no hit. Resetting last_hit_time repeats
					// it every grow_back_time until the next hit.
					grow_back();
					last_hit_time = Time.time;
				}
			}
			
		}
	}
}
