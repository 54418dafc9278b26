/*
 * Light whose Activity level, clamped from 0 to 2, sets the sprite colour: opaque white at 2, half
 * transparent at 1, and fully transparent otherwise. With reverse set, each increase acts as a
 * decrease and each decrease as an increase.
 */
using UnityEngine;

public class Lamp : MonoBehaviour {
    public SpriteRenderer Renderer;
    public bool reverse = false;

    public int Activity = 2;

    public void DecreaseActivity(bool ignoreReverse = false) {
        // Passing true to the opposite method keeps it from swapping back, so reverse flips the
        // direction exactly once.
        if (!ignoreReverse && reverse) { IncreaseActivity(true); return; }

        Debug.Log("DECREASE");
        Activity--;
        if (Activity < 0) {
            Activity = 0;
        }
        SetShine();
    }

    public void IncreaseActivity(bool ignoreReverse = false) {
        if (!ignoreReverse && reverse) { DecreaseActivity(true); return; }

        Activity++;
        if (Activity > 2) {
            Activity = 2;
        }
        SetShine();
    }

    private void SetShine() {
        switch (Activity) {
            case 2:
                Renderer.color = new Color(1, 1, 1, 1);
                break;
            case 1:
                Renderer.color = new Color(1, 1, 1, 0.5f);
                break;
            default:
                Renderer.color = new Color(0, 0, 0, 0);
                break;
        }
    }
}
