/// <summary>
/// Factor from sprite pixels to world units; multiplied by Grid.BlockSize it gives a block's world
/// size.
/// </summary>
class Constants {
    public const float UnitsPerPixel = 0.01f;
}
