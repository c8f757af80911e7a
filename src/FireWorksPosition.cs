/*
 * Each time the object is enabled, places it at a random point inside the box between MinValues
 * and Maxvalues, can give it a random uniform scale, and gives the particles a random color.
 */
using UnityEngine;

public class FireWorksPosition : MonoBehaviour
{
    public Vector3 MinValues;
    public Vector3 Maxvalues;
    public float MaxScale,MinScale;
    public float delayrandom = 1;
    float randomScale ;
    public bool randomizeScale;
    public ParticleSystem particles;
    ParticleSystem.MainModule particleMain ;

    Vector3 NewPosition ;

    void OnEnable()
    {
        Randomize();
    }

    void Randomize()
    {
        NewPosition = new Vector3(Random.Range(MinValues.x, Maxvalues.x), Random.Range(MinValues.y, Maxvalues.y), Random.Range(MinValues.z, Maxvalues.z));
        transform.position = NewPosition;
        if (randomizeScale)
        {
            randomScale = Random.Range(MinScale, MaxScale);
            transform.localScale = new Vector3(randomScale, randomScale, randomScale);
        }        
        particleMain = particles.main;
        // One random delay drives both the sound and the particle start so that they begin
        // together; the sound's volume is 0.3 times randomScale.
        float randomDelay = Random.Range(0, delayrandom);
        AudioController.Instance.PlayDelayed(AudioTag.AudioTagEffect.FireWorks, randomDelay, 0.3f * randomScale);
        particleMain.startDelay = randomDelay;
        particleMain.startColor = Random.ColorHSV(0, 1);
    }
}
