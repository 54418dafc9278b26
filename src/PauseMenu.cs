/*
 * Pause panel handlers: Resume hides the panel, Restart deactivates every character through the
 * scene's Player and then hides the panel, and Quit exits the application.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
    private void Start() {

    }

    private void Update() {

    }

    public void OnResumeClick() {
        gameObject.SetActive(false);
    }

    public void OnRestartClick() {
        Function.GetClassFromScene<Player>().KillEveryone();
        gameObject.SetActive(false);
    }

    public void OnQuitClick() {
        Application.Quit();
    }
}
