/*
 * Moves a bullet in a set direction each frame while it is active, checking collisions before each
 * move, and hands it to SpawnerManager when it is hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(BoxCollider2D))]
public class StraightBullet : BaseBullet
{
    protected Vector2 moveDirection;

    protected override void Awake()
    {
        base.Awake();
        Init();
    }

    protected virtual void Init()
    {
        bulletCollider = gameObject.GetComponent<BoxCollider2D>();
    }


    #region Bullet Methods

    public override void Update()
    {
		// Unlike RocketBullet, this Update does not call base.Update.
		if (!IsActive)
			return;
        CheckCollider();
        Move();
    }

    public virtual void SetMoveDirection(Vector2 direction)
    {
        moveDirection = direction;
    }

    protected override void Move()
    {
        // Translate works in local space by default; for example, direction (1,0) at speed 10 and
        // 0.016 s per frame moves 0.16 units.
        Vector2 targetPosition = moveDirection * speed * Time.deltaTime;
        gameObject.transform.Translate(targetPosition);
    }

    protected override void HideBullet()
    {
        base.HideBullet();
		SpawnerManager.Instance.Destroy (gameObject);
    }

    #endregion

}
