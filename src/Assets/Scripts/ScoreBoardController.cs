/*
 * Holds both scores and the current scoring streak and redraws both numbers every frame.
 * DoScoreDelta adds points, grows the streak or restarts it, and once a score reaches 21 sets the
 * Winner sprite.
 */
using UnityEngine;

public class ScoreBoardController : MonoBehaviour {
    int P1Score;
    int p2Score;
    int lastScorerIndex;
    int streak;

    NumberController P1NumController;
    NumberController P2NumController;

    public Sprite p1WinsSprite;
    public Sprite p2WinsSprite;

    // Use this for initialization
    void Start () {
        P1Score = 0;
        p2Score = 0;

        // Player one is drawn by RightNumbers and player two by LeftNumbers.
        P1NumController = transform.FindChild("RightNumbers").GetComponent<NumberController>();
        P2NumController = transform.FindChild("LeftNumbers").GetComponent<NumberController>();

        streak = 0;
        lastScorerIndex = -1;
    }
	
	// Update is called once per frame
	void Update ()
    {
        P1NumController.SetNumber(P1Score);
        P2NumController.SetNumber(p2Score);
	}

    public void DoScoreDelta(int pIndex, int delta)
    {
        // The same scorer twice in a row grows the streak; a different scorer restarts it at 1.
        if (lastScorerIndex == pIndex)
        {
            streak++;
        }
        else
        {
            streak = 1;
        }
        lastScorerIndex = pIndex;

        // Index 0 is player one; any other index adds to player two.
        if (pIndex == 0)
        {
            P1Score += delta;
        }
        else
        {
            p2Score += delta;
        }

        if (IsGameOver() == true)
        {
            if (P1Score > p2Score) {
                GameObject.Find("Winner").GetComponent<SpriteRenderer>().sprite = p1WinsSprite;
            } else {
                GameObject.Find("Winner").GetComponent<SpriteRenderer>().sprite = p2WinsSprite;
            }
        }
    }

    /// <summary>
    /// Only the last scorer has a streak: after player 0 scores twice, this returns 2 for index 0
    /// and 0 for index 1.
    /// </summary>
    public int GetScoreStreak(int pIndex)
    {
        if (pIndex == lastScorerIndex)
        {
            return streak;
        }
        else
        {
            return 0;
        }
    }

    public bool IsGameOver()
    {
        return (P1Score >= 21) || (p2Score >= 21);
    }

    /// <summary>
    /// Becomes negative once a score passes 21.
    /// </summary>
    public int GetPointsLeft(int playerIndex) {
        if (playerIndex == 0) {
            return 21 - P1Score;
        } else {
            return 21 - p2Score;
        }
    }
}
