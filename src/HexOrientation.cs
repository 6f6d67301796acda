/// <summary>
/// Whether the hexes have a corner (Pointy) or a side (Flat) at the top.
/// </summary>
public enum HexOrientation
{
    Pointy,
    Flat
}
