/*
 * Acts as the hoop trigger. While a descending ball overlaps it, the ball's horizontal speed is
 * forced to 1.5 and its animation paused, and entering while falling counts as a basket. OnBasket
 * awards the ball's shot value to the last shooter's playerIndex, reports success to the shooter
 * and failure to the other player, and disables this collider. Update re-enables the collider once
 * the ball's time since basket passes 3 seconds.
 */
using UnityEngine;

public class BasketSensorController : MonoBehaviour {
	private SpriteAnimator basketSprite;
	private GameObject ball;

	// Use this for initialization
	void Start () {
		basketSprite = transform.parent.FindChild ("Sprite").GetComponent<SpriteAnimator> ();
		ball = GameObject.Find ("Ball");
	}
	
	// Update is called once per frame
	void Update () {
		if(GetComponent<BoxCollider2D>().enabled == false && ball.GetComponent<BallController>().GetTimeSinceBasket() > 3){
			GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		DoBallControl (other);

		if (other.attachedRigidbody.velocity.y < 0) {
			OnBasket(); 
		}
	}

	void OnTriggerStay2D(Collider2D other){
		DoBallControl (other);
	}

	public void OnBasket(){
		basketSprite.Play ("basket_", false);

		BallController ballControl = ball.GetComponent<BallController> ();
		GameObject scorer = ballControl.GetLastShooter ();

		//add score
		ScoreBoardController scoreBoard = GameObject.Find ("ScoreBoard").GetComponent<ScoreBoardController> ();
		scoreBoard.DoScoreDelta(scorer.GetComponent<PlayerController> ().playerIndex, ballControl.GetShotValue());

		ballControl.OnBasket ();
		scorer.GetComponent<PlayerController> ().OnShotSuccess ();

		GameObject opponent;
		// The opponent is chosen purely by object name: a scorer named "Player" faces "Player2",
		// and every other scorer faces "Player".
		if (scorer.name == "Player") {
			opponent = GameObject.Find ("Player2");
		} else {
			opponent = GameObject.Find ("Player");
		}
		opponent.GetComponent<PlayerController> ().OnShotFail ();

		// Prevents a second score during the same drop. Because ballControl.OnBasket just reset
		// the ball's timer, Update keeps it off for 3 seconds.
		GetComponent<BoxCollider2D>().enabled = false;
	}

	public void OnPointStart(){
		GetComponent<BoxCollider2D>().enabled = false;
	}

	private void DoBallControl(Collider2D other){
		if (other.attachedRigidbody.velocity.y < 0) {
			other.attachedRigidbody.velocity = new Vector2 (1.5f, other.attachedRigidbody.velocity.y);
			other.GetComponent<SpriteAnimator>().SetPaused(true);
		}
	}
}
