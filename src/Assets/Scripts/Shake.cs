/*
 * Produces a decaying wobble offset. addShake raises an intensity that FixedUpdate lowers by 0.01
 * per physics step, down to zero, while m_timer counts steps. The getShake methods sum four sines
 * of that counter scaled by the intensity, with a phase offset of 1 separating y from x.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{
    private float m_shakeAmount;
    private float m_shakeDecay;
    private int m_timer;

    // Use this for initialization
    void Start()
    {
        reset();
        m_timer = 0;
        m_shakeDecay = 0.01f;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        m_timer++;

        if (m_shakeAmount > 0)
        {
            // For example, an intensity of 0.5 lasts 50 fixed steps.
            m_shakeAmount -= m_shakeDecay;
        }

        if (m_shakeAmount < 0)
        {
            m_shakeAmount = 0;
        }
    }

    public void addShake(float _amount)
    {
        m_shakeAmount += _amount;
    }

    public void reset()
    {
        m_shakeAmount = 0;
    }

    private float shakeComponent(float _offset, float _intensity)
    {
        float r = 0;

        if (_intensity <= 0)
        {
            return 0;
        }

        // Four terms at a quarter weight each keep the result within plus or minus the intensity.
        r += Mathf.Sin(_offset + (m_timer * 1.3f)) * 0.25f * _intensity;
        r += Mathf.Sin(_offset + (m_timer * 0.9f)) * 0.25f * _intensity;
        r += Mathf.Sin(_offset + (m_timer * 0.7f)) * 0.25f * _intensity;
        r += Mathf.Sin(_offset + (m_timer * 2.4f)) * 0.25f * _intensity;

        return r;
    }

    public float getShake()
    {
        return shakeComponent(0, m_shakeAmount);
    }

    public Vector2 getShake2()
    {
        float x = shakeComponent(0, m_shakeAmount);
        float y = shakeComponent(1, m_shakeAmount);

        return new Vector2(x, y);
    }

    public Vector3 getShake3()
    {
        float x = shakeComponent(0, m_shakeAmount);
        float y = shakeComponent(1, m_shakeAmount);

        return new Vector3(x, y, 0);
    }
}
