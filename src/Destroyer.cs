/*
 * Character that, on every PassiveAction, casts a ray one unit straight down and calls Destroy on
 * any Block it hits; for a SolidBlock that call does nothing.
 */
using UnityEngine; 

public class Destroyer : Character {

    protected override void PassiveAction() {
        base.PassiveAction();

        RaycastHit2D hit = Physics2D.Raycast(transform.position, -Vector2.up, 1);

        if (hit.collider != null) {
            if (hit.collider.GetComponent<Block>() != null) {
                hit.collider.GetComponent<Block>().Destroy();
            }
        }
    }
}
