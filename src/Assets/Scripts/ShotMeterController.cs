/*
 * Drives a horizontal shot meter: callers set the indicator's x position, and the meter judges a
 * shot by whether that position lies inside a fixed target zone. Start caches the child
 * transforms, the target's centre and half-width, then hides every sprite, so the meter stays
 * invisible until SetHidden(false) is called. Each SetIndicatorX call also recolours the target:
 * orange on a hit, white otherwise, or cycling colours while streak mode is on. ShowFake turns on
 * an extra sprite, and every SetHidden call turns it off again.
 */
using UnityEngine;



public class ShotMeterController : MonoBehaviour 
{

    private float targetX;
    private float targetHalfWidth;
    Transform mIndicator;
	Transform target;
    Transform bg;
	Transform targetbg;
    SpriteRenderer fakeSprite;

    bool streakMode;
  	// Use this for initialization
  	void Start () 
    {
        // These lookups must finish before the SetHidden(true) call at the end of Start, which
        // uses all of them.
        mIndicator = transform.FindChild("Indicator");
        target = transform.FindChild("Target");
		targetbg = GameObject.Find("TargetBG").transform;
        bg = transform.Find("bg");
        fakeSprite = transform.FindChild("FakeSprite").GetComponent<SpriteRenderer>();
        fakeSprite.enabled = false;
        // The sprite's local half-width is multiplied by the target's x scale. For example,
        // extents 0.5 with scale 2 gives 1.0. Both this value and targetX are captured once, so
        // later moves or rescales of the target are not reflected.
        targetHalfWidth = target.GetComponent<SpriteRenderer>().sprite.bounds.extents.x * target.transform.localScale.x;
        targetX = target.transform.position.x;
        streakMode = false;
        SetHidden(true);
  	}

  	// Update is called once per frame
  	void Update () 
  	{

  	}

    public void SetIndicatorX(float xPos)
    {
        var pos = mIndicator.position;
        pos.x = xPos;
        mIndicator.position = pos;

        if(getIsShotSuccessful())
        {
            target.GetComponent<SpriteRenderer>().color = new Color(0.9f, 0.331f, 0.0f);
        }
        else if (!streakMode)
        {
            target.GetComponent<SpriteRenderer>().color = Color.white;
        }
        else
        {
            // The three channels are cosines 2π/3 apart at 25 rad/s, so red, green and blue peak
            // in turn. Adding onFactor moves each channel to [-0.3, 1.7], and (v + 1) / 2 then
            // maps it to [0.35, 1.35].
            float speed = 25.0f;
            float onFactor = 0.7f;

            float v1 = Mathf.Cos(Time.realtimeSinceStartup * speed) + onFactor;
            float v2 = Mathf.Cos(Time.realtimeSinceStartup * speed + 2.0f * Mathf.PI / 3.0f) + onFactor;
            float v3 = Mathf.Cos(Time.realtimeSinceStartup * speed + 4.0f * Mathf.PI / 3.0f) + onFactor;

            v1 = (v1 + 1.0f) / 2.0f;
            v2 = (v2 + 1.0f) / 2.0f;
            v3 = (v3 + 1.0f) / 2.0f;

            target.GetComponent<SpriteRenderer>().color = new Color(v1, v2, v3);
        }
    }

    public bool getIsShotSuccessful()
    {
        // A hit needs strict inclusion. With targetX 0 and half-width 1, an indicator at 0.99 hits
        // and one at exactly 1.0 misses.
        return Mathf.Abs(mIndicator.position.x - targetX) < targetHalfWidth;
    }

    public void SetHidden(bool hidden)
    {
        mIndicator.GetComponent<SpriteRenderer>().enabled = !hidden;
        target.GetComponent<SpriteRenderer>().enabled = !hidden;
		targetbg.GetComponent<SpriteRenderer>().enabled = !hidden;
        bg.GetComponent<SpriteRenderer>().enabled = !hidden;
        fakeSprite.enabled = false;
    }

    public void ShowFake()
    {
        fakeSprite.enabled = true;   
    }

    public float GetIndicatorX()
    {
        return mIndicator.position.x;
    }

    public void SetIsInStreakMode(bool isStreak)
    {
        streakMode = isStreak;
    }

}
