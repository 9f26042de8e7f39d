/*
 * Checks that an enabled terrain, after one frame, looks up ground blocks by integer cell, forgets
 * and destroys a deleted block, and registers and reparents a block written in later.
 */
using UnityEngine;
using Xunit;

public class TerrainTests : SceneTest
{
    [Fact]
    public void TerrainRecordsItsBlocksByCell()
    {
        TerrainGenerator terrain = Terrain();
        Ground(terrain, "Dirt", 3, 7);
        GameObject stone = Ground(terrain, "Stone", 4, 7);
        terrain.enabled = true;
        Host.Frame();

        Assert.Equal("Dirt", terrain.CheckBlock(3, 7).name);
        // The cell is the centre's x less half a unit, rounded, so a centre at 4.5 gives cell 4.
        Assert.Same(stone, terrain.CheckBlock(Mathf.RoundToInt(stone.transform.position.x - 0.5f), 7));
        Assert.Null(terrain.CheckBlock(5, 7));

        terrain.DeleteBlock(stone);
        Host.Frame();
        Assert.Null(terrain.CheckBlock(4, 7));
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(stone == null);

        GameObject brick = Make("Brick", typeof(BoxCollider2D));
        brick.transform.position = new Vector2(6.5f, 2.5f);
        terrain.WriteBlock(brick);
        // The centre (6.5, 2.5) maps to cell (6, 2).
        Assert.Same(brick, terrain.CheckBlock(6, 2));
        Assert.Same(terrain.transform, brick.transform.parent);
    }
}
