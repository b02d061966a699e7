using UnityEngine;

/// <summary>
/// The grenade slots of the game play screen, one per equipped item. Every slot starts charging
/// when the level loads, and again after each throw.
/// </summary>
public class InGameItemList : MonoBehaviour
{
    public InGameItemSlot[] itemSlots;

    public void SetItemList(BaseGrenade[] items)
    {
        for (int i = 0; i < itemSlots.Length; i++)
        {
            bool hasItem = i < items.Length;
            itemSlots[i].gameObject.SetActive(hasItem);
            if (!hasItem)
            {
                continue;
            }

            itemSlots[i].SetItem(i, items[i]);
            itemSlots[i].Recuperate(items[i].delay);
        }
    }

    public void PlayRecuperateEffect(int index, float delay)
    {
        itemSlots[index].Recuperate(delay);
    }

    /// <summary>
    /// Makes every slot ready at once, as after a revive.
    /// </summary>
    public void Reset()
    {
        foreach (var slot in itemSlots)
        {
            if (slot.gameObject.activeSelf)
            {
                slot.SetReady();
            }
        }
    }
}
