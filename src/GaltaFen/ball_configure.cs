/*
 * Builds three static lookup tables that other scripts index: path holds ten groups of three-point
 * routes, start_pos holds ten 2D positions, and level_set holds ten level settings. Start fills
 * them by appending without clearing, so every index counts from the first fill, and a second
 * Start call would append copies after it. Each route is a Vector3 array of start, middle vector
 * and end, all with z = 0. mycontrol reads level_set[level - 1] for levels 1 to 10, so the list
 * must be filled before the first level begins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GaltaFen
{
	public class ball_configure : MonoBehaviour
	{

		/// <summary>
		/// Indexed as path[group][route]; every route in a group shares the group's start point,
		/// groups 0 to 5 hold seven routes and groups 6 to 9 hold six.
		/// </summary>
		public static List<List<Vector3[]> > path = new List<List<Vector3[]>>();		//小球的轨迹集
		/// <summary>
		/// Ten pos values built from two floats; index 0 is (5.5, 5.5), the same point path[0]
		/// starts from.
		/// </summary>
		public static List<pos> start_pos = new List<pos>();		//小球的起始位置集
		/// <summary>
		/// One entry per level, so entry k configures level k + 1.
		/// </summary>
		public static List<game_level> level_set = new List<game_level>();		//关卡集

		/// <summary>
		/// Builds path one group at a time. The middle vector follows a fixed pattern: when start
		/// and end share the sign of x it is (3, 0) or (-3, 0) with that sign, when both ends have
		/// positive y it is (0, 3), and otherwise it is (0, 3.2).
		/// </summary>
		private void createpath()
		{
			List<Vector3[]> temp = new List<Vector3[]>();
			
//		  	startpoint	   - power    - end
			Vector3[] vtemp = {new Vector3(5.5f ,5.5f ,0  ), new Vector3(0  ,3f  ,0),new Vector3(-5.5f,5.5f  ,0)};
			// Group 0 starts at (5.5, 5.5): its first three routes end at upper-left points, the
			// next two at lower-left points and the last two at lower-right points.
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(5.5f ,5.5f ,0  ), new Vector3(0  ,3f  ,0),new Vector3(-7.5f,5    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(5.5f ,5.5f ,0  ), new Vector3(0  ,3f  ,0),new Vector3(-8f,4      ,0)};
			temp.Add(vtemp);
			
			// The end has negative y and lies on the other side of x, so the middle vector is (0,
			// 3.2) instead of (0, 3).
			vtemp = new Vector3[] {new Vector3(5.5f ,5.5f ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(-5.5f  ,-5.5f ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(5.5f ,5.5f ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(-8.5f  ,-3.5f ,0)};
			temp.Add(vtemp);

			// Start and end are both at x > 0, so the middle vector is (3, 0).
			vtemp = new Vector3[] {new Vector3(5.5f ,5.5f ,0  ), new Vector3(3  ,0  ,0),new Vector3(5.5f ,-5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(5.5f ,5.5f ,0  ), new Vector3(3  ,0  ,0),new Vector3(8.5f  ,-3.5f ,0)};
			temp.Add(vtemp);
			
			// temp is replaced below rather than cleared, because clearing it would also empty the
			// list just stored in path.
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			// Group 1 uses the same seven ends from start (7.5, 5).
			vtemp = new Vector3[] {new Vector3(7.5f ,5    ,0  ), new Vector3(0  ,3f  ,0),new Vector3(-5.5f,5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(7.5f ,5    ,0  ), new Vector3(0  ,3f  ,0),new Vector3(-7.5f,5    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(7.5f ,5    ,0  ), new Vector3(0  ,3f  ,0),new Vector3(-8f  ,4    ,0)};
			temp.Add(vtemp);
			
			vtemp = new Vector3[] {new Vector3(7.5f ,5    ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(-5.5f,-5.5f ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(7.5f ,5    ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(-8.5f,-3.5f ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(7.5f ,5    ,0  ), new Vector3(3  ,0  ,0),new Vector3(5.5f ,-5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(7.5f ,5    ,0  ), new Vector3(3  ,0  ,0),new Vector3(8.5f , -3.5f ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			vtemp = new Vector3[] {new Vector3(8.5f ,3.5f ,0  ), new Vector3(0  ,3f    ,0),new Vector3(-5.5f,5.5f   ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(8.5f ,3.5f ,0  ), new Vector3(0  ,3f    ,0),new Vector3(-7.5f,5.5f   ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(8.5f ,3.5f ,0  ), new Vector3(0  ,3f    ,0),new Vector3(-8f  ,4      ,0)};
			temp.Add(vtemp);
			
			vtemp = new Vector3[] {new Vector3(8.5f ,3.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(-5.5f,-5.5f ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(8.5f ,3.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(-8.5f,-3.5f ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(8.5f ,3.5f ,0  ), new Vector3(3  ,0    ,0),new Vector3(5.5f ,-5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(8.5f ,3.5f ,0  ), new Vector3(3  ,0    ,0),new Vector3(8.5f ,-3.5f  ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			// Groups 3 to 5 start on the left, and their first three routes end at the upper-right
			// points (5.5, 5.5), (7.5, 5) and (8.5, 3.5).
			vtemp = new Vector3[] {new Vector3(-5.5f ,5.5f ,0  ), new Vector3(0  ,3f  ,0),new Vector3(5.5f ,5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-5.5f ,5.5f ,0  ), new Vector3(0  ,3f  ,0),new Vector3(7.5f ,5    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-5.5f ,5.5f ,0  ), new Vector3(0  ,3f  ,0),new Vector3(8.5f ,3.5f  ,0)};
			temp.Add(vtemp);
			
			// Both ends have x < 0, so the middle vector is (-3, 0).
			vtemp = new Vector3[] {new Vector3(-5.5f ,5.5f ,0  ), new Vector3(-3  ,0  ,0),new Vector3(-5.5f,-5.5f ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-5.5f ,5.5f ,0  ), new Vector3(-3  ,0  ,0),new Vector3(-8.5f,-3.5f ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(-5.5f ,5.5f ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(5.5f ,-5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-5.5f ,5.5f ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(8.5f ,-3.5f  ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			vtemp = new Vector3[] {new Vector3(-7.5f ,5    ,0  ), new Vector3(0  ,3f    ,0),new Vector3(5.5f  ,5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-7.5f ,5    ,0  ), new Vector3(0  ,3f    ,0),new Vector3(7.5f  ,5    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-7.5f ,5    ,0  ), new Vector3(0  ,3f    ,0),new Vector3(8.5f  ,3.5f  ,0)};
			temp.Add(vtemp);
			
			vtemp = new Vector3[] {new Vector3(-7.5f ,5    ,0  ), new Vector3(-3  ,0    ,0),new Vector3(-5.5f,-5.5f ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-7.5f ,5    ,0  ), new Vector3(-3  ,0    ,0),new Vector3(-8.5f,-3.5f ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(-7.5f ,5    ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(5.5f ,-5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-7.5f ,5    ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(8.5f ,-3.5f  ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			vtemp = new Vector3[] {new Vector3(-8   ,4    ,0  ), new Vector3(0  ,3f  ,0),new Vector3(5.5f   ,5.5f   ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-8   ,4    ,0  ), new Vector3(0  ,3f  ,0),new Vector3(7.5f   ,5     ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-8   ,4    ,0  ), new Vector3(0  ,3f  ,0),new Vector3(8.5f   ,3.5f   ,0)};
			temp.Add(vtemp);
			
			vtemp = new Vector3[] {new Vector3(-8   ,4    ,0  ), new Vector3(-3  ,0  ,0),new Vector3(-5.5f  ,-5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-8   ,4    ,0  ), new Vector3(-3  ,0  ,0),new Vector3(-8.5f  ,-3.5f  ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(-8   ,4    ,0  ), new Vector3(0  ,3.2f   ,0),new Vector3(5.5f  ,-5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-8   ,4    ,0  ), new Vector3(0  ,3.2f   ,0),new Vector3(8.5f  ,-3.5f  ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			// Groups 6 to 9 start at points with negative y and hold six routes each; every route
			// in them ends at a point with positive y.
			vtemp = new Vector3[] {new Vector3(-5.5f ,-5.5f ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(5.5f ,5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-5.5f ,-5.5f ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(7.5f ,5    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-5.5f ,-5.5f ,0  ), new Vector3(0  ,3.2f  ,0),new Vector3(8.5f ,3.5f  ,0)};
			temp.Add(vtemp);
			
			// Start and end share the left side, so (-3, 0); groups 8 and 9 start on the right and
			// use (3, 0) for the same case.
			vtemp = new Vector3[] {new Vector3(-5.5f ,-5.5f ,0  ), new Vector3(-3 ,0  ,0),new Vector3(-5.5f  ,5.5f ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-5.5f ,-5.5f ,0  ), new Vector3(-3 ,0  ,0),new Vector3(-7.5f  ,5   ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(-5.5f ,-5.5f ,0  ), new Vector3(-3 ,0  ,0),new Vector3(-8f  ,4   ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			vtemp = new Vector3[] {new Vector3(-8.5f ,-3.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(5.5f ,5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-8.5f ,-3.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(7.5f  ,5  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-8.5f ,-3.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(8.5f ,3.5f  ,0)};
			temp.Add(vtemp);
			
			vtemp = new Vector3[] {new Vector3(-8.5f ,-3.5f  ,0 ), new Vector3(-3 ,0  ,0),new Vector3(-5.5f  ,5.5f ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(-8.5f ,-3.5f  ,0 ), new Vector3(-3 ,0  ,0),new Vector3(-7.5f  ,5 ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(-8.5f ,-3.5f  ,0 ), new Vector3(-3 ,0  ,0),new Vector3(-8f  ,4   ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			vtemp = new Vector3[] {new Vector3(5.5f ,-5.5f  ,0 ), new Vector3(3  ,0  ,0),new Vector3(5.5f ,5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(5.5f ,-5.5f  ,0 ), new Vector3(3  ,0  ,0),new Vector3(7.5f ,5    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(5.5f ,-5.5f  ,0 ), new Vector3(3  ,0  ,0),new Vector3(8.5f ,3.5f  ,0)};
			temp.Add(vtemp);
			
			vtemp = new Vector3[] {new Vector3(5.5f ,-5.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(-5.5f,5.5f  ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(5.5f ,-5.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(-7.5f ,5   ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(5.5f ,-5.5f  ,0 ), new Vector3(0  ,3.2f  ,0),new Vector3(-8f,4    ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
			//下一个路线
			temp = new List<Vector3[]>();

			vtemp = new Vector3[] {new Vector3(8.5f ,-3.5f  ,0 ), new Vector3(3  ,0  ,0),new Vector3(5.5f ,5.5f    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(8.5f ,-3.5f  ,0 ), new Vector3(3  ,0  ,0),new Vector3(7.5f ,5      ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(8.5f ,-3.5f  ,0 ), new Vector3(3  ,0  ,0),new Vector3(8.5f ,3.5f    ,0)};
			temp.Add(vtemp);
			
			// The two-argument Vector3 constructor sets z to 0, so this equals (0, 3.2, 0) as in
			// the other groups.
			vtemp = new Vector3[] {new Vector3(8.5f ,-3.5f  ,0 ), new Vector3(0  ,3.2f),new Vector3(-5.5f,5.5f    ,0)};
			temp.Add(vtemp);
			vtemp = new Vector3[] {new Vector3(8.5f ,-3.5f  ,0 ), new Vector3(0  ,3.2f),new Vector3(-7.5f,5       ,0)};
			temp.Add(vtemp);

			vtemp = new Vector3[] {new Vector3(8.5f ,-3.5f  ,0 ), new Vector3(0  ,3.2f),new Vector3(-8f  ,4       ,0)};
			temp.Add(vtemp);
			
			path.Add(temp);
		}

		/// <summary>
		/// Appends ten positions in this order: three upper right, three upper left, two lower
		/// left, two lower right.
		/// </summary>
		private void createstartpos()
		{
			start_pos.Add(new pos(5.5f ,5.5f));
			start_pos.Add(new pos(7.5f ,5  ));
			start_pos.Add(new pos(8.5f ,3.5f));
			
			start_pos.Add(new pos(-5.5f,5.5f));
			start_pos.Add(new pos(-7.5f,5  ));
			start_pos.Add(new pos(-8.5f,3.5f));

			start_pos.Add(new pos(-5.5f,-5.5f));
			start_pos.Add(new pos(-8.5f,-3.5f));

			start_pos.Add(new pos(5.5f ,-5.5f));
			start_pos.Add(new pos(8.5f ,-3.5f));
		}

		/// <summary>
		/// Appends ten game_level entries; in every entry the first argument equals the length of
		/// the int array and the last argument is 0.1f.
		/// </summary>
		private void createlevel()
		{
			////简单模式
			game_level gl = new game_level(1,new int[] {3},1.8f,0.1f);
			// Levels 1 to 3 have a single array value of 3, 4 and 5, with 1.8f as the third
			// argument.
			level_set.Add(gl);
			gl = new game_level(1,new int[] {4},1.8f,0.1f);
			level_set.Add(gl);
			gl = new game_level(1,new int[] {5},1.8f,0.1f);
			level_set.Add(gl);
			// Levels 4 to 6 have two array values and 1.6f; for level 4 the values sum to 6, which
			// mycontrol turns into 1000 / 6 = 166 points per hit.
			gl = new game_level(2,new int[] {3,3},1.6f,0.1f);
			level_set.Add(gl);
			gl = new game_level(2,new int[] {3,4},1.6f,0.1f);
			level_set.Add(gl);
			gl = new game_level(2,new int[] {4,4},1.6f,0.1f);
			
			level_set.Add(gl);
			
			////困难
			gl = new game_level(3,new int[] {3,3,3},1.6f,0.1f);

			// Levels 7 and 8 have three array values and 1.6f; levels 9 and 10 keep level 8's
			// array and lower the third argument to 1.4f.
			level_set.Add(gl);
			gl = new game_level(3,new int[] {3,3,4},1.6f,0.1f);

			level_set.Add(gl);
			gl = new game_level(3,new int[] {3,3,4},1.4f,0.1f);

			level_set.Add(gl);
			// Level 10 uses the same arguments as level 9.
			gl = new game_level(3,new int[] {3,3,4},1.4f,0.1f);

			
			level_set.Add(gl);
			
		}
		

		// Use this for initialization
		void Start()
		{
			// The three builders are independent, so their order does not change the tables.
			createpath();
			createstartpos();
			createlevel();
		}
	
		// Update is called once per frame
		void Update()
		{
	
		}
	}
}
