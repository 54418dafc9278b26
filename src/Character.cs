/*
 * Controllable character that moves on a Grid. Every frame it samples grid cells under its feet to
 * decide whether it is grounded and runs the subclass hook PassiveAction. When selected, it also
 * applies horizontal input, jumping and animator parameters to its Rigidbody2D. PassiveAction runs
 * on every FixedUpdate too, so subclasses act in both loops. The Grid is looked up once in Start
 * and must be present before Update runs.
 */
using UnityEngine; 

public class Character : MonoBehaviour {
    public bool IsSelected {
        get { return isSelected; }
        // Selecting or deselecting also zeroes velocity, so a character that is switched away from
        // stops instead of sliding.
        set { isSelected = value; SelectionIndicator.SetActive(value); rigidbody2D.velocity = Vector2.zero; }
    }

    [SerializeField] private float speed;
    [SerializeField] private float jumpStrength;
    [SerializeField] protected float groundDistance;
    [SerializeField] private float characterSpread;
    [SerializeField] private GameObject SelectionIndicator;

    private bool isSelected = false;

    protected bool isGrounded = true;

    private Animator animator;
    protected Grid grid;
    /// <summary>
    /// The block stood on at the moment of the last jump; it is cleared while grounded and read by
    /// Builder.
    /// </summary>
    protected Block lastJumpoffBlock;

    private void Start() {
        animator = GetComponent<Animator>();
        grid = FindObjectOfType<Grid>();
    }

    private void FixedUpdate() {
        PassiveAction();
    }

    private void Update() {
        // Grounding is computed before PassiveAction so subclasses see the current value.
        isGrounded = isOnGround();
        animator.SetBool("IsGrounded", isGrounded);

        PassiveAction();

        if (!IsSelected) {
            animator.SetFloat("AbsVelocityX", 0);
            // Unselected characters still fall under gravity but lose all horizontal speed.
            rigidbody2D.velocity = new Vector2(0, rigidbody2D.velocity.y);
            return;
        }

        // Recomputed because PassiveAction may have just added or removed a block underneath.
        isGrounded = isOnGround();
        animator.SetBool("IsGrounded", isGrounded);

        if (isGrounded) {
            lastJumpoffBlock = null;
        }

        Vector2 velocity = rigidbody2D.velocity;

        animator.SetFloat("AbsVelocityX", Mathf.Abs(velocity.x));

        velocity.x = Input.GetAxis("Horizontal") * speed;

        if (Mathf.Abs(velocity.x) > 0.01f)
            animator.SetFloat("Direction", velocity.x < 0 ? -1 : 1);

        // Caps upward speed at jumpStrength, so no push can send the character higher than a jump
        // does.
        if (velocity.y > jumpStrength) {
            velocity.y = jumpStrength;
        }

        if (Input.GetAxis("Jump") > 0.5f) {
            if (isGrounded) {
                velocity.y = jumpStrength;
                animator.SetTrigger("Jump");
                // Records the block half a block below the feet, the one being jumped off, for
                // Builder's mid-air placement.
                lastJumpoffBlock = GetBlockBelow(0.5f);
            }
        }

        rigidbody2D.velocity = velocity;
    }

    /// <summary>
    /// Grounded if any of three cells just below the feet is occupied: the centre one and the ones
    /// characterSpread to each side. Cells outside the grid count as free.
    /// </summary>
    private bool isOnGround() {
        return !grid.IsFree(GridPointBelow(0f)) ||
            !grid.IsFree(GridPointBelow(0f, characterSpread)) ||
            !grid.IsFree(GridPointBelow(0f, -characterSpread));
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + -Vector3.up * groundDistance);
        Gizmos.DrawLine(
            transform.position + Vector3.right * characterSpread,
            transform.position + -Vector3.up * groundDistance + Vector3.right * characterSpread
        );
        Gizmos.DrawLine(
            transform.position - Vector3.right * characterSpread,
            transform.position + -Vector3.up * groundDistance - Vector3.right * characterSpread
        );
    }

    /// <summary>
    /// blocks is how far below the feet, in blocks: with BlockSize 64, 0.5 adds 64 * 0.01 * 0.5 =
    /// 0.32 units to groundDistance.
    /// </summary>
    protected Point GridPointBelow(float blocks) {
        return grid.GetPositionInGrid(transform.position - Vector3.up * (groundDistance + grid.BlockSize * Constants.UnitsPerPixel * blocks));
    }

    /// <summary>
    /// Same as the overload above, but sampled spread units to the right; a negative spread samples
    /// to the left.
    /// </summary>
    protected Point GridPointBelow(float blocks, float spread) {
        return grid.GetPositionInGrid(transform.position - Vector3.up * (groundDistance + grid.BlockSize * Constants.UnitsPerPixel * blocks) + Vector3.right * spread);
    }

    protected Block GetBlockBelow(float blocks) {
        return grid.GetBlockAtPosition(GridPointBelow(blocks));
    }

    /// <summary>
    /// Hook for subclasses; it is called from both Update and FixedUpdate.
    /// </summary>
    protected virtual void PassiveAction() {

    }
}
