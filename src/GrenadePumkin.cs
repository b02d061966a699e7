/*
 * Sets its grenade type, explodes through the base DoExplosive when its mover finishes, and is
 * destroyed through SpawnerManager when hidden.
 */
using UnityEngine;

public class GrenadePumkin : BaseGrenade
{
	protected override void Awake()
	{
		base.Awake();

		grenadeType = ITEM_TYPE.PUMKIN_GRENADE;
	}

	protected override void Move()
	{
		mover.OnCompleteMoving = OnCompleteMoving;
		mover.Move();
	}

	private void OnCompleteMoving(Vector2 endPosition)
	{
		DoExplosive();
	}

	protected override void Hide()
	{
		SpawnerManager.Instance.Destroy(gameObject);
	}
}
