/*
 * Frames the Grid once one exists. It centres the camera on the grid area and sets the
 * orthographic size to half the grid height. It then places two tall colliders as walls at the
 * bottom-left and bottom-right view corners, and a DeathZone trigger below the bottom centre.
 * Because grid stays set afterwards, this set-up runs only on the first FixedUpdate that finds a
 * Grid.
 */
using UnityEngine; 
using System.Collections.Generic;

public class GameCamera : MonoBehaviour {
    private Grid grid;

    public List<AudioClip> dieSounds;

    private void Start() {
    }

    private GameObject CreateCollider(Vector3 pos) {
        GameObject obj = new GameObject();
        // Raises the centre by half the grid height, so a box that tall spans from pos upward.
        obj.transform.position = new Vector3(pos.x, pos.y + grid.Area.height / 2);

        var col = obj.AddComponent<BoxCollider2D>();
        col.size = new Vector2(Constants.UnitsPerPixel * grid.BlockSize, grid.Area.height);

        return obj;
    }

    private void CreateDeathZone(Vector3 pos) {
        GameObject obj = CreateCollider(pos);

        // The death zone is then moved to 2 units below the view's bottom edge.
        obj.transform.position = pos - new Vector3(0, 2);

        DeathZone deathZone = obj.AddComponent<DeathZone>();
        deathZone.dieSounds = dieSounds;

        // Makes it a trigger 2 units tall and Screen.width units wide.
        obj.GetComponent<BoxCollider2D>().size = new Vector2(Screen.width, 2);
        obj.GetComponent<BoxCollider2D>().isTrigger = true;

    }

    private void FixedUpdate() {
        if (grid == null) {
            grid = FindObjectOfType<Grid>();

            if (grid == null) {
                return;
            }

            transform.position = new Vector3(grid.Area.center.x, grid.Area.center.y, -10);
            camera.orthographicSize = grid.Area.height / 2;

            CreateCollider(camera.ViewportToWorldPoint(new Vector3(0, 0)));
            CreateCollider(camera.ViewportToWorldPoint(new Vector3(1, 0)));
            CreateDeathZone(camera.ViewportToWorldPoint(new Vector3(0.5f, 0)));
        }
    }
}
