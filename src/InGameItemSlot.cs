/*
 * One grenade button of the game play screen. A charged slot hands its item to the player when a
 * finger comes down on it; the player then drags the grenade out and lets go where it should land.
 * After a throw the slot charges again over the grenade's delay, its cover image shrinking from
 * full to empty, and raises OnGrenadeFullCharged when it is ready.
 */
using System.Collections;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public class InGameItemSlot : MonoBehaviour
{
    public Image icon;
    public Image recuperateCover;

    private int index;
    private bool isReady;
    private bool isSelected;
    private IEnumerator coroutineRecuperate;

    public void SetItem(int index, BaseGrenade item)
    {
        this.index = index;
        icon.sprite = item.displaySprites.equipSprite;
    }

    private void Update()
    {
        if (!isReady || isSelected)
        {
            return;
        }

        Gesture gesture = EasyTouch.current;
        if (gesture.type == EasyTouch.EvtType.On_OverUIElement && gesture.pickedUIElement == gameObject)
        {
            Active();
        }
    }

    private void Active()
    {
        isSelected = true;
        Finder.Instance.playerController.SwitchGrenade(index, gameObject);
    }

    /// <summary>
    /// The finger is back on the slot: the grenade is not being aimed any more.
    /// </summary>
    public void DeActive()
    {
        isSelected = false;
    }

    public void Recuperate(float delay)
    {
        if (coroutineRecuperate != null)
        {
            StopCoroutine(coroutineRecuperate);
        }
        coroutineRecuperate = IE_Recuperate(delay);
        StartCoroutine(coroutineRecuperate);
    }

    private IEnumerator IE_Recuperate(float delay)
    {
        isReady = false;
        isSelected = false;

        float timer = 0f;
        while (timer < delay)
        {
            recuperateCover.fillAmount = 1f - timer / delay;
            timer += Time.deltaTime;
            yield return null;
        }

        SetReady();
        EventManager.Instance.TriggerEvent(new OnGrenadeFullCharged { itemSlot = this });
    }

    public void SetReady()
    {
        if (coroutineRecuperate != null)
        {
            StopCoroutine(coroutineRecuperate);
            coroutineRecuperate = null;
        }
        recuperateCover.fillAmount = 0f;
        isReady = true;
        isSelected = false;
    }
}
