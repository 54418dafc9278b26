/*
 * Runs the end scene: it fades in, swaps the Before object for After two seconds later, then after
 * three more seconds fades out and loads the main menu. Escape jumps to that last step once the
 * fade-in is done.
 */
using UnityEngine;
using System.Collections;

public class EndController : MonoBehaviour {
    public GameObject Before;
    public GameObject After;

    /// <summary>
    /// Starts true so Escape is ignored during the fade-in; Complete sets it again so the fade-out
    /// and scene load run once.
    /// </summary>
    private bool busy = true;

    private void Start() {
        StartCoroutine(DoStart());
    }

    private void Update() {
        if (Input.GetKey(KeyCode.Escape)) {
            StartCoroutine(Complete());
        }
    }

    private IEnumerator DoStart() {
        yield return StartCoroutine(Function.GetClassFromScene<Fader>().FadeInAsync());
        busy = false;

        yield return new WaitForSeconds(2f);

        Before.SetActive(false);
        After.SetActive(true);

        yield return new WaitForSeconds(3f);

        StartCoroutine(Complete());
    }

    private IEnumerator Complete() {
        if (!busy) {
            busy = true;
            yield return StartCoroutine(Function.GetClassFromScene<Fader>().FadeOutAsync());
            Application.LoadLevel("MainMenu");
        }
    }
}
