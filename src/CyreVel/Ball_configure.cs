/*
 * Builds a static table of red-ball waypoint paths and the four corners where hints for those
 * paths appear; both are public statics, so other scripts read them without a reference to this
 * component. Index 0 holds one origin point. Indices 1–12 are zigzags between y = 7 and y = -7
 * across x = -9.6…9.6 that sweep to the far edge and come back to their first point. The hint
 * corners match the paths' start corners, which mycontrol.hint_appear relies on when it turns a
 * path index into a hint slot.
 */
using System.Collections.Generic;
using UnityEngine;
namespace CyreVel
{
    public class Ball_configure : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the number in each block's trailing //N marker, so path2 sits at index 1.
        /// Nothing here clears the list, so each further Start call appends another 13 entries;
        /// indices 0–12 keep the first set.
        /// </summary>
        public static List<Vector3[]> redball_path=new List<Vector3[]>();
        /// <summary>
        /// Slots: 0 upper-left, 1 lower-left, 2 upper-right, 3 lower-right (x ±4.9, y 23.1 or
        /// 16.3). All four stay Vector3.zero until Start assigns them.
        /// </summary>
        public static Vector3[] redhint = new Vector3[4];
        /// <summary>
        /// The order of the Add calls fixes each path's index, so moving a block changes which path
        /// a number selects. Odd indices start at the top (y = 7) and even ones at the bottom (y =
        /// -7). Indices 1–6 start at the left edge; 7–12 are the same shapes started from the right
        /// edge.
        /// </summary>
        private void create_redball_path()
        {
            // Index 0 is a single point at the origin. mycontrol draws path numbers with
            // Random.Range(1, 13), so it never selects this entry.
            Vector3[] path1 = new Vector3[] { new Vector3(0, 0, 0) };
            redball_path.Add(path1);
            // Indices 1 and 2 step 4.8 in x over 9 points, one sweep out to x = 9.6 and back.
            // Index 2 is index 1 with y mirrored.
            Vector3[] path2 = new Vector3[]{ new Vector3(-9.6f, 7f, 0), new Vector3(-4.8f, -7f, 0), new Vector3(0f, 7f, 0), new Vector3(4.8f, -7f, 0), new Vector3(9.6f, 7f, 0),
                new Vector3(4.8f, -7f, 0), new Vector3(0, 7f, 0),new Vector3(-4.8f, -7f, 0), new Vector3(-9.6f, 7f, 0)};//1
            redball_path.Add(path2);
            Vector3[] path3 = new Vector3[]{ new Vector3(-9.6f, -7f, 0), new Vector3(-4.8f, 7f, 0), new Vector3(0f, -7f, 0), new Vector3(4.8f, 7f, 0), new Vector3(9.6f, -7f, 0),
                new Vector3(4.8f, 7f, 0), new Vector3(0, -7f, 0),new Vector3(-4.8f, 7f, 0), new Vector3(-9.6f, -7f, 0)};//2
            redball_path.Add(path3);
            // Indices 3 and 4 step 3.2 in x over 13 points.
            Vector3[] path4 = new Vector3[]{ new Vector3(-9.6f, 7f, 0), new Vector3(-6.4f, -7f, 0), new Vector3(-3.2f, 7f, 0), new Vector3(0f, -7f, 0), new Vector3(3.2f, 7f, 0),
                new Vector3(6.4f, -7f, 0),new Vector3(9.6f, 7f, 0),new Vector3(6.4f, -7f, 0),new Vector3(3.2f, 7f, 0), new Vector3(0f, -7f, 0),
                new Vector3(-3.2f, 7f, 0), new Vector3(-6.4f, -7f, 0), new Vector3(-9.6f, 7f, 0)};//3
            redball_path.Add(path4);
            Vector3[] path5 = new Vector3[]{ new Vector3(-9.6f, -7f, 0), new Vector3(-6.4f, 7f, 0), new Vector3(-3.2f, -7f, 0), new Vector3(0f, 7f, 0), new Vector3(3.2f, -7f, 0),
                new Vector3(6.4f, 7f, 0),new Vector3(9.6f, -7f, 0),new Vector3(6.4f, 7f, 0),new Vector3(3.2f, -7f, 0), new Vector3(0f, 7f, 0),
                new Vector3(-3.2f, -7f, 0), new Vector3(-6.4f, 7f, 0), new Vector3(-9.6f, -7f, 0)};//4
            redball_path.Add(path5);
            // Indices 5 and 6 step 1.6 in x over 25 points, the densest zigzag.
            Vector3[] path6 = new Vector3[]{ new Vector3(-9.6f, 7f, 0), new Vector3(-8f, -7f, 0), new Vector3(-6.4f, 7f, 0), new Vector3(-4.8f, -7f, 0), new Vector3(-3.2f, 7f, 0),
                new Vector3(-1.6f, -7f, 0), new Vector3(0f, 7f, 0),new Vector3(1.6f, -7f, 0),new Vector3(3.2f, 7f, 0), new Vector3(4.8f, -7f, 0),
                new Vector3(6.4f, 7f, 0), new Vector3(8f, -7f, 0), new Vector3(9.6f, 7f, 0), new Vector3(8f, -7f, 0), new Vector3(6.4f, 7f, 0),
                new Vector3(4.8f, -7f, 0), new Vector3(3.2f, 7f, 0),new Vector3(1.6f, -7f, 0),new Vector3(0f, 7f, 0), new Vector3(-1.6f, -7f, 0),
                new Vector3(-3.2f, 7f, 0), new Vector3(-4.8f, -7f, 0), new Vector3(-6.4f, 7f, 0), new Vector3(-8f, -7f, 0), new Vector3(-9.6f, 7f, 0)};//5
            redball_path.Add(path6);
            Vector3[] path7 = new Vector3[]{ new Vector3(-9.6f, -7f, 0), new Vector3(-8f, 7f, 0), new Vector3(-6.4f, -7f, 0), new Vector3(-4.8f, 7f, 0), new Vector3(-3.2f, -7f, 0),
                new Vector3(-1.6f, 7f, 0), new Vector3(0f, -7f, 0),new Vector3(1.6f, 7f, 0),new Vector3(3.2f, -7f, 0), new Vector3(4.8f, 7f, 0),
                new Vector3(6.4f, -7f, 0), new Vector3(8f, 7f, 0), new Vector3(9.6f, -7f, 0), new Vector3(8f, 7f, 0), new Vector3(6.4f, -7f, 0),
                new Vector3(4.8f, 7f, 0), new Vector3(3.2f, -7f, 0),new Vector3(1.6f, 7f, 0),new Vector3(0f, -7f, 0), new Vector3(-1.6f, 7f, 0),
                new Vector3(-3.2f, -7f, 0), new Vector3(-4.8f, 7f, 0), new Vector3(-6.4f, -7f, 0), new Vector3(-8f, 7f, 0), new Vector3(-9.6f, -7f, 0) };//6
            redball_path.Add(path7);
            // Indices 7–12 repeat 1–6 with x negated, so each starts at x = 9.6 and sweeps left
            // first.
            Vector3[] path8 = new Vector3[]{ new Vector3(9.6f, 7f, 0), new Vector3(4.8f, -7f, 0), new Vector3(0f, 7f, 0), new Vector3(-4.8f, -7f, 0), new Vector3(-9.6f, 7f, 0),
                new Vector3(-4.8f, -7f, 0), new Vector3(0, 7f, 0),new Vector3(4.8f, -7f, 0), new Vector3(9.6f, 7f, 0)};//7
            redball_path.Add(path8);
            Vector3[] path9 = new Vector3[]{ new Vector3(9.6f, -7f, 0), new Vector3(4.8f, 7f, 0), new Vector3(0f, -7f, 0), new Vector3(-4.8f, 7f, 0), new Vector3(-9.6f, -7f, 0),
                new Vector3(-4.8f, 7f, 0), new Vector3(0, -7f, 0),new Vector3(4.8f, 7f, 0), new Vector3(9.6f, -7f, 0)};//8
            redball_path.Add(path9);
            Vector3[] path10 = new Vector3[]{ new Vector3(9.6f, 7f, 0), new Vector3(6.4f, -7f, 0), new Vector3(3.2f, 7f, 0), new Vector3(0f, -7f, 0), new Vector3(-3.2f, 7f, 0),
                new Vector3(-6.4f, -7f, 0),new Vector3(-9.6f, 7f, 0),new Vector3(-6.4f, -7f, 0),new Vector3(-3.2f, 7f, 0), new Vector3(0f, -7f, 0),
                new Vector3(3.2f, 7f, 0), new Vector3(6.4f, -7f, 0), new Vector3(9.6f, 7f, 0)};//9
            redball_path.Add(path10);
            Vector3[] path11 = new Vector3[]{ new Vector3(9.6f, -7f, 0), new Vector3(6.4f, 7f, 0), new Vector3(3.2f, -7f, 0), new Vector3(0f, 7f, 0), new Vector3(-3.2f, -7f, 0),
                new Vector3(-6.4f, 7f, 0),new Vector3(-9.6f, -7f, 0),new Vector3(-6.4f, 7f, 0),new Vector3(-3.2f, -7f, 0), new Vector3(0f, 7f, 0),
                new Vector3(3.2f, -7f, 0), new Vector3(6.4f, 7f, 0), new Vector3(9.6f, -7f, 0)};//10
            redball_path.Add(path11);
            Vector3[] path12 = new Vector3[]{ new Vector3(9.6f, 7f, 0), new Vector3(8f, -7f, 0), new Vector3(6.4f, 7f, 0), new Vector3(4.8f, -7f, 0), new Vector3(3.2f, 7f, 0),
                new Vector3(1.6f, -7f, 0), new Vector3(0f, 7f, 0),new Vector3(-1.6f, -7f, 0),new Vector3(-3.2f, 7f, 0), new Vector3(-4.8f, -7f, 0),
                new Vector3(-6.4f, 7f, 0), new Vector3(-8f, -7f, 0), new Vector3(-9.6f, 7f, 0), new Vector3(-8f, -7f, 0), new Vector3(-6.4f, 7f, 0),
                new Vector3(-4.8f, -7f, 0), new Vector3(-3.2f, 7f, 0),new Vector3(-1.6f, -7f, 0),new Vector3(0f, 7f, 0), new Vector3(1.6f, -7f, 0),
                new Vector3(3.2f, 7f, 0), new Vector3(4.8f, -7f, 0), new Vector3(6.4f, 7f, 0), new Vector3(8f, -7f, 0), new Vector3(9.6f, 7f, 0) };//11
            redball_path.Add(path12);
            Vector3[] path13 = new Vector3[]{ new Vector3(9.6f, -7f, 0), new Vector3(8f, 7f, 0), new Vector3(6.4f, -7f, 0), new Vector3(4.8f, 7f, 0), new Vector3(3.2f, -7f, 0),
                new Vector3(1.6f, 7f, 0), new Vector3(0f, -7f, 0),new Vector3(-1.6f, 7f, 0),new Vector3(-3.2f, -7f, 0), new Vector3(-4.8f, 7f, 0),
                new Vector3(-6.4f, -7f, 0), new Vector3(-8f, 7f, 0), new Vector3(-9.6f, -7f, 0), new Vector3(-8f, 7f, 0), new Vector3(-6.4f, -7f, 0),
                new Vector3(-4.8f, 7f, 0), new Vector3(-3.2f, -7f, 0),new Vector3(-1.6f, 7f, 0),new Vector3(0f, -7f, 0), new Vector3(1.6f, 7f, 0),
                new Vector3(3.2f, -7f, 0), new Vector3(4.8f, 7f, 0), new Vector3(6.4f, -7f, 0), new Vector3(8f, 7f, 0), new Vector3(9.6f, -7f, 0) };//12
            redball_path.Add(path13);
        }
        // Use this for initialization
        void Start()
        {
            create_redball_path();
            // Each corner sits just outside the matching blue-ball spawn corner in
            // Blueball_control (±4.6, 23 or 16.5), at z = -3.
            redhint[0] = new Vector3(-4.9f, 23.1f, -3f);
            redhint[1] = new Vector3(-4.9f, 16.3f, -3f);
            redhint[2] = new Vector3(4.9f, 23.1f, -3f);
            redhint[3] = new Vector3(4.9f, 16.3f, -3f);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
