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
        (axe.rb, axe._canBreak, axe._canRepair) = (axe.GetComponent<Rigidbody2D>(), new[] { oakLog }, new BlockClass[0]);

        // A tree bed: sapling for 30 s, then logs, the top one a crown.
        GardenClass oak = Garden("OakLog", 4, "Sapling", "OakLog", "Leaves");
        (oak._height, oak._fruit) = (4, Host.Prefab(Body("Apple", Vector2.zero)));
        dirt.AddComponent<Fertilized>();
        Plant(dirt, oak);
        Host.Seconds(31);
        Tree bedTree = GameObject.Find("Tree").GetComponent<Tree>();
        Assert.Equal(new[] { 6.5f, 7.5f, 8.5f, 9.5f }, bedTree.logO.Select(l => l.transform.position.y));
        Assert.Equal(bedTree.logO, Enumerable.Range(6, 4).Select(y => terrain.CheckBlock(3, y)));
        Assert.Equal(19, bedTree.logO[3].GetComponent<Crown>()._leavesObj.Count);
        Assert.Equal("Dirt", dirt.name);

        // SaplingOak, held by the hand, lands on a DirtBone and grows a Root oak there.
        Root root = Make("Oak", typeof(Tree), typeof(Animator)).AddComponent<Root>();
        (root._height, root._scale, root._spaling) = (3, 1, Host.Prefab(Body("SaplingOak", Vector2.zero)));
        root._spaling.AddComponent<SaplingOak>();
        Host.Prefab(root.gameObject);
        GameObject sapling = Body("SaplingOak", new Vector2(10.5f, 6.7f));
        sapling.AddComponent<SaplingOak>()._root = root.gameObject;
        sapling.AddComponent<Crafting>();
        sapling.GetComponent<Rigidbody2D>().velocity = Vector2.down * 5;
        Host.Seconds(12.2f);
        Assert.True(sapling == null);
        Root grown = GameObject.Find("Oak").GetComponent<Root>();
        for (int i = 0; i < 5; i++) { Host.Frame(); grown.CreateBlock(); }
        Host.Frame();
        Tree oakTree = GameObject.Find("Oak").GetComponent<Tree>();
        Assert.Equal(new[] { 6.5f, 7.5f, 8.5f, 9.5f }, oakTree.logO.Select(l => l.transform.position.y));
        Crown crown = oakTree.logO[3].GetComponent<Crown>();
        Assert.True(grown == null && crown._leavesObj.Count == 19);

        // Both crowns bear fruit on a leaf within 20 minutes.
        for (int s = 0; s < 1200 && !GameObject.Find("Apple") | !GameObject.Find("SaplingOak"); s += 10) Host.Seconds(10);
        foreach (string fruit in new[] { "Apple", "SaplingOak" })
            Assert.NotNull(GameObject.Find(fruit).GetComponent<Holder>());

        // A broken log sends the logs above down as a Trunk; a log of the trunk leaves it.
        Hit(axe, bedTree.logO[1], Vector2.left);
        Trunk trunk = GameObject.Find("Trunk").GetComponent<Trunk>();
        Assert.Equal(new[] { 8.5f, 9.5f }, trunk._detail.Select(l => l.transform.position.y));
        Assert.True(trunk.GetComponent<Rigidbody2D>().mass == 3 && bedTree.logO.Count == 1);
        Assert.All(Enumerable.Range(7, 3), y => Assert.Null(terrain.CheckBlock(3, y)));
        Hit(axe, trunk._detail[0], Vector2.left);
        Assert.Single(trunk._detail);

        // The oak breaks the same way: its crown drops the leaves, a log sends the one above down.
        Hit(axe, oakTree.logO[3], Vector2.left);
        Assert.All(crown._leavesObj, l => Assert.True(l.transform.parent == null && l.GetComponent<Rigidbody2D>() && l.tag == "Block"));
        GameObject seed = GameObject.Find("SaplingOak");
        Assert.True(seed.GetComponent<Rigidbody2D>() && !seed.GetComponent<Holder>() && seed.tag != "Shelf");
        GameObject top = oakTree.logO[2];
        Hit(axe, oakTree.logO[1], Vector2.left);
        Assert.Equal(new[] { top }, top.transform.parent.GetComponent<Trunk>()._detail);
        Assert.Single(oakTree.logO);
    }
}
