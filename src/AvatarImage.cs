/*
 * Shows a given sprite by activating this object and its image; hiding deactivates only this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarImage : MonoBehaviour
{
    public Image avatar;
    
    public void Show(Sprite icon)
    {
        // A missing image or sprite changes nothing, not even visibility.
        if(avatar == null || icon == null) return;
        
        gameObject.SetActive(true);
        avatar.gameObject.SetActive(true);
        avatar.sprite = icon;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

}
