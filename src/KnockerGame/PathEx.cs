using UnityEngine;

namespace KnockerGame
{
    // A path given by its child points, in order.
    public class PathEx : MonoBehaviour
    {
        public Vector3[] GetWps()
        {
            Vector3[] wps = new Vector3[transform.childCount];
            for (int i = 0; i < wps.Length; i++)
            {
                wps[i] = transform.GetChild(i).position;
            }
            return wps;
        }
    }
}
