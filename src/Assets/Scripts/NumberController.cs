/*
 * Shows a two-digit number with two child sprites, taking each digit's sprite from frames of the
 * animation named animName. SetNumber needs Start to have run so the renderers and animator are
 * cached.
 */
using UnityEngine;

public class NumberController : MonoBehaviour {

	public string animName;
	private SpriteRenderer tens;
	private SpriteRenderer ones;
	private SpriteAnimator mAnimator;

	// Use this for initialization
	void Start () {
		mAnimator = GetComponent<SpriteAnimator> ();

		tens = transform.FindChild ("10").GetComponent<SpriteRenderer> ();
		ones = transform.FindChild ("1").GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetNumber(int num){
		// For 47 this gives frames 4 and 7. For 123 the tens frame index would be 12.
		int tensValue = num / 10;
		int onesValue = num % 10;

		tens.sprite = mAnimator.GetFrameSprite (animName, tensValue);
		ones.sprite = mAnimator.GetFrameSprite (animName, onesValue);
	}
}
