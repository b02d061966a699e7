/*
 * Payload classes sent through the event manager. Each carries only what listeners of that event
 * read, such as the menu or dialog that opened, the monster that died or the damage taken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/*You can add all event class which you needed here*/

public class Event_WeaponHit : IEventParameterBase
{
    public int hitPoint;
}
public class Event_MonsterDie : IEventParameterBase
{
    public Monster monster;
    public DamagedReason damagedReason;
}

public class Event_PlayerDamaged : IEventParameterBase
{
	public int point;
	public Vector3 position;
	/// <summary>
	/// A damage event with zero or negative points counts as no attack.
	/// </summary>
	public bool IsPlayerBeAttacked {
		get {
			return point > 0;
		}
	}
}

public class Event_ActiveGrenadePlayer : IEventParameterBase
{
	public TypeDamage typeDamage;
}

public class OnChangeWeapon : IEventParameterBase
{
    public Weapon weapon;
}
public class CompletedTutEvent : IEventParameterBase {
    public string name;
}



public class Event_MenuOpened : IEventParameterBase
{
    public Menu menu;
}

public class Event_MenuClosed : IEventParameterBase
{
    public Menu menu;
}


public class Event_DialogOpened : IEventParameterBase
{
    public Dialog dialog;
}

public class Event_DialogClosed : IEventParameterBase
{
    public Dialog dialog;
}

/// <summary>
/// Bundles a drop point, a random offset range around it, the weapons to drop and a callback for
/// when the drop is over.
/// </summary>
public class Event_DropMissile: IEventParameterBase {

	public Vector3 positionToDrop;
	public Vector3 randomMoveDropPointRadius;
	public List<WeaponInfor> weaponInfors;
	public Action OnFinished;
}

public class Event_MonsterOutOfBounds : IEventParameterBase
{
	public Monster monster;
}
public class Event_GKPopupOpened : IEventParameterBase
{
    public GKPopup popup;
}
