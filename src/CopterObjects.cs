/*
 * Holds inspector references to the copter's main and back propeller objects.
 */
using UnityEngine;

public class CopterObjects : MonoBehaviour {

    public GameObject Probeller;
    public GameObject BackProbeller;
}
