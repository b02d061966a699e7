/*
 * Serializable data records: a daily bonus image with its reward, and an invite result.
 */
using System;
using UnityEngine;

[Serializable]
public class DailyBonus
{
    public Sprite image;
    public OpCoin reward;
}

[Serializable]
public class InviteFBResult
{
    public string to;
    public string callback_id;
    public string request;
}

// The scene's shared references, filled by the scene setup
public class Finder : MonoBehaviour
{
    private static Finder instance;
    public static Finder Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Finder>();
            }
            return instance;
        }
    }

    public PlayerController playerController;
    public AdsController adsController;
    public GamePlayManager gamePlayerManager;
    public SocialManager socialManager;
    public GooglePlayGame googlePlayGame;
    public ScoreController scoreController;
    public TutorialManager TutorialManager;
    public PlayerEquipmentsManager playerEquipmentsManager;
    public EquipmentsStore equipmentsStore;

    private void Awake()
    {
        instance = this;
    }
}
