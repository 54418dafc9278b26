/// <summary>
/// Tile kinds, stored as a single byte per block.
/// </summary>
public enum BlockType : byte
{
	Empty = 0,
	Solid = 1,
	Destroyable = 2,
	Win = 3
}
