/*
 * Steers a pooled ball toward redball in short re-aimed segments, keeping a ShakeArea on it. When
 * that area is shaken, the ball is knocked off toward a screen edge. When that flight ends, the
 * ball leaves mycontrol's yellowball list and returns to its pool. restart must set status before
 * Update runs, and its zero x_time makes the first Update build the area and the first path.
 */
using System.Collections.Generic;
using UnityEngine;
using CYVATO;
using static TortaLinCamera;
using Xft;
namespace DraraTia
{
	public class yellowball : MonoBehaviour 
	{

		public GameObject control;
		public GameObject redball;
		public List<GameObject> hit_eff;
		public soundControl soundcontrol;
		public GameObject xffect1,xffect2;
		private Vector3[] path;
		private Vector3[] oldpath;
		private float x_start;
		private float x_time;
		private float second;
		private ShakeArea sa;
		private string status;
		public void restart()
		{
			x_start=0;
			x_time=0;
			status="fly";
		}

		// Use this for initialization
		void Start () 
		{

		}
		
		/// <summary>
		/// Distance between the first two points only.
		/// </summary>
		private float pathlen(Vector3[] p)
		{
			
			float len=Mathf.Sqrt(Mathf.Pow(p[1].z-p[0].z,2)+Mathf.Pow(p[1].y-p[0].y,2)+Mathf.Pow(p[1].x-p[0].x,2));
			return len;
		}

		private void create_hit_eff()
		{
			int randomint=UnityEngine.Random.Range(0,3);
			// Picks one of the first three pools and plays sound 3 or 4.
			PoolGameObject o_temp=hit_eff[randomint].GetComponent<GameObjectPool>().Alloc(transform.parent,transform.localPosition);
			soundcontrol.playEffectSound(UnityEngine.Random.Range(3,5));
		}
		private void checkshake()
		{
			//互动 用控制器
			if(sa.shake>2)
			{
				redball.GetComponent<DraraTia.redball>().control.GetComponent<mycontrol>().upcountadd();
				redball.GetComponent<DraraTia.redball>().control.GetComponent<mycontrol>().yellowball.Remove(gameObject);
				create_hit_eff();
				status="throw";
				float y;
				// The value in y becomes the target x: -12 from the left half, 12 from the right.
				// The value in x is the target height of 28, 20 or 14, reached in 0.15 s.
				if(transform.localPosition.x<=0)
				{
					y=-12;
				}
				else
				{
					y=12;
				}
				int randomint2=UnityEngine.Random.Range(0,3); //Y轴的终点
				float x;
				if(randomint2==0)
				{
					x=28;
				}
				else if(randomint2==1)
				{
					x=20;
				}
				else
				{
					x=14;
				}
				
				
				float z_temp=0;
				path=new Vector3[2]{transform.localPosition,new Vector3(y,x,z_temp)};
				x_start=Time.time;
				x_time=0.15f;
				#region
				//音效播报
				control.GetComponent<mycontrol>().hit_more=control.GetComponent<mycontrol>().hit_more+1;
				if(control.GetComponent<mycontrol>().hit_more%4==0)
				{
					control.GetComponent<mycontrol>().speak.Enqueue(UnityEngine.Random.Range(9,13));
				}
				#endregion
				
				
				
			}

		}

		private void updateshakearea(int f)
		{
			if(f==1)
			{
				if (sa != null)
					TortaLinManager.instance.webCamera.shakeAreas.Remove(sa);
				sa=new ShakeArea();
				TortaLinManager.instance.webCamera.shakeAreas.Add(sa);
				
			}
			//设置锁定区大小
			float x=(transform.localPosition.x+6.4f)/12.8f*600;
			// At x 0 and local y 20 the area is Rect(300, 220, 40, 40).
			float z=(4.6f-(transform.localPosition.y-20))/9.2f*440;
		    sa.position=new Rect(x,z,40,40);
			
		}

		void Update()
		{
			if(control.GetComponent<mycontrol>().start_flag)
			{
				if(status.CompareTo("fly")==0)   //fly就是跟着白球走的阶段
				{
					if(Time.time-x_start<x_time)
					{
						// Every 0.1 s the path restarts from the current spot toward redball's new
						// position, and the remaining time shrinks by that step.
						if(Time.time-x_start>second)    //每0.1s向redball飞一次
						{
							
							path=new Vector3[2]{transform.localPosition,redball.transform.position};
							x_start=Time.time;
							
							
							x_time=x_time-second;
						}
						Vector3 go;
						go=new Vector3();
						// Scaling by the first path's length over the new one makes the speed that
						// first length divided by the remaining time. A 30-unit start over 3 s
						// moves 10 per second; after one re-aim with 2.9 s left it moves about
						// 10.3, whatever the new path's length.
						go=iTween.PointOnPath(path,(Time.time-x_start)/x_time*pathlen(oldpath)/pathlen(path));
						transform.localPosition=new Vector3(go.x,go.y,0);
						updateshakearea(0);
						checkshake();
					}
					else
					{
						updateshakearea(1);
						
						path=new Vector3[2]{transform.localPosition,redball.transform.position};    //以0.1s飞一次，一次飞到目标，一次飞3s的参数设置path的时候扔要一次飞一段，否则速度变的就不是那么的均匀
						oldpath=path;
						x_start=Time.time;
						x_time=3;
						second=0.1f;
						
					}
				}
				else     //否则就是经过反弹之后飞回去的阶段
				{
					//走path
					if(Time.time-x_start<x_time)
					{
						Vector3 go;
						go=new Vector3();
						go=iTween.PointOnPath(path,(Time.time-x_start)/x_time);
						
						transform.localPosition=new Vector3(go.x,go.y,0);
						
					}
					else
					{
						// This removal repeats the one done on a hit; the object is parked far
						// away before it is handed back to the pool.
						control.GetComponent<mycontrol>().yellowball.Remove(gameObject);
						xffect1.GetComponent<XffectComponent>().Reset();
						xffect2.GetComponent<XffectComponent>().Reset();
						transform.position=new Vector3(100000,100000,100000);
						GetComponent<PoolGameObject>().ReleaseObject();
					}
				}
			}

		}


	
	
	}
}
