/*
 * Settles the player's contact with pillero-tagged objects by comparing x scales: smaller or equal
 * ones are eaten and counted on the parent's Controls, while larger ones deactivate the player.
 */
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
    public Controls parentCtrl;
    int pilleroAmount;

	void Start ()
    {
        parentCtrl = transform.parent.GetComponent<Controls>();
	}
	
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Pillero")
        {
            if (other.transform.localScale.x <= transform.localScale.x)
            {
                other.transform.position = new Vector3(-1000, -1000, -1000);
                other.gameObject.SetActive(false);
                parentCtrl.pilleroAmount++;
            }
            else
            {
                transform.gameObject.SetActive(false);
            }
        }
    }
}
