/*
 * Sets the orthographic size so the view is imageWidth units wide at any aspect ratio; 1920x1080
 * gives 19.2 * 0.5625 / 2 = 5.4.
 */
using UnityEngine;

public class CameraFitHorizontal : MonoBehaviour {
    public float imageWidth = 19.2f;

    private void Start() {
        float ratio = (float)Screen.height / Screen.width;
        camera.orthographicSize = imageWidth * ratio / 2;
    }
}
