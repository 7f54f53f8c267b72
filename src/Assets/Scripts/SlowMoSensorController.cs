using UnityEngine;

public class SlowMoSensorController : MonoBehaviour 
{
    private float fixedTime;
	// Use this for initialization
	void Start () 
    {
        fixedTime = Time.fixedDeltaTime;
	}

	// Update is called once per frame
	void Update () 
    {

	}

    void OnTriggerEnter2D(Collider2D other)
    {
        Time.timeScale = 0.5f;
        // Scales the fixed step with timeScale so physics runs just as many steps per real second.
        // The value is restored from the one cached in Start.
        Time.fixedDeltaTime = fixedTime * Time.timeScale;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = fixedTime;
    }


}
