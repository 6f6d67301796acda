/*
 * Plays fogged games forward in simulated time and checks how they end: the enemy spreading from
 * its HQ toward a target tile, the loss when it takes the player's HQ, and the win when the enemy
 * HQ is unfogged. Each test starts with Play.StartFogged, advances with Play.Run wait commands or
 * Play.Until, and reads GameManager.inst and Grid.inst, so every check reads whichever game the
 * latest start built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndGameTests
{
    /// <summary>
    /// Reading canvasRenderer adds a CanvasRenderer when there is none, so this never fails; the
    /// value stays 1 unless a fade or SetAlpha has moved it.
    /// </summary>
    static float Alpha(MaskableGraphic image) { return image.canvasRenderer.GetAlpha(); }

    [Fact]
    public void TheEnemyTakesTheNearestFreeTileAndThenANewOutpost()
    {
        Play.StartFogged();
        GridSearch.ExpandingEntities enemy = GameManager.inst.enemy;
        Tile hq = Grid.inst.TileAt(GameManager.inst.g.EnemyBase);
        Assert.Equal(new[] { hq }, enemy.territory);
        // The HQ's neighbours, nearest to the enemy's target first by straight-line distance.
        List<Tile> free = Grid.inst.Neighbours(hq).OrderBy(n => GridSearch.EuclideanDistance(n.index, enemy.targetTileIndices)).ToList();
        Grid.inst.SetTileMaterial(TileType.MOUNTAIN, free[0]);
        // The nearest is made a mountain and every mountain is then dropped, so free[0] is the
        // nearest neighbour the enemy may still take.
        free.RemoveAll(n => n.BoardType == TileType.MOUNTAIN);

        Play.Run("wait 6");
        Assert.Equal(2, enemy.territory.Count);
        Tile taken = enemy.territory[1];
        // Distances are compared, not tiles, so either of two equally near neighbours passes.
        Assert.Equal(GridSearch.EuclideanDistance(free[0].index, enemy.targetTileIndices), GridSearch.EuclideanDistance(taken.index, enemy.targetTileIndices));
        Assert.Equal(TileType.ENEMY, taken.BoardType);
        // A fogged tile shows Fog whatever its type; after unfogging, RefreshMap must switch it to
        // EnemyHQ.
        Assert.Equal(taken.FogOfWar ? "Fog" : "EnemyHQ", taken.GetComponent<MeshRenderer>().material.name);
        taken.FogOfWar = false;
        Grid.inst.RefreshMap();
        Assert.Equal("EnemyHQ", taken.GetComponent<MeshRenderer>().material.name);

        // A neighbour of the new tile that is not owned, a mountain or the player's becomes the
        // target, one step away.
        Tile target = Grid.inst.Neighbours(taken).First(n => !enemy.territory.Contains(n) && n.BoardType != TileType.MOUNTAIN && n.BoardType != TileType.PLAYER);
        enemy.targetTileIndices = target.index;
        Play.Run("wait 6");
        Assert.Contains(target, enemy.territory);
        // Once it holds the target, the enemy has picked a new target from the outposts list that
        // it does not yet own.
        Assert.Contains(enemy.targetTileIndices, GameManager.inst.g.Outposts);
        Assert.DoesNotContain(Grid.inst.TileAt(enemy.targetTileIndices), enemy.territory);
    }

    // Whether the enemy can reach the player's HQ: mountains may wall it in.
    static bool Reachable()
    {
        HashSet<Tile> seen = new HashSet<Tile> { Grid.inst.TileAt(GameManager.inst.g.EnemyBase) };
        Queue<Tile> queue = new Queue<Tile>(seen);
        // Breadth-first search over non-mountain tiles; seen.Add is false for a tile already
        // visited, so each tile is queued at most once.
        while (queue.Count > 0)
            foreach (Tile n in Grid.inst.Neighbours(queue.Dequeue()))
                if (n.BoardType != TileType.MOUNTAIN && seen.Add(n))
                    queue.Enqueue(n);
        return seen.Contains(Grid.inst.TileAt(GameManager.inst.g.PlayerBase));
    }

    [Fact]
    public void WithNoInputTheEnemyTakesThePlayersHQAndTheGameIsLost()
    {
        // Restarts until a path exists, since a walled-in enemy could never take the HQ and the
        // loop below would hit its cap.
        do { Play.StartFogged(); } while (!Reachable());
        GameManager manager = GameManager.inst;
        string log = "";
        // Steps 0.02 s at a time until Lose shows; 60000 frames cap the game at 1200 simulated
        // seconds. log keeps only the last step's output, so DoorKnock must appear in that step.
        for (int frame = 0; !manager.Lose.gameObject.activeSelf; frame++)
        {
            Assert.True(frame < 60000, "no loss");
            log = Play.Run("wait 0.02");
        }
        Assert.Contains(Grid.inst.TileAt(manager.g.PlayerBase), manager.enemy.territory);
        Assert.Contains("DoorKnock", log);
        Assert.True(manager.FadeToBlacker.gameObject.activeSelf);
        // Lose has only just appeared: its alpha rounds to 0.01 at three decimals.
        Assert.Equal(0.01f, Alpha(manager.Lose), 3);
        // Kept to show below that the enemy stops spreading after the loss.
        int taken = manager.enemy.territory.Count;

        Play.Run("wait 1.5");
        Assert.InRange(Alpha(manager.Lose), 0.4f, 0.6f);
        Assert.InRange(Alpha(manager.FadeToBlacker), 0.4f, 0.6f);
        Play.Run("wait 12");
        string screen = Room.Screen();
        Assert.StartsWith("camera: DoorStation (0.00 off)", screen);
        Assert.Contains("image: Lose, alpha 1.00", screen);
        Assert.Equal(taken, manager.enemy.territory.Count);
        Assert.False(manager.Win.gameObject.activeSelf);
    }

    [Fact]
    public void SeeingTheEnemyHQWinsTheGame()
    {
        Play.StartFogged();
        GameManager manager = GameManager.inst;
        Grid.inst.TileAt(manager.g.EnemyBase).FogOfWar = false;
        Play.Until(() => manager.Win.gameObject.activeSelf, 6.1f);
        Assert.True(manager.FadeToBlacker.gameObject.activeSelf);
        // The win comes before the enemy has taken any tile beyond its HQ.
        Assert.Single(manager.enemy.territory);

        Play.Run("wait 0.5");
        // Win is about halfway after 0.5 s, where Lose above needed 1.5 s.
        Assert.InRange(Alpha(manager.Win), 0.4f, 0.6f);
        Play.Run("wait 12");
        Assert.Equal(1f, Alpha(manager.Win), 3);
        Assert.Equal(1f, Alpha(manager.FadeToBlacker), 3);
        Assert.Single(manager.enemy.territory);
        Assert.False(manager.Lose.gameObject.activeSelf);
    }
}
