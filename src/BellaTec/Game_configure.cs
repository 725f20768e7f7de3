/*
 * Holds the fixed target layout as two parallel tables. addsa rebuilds the webcam's shake-area
 * list with 36 square regions, and setballpos fills the static ball_pos with 36 local positions.
 * Both tables are ordered column by column with six rows each, so index k is column k/6 and row
 * k%6, the order that Ball_control's pos and checkhit rely on. The six columns form two blocks of
 * three with a wide gap between them.
 */
using UnityEngine;
using static TortaLinCamera;
using System.Collections.Generic;

namespace BellaTec {
public class Game_configure : MonoBehaviour {

		/// <summary>
		/// Static and shared by every instance; nothing here clears it, so each Start call appends
		/// another 36 entries.
		/// </summary>
		public static List<Vector3> ball_pos = new List< Vector3>();

		/// <summary>
		/// Must run before any Redball_control.red_ball_start, because it clears the list first.
		/// The 36 grid areas then sit at indices 0-35, which Ball_control reads through
		/// shakeAreas[pos], and red-ball areas added afterwards land at 36 and beyond.
		/// </summary>
		public static void addsa(){
			// Clearing also drops every area added earlier, including moving red-ball areas.
			TortaLinManager.instance.webCamera.shakeAreas.Clear();
				// Column 0 at x 45 has rows at y 87, 145, 210, 275, 330 and 390, each 40 by 40;
				// the row spacing is uneven (58, 65, 65, 55, 60).
				ShakeArea sa = new ShakeArea ();
				sa.position = new Rect (45, 87, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa);
				
				ShakeArea sa1 = new ShakeArea ();
				sa1.position = new Rect (45, 145, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa1);
				
				ShakeArea sa2 = new ShakeArea ();
				sa2.position = new Rect (45, 210, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa2);
				
				ShakeArea sa3 = new ShakeArea ();
				sa3.position = new Rect (45, 275, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa3);
				
				ShakeArea sa4 = new ShakeArea ();
				sa4.position = new Rect (45, 330, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa4);
				
				ShakeArea sa5 = new ShakeArea ();
				sa5.position = new Rect (45, 390, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa5);
				
				// Column 1 begins here at index 6, 68 units to the right.
				ShakeArea sa6 = new ShakeArea ();
				sa6.position = new Rect (113, 87, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa6);
				
				ShakeArea sa7 = new ShakeArea ();
				sa7.position = new Rect (113, 145, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa7);
				
				ShakeArea sa8 = new ShakeArea ();
				sa8.position = new Rect (113, 210, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa8);
				
				ShakeArea sa9 = new ShakeArea ();
				sa9.position = new Rect (113, 275, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa9);
				
				ShakeArea sa10 = new ShakeArea ();
				sa10.position = new Rect (113, 330, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa10);
				
				ShakeArea sa11 = new ShakeArea ();
				sa11.position = new Rect (113, 390, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa11);
				
				// Column 2 at index 12 completes the left block; a mode 2 group is one row across
				// columns 0-2.
				ShakeArea sa12 = new ShakeArea ();
				sa12.position = new Rect (181, 87, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa12);
				
				ShakeArea sa13 = new ShakeArea ();
				sa13.position = new Rect (181, 145, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa13);
				
				ShakeArea sa14 = new ShakeArea ();
				sa14.position = new Rect (181, 210, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa14);
				
				ShakeArea sa15 = new ShakeArea ();
				sa15.position = new Rect (181, 275, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa15);
				
				ShakeArea sa16 = new ShakeArea ();
				sa16.position = new Rect (181, 330, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa16);
				
				ShakeArea sa17 = new ShakeArea ();
				sa17.position = new Rect (181, 390, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa17);
				
				// Column 3 at x 433 and index 18 starts the right block after a 252-unit gap; mode
				// 2 groups here span columns 3-5.
				ShakeArea sa18 = new ShakeArea ();
				sa18.position = new Rect (433, 87, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa18);
				
				ShakeArea sa19 = new ShakeArea ();
				sa19.position = new Rect (433, 145, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa19);
				
				ShakeArea sa20 = new ShakeArea ();
				sa20.position = new Rect (433, 210, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa20);
				
				ShakeArea sa21 = new ShakeArea ();
				sa21.position = new Rect (433, 275, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa21);
				
			ShakeArea sa22 = new ShakeArea ();
			sa22.position = new Rect (433, 330, 40, 40);
			TortaLinManager.instance.webCamera.shakeAreas.Add (sa22);
			
			ShakeArea sa23 = new ShakeArea ();
			sa23.position = new Rect (433, 390, 40, 40);
			TortaLinManager.instance.webCamera.shakeAreas.Add (sa23);
			
				// Column 4, index 24.
				ShakeArea sa24 = new ShakeArea ();
				sa24.position = new Rect (501, 87, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa24);
				
				ShakeArea sa25 = new ShakeArea ();
				sa25.position = new Rect (501, 145, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa25);
				
				ShakeArea sa26 = new ShakeArea ();
				sa26.position = new Rect (501, 210, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa26);
				
				ShakeArea sa27 = new ShakeArea ();
				sa27.position = new Rect (501, 275, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa27);
				
				ShakeArea sa28 = new ShakeArea ();
				sa28.position = new Rect (501, 330, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa28);
				
				ShakeArea sa29 = new ShakeArea ();
				sa29.position = new Rect (501, 390, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa29);
				
				// Column 5 at index 30; its last area reaches x 609 and y 430, inside the 610 by
				// 450 range that Redball_control maps ball positions into.
				ShakeArea sa30 = new ShakeArea ();
				sa30.position = new Rect (569, 87, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa30);
				
				ShakeArea sa31 = new ShakeArea ();
				sa31.position = new Rect (569, 145, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa31);
				
				ShakeArea sa32 = new ShakeArea ();
				sa32.position = new Rect (569, 210, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa32);
				
				ShakeArea sa33 = new ShakeArea ();
				sa33.position = new Rect (569, 275, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa33);
				
				ShakeArea sa34 = new ShakeArea ();
				sa34.position = new Rect (569, 330, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa34);
				
				ShakeArea sa35 = new ShakeArea ();
				sa35.position = new Rect (569, 390, 40, 40);
				TortaLinManager.instance.webCamera.shakeAreas.Add (sa35);
				
				

		}

		/// <summary>
		/// Appends in the same column-major order as addsa. Down each column y falls from 22.7 to
		/// 16.6 while addsa's area y rises, which matches the flipped y that Redball_control uses.
		/// Example: index 8 is column 1, row 2, which gives area (113, 210) and position (-3.97,
		/// 20.25).
		/// </summary>
		void setballpos(){
			// Column 0; every column repeats these six y values at z -0.5.
			Vector3 v = new Vector3 (-5.36f, 22.7f, -0.5f);
			ball_pos.Add (v);

			v = new Vector3 (-5.36f, 21.5f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-5.36f, 20.25f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-5.36f, 19f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-5.36f, 17.8f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-5.36f, 16.6f, -0.5f);
			ball_pos.Add (v);


			// Column 1 at x -3.97, indices 6-11.
			v = new Vector3 (-3.97f, 22.7f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-3.97f, 21.5f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-3.97f, 20.25f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-3.97f, 19f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-3.97f, 17.8f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-3.97f, 16.6f, -0.5f);
			ball_pos.Add (v);


			v = new Vector3 (-2.57f, 22.7f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-2.57f, 21.5f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-2.57f, 20.25f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-2.57f, 19f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-2.57f, 17.8f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (-2.57f, 16.6f, -0.5f);
			ball_pos.Add (v);


			// x jumps from -2.57 to 2.63 here, matching the gap between the two blocks in addsa;
			// index 18.
			v = new Vector3 (2.63f, 22.7f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (2.63f, 21.5f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (2.63f, 20.25f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (2.63f, 19f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (2.63f, 17.8f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (2.63f, 16.6f, -0.5f);
			ball_pos.Add (v);

			v= new Vector3 (4f, 22.7f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (4f, 21.5f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (4f, 20.25f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (4f, 19f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (4f, 17.8f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (4f, 16.6f, -0.5f);
			ball_pos.Add (v);

			// Column 5, indices 30-35, at x 5.36, the negation of column 0.
			v = new Vector3 (5.36f, 22.7f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (5.36f, 21.5f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (5.36f, 20.25f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (5.36f, 19f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (5.36f, 17.8f, -0.5f);
			ball_pos.Add (v);
			
			v = new Vector3 (5.36f, 16.6f, -0.5f);
			ball_pos.Add (v);


		}

		// Use this for initialization
		void Start () {
			// Only fills ball_pos; the static addsa must be called separately.
			setballpos ();
		}
	
		void Update () {
	
		}
}
}
