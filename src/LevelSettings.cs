/*
 * Holds a NextLevel scene name for each level, empty by default; nothing in this class reads it.
 */
using UnityEngine;

public class LevelSettings : MonoBehaviour {

    public string NextLevel = string.Empty;
}
