/*
 * Feeds the shared wind value CopterController.WindX into this particle system's x velocity and
 * emission rate each frame, using modules that Start caches before Update may run; ambient systems
 * keep their rate when wind falls below 0.1.
 */
using UnityEngine;

public class WindEffectorParticles : MonoBehaviour {
	
	public ParticleSystem particles;
	private ParticleSystem.VelocityOverLifetimeModule VelocityModule;
	private ParticleSystem.EmissionModule em;
	public Vector3 windDirection;

	public bool windTrails;
	public bool isAmbient;
	float windStrenght;
	// Use this for initialization
	void Start () {
		particles = transform.GetComponent<ParticleSystem> ();
		VelocityModule = particles.velocityOverLifetime;
		em = particles.emission;
	}

	// Update is called once per frame
	void Update () {
		if (Mathf.Abs (0f - CopterController.WindX) >= 0.1f) {

			windDirection.x = CopterController.WindX;
			VelocityModule.x = windDirection.x;
			windStrenght = Mathf.Abs (0f - windDirection.x);


			if (windTrails == true) {
				// Trails emit only above strength 2, at twice it; wind -3 gives 6 per second.
				if (windStrenght > 2) {	
						em.rateOverTime = windStrenght * 2;
				} else {
					em.rateOverTime = 0f;
				}
			}else
			if (isAmbient == false) {
				// Wind 5 gives 0.15 + 0.1 = 0.25 per second.
				em.rateOverTime = 0.15f+windStrenght*0.02f;	
			}
		}else
		if (isAmbient == false) {
			em.rateOverTime = 0f;	
		}
	}
}
