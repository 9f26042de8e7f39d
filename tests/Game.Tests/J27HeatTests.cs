using UnityEngine;
using Xunit;

public class J27HeatTests : KitchenTest
{
    [Fact]
    public void LitFurnacesMeltOreIntoABlockMakeABarRoastABunAndBakeABrick()
    {
        ItemClass ore = new ItemClass { name = "IronOre", _melting = 2, _waterName = "Magma" };
        GameObject bar = Host.Prefab(Make("IronBar", typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D)));
        Cook._blocks = new[] { new BlockClass { _index = 20, _tex = Blank("GoldBlock") }, new BlockClass { _index = 10, _tex = Blank("IronBlock") } };

        // The furnace under a pot of five ores, a bar mould at its side with one more.
        Furnace furnace = Furnace<Furnace>("Furnace", Vector2.zero);
        Pot pot = Pot(new Vector2(0, 1));
        pot._orePass = new[] { ore };
        for (int i = 0; i < 5; i++) Item("IronOre", new Vector2(0, 1));
        BarMaker barMaker = Make("BarMaker", typeof(BoxCollider2D), typeof(BarMaker)).GetComponent<BarMaker>();
        barMaker.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 0.5f);
        barMaker.transform.position = new Vector2(-1.1f, 0.8f);
        barMaker._sp = Sprite(barMaker.gameObject, "Liquid", false);
        barMaker._water = Child(barMaker.gameObject, "Level", Vector2.zero).transform;
        barMaker._ores = new[] { ore };
        barMaker._magmas = new[] { new ItemClass { _melting = 2, _item = bar } };
        Item("IronOre", barMaker.transform.position);

        // The oven (Furnace3) under a pan with a bun; a clay brick inside.
        Furnace3 oven = Furnace<Furnace3>("Furnace3", new Vector2(5, 0));
        // The pan stands on its side, so its strip reaches up to a small bun above its centre.
        GameObject pan = Make("Pan", typeof(BoxCollider2D), typeof(Pan));
        pan.transform.position = new Vector2(5, 0.6f);
        pan.transform.eulerAngles = new Vector3(0, 0, 90);
        Bun bun = Item("Bun", new Vector2(5, 1), typeof(Bun)).GetComponent<Bun>();
        bun.transform.localScale = Vector2.one * 0.2f;
        bun._newTex = Sprite(bun.gameObject, "RoastedBun");
        bun._newTex.color = Color.clear;
        bun._index = 0.1f;
        bun._newName = "RoastedBun";
        ClayBrick clay = Item("ClayBrick", new Vector2(5.3f, -0.3f), typeof(ClayBrick)).GetComponent<ClayBrick>();
        clay._brick = Blank("Brick");
        Pot ovenPot = Pot(new Vector2(5, 1.1f));
        ovenPot._orePass = new[] { ore };
        Item("IronOre", ovenPot.transform.position);
        Host.Frame();

        // A stump fuels the furnace, flint and steel lights it; coal fuels the oven, lit by its button.
        GameObject stump = Fuel("Stump", Vector2.zero, 1.5f);
        Assert.Same(furnace.transform, stump.transform.parent);
        Fuel("Coal", oven.transform.position);
        Strike(Vector2.zero);
        Assert.Equal("FurnaceLit", furnace.GetComponent<SpriteRenderer>().sprite.name);
        oven.Activation();

        Host.Seconds(31);
        Assert.Equal("RoastedBun", bun.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Brick", clay.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Brick", clay.name);
        Assert.Equal("Magma", pot._water.name);
        Assert.Equal("Magma", ovenPot._water.name);
        Assert.Same(barMaker.transform, At(barMaker.transform.position, "IronBar").transform.parent);

        // 25 melt steps fill the pot; the stump burns out; ten seconds after the last heat it casts.
        Host.Seconds(60);
        Assert.True(stump == null);
        Assert.Equal("Furnace", furnace.GetComponent<SpriteRenderer>().sprite.name);
        Host.Seconds(10);
        Assert.Equal("Block", At(pot.transform.position, "IronBlock").tag);
        Assert.Equal(0, pot._type);

        // Its fire dies down after burnout, so new fuel can be lit again.
        Fuel("Coal", Vector2.zero);
        furnace.Activation();
        Assert.Equal("FurnaceLit", furnace.GetComponent<SpriteRenderer>().sprite.name);
    }
}
