using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Helpers the scripts share for sounds, scene lookups and spawning.
/// </summary>
public static class Function {
    public static void PlayRandomSound(List<AudioClip> sounds) {
        AudioSource.PlayClipAtPoint(sounds[Random.Range(0, sounds.Count)], Vector3.zero);
    }

    public static T GetClassFromScene<T>() where T : Object {
        return Object.FindObjectOfType<T>();
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) {
        return Object.Instantiate(prefab, position, rotation);
    }

    public static GameObject Spawn(GameObject prefab) {
        return Spawn(prefab, Vector3.zero, Quaternion.identity);
    }

    public static T CreateObject<T>(Vector3 position, Quaternion rotation) where T : Component, new() {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.transform.position = position;
        return obj.AddComponent<T>();
    }
}
