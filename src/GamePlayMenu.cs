/*
 * Runs the in-game HUD: gold, ruby and score text, health and shield bars, boss and wave bars, the
 * energy panel, pausing, and a missile-support button paid in rubies. Health and shield bars
 * update from EventManager events registered in Start and removed in OnDestroy. Missile support
 * checks PlayerPrefsManager. On the first use, a confirm dialog spawns missiles on accept. Later
 * clicks withdraw rubies through MoneySystem, and a failed withdrawal can send the player to the
 * bank menu. After a launch, the button stays disabled and is re-enabled 5 seconds later through
 * Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System;

public class GamePlayMenu : SimpleMenu<GamePlayMenu>
{
    #region Varibales
    public Button buttonPause;
    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI goldText;
    public TextMeshProUGUI rubyText;
    public Image goldTargetPosition;
    public Image rubyTargetPosition;

    public PlayerHealthBar playerHealthBar;
    public AmmunitionBeltBar ammunitionBeltBar;
    public UIHurtEffect hurtEffect;

    [Header("Boss HealthBars")]
    public UIBossHealthBar uiBossHealthbar;

    [Header("Missile support items")]
    public int rubyCostUseMissileSupport = 5;
    public string titleAskForUseMissileSupport = "CALL SUPPORT!";
    public string messageAskForUseMissileSupport = "Do you want to call Support Missle with {0} ruby?";
    public string messageNotEnoughRuby = "Not enough ruby!";
    public string messageUseMissileSupportSuccess = "Missile Support Incoming...";
    public NotificationPaymentAutoHide notificationPaymentRubyMissileSupport;
    public Button buttonUseMissile;
    public Sprite spriteDisableUseMissile;
    public Sprite spriteEnableUseMissile;
    public Image imageIconButtonUseMissile;

    [Header("UI Money")]
    public Animator animatorGoldUI;
    public Animator animatorRubyUI;

    [Header("Player Shield Bar")]
    public PlayerHealthBar playerShieldBar;

    [Header("Energy UI Panel")]
    public GameObject energyPanel;
    public ProgressPartUI energyProgressPartsUI;
    public Button buttonOnOffEnergy;

    private GamePlayManager gamePlayManager;
    private WaveProgressBar waveProgressBar;

    #endregion

    /// <summary>
    /// The wave bar starts hidden until SetEnabledWaveProgressBar(true) is called.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        waveProgressBar = this.GetComponentInChildren<WaveProgressBar>();
        if (waveProgressBar != null)
        {
            SetEnabledWaveProgressBar(false);
        }
    }

    /// <summary>
    /// The manager is taken from Finder here, so pause and dialog code before Start sees it as null
    /// and skips pausing.
    /// </summary>
    void Start()
    {
        if (buttonPause != null)
        {
            buttonPause.onClick.AddListener(OnPause);
        }

        gamePlayManager = Finder.Instance.gamePlayerManager;

        SetActiveBossHealthBar(false);
        DisabeMissileSupport();

        // When an IntroController is in the scene, the missile button gets no click listener.
        if (!FindObjectOfType<IntroController>())
        {
            buttonUseMissile.onClick.AddListener(OnClickButtonUseMissile);
        }
        RegisterListeners();

        RegisterButtonListener();
    }

    private void RegisterButtonListener()
    {
        if (buttonOnOffEnergy == null)
        {
            return;
        }
        buttonOnOffEnergy.onClick.AddListener(ToggleActiveEnergyUI);
    }

    public void SetActivePlayerShield(float playerShield)
    {
        if (playerShieldBar == null)
        {
            Debug.LogError("Player Shield Bar is null!");
            return;
        }
        // Only hides the bar. A positive value leaves its active state as it is and does not show
        // it again.
        if (playerShield <= 0)
        {
            playerShieldBar.gameObject.SetActive(false);
        }
    }

    private void RegisterListeners()
    {
        EventManager.Instance.AddListener<OnPlayerHealthChange>(OnPlayerHealthChange);
        EventManager.Instance.AddListener<OnPlayerShieldChange>(OnPlayerShieldChange);
    }

    private void RemoveListeners()
    {
        EventManager.Instance.RemoveListener<OnPlayerHealthChange>(OnPlayerHealthChange);
        EventManager.Instance.RemoveListener<OnPlayerShieldChange>(OnPlayerShieldChange);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RemoveListeners();
    }

    public void SetActiveButtonUseMissile()
    {
        if (buttonUseMissile == null)
        {
            Debug.LogError("Buton use missile missing!");
            return;
        }
        // Button state follows the saved eligibility; call this again when that eligibility
        // changes.
        if (!PlayerPrefsManager.IsCanUseMissileSupport())
        {
            DisabeMissileSupport();
        }
        else
        {
            EnableMissileSupport();
        }
    }

    private void EnableMissileSupport()
    {
        buttonUseMissile.interactable = true;
        if (imageIconButtonUseMissile == null)
        {
            Debug.LogError("Image button use missile is missing");
            return;
        }
        imageIconButtonUseMissile.sprite = spriteEnableUseMissile;
    }

    private void DisabeMissileSupport()
    {
        // Interactability is set before the icon check, so the button is disabled even when the
        // icon image is missing.
        buttonUseMissile.interactable = false;
        if (imageIconButtonUseMissile == null)
        {
            Debug.LogError("Image button use missile is missing");
            return;
        }
        imageIconButtonUseMissile.sprite = spriteDisableUseMissile;
    }

    public override void OnBackPressed()
    {
        OnPause();
    }

    void OnPause()
    {
        // Pausing is ignored while an intro controller exists, and this also covers the back
        // button.
        if (FindObjectOfType<IntroController>())
        {
            return;
        }
        if (gamePlayManager != null)
        {
            gamePlayManager.ShowPauseMenu(true);
        }
    }

    public void ShowGold(int ammount, bool IsDoEffectUI = false)
    {
        if (goldText != null)
        {
            // "N0" adds group separators and drops decimals, for example 12345 shows as "12,345"
            // in an English culture.
            goldText.text = ammount.ToString("N0");
        }
        if (IsDoEffectUI)
        {
            DoGoldUICollection();
        }
    }

    public void ShowRuby(int ammount, bool IsDoEffectUI = false)
    {
        if (rubyText != null)
        {
            rubyText.text = ammount.ToString("N0");
        }
        if (IsDoEffectUI)
        {
            DoRubyUICollection();
        }
    }

    public void ShowPlayerHealthProgress(float progress, int health)
    {
        if (playerHealthBar != null)
        {
            playerHealthBar.ShowProgress(progress, health);
        }
    }

    public void DoHurtEffect()
    {
        hurtEffect.DoEffect();
    }

    public void SetActive(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetActiveScorePanel(bool enable)
    {
        scoreText.gameObject.SetActive(enable);
    }

    public void SetActiveBossHealthBar(bool enable)
    {
        // Disabling only hides the bar. Enabling also calls EnableHealthBar after the object is
        // active.
        uiBossHealthbar.gameObject.SetActive(enable);
        if (enable)
        {
            uiBossHealthbar.EnableHealthBar();
        }
    }

    public void SetEnabledWaveProgressBar(bool enabled)
    {
        if (waveProgressBar == null)
        {
            return;
        }
        waveProgressBar.gameObject.SetActive(enabled);
        if (enabled)
        {
            waveProgressBar.EnableWaveProgressBar();
        }
    }

    /// <summary>
    /// Order matters: eligibility is checked first, then the first-use prompt, and only after that
    /// a ruby withdrawal.
    /// </summary>
    public void OnClickButtonUseMissile()
    {
        if (!PlayerPrefsManager.IsCanUseMissileSupport())
        {
            return;
        }

        if (PlayerPrefsManager.IsFirstTimeUseMissileSupport())
        {
            ShowPopupToAskUseMissileSupport();
            return;
        }

        BuyCallMissileSupport();
    }

    private void ShowPopupToAskUseMissileSupport()
    {
        // The {0} placeholder takes the cost, so a cost of 5 reads "...with 5 ruby?".
        string message = string.Format(messageAskForUseMissileSupport, rubyCostUseMissileSupport);
        if (gamePlayManager != null)
        {
            // The game stays paused while the dialog is up, and both buttons unpause it.
            gamePlayManager.Pause(true);
        }
        new DialogBuilder()
        .SetTitle(titleAskForUseMissileSupport)
        .SetMessage(message)
        .SetOnPositiveButtonClick(OnAcceptDiaglogAskUseMissleSupport)
        .SetOnNegativeButtonClick(OnDenyUseMissleSupport)
        .Show();
    }

    private void OnDenyUseMissleSupport()
    {
        if (gamePlayManager != null)
        {
            gamePlayManager.Pause(false);
        }
    }

    private void OnAcceptDiaglogAskUseMissleSupport()
    {
        if (gamePlayManager != null)
        {
            gamePlayManager.Pause(false);
        }

        try
        {
            DisabeMissileSupport();
            // Invoke finds the method by its name string, so renaming EnableMissileSupport stops
            // the 5-second re-enable.
            Invoke("EnableMissileSupport", 5);
        }
        catch (System.Exception)
        {
        }
        // This path spawns missiles and shows the payment notice without calling MoneySystem.
        MissileSupportController.Instance.SpawnMissiles();
        NotificationCallBackupMenu.Show();
        if (notificationPaymentRubyMissileSupport != null)
        {
            notificationPaymentRubyMissileSupport.ShowPayment(rubyCostUseMissileSupport);
        }

        // The first-use flag is cleared only on accept, so after a deny the next click shows the
        // prompt again.
        PlayerPrefsManager.SetFirstTimeUseMissileSupport(false);
    }

    private void BuyCallMissileSupport()
    {
        // The result comes back in a callback. Success runs the same launch steps as the first-use
        // accept. Any other status shows the not-enough message and offers the bank.
        MoneySystem.Instance.WithdrawRubys(rubyCostUseMissileSupport, (Response response) =>
        {
            if (response.status == MoneySystem.STATUS_SUCCESS)
            {
                try
                {
                    DisabeMissileSupport();
                    Invoke("EnableMissileSupport", 5);
                }
                catch (System.Exception)
                {
                }
                MissileSupportController.Instance.SpawnMissiles();
                NotificationCallBackupMenu.Show();
                if (notificationPaymentRubyMissileSupport != null)
                {
                    notificationPaymentRubyMissileSupport.ShowPayment(rubyCostUseMissileSupport);
                }
            }
            else
            {
                NotificationMenu.Show(messageNotEnoughRuby, true);
                ShowBank();
            }
        });
    }

    private void ShowBank()
    {
        if (gamePlayManager != null)
        {
            gamePlayManager.Pause(true);
        }
        // Pauses and asks whether to open the bank. A no unpauses. A yes opens the bank and sets a
        // close handler that unpauses and tries the withdrawal once more.
        new DialogBuilder()
        .SetTitle("NOTICE")
        .SetMessage("You don't have enough gems!\nGo and buy some gems now?")
        .SetOnPositiveButtonClick(() =>
        {
            BankMenu.Show("call_missile");
            // Set after Show, so it replaces any earlier close handler on the bank instance.
            BankMenu.Instance.OnBankClosed = () =>
            {
                if (gamePlayManager != null)
                {
                    gamePlayManager.Pause(false);
                }
                // If this second withdrawal fails, nothing else happens: no message and no new
                // bank offer.
                MoneySystem.Instance.WithdrawRubys(rubyCostUseMissileSupport, (Response response) =>
                {
                    if (response.status == MoneySystem.STATUS_SUCCESS)
                    {
                        try
                        {
                            DisabeMissileSupport();
                            Invoke("EnableMissileSupport", 5);
                        }
                        catch (System.Exception)
                        {
                        }
                        MissileSupportController.Instance.SpawnMissiles();
                        NotificationCallBackupMenu.Show();
                        if (notificationPaymentRubyMissileSupport != null)
                        {
                            notificationPaymentRubyMissileSupport.ShowPayment(rubyCostUseMissileSupport);
                        }
                    }
                });
            };
        })
        .SetOnNegativeButtonClick(() =>
        {
            if (gamePlayManager != null)
            {
                gamePlayManager.Pause(false);
            }
        }).Show();
    }

    public void DoGoldUICollection()
    {
        if (this.animatorGoldUI == null)
        {
            Debug.LogWarning("Gold UI Animator is null");
            return;
        }
        // Layer -1 plays the first state named "ScaleUp", and normalized time 0 restarts it, so
        // quick repeat pickups retrigger the pulse each time.
        this.animatorGoldUI.Play("ScaleUp", -1, 0);
    }

    public void DoRubyUICollection()
    {
        if (this.animatorRubyUI == null)
        {
            Debug.LogWarning("Ruby UI Animator is null");
            return;
        }
        this.animatorRubyUI.Play("ScaleUp", -1, 0);
    }

    public void ReloadCurrentWeapon()
    {
        if (Finder.Instance.playerController == null)
        {
            return;
        }
        // A no-op when Finder has no player controller.
        Finder.Instance.playerController.ReloadWeapon();
    }

    public void SetEnergyProgress(float current, float total)
    {
        if (energyProgressPartsUI == null)
        {
            return;
        }
        energyProgressPartsUI.SetProgress(current, total);
    }

    public void ToggleActiveEnergyUI()
    {
        // Only forwards the toggle; the energy manager owns the state and calls back into this
        // menu for the panel and button.
        InstanceManager<ItemsVisionEnergyManager>.Instance.ToggleActiveVisionItem();
    }

    public void SetActiveEnergyUI(bool enable)
    {
        if (energyPanel == null)
        {
            return;
        }
        energyPanel.SetActive(enable);
    }

    public void SetButtonEnableEnergyStatusUI(bool enable)
    {
        // buttonOnOffEnergy must have a StatusUI component on the same object.
        buttonOnOffEnergy.GetComponent<StatusUI>().SetStatus(enable);
    }

    private void OnPlayerHealthChange(OnPlayerHealthChange parameters)
    {
        float max = parameters.maxHealth;
        float current = parameters.currentHealth;
        float healthLeft = 0;
        // A max of zero gives an empty bar instead of a division by zero. For example, 30 of 120
        // gives 0.25 and shows 30.
        if (max == 0)
        {
            healthLeft = 0;
        }
        else
        {
            healthLeft = current / max;
        }

        ShowPlayerHealthProgress(healthLeft, (int)current);
        // Only losses play the hurt effect; healing and zero changes do not.
        if(parameters.changeValue < 0)
        {
            DoHurtEffect();
        }
    }

    private void OnPlayerShieldChange(OnPlayerShieldChange parameters)
    {
        float max = parameters.maxShield;
        float current = parameters.currentShield;
        float shieldLeft = 0;
        if (max == 0)
        {
            shieldLeft = 0;
        }
        else
        {
            shieldLeft = current / max;
        }

        ShowPlayerShieldProgress(shieldLeft, (int)current);
        // Shield loss plays the same hurt effect as health loss.
        if (parameters.changeValue < 0)
        {
            DoHurtEffect();
        }
    }

    public void ShowPlayerShieldProgress(float percentLeft, int current)
    {
        if (playerShieldBar == null)
        {
            return;
        }
        // Updates are skipped while the bar is inactive, such as after SetActivePlayerShield hid
        // it at zero.
        if (playerShieldBar.isActiveAndEnabled)
        {
            playerShieldBar.ShowProgress(percentLeft, current);
        }
    }

}
