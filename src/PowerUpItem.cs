/*
 * A usable, overridable item. Its OverrideCommonSettings property reads and writes the serialized
 * field, and Use does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class PowerUpItem : MonoBehaviour, IUseable, IOverrideable
{
    public bool overrideCommonSettings;

    public bool OverrideCommonSettings
    {
        get
        {
            return overrideCommonSettings;
        }

        set
        {
            overrideCommonSettings = value;
        }
    }

    public virtual bool CanUnlock { get; set; }
    public virtual void Use()
    {

    }
}
