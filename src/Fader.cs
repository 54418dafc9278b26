/*
 * Full-screen UI image whose alpha is stepped by Speed on each physics tick, fading the screen in
 * (to transparent) or out (to opaque). The busy flag makes a new request do nothing while another
 * fade runs. The Async versions can be yielded on, so the caller resumes when the fade ends.
 */
using UnityEngine; 
using System.Collections;
using UnityEngine.UI;

public class Fader : MonoBehaviour {
    public float Speed = 0.05f;
    private Image image;

    private bool busy = false;

    private void Start() {
        // Stretches the image to the screen size in pixels.
        GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        image = GetComponent<Image>();
    }

    private IEnumerator DoFadeIn() {
        busy = true;
        Color startColor = image.color;
        // With Speed 0.05, alpha 1 falls to zero after about 20 fixed updates.
        while (startColor.a > 0) {
            startColor.a -= Speed;
            image.color = startColor;
            yield return new WaitForFixedUpdate();
        }
        busy = false;
    }

    private IEnumerator DoFadeOut() {
        busy = true;
        Color startColor = image.color;
        while(startColor.a < 1) {
            startColor.a += Speed;
            image.color = startColor;
            yield return new WaitForFixedUpdate();
        }

        busy = false;
    }

    public void FadeIn() {
        if (busy) {
            return;
        }
        StartCoroutine(DoFadeIn());
    }

    public void FadeOut() {
        if (busy) {
            return;
        }
        StartCoroutine(DoFadeOut());
    }

    public IEnumerator FadeOutAsync() {
        // If a fade is already running, this returns at once without waiting for it.
        if (!busy) {
            yield return StartCoroutine(DoFadeOut());
        }
    }

    public IEnumerator FadeInAsync() {
        if (!busy) {
            yield return StartCoroutine(DoFadeIn());
        }
    }
}
