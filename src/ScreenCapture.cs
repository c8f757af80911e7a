/*
 * A component holding only a private shot counter and a shot-taken flag.
 */
using UnityEngine;

public class ScreenCapture : MonoBehaviour
{
    private int shotNumber = 0;
    private bool shotTaken = false;
}
