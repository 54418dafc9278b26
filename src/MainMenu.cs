/*
 * Button handlers for the main menu: load Level1, load Credits, or quit the application.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
    }

    public void OnPlayClicked() {
        Application.LoadLevel("Level1");
    }

    public void OnCreditsClicked() {
        Application.LoadLevel("Credits");
    }

    public void OnExitClicked() {
        Application.Quit();
    }
}
