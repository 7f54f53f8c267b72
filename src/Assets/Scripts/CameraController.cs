/*
 * Moves the camera vertically to follow either the ball or a player, keeping the y offset captured
 * when following began and capping height at maxY. If the follow position would fall below minY
 * (left at its default 0), following stops and the camera returns to x 0, y 0. The follow branches
 * are exclusive, with the ball taking priority.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	private GameObject ball;

	private float minY;
	private float maxY = 70f;

	private bool followBall;
	private bool followPlayer;

	private float ballOffset;
	private float playerOffset;

	private Transform player;

	private Shake mShake;

	// Use this for initialization
	void Start () {
		ball = GameObject.Find ("Ball");
		followBall = false;
		followPlayer = false;

		mShake = transform.GetComponent<Shake> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (followBall) {
			Vector3 newCameraPos = transform.position;
			// Example: ball at y 10 with camera at 0 gives offset 10. A ball at 50 puts the camera
			// at 40, and a ball at 90 is capped at 70.
			newCameraPos.y = ball.transform.position.y - ballOffset;
			newCameraPos.y = Mathf.Min(newCameraPos.y, maxY);	

			if(newCameraPos.y < minY){
				newCameraPos.y = minY;
				SetShouldFollowBall(false);
				newCameraPos = new Vector3(0,0,transform.position.z);
			}

			transform.position = newCameraPos;
		} else if (followPlayer) {
			Vector3 newCameraPos = transform.position;
			newCameraPos.y = player.transform.position.y - playerOffset;
			newCameraPos.y = Mathf.Min(newCameraPos.y, maxY);		

			if(newCameraPos.y < minY){
				newCameraPos.y = minY;
				SetShouldFollowPlayer(false);
				newCameraPos = new Vector3(0,0,transform.position.z);
			}

			transform.position = newCameraPos;
		}
	}

	/// <summary>
	/// Acts only on a change of state, so repeated calls do not re-capture the offset mid-follow.
	/// </summary>
	public void SetShouldFollowBall(bool follow){
		if (follow != followBall) {
			followBall = follow;
			if (follow) {
				ballOffset = ball.transform.position.y - transform.position.y;
			} else {
				transform.position = new Vector3(0,0,transform.position.z);
			}
		}
	}

	public void SetShouldFollowPlayer(bool follow, Transform plyr = null){
		if (follow != followPlayer) {
			followPlayer = follow;
			// Overwritten even when stopping, where the default leaves it null.
			player = plyr;
			if(follow) {
				playerOffset = player.position.y - transform.position.y;
			} else {
				transform.position = new Vector3(0,0,transform.position.z);
			}
		}
	}
}
