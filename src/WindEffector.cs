using UnityEngine;

public class WindEffector : MonoBehaviour {

	public bool teleport;
	public bool rotating;
	public bool randomize;

	private Rigidbody addForceToThis;
	private Vector3 AmbientForce;
	public float multiplyForce = 1f;

	public float randomizeFreq = 1f;
	float randomizer;
	float randomizeTimer;

	// Use this for initialization
	void Start () {
		if (GetComponent<Rigidbody> () != null) {
			addForceToThis = GetComponent<Rigidbody> ();
		}
	}

	void OnEnable () {
		if (addForceToThis == null) {
			if (GetComponent<Rigidbody> () != null) {
				addForceToThis = GetComponent<Rigidbody> ();
			}
		}
	}

	void Update () {
		// With no wind the object gets no force and no rotation; one that wraps still does so below.
		if (CopterController.WindX == 0f && !teleport) {
			return;
		}

		AmbientForce.x = CopterController.WindX * multiplyForce;

		if (randomize == true) {
			randomizeTimer += Time.deltaTime;
			if (randomizeTimer > randomizeFreq) {	// One sec
				// Scaling applies only on frames whose timer falls between 1 and 1.1 times
				// randomizeFreq. With a value of 1, that is 1.0–1.1 s, and the cycle restarts
				// after 2 s. X is recomputed every frame, so each gust lasts only those frames.
				if (randomizeTimer < randomizeFreq * 1.1f) {	// Update once
					AmbientForce.x = AmbientForce.x * Random.Range (0.25f, 1f);
				}
				if (randomizeTimer > randomizeFreq * 2f) {
					randomizeTimer = 0f;	// Reset
				}
			}
		}

		// Ambient movement of an object |>>>|

		if (rotating == false) {
			if (addForceToThis != null) {
				addForceToThis.AddForce (AmbientForce, ForceMode.Acceleration);
			}
		} else {

			// To make the object facing less to the direction of the wind:
			AmbientForce.y = -1f * Mathf.Abs (0f - AmbientForce.x);
			// Y is negative of the wind's size whatever its sign, so the object always turns the
			// same way.
			AmbientForce.x = 0;
			// The wind also rotates the object
			this.transform.Rotate (AmbientForce);
		}

		// |<<<|

		// teleport |>>>|
		if (teleport) {
			// Beyond 12 units either side of the scroller, the object wraps to the opposite edge,
			// keeping its y and z.
			if (this.transform.position.x < (-12f + SideScroller.Instance.transform.position.x)) {
				Teleport (12f + SideScroller.Instance.transform.position.x);
			} else if (this.transform.position.x > (12f + SideScroller.Instance.transform.position.x)) {
				Teleport (-12f + SideScroller.Instance.transform.position.x);
			}
			}
		// teleport |<<<|
	}

	// Teleport
	void Teleport (float posX) {
		if (addForceToThis != null) {
			addForceToThis.MovePosition (new Vector3 (posX, this.transform.position.y, this.transform.position.z));
		} else {
			this.transform.position = new Vector3 (posX, this.transform.position.y, this.transform.position.z);
		}
	}

}
