/*
 * Drives a detached ground particle system from a downward raycast, placing it at the hit point
 * and setting its emission rate by height.
 */
using UnityEngine;

public class PropellerParticles : MonoBehaviour
{
    public ParticleSystem
        groundParticles;

    ParticleSystem.EmissionModule em;

    public GameObject propellerParticles;
    RaycastHit groundhit;
    public Rigidbody copterHull;

    public LayerMask mask;
    
    private CopterController _copter;

    void Start()
    {
        _copter = FindObjectOfType<CopterController>();
        em = groundParticles.emission;
        // With no parent, the particles stay where they are placed.
        propellerParticles.transform.parent = null;
    }

    void Update()
    {
        if (Physics.Raycast(transform.position, -Vector3.up, out groundhit, Mathf.Infinity, mask.value) && groundhit.distance < 5)
        {
            propellerParticles.transform.position = groundhit.point;

            // Under 1 unit the rate follows the pointer force but never drops below 10, so a
            // multiplier of 3 gives 30. From 1 to 5 units the rate is 100, and with no hit within
            // 5 units it is 0.
            if (groundhit.distance < 1)
                em.rateOverTime = Mathf.Max(10, 10 * _copter.pointer.forceMultiplier);
            else
                em.rateOverTime = 100;
        }
        else
            em.rateOverTime = 0;
    }
}
