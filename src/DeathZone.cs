/*
 * Trigger that deactivates whatever enters it and plays one of its death sounds.
 */
using UnityEngine;
using System.Collections.Generic;

class DeathZone : MonoBehaviour {
    public List<AudioClip> dieSounds;

    public void OnTriggerEnter2D(Collider2D collider) {
        collider.gameObject.SetActive(false);
        Function.PlayRandomSound(dieSounds);
    }
}
