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
    public void WorldGenerationEndsWithoutThrowingOverRepeatedStarts()
    {
        for (int i = 0; i < 200; i++)
        {
            Play.Start();
            Assert.NotNull(Grid.inst.TileAt(GameManager.inst.g.AlliedBase));
            Assert.NotNull(Grid.inst.TileAt(GameManager.inst.g.EnemyBase));
        }
    }
}
