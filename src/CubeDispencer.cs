/*
 * Spawns a row of trigger cubes that scroll left and wrap back to the spawner's starting x once
 * they pass -50. Each cube's x is kept in a parallel list, moved every frame and written to its
 * transform. A cube retagged as eaten is hidden until its next wrap, when it is retagged, shown
 * and randomly resized.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;

public class CubeDispencer : MonoBehaviour
{
    public int howManyCubes = 5;
    public float speed = 1;
    public float caps = 5;
    public List<GameObject> cubes;
    List<float> xPositions;
    float OrgPositions;
    public int rndSize = 5;

    void Start()
    {
        xPositions = new List<float>();
        cubes = new List<GameObject>();
        OrgPositions = transform.position.x;
        for (int i = 0; i < howManyCubes; i++)
        {
            cubes.Add(GameObject.CreatePrimitive(PrimitiveType.Cube));
            cubes[i].AddComponent<Rigidbody>();
            cubes[i].GetComponent<Rigidbody>().isKinematic = true;
            cubes[i].GetComponent<Collider>().isTrigger = true;
            cubes[i].tag = "Pillero";
            // New primitives start at the origin, so cube i sits at i * caps: 0, 5, 10 and so on
            // with the default spacing.
            xPositions.Add(cubes[i].transform.position.x + i * caps);
            cubes[i].transform.position = new Vector3(xPositions[i], transform.position.y, transform.position.z);
        }
    }

    void Update()
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            xPositions[i] -= Time.deltaTime * speed;
            if (xPositions[i] < -50)
                ResetPosRnd(i);

            if (cubes[i].tag == "PilleroEaten")
                cubes[i].GetComponent<MeshRenderer>().enabled = false;

            cubes[i].transform.position = new Vector3(xPositions[i], cubes[0].transform.position.y, cubes[0].transform.position.z);
        }
    }

    private void ResetPosRnd(int i)
    {
        xPositions[i] = OrgPositions;
        cubes[i].tag = "Pillero";
        cubes[i].GetComponent<MeshRenderer>().enabled = true;

        float scale = 1;
        // Random.Range with integer arguments excludes the upper bound and returns 4 or 5, so with
        // rndSize 5 about half of the wraps get double size.
        if (rndSize == Random.Range(4, 6))
            scale = 2;
        cubes[i].transform.localScale = new Vector3(scale, scale, scale);
    }
}
