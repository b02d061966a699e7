// Stand-in for the Facebook SDK's example scenes: Facebook.Unity.Example.MenuBase (IMGUI menu base; nothing clicks IMGUI here) (not the real SDK).
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal abstract class MenuBase : MonoBehaviour
    {
        protected abstract void GetGui();

        protected void OnGUI()
        {
            GetGui();
        }

        /// <summary>
        /// Always false in this stub, where the SDK draws a button and reports clicks.
        /// </summary>
        protected bool Button(string label)
        {
            return false;
        }

        protected void LabelAndTextField(string label, ref string text)
        {
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                Debug.Log("Null Response");
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.Log("Error Response: " + result.Error);
            }
            else if (result.Cancelled)
            {
                Debug.Log("Cancelled Response: " + result.RawResult);
            }
            else
            {
                Debug.Log("Success Response: " + result.RawResult);
            }
        }
    }
}
