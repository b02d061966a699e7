// Stand-in for the Light2D lighting library: LightingSystem camera component, state only (not the real library).
using UnityEngine;

namespace Light2D
{
    public class LightingSystem : MonoBehaviour
    {
    }
}
