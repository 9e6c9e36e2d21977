/*
 * Returns the player from the credits to the scene named Main when Escape is pressed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour {
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        RollBack();
	}

    void RollBack()
    {
        // GetKeyDown is true only on the frame of the press.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("Main");
        }
    }
}
