/*
 * Sets the spring strength of two joints each frame from the player's distance to two planets, or
 * turns both springs off while Acceleration is true.
 */
using UnityEngine;

public class PlayerGravity : MonoBehaviour
{
    public GameObject planet1;
    public GameObject planet2;
    public float planet1Gravity;
    public float planet2Gravity;
    public float GravityPower = 1;

    public SpringJoint planet1Joint;
    public SpringJoint planet2Joint;

    public bool Acceleration;

	void Start ()
    {
		
	}
	
	void Update ()
    {
        if (!Acceleration)
        {
            // Strength is 30 over distance, so 6 units gives 5. Beyond 30 units it falls below 1
            // and is cut to 0. Under 3 units it passes 10 and is held at 9.9, which also covers a
            // zero distance.
            planet1Gravity = 30/Vector3.Distance(planet1.transform.position, transform.position);
            planet2Gravity = 30/Vector3.Distance(planet2.transform.position, transform.position);

            if (planet1Gravity < 1)
                planet1Gravity = 0;

            if (planet2Gravity < 1)
                planet2Gravity = 0;

            if (planet1Gravity > 10)
                planet1Gravity = 9.9f;

            if (planet2Gravity > 10)
                planet2Gravity = 9.9f;


            // GravityPower scales both clamped values.
            planet1Joint.spring = planet1Gravity * GravityPower;
            planet2Joint.spring = planet2Gravity * GravityPower;
        }
        else
        {
            planet1Joint.spring = 0;
            planet2Joint.spring = 0;
        }
    }
}
