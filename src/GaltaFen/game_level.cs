/*
 * Holds one level's settings: ball count, hit counts per ball, flight time and f_time.
 */
using UnityEngine;

namespace GaltaFen
{
    public class game_level
    {
        public int ball_num;
        public int[] hit_num;
        public float x_time;
        public float f_time;
        public game_level(int bn, int[] hn, float x,float f)
        {
            ball_num = bn;
            // Copies only the first bn entries, so hn needs at least bn.
            hit_num = new int[bn];
            for (int i = 0; i < bn; i++)
                hit_num[i] = hn[i];
            x_time = x;
            f_time = f;
        }
    }
}
