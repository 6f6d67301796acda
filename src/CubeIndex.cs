/// <summary>
/// Position of a tile in cube coordinates, where x + y + z = 0.
/// </summary>
[System.Serializable]
public struct CubeIndex
{
    public int x;
    public int y;
    public int z;

    public CubeIndex(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public CubeIndex(int x, int z)
    {
        this.x = x;
        this.z = z;
        this.y = -x - z;
    }

    public static CubeIndex operator +(CubeIndex one, CubeIndex two)
    {
        return new CubeIndex(one.x + two.x, one.y + two.y, one.z + two.z);
    }

    // The grid's dictionary keys and tile names are built from this form.
    public override string ToString()
    {
        return "[" + x + "," + y + "," + z + "]";
    }
}
