/*
 * Copies the followed object's position onto this object every frame.
 */
using UnityEngine;

public class followPlayer : MonoBehaviour
{
    public GameObject followObject;

    void Start()
    {
        
    }

    void Update()
    {
        transform.position = followObject.transform.position;
    }
}
