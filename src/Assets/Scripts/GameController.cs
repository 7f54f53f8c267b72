using UnityEngine;

public class GameController : MonoBehaviour {
	private int p1Score;
	private int p2Score;

	// Use this for initialization
	void Start () {
		p1Score = 0;
		p2Score = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
