using UnityEngine;
using System.Collections.Generic;

namespace CYVATO
{
    /// <summary>
    /// One route of the tyre game, laid out in the scene: the points of route number pathIndex, in
    /// the tyre's local space. Every enabled route registers itself under its number, and control
    /// reads routes 1..17 by number through GetPath.
    /// </summary>
    public class mypath : MonoBehaviour
    {
        static Dictionary<int, mypath> paths = new Dictionary<int, mypath>();

        public int pathIndex;                   //路线代号
        public Vector3[] nodes;                 //路线上的点

        void OnEnable()
        {
            paths[pathIndex] = this;
        }

        void OnDisable()
        {
            mypath current;
            if (paths.TryGetValue(pathIndex, out current) && current == this)
            {
                paths.Remove(pathIndex);
            }
        }

        /// <summary>
        /// Null when no route with this number is enabled.
        /// </summary>
        public static Vector3[] GetPath(int index)
        {
            mypath path;
            if (paths.TryGetValue(index, out path))
            {
                return path.nodes;
            }
            Debug.LogError("mypath: no route " + index);
            return null;
        }
    }
}
