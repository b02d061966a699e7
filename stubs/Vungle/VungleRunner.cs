// Stand-in for the Vungle SDK: hidden runner that holds this run's placements and delivers SDK
// events on the next frame (not the real SDK).
using System.Collections.Generic;
using UnityEngine;

internal sealed class VungleRunner : StandInRunner<VungleRunner>
{
    internal HashSet<string> placements;
}
