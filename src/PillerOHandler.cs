/*
 * Spawns a pool of pillero objects at start and launches them one at a time from this object's
 * position on a timer. Update counts the timer down and calls ShootPillero, which shows the next
 * pooled object at a random size. After the last one, the index wraps to zero and the launch speed
 * rises by 5.
 */
using System.Collections.Generic;
using UnityEngine;

public class PillerOHandler : MonoBehaviour
{
    public GameObject pillero;
    public int howManyCubes = 5;
    public float timeBetween = 1f;
    public float pilleroSpeed = 40f;
    public List<GameObject> pilleroList;
    List<EatCubeMove> pilleroScript;
    bool shooting;
    float timer;
    int pilleroNumber;

    void Start ()
    {
        timer = timeBetween;
        pilleroList = new List<GameObject>();
        pilleroScript = new List<EatCubeMove>();

        // The pool size is read from howManyCubes once, here. pilleroList and pilleroScript share
        // indices, so entry i of each belongs to the same object.
        for (int i = 0; i < howManyCubes; i++)
        {
            pilleroList.Add(Instantiate(pillero));
            pilleroList[i].transform.SetParent(transform);
            pilleroList[i].transform.position = transform.position;
            pilleroScript.Add(pilleroList[i].GetComponent<EatCubeMove>());
            pilleroScript[i].speed = pilleroSpeed;
            pilleroList[i].SetActive(false);
        }
    }

    void Update ()
    {
        timer -= Time.deltaTime;

        if (timer < 0 && !shooting)
        {
            ShootPillero();
        }
    }

    void ShootPillero()
    {
        if (pilleroNumber < howManyCubes)
        {
            shooting = true;
            pilleroScript[pilleroNumber].ResetPos (new Vector3(transform.position.x, transform.position.y, transform.position.z));
            pilleroScript[pilleroNumber].speed = pilleroSpeed;
            pilleroList[pilleroNumber].SetActive(true);
            rndSize(pilleroNumber);
            pilleroNumber++;
            timer = timeBetween;
            shooting = false;
        }
        else
        {
            // The timer is not rearmed here, so the next frame launches index 0 at once, and at 45
            // if the speed was 40.
            pilleroNumber = 0;
            pilleroSpeed += 5;
        }
    }
    void rndSize(int number)
    {
        // The int upper bound is excluded, so the scale is 1, 2 or 3.
        int i = Random.Range(1, 4);
        pilleroList[number].transform.localScale = new Vector3(i, i, i);
    }
}
