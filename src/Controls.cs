/*
 * Snaps the Player object between two points taken from this object's position at Start. While
 * Space is held, Player sits at height 5. Otherwise it sits at the starting position.
 */
using UnityEngine;



public class Controls : MonoBehaviour
{
    public GameObject Player;

    public bool inGround;
    public Vector3 air;
    public Vector3 ground;
    public int pilleroAmount;

    // Use this for initialization
    void Start()
    {
        air = new Vector3(transform.position.x, 5, transform.position.z);
        ground = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        

        if (Input.GetKey(KeyCode.Space))
        {
            jump();
        }
        else
        {
            land();
        }

        // Player's scale becomes 2 only when the count is exactly 10. Nothing in this class
        // changes the count or restores the scale.
        if (pilleroAmount == 10)
        {
            Player.transform.localScale = new Vector3(2, 2, 2);
        }
    }

    void land()
    {

        Player.transform.position = ground;
    }



    void jump()
    {
        Player.transform.position = air;
    }
}
