/// <summary>
/// The board types of a tile, in the order Grid.SetTileMaterial checks them.
/// </summary>
public static class TileType
{
    public const int EMPTY = 0;
    public const int OUTPOST = 1;
    public const int ALLIED = 2;
    public const int ENEMY = 3;
    /// <summary>The headquarters the player sits in.</summary>
    public const int PLAYER = 4;
    public const int MOUNTAIN = 5;
}
