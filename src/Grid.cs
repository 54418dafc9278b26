/*
 * Builds the level from a texture with one pixel per cell: black gives a solid block, green a
 * destroyable block, red a win zone with a lamp, and any other colour an empty cell. The Data
 * array holds the Block for each cell; characters query it through IsFree and GetBlockAtPosition
 * and turn world positions into cells with GetPositionInGrid. Spawn and Destroy keep that array
 * and the scene objects in step. Cell (x, y) sits at x and y times BlockSize * UnitsPerPixel world
 * units.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grid : MonoBehaviour {
    public Texture2D Level;
    /// <summary>
    /// Grid bounds in world units; x and y are the transform position truncated to whole units.
    /// </summary>
    public Rect Area { get; private set; }

    /// <summary>
    /// Indexed [x, y]; null means the cell is free, which also holds for win-zone cells because
    /// Spawn stores no Block for them.
    /// </summary>
    public Block[,] Data;

    public GameObject LampPrefab;
    public List<AudioClip> placeBlock;
    public List<AudioClip> destroyBlock;
    public GameObject DestroyableBlock;
    public GameObject SolidBlock;

    // They must be quadratic
    public int BlockSize = 64;

    private void Start() {
        Area = new Rect(
            (int)transform.position.x,
            (int)transform.position.y,
            Level.width * BlockSize * Constants.UnitsPerPixel,
            Level.height * BlockSize * Constants.UnitsPerPixel
        );

        // Area must be set first, because win zones read its height while the level loads.
        LoadLevelData();
    }

    private void LoadLevelData() {
        Data = new Block[Level.width, Level.height];
        for (int x = 0; x < Level.width; x++) {
            for (int y = 0; y < Level.height; y++) {
                // Passes true so building the level plays no placement sounds.
                Spawn(ConvertPixelToBlockType(Level.GetPixel(x, y)), x, y, true);
            }
        }
    }

    public Block Spawn(BlockType type, Point pt, bool dontPlaySound = false) {
        return Spawn(type, pt.X, pt.Y, dontPlaySound);
    }

    public Block Spawn(BlockType type, int x, int y, bool dontPlaySound = false) {
        Block block = null;
        GameObject obj = null;
        Vector3 pos = new Vector3(x * BlockSize * Constants.UnitsPerPixel, y * BlockSize * Constants.UnitsPerPixel);

        // Out-of-range and occupied cells return null and create nothing, so Builder can call this
        // every frame and only the first call places a block.
        if (x < 0 || y < 0 || x >= Data.GetLength(0) || y >= Data.GetLength(1)) {
            return null;
        }

        if (Data[x, y] != null) {
            return null;
        }

        if (!dontPlaySound) {
            Function.PlayRandomSound(placeBlock);
        }

        switch (type) {
            case BlockType.Destroyable:
                obj = Function.Spawn(DestroyableBlock, pos, Quaternion.identity);
                block = obj.GetComponent<DestroyableBlock>();
                block.Init(x, y);
                break;
            case BlockType.Empty:
                break;
            case BlockType.Solid:
                obj = Function.Spawn(SolidBlock, pos, Quaternion.identity);
                block = obj.GetComponent<SolidBlock>();
                block.Init(x, y);
                break;
            // Win zones are not stored in Data and not parented to the grid, because obj and block
            // stay null.
            case BlockType.Win:
                WinZone win = Function.CreateObject<WinZone>(pos, Quaternion.identity);
                BoxCollider2D collider = win.gameObject.AddComponent<BoxCollider2D>();
                collider.isTrigger = true;
                // Passes the grid height truncated to whole units.
                win.SetHeight((int)Area.height);

                GameObject lamp = Function.Spawn(LampPrefab);
                lamp.transform.parent = win.gameObject.transform;
                lamp.transform.localPosition = Vector3.zero;

                win.Lamp = lamp.GetComponent<Lamp>();
                break;
        }

        // Only destroyable and solid blocks are parented under the grid.
        if (obj != null) {
            obj.transform.parent = transform;
        }
            
        Data[x, y] = block;
        return block;
    }

    public Block GetBlockAtPosition(Point point) {
        return GetBlockAtPosition(point.X, point.Y);
    }

    public Block GetBlockAtPosition(int x, int y) {
        if (x < 0 || y < 0 || x >= Data.GetLength(0) || y >= Data.GetLength(1)) {
            return null;
        }
        return Data[x, y];
    }

    public bool IsFree(int x, int y) {
        return GetBlockAtPosition(x, y) == null;
    }

    public bool IsFree(Point point) {
        return IsFree(point.X, point.Y);
    }

    /// <summary>
    /// Floors positions to cell indices. With size 0.64, x = 1.5 gives (1.5 - 0.22) / 0.64 = 2. For
    /// negative input the C# remainder is negative too, so x = -0.3 gives 0, not -1.
    /// </summary>
    public Point GetPositionInGrid(Vector3 pos) {
        double size = BlockSize * Constants.UnitsPerPixel;
        double x = (pos.x - pos.x % size) / size;
        double y = (pos.y - pos.y % size) / size;

        return new Point((int)x, (int)y);
    }

    /// <summary>
    /// Returns the cell's origin, the same point where Spawn places block objects.
    /// </summary>
    public Vector3 GridpointToWorld(Point point) {
        return new Vector3(point.X * BlockSize * Constants.UnitsPerPixel, point.Y * BlockSize * Constants.UnitsPerPixel);
    }

    public void Destroy(int x, int y) {
        if (x < 0 || y < 0 || x >= Data.GetLength(0) || y >= Data.GetLength(1)) {
            return;
        }

        if (Data[x, y] == null) {
            return;
        }

        Function.PlayRandomSound(destroyBlock);
        // Resolves to Unity's Object.Destroy on the block's GameObject, not to this (int, int)
        // method.
        Destroy(Data[x, y].gameObject);
        // Clearing the entry makes the cell free again for IsFree and Spawn.
        Data[x, y] = null;
    }

    private BlockType ConvertPixelToBlockType(Color color) {
        // Colour equality here means a pixel must be pure black, green or red to be recognised.
        if (color == Color.black) {
            return BlockType.Solid;
        }
        else if (color == Color.green) {
            return BlockType.Destroyable;
        }
        else if (color == Color.red) {
            return BlockType.Win;
        }
        return BlockType.Empty;
    }
}
