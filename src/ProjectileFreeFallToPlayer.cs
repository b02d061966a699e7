/*
 * A projectile that falls under gravity from an initial velocity and starts moving each Update
 * once StartMoving activates it. Each frame it box-casts its own rotated and scaled collider
 * against layerCheckCollider. Any hit hides it, and a hit on the Bound layer also hurts the player
 * and spawns blood and smoke.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class ProjectileFreeFallToPlayer : DamageableEntity
{
    public LayerMask layerCheckCollider;

    [HideInInspector]
    public Vector3 velocity;

    private float currentSpeed;
    private Vector3 currentVelocity;
    private bool IsActive;
    private BoxCollider2D projectileBoxCollider;
    private float gravity = 9.8f;

    private void Awake()
    {
        projectileBoxCollider = gameObject.GetComponent<BoxCollider2D>();
    }

    public override void StartMoving()
    {
        base.StartMoving();

        currentVelocity = velocity;
        IsActive = true;
    }

    public override void Update()
    {
        base.Update();

        if (!IsActive) return;

        Moving();
        CheckCollider();
    }

    protected virtual void Moving()
    {
        // Gravity of 9.8 per second squared lowers the vertical velocity each frame: a starting y
        // speed of 5 drops to about 0.1 after 0.5 seconds.
        velocity.y -= gravity * Time.deltaTime;
        gameObject.transform.position += velocity * Time.deltaTime;
    }

    protected virtual void CheckCollider()
    {
        Vector2 boxCastOrigin = projectileBoxCollider.bounds.center;
        float boxCastAngle = gameObject.transform.rotation.eulerAngles.z;
        Vector2 boxCastSize = CommonHelper.Instance.GetBoxColliderSizeWithScale(projectileBoxCollider, gameObject);
        // A zero distance with a zero direction turns the cast into an overlap test of the box at
        // its current position.
        RaycastHit2D boxCastHit = Physics2D.BoxCast(boxCastOrigin, boxCastSize, boxCastAngle, Vector2.zero, 0, layerCheckCollider.value);

        if (boxCastHit)
        {
            HurtPlayer(boxCastHit);
            Hide();
        }
    }

    protected virtual void HurtPlayer(RaycastHit2D hit)
    {
        var colliderLayer = hit.collider.gameObject.layer;
        // A hit on any other layer in the mask still hides the projectile but deals no damage.
        if (colliderLayer != LayerMask.NameToLayer("Bound")) return;

        player.Hurt(damage, this.shieldPenetration);
        player.CreateBloodExp();
        player.CreateSmoke(gameObject.transform.position);
    }

    protected override void OnTakeDamage()
    {
        base.OnTakeDamage();

        SlowDown();
    }

    public override void Hide()
    {
        base.Hide();
        // IsActive is cleared after base.Hide, so Update stops moving and casting until
        // StartMoving runs again.
        IsActive = false;
    }
}
