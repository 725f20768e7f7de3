/*
 * Builds two static tables in Start, indexed by column number: startpos holds each column's spawn
 * point, and path holds a two-point vertical drop from y 26.5 to y 13 that ball follows as its
 * movement path.
 */
using System.Collections.Generic;
using UnityEngine;
namespace CyviTia
{
	public class ball_configure : MonoBehaviour 
	{
		public static List<Vector3[]> path=new List<Vector3[]>();
		public static List<Vector3> startpos=new List<Vector3>();
		


		/// <summary>
		/// Index 0 is a placeholder at the origin so columns 1 to 7 sit at their own numbers;
		/// columns step about 1.78 units from x -6 to 2.9, then 1.8 to 4.7.
		/// </summary>
		private void createstartpos()
		{
			//竖排0

			Vector3 pos2=new Vector3(0,0,3);
			startpos.Add(pos2);

			//竖排1
			
			Vector3 pos=new Vector3(-6,26.5f,3);
			startpos.Add(pos);
			//竖排2
			Vector3 pos3=new Vector3(-4.22f,26.5f,3);
			startpos.Add(pos3);
			//竖排3
			Vector3 pos4=new Vector3(-2.44f,26.5f,3);
			startpos.Add(pos4);
			//竖排4
			Vector3 pos5=new Vector3(-0.66f,26.5f,3);
			startpos.Add(pos5);
			//竖排5
			Vector3 pos6=new Vector3(1.12f,26.5f,3);
			startpos.Add(pos6);
			//竖排6
			Vector3 pos7=new Vector3(2.9f,26.5f,3);
			startpos.Add(pos7);
			//竖排7
			Vector3 pos8=new Vector3(4.7f,26.5f,3);
			startpos.Add(pos8);
		}

		private void createpath()
		{
			// The single-point entry keeps index 0 aligned with startpos.
			Vector3[] path0=new Vector3[1]{Vector3.zero};
			path.Add(path0);
			//竖排1
			Vector3[] path1=new Vector3[2]{new Vector3(-6,26.5f,0),new Vector3(-6,13,0)};
			path.Add(path1);
			
			//竖排2
			Vector3[] path2=new Vector3[2]{new Vector3(-4.22f,26.5f,0),new Vector3(-4.22f,13,0)};
			path.Add(path2);
			
			//竖排3
			Vector3[] path3=new Vector3[2]{new Vector3(-2.44f,26.5f,0),new Vector3(-2.44f,13,0)};
			path.Add(path3);
			
			//竖排4
			Vector3[] path4=new Vector3[2]{new Vector3(-0.66f,26.5f,0),new Vector3(-0.66f,13,0)};
			path.Add(path4);
			
			//竖排5
			Vector3[] path5=new Vector3[2]{new Vector3(1.12f,26.5f,0),new Vector3(1.12f,13,0)};
			path.Add(path5);
			
			//竖排6
			Vector3[] path6=new Vector3[2]{new Vector3(2.9f,26.5f,0),new Vector3(2.9f,13,0)};
			path.Add(path6);
			
			//竖排7
			Vector3[] path7=new Vector3[2]{new Vector3(4.7f,26.5f,0),new Vector3(4.7f,13,0)};
			path.Add(path7);
			
			
			
			
		}



		// Use this for initialization
		void Start () 
		{
			// Both lists are static and only appended to, so a further call adds entries after
			// index 7 and leaves earlier indices unchanged.
			createstartpos();
			createpath();
		}
		
		// Update is called once per frame
		void Update () 
		{
			
		}
	
	
	}
}
