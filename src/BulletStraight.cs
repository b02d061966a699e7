/*
 * A bullet that moves in a fixed world direction each frame after checking for collisions, and
 * returns itself to SpawnerManager when hidden.
 */
using UnityEngine;

/// <summary>
/// !IMPORTANT Bullet direction MUST BE UP
/// </summary>
/// 
[RequireComponent(typeof(BoxCollider2D))]
public class BulletStraight : BaseBullet
{
    /// <summary>
    /// Set by the firing weapon; it is not normalized here, so its length scales the speed.
    /// </summary>
    protected Vector2 moveDirection;

    #region INIT & DESTROY
    protected override void Awake()
    {
        base.Awake();
        Init();
    }
    protected virtual void Init()
    {
        bulletCollider = gameObject.GetComponent<BoxCollider2D>();
    }
    #endregion

    #region UPDATE
    public override void Update()
    {
        // Inactive bullets skip both collision and movement.
        if (IsActive == false)
        {
            return;
        }

        // Collision is checked at the current position before moving this frame.
        CheckCollider();
        Move();
    }
    public virtual void SetMoveDirection(Vector2 direction)
    {
        moveDirection = direction;
    }
    protected override void Move()
    {
        // For example, direction (0,1), speed 10 and 0.02 s delta move the bullet 0.2 units up.
        Vector2 moveDistance = moveDirection * speed * Time.deltaTime;
        gameObject.transform.Translate(moveDistance, Space.World);
    }
    #endregion

    protected override void HideBullet()
    {
        base.HideBullet();
        // After the base hide, the object goes back through SpawnerManager rather than being
        // destroyed directly.
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
