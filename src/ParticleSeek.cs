/*
 * Steers live particles toward target every frame by adding velocity. On collision it grants a
 * stored power-up to a stored slot, which ShotObject must have set first.
 */
using UnityEngine;
using System.Collections;

public class ParticleSeek : MonoBehaviour
{

    public Transform target;
    public float force = 10.0f;

    private Slot slot;
    private Powerup powerup;

    private ParticleSystem ps;

    // Use this for initialization
    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        if (target == null)
            return;

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];

        int count = particles.Length;

        ps.GetParticles(particles);

        for (int i = 0; i < count; i++)
        {
            ParticleSystem.Particle particle = particles[i];

            Vector3 particlePosition;

            // Particle positions are stored in the system's simulation space, so they are moved
            // into world space before being compared with target.position.
            if (ps.main.simulationSpace == ParticleSystemSimulationSpace.Local)
            {
                particlePosition = transform.TransformPoint(particle.position);
            }
            else if (ps.main.simulationSpace == ParticleSystemSimulationSpace.Custom)
            {
                particlePosition = ps.main.customSimulationSpace.TransformPoint(particle.position);
            }
            else
            {
                particlePosition = particle.position;
            }

            Vector3 direction = (target.position - particlePosition).normalized;

            // With force 10 and a 0.02-second frame, each particle gains 0.2 units per second
            // toward the target on every frame, so the pull builds up over time.
            Vector3 seek = direction * force * Time.deltaTime;

            particle.velocity += seek;

            particles[i] = particle;
        }

        // Writing the array back is required, because the loop only changed copies of the particle
        // structs.
        ps.SetParticles(particles, particles.Length);
    }

    public void ShotObject(Hashtable hash)
    {
        // A missing "slot" key leaves slot null, so a collision then only stops emission.
        slot = hash["slot"] as Slot;
        powerup = (Powerup)hash["powerup"];
    }

    /// <summary>
    /// The first collision grants the power-up to the slot stored by ShotObject, if one was set;
    /// every collision stops emission.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        if (slot)
        {
            FieldAssistant.main.AddPowerup(slot.x, slot.y, powerup);
            slot = null;
        }
        ps.Stop();
    }
    
}
