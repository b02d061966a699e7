/*
 * Runs onboarding tutorials as ordered chains, with the current chain index saved in player prefs.
 * Awake subscribes to menu and dialog open events and groups each chain's tutorials by the menu
 * they belong to. When a screen opens, the current step of the current chain is shown if it
 * belongs to that screen. Finishing a step advances the chain, moves on to the next chain after
 * the last step, and shows the next step at once if it stays on the same menu. Single tutorials
 * can also be shown by type or index, and Escape hides them all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : InstanceManager<TutorialManager>
{
	/// <summary>
	/// Saved, so the chain reached survives restarts; Start resumes from it.
	/// </summary>
	public int CurrentTutChainIndex {
		get {
			return PlayerPrefsManager.GetTutChainIndex();
		}
		set {
			PlayerPrefsManager.SetTutChainIndex (value);
		}
	}
    /// <summary>
    /// True once the chain has moved past its first step and IsLastTut is still false.
    /// </summary>
    public bool IsInMiddleTutChain {
		get {
            if(currentTutChain == null)
            {
                return false;
            }
            else if (currentTutChain.CurrentTutIndex > 0 && !currentTutChain.IsLastTut)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
	}

    public TutChain[] tutChains;
	TutChain currentTutChain;

	Dictionary<MENU_OF_TUTS, List<BaseTut>> tutDict = new Dictionary<MENU_OF_TUTS, List<BaseTut>> ();
    public BaseTut[] tuts;
    BaseTut activeTut;


    public bool enableAuto = false;

    protected void Awake()
    {
        EventManager.Instance.AddListener<Event_MenuOpened> (OnMenuOpened);
        EventManager.Instance.AddListener<Event_DialogOpened> (OnDialogOpened);

        // Used only when no tutorials are assigned. This call finds only active children, and each
        // one is hidden so it does not show before it is requested.
        if(tuts == null || tuts.Length == 0) {
            tuts = GetComponentsInChildren<BaseTut>();
            foreach (var tut in tuts)
            {
                if(tut.gameObject.activeSelf) {
                    tut.gameObject.SetActive(false);
                }
            }
        }

        CreateTutsOnScreen ();
    }

    private void 	OnDestroy() {
		EventManager.Instance.RemoveListener<Event_MenuOpened> (OnMenuOpened);
		EventManager.Instance.RemoveListener<Event_DialogOpened> (OnDialogOpened);
    }

    void Start()
    {
		// A saved index past the last chain turns automatic showing off.
		if (tutChains != null && tutChains.Length > 0 && CurrentTutChainIndex < tutChains.Length) {
			currentTutChain = tutChains [CurrentTutChainIndex];
			enableAuto = true;
		} else {
			enableAuto = false;
		}
    }

	/// <summary>
	/// Maps each tutorial type to the screen that owns its button. Unlisted types fall through to
	/// NONE. CreateTutsOnScreen groups tutorials by this value, and the chain callback compares it
	/// to decide whether to continue at once.
	/// </summary>
	public MENU_OF_TUTS GetMenuByTutType (TUT_TYPE tutType) {
		switch (tutType) {
		case TUT_TYPE.STAGE_BUTTON:
			return MENU_OF_TUTS.MAIN_MENU;
		case TUT_TYPE.LEVEL_BUTTON:
			return MENU_OF_TUTS.STAGE;
		case TUT_TYPE.BUY_BUTTON:
			return MENU_OF_TUTS.UPGRADE_DIALOG;
		case TUT_TYPE.EQUIP_BUTTON:
		case TUT_TYPE.UPGRADE_BUTTON:
		case TUT_TYPE.START_BUTTON:
		case TUT_TYPE.AK47_BUTTON:
		case TUT_TYPE.UNLOCK_BUTTON:
			return MENU_OF_TUTS.EQUIP;
		case TUT_TYPE.RESCUE_BUTTON:
		case TUT_TYPE.USE_WEAPON:
		case TUT_TYPE.USE_GRENADE:
			return MENU_OF_TUTS.INGAME;

		}
		return MENU_OF_TUTS.NONE;
	}

	public MENU_OF_TUTS GetMenuByDialog(Dialog dialog) {
		if (dialog is UpgradeDialog) {
			return MENU_OF_TUTS.UPGRADE_DIALOG;
		}
		return MENU_OF_TUTS.NONE;
	}

	public MENU_OF_TUTS GetMenuByScreen(Menu menu) {
		// The shop check comes first because a shop is also an EquipMenu; the other order would
		// file it under EQUIP.
		if (menu is EquipMenu && ((EquipMenu)menu).isShop) {
			return MENU_OF_TUTS.SHOP;
		}
		if (menu is EquipMenu) {
			return MENU_OF_TUTS.EQUIP;
		}
		if (menu is  MainMenu) {
			return MENU_OF_TUTS.MAIN_MENU;
		}
		if (menu is  GamePlayMenu) {
			return MENU_OF_TUTS.INGAME;
		}
		if (menu is  StageMenu) {
			return MENU_OF_TUTS.STAGE;
		}
		return MENU_OF_TUTS.NONE;
	}

    void OnDialogOpened (Event_DialogOpened eventParam)
	{
        try
        {
            StartCoroutine(_OnDialogOpened(eventParam));
        }
        catch (System.Exception)
        {
        }
    }

    void OnMenuOpened (Event_MenuOpened eventParam)
	{
        try
        {
            StartCoroutine(_OnMenuOpened(eventParam));
        }
        catch (System.Exception)
        {
        }
	}


	IEnumerator _OnMenuOpened(Event_MenuOpened eventParam) {
		if (!enableAuto)
			yield break;

		// The lookup runs 0.1 scaled seconds after the event rather than during it.
		yield return new WaitForSeconds (0.1f);
		Menu menu = eventParam.menu;
		if (currentTutChain == null || !currentTutChain.hasTuts)
			yield break;
		BaseTut currenTut = currentTutChain.GetCurrentTut ();

		// Only the chain's current step is considered, and only when it is filed under the opened
		// menu. For example, a LEVEL_BUTTON step shows when a StageMenu opens but not on MainMenu.
		if (tutDict.ContainsKey (GetMenuByScreen (menu))) {
			var tutList = tutDict [GetMenuByScreen (menu)];
			if (tutList.Contains (currenTut)) {

				// The second chain starts only on the equip screen while the AK47 is locked and
				// affordable, or resumes if it is already past its first step.
				if (CurrentTutChainIndex == 1) {
					if (IsInMiddleTutChain || ((menu is EquipMenu) && !IsInMiddleTutChain && IsEnoughMoneyToFirstUpgrade())) {
						ShowTutChain (currenTut);
					}
				} else{
					ShowTutChain (currenTut);
				}

			} 
		}
	}


	IEnumerator _OnDialogOpened(Event_DialogOpened eventParam) {
		if (!enableAuto)
			yield break;
		
		yield return new WaitForSeconds (0.1f);
		Dialog dialog = eventParam.dialog;
		if (currentTutChain == null || !currentTutChain.hasTuts)
			yield break;
		BaseTut currenTut = currentTutChain.GetCurrentTut ();
		if (tutDict.ContainsKey (GetMenuByDialog(dialog))) {
			var tutList = tutDict [GetMenuByDialog(dialog)];
			if (tutList.Contains (currenTut)) {
				ShowTutChain (currenTut);
			} 
		}
	}

	/// <summary>
	/// A locked AK47 costing 100 gold gives true with 100 gold or more and false with 99; an
	/// unlocked one always gives false.
	/// </summary>
	bool IsEnoughMoneyToFirstUpgrade() {
        var ak47Upgrader = FindObjectOfType<AK47Upgrader>();
        var wpInfo = ak47Upgrader.GetCurrentInfor();
        if (ak47Upgrader.isUnlock || !ak47Upgrader.isUnlock && wpInfo.costToUnlock.gold > MoneySystem.Instance.GetCurrentGolds())
        {
            return false;
        }
        return true;
	}

    /// <summary>
    /// The completion callback advances the chain; after the last step it moves the saved chain
    /// index on and, past the last chain, stops automatic showing. The next step is shown at once
    /// only if it belongs to the same menu and the chain has not changed. Otherwise it waits for
    /// its menu's open event.
    /// </summary>
    void ShowTutChain(BaseTut firstTut) {

		ShowTut (firstTut, ()=> {
			// Read before the index is incremented, because afterwards GetCurrentTut returns the
			// next step.
			MENU_OF_TUTS currentMenuOfTut = GetMenuByTutType(currentTutChain.GetCurrentTut().tutType); 
			var chain = currentTutChain;
			currentTutChain.CurrentTutIndex++;
			if (currentTutChain.IsLastTut) {
				CurrentTutChainIndex ++;
				if (CurrentTutChainIndex >= tutChains.Length) {
					enableAuto = false;
					return;
				}
				currentTutChain = tutChains [CurrentTutChainIndex];
			}
			if (currentTutChain == null || currentTutChain.GetCurrentTut() == null) {
				return;
			}
			MENU_OF_TUTS newMenuOfTut = GetMenuByTutType(currentTutChain.GetCurrentTut().tutType); 
			if (newMenuOfTut == currentMenuOfTut && currentTutChain == chain) {
				ShowTutChain (currentTutChain.GetCurrentTut ());
			}

		});
    }

    /// <summary>
    /// Each button type points its tutorial at one button taken from the matching menu or dialog
    /// singleton. USE_WEAPON and USE_GRENADE need no button, and any other type does nothing.
    /// </summary>
    void ShowTut(BaseTut tut, System.Action OnCompletedTut = null)
	{
        switch (tut.tutType)
        {
            case TUT_TYPE.STAGE_BUTTON:
                TutButton(tut, Menu<MainMenu>.Instance.GetBtnStage1(), OnCompletedTut);
                break;
            case TUT_TYPE.LEVEL_BUTTON:
                TutButton(tut, Menu<StageMenu>.Instance.levelButtons[0].GetButton(), OnCompletedTut);
                break;
            case TUT_TYPE.UPGRADE_BUTTON:
                TutButton(tut, Menu<EquipMenu>.Instance.weaponDetailPanel.GetUgradeBtn(), OnCompletedTut);
                break;   
            case TUT_TYPE.START_BUTTON:
                TutButton(tut, Menu<EquipMenu>.Instance.buttonStartGame, OnCompletedTut);
                break;    
            case TUT_TYPE.AK47_BUTTON:
                TutButton(tut, Menu<EquipMenu>.Instance.weaponListPanel.ak47Object.GetComponent<Button>(), OnCompletedTut);
                break;    
			case TUT_TYPE.UNLOCK_BUTTON:
				TutButton(tut, Menu<EquipMenu>.Instance.weaponDetailPanel.GetUgradeBtn(), OnCompletedTut);
				break;      
            case TUT_TYPE.EQUIP_BUTTON:
                TutButton(tut, Menu<EquipMenu>.Instance.weaponDetailPanel.GetEquipBtn(), OnCompletedTut);
                break;  
            case TUT_TYPE.RESCUE_BUTTON:
                TutButton(tut, Menu<GamePlayMenu>.Instance.buttonUseMissile, OnCompletedTut);
                break;     
            case TUT_TYPE.BUY_BUTTON:
                TutButton(tut, Dialog<UpgradeDialog>.Instance.btnOK, OnCompletedTut);
                break; 
            case TUT_TYPE.USE_WEAPON:
                Tut(tut, OnCompletedTut);
                break;  
            case TUT_TYPE.USE_GRENADE:
                Tut(tut, OnCompletedTut);
                break;     
            default:
                break;
        }
    }

    /// <summary>
    /// Fills tutDict from the chains only, not from the tuts array, and skips empty slots. Called
    /// in Awake, so tutChains has to be assigned by then, or the loop throws.
    /// </summary>
    private void CreateTutsOnScreen()
    {
        foreach (var chain in tutChains)
        {
            foreach (var tut in chain.tuts)
            {
				if (tut == null)
					continue;
				MENU_OF_TUTS menuName = GetMenuByTutType(tut.tutType);
                if (tutDict.ContainsKey(menuName))
                {
                    tutDict[menuName].Add(tut);
                }
                else
                {
                    var list = new List<BaseTut>();
                    list.Add(tut);
                    tutDict.Add(menuName, list);
                }
            }
        }
    }

    /// <summary>
    /// A type with no tutorial counts as learned; otherwise a CompletedStatus of 1 means done.
    /// </summary>
    public bool IsTutLearnedOrNotExist (TUT_TYPE type) {
        BaseTut tut = null;
        foreach (var item in tuts)
        {
			if (item == null)
				continue;
            if (item.tutType == type)
            { tut = item;
                break;
            }
        }
        if(tut == null) {
            return true;
        }
        return tut.CompletedStatus == 1;
    }

	void Tut(BaseTut tut, System.Action OnCompletedTut =null)
	{
		if (!tut.gameObject.activeSelf) {
			tut.gameObject.SetActive (true);
			activeTut = tut;
            tut.OnCompletedTut = OnCompletedTut;
		}
    }

    /// <summary>
    /// The callback and activeTut change only when the tutorial was hidden, but the button target
    /// is updated on every call.
    /// </summary>
    void TutButton(BaseTut tut, Button button, System.Action OnCompletedTut = null)
    {
        if (!tut.gameObject.activeSelf)
        {
            tut.gameObject.SetActive(true);
            activeTut = tut;
            tut.OnCompletedTut = OnCompletedTut;
        }
        if (tut is FingerButtonTut)
        {
            ((FingerButtonTut)tut).button = button;
        }
        else if (tut is ButtonTut)
        {
            ((ButtonTut)tut).button = button;
        }
    }
    /// <summary>
    /// Calls TutByType without forcing, so a completed tutorial stays hidden. The button is still
    /// assigned to each child of that type found among active children.
    /// </summary>
    public void TutButton(TUT_TYPE type, Button button, System.Action OnCompletedTut = null)
    {
        TutByType(type, OnCompletedTut, false);
        if (button == null)
        {
            return;
        }
        var tuts = GetComponentsInChildren<BaseTut>();
        foreach (var tut in tuts)
        {
            if (tut.tutType == type)
            {
                if (tut is FingerButtonTut)
                {
                    ((FingerButtonTut)tut).button = button;
                }
                if (tut is ButtonTut)
                {
                    ((ButtonTut)tut).button = button;
                }
            }
        }
    }

    /// <summary>
    /// Uses the first non-null entry of the type. A hidden tutorial is shown only when forced or
    /// when its CompletedStatus is 0; one already on screen keeps its earlier callback.
    /// </summary>
    public void TutByType(TUT_TYPE type, System.Action OnCompletedTut = null, bool forceShow = false)
    {
        BaseTut tut = null;
        foreach (var item in tuts)
        {
			if (item == null)
				continue;
            if (item.tutType == type)
            {
                tut = item;
                break;
            }
        }
        if (tut == null)
        {
            return;
        }
        if (!tut.gameObject.activeSelf)
        {
            if (forceShow || tut.CompletedStatus == 0)
            {
                tut.gameObject.SetActive(true);
                activeTut = tut;
                tut.OnCompletedTut = OnCompletedTut;
            }

        }
    }

    public void KillAllTuts()
    {
        var list = transform.GetComponentsInChildren<BaseTut>();
        foreach (var item in list)
        {
            item.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Out-of-range positions are ignored. Unlike TutByType, no completion callback is set here.
    /// </summary>
    public void TutAtPos(int pos)
    {
        if (pos < 0 || pos >= tuts.Length)
        {
            return;
        }
        BaseTut tut = tuts[pos];
        if (!tut.gameObject.activeSelf && tut.CompletedStatus == 0)
        {
            tut.gameObject.SetActive(true);
            activeTut = tut;
        }
    }

    void CloseTut()
    {
        if (activeTut.gameObject.activeSelf)
        {
            activeTut.gameObject.SetActive(false);
        }
    }

	// Handle inputs
	void Update()
	{
		// Escape hides every tutorial. If a chain step was on screen, the rest of that chain is
		// skipped for the next one, or the chain is cleared after the last one.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Captured before KillAllTuts, which would leave activeTut inactive.
			bool inChain = currentTutChain != null && activeTut != null && activeTut.gameObject.activeSelf;
			KillAllTuts();
			if (inChain) {
				CurrentTutChainIndex ++;
				currentTutChain = CurrentTutChainIndex < tutChains.Length ? tutChains [CurrentTutChainIndex] : null;
			}
		}
	}
}
