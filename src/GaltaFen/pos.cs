/*
 * Plain pair of float coordinates, set once through the constructor.
 */
using UnityEngine;

namespace GaltaFen
{
    public class pos
    {
        public float x;
        public float y;
        public pos(float xx, float yy)
        {
            x = xx; y = yy;
        }
    }
}
