/*
 * Keeps one music object alive across scene loads, removes it when the main menu or credits scene
 * is loaded, and fades its volume out a single time once the End scene is reached.
 */
using UnityEngine;
using System.Collections;

public class BackgroundMusic : MonoBehaviour {
    public AudioSource Music;
    private bool musicFadedOut = false;

    private void Start() {
        DontDestroyOnLoad(gameObject);
    }

    private void Update() {
        if (Application.loadedLevelName == "MainMenu" ||
            Application.loadedLevelName == "Credits") {
            Destroy(this.gameObject);
        }

        // musicFadedOut keeps the End-scene check, which runs every frame, from starting a second
        // fade.
        if (Application.loadedLevelName == "End" && !musicFadedOut) {
            FadeOutMusic();
        }
    }

    private void FadeOutMusic() {
        musicFadedOut = true;
        StartCoroutine(DoFadeOutMusic());
    }

    private IEnumerator DoFadeOutMusic() {
        while (Music.volume > 0f) {
            // Lowers the volume by 0.01 per physics tick, so a source at volume 1 reaches zero
            // after about 100 fixed updates.
            Music.volume -= 0.01f;
            yield return new WaitForFixedUpdate();
        }
    }
}
