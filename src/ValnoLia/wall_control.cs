/*
 * Manages six wall areas of five pieces each, which hits break in steps and which can be restored
 * one step at a time. Start builds wall_clear, which gives for each level how many pieces each
 * successive hit removes. On each new level, mycontrol calls changewall, updatewall and resethit
 * to swap textures, show that level's areas with their score per hit, and restore every piece.
 * clear1wall removes an area's next group of pieces and pushes their indices onto hit_wall;
 * reset1wall pops the newest group and puts it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CYVATO;

namespace ValnoLia
{
	public class wall_control : MonoBehaviour
	{
		public GameObject control;
		public GameObject circle;
		
		public GameObject[] walls;
		public GameObject[] wall_0;
		public GameObject[] wall_1;
		public GameObject[] wall_2;
		public GameObject[] wall_3;
		public GameObject[] wall_4;
		public GameObject[] wall_5;
		public GameObject[] wholehit_eff;

		
		public GameObject hit_eff;
		public GameObject rehit_eff;
		public GameObject[] wall_every;
		
		public Material wall_l_m;
		public Material wall_s_m;		
		public Texture2D[] wall_t;
		
		/// <summary>
		/// For each area, one more than the hits taken so far; resethit sets all six to 1.
		/// </summary>
		private int[] wall_hit;
		
		/// <summary>
		/// Entry [0] is for big areas 0 and 1, [1] for small areas 2 to 5. Each holds one array per
		/// level (index level-1) giving the pieces removed by the first, second and later hits. The
		/// arrays that updatewall's levels reach sum to 5.
		/// </summary>
		List<List<int[]>> wall_clear= new List<List<int[]>>();
		/// <summary>
		/// Global piece indices (area*5 + piece) removed by each hit, newest on top; updatewall
		/// clears it.
		/// </summary>
		Stack<List<int>> hit_wall = new Stack< List<int>>();
		
		void wall_clear_configure()
		{
			//限制一次性消除牆的數量
			//big wall
			List<int[]> big_list =new List<int[]>();	
			int[] L_01 = new int[]{1,1,1,1,1};
			big_list.Add(L_01);
			L_01 = new int[]{1,1,1,1,1};
			big_list.Add(L_01);
			L_01 = new int[]{1,2,2};
			big_list.Add(L_01);
			L_01 = new int[]{1,2,2};
			big_list.Add(L_01);
			L_01 = new int[]{1,1,2,1};
			big_list.Add(L_01);
			L_01 = new int[]{1,1,2,1};
			big_list.Add(L_01);
			L_01 = new int[]{1,1,2,1};
			big_list.Add(L_01);
			L_01 = new int[]{1,1,2,1};
		    big_list.Add(L_01);
		    //small wall
			List<int[]> small_list =new List<int[]>();	
			int[] S_01 = new int[]{0};
			
			small_list.Add(S_01);
			small_list.Add(S_01);
			small_list.Add(S_01);
			small_list.Add(S_01);
			S_01 = new int[]{2,3};
			small_list.Add(S_01);
			S_01 = new int[]{2,3};
			small_list.Add(S_01);
			S_01 = new int[]{2,3};
			small_list.Add(S_01);
			S_01 = new int[]{2,3};
			small_list.Add(S_01);
			S_01 = new int[]{2,1,2};
			small_list.Add(S_01);
			S_01 = new int[]{2,1,2};
			small_list.Add(S_01);
			
			wall_clear.Add(big_list);
			wall_clear.Add(small_list);
		}
		
		/// <summary>
		/// Reverses the most recent hit. The area comes from the last index: 7/5 gives area 1, and
		/// 7%5 gives piece 2. A cleared area is shown again and counted in wall_count. wall_hit and
		/// the score go back, sound 3 plays, speech 0 or 1 is queued, and the hit streak resets. An
		/// empty stack does nothing, and an empty group leaves pre_area at -1.
		/// </summary>
		public void reset1wall()
		{
			if(hit_wall.Count > 0)
			{
				List<int> h_list = new List<int>();
				h_list = hit_wall.Pop();
				
				int pre_area = -1;
				
				for(int i=0;i < h_list.Count ; i++)
				{
					int wall_index = h_list[i];
					pre_area = wall_index/5;
					int wall_local_index = wall_index % 5;
						//restore back 
						GameObject[] pre_wall;
					if(pre_area == 0)
					{
						pre_wall = wall_0;
					}
					else if(pre_area == 1)
					{
						pre_wall = wall_1;
					}
					else if(pre_area == 2)
					{
						pre_wall = wall_2;
					}
					else if(pre_area == 3)
					{
						pre_wall = wall_3;
					}
					else if(pre_area == 4)
					{
						pre_wall = wall_4;
					}
					else
					{
						pre_wall = wall_5;
					}
					
					pre_wall[wall_local_index].SetActive(true);
					
					GameObject new_eff = (GameObject)GameObject.Instantiate(rehit_eff);
					new_eff.transform.parent = wall_every[wall_index].transform;
					new_eff.transform.localPosition = Vector3.zero;
				}
				
				if(pre_area >=0)
				{
					if(walls[pre_area].activeSelf == false)
					{
						walls[pre_area].SetActive(true);
						control.GetComponent<mycontrol>().wall_count = control.GetComponent<mycontrol>().wall_count + 1;
						
						// backcircle(2) runs when any of areas 0, 2 or 3 is up; backcircle(3) when
						// any of areas 1, 4 or 5 is up.
						if(walls[0].activeSelf == true || walls[2].activeSelf == true || walls[3].activeSelf == true)
						{
							circle.GetComponent<circle_control>().backcircle(2);
						}
						if(walls[1].activeSelf == true || walls[4].activeSelf == true || walls[5].activeSelf == true)
						{
							circle.GetComponent<circle_control>().backcircle(3);
						}
					}
					wall_hit[pre_area] = wall_hit[pre_area]  -1 ;
					control.GetComponent<mycontrol>().score_minus();
					control.GetComponent<mycontrol>().soundcontrol.playEffectSound(3);
					control.GetComponent<mycontrol>().speak.Enqueue(Random.Range(0,2));
					control.GetComponent<mycontrol>().hitball_count = 0;
				}
			}
		}
		
		/// <summary>
		/// Areas 0 and 1 use the big table, 2 to 5 the small one. While piece 4 is still up, the
		/// hit number picks the group size, and the sizes of earlier hits give the start. At level
		/// 3 the big array is {1,2,2}: hit 1 removes piece 0, hit 2 pieces 1–2, and hit 3 pieces
		/// 3–4, which clears the area. The shake and score_plus run even when the area is already
		/// cleared.
		/// </summary>
		public void clear1wall(int area)
		{

			int level = control.GetComponent<mycontrol>().level ;
			
			GameObject[] wall_hit_area;
			if(area == 0)
			{
				wall_hit_area = wall_0;
			}
			else if(area ==1)
			{
				wall_hit_area = wall_1;
			}
			else if(area ==2)
			{
				wall_hit_area = wall_2;
			}
			else if(area ==3)
			{
				wall_hit_area = wall_3;
			}
			else if(area ==4)
			{
				wall_hit_area = wall_4;
			}
			else
			{
				wall_hit_area = wall_5;
			}
			
			if(wall_hit_area[4].activeSelf == true)
			{
				int hit_n = wall_hit[area] - 1;
				int hit_index;
				if(area < 2)
				{
					//big
					hit_index = 0;
				}
				else 
				{
					//small
					hit_index =1;
				}
				
				int hit =  wall_clear[hit_index][level -1][hit_n];
				
				//decide how many hit
				int summ = 0;
				for(int j=0; j < hit_n ; j++)
				{
					int h_num = wall_clear[hit_index][level -1][j];
					summ = summ + h_num ;
				}
				
				List<int> wall_index = new List<int>();
				
				//decide which hit which
				for(int k = summ ; k < ( summ + hit ) ; k++)
				{
					wall_hit_area[k].SetActive(false);

					GameObject new_eff = (GameObject)GameObject.Instantiate(hit_eff);
					new_eff.transform.parent = wall_every[area*5+k].transform;
					new_eff.transform.localPosition = Vector3.zero;					
					
					wall_index.Add(area*5+k);
				}


				hit_wall.Push(wall_index);

				//add hit num
				wall_hit[area]++;
				control.GetComponent<mycontrol>().hitball_count++;
				
				// A streak divisible by 4 queues 6; otherwise by 5 queues 7; otherwise by 6 queues
				// 8. So 12 gives 6, 10 gives 7, and 6 gives 8.
				if(control.GetComponent<mycontrol>().hitball_count % 4 == 0)
				{
					control.GetComponent<mycontrol>().speak.Enqueue(6);
				}
				else if(control.GetComponent<mycontrol>().hitball_count % 5 == 0)
				{
					control.GetComponent<mycontrol>().speak.Enqueue(7);
				}
				else if(control.GetComponent<mycontrol>().hitball_count % 6 == 0)
				{
					control.GetComponent<mycontrol>().speak.Enqueue(8);
				}

				//確認area是否都已經被打掉了
				if(wall_hit_area[4].activeSelf == false)
				{
					// mycontrol's Update watches wall_count to start the next level.
					control.GetComponent<mycontrol>().wall_count--;
					
					GameObject go = (GameObject)Instantiate(wholehit_eff[area]);
					go.transform.parent = transform.parent;
					walls[area].SetActive(false);
					
					//sound
					control.GetComponent<mycontrol>().soundcontrol.playEffectSound(0);



					// backcircle(0) runs once areas 0, 2 and 3 are all down; backcircle(1) once
					// areas 1, 4 and 5 are.
					if(walls[0].activeSelf == false && walls[2].activeSelf == false && walls[3].activeSelf == false)
					{
						circle.GetComponent<circle_control>().backcircle(0);
					}
					if(walls[1].activeSelf == false && walls[4].activeSelf == false && walls[5].activeSelf == false)
					{
						circle.GetComponent<circle_control>().backcircle(1);
					}
					
				}
				else
				{
					control.GetComponent<mycontrol>().soundcontrol.playEffectSound(Random.Range(1,3));
				}
				
			}
			walls[area].GetComponent<Animation>().Play("shake");
			control.GetComponent<mycontrol>().score_plus();
		}
		
		/// <summary>
		/// Every area restarts at its first hit, with all pieces shown.
		/// </summary>
		public void resethit()
		{
			//reset hit
			wall_hit = new int[]{1,1,1,1,1,1};
			
			//active wall
			for(int i =0 ; i<wall_0.Length;i++)
			{
				wall_0[i].SetActive(true);
			}
			for(int i =0 ; i<wall_1.Length;i++)
			{
				wall_1[i].SetActive(true);
			}
			for(int i =0 ; i<wall_2.Length;i++)
			{
				wall_2[i].SetActive(true);
			}
			for(int i =0 ; i<wall_3.Length;i++)
			{
				wall_3[i].SetActive(true);
			}
			for(int i =0 ; i<wall_4.Length;i++)
			{
				wall_4[i].SetActive(true);
			}
			for(int i =0 ; i<wall_5.Length;i++)
			{
				wall_5[i].SetActive(true);
			}
			
		}

		/// <summary>
		/// Returns the count of areas shown and sets score_p so that clearing a level adds about
		/// 1000. Level 1: one big area of 5 hits at 200. Level 3: two of 3 hits at 166, making 996.
		/// Level 5: a 4-hit big area and two 2-hit small areas at 125, making 1000. Level 9: four
		/// 3-hit small areas at 83, making 996.
		/// </summary>
		public int updatewall()
		{
			int return_num;
			int level = control.GetComponent<mycontrol>().level;
			for(int i = 0 ; i<walls.Length;i++)
			{
				walls[i].SetActive(false);
			}

			switch(level)
			{
				case 1:
					//area 0
					walls[0].SetActive(true);
					return_num = 1;
					control.GetComponent<mycontrol>().score_p = 200 ; //100 * 20 * 0.1
				break;
				case 2:
					//area 1
					walls[1].SetActive(true);
					return_num = 1;
					control.GetComponent<mycontrol>().score_p = 200 ; //100 * 20 * 0.1
				break;
				case 3:
					//area 0 , 1
					walls[0].SetActive(true);
					walls[1].SetActive(true);
					return_num = 2;
					control.GetComponent<mycontrol>().score_p = 166 ;
				break;
				case 4:
					//area 0 , 1
					walls[0].SetActive(true);
					walls[1].SetActive(true);
					return_num = 2;
					control.GetComponent<mycontrol>().score_p = 166 ;
				break;
				case 5:
					//area 0 , 4 , 5
					walls[0].SetActive(true);
					walls[4].SetActive(true);
					walls[5].SetActive(true);
					return_num = 3;
					control.GetComponent<mycontrol>().score_p = 125 ; //100 * 20 * 0.1 / 1.6
				break;
				case 6:
					//area 1 , 2 , 3
					walls[1].SetActive(true);
					walls[2].SetActive(true);
					walls[3].SetActive(true);
					return_num = 3;
					control.GetComponent<mycontrol>().score_p = 125 ; //100 * 20 * 0.1 / 1.6
				break;
				case 7:
					//area 0 , 4 , 5
					walls[0].SetActive(true);
					walls[4].SetActive(true);
					walls[5].SetActive(true);
					return_num = 3;
					control.GetComponent<mycontrol>().score_p = 125 ; //100 * 20 * 0.1 / 1.6
				break;
				case 8:
					//area 1 , 2 , 3
					walls[1].SetActive(true);
					walls[2].SetActive(true);
					walls[3].SetActive(true);
					return_num = 3;
					control.GetComponent<mycontrol>().score_p = 125 ; //100 * 20 * 0.1 / 1.6
				break;
				default:
					//area 2 , 3 , 4 , 5
					walls[2].SetActive(true);
					walls[3].SetActive(true);
					walls[4].SetActive(true);
					walls[5].SetActive(true);
					return_num = 4;
					control.GetComponent<mycontrol>().score_p = 83 ;
				break;
			}
			circle.GetComponent<circle_control>().updatecircle(level);
			// Undo history never reaches back into a previous level.
			hit_wall.Clear();
			
			return return_num;
		}
		
		/// <summary>
		/// Textures change only at levels 4 and 7; between those calls the materials keep whatever
		/// textures they last had.
		/// </summary>
		public void changewall(int level)
		{
			if(level == 4)
			{
				wall_l_m.mainTexture = wall_t[1];
				wall_s_m.mainTexture = wall_t[3];
			}
			else if(level == 7)
			{
				wall_l_m.mainTexture = wall_t[0];
				wall_s_m.mainTexture = wall_t[2];
			}
		}

		private void wall_start()
		{
			wall_clear_configure();
			
		}

		/// <summary>
		/// clear1wall reads wall_clear, so it must be built here first.
		/// </summary>
		private void Start()
		{
			wall_start();
		}

		private void Update()
		{
			
		}
	}
}
