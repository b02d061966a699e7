/*
 * Gathers the upgrader components under this object, grants a fixed starter set of unlocks, and
 * handles shop requests to upgrade or unlock weapons, items and bonus attributes. Each request
 * finds the matching upgrader by type. It reports a failed Response to the listener when no
 * upgrader matches or the upgrade is at max level. Otherwise it asks MoneySystem to withdraw the
 * cost, and on a success status it calls Upgrade or Unlock and passes the upgrader's fresh info to
 * the listener. The arrays are filled in Start, so the public methods depend on Start having run
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipmentsStore : MonoBehaviour
{
    /// <summary>
    /// These arrays are null until Start fills them, and are not refreshed if children are added
    /// later.
    /// </summary>
    BaseWeaponUpgrader<BaseWeaponInfor>[] baseWeaponUpgraders;
    BaseItemUpgrader<BaseItemInfor>[] baseItemUpgraders;
    BaseAttributeUpgrader<BaseAttributeInfor>[] baseAttributeUpgraders;
    BaseBonusAttributeUpgrader[] baseBonusAttributeUpgraders;
    BaseItemVisionUpgrader[] baseItemVisionUpgraders;

    IEnumerator Start()
    {
        baseWeaponUpgraders = GetComponentsInChildren<BaseWeaponUpgrader<BaseWeaponInfor>>();
        baseItemUpgraders = GetComponentsInChildren<BaseItemUpgrader<BaseItemInfor>>();
        baseAttributeUpgraders = GetComponentsInChildren<BaseAttributeUpgrader<BaseAttributeInfor>>();
        baseBonusAttributeUpgraders = GetComponentsInChildren<BaseBonusAttributeUpgrader>();
        baseItemVisionUpgraders = GetComponentsInChildren<BaseItemVisionUpgrader>();

        // Waiting to the end of the frame lets the Start methods of components that begin this
        // same frame run before the default unlocks below.
        yield return new WaitForEndOfFrame();

        // Five upgraders, one per type below, are unlocked on every launch, and a type with no
        // matching child is skipped without error.
        BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = GetWeaponUpgraderWithType(WEAPON_TYPE.M4A1);
        if (weaponUpgrader != null)
        {
            weaponUpgrader.Unlock();
        }

        BaseItemUpgrader<BaseItemInfor> itemUpgrader = GetItemUpgraderWithType(ITEM_TYPE.NORMAL_GRENADE);
        if (itemUpgrader != null)
        {
            itemUpgrader.Unlock();
        }

        BaseAttributeUpgrader<BaseAttributeInfor> healthUpgrader = GetAttributeUpgraderWithType(ATTRIBUTE_TYPE.HEALTH);
        if (healthUpgrader != null)
        {
            healthUpgrader.Unlock();
        }

        BaseBonusAttributeUpgrader barrierUpgrader = GetBonusAttributeUpgraderWithType(BONUS_ATTRIBUTE_TYPE.BARRIER_DEFAULT);
        if (barrierUpgrader != null)
        {
            barrierUpgrader.Unlock();
        }

        BaseBonusAttributeUpgrader flashLightUpgrader = GetBonusAttributeUpgraderWithType(BONUS_ATTRIBUTE_TYPE.FLASH_LIGHT);
        if (flashLightUpgrader != null)
        {
            flashLightUpgrader.Unlock();
        }
    }

    /// <summary>
    /// Linear search that returns the first upgrader whose type matches, so a later duplicate of
    /// the same type is never reached. It returns null when none matches, and the callers check for
    /// that.
    /// </summary>
    BaseWeaponUpgrader<BaseWeaponInfor> GetWeaponUpgraderWithType(WEAPON_TYPE type)
    {
        for (int i = 0; i < baseWeaponUpgraders.Length; i++)
        {
            if (baseWeaponUpgraders[i].type.Equals(type))
            {
                return baseWeaponUpgraders[i];
            }
        }

        return null;
    }

    BaseItemUpgrader<BaseItemInfor> GetItemUpgraderWithType(ITEM_TYPE type)
    {
        for (int i = 0; i < baseItemUpgraders.Length; i++)
        {
            if (baseItemUpgraders[i].type.Equals(type))
            {
                return baseItemUpgraders[i];
            }
        }

        return null;
    }

    BaseAttributeUpgrader<BaseAttributeInfor> GetAttributeUpgraderWithType(ATTRIBUTE_TYPE type)
    {
        for (int i = 0; i < baseAttributeUpgraders.Length; i++)
        {
            if (baseAttributeUpgraders[i].type.Equals(type))
            {
                return baseAttributeUpgraders[i];
            }
        }

        return null;
    }

    BaseBonusAttributeUpgrader GetBonusAttributeUpgraderWithType(BONUS_ATTRIBUTE_TYPE type)
    {
        for (int i = 0; i < baseBonusAttributeUpgraders.Length; i++)
        {
            if (baseBonusAttributeUpgraders[i].type.Equals(type))
            {
                return baseBonusAttributeUpgraders[i];
            }
        }
        
        return null;
    }

    /// <summary>
    /// Vision upgraders are keyed by bonus attribute type and are only looked up as the fallback in
    /// UnlockBonusAttribute.
    /// </summary>
    BaseItemVisionUpgrader GetVisionUpgraderWithType(BONUS_ATTRIBUTE_TYPE type)
    {
        for (int i = 0; i < baseItemVisionUpgraders.Length; i++)
        {
            if (baseItemVisionUpgraders[i].type.Equals(type))
            {
                return baseItemVisionUpgraders[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Builds one info per weapon upgrader in the order the children were found, giving an empty
    /// array when there are none.
    /// </summary>
    public BaseWeaponInfor[] GetWeaponList()
    {
        BaseWeaponInfor[] weapons = new BaseWeaponInfor[baseWeaponUpgraders.Length];
        for (int i = 0; i < baseWeaponUpgraders.Length; i++)
        {
            weapons[i] = baseWeaponUpgraders[i].GetCurrentInfor();
        }

        return weapons;
    }

    /// <summary>
    /// The price comes from the caller's weaponInfor.Cost, not from the upgrader, and the listener
    /// receives the upgraded info only after a successful withdrawal.
    /// </summary>
    public void UpgradeWeapon(BaseWeaponInfor weaponInfor, System.Action<Response, BaseWeaponInfor> OnUpgradeListener)
    {
        BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = GetWeaponUpgraderWithType(weaponInfor.type);
        if (weaponUpgrader != null)
        {
            // The max-level check runs before any withdrawal, so a maxed weapon costs nothing and
            // its listener gets the "MAX LEVEL" message.
            if (!weaponUpgrader.CanUpgrade())
            {
                if (OnUpgradeListener != null)
                    OnUpgradeListener(new Response(MoneySystem.STATUS_FAILED, "MAX LEVEL"), null);

                return;
            }

            // The upgrade happens inside the withdrawal callback, so the level changes only after
            // MoneySystem reports success and whenever that callback is invoked.
            MoneySystem.Instance.WithdrawOpCoin(weaponInfor.Cost, (Response response)=>
            {
                if (response.status == MoneySystem.STATUS_SUCCESS)
                {
                    weaponUpgrader.Upgrade();
                    if (OnUpgradeListener != null)
                        OnUpgradeListener(response, weaponUpgrader.GetCurrentInfor());
                }
                else if (OnUpgradeListener != null)
                {
                    OnUpgradeListener(response, null);
                }
            });
        }
        else
        {
            // An unknown weapon type fails with an empty message, unlike the "MAX LEVEL" case.
            if (OnUpgradeListener != null)
                OnUpgradeListener(new Response(MoneySystem.STATUS_FAILED, string.Empty), null);
        }                
    }

    /// <summary>
    /// Follows the same check, withdraw and upgrade sequence as UpgradeWeapon, for items.
    /// </summary>
    public void UpgradeItem(BaseItemInfor itemInfor, System.Action<Response, BaseItemInfor> OnUpgradeListener)
    {
        BaseItemUpgrader<BaseItemInfor> itemUpgrader = GetItemUpgraderWithType(itemInfor.type);
        if (itemUpgrader != null)
        {
            if (!itemUpgrader.CanUpgrade())
            {
                if (OnUpgradeListener != null)
                    OnUpgradeListener(new Response(MoneySystem.STATUS_FAILED, "MAX LEVEL"), null);

                return;
            }

            MoneySystem.Instance.WithdrawOpCoin(itemInfor.Cost, (Response response)=>
            {
                if (response.status == MoneySystem.STATUS_SUCCESS)
                {
                    itemUpgrader.Upgrade();
                    if (OnUpgradeListener != null)
                        OnUpgradeListener(response, itemUpgrader.GetCurrentInfor());
                }
                else if (OnUpgradeListener != null)
                {
                    OnUpgradeListener(response, null);
                }
            });
        }
        else
        {
            if (OnUpgradeListener != null)
                OnUpgradeListener(new Response(MoneySystem.STATUS_FAILED, string.Empty), null);
        }
    }

    /// <summary>
    /// Unlike the upgrade path, there is no level check here; the charge is costToUnlock and Unlock
    /// runs on success.
    /// </summary>
    public void UnlockWeapon(BaseWeaponInfor weaponInfor, System.Action<Response, BaseWeaponInfor> OnUpgradeListener)
    {
        BaseWeaponUpgrader<BaseWeaponInfor> weaponUpgrader = GetWeaponUpgraderWithType(weaponInfor.type);
        if (weaponUpgrader != null)
        {

            MoneySystem.Instance.WithdrawOpCoin(weaponInfor.costToUnlock, (Response response)=>
            {
                if (response.status == MoneySystem.STATUS_SUCCESS)
                {
                    weaponUpgrader.Unlock();
                    if (OnUpgradeListener != null)
                        OnUpgradeListener(response, weaponUpgrader.GetCurrentInfor());

                    // The flag is stored only after a successful paid weapon unlock and after the
                    // listener has already been notified.
                    PlayerPrefsManager.SetInt("UNLOCK_MORE_WEAPON", 1);
                }
                else if (OnUpgradeListener != null)
                {
                    OnUpgradeListener(response, null);
                }
            });
        }
        else
        {
            if (OnUpgradeListener != null)
                OnUpgradeListener(new Response(MoneySystem.STATUS_FAILED, string.Empty), null);
        }
    }

    public void UnlockItem(BaseItemInfor itemInfor, System.Action<Response, BaseItemInfor> OnUpgradeListener)
    {
        BaseItemUpgrader<BaseItemInfor> itemUpgrader = GetItemUpgraderWithType(itemInfor.type);
        if (itemUpgrader != null)
        {
            MoneySystem.Instance.WithdrawOpCoin(itemInfor.costToUnlock, (Response response)=>
            {
                if (response.status == MoneySystem.STATUS_SUCCESS)
                {
                    itemUpgrader.Unlock();
                    if (OnUpgradeListener != null)
                        OnUpgradeListener(response, itemUpgrader.GetCurrentInfor());
                }
                else if (OnUpgradeListener != null)
                {
                    OnUpgradeListener(response, null);
                }
            });
        }
        else
        {
            if (OnUpgradeListener != null)
                OnUpgradeListener(new Response(MoneySystem.STATUS_FAILED, string.Empty), null);
        }
    }

    /// <summary>
    /// Bonus attribute upgraders are tried first, and only when none matches is a vision upgrader
    /// of the same type used.
    /// </summary>
    public void UnlockBonusAttribute(BaseBonusAttributeInfor itemInfor, System.Action<Response, BaseBonusAttributeInfor> OnUpgradeListener)
    {
        BaseBonusAttributeUpgrader itemUpgrader = GetBonusAttributeUpgraderWithType(itemInfor.type);
        if (itemUpgrader == null)        
        {
            BaseItemVisionUpgrader visionUpgrader = GetVisionUpgraderWithType(itemInfor.type);
            if (visionUpgrader != null)
            {
                MoneySystem.Instance.WithdrawOpCoin(itemInfor.costToUnlock, (Response response)=>
                {
                    if (response.status == MoneySystem.STATUS_SUCCESS)
                    {
                        visionUpgrader.Unlock();
                        if (OnUpgradeListener != null)
                            OnUpgradeListener(response, visionUpgrader.GetCurrentInfor() as BaseBonusAttributeInfor);
                    }
                    else if (OnUpgradeListener != null)
                    {
                        OnUpgradeListener(response, null);
                    }
                });
            }
            else
            {
                if (OnUpgradeListener != null)
                    OnUpgradeListener(new Response(MoneySystem.STATUS_FAILED, string.Empty), null);
            }
            
            // Returning here keeps the fallback path from also reaching the bonus attribute
            // withdrawal below.
            return;
        }
        MoneySystem.Instance.WithdrawOpCoin(itemInfor.costToUnlock, (Response response)=>
            {
                if (response.status == MoneySystem.STATUS_SUCCESS)
                {
                    itemUpgrader.Unlock();
                    if (OnUpgradeListener != null)
                        OnUpgradeListener(response, itemUpgrader.GetCurrentInfor());
                }
                else if (OnUpgradeListener != null)
                {
                    OnUpgradeListener(response, null);
                }
        });
    }
}
