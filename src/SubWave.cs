using DG.Tweening;
using System;
using UnityEngine;

[Serializable]
public class SubWave
{
    public float durationAZombieEveryPath;                      //time to move a zombie in every path
    public float intervalDelayZombieEveryPath = 1.5f;           //time to delay between two zombie in every path
    public float delayToNextSubwave = 0.5f;                     //time after finishing a subwave, to start next subwave
    public ZombieCreatingNumber zombieNumber;                   //zombie number
    public DOTweenPath[] initPaths;                             //paths for zombies of this sub wave
    public bool IsIgnoreDelayToNextSubWave;
    public bool IsSpawningFinished { get; set; }
    public float delayNextSubwayWhenIgnore;

    public DOTweenPath[] InitPaths
    {
        get
        {
            return initPaths;
        }

        set
        {
            if (initPaths == null || initPaths.Length == 0)
            {
                initPaths = value;
            }
        }
    }

    public float intervalSubWave
    {
        get
        {
            var count = (float)zombieNumber.zombieNumber / (float)InitPaths.Length;
            var numberOfRaw = (int)(Mathf.Ceil(count));
            if (numberOfRaw <= 0)
                    return 0;
            var delay = IsIgnoreDelayToNextSubWave ? 0 : delayToNextSubwave;
            return durationAZombieEveryPath * (numberOfRaw) + intervalDelayZombieEveryPath * (numberOfRaw - 1) + delay;
        }
    }
}
