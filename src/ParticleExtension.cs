/*
 * Wraps the ParticleSystem on the same object with play and stop, plus setters for its duration,
 * start lifetime and shape radius. StartAutoHide polls the system and calls Hide once no particles
 * remain, which by default returns the object to SpawnerManager. Subclasses extend Hide and
 * SetActiveParticle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleExtension : MonoBehaviour
{
    protected ParticleSystem particle;
    protected ParticleSystem.ShapeModule particleShape;
    protected ParticleSystem.MainModule particleMain;

    protected void Awake()
    {
        particle = gameObject.GetComponent<ParticleSystem>();
        // Particle module structs write through to their system, so setting values on these cached
        // copies changes the live effect.
        particleShape = particle.shape;
        particleMain = particle.main;
    }


    /// <summary>
    /// Setting enable for particle
    /// </summary>
    /// <param name="enable"></param>
    public virtual void SetActiveParticle(bool enable)
    {
        if(enable)
            particle.Play();
        else
            particle.Stop();
    }

    /// <summary>
    /// Setting duration for particle
    /// </summary>
    public void SetParticleDuration(float amount)
    {
        particleMain.duration = amount;
    }

    /// <summary>
    /// Setting life time for particle
    /// </summary>
    public void SetParticleStartLifeTime(float amount)
    {
        particleMain.startLifetime = amount;
    }

    /// <summary>
    /// settings radius for particle
    /// </summary>
    public void SetParticleShapeRadius(float amount)
    {
        particleShape.radius = amount;
    }

    /// <summary>
    /// Auto hide
    /// </summary>
    public void StartAutoHide()
    {
        StartCoroutine(AutoHide());
    }

    /// <summary>
    /// Start auto hide
    /// </summary>
    /// <returns></returns>
    protected IEnumerator AutoHide()
    {
        while(true)
        {
            // The system is checked every quarter second. The loop never exits, so Hide is called
            // on every check while the system stays dead.
            yield return new WaitForSeconds(0.25f);
            if(!particle.IsAlive())
                Hide();
        }
    }

    //Auto hide particle
    protected virtual void Hide()
    {
        SpawnerManager.Instance.Destroy(gameObject);
    }
}
