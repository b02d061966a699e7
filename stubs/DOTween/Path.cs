// Stand-in for DOTween: Path, a tween path made of straight segments through its waypoints (not the real library).
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        internal readonly Vector3[] wps;
        internal readonly float[] lengths;
        internal readonly float length;

        internal Path(Vector3[] wps)
        {
            this.wps = wps;
            lengths = new float[wps.Length - 1];
            for (int i = 0; i < lengths.Length; i++)
            {
                lengths[i] = (wps[i + 1] - wps[i]).magnitude;
                length += lengths[i];
            }
        }

        internal Vector3 GetPoint(float perc, out int waypoint)
        {
            float d = perc * length;
            for (int i = 0; i < lengths.Length; i++)
            {
                if (d < lengths[i])
                {
                    waypoint = i;
                    return wps[i] + (wps[i + 1] - wps[i]) * (d / lengths[i]);
                }
                d -= lengths[i];
            }
            waypoint = wps.Length - 1;
            return wps[wps.Length - 1];
        }
    }
}
