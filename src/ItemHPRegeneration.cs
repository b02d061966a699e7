/*
 * Heals the player by hpPerTime every intervalRegeneration seconds. Any health decrease pushes
 * healing back by waitingTimeBeforeHeal seconds. Example: a hit at t=10 blocks healing until t=15;
 * the next heals come at 15 and 18, and a hit at 17 delays the next heal until 22.
 */
using System.Collections;
using UnityEngine;

public class ItemHPRegeneration : MonoBehaviour
{
    float waitingForHealTime = 0;

    public float hpPerTime = 3;
    public float intervalRegeneration = 3;
    public float waitingTimeBeforeHeal = 5;

    void Awake()
    {
        EventManager.Instance.AddListener<OnPlayerHealthChange>(OnPlayerHealthChange);
        StartCoroutine(IEStartHeal());
    }

    IEnumerator IEStartHeal()
    {
        while (true)
        {
            // Checked every frame, so a hit during the wait keeps moving the target time forward.
            while (waitingForHealTime > Time.time)
            {
                yield return null;
            }
            Finder.Instance.playerController.AddHealth(hpPerTime);

            yield return new WaitForSeconds(intervalRegeneration);
        }        
    }

    void OnPlayerHealthChange(OnPlayerHealthChange param)
    {
        // Zero and positive changes, including this component's own heals, leave the delay alone.
        if (param.changeValue >= 0)
            return;
        waitingForHealTime = Time.time + waitingTimeBeforeHeal;
    }   

   
}
