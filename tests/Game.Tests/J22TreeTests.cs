using System.Linq;
using UnityEngine;
using Xunit;

public class J22TreeTests : BlockSceneTest
{
    [Fact]
    public void TreeBedAndOakGrowBearFruitAndBreakIntoTrunksAndLeaves()
    {
        terrain = Terrain();
        GameObject dirt = Ground(terrain, "Dirt", 3, 5);
        Ground(terrain, "DirtBone", 10, 5);
        BlockClass oakLog = Class("OakLog", 50);
        Scene(new[] { oakLog });
        Axe axe = Tool<Axe>("Axe");
        axe.rb = axe.GetComponent<Rigidbody2D>();
        axe._canBreak = new[] { oakLog };
        axe._canRepair = new BlockClass[0];

        // A tree bed: sapling for 30 s, then logs, the top one a crown.
        GardenClass oak = Garden("OakLog", 4, "Sapling", "OakLog", "Leaves");
        oak._height = 4;
        oak._fruit = Host.Prefab(Body("Apple", Vector2.zero));
        dirt.AddComponent<Fertilized>();
        Plant(dirt, oak);
        Assert.Equal("OakLogBed", terrain.CheckBlock(3, 6).name);
        Host.Seconds(31);
        Tree bedTree = GameObject.Find("Tree").GetComponent<Tree>();
        Assert.Equal(new[] { 6.5f, 7.5f, 8.5f, 9.5f }, bedTree.logO.Select(l => l.transform.position.y));
        Assert.Equal(bedTree.logO, Enumerable.Range(6, 4).Select(y => terrain.CheckBlock(3, y)));
        Assert.Equal(19, bedTree.logO[3].GetComponent<Crown>()._leavesObj.Count);
        Assert.Equal("Dirt", dirt.name);

        // SaplingOak, held by the hand, lands on a DirtBone and grows a Root oak there.
        Root root = Make("Oak", typeof(Tree), typeof(Animator)).AddComponent<Root>();
        root._height = 3;
        root._scale = 1;
        root._spaling = Host.Prefab(Body("SaplingOak", Vector2.zero));
        root._spaling.AddComponent<SaplingOak>();
        Host.Prefab(root.gameObject);
        GameObject sapling = Body("SaplingOak", new Vector2(10.5f, 6.7f));
        sapling.AddComponent<SaplingOak>()._root = root.gameObject;
        sapling.AddComponent<Crafting>();
        sapling.GetComponent<Rigidbody2D>().velocity = Vector2.down * 5;
        Host.Frames(3);
        Assert.Null(sapling.GetComponent<Rigidbody2D>());
        Host.Seconds(12.1f);
        Assert.True(sapling == null);
        Root grown = GameObject.Find("Oak").GetComponent<Root>();
        for (int i = 0; i < 5; i++) { Host.Frame(); grown.CreateBlock(); }
        Host.Frame();
        Assert.True(grown == null);
        Tree oakTree = GameObject.Find("Oak").GetComponent<Tree>();
        Assert.Equal(new[] { 6.5f, 7.5f, 8.5f, 9.5f }, oakTree.logO.Select(l => l.transform.position.y));
        Assert.All(oakTree.logO, l => Assert.Equal(10.5f, l.transform.position.x));
        Crown crown = oakTree.logO[3].GetComponent<Crown>();
        Assert.Equal(19, crown._leavesObj.Count);

        // Both crowns bear fruit on a leaf within 20 minutes.
        for (int s = 0; s < 1200 && !GameObject.Find("Apple") | !GameObject.Find("SaplingOak"); s += 10) Host.Seconds(10);
        foreach (string fruit in new[] { "Apple", "SaplingOak" })
            Assert.NotNull(GameObject.Find(fruit).GetComponent<Holder>());

        // A broken log sends the logs above down as a Trunk; a log of the trunk leaves it.
        Hit(axe, bedTree.logO[1], Vector2.left);
        Trunk trunk = GameObject.Find("Trunk").GetComponent<Trunk>();
        Assert.Equal(new[] { 8.5f, 9.5f }, trunk._detail.Select(l => l.transform.position.y));
        Assert.All(trunk._detail, l => Assert.Equal("Tree", l.tag));
        Assert.Equal(3, trunk.GetComponent<Rigidbody2D>().mass);
        Assert.Single(bedTree.logO);
        Assert.All(Enumerable.Range(7, 3), y => Assert.Null(terrain.CheckBlock(3, y)));
        Hit(axe, trunk._detail[0], Vector2.left);
        Assert.Single(trunk._detail);

        // The oak breaks the same way: its crown drops the leaves, a log sends the one above down.
        Hit(axe, oakTree.logO[3], Vector2.left);
        Assert.All(crown._leavesObj, l => Assert.True(l.transform.parent == null && l.GetComponent<Rigidbody2D>() && l.tag == "Block"));
        GameObject top = oakTree.logO[2];
        Hit(axe, oakTree.logO[1], Vector2.left);
        Assert.Equal(new[] { top }, top.transform.parent.GetComponent<Trunk>()._detail);
        Assert.Single(oakTree.logO);
    }
}
