/*
 * Shows a praise animation by type for one second, counting it down in Update and hiding its
 * object when it expires, while holding this object's world rotation at its value from Awake.
 */
using System;
using UnityEngine;

public class Praiser : MonoBehaviour
{
    [Serializable]
    public class Praise
    {
        public Animator praiseAnimator;
        [HideInInspector]
        public float timer;
        public PraiseType type;
    }
    
    public Praise[] Praises;
    
    private Quaternion startRotation;

    void Awake()
    {
        startRotation = transform.rotation;
    }

    void Update()
    {
        // Setting the saved rotation every frame undoes any rotation inherited from a parent.
        transform.rotation = startRotation;

        for (int i = 0; i < Praises.Length; i++)
        {
            if(Praises[i].timer > 0)
            {
                Praises[i].timer -= Time.deltaTime;
                if (Praises[i].timer <= 0)
                {
                    Praises[i].praiseAnimator.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only the first entry with the given type is used, and if it is still showing its timer is
    /// not restarted.
    /// </summary>
    public void EnablePraises(PraiseType type)
    {
        for (int i = 0; i < Praises.Length; i++)
        {
            if(Praises[i].type == type)
            {
                if (Praises[i].timer <= 0)
                {
                    Praises[i].timer = 1;
                    Praises[i].praiseAnimator.gameObject.SetActive(true);
                }

                return;
            }
        }
    }
}
