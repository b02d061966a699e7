// Names each item a list makes after its place (Weapon1, Weapon2...), so the finger can find it by name.
using AddComponent;
using UnityEngine;

public class ListItemName : MonoBehaviour
{
    void OnEnable()
    {
        if (name.EndsWith("(Clone)"))
            name = name.Substring(0, name.Length - "(Clone)".Length) + (GetComponent<ListItemBase>().Index + 1);
    }
}
