/*
 * Builds static lookup tables of 2D points: `ball_pos` holds ten patterns of paths, and `hand_pos`
 * holds four corner points. `createpos` fills both when this component's `Start` runs, and nothing
 * else writes them. Within a pattern, each path at an odd index is the path before it with x
 * negated, so paths come in left/right pairs. In most patterns the second pair is the first pair
 * with y negated. Every left path has negative x, and every mirrored right path has positive x.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorraLor
{
    public class ball_config : MonoBehaviour
    {
        /// <summary>
        /// Indexed as `ball_pos[pattern][path][point]`. For example, `ball_pos[2][1][0]` is the
        /// first point of `back5`, which is (5.4, 4.9). Because the field is static, every instance
        /// reads and appends to the same list.
        /// </summary>
        public static List<List<List<pos>>> ball_pos = new List<List<List<pos>>>();
        /// <summary>
        /// Holds four points after one `createpos` run, in the order (-5,5), (5,5), (-5,-5),
        /// (5,-5).
        /// </summary>
        public static List<pos> hand_pos = new List<pos>();
        /// <summary>
        /// A mutable x/y pair. It is a class, so the lists hold references, and changing a point
        /// through one list changes it for every reader.
        /// </summary>
        public class pos
        {
            public float x;
            public float y;

            public pos(float xx, float yy)
            {
                x = xx;
                y = yy;
            }
        }

        /// <summary>
        /// Appends instead of replacing. One run adds ten patterns to `ball_pos` and four points to
        /// `hand_pos`, so pattern indices 0 to 9 hold only if it has run exactly once.
        /// </summary>
        private void createpos()
        {
            // Pattern 0 has four paths of three points, ordered left, right, left, right.
            List<List<pos>> mov1 = new List<List<pos>>();

            List<pos> go1 = new List<pos>();
            // A vertical column at x = -7.5 that rises from y = 0 in steps of 2.3: 0, 2.3, 4.6.
            go1.Add(new pos(-7.5f, 0.0f));
            go1.Add(new pos(-7.5f, 2.3f));
            go1.Add(new pos(-7.5f, 4.6f));
            mov1.Add(go1);

            List<pos> back1 = new List<pos>();
            back1.Add(new pos(7.5f, 0.0f));
            back1.Add(new pos(7.5f, 2.3f));
            back1.Add(new pos(7.5f, 4.6f));
            mov1.Add(back1);

            List<pos> go2 = new List<pos>();
            // `go2` is `go1` with y negated, so both columns start at the same point (-7.5, 0) and
            // grow in opposite directions.
            go2.Add(new pos(-7.5f, 0.0f));
            go2.Add(new pos(-7.5f, -2.3f));
            go2.Add(new pos(-7.5f, -4.6f));
            mov1.Add(go2);

            List<pos> back2 = new List<pos>();
            back2.Add(new pos(7.5f, 0.0f));
            back2.Add(new pos(7.5f, -2.3f));
            back2.Add(new pos(7.5f, -4.6f));
            mov1.Add(back2);

            // Stored as `ball_pos[0]`.
            ball_pos.Add(mov1);

            // In pattern 1, y is fixed and x moves outward from -3 to -7 in steps of 2, so each
            // path is a horizontal row.
            List<List<pos>> mov2 = new List<List<pos>>();

            List<pos> go3 = new List<pos>();
            go3.Add(new pos(-3.0f, 3.5f));
            go3.Add(new pos(-5.0f, 3.5f));
            go3.Add(new pos(-7.0f, 3.5f));
            mov2.Add(go3);

            List<pos> back3 = new List<pos>();
            back3.Add(new pos(3.0f, 3.5f));
            back3.Add(new pos(5.0f, 3.5f));
            back3.Add(new pos(7.0f, 3.5f));
            mov2.Add(back3);

            List<pos> go4 = new List<pos>();
            // This is the same row as `go3`, moved to y = -3.5.
            go4.Add(new pos(-3.0f, -3.5f));
            go4.Add(new pos(-5.0f, -3.5f));
            go4.Add(new pos(-7.0f, -3.5f));
            mov2.Add(go4);

            List<pos> back4 = new List<pos>();
            back4.Add(new pos(3.0f, -3.5f));
            back4.Add(new pos(5.0f, -3.5f));
            back4.Add(new pos(7.0f, -3.5f));
            mov2.Add(back4);
            // Stored as `ball_pos[1]`.
            ball_pos.Add(mov2);

            // Pattern 2 has four points per path. The points curve from near the top, (-5.4, 4.9),
            // down to (-7.5, 0), and the mirrored path `go6` ends on that same point.
            List<List<pos>> mov3 = new List<List<pos>>();

            List<pos> go5 = new List<pos>();
            go5.Add(new pos(-5.4f, 4.9f));
            go5.Add(new pos(-6.4f, 3.5f));
            go5.Add(new pos(-7.1f, 1.85f));
            go5.Add(new pos(-7.5f, 0.0f));
            mov3.Add(go5);

            List<pos> back5 = new List<pos>();
            back5.Add(new pos(5.4f, 4.9f));
            back5.Add(new pos(6.4f, 3.5f));
            back5.Add(new pos(7.1f, 1.85f));
            back5.Add(new pos(7.5f, 0.0f));
            mov3.Add(back5);

            List<pos> go6 = new List<pos>();
            go6.Add(new pos(-5.4f, -4.9f));
            go6.Add(new pos(-6.4f, -3.5f));
            go6.Add(new pos(-7.1f, -1.85f));
            go6.Add(new pos(-7.5f, 0.0f));
            mov3.Add(go6);

            List<pos> back6 = new List<pos>();
            back6.Add(new pos(5.4f, -4.9f));
            back6.Add(new pos(6.4f, -3.5f));
            back6.Add(new pos(7.1f, -1.85f));
            back6.Add(new pos(7.5f, 0.0f));
            mov3.Add(back6);

            // Stored as `ball_pos[2]`.
            ball_pos.Add(mov3);

            // In pattern 3, each path crosses y = 0. `go7` runs from y = 2.3 down to -2.5, while
            // `go8` runs the other way.
            List<List<pos>> mov4 = new List<List<pos>>();

            List<pos> go7 = new List<pos>();
            go7.Add(new pos(-5.2f, 2.3f));
            go7.Add(new pos(-6.2f, 0.9f));
            go7.Add(new pos(-6.9f, -0.7f));
            go7.Add(new pos(-7.4f, -2.5f));
            mov4.Add(go7);

            List<pos> back7 = new List<pos>();
            back7.Add(new pos(5.2f, 2.3f));
            back7.Add(new pos(6.2f, 0.9f));
            back7.Add(new pos(6.9f, -0.7f));
            back7.Add(new pos(7.4f, -2.5f));
            mov4.Add(back7);

            List<pos> go8 = new List<pos>();
            go8.Add(new pos(-5.2f, -2.3f));
            go8.Add(new pos(-6.2f, -0.9f));
            go8.Add(new pos(-6.9f, 0.7f));
            go8.Add(new pos(-7.4f, 2.5f));
            mov4.Add(go8);

            List<pos> back8 = new List<pos>();
            back8.Add(new pos(5.2f, -2.3f));
            back8.Add(new pos(6.2f, -0.9f));
            back8.Add(new pos(6.9f, 0.7f));
            back8.Add(new pos(7.4f, 2.5f));
            mov4.Add(back8);
            // Stored as `ball_pos[3]`.
            ball_pos.Add(mov4);

            // Pattern 4 ends on (-7.5, 0) like pattern 2, but it starts further in, at x = -3.4,
            // and has five points.
            List<List<pos>> mov5 = new List<List<pos>>();

            List<pos> go9 = new List<pos>();
            go9.Add(new pos(-3.4f, 4.6f));
            go9.Add(new pos(-4.9f, 4.1f));
            go9.Add(new pos(-6.3f, 3.0f));
            go9.Add(new pos(-7.2f, 1.6f));
            go9.Add(new pos(-7.5f, 0.0f));
            mov5.Add(go9);

            List<pos> back9 = new List<pos>();
            back9.Add(new pos(3.4f, 4.6f));
            back9.Add(new pos(4.9f, 4.1f));
            back9.Add(new pos(6.3f, 3.0f));
            back9.Add(new pos(7.2f, 1.6f));
            back9.Add(new pos(7.5f, 0.0f));
            mov5.Add(back9);

            List<pos> go10 = new List<pos>();
            go10.Add(new pos(-3.4f, -4.6f));
            go10.Add(new pos(-4.9f, -4.1f));
            go10.Add(new pos(-6.3f, -3.0f));
            go10.Add(new pos(-7.2f, -1.6f));
            go10.Add(new pos(-7.5f, 0.0f));
            mov5.Add(go10);

            List<pos> back10 = new List<pos>();
            back10.Add(new pos(3.4f, -4.6f));
            back10.Add(new pos(4.9f, -4.1f));
            back10.Add(new pos(6.3f, -3.0f));
            back10.Add(new pos(7.2f, -1.6f));
            back10.Add(new pos(7.5f, 0.0f));
            mov5.Add(back10);

            // Stored as `ball_pos[4]`.
            ball_pos.Add(mov5);

            List<List<pos>> mov6 = new List<List<pos>>();

            // `go11` starts low at y = -2.4 and climbs to 4.6. It bulges out to x = -7.5 at its
            // second point and then curves back in to -5.4.
            List<pos> go11 = new List<pos>();
            go11.Add(new pos(-7.4f, -2.4f));
            go11.Add(new pos(-7.5f, -0.6f));
            go11.Add(new pos(-7.3f, 1.4f));
            go11.Add(new pos(-6.6f, 3.0f));
            go11.Add(new pos(-5.4f, 4.6f));
            mov6.Add(go11);

            List<pos> back11 = new List<pos>();
            back11.Add(new pos(7.4f, -2.4f));
            back11.Add(new pos(7.5f, -0.6f));
            back11.Add(new pos(7.3f, 1.4f));
            back11.Add(new pos(6.6f, 3.0f));
            back11.Add(new pos(5.4f, 4.6f));
            mov6.Add(back11);

            List<pos> go12 = new List<pos>();
            go12.Add(new pos(-7.4f, 2.4f));
            go12.Add(new pos(-7.5f, 0.6f));
            go12.Add(new pos(-7.3f, -1.4f));
            go12.Add(new pos(-6.6f, -3.0f));
            go12.Add(new pos(-5.4f, -4.6f));
            mov6.Add(go12);

            List<pos> back12 = new List<pos>();
            back12.Add(new pos(7.4f, 2.4f));
            back12.Add(new pos(7.5f, 0.6f));
            back12.Add(new pos(7.3f, -1.4f));
            back12.Add(new pos(6.6f, -3.0f));
            back12.Add(new pos(5.4f, -4.6f));
            mov6.Add(back12);

            // Stored as `ball_pos[5]`.
            ball_pos.Add(mov6);

            // Pattern 6 has five points per path. It rises from (-5.4, -2.2) to the column at x =
            // -7.4, finishing at y = 5.0.
            List<List<pos>> mov7 = new List<List<pos>>();

            List<pos> go13 = new List<pos>();
            go13.Add(new pos(-5.4f, -2.2f));
            go13.Add(new pos(-6.5f, -0.7f));
            go13.Add(new pos(-7.3f, 1.2f));
            go13.Add(new pos(-7.4f, 3.0f));
            go13.Add(new pos(-7.4f, 5.0f));
            mov7.Add(go13);

            List<pos> back13 = new List<pos>();
            back13.Add(new pos(5.4f, -2.2f));
            back13.Add(new pos(6.5f, -0.7f));
            back13.Add(new pos(7.3f, 1.2f));
            back13.Add(new pos(7.4f, 3.0f));
            back13.Add(new pos(7.4f, 5.0f));
            mov7.Add(back13);

            List<pos> go14 = new List<pos>();
            go14.Add(new pos(-5.4f, 2.2f));
            go14.Add(new pos(-6.5f, 0.7f));
            go14.Add(new pos(-7.3f, -1.2f));
            go14.Add(new pos(-7.4f, -3.0f));
            go14.Add(new pos(-7.4f, -5.0f));
            mov7.Add(go14);

            List<pos> back14 = new List<pos>();
            back14.Add(new pos(5.4f, 2.2f));
            back14.Add(new pos(6.5f, 0.7f));
            back14.Add(new pos(7.3f, -1.2f));
            back14.Add(new pos(7.4f, -3.0f));
            back14.Add(new pos(7.4f, -5.0f));
            mov7.Add(back14);

            // Stored as `ball_pos[6]`.
            ball_pos.Add(mov7);

            // Pattern 7 has six points per path. x reaches -7.9 at the fifth point and then steps
            // back to -7.8 at the last.
            List<List<pos>> mov8 = new List<List<pos>>();

            List<pos> go15 = new List<pos>();
            go15.Add(new pos(-5.7f, 4.6f));
            go15.Add(new pos(-6.5f, 3.0f));
            go15.Add(new pos(-7.2f, 1.1f));
            go15.Add(new pos(-7.7f, -0.9f));
            go15.Add(new pos(-7.9f, -2.9f));
            go15.Add(new pos(-7.8f, -5.0f));
            mov8.Add(go15);

            List<pos> back15 = new List<pos>();
            back15.Add(new pos(5.7f, 4.6f));
            back15.Add(new pos(6.5f, 3.0f));
            back15.Add(new pos(7.2f, 1.1f));
            back15.Add(new pos(7.7f, -0.9f));
            back15.Add(new pos(7.9f, -2.9f));
            back15.Add(new pos(7.8f, -5.0f));
            mov8.Add(back15);

            List<pos> go16 = new List<pos>();
            go16.Add(new pos(-5.7f, -4.6f));
            go16.Add(new pos(-6.5f, -3.0f));
            go16.Add(new pos(-7.2f, -1.1f));
            go16.Add(new pos(-7.7f, 0.9f));
            go16.Add(new pos(-7.9f, 2.9f));
            go16.Add(new pos(-7.8f, 5.0f));
            mov8.Add(go16);

            List<pos> back16 = new List<pos>();
            back16.Add(new pos(5.7f, -4.6f));
            back16.Add(new pos(6.5f, -3.0f));
            back16.Add(new pos(7.2f, -1.1f));
            back16.Add(new pos(7.7f, 0.9f));
            back16.Add(new pos(7.9f, 2.9f));
            back16.Add(new pos(7.8f, 5.0f));
            mov8.Add(back16);

            // Stored as `ball_pos[7]`.
            ball_pos.Add(mov8);

            // Pattern 8 has only one left/right pair and no y-mirrored pair. `ball_pos[8].Count`
            // is therefore 2 where the other patterns have 4, and path indices 2 and 3 are out of
            // range here.
            List<List<pos>> mov9 = new List<List<pos>>();

            List<pos> go17 = new List<pos>();
            // A column at x = -7.5 from y = -5.5 to 4.5 in steps of 2, giving six points.
            go17.Add(new pos(-7.5f, -5.5f));
            go17.Add(new pos(-7.5f, -3.5f));
            go17.Add(new pos(-7.5f, -1.5f));
            go17.Add(new pos(-7.5f, 0.5f));
            go17.Add(new pos(-7.5f, 2.5f));
            go17.Add(new pos(-7.5f, 4.5f));
            mov9.Add(go17);

            List<pos> back17 = new List<pos>();
            back17.Add(new pos(7.5f, -5.5f));
            back17.Add(new pos(7.5f, -3.5f));
            back17.Add(new pos(7.5f, -1.5f));
            back17.Add(new pos(7.5f, 0.5f));
            back17.Add(new pos(7.5f, 2.5f));
            back17.Add(new pos(7.5f, 4.5f));
            mov9.Add(back17);

            // Stored as `ball_pos[8]`.
            ball_pos.Add(mov9);

            // Pattern 9 has the longest paths, at seven points each. They run from (-3.4, 4.6)
            // down and around to (-7.5, -5.0).
            List<List<pos>> mov10 = new List<List<pos>>();

            List<pos> go18 = new List<pos>();
            go18.Add(new pos(-3.4f, 4.6f));
            go18.Add(new pos(-4.8f, 3.7f));
            go18.Add(new pos(-6.2f, 2.2f));
            go18.Add(new pos(-7.1f, 0.6f));
            go18.Add(new pos(-7.5f, -1.2f));
            go18.Add(new pos(-7.6f, -3.0f));
            go18.Add(new pos(-7.5f, -5.0f));
            mov10.Add(go18);

            List<pos> back18 = new List<pos>();
            back18.Add(new pos(3.4f, 4.6f));
            back18.Add(new pos(4.8f, 3.7f));
            back18.Add(new pos(6.2f, 2.2f));
            back18.Add(new pos(7.1f, 0.6f));
            back18.Add(new pos(7.5f, -1.2f));
            back18.Add(new pos(7.6f, -3.0f));
            back18.Add(new pos(7.5f, -5.0f));
            mov10.Add(back18);

            List<pos> go19 = new List<pos>();
            go19.Add(new pos(-3.4f, -4.6f));
            go19.Add(new pos(-4.8f, -3.7f));
            go19.Add(new pos(-6.2f, -2.2f));
            go19.Add(new pos(-7.1f, -0.6f));
            go19.Add(new pos(-7.5f, 1.2f));
            go19.Add(new pos(-7.6f, 3.0f));
            go19.Add(new pos(-7.5f, 5.0f));
            mov10.Add(go19);

            List<pos> back19 = new List<pos>();
            back19.Add(new pos(3.4f, -4.6f));
            back19.Add(new pos(4.8f, -3.7f));
            back19.Add(new pos(6.2f, -2.2f));
            back19.Add(new pos(7.1f, -0.6f));
            back19.Add(new pos(7.5f, 1.2f));
            back19.Add(new pos(7.6f, 3.0f));
            back19.Add(new pos(7.5f, 5.0f));
            mov10.Add(back19);

            // Stored as `ball_pos[9]`, the last pattern.
            ball_pos.Add(mov10);

            hand_pos.Add(new pos(-5, 5));
            hand_pos.Add(new pos(5, 5));
            hand_pos.Add(new pos(-5, -5));
            hand_pos.Add(new pos(5, -5));
        }

        // Use this for initialization
        void Start()
        {
            // The tables are empty until this `Start` has run.
            createpos();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }

}
