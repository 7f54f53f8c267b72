using UnityEngine;

public class TitleScreenController : MonoBehaviour 
{

	// Use this for initialization
  	void Start () 
  	{
  	
  	}
  
  	// Update is called once per frame
  	void Update () 
  	{
        // Escape also counts as anyKeyDown, so it is checked first to quit instead of loading.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        else if(Input.anyKeyDown)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("TestScene");
        }
  	}
  

}
