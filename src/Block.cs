/*
 * Base for grid blocks: it stores its grid cell from Init and offers an overridable Destroy that
 * does nothing here.
 */
using UnityEngine; 

public class Block : MonoBehaviour {
    public BlockType Type;
    protected Point position;

    public int debugX;
    public int debugY;

    public void Init(int x, int y) {
        position = new Point(x, y);
        debugX = x;
        debugY = y;
    }

    public virtual void Destroy() {
    }
}
