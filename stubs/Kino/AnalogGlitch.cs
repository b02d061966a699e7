// Stand-in for the Kino image effects: AnalogGlitch camera effect, state only (not the real library).
using UnityEngine;

namespace Kino
{
    public class AnalogGlitch : MonoBehaviour
    {
    }
}
