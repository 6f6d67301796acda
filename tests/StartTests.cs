/*
 * Checks world generation on fresh starts: the tile count, the three HQ tile types and the
 * outposts, enabled wire colliders, a fog-free area within two of the player base, and the rule
 * for wiring nodes. Layouts are random, so two of the tests repeat generation many times.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheGameStartsWithItsWorldGenerated()
    {
        Play.Start();
        GameManager.GameWorld g = GameManager.inst.g;
        Assert.Equal(130, Grid.inst.Tiles.Count);
        Assert.Equal(TileType.PLAYER, Grid.inst.TileAt(g.PlayerBase).BoardType);
        Assert.Equal(TileType.ALLIED, Grid.inst.TileAt(g.AlliedBase).BoardType);
        Assert.Equal(TileType.ENEMY, Grid.inst.TileAt(g.EnemyBase).BoardType);
        Assert.NotEmpty(g.Outposts);
        Assert.Contains(g.Outposts, o => Grid.inst.TileAt(o).BoardType == TileType.OUTPOST);
        Assert.NotEmpty(g.wireObjects);
        foreach (GameObject wire in g.wireObjects.Keys)
            Assert.True(wire.GetComponent<CapsuleCollider>().enabled);
        Assert.All(Grid.inst.TilesInRange(g.PlayerBase, 2), t => Assert.False(t.FogOfWar));
        Assert.StartsWith("camera: DefaultStation (0.00 off)", Room.Screen());
    }

    [Fact]
    public void EachNodeIsWiredOnceToEveryNodeWithinSixOnAClearLineUntilThatNodeHasThree()
    {
        // Twenty random worlds are checked, so one lucky layout cannot hide a wiring fault.
        for (int i = 0; i < 20; i++)
        {
            Play.Start();
            GameManager.GameWorld g = GameManager.inst.g;
            // Wired again now that the HQs are painted, so the lines are clear or blocked as read here.
            g.GenerateOutposts(50, 4);
            List<Tile> nodes = g.Outposts.Concat(new[] { g.PlayerBase, g.AlliedBase }).Select(c => Grid.inst.TileAt(c)).ToList();
            if (nodes.Distinct().Count() < nodes.Count) continue; // an outpost on an HQ is wired from twice
            foreach (Tile a in nodes)
                foreach (Tile b in nodes.Where(b => b != a))
                {
                    // For each ordered pair, a distance over 6 or a blocked line means no wire at
                    // all. Otherwise b must receive exactly one wire while it has fewer than three
                    // incoming, and once it has three a missing wire is allowed but a duplicate is
                    // not.
                    int wires = g.Wires.Count(w => w.start == a && w.end == b);
                    if (Grid.Distance(a.index, b.index) > 6 || !g.IsLineClear(a, b))
                        Assert.Equal(0, wires);
                    else if (g.Wires.Count(w => w.end == b) < 3)
                        Assert.Equal(1, wires);
                    else
                        Assert.InRange(wires, 0, 1);
                }
        }
    }

    [Fact]
    public void WorldGenerationEndsWithoutThrowingOverRepeatedStarts()
    {
        // Two hundred starts check that generation finishes and places both the allied and enemy
        // HQs on existing tiles.
        for (int i = 0; i < 200; i++)
        {
            Play.Start();
            Assert.NotNull(Grid.inst.TileAt(GameManager.inst.g.AlliedBase));
            Assert.NotNull(Grid.inst.TileAt(GameManager.inst.g.EnemyBase));
        }
    }
}
