using UnityEngine;
using Xunit;

public class J27HeatTests : KitchenTest
{
    [Fact]
    public void LitFurnacesMeltOreIntoABlockMakeABarRoastABunAndBakeABrick()
    {
        ItemClass ore = Asset<ItemClass>("IronOre");
        ore._melting = 2;
        ore._waterName = "Magma";
        BlockClass gold = Asset<BlockClass>("Gold"), iron = Asset<BlockClass>("Iron");
        gold._index = 20;
        gold._tex = Blank("GoldBlock");
        iron._index = 10;
        iron._tex = Blank("IronBlock");
        Cook._blocks = new[] { gold, iron };
        ItemClass bar = Asset<ItemClass>("IronBar");
        bar._melting = 2;
        bar._item = Host.Prefab(Make("IronBar", typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D)));

        Furnace furnace = Furnace(Vector2.zero);
        Pot pot = Pot(new Vector2(0, 1));
        pot._orePass = new[] { ore };
        for (int i = 0; i < 5; i++) Item("IronOre", new Vector2(0, 1));
        GameObject mould = Make("BarMaker", typeof(BoxCollider2D), typeof(BarMaker));
        mould.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 0.5f);
        mould.transform.position = new Vector2(-1.1f, 0.8f);
        BarMaker barMaker = mould.GetComponent<BarMaker>();
        barMaker._sp = Sprite(mould, "Liquid", false);
        barMaker._water = Child(mould, "Level", Vector2.zero).transform;
        barMaker._ores = new[] { ore };
        barMaker._magmas = new[] { bar };
        Item("IronOre", mould.transform.position);

        Furnace3 oven = Furnace3(new Vector2(5, 0));
        GameObject pan = Make("Pan", typeof(BoxCollider2D), typeof(Pan));
        pan.GetComponent<BoxCollider2D>().size = new Vector2(1, 0.1f);
        pan.transform.position = new Vector2(5, 0.6f);
        GameObject bun = Item("Bun", pan.transform.position, "Item", typeof(Bun));
        Bun roast = bun.GetComponent<Bun>();
        roast._newTex = Sprite(bun, "RoastedBun");
        roast._newTex.color = Color.clear;
        roast._index = 0.1f;
        roast._newName = "RoastedBun";
        GameObject clay = Item("ClayBrick", new Vector2(5.3f, -0.3f), "Item", typeof(ClayBrick));
        clay.GetComponent<ClayBrick>()._brick = Blank("Brick");
        Host.Frame();

        // A stump fuels the furnace and flint and steel lights it; coal fuels the oven, lit by its button.
        GameObject stump = Fuel("Stump", Vector2.zero, 1.5f);
        Assert.Same(furnace.transform, stump.transform.parent);
        Assert.False(HookScript.enabled);
        Fuel("Coal", oven.transform.position);
        Strike(Vector2.zero);
        Assert.Equal("FurnaceLit", furnace.GetComponent<SpriteRenderer>().sprite.name);
        oven.Activation();
        Assert.True(oven._par.activeSelf);

        Host.Seconds(31);
        Assert.Equal("RoastedBun", bun.name);
        Assert.Equal("RoastedBun", bun.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("Brick", clay.name);
        Assert.Equal("Brick", clay.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(1, pot._type);
        Assert.Equal("Magma", pot._water.name);
        GameObject ironBar = At(mould.transform.position, "IronBar");
        Assert.Same(mould.transform, ironBar.transform.parent);
        Assert.Equal("Shelf", ironBar.tag);

        // 25 melt steps fill the pot; ten seconds after the last heat it casts.
        Host.Seconds(60);
        Assert.True(stump == null);
        Assert.Equal("Furnace", furnace.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, pot._mode);
        Host.Seconds(10);
        GameObject block = At(pot.transform.position, "IronBlock");
        Assert.Equal("Block", block.tag);
        Assert.Equal(0, pot._mode);
        Assert.Equal(0, pot._type);
    }
}
