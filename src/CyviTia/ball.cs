/*
 * Drives one falling ball. Start registers a ShakeArea with the webcam manager and plays the
 * ball's animation. Then, while mycontrol's start_flag is set, each Update moves the ball along a
 * path from ball_configure, maps its position into that area's rectangle and tests the area's
 * shake. A hit on a blue ball (color 0) adds score and a hit on a red ball subtracts it; both fire
 * pooled effects, animations, sound and voice lines through mycontrol. After whole_time the area
 * is removed and the object destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using static TortaLinCamera;
namespace CyviTia
{
	public class ball : MonoBehaviour 
	{
		public GameObject control;
		public GameObject go,blue_trail,blue_around,ball_light,ball_action,ball_aciton_z,ball_surface; 
		public GameObject[] light;
		public GameObject ball_effect;
		private ShakeArea sa;
		public int color;// 蓝球为0，红球为1
		public float whole_time;
		private float start_time;
		public int path;
		public string ani;
		private bool hit_f;
		private float hit_time;


		/// <summary>
		/// Passing 1 creates and registers the area, so Start must run before Update; any other
		/// value only moves it. Horizontal uses go's world x, vertical uses local y: a red ball at
		/// x 0 and local y 20 gives Rect(305, 225, 30, 30).
		/// </summary>
		private void updateshakearea(int f)
		{
			if(f==1)
			{
				sa=new ShakeArea();
				TortaLinManager.instance.webCamera.shakeAreas.Add(sa);
				
			}
			if(color==1)
			{
				float x=(go.transform.position.x+7.1f)/14.2f*610;
				float z=(5.3f-(transform.localPosition.y-20))/10.6f*450;
				sa.position=new Rect(x,z,30,30);

			}
			else
			{
				float x=(go.transform.position.x+7.1f)/14.2f*590;
				float z=(5.3f-(transform.localPosition.y-20))/10.6f*430;
				sa.position=new Rect(x,z,50,50);
			}
			
			
		}

		private void checkshake()
		{
			// hit_f lets each ball react at most once, and the area also leaves the webcam list on
			// a hit.
			if(hit_f==false)
			{
				if(this.color==0)
				{
					if(sa.shake>2)
					{
						TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
						//生成特效
						PoolGameObject o=ball_effect.GetComponent<GameObjectPool>().Alloc(transform.parent,new Vector3(ball_aciton_z.transform.position.x+0.2f,ball_aciton_z.transform.position.y,ball_aciton_z.transform.position.z-2));
						//蓝球击中发光
						blue_around.GetComponent<BellaTec.changeALPHA1>().clear();
						blue_around.GetComponent<BellaTec.changeALPHA1>().run();
						blue_trail.SetActive(true);
						for(int i=0;i<light.Length;i++)
						{
							light[i].SetActive(false);
						}
						ball_light.SetActive(true);
						//开枪动画
						ball_action.GetComponent<Animation>()["pubu_DH01"].speed=1.5f;
						ball_action.GetComponent<Animation>().Play();
						ball_aciton_z.GetComponent<Animation>().Play();       //播z轴动画
						control.GetComponent<mycontrol>().soundcontrol.playEffectSound(UnityEngine.Random.Range(0,2));
						//加分
						control.GetComponent<mycontrol>().score_plus();
						#region
						//音效播报
						control.GetComponent<mycontrol>().hit_blue=control.GetComponent<mycontrol>().hit_blue+1;
						if(control.GetComponent<mycontrol>().hit_blue%4==0)
						{
							control.GetComponent<mycontrol>().speak.Enqueue(UnityEngine.Random.Range(1,4));
						}
						if(control.GetComponent<mycontrol>().hit_red>0&&control.GetComponent<mycontrol>().hit_blue==2)
						{
							control.GetComponent<mycontrol>().speak.Enqueue(4);
							control.GetComponent<mycontrol>().hit_red=0;
						}
						#endregion
						hit_f=true;
						hit_time=Time.time;
						
					}

				}
				//红球检测撞地
				else if(sa.avgShake>5)
				{
					
					// A red ball reacts to the averaged shake above 5 instead of the single-frame
					// value above 2 used for blue.
					TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
					//生成特效
					PoolGameObject o=ball_effect.GetComponent<GameObjectPool>().Alloc(transform.parent,new Vector3(ball_aciton_z.transform.position.x+0.2f,ball_aciton_z.transform.position.y,ball_aciton_z.transform.position.z-2));

					for(int i=0;i<light.Length;i++)
					{
						light[i].SetActive(false);
					}
					ball_light.SetActive(true);
					//开枪动画
					ball_action.GetComponent<Animation>()["pubu_DH01"].speed=1.5f;
					ball_action.GetComponent<Animation>().Play();
					ball_aciton_z.GetComponent<Animation>().Play();       //播z轴动画
					control.GetComponent<mycontrol>().soundcontrol.playEffectSound(2);
					//减分
					control.GetComponent<mycontrol>().score_minus();
					#region
					//音效播报
					control.GetComponent<mycontrol>().hit_red=control.GetComponent<mycontrol>().hit_red+1;
					control.GetComponent<mycontrol>().hit_blue=0;
					control.GetComponent<mycontrol>().uicontrol.changeColor();
					if(control.GetComponent<mycontrol>().hit_red%2==0)
					{
						control.GetComponent<mycontrol>().speak.Enqueue(8);
					}
					#endregion
					hit_f=true;
					hit_time=Time.time;
				}
				
			}
			
		}


		private void changelight()
		{
			//打击发光
			float z=(Time.time-hit_time)/0.3f;
			// _Factor rises from 0 to 1 over the 0.3 s after the hit, so 0.15 s in it is 0.5;
			// Update stops calling this after 0.3 s and the last value set is kept.
			ball_surface.GetComponent<MeshRenderer>().material.SetFloat("_Factor",z); 
			
		}



		// Use this for initialization
		void Start () 
		{
			start_time=Time.time;
			updateshakearea(1);
			if(ani!=null)
			{
				go.GetComponent<Animation>().Play(ani);
			}
			hit_f=false;
			
		}
		
		// Update is called once per frame
		void Update () 
		{
			if(control.GetComponent<mycontrol>().start_flag)
			{
				if(path>=0)
				{
					if((Time.time-start_time)<=whole_time)
					{
						
						Vector3 go;
						
						go=new Vector3();
						Vector3[] path2=ball_configure.path[path];
						// The fraction runs 0 to 1 over whole_time; with whole_time 4, one second
						// in puts the ball a quarter of the way along. Inside this block the local
						// go hides the GameObject field.
						go=iTween.PointOnPath(path2,(Time.time-start_time)/whole_time);
						
						if(color==0)
						{
							transform.localPosition=new Vector3(go.x,go.y,1);  //写死
						}
						else
						{
							transform.localPosition=new Vector3(go.x,go.y,1.2f);  //写死
						}
						updateshakearea(0);
						checkshake();
						if(hit_f==true)
						{
							if(color==0)
							{
								if(ball_action.GetComponent<Animation>().isPlaying==false)
								{
									// The blue glow pauses once the hit animation has finished.
									blue_around.GetComponent<BellaTec.changeALPHA1>().pause();
								}
							}
							if((Time.time-hit_time)<=0.3f)
							{
								changelight();
							}
							
						}
					}
					else   //删除
					{
						// Removing the area first keeps the webcam list from holding an entry for
						// a destroyed ball.
						TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
						Destroy(gameObject);
					}
				}

			}
		}
	}
}
