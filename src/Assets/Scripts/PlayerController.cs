/*
 * Drives one player of a two-player basketball game as a state machine built from coroutines. Each
 * State value names a private method of the same name plus "State". NextState resets the shared
 * stateTimer, finds that method by reflection and starts it. Each routine loops while the state
 * field keeps its value, then calls NextState as its last step, so routines hand control to one
 * another. Input comes from axis and button names suffixed with playerIndex. Possession lives in
 * mHasBall and changes through SetHasBall and ReleaseBall, which reparent, hide or throw the
 * shared Ball object; OnShotSuccess and OnShotFail send the player to a start position through
 * RunToTarget.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Reflection;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Every value must match a coroutine called value + "State", because NextState looks the
    /// method up by that string; renaming one side alone makes the lookup return null.
    /// </summary>
    enum State
    {
        Idle,
        ShootHold,
        FakeShootHold,
        FakeFail,
        FakeSuccess,
        ShootRelease,
        Run,
        Block,
        RunToTarget,
        Dunk
    };

	public float runSpeed = 5.0f;
	/// <summary>
	/// Starting speed, in units per second, at which the shot-meter indicator moves away from the
	/// player while a shot or fake is held.
	/// </summary>
	public float shotRangeSpeed = 4.0f;
	/// <summary>
	/// Added to the indicator's speed each second of holding, so the indicator speeds up the longer
	/// the button is held.
	/// </summary>
	public float shotRangeAcceleration = 10.0f;
	public float jumpSpeed;
    public GameObject ballPrefab;
    /// <summary>
    /// Appended to input axis and button names and passed to the scoreboard to read this player's
    /// scoring streak.
    /// </summary>
    public int playerIndex;

    private AudioClip bounceAudio;
    private AudioSource mAudioSource;
    /// <summary>
    /// Seconds since the current state began. NextState sets it to 0 and Update advances it; a zero
    /// value marks a routine's first pass.
    /// </summary>
    private float stateTimer;
    private IEnumerator mStateRoutine;
    private SpriteAnimator mAnimator;
	private Rigidbody2D mBody;
    private Flippable mFlippable;
    private ShotMeterController mShotMeter;
    /// <summary>
    /// True while this player carries the ball; change it only through SetHasBall so the layer and
    /// the ball's sensor stay in step.
    /// </summary>
    private bool mHasBall;
    private GameObject basketTarget;
    private string controlPostfix;
    private GameObject ball;
    /// <summary>
    /// Copy of mHasBall taken in LateUpdate, so during a frame it holds the previous frame's value.
    /// </summary>
    private bool mHadBall;
	private BoxCollider2D mblockCollider;
    /// <summary>
    /// Destination for RunToTargetState; RunToOffenceStart and RunToDefenceStart set it just before
    /// they switch state.
    /// </summary>
    private Vector3 runTarget;
    private Transform dunkLine;
    /// <summary>
    /// Local offset of the BallLaunchPos child, added to the player's position wherever a shot
    /// leaves the hand.
    /// </summary>
    private Vector3 shotOffset;
    /// <summary>
    /// When true, a made shot sends this player to OffenceStart and a missed one to DefenceStart;
    /// when false, the mapping is reversed.
    /// </summary>
    private bool winnersBall;

    private State state;

    // Use this for initialization
	void Start ()
    {
		// Scene objects are found by fixed names; GameObject.Find returns null when no object has
		// the name, so a renamed object makes the GetComponent call that follows it throw.
		mAnimator = GetComponent<SpriteAnimator> ();
		mBody = GetComponent<Rigidbody2D> ();
        mFlippable = GetComponent<Flippable>();
        mShotMeter = GameObject.Find("ShotMeter").GetComponent<ShotMeterController>();
		mblockCollider = transform.FindChild ("BlockCollider").GetComponent<BoxCollider2D> ();
        dunkLine = GameObject.Find("DunkLine").transform;
        basketTarget = GameObject.Find("BasketTarget");
        ball = GameObject.Find("Ball");

        // For example, playerIndex 2 reads "Horizontal2", "Shoot2", "FakeShoot2" and "Block2".
        controlPostfix = playerIndex.ToString();

        mAudioSource = transform.GetComponent<AudioSource>();
        shotOffset = transform.FindChild("BallLaunchPos").transform.localPosition;

        state = State.Idle;

        // StartCoroutine runs IdleState up to its first yield at once, before the lines below run.
        NextState(); 

        bounceAudio = Resources.Load("Audio/Bounce") as AudioClip;
        mHasBall = false;
        mHadBall = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        stateTimer += Time.deltaTime;

        // RunToTargetState sets the facing itself, so automatic facing is skipped in that state.
        if (state != State.RunToTarget)
        {
            if (mHasBall == false && state != State.FakeSuccess)
            {
                // The player faces the ball only when it is more than 0.25 units away
                // horizontally, so small offsets while overlapping it cause no flip.
                if (Mathf.Abs(ball.transform.position.x - transform.position.x) > 0.25f)
                {
                    FaceBall();
                }
            }
            else
            {
                // With the ball, or while sliding in a fake, CheckFlip gets a fixed positive
                // difference, as if the target lay to the right.
                mFlippable.CheckFlip(1.0f);
            }
        }

        // Without the ball and not blocking, the layer depends on the opponent's side:
        // PlayerPassThrough when the opponent is to the right, Player otherwise.
        if (mHasBall == false && state != State.Block)
        {
        	GameObject otherPlayer = GetOtherPlayer();
        	if (otherPlayer.transform.position.x > transform.position.x)
            {
	        	gameObject.layer = LayerMask.NameToLayer("PlayerPassThrough");
        	}
            else
            {
	        	gameObject.layer = LayerMask.NameToLayer("Player");
            }
        }
        else if (mHasBall == true)
        {
            // A carried ball is moved onto the player each frame.
            ball.transform.position = transform.position;
        }

        // R reloads the active scene to restart; Escape quits the application.
        if (Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void LateUpdate()
    {
        mHadBall = mHasBall;
    }

    /// <summary>
    /// Plays the attacking or defending idle animation by possession and swaps it if possession
    /// changes mid-state, for example when a rebound is caught.
    /// </summary>
    IEnumerator IdleState()
    {
        if (mHasBall == true)
        {
            mAnimator.Play("a_idle_");
        }
        else
        {
            mAnimator.Play("d_idle_");
        }

        int lastFrame = 0;
        while (state == State.Idle)
        {
            int frame = mAnimator.GetCurrentFrameIndex();

            if (mHasBall == true && mAnimator.GetCurrentAnimation() == "d_idle_")
            {
                mAnimator.Play("a_idle_");
            }
            else if (mHasBall == false && mAnimator.GetCurrentAnimation() == "a_idle_")
            {
                mAnimator.Play("d_idle_");
            }

        	mBody.velocity = Vector2.zero;

            float move = Input.GetAxis("Horizontal" + controlPostfix);
            // Because && short-circuits, CheckBlock is polled only when CheckShoot returned false.
            // Either check can set the state itself; Run is chosen only when neither claimed a
            // press and there is horizontal input.
            if (CheckShoot() == false && CheckBlock() == false && Mathf.Abs(move) > 0)
            {
                state = State.Run;
            }

            // The routine yields only while still Idle, so a state change leaves the loop in the
            // same frame and the next routine starts without a one-frame gap.
            if (state == State.Idle)
            {
                yield return 0;
            }

            lastFrame = frame;
        }

        NextState();
    }

	/// <summary>
	/// Reaches for a block on the PlayerBlocking layer with the block collider on, then returns to
	/// Idle after one full loop of the reach animation.
	/// </summary>
	IEnumerator BlockState()
    {
    	gameObject.layer = LayerMask.NameToLayer("PlayerBlocking");
        mAnimator.Play("d_reach_");
		mblockCollider.enabled = true;

        bool hadBall = false;

		float move = Input.GetAxis ("Horizontal" + controlPostfix);
		// Horizontal speed is fixed once at the start. Any nonzero input becomes full runSpeed in
		// its sign; for example, an axis of 0.3 gives +runSpeed. That velocity is reapplied every
		// frame, so the block keeps its momentum.
		if (Mathf.Abs (move) > 0f)
		{
			move = Mathf.Sign (move);
			mBody.velocity = new Vector2 (move * runSpeed, mBody.velocity.y);
		}
		else
		{
			mBody.velocity = Vector2.zero;
		}
		Vector2 blockVel = mBody.velocity;

		while (state == State.Block)
        {
            if (mHasBall == true && hadBall == false)
            {
                // Special case for going from blocking without the ball to blocking with just having got the ball
                mAnimator.Swap("d_reachwithball_");
                hadBall = true;
            }

            if (mAnimator.GetDidLoop() == true)
            {
                state = State.Idle;
            }

			mBody.velocity = blockVel;

            if (state == State.Block)
            {
                yield return 0;
            }
        }

    	// If the ball was caught during the block, SetHasBall has already set the PlayerOffense
    	// layer, so the layer is reset only without the ball.
    	if (mHasBall == false)
        {
	    	gameObject.layer = LayerMask.NameToLayer("Player");
        }

        mblockCollider.enabled = false;

		NextState ();
    }

    IEnumerator RunState()
    {
        if (mHasBall == true)
        {
            mAnimator.Play("a_walk_");
        }
        else
        {
            mAnimator.Play("d_walk_");
        }

        while (state == State.Run)
        {
	        float move = Input.GetAxis ("Horizontal" + controlPostfix);

            // On the first pass, when stateTimer is zero, the shoot and block checks are skipped
            // and movement applies at once. After that, movement applies only when neither check
            // started a new state.
            if ((stateTimer == 0) || (CheckShoot() == false && CheckBlock() == false))
            {
                if (mHasBall == true && mAnimator.GetCurrentAnimation() == "d_walk_")
                {
                    mAnimator.Play("a_walk_");
                }
                else if (mHasBall == false && mAnimator.GetCurrentAnimation() == "a_walk_")
                {
                    mAnimator.Play("d_walk_");
                }

                if (mHasBall == true)
                {
                    ball.transform.localPosition = Vector3.zero;
                }

                // Analog input is rounded to full speed. Zero input switches to Idle; move stays
                // 0, so the velocity line below stops horizontal motion.
                if (Mathf.Abs (move) > 0f)
                {
                    move = Mathf.Sign (move);
                }
                else
                {
                	// Use Idle state
                    state = State.Idle;
                }

		        mBody.velocity = new Vector2 (move * runSpeed, mBody.velocity.y);

            }

			if (state == State.Run)
            {
	            yield return 0;
	        }
        }

        NextState ();
    }

    /// <summary>
    /// Faces runTarget once, then runs at runSpeed until it overshoots. Each frame the sign of the
    /// velocity is compared with the sign of the remaining x distance; when they differ, the player
    /// turns around and idles. The routine then waits until a player holds the ball before it
    /// restarts a finished game or returns to Idle.
    /// </summary>
    IEnumerator RunToTargetState()
    {
        mAnimator.Play("d_walk_");
        mFlippable.CheckFlip(runTarget.x - transform.position.x);
        mBody.velocity = new Vector2(mFlippable.GetFacingX() * runSpeed, 0.0f);

        bool stopped = false;

        while (state == State.RunToTarget)
        {
            if (stopped == false)
            {
                mBody.velocity = new Vector2(mFlippable.GetFacingX() * runSpeed, 0.0f);

                if (Mathf.Sign(mBody.velocity.x) != Mathf.Sign(runTarget.x - transform.position.x))
                {
                    mFlippable.Flip();
                    mAnimator.Play("d_idle_");
                    stopped = true;
                }
            }
            else
            {
                mBody.velocity = new Vector2(0.0f, 0.0f);

                // A ball parented to an object named Player or Player2 means a player holds it
                // again.
                if (ball.transform.parent.name == "Player" || ball.transform.parent.name == "Player2")
                {
                    // If we're game over then load the scene otherwise go to idle
                    if (GameObject.Find("ScoreBoard").GetComponent<ScoreBoardController>().IsGameOver() == true)
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    else
                    {
                        state = State.Idle;
                    }
                }
            }

            // Unlike the other routines, this one yields even after the state changes, so the next
            // routine starts one frame later.
            yield return 0;
        }

        mBody.velocity = Vector2.zero;

        NextState();
    }

    /// <summary>
    /// Holds the jump shot with the body kinematic and the meter shown in streak mode when
    /// GetIsOnAStreak is true. The indicator moves out from the player with growing speed; with the
    /// defaults of 4 and 10, it is about 4·0.5 + ½·10·0.5² = 3.25 units ahead after half a second.
    /// </summary>
    IEnumerator ShootHoldState()
    {
        // Just to make sure
        Vector3 basketPos = basketTarget.transform.position;
        Vector3 shotPos = transform.position;

        float rangeSpeed = shotRangeSpeed;
        float shotDistance = 0.0f;

        mBody.velocity = Vector2.zero;
        mAnimator.Play("a_readytoshoot_", false);
        mShotMeter.SetHidden(false);
        mShotMeter.SetIsInStreakMode(GetIsOnAStreak());
        mBody.isKinematic = true;

        while (state == State.ShootHold)
        {
            // The shot releases when Shoot is let go or automatically after 1.3 seconds of
            // holding.
            if (Input.GetButtonUp("Shoot" + controlPostfix) || (stateTimer > 1.3f))
            {
                state = State.ShootRelease;
            }
            else
            {
                shotDistance += rangeSpeed * Time.deltaTime;
                rangeSpeed += shotRangeAcceleration * Time.deltaTime;
                mShotMeter.SetIndicatorX(transform.position.x + (shotDistance));
            }

            if (state == State.ShootHold)
            {
                yield return 0;
            }
        }

        // Physics resumes only after the loop ends; the meter stays visible because
        // ShootReleaseState reads its indicator and hides it later.
        mBody.isKinematic = false;

        NextState();
    }

    /// <summary>
    /// Works like ShootHoldState with the FakeShoot button, but on release the meter's success test
    /// picks FakeSuccess or FakeFail.
    /// </summary>
    IEnumerator FakeShootHoldState()
    {
        mBody.isKinematic = true;

        // Just to make sure
        Vector3 basketPos = basketTarget.transform.position;
        Vector3 shotPos = transform.position;

        float rangeSpeed = shotRangeSpeed;
        float shotDistance = 0.0f;

        mBody.velocity = Vector2.zero;
        mAnimator.Play("a_readytoshoot_", false);
        mShotMeter.SetHidden(false);
        mShotMeter.SetIsInStreakMode(GetIsOnAStreak());

        while (state == State.FakeShootHold)
        {
            if (Input.GetButtonUp("FakeShoot" + controlPostfix) || (stateTimer > 1.3f))
            {
                state = mShotMeter.getIsShotSuccessful() ? State.FakeSuccess : State.FakeFail;
            }
            else
            {
                shotDistance += rangeSpeed * Time.deltaTime;
                rangeSpeed += shotRangeAcceleration * Time.deltaTime;
                mShotMeter.SetIndicatorX(transform.position.x + (shotDistance));
            }

            if (state == State.FakeShootHold)
            {
                yield return 0;
            }
        }

        mBody.isKinematic = false;
        mShotMeter.ShowFake();
        NextState();
    }

    /// <summary>
    /// A failed fake stands the player still on the PlayerBlocking layer for one loop of the fail
    /// animation, then returns to Idle.
    /// </summary>
    IEnumerator FakeFailState()
    {
        gameObject.layer = LayerMask.NameToLayer("PlayerBlocking");

        mAnimator.Play("a_fakefail_");
        mBody.velocity = Vector2.zero;

        while (state == State.FakeFail)
        {
            if (mAnimator.GetDidLoop() == true)
            {
                state = State.Idle;
            }

            if (state == State.FakeFail)
            {
                yield return 0;
            }
        }

        NextState();
    }

    /// <summary>
    /// A successful fake slides the player at +runSpeed in x on the PlayerSliding layer until the
    /// fake animation loops once.
    /// </summary>
    IEnumerator FakeSuccessState()
    {
        gameObject.layer = LayerMask.NameToLayer("PlayerSliding");

        mAnimator.Play("a_fake_");

        Vector2 vel = new Vector2(runSpeed, 0.0f);
        mBody.velocity = Vector2.zero;

		GameObject otherPlayer = GetOtherPlayer();

        while (state == State.FakeSuccess)
        {
            if (mHasBall == true)
            {
                Vector3 toOther = (otherPlayer.transform.position) - transform.position;
                // The opponent counts as in reach when they are within half a unit to this
                // player's left. If they are not blocking, the ball is dropped with no velocity at
                // 0.5 left of and 2 below them and handed to them, and the animation swaps to its
                // no-ball version.
                if ((Mathf.Sign(toOther.x) == -1.0f) && (Mathf.Abs(toOther.x) < 0.5f))
                {
                    if (otherPlayer.GetComponent<PlayerController>().GetIsBlocking() == false)
                    {
                        ReleaseBall(otherPlayer.transform.position + new Vector3(-0.5f, -2.0f, 0.0f), Vector2.zero);
                        mAnimator.Swap("a_fakenoball_");
                        otherPlayer.GetComponent<PlayerController>().SetHasBall(true);
                    }
                }
            }

            mBody.velocity = vel;

            if (mAnimator.GetDidLoop() == true)
            {
                state = State.Idle;
            }

            if (state == State.FakeSuccess)
            {
                yield return 0;
            }
        }

        mBody.velocity = Vector2.zero;

        // Switches to PlayerOffense on leaving the state whether or not the ball was kept.
        gameObject.layer = LayerMask.NameToLayer("PlayerOffense");

        mShotMeter.SetHidden(true);

        NextState();
    }

    /// <summary>
    /// Runs the jump shot in two animation phases. When the start animation loops, the end
    /// animation plays and the ball is thrown once, guarded by hasShot. When the end animation
    /// loops, the player returns to Idle.
    /// </summary>
    IEnumerator ShootReleaseState()
    {
        mBody.isKinematic = true;

        bool hasShot = false;

        mAnimator.Play("a_jumpshootstart_");

        while (state == State.ShootRelease)
        {
            if (hasShot == false && mAnimator.GetDidLoop() == true)
            {
                mAnimator.Play("a_jumpshootend_");
                hasShot = true;

                Vector3 basketPos = basketTarget.transform.position;
                Vector3 shotPos = transform.position + shotOffset;

                bool moonShot = false;
                if (GetIsOnAStreak() == true)
                {
                    moonShot = true;
                }

                // A successful meter aims at the basket's x, as a moon shot when on a streak.
                // Otherwise the ball is aimed at wherever the indicator stopped, so it lands short
                // or long.
                if (mShotMeter.getIsShotSuccessful())
                {
                    Shoot(basketPos.x - shotPos.x, moonShot);
                }
                else
                {
                    float shotDistance = mShotMeter.GetIndicatorX() - shotPos.x;
                    Shoot(shotDistance, false);
                }
            }

            if (hasShot == true && mAnimator.GetDidLoop() == true)
            {
                state = State.Idle;
            }

            if (state == State.ShootRelease)
            {
                yield return 0;
            }
        }

        mBody.isKinematic = false;

        mShotMeter.SetHidden(true);

        NextState();
    }

    /// <summary>
    /// Launches the player in an arc to the DunkTarget x, using the same ballistic timing as Shoot.
    /// Past the apex and below DunkTarget, it slams the ball, hangs on the rim while the basket
    /// wobbles, and when the completion animation loops, runs to a start position.
    /// </summary>
    IEnumerator DunkState()
    {
        mAnimator.Play("a_dunkrise_");
        mAnimator.QueueAnimation("a_dunkloop_");

        float cachedGravityScale = mBody.gravityScale;

        Vector3 targetPos = GameObject.Find("DunkTarget").transform.position;
        Vector3 shotPos = transform.position;

        float xDistance = targetPos.x - shotPos.x;
        // Worked example: if Physics2D.gravity.y is -9.81 and gravityScale is 1, a 24 speed rises
        // for 24/9.81 ≈ 2.45 s to about 29.4 units above the start. The horizontal speed is then
        // chosen so the x distance is covered over that rise plus the fall to basket height.
        float gravity = Mathf.Abs(Physics2D.gravity.y) * GetComponent<Rigidbody2D>().gravityScale;
        float shotYSpeed = 24.0f;

        // On a streak the player launches at 78 instead of 24 and the camera follows the player;
        // otherwise player-following is turned off.
        bool goToSpace = GetIsOnAStreak();
        if (goToSpace)
        {
            shotYSpeed = 78.0f;
        }

        if (goToSpace == false)
        {
            Camera.main.transform.GetComponent<CameraController>().SetShouldFollowPlayer(false, null);
        }

        float riseTime = shotYSpeed / gravity;
        float maxHeight = shotPos.y + (shotYSpeed * riseTime) - (0.5f * gravity * Mathf.Pow(riseTime, 2.0f));
        float fallHeight = maxHeight - basketTarget.transform.position.y;
        float fallTime = Mathf.Sqrt((2.0f * fallHeight) / gravity);
        float totalTime = riseTime + fallTime;
        float xVel = xDistance / totalTime;
        
        // The player's own box collider stays off for the whole dunk and is restored after the
        // loop.
        GetComponent<BoxCollider2D>().enabled = false;
        mBody.velocity = new Vector2(xVel, shotYSpeed);
        bool rising = true;
        bool dunking = false;

        bool camFollowing = false;
        float groundY = -1.2f;

        ball.GetComponent<BallController>().SetLastShooter(gameObject);

        while (state == State.Dunk)
        {
            // The apex is detected as the first frame with a downward velocity.
            if ((mBody.velocity.y < 0) && (rising == true))
            {
                rising = false;
                mAnimator.Play("a_dunkapex_");
                mAnimator.QueueAnimation("a_dunkfall_");

            }

            if ((rising == false) && (dunking == false))
            {
                // The ball is released into basketTarget with a downward speed of 10, or 25 on a
                // streak. The player is then pinned at a fixed height, parented to Rim with
                // gravity off, so it moves with the wobbling rim.
                if (transform.position.y < targetPos.y)
                {
                    float releaseVel = -10.0f;
                    if (goToSpace)
                    {
                        releaseVel = -25.0f;
                    }
                    ReleaseBall(basketTarget.transform.position, new Vector2(0.0f, releaseVel));
                    mAnimator.Play("a_dunkcomplete_");
                    transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
                    mBody.velocity = Vector2.zero;
                    dunking = true;

                    // Rotator.Start takes magnitude, decay per second and frequency: the root
                    // starts at 6 degrees and settles in 1.2 s, and the basket starts at 30
                    // degrees and settles in 0.75 s.
                    GameObject.Find("BasketRoot").GetComponent<Rotator>().Start(6.0f, 5.0f, 10.0f);
                    GameObject.Find("Basket").GetComponent<Rotator>().Start(30.0f, 40.0f, 10.0f);

                    transform.position = new Vector3(transform.position.x, -1.21f, transform.position.z);
                    GetComponent<BoxCollider2D>().enabled = false;
                    transform.parent = GameObject.Find("Rim").transform;
                    mBody.gravityScale = 0;
                }
            }

            // Camera-following is turned on only after 0.025 s, once, and only on a streak.
            if ((goToSpace == true) && (camFollowing == false) && (stateTimer > 0.025f))
            {
                Camera.main.transform.GetComponent<CameraController>().SetShouldFollowPlayer(true, transform);
                camFollowing = true;
            }

            // OnShotSuccess does nothing during a dunk, so this branch is what sends the dunker to
            // a start position.
            if ((dunking == true) && mAnimator.GetDidLoop() == true)
            {
                if (winnersBall == true)
                {
                    RunToOffenceStart();
                }
                else
                {
                    RunToDefenceStart();
                }
            }

            if (mHasBall == true)
            {
                ball.transform.localPosition = Vector3.zero;
            }

            if (state == State.Dunk)
            {
                yield return 0;
            }
        }

        // Restores gravity and the collider, returns the player under Entities, stops
        // ball-following, and clears any tilt picked up while parented to the rotating rim.
        mBody.gravityScale = cachedGravityScale;
        transform.parent = GameObject.Find("Entities").transform; 
        Camera.main.transform.GetComponent<CameraController>().SetShouldFollowBall(false);
        GetComponent<BoxCollider2D>().enabled = true;

        transform.localEulerAngles = Vector3.zero;

        NextState();
    }

    /// <summary>
    /// Gives the ball a vertical speed of 10 + |xDistance|/6, or 53 for a moon shot, then picks a
    /// horizontal speed so the ball comes down to basket height at xDistance. Assuming an effective
    /// gravity of 10, xDistance 12 gives a speed of 12, a rise of 1.2 s to 7.2 units up; for a
    /// basket 3 units above the hand, the fall of 4.2 takes about 0.92 s, so xVel ≈ 12/2.12 ≈ 5.7.
    /// </summary>
    void Shoot(float xDistance, bool goToSpace)
    {

        // This should just give an approximation so we can see proper arcs

        Vector3 shotPos = transform.position + shotOffset;

        float gravity = Mathf.Abs(Physics2D.gravity.y) * GameObject.Find("Ball").GetComponent<Rigidbody2D>().gravityScale;
        float shotYSpeed = 10.0f + Mathf.Abs(xDistance / 6.0f);
        if (goToSpace)
        {
            shotYSpeed = 53.0f;
            Camera.main.transform.GetComponent<CameraController>().SetShouldFollowBall(true);
        }
        else
        {
            Camera.main.transform.GetComponent<CameraController>().SetShouldFollowBall(false);
        }
        float riseTime = shotYSpeed / gravity;
        float maxHeight = shotPos.y + (shotYSpeed * riseTime) - (0.5f * gravity * Mathf.Pow(riseTime, 2.0f));
        float fallHeight = maxHeight - basketTarget.transform.position.y;
        float fallTime = Mathf.Sqrt((2.0f * fallHeight) / gravity);
        float totalTime = riseTime + fallTime;
        float xVel = xDistance / totalTime;

        ReleaseBall(shotPos, new Vector2(xVel, shotYSpeed));
    }

    /// <summary>
    /// Every release, including the hand-off in FakeSuccessState, records a shot value and reports
    /// OnShot with this player, then clears possession through SetHasBall(false).
    /// </summary>
    void ReleaseBall(Vector3 pos, Vector2 vel)
    {
        // Throw the ball
        ball.transform.parent = GameObject.Find("Entities").transform;
        ball.transform.position = pos; 
        ball.GetComponent<Rigidbody2D>().isKinematic = false;

        Rigidbody2D ballBody = ball.GetComponent<Rigidbody2D>();

        ballBody.velocity = vel;
        // Spin in degrees per second.
        ballBody.angularVelocity = 500.0f;

        // Roll back its scaling from zero
        ball.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        ball.transform.localPosition = new Vector3(ball.transform.localPosition.x, ball.transform.localPosition.y, 0.0f);

        int shotValue = 2;
        // A release from left of ThreePointMarker is worth 3 points; anywhere else, 2.
        if (transform.position.x < GameObject.Find("ThreePointMarker").transform.position.x)
        {
            shotValue = 3;
        }

        ball.GetComponent<BallController>().SetShotValue(shotValue);
        ball.GetComponent<BallController>().OnShot(gameObject);

        SetHasBall(false);
    }

    /// <summary>
    /// Acts only with the ball and not on a state's first frame. Shoot returns true and picks Dunk
    /// when this player is right of the opponent, ShootHold otherwise. FakeShoot sets FakeShootHold
    /// but still returns false.
    /// </summary>
    bool CheckShoot()
    {
        if ((mHasBall == false) || (stateTimer == 0))
        {
            return false;
        }

        if (Input.GetButtonDown("Shoot" + controlPostfix))
        {
            if (transform.position.x > GetOtherPlayer().transform.position.x)
            {
                state = State.Dunk;
            }
            else
            {
                state = State.ShootHold;
            }
            return true;
        }

        if (Input.GetButtonDown("FakeShoot" + controlPostfix))
        {
            state = State.FakeShootHold;
        }

        return false;
    }

    /// <summary>
    /// Acts only without the ball and not on a state's first frame; a Block press sets Block and
    /// returns true.
    /// </summary>
    bool CheckBlock()
    {
        if ((mHasBall == true) || (stateTimer == 0))
        {
            return false;
        }

        if (Input.GetButtonDown("Block" + controlPostfix))
        {
            state = State.Block;
            return true;
        }

        return false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Stop the player from grabbing the ball when it's just balloon into the net
        // and after about 2 seconds has fallen back out
        if (Mathf.Abs(transform.position.x - basketTarget.transform.position.x) < 1.0f)
        {
            // Near the basket horizontally, colliders higher than one unit below the basket target
            // are ignored.
            if (other.transform.position.y > (basketTarget.transform.position.y - 1))
            {
                return;
            }
        }


        if (other.gameObject.layer == LayerMask.NameToLayer("BallSensor") && (mHasBall == false))
        {
            // A ball is catchable when it is not in flight as a shot, or at any time while
            // blocking, so a block can take a shot out of the air.
            bool ballAvailable = (ball.GetComponent<BallController>().GetIsShot() == false) || (state == State.Block);

            if (ballAvailable == true)
            {
                // Got the ball :-)
                SetHasBall(true);

                // Reset the ball
                ball.transform.parent = transform;
                ball.transform.localPosition = Vector3.zero;
                ball.GetComponent<Rigidbody2D>().isKinematic = true;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
    }

    /// <summary>
    /// Public so the opponent's successful fake can hand this player the ball. It keeps the
    /// possession flag, this player's layer, the ball's visibility and its PlayerSensor collider in
    /// step.
    /// </summary>
    public void SetHasBall(bool hasBall)
    {
        mHasBall = hasBall;

        if (hasBall == true)
        {
            // Update collision layer so we don't get ball re-entrant problems
            gameObject.layer = LayerMask.NameToLayer("PlayerOffense");

            // Hide the ball
            ball.GetComponent<SpriteRenderer>().enabled = false;

            // Disable the collider so we don't get any more OnTriggerEnters
            ball.transform.FindChild("PlayerSensor").GetComponent<CircleCollider2D>().enabled = false;

            // Parent to the player and start at zero
            ball.transform.parent = transform;
            ball.transform.localPosition = Vector3.zero;
            ball.GetComponent<Rigidbody2D>().isKinematic = true;
        }
        else
        {
            // Update collision layer so we don't get ball re-entrant problems
            gameObject.layer = LayerMask.NameToLayer("Player");

            // Show the ball
            ball.GetComponent<SpriteRenderer>().enabled = true;

            // Enable the collider
            ball.transform.FindChild("PlayerSensor").GetComponent<CircleCollider2D>().enabled = true;
        }

    }

    public void OnShotSuccess()
    {
        if (state != State.Dunk)
        {
            if (winnersBall == true)
            {
                RunToOffenceStart();
            }
            else
            {
                RunToDefenceStart();
            }
        }
    }

    /// <summary>
    /// A miss uses the reverse of OnShotSuccess's mapping and, unlike it, also applies during a
    /// dunk.
    /// </summary>
    public void OnShotFail()
    {
        if (winnersBall == true)
        {
            RunToDefenceStart();
        }
        else
        {
            RunToOffenceStart();
        }
    }

    void RunToOffenceStart()
    {
        // The target is set before the state, so RunToTargetState reads it when it starts.
        runTarget = GameObject.Find("OffenceStart").transform.position;
        state = State.RunToTarget;
    }

    void RunToDefenceStart()
    {
        runTarget = GameObject.Find("DefenceStart").transform.position;
        state = State.RunToTarget;
    }

    void FaceBall()
    {
        mFlippable.CheckFlip(ball.transform.position.x - transform.position.x);
    }

    /// <summary>
    /// Relies on the names Player and Player2: Player looks up Player2, and any other name looks up
    /// Player.
    /// </summary>
    GameObject GetOtherPlayer()
    {
    	if (gameObject.name == "Player")
    	{
			return GameObject.Find ("Player2");
        }

		return GameObject.Find ("Player");
    }

    bool GetIsOnAStreak()
    {
        // On a streak means this player made at least the last two scores in a row.
        return (GameObject.Find("ScoreBoard").GetComponent<ScoreBoardController>().GetScoreStreak(playerIndex) >= 2);
    }

    /// <summary>
    /// Read by the opponent's FakeSuccessState to decide whether a steal happens.
    /// </summary>
    bool GetIsBlocking()
    {
        return (state == State.Block);
    }

    /// <summary>
    /// For example, state Idle resolves to IdleState. NonPublic | Instance matches the private
    /// coroutines; Invoke only builds the iterator, and StartCoroutine runs it to its first yield.
    /// The calling routine is not stopped here, but each routine calls this as its last step, so it
    /// ends right after.
    /// </summary>
    void NextState()
    {
        stateTimer = 0.0f;

        string methodName = state + "State";
        MethodInfo info = GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);

        mStateRoutine = (IEnumerator)info.Invoke(this, null);
        StartCoroutine(mStateRoutine);
    }
}
