/*
 * Counts kill combos. Every kill opens a window of intervalCombo seconds, and a kill inside the
 * window raises the combo by one; when the window runs out the combo breaks back to zero. The
 * total combo adds up every combo of two kills or more, which the level's combo star and the
 * victory screen read. A combo challenge names the enemy kind it asks for in SpecificEnemyType.
 */
using UnityEngine;

public class ComboController : InstanceManager<ComboController>
{
    public float intervalCombo = 2f;

    private int currentCombo;
    private int totalCombo;
    private float timeLeft;
    private EnemyType specificEnemyType;

    public EnemyType SpecificEnemyType
    {
        get { return specificEnemyType; }
        set { specificEnemyType = value; }
    }

    private void Start()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(OnEnemyDead);
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(OnEnemyDead);
    }

    private void OnEnemyDead(OnEnemyDead eventParam)
    {
        currentCombo++;
        // The first kill of a combo is counted once the second one lands.
        if (currentCombo == 2)
        {
            totalCombo += 2;
        }
        else if (currentCombo > 2)
        {
            totalCombo++;
        }

        timeLeft = intervalCombo;
        EventManager.Instance.TriggerEvent(new OnComboModified { currentCombo = currentCombo });
    }

    private void Update()
    {
        if (currentCombo <= 0)
        {
            return;
        }

        timeLeft -= Time.deltaTime;
        if (timeLeft > 0)
        {
            EventManager.Instance.TriggerEvent(new OnComboCountDown { timeLeft = timeLeft, totalDuration = intervalCombo });
            return;
        }

        currentCombo = 0;
        EventManager.Instance.TriggerEvent(new OnComboCountDown { timeLeft = 0, totalDuration = intervalCombo });
        EventManager.Instance.TriggerEvent(new OnComboBreak());
    }

    public int GetTotalCombo()
    {
        return totalCombo;
    }
}
