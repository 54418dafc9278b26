/*
 * Character variant that spawns destroyable blocks under itself on every PassiveAction. It builds
 * while standing over an empty cell and while falling back past the block it jumped from. It also
 * moves two preview markers to the cells where blocks could go.
 */
using UnityEngine; 

public class Builder : Character {
    public GameObject rightBuildPreview;
    public GameObject leftBuildPreview;

    protected override void PassiveAction() {
        base.PassiveAction();

        // build preview right/left
        PlacePreviews();

        // if in the air
        if (!isGrounded) {
            // get the block under us
            if (rigidbody2D.velocity.y < 0) {
                if (lastJumpoffBlock != null) {
                    // This matches only when the block 1.5 blocks below the feet is the one jumped
                    // from, so the new block fills the cell just above it during the fall. Spawn
                    // returns null for an occupied cell, so repeated calls place it once.
                    if (lastJumpoffBlock == GetBlockBelow(1.5f)) {
                        // place during fall
                        grid.Spawn(BlockType.Destroyable, GridPointBelow(0.5f));
                    }
                }
            }
        }

        // if on ground
        if (isGrounded) {
            // and nothing block bottom
            if (grid.IsFree(GridPointBelow(0f))) {
                // spawn one
                grid.Spawn(BlockType.Destroyable, GridPointBelow(0.5f));
            }
        }
    }

    private void PlacePreviews() {
        // Sets the preview row half a block below the feet, the same cell where the ground branch
        // spawns blocks.
        Point pos = GridPointBelow(0.5f);
        if (isGrounded) {

            PlacePreview(leftBuildPreview, pos + new Point(-1, 0));
            PlacePreview(rightBuildPreview, pos + new Point(1, 0));
        }
        else if (lastJumpoffBlock != null) {
            // While airborne, the left marker sits one cell above the block jumped from; the 0.2
            // offset moves the sampled point into that block before it is converted to a cell.
            PlacePreview(leftBuildPreview, grid.GetPositionInGrid(lastJumpoffBlock.transform.position + new Vector3(0.2f, 0.2f, 0.2f)) + new Point(0, 1));
            rightBuildPreview.SetActive(false);
        }
        else {
            rightBuildPreview.SetActive(false);
            leftBuildPreview.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the marker to the cell's world origin and shows it only when the cell is free; cells
    /// outside the grid also count as free.
    /// </summary>
    private void PlacePreview(GameObject preview, Point pos) {
        preview.transform.position = grid.GridpointToWorld(pos);
        preview.SetActive(grid.IsFree(pos));
    }
}
