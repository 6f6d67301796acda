/*
 * Checks the hex grid: the tiles each map shape and orientation lays out, their meshes, outlines
 * and clearing, the lookups on cube indices (written [x,y,z], summing to zero) that find tiles,
 * neighbours, ranges, distances and lines, and how tile materials and wires follow type and fog.
 * Each test begins with Play.Start and works on Grid.inst, which Shaped resizes and regenerates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GridTests
{
    /// <summary>
    /// Sets shape, orientation and size on the grid the start built, then calls GenerateGrid again
    /// with them.
    /// </summary>
    static Grid Shaped(Grid.MapShape shape, HexOrientation orientation, int width, int height)
    {
        Play.Start();
        Grid grid = Grid.inst;
        grid.mapShape = shape;
        grid.hexOrientation = orientation;
        grid.mapWidth = width;
        grid.mapHeight = height;
        grid.GenerateGrid();
        return grid;
    }

    /// <summary>
    /// Worked counts: Hexagon 1 gives 7 (a centre and its ring), Rectangle 3 by 2 gives 6,
    /// Parrallelogram 2 by 1 gives 3 × 2 = 6 because both bounds are included, and Triangle 2 gives
    /// the 6 indices with x + y ≤ 2.
    /// </summary>
    [Theory]
    [InlineData(Grid.MapShape.Hexagon, HexOrientation.Pointy, 1, 1, "[-1,0,1] [-1,1,0] [0,-1,1] [0,0,0] [0,1,-1] [1,-1,0] [1,0,-1]")]
    [InlineData(Grid.MapShape.Rectangle, HexOrientation.Flat, 3, 2, "[0,0,0] [0,1,-1] [1,0,-1] [1,1,-2] [2,-1,-1] [2,0,-2]")]
    [InlineData(Grid.MapShape.Rectangle, HexOrientation.Pointy, 3, 2, "[0,0,0] [1,0,-1] [2,0,-2] [0,1,-1] [1,1,-2] [2,1,-3]")]
    [InlineData(Grid.MapShape.Parrallelogram, HexOrientation.Flat, 2, 1, "[0,0,0] [0,1,-1] [1,0,-1] [1,1,-2] [2,0,-2] [2,1,-3]")]
    [InlineData(Grid.MapShape.Triangle, HexOrientation.Pointy, 2, 1, "[0,0,0] [0,1,-1] [0,2,-2] [1,0,-1] [1,1,-2] [2,0,-2]")]
    public void EachShapeLaysOutItsTilesWithMeshColliderAndClosedOutline(Grid.MapShape shape, HexOrientation orientation, int width, int height, string indices)
    {
        Grid grid = Shaped(shape, orientation, width, height);
        // Both sides are sorted strings, so the order in which Tiles holds its entries is not
        // tested.
        Assert.Equal(indices.Split(' ').OrderBy(k => k), grid.Tiles.Keys.OrderBy(k => k));
        // The outline's first corner sits at unit distance from the tile centre at this angle: 0
        // for flat, 30° for pointy, so (1, 0) or about (0.866, 0.5) in x and z.
        float firstCorner = orientation == HexOrientation.Flat ? 0f : 30f * Mathf.Deg2Rad;
        foreach (Tile tile in grid.Tiles.Values)
        {
            Assert.Equal("Hex" + tile.index, tile.name);
            Assert.Equal(7, tile.GetComponent<MeshFilter>().sharedMesh.vertices.Length);
            // The collider shares the drawn mesh, so raycasts test the same triangles that are
            // shown.
            Assert.Same(tile.GetComponent<MeshFilter>().sharedMesh, tile.GetComponent<MeshCollider>().sharedMesh);
            LineRenderer outline = tile.GetComponent<LineRenderer>();
            Assert.Equal(7, outline.positionCount);
            // Seven points with the last on the first close the six-sided outline.
            Assert.Equal(0f, Vector3.Distance(outline.GetPosition(0), outline.GetPosition(6)), 4);
            Vector3 corner = outline.GetPosition(0) - tile.transform.position;
            Assert.Equal(Mathf.Cos(firstCorner), corner.x, 4);
            Assert.Equal(Mathf.Sin(firstCorner), corner.z, 4);
        }

        List<Tile> old = grid.Tiles.Values.ToList();
        grid.ClearGrid();
        Assert.Empty(grid.Tiles);
        // Assert.False(t) uses Unity Object's conversion to bool, which is false once an object is
        // destroyed, so ClearGrid must destroy every old tile.
        Assert.All(old, t => Assert.False(t));
    }

    [Fact]
    public void TileAtNeighboursAndTilesInRangeFindTheTilesOnTheMap()
    {
        Play.Start();
        Grid grid = Grid.inst;
        Tile middle = grid.TileAt(new CubeIndex(6, 1, -7));
        // The two-number forms take x and z, with y = -x - z: (6, -7) gives y = 1.
        Assert.Same(middle, grid.TileAt(6, 1, -7));
        Assert.Same(middle, grid.TileAt(6, -7));
        // An index off the map gives null rather than throwing.
        Assert.Null(grid.TileAt(0, -1, 1));

        Assert.Equal(6, grid.Neighbours(middle).Count);
        Assert.All(grid.Neighbours(middle), n => Assert.Equal(1, grid.Distance(middle, n)));
        Assert.Equal(grid.Neighbours(middle), grid.Neighbours(middle.index));
        Assert.Equal(grid.Neighbours(middle), grid.Neighbours(6, 1, -7));
        Assert.Equal(grid.Neighbours(middle), grid.Neighbours(6, -7));
        // The corner [0,0,0] has only two neighbours on this map, returned in this order.
        Assert.Equal(new[] { "[1,0,-1]", "[0,1,-1]" }, grid.Neighbours(0, 0).Select(t => t.index.ToString()));
        Assert.Empty(grid.Neighbours((Tile)null));

        // A full hex of range r holds 1 + 3r(r + 1) tiles: 7 for r = 1 and 19 for r = 2; at the
        // corner only 3 of the 7 exist.
        Assert.Equal(7, grid.TilesInRange(middle, 1).Count);
        Assert.Equal(19, grid.TilesInRange(middle.index, 2).Count);
        Assert.Equal(7, grid.TilesInRange(6, 1, -7, 1).Count);
        Assert.Equal(3, grid.TilesInRange(0, 0, 1).Count);
    }

    [Fact]
    public void DistanceAndLineDrawCountEachTileOnce()
    {
        Play.Start();
        Grid grid = Grid.inst;
        Assert.Equal(1, Grid.Distance(new CubeIndex(0, 0, 0), new CubeIndex(1, -1, 0)));
        // Worked: to (2,-1,-1) the coordinates differ by 2, 1 and 1, a distance of 2 hex steps.
        Assert.Equal(2, Grid.Distance(new CubeIndex(0, 0, 0), new CubeIndex(2, -1, -1)));

        Tile start = grid.TileAt(0, 0, 0), end = grid.TileAt(4, 0, -4);
        List<Tile> line = grid.LineDraw(start, end);
        // Four steps apart gives five tiles, both ends included, each adjacent to the one before.
        Assert.Equal(5, line.Count);
        Assert.Same(start, line[0]);
        Assert.Same(end, line[4]);
        for (int i = 1; i < line.Count; i++)
            Assert.Equal(1, grid.Distance(line[i - 1], line[i]));
        Assert.Equal(line.Select(t => t.index), FCubeIndex.LineDraw(start, end));
        // A line from a tile to itself holds just that tile.
        Assert.Single(grid.LineDraw(start, start));

        // Rounding each part gives (0, 0, -1), which sums to -1; the expected [0,1,-1] is that
        // result with y set to -x - z, where x and y are both off by 0.4.
        CubeIndex rounded = FCubeIndex.HexRound(new FCubeIndex(0.4f, 0.4f, -0.8f));
        Assert.Equal("[0,1,-1]", rounded.ToString());
        // Rounds to (2, 0, -1), which sums to 1; only the zero-sum result is checked, not which
        // part was corrected.
        rounded = FCubeIndex.HexRound(new FCubeIndex(1.6f, -0.3f, -1.3f));
        Assert.Equal(0, rounded.x + rounded.y + rounded.z);
    }

    [Fact]
    public void TileMaterialsShowTheTypeUnlessFoggedAndWiresHideUnderFog()
    {
        Play.Start();
        Grid grid = Grid.inst;
        Tile tile = grid.TileAt(6, 1, -7);
        // names[type] needs TileType.EMPTY to be 0 and the six types to run in this order up to
        // MOUNTAIN.
        string[] names = { "Empty", "Outpost", "AlliedHQ", "EnemyHQ", "PlayerHQ", "Mountain" };
        tile.FogOfWar = false;
        for (int type = TileType.EMPTY; type <= TileType.MOUNTAIN; type++)
        {
            grid.SetTileMaterial(type, tile);
            Assert.Equal(names[type], tile.GetComponent<MeshRenderer>().material.name);
            Assert.Equal(type, tile.BoardType);
            // Resetting to EMPTY between the two calls shows that the string overload, keyed by
            // the index text, sets type and material itself.
            grid.SetTileMaterial(TileType.EMPTY, tile.index.ToString());
            Assert.Equal(TileType.EMPTY, tile.BoardType);
            grid.SetTileMaterial(type, tile.index.ToString());
            Assert.Equal(names[type], tile.GetComponent<MeshRenderer>().material.name);
            Assert.Equal(type, tile.BoardType);
        }
        tile.FogOfWar = true;
        grid.SetTileMaterial(TileType.OUTPOST, tile);
        // Under fog the tile shows Fog but still records its type.
        Assert.Equal("Fog", tile.GetComponent<MeshRenderer>().material.name);
        Assert.Equal(TileType.OUTPOST, tile.BoardType);

        KeyValuePair<GameObject, GameManager.Wire> wire = GameManager.inst.g.wireObjects.First();
        // A wire is hidden only while both of its end tiles are fogged; after RefreshMap, one
        // unfogged end is enough to show it.
        wire.Value.start.FogOfWar = wire.Value.end.FogOfWar = true;
        grid.RefreshMap();
        Assert.False(wire.Key.activeSelf);
        wire.Value.end.FogOfWar = false;
        grid.RefreshMap();
        Assert.True(wire.Key.activeSelf);
        wire.Value.start.FogOfWar = false;
        grid.RefreshMap();
        Assert.True(wire.Key.activeSelf);
    }
}
