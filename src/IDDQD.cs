/*
 * Counts derp down once per rendered frame and loads the End scene when it reaches zero, after 100
 * frames by default.
 */
using UnityEngine;

public class IDDQD : MonoBehaviour {
    public int derp = 100;

    private void Start() {

    }

    private void Update() {
        derp--;
        if (derp <= 0) {
            Application.LoadLevel("End");
        }
    }
}
