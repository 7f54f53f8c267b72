using UnityEngine;

public class BallCraterController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<SpriteAnimator>().Play("groundshatter_", false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
