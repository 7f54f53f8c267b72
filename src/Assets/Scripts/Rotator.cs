/*
 * Wobbles this object about its z axis as a decaying sine. Start(mag, dec, freq) sets the
 * amplitude in degrees, its loss per second and the frequency in radians per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    float magnitude;
    float decay;
    float timer;
    float frequency;

    // Use this for initialization
    void Start()
    {
        magnitude = 0.0f;
        timer = 0.0f;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Clamped at zero, so with 30 and a decay of 40 the motion stops after 0.75 s.
        magnitude = magnitude - (decay * Time.deltaTime);
        magnitude = Mathf.Max(0.0f, magnitude);

        float rotation = Mathf.Sin(timer * frequency) * magnitude;
        Vector3 rv = transform.localEulerAngles;
        rv.z = rotation;

        transform.localEulerAngles = rv;
    }

    public void Start(float mag, float dec, float freq)
    {
        magnitude = mag;
        decay = dec;
        timer = 0.0f;
        frequency = freq;
    }

}
