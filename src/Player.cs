/*
 * Holds the controllable characters and moves selection among them with Tab, skipping inactive
 * ones and wrapping to the first. Escape toggles the pause menu. A deactivated character, as
 * DeathZone and KillEveryone leave it, counts as dead for OneCharacterDead and
 * AllCharactersAreDead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour {
    public List<Character> characters;
    public PauseMenu PauseMenu;
    /// <summary>
    /// Index into characters of the selected character.
    /// </summary>
    private int activeCharacter;

    private void Start() {
        SetActiveCharacter(0);

        Function.GetClassFromScene<Fader>().FadeIn();
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Tab)) {
            SetActiveCharacter(activeCharacter + 1);
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            PauseMenu.gameObject.SetActive(!PauseMenu.gameObject.activeSelf);
        }
    }

    public void KillEveryone() {
        foreach(var character in characters) {
            character.gameObject.SetActive(false);
        }
    }

    private void SetActiveCharacter(int newIndex) {
        // Without this guard, the skip below would recurse forever when no character is active.
        if (AllCharactersAreDead()) {
            return;
        }

        // Any out-of-range index wraps to 0. With three characters where the middle one is
        // inactive, Tab from 0 asks for 1, skips to 2 and selects it.
        if (newIndex >= characters.Count || newIndex < 0) {
            activeCharacter = 0;
        }
        else {
            activeCharacter = newIndex;
        }

        // if the character is inactive, goto the next one
        if (!characters[activeCharacter].gameObject.activeInHierarchy) {
            SetActiveCharacter(activeCharacter + 1);
            return;
        }

        // Deselecting every character first also zeroes their velocity through IsSelected.
        foreach(var character in characters) {
            character.IsSelected = false;
        }

        characters[activeCharacter].IsSelected = true;
    }

    public bool OneCharacterDead() {
        foreach(var character in characters) {
            if (!character.gameObject.activeInHierarchy) {
                return true;
            }
        }
        return false;
    }

    public bool AllCharactersAreDead() {
        foreach(var character in characters) {
            if (character.gameObject.activeInHierarchy) {
                return false;
            }
        }
        return true;
    }
}
