/*
 * Hint sprite that starts invisible and fades in when something stays in its trigger, or right
 * away if aktivateOnStart is set. The inpuReset key fades it out again. Each fade step changes
 * alpha by twice the frame delta on each physics tick.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    public KeyCode inpuReset;
    public float fadeTime;
    public bool aktivateOnStart = false;

    private bool readyToBeActivated = true;

    private void Awake() {
        // The sprite is activated but given alpha 0, so it is ready to fade in while staying
        // invisible.
        spriteRenderer.gameObject.SetActive(true);
        Color color = spriteRenderer.color;
        color.a = 0;
        spriteRenderer.color = color;

        if (aktivateOnStart) {
            readyToBeActivated = false;
            StartCoroutine(DoFadeIn());
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        // readyToBeActivated makes the trigger start the fade-in only once.
        if (!readyToBeActivated) {
            return;
        }
        readyToBeActivated = false;
        StartCoroutine(DoFadeIn());
    }

    private void Update() {
        if (Input.GetKeyDown(inpuReset)) {
            // Pressed before activation, the key cancels the hint without showing it; otherwise it
            // stops a running fade-in and fades out.
            if (readyToBeActivated) {
                readyToBeActivated = false;
            }
            else {
                StopAllCoroutines();
                StartCoroutine(DoFadeOut());
            }
        }
    }

    IEnumerator DoFadeIn() {
        Color startColor = spriteRenderer.color;
        while (startColor.a < 1) {
            // With a 0.02 s time step, alpha rises 0.04 per tick, so a full fade takes 25 ticks,
            // about half a second.
            startColor.a += 2 * Time.deltaTime;
            spriteRenderer.color = startColor;
            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator DoFadeOut() {
        Color startColor = spriteRenderer.color;
        while (startColor.a > 0) {
            startColor.a -= 2 * Time.deltaTime;
            spriteRenderer.color = startColor;
            yield return new WaitForFixedUpdate();
        }
    }
}
