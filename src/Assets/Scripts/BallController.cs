/*
 * Tracks the ball each frame and reacts to its flight. A fast downward pass through the rim's
 * height triggers a basket through the basket sensor. A steep fall switches to a flaming
 * animation, and the bounce that follows halves the speed, snaps the ball to the ground and spawns
 * a crater. OnShot records the shooter, which the sensor later reads along with the shot value to
 * award points. OnBasket starts a timer that steers the ball back toward the offence start and
 * then re-enables player contact.
 */
using UnityEngine;

public class BallController : MonoBehaviour {
	public GameObject ballCraterPrefab;

	private int shotValue;
	private bool isShot;
	private Rigidbody2D mBody;
	private bool wasAboveRim;
	private Transform rim;
	private GameObject lastShooter;
	private float timeSinceBasket;
	private bool isSensor;

	private bool onFire;

	private SpriteAnimator mAnimator;

	// Use this for initialization
	void Start () {
		shotValue = 2;
		mBody = transform.GetComponent<Rigidbody2D> ();
		wasAboveRim = false;
		rim = GameObject.Find ("Rim").transform;
		mAnimator = transform.GetComponent<SpriteAnimator> ();

		onFire = false;

		mAnimator.Play ("ball_", true);
	}
	
	// Update is called once per frame
	void Update () {
		// Compared with wasAboveRim, this catches only the single frame where the ball crosses the
		// rim height from above to below.
		bool isAboveRim = transform.position.y > rim.position.y;

		if (wasAboveRim && !isAboveRim) {
			//if we passed through the rim moving downwards we should try to score
			if(mBody.velocity.y < -40){
				GameObject.Find ("BasketSensor").GetComponent<BasketSensorController> ().OnBasket ();
			}
		}

		// The onFire guard makes this fire once per fall. Rotation is frozen so the flame sprite's
		// angle is driven only by the tilt set in the else branch below.
		if (mBody.velocity.y < -20 && !onFire) {
			print ("On Fire!");
			mAnimator.Play ("ballheatup_", true);
			mAnimator.QueueAnimation("ballonfire_", true);
			mBody.rotation = 0;
			mBody.freezeRotation = true;

			onFire = true;
		} else if (onFire) {
			// Upward velocity while on fire means the ball has bounced. For example, (4, 30)
			// becomes (2, 15) before the ball is snapped 0.75 above the ground's y.
			if(mBody.velocity.y > 0){
				mBody.velocity = mBody.velocity/2;

				mAnimator.Play("ball_", true);
				mBody.freezeRotation = false;
				onFire = false;

				transform.position = new Vector3(transform.position.x, GameObject.Find("Ground").transform.position.y + 0.5f + 0.25f, transform.position.z);

				Instantiate(ballCraterPrefab).transform.position = transform.position + new Vector3(0f, 0.5f, 0f);
			} else {
				// Vector2.Angle is unsigned (0 to 180), so this is the tilt away from straight
				// down regardless of side.
				mBody.rotation = Vector2.Angle(mBody.velocity, Vector2.down);
			}
		}

		// Must come after the rim check so the next frame compares against this frame's position.
		wasAboveRim = isAboveRim;

		if (isShot) {
			if(mBody.velocity.y < 0){
				isShot = false;
			}
		}

		timeSinceBasket += Time.deltaTime;

		// The 2.3 s branch is tested first. Between 2 and 2.3 s the velocity is overwritten every
		// frame with speed 20 toward OffenceStart, then contact is restored.
		if (isSensor && timeSinceBasket > 2.3) {
			isSensor = false;
			transform.FindChild("PlayerSensor").GetComponent<CircleCollider2D>().enabled = true;

			
		} 
		else if (isSensor && timeSinceBasket > 2f) {
			Vector3 targetPos = GameObject.Find("OffenceStart").transform.position;
			Vector2 targetSlope = new Vector2(targetPos.x - transform.position.x, targetPos.y - transform.position.y);
			mBody.velocity = targetSlope.normalized * 20f;
		}
	}
	
	public void OnShot(GameObject shooter){
		isShot = true;
		lastShooter = shooter;
	}

	public GameObject GetLastShooter(){
		return lastShooter;
	}

	public void SetLastShooter(GameObject last){
		lastShooter = last;
	}

	public bool GetIsShot(){
		return isShot;
	}

	public void OnBasket(){
		timeSinceBasket = 0;
		isSensor = true;
		transform.FindChild("PlayerSensor").GetComponent<CircleCollider2D>().enabled = false;
	}

	public float GetTimeSinceBasket(){
		return timeSinceBasket;
	}

	public void SetShotValue(int value){
		shotValue = value;
	}

	public int GetShotValue(){
		return shotValue;
	}
}
