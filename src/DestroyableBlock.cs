/*
 * Block that, once Destroy is called, plays a crackle and flickers random colours on each physics
 * tick for one second. It then asks the Grid to remove its cell. The triggered flag makes later
 * calls do nothing.
 */
using UnityEngine; 
using System.Collections;

class DestroyableBlock : Block {
    private bool triggered = false;
    private SpriteRenderer spriteRenderer;

    private AudioClip crackling;

    public void Start() {
        crackling = Resources.Load<AudioClip>("crackling");
        if (crackling == null) {
            Debug.LogError("crackling not found");
        }

        Type = BlockType.Destroyable;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private IEnumerator DestroyAnim() {
        while (true) {
            // The flicker loop has no exit; it ends when the grid destroys this GameObject.
            spriteRenderer.color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator DoDestroy() {
        StartCoroutine(DestroyAnim());
        yield return new WaitForSeconds(1f);

        // Removing through the Grid also clears the Data entry, so the cell reads as free
        // afterwards.
        FindObjectOfType<Grid>().Destroy(position.X, position.Y);
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.1f);
    }

    public override void Destroy() {
        // Destroyer calls this on every frame it stands here, so the flag keeps the sound and
        // timer from restarting.
        if (triggered) {
            return;
        }

        AudioSource.PlayClipAtPoint(crackling, Vector3.zero);

        triggered = true;
        StartCoroutine(DoDestroy());
    }
}
