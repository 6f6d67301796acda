using UnityEngine;

/// <summary>
/// One hex of the grid.
/// </summary>
public class Tile : MonoBehaviour
{
    public CubeIndex index;
    public int BoardType;
    /// <summary>Every tile starts under fog; GameManager clears it on the player's territory.</summary>
    public bool FogOfWar = true;

    /// <summary>
    /// Builds a flat hexagon in the tile's own space: the centre and six corners.
    /// </summary>
    public static void GetHexMesh(float radius, HexOrientation orientation, ref Mesh mesh)
    {
        mesh = new Mesh();
        Vector3[] vertices = new Vector3[7];
        int[] triangles = new int[18];
        for (int i = 0; i < 6; i++)
        {
            vertices[i + 1] = Corner(Vector3.zero, radius, i, orientation);
            // Clockwise seen from above, so the face points up.
            triangles[i * 3] = 0;
            triangles[i * 3 + 1] = (i + 1) % 6 + 1;
            triangles[i * 3 + 2] = i + 1;
        }
        mesh.vertices = vertices;
        mesh.triangles = triangles;
    }

    /// <summary>
    /// Corner number corner of the hexagon around origin: 60 degrees apart, from 0 degrees for Flat
    /// and 30 for Pointy. Corner 6 is corner 0 again.
    /// </summary>
    public static Vector3 Corner(Vector3 origin, float radius, int corner, HexOrientation orientation)
    {
        float angle = 60f * corner;
        if (orientation == HexOrientation.Pointy)
            angle += 30f;
        angle *= Mathf.Deg2Rad;
        return new Vector3(origin.x + radius * Mathf.Cos(angle), origin.y, origin.z + radius * Mathf.Sin(angle));
    }
}
