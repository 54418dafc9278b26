/*
 * Block that marks itself Solid at start; it keeps the base Destroy, which does nothing.
 */
using UnityEngine; 

class SolidBlock : Block {

    public void Start() {
        Type = BlockType.Solid;
    }
}
