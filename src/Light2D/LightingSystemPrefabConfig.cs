/*
 * Holds three material references assigned in the Inspector for the lighting system.
 */
using UnityEngine;

namespace Light2D
{
    public class LightingSystemPrefabConfig : MonoBehaviour
    {
        public Material AmbientLightComputeMaterial;
        public Material LightOverlayMaterial;
        public Material BlurMaterial;
    }
}
