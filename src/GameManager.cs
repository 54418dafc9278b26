/*
 * Component with empty Start and Update; it does nothing at runtime.
 */
using UnityEngine; 
 
public class GameManager : MonoBehaviour {
    private void Start() {

    }

    private void Update() {

    }
}
