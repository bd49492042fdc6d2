// Stand-in for the Simple Waypoint System asset, which can't be had here: only the start point the
// scripts set.
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public int startPoint;
    }
}
