/*
 * Plays named sprite animations by deriving the frame from elapsed time multiplied by the frame
 * rate on every Update. Start builds a case-insensitive name-to-index table and plays
 * currentAnimation if it is set. Update also restarts playback whenever currentAnimation changes,
 * for example from the inspector. Play empties the queue. QueueAnimation appends an entry and
 * stops the current animation looping, so when that animation completes, Update moves on to the
 * next queued one. With nothing queued, a non-looping animation pauses on its last frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent( typeof(SpriteRenderer))]
public class SpriteAnimator : MonoBehaviour {

    [System.Serializable]
    public class VeldetoAnimation
    {
        public string name;
        public Sprite[] frames;
        public float frameRate = 30f;
    }

    public class QueudAnimation
    {
        public bool looping = false;
        public int animationIndex = -1;
    }

    public string currentAnimation;

    private string playingAnimation;

    [SerializeField]
    public List<string> referencedAtlases = new List<string>();

    public VeldetoAnimation[] animations = new VeldetoAnimation[0];

    private Dictionary<string, int> indexLookup;

    private int animationIndex;
    private int frame;
    private int numFrames;
    private float timer;
    private bool looping;
    private bool didLoop;
    private bool paused;

    private SpriteRenderer srenderer;

    private Queue<QueudAnimation> animationQueue;

    private float framerateMultiplier;

    public void Start()
    {
        indexLookup = new Dictionary<string, int>();
        for(int i = 0; i < animations.Length; i++)
        {
            for(int j = 0; j < animations[i].frames.Length; j++)
            {
            }
            // Names are stored lowercased, and GetAnimationIndex lowercases its argument to match.
            // Two names differing only by case make Dictionary.Add throw.
            indexLookup.Add(animations[i].name.ToLower(), i);
        }

        animationQueue = new Queue<QueudAnimation>();

        srenderer = GetComponent<SpriteRenderer>();
        animationIndex = -1;
        frame = 0;
        numFrames = 1;
        timer = 0;
        didLoop = false;
        looping = true;
        // With paused set, Update never reads animations[-1] before an animation is chosen.
        paused = true;

        if(currentAnimation.Length > 0)
        {
            Play(currentAnimation);
        }
    }

    public void Awake()
    {

    }

    public void Play(string name, bool shouldLoop = true)
    {
        int index = GetAnimationIndex(name);
        if(index >= 0)
        {
            animationQueue.Clear();
            SetAnimation(index, shouldLoop);
        }
    }


    // swap to this animation without changing placement in the current animation. Good for pop-in moves.
    public void Swap(string name)
    {
        float time = timer;
        int fr = frame;
        int index = GetAnimationIndex(name);
        if (index < 0)
        {
            return;
        }
        // SetAnimation resets the timer and frame, so they are restored here. The shown sprite
        // stays at frame 0 until the next Update recomputes the frame from the restored timer. The
        // queue is left untouched.
        SetAnimation(index, looping);
        timer = time;
        frame = fr;
    }

    void SetAnimation(int index, bool shouldLoop = true)
    {
        
        animationIndex = index;
        playingAnimation = animations[index].name.ToLower();
        currentAnimation = animations[index].name;
        timer = 0;
        frame = 0;
        numFrames = animations[animationIndex].frames.Length;
        srenderer.sprite = animations[animationIndex].frames[frame];
        paused = false;
        looping = shouldLoop;
        didLoop = false;
    }


    public void QueueAnimation(string name, bool shouldLoop = true)
    {
        int index = GetAnimationIndex(name);
        if (index >= 0)
        {
            QueudAnimation qa = new QueudAnimation();
            qa.animationIndex = index;
            qa.looping = shouldLoop;
            animationQueue.Enqueue(qa);
            // Clearing looping lets the current animation end at its next cycle boundary, which is
            // when Update dequeues this entry.
            looping = false;
        }
    }

    public void SetPaused(bool doPause)
    {
        paused = doPause;
    }

    public bool GetIsPaused()
    {
        return paused;
    }

    public void SetFrame(int frame)
    {
        // Only the stored index changes; the sprite is not reassigned. While unpaused, the next
        // Update recomputes the frame from the timer.
        this.frame = Mathf.Clamp(frame, 0, animations[animationIndex].frames.Length - 1);
    }

    public int GetAnimationIndex(string name)
    {
        if(indexLookup.ContainsKey(name.ToLower()))
        {
            return indexLookup[name.ToLower()];
        }
        return -1;
    }

    public bool GetDidLoop()
    {
        return didLoop;
    }

    public int GetCurrentFrameIndex()
    {
        return frame;
    }

    public Sprite GetFrameSprite(string animation, int frame)
    {
        int animIndex = GetAnimationIndex(animation);
        // An unknown name yields -1, and the array access then throws IndexOutOfRangeException.
        return animations[animIndex].frames[frame];
    }

    public string GetCurrentAnimation()
    {
        return playingAnimation;
    }

    public Sprite GetCurrentFrameSprite()
    {
        return srenderer.sprite;
    }

    public void Update()
    {
        // if we change the animation in the inspector, update it
        if(currentAnimation.Length > 0 && playingAnimation != currentAnimation.ToLower() )
        {
            Play(currentAnimation);
        }

        if(!paused)
        {
            timer += Time.deltaTime;
            // The frame is recomputed from total elapsed time, not incremented. At 30 fps with
            // timer 0.25, the frame is 7. didLoop is set only when this value lands exactly on a
            // nonzero multiple of numFrames.
            frame = (int)(timer * animations[animationIndex].frameRate);

            // did we just loop the animation?
            if( frame > 0 && frame % numFrames == 0)
            {
                didLoop = true;
            }

            if (didLoop && ! looping)
            {
                if(animationQueue.Count > 0)
                {
                    QueudAnimation qa = animationQueue.Dequeue();
                    // A queued entry's looping flag is honoured only when it is the last entry in
                    // the queue.
                    bool shouldLoop = qa.looping && animationQueue.Count == 0;
                    SetAnimation(qa.animationIndex, shouldLoop);
                }
                else
                {
                    SetPaused(true);
                    // hang on the last frame. If you need to go back to the first frame, do it before the next 
                    // animation is played
                    frame = numFrames - 1;
                }
            }


            // With 5 frames, a computed frame of 12 shows frame 2. A paused animation's numFrames
            // - 1 passes through unchanged.
            frame = frame % numFrames; // this will handle loop the frame around when timer goes too far

            srenderer.sprite = animations[animationIndex].frames[frame];
        }
    }

    public void SetHidden(bool hidden)
    {
        srenderer.enabled = !hidden;
    }
}
