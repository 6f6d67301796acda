using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spreading across the grid: the enemy's advance and the pigeon's report.
/// </summary>
public static class GridSearch
{
    /// <summary>
    /// Rates how far a tile is from a target; lower is nearer.
    /// </summary>
    public delegate float Heuristic(CubeIndex a, CubeIndex b);

    [System.Serializable]
    public class ExpandingEntities
    {
        public CubeIndex startTileIndices;
        public CubeIndex targetTileIndices;
        public Heuristic h;
        public float refreshRate;
        public int Type;
        public List<Tile> territory = new List<Tile>();
    }

    /// <summary>
    /// Straight-line distance between two cube coordinates.
    /// </summary>
    public static float EuclideanDistance(CubeIndex a, CubeIndex b)
    {
        return Mathf.Sqrt(Mathf.Pow(a.x - b.x, 2) + Mathf.Pow(a.y - b.y, 2) + Mathf.Pow(a.z - b.z, 2));
    }

    /// <summary>
    /// The enemy's advance from its start tile, one tile every refreshRate seconds: the tile next
    /// to its territory, not a mountain, that h rates nearest the target. Ends in the win once the
    /// enemy headquarters is seen, in the loss once the player's headquarters is taken, or when no
    /// tile is left to take.
    /// </summary>
    public static IEnumerator EnemyExpand(ExpandingEntities e)
    {
        Tile start = Grid.inst.TileAt(e.startTileIndices);
        e.territory.Add(start);
        while (true)
        {
            yield return new WaitForSeconds(e.refreshRate);
            if (!start.FogOfWar)
            {
                GameManager.inst.WinGame();
                yield break;
            }

            Tile next = null;
            float nearest = 0f;
            foreach (Tile owned in e.territory)
            {
                foreach (Tile n in Grid.inst.Neighbours(owned))
                {
                    if (n.BoardType == TileType.MOUNTAIN || e.territory.Contains(n))
                        continue;
                    float rating = e.h(n.index, e.targetTileIndices);
                    if (next == null || rating < nearest)
                    {
                        next = n;
                        nearest = rating;
                    }
                }
            }
            if (next == null)
                yield break;

            e.territory.Add(next);
            Grid.inst.SetTileMaterial(e.Type, next);
            if (next == Grid.inst.TileAt(GameManager.inst.g.PlayerBase))
            {
                GameManager.inst.LoseGame();
                yield break;
            }
            if (e.territory.Contains(Grid.inst.TileAt(e.targetTileIndices)))
                GameManager.GetNewOutpost();
        }
    }

    /// <summary>
    /// The pigeon's report: the fog lifts around a random tile, ring by ring out to range, a ring
    /// every PropagationRate seconds.
    /// </summary>
    public static IEnumerator ExposeRandomPosition(int range)
    {
        List<Tile> tiles = new List<Tile>(Grid.inst.Tiles.Values);
        Tile center = tiles[Random.Range(0, tiles.Count)];
        for (int ring = 0; ring <= range; ring++)
        {
            foreach (Tile t in Grid.inst.TilesInRange(center, ring))
                t.FogOfWar = false;
            Grid.inst.RefreshMap();
            yield return new WaitForSeconds(GameManager.inst.PropagationRate);
        }
    }
}
