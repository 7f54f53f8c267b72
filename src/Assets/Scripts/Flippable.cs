/*
 * Mirrors the object horizontally by the sign of localScale.x. CheckFlip flips only when a nonzero
 * direction disagrees with the current facing, and GetFacingX reports the facing as 1 or -1.
 */
using UnityEngine;

public class Flippable : MonoBehaviour {
	private bool facingRight;

	// Use this for initialization
	void Start () {
		facingRight = true;
	}
	
	public void CheckFlip(float dir){
		if (dir > 0 && !facingRight) {
			Flip();	
		} else if (dir < 0 && facingRight) {
			Flip();	
		}
	}
	
	public void Flip(){
		facingRight = !facingRight;
		
		int flipper = -1;
		if(facingRight) {
			flipper = 1;
		}
		
		// Abs keeps the scale's magnitude whatever its previous sign.
		transform.localScale = new Vector3 (Mathf.Abs(transform.localScale.x)*flipper, transform.localScale.y, transform.localScale.z);
	}
	
	public int GetFacingX(){
		if(facingRight){
			return 1;
		}
		return -1;
	}
}
