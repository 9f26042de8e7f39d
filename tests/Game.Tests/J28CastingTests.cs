using UnityEngine;
using Xunit;

public class J28CastingTests : KitchenTest
{
    /// <summary>A part with a glow child; the foundries cast it.</summary>
    private static GameObject Part(string name, GameObject parent, params System.Type[] components)
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D));
        foreach (System.Type t in components) g.AddComponent(t);
        g.GetComponent<SpriteRenderer>().sprite = Blank(name);
        Sprite(g, "Glow");
        if (parent) g.transform.parent = parent.transform;
        return g;
    }

    [Fact]
    public void FoundriesCastFromPotsHotCastsFadeInCoolAndASwordHardensOnTheAnvil()
    {
        // The furnace melts a block in the pot beside a heated foundry that casts swords (near the
        // world centre, as ItemManager clears loose items far from it).
        Vector2 o = new Vector2(20, 70);
        BlockClass iron = Asset<BlockClass>("IronBlock");
        iron._index = 10;
        iron._meltName = "Magma";
        Furnace(o);
        Pot pot = Pot(o + Vector2.up);
        pot._blockPass = new[] { iron };
        Make("IronBlock", typeof(BoxCollider2D), typeof(Rigidbody2D)).tag = "Block";
        Find("IronBlock").transform.position = pot.transform.position;
        GameObject cast = Make("Foundry", typeof(BoxCollider2D), typeof(Foundry));
        cast.GetComponent<BoxCollider2D>().isTrigger = true;
        cast.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1);
        cast.transform.position = o + Vector2.left;
        Foundry foundry = cast.GetComponent<Foundry>();
        foundry._isHotting = true;
        foundry._passName = "Magma";
        foundry._melting = 10;
        foundry._point = Child(cast, "Point", new Vector2(0, 0.5f)).transform;
        foundry._water = Child(cast, "Level", Vector2.zero).transform;
        foundry._water.localScale = new Vector2(1, 0);
        foundry._liquid = Child(cast, "Liquid", new Vector2(0, 0.4f), typeof(Liquid));
        Liquid liquid = foundry._liquid.GetComponent<Liquid>();
        liquid._foundry = foundry;
        liquid._wayPoints = new[] { Child(cast, "Way1", Vector2.zero).transform, Child(cast, "Way2", new Vector2(0, -0.3f)).transform };
        liquid._moveSpeed = 10;
        foundry._liquid.SetActive(false);
        foundry._detail = Part("Sword", cast, typeof(Hot));
        foundry._detail.tag = "Weapon";
        foundry._detail.transform.localPosition = new Vector3(0, 0, -1);
        Hot blade = foundry._detail.GetComponent<Hot>();
        blade._rb = foundry._detail.GetComponent<Rigidbody2D>();
        blade._hotLight = foundry._detail.transform.GetChild(0).gameObject;
        blade._isSword = true;
        blade._timeFreez = 40;
        foundry._detail.SetActive(false);
        Make("Anvil", typeof(BoxCollider2D)).transform.position = o + new Vector2(-4, 0);

        // The oven heats Pot3 with ores at the point Foundry3 draws from; its part comes out as Hot3.
        Furnace3 oven = Furnace3(new Vector2(15.8f, 72.9f));
        GameObject cauldron = Make("Pot", typeof(BoxCollider2D), typeof(Pot3));
        cauldron.transform.position = new Vector2(15.8f, 73.9f);
        Pot3 pot3 = cauldron.GetComponent<Pot3>();
        pot3._water = Child(cauldron, "Water", Vector2.zero).transform;
        pot3._water.localScale = new Vector2(1, 0);
        pot3._orePass = new[] { "IronOre" };
        for (int i = 0; i < 5; i++) Item("IronOre", cauldron.transform.position);
        Foundry3 foundry3 = Make<Foundry3>("Foundry3");
        foundry3.transform.position = new Vector2(17.5f, 73);
        foundry3._water = Child(foundry3.gameObject, "Water", Vector2.zero, typeof(water3));
        foundry3._water.GetComponent<water3>()._foundry = foundry3;
        foundry3._water.SetActive(false);
        foundry3._detailWater = Child(foundry3.gameObject, "DetailWater", Vector2.zero).transform;
        foundry3._detailWater.localScale = new Vector2(1, 0);
        foundry3._detail = Host.Prefab(Part("Gear", null, typeof(Hot3)));
        foundry3._detail.GetComponent<Hot3>()._hotLight = foundry3._detail.transform.GetChild(0).gameObject;
        Host.Frame();

        Fuel("Coal", o);
        Fuel("Coal", oven.transform.position, 1.5f);
        Strike(o);
        oven.Activation();
        Host.Seconds(19);
        Assert.Equal(2, pot._mode);
        Assert.Equal("Magma", pot._water.name);

        // The full pot hooked over the foundry's point pours a hundred drops along the waypoints.
        Grab(pot.gameObject);
        DragTo(o + new Vector2(-1, 0.9f));
        Host.Seconds(7);
        Drop();
        Assert.Equal(0, pot._mode);
        Assert.False(pot._water.gameObject.activeSelf);
        GameObject sword = foundry._currentDetail;
        Assert.Equal("HotSword", sword.name);
        Assert.Equal(10, sword.GetComponent<Hot>()._index);
        Assert.Equal(0, sword.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(1, foundry._water.localScale.y);
        Host.Seconds(30);
        Assert.Equal(1, sword.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal("Shelf", sword.tag);
        Assert.Equal(0, foundry._water.localScale.y);

        // Taken off the mould onto the anvil, the hot sword is hammered and hardens; then it cools.
        Grab(sword);
        Assert.Equal("Weapon", sword.tag);
        DragTo(o + new Vector2(-4, 0.8f));
        GameObject hammer = Item("Hammer", o + new Vector2(-4, 3), "Item", typeof(AudioSource), typeof(Hammer));
        hammer.GetComponent<PolygonCollider2D>().isTrigger = true;
        Hammer hit = hammer.GetComponent<Hammer>();
        hit._rb = hammer.GetComponent<Rigidbody2D>();
        hit._canBreak = hit._canRepair = new BlockClass[0];
        hit._particklesSparks = Particles("Sparks");
        hit._hitSword = new AudioClip[3];
        Host.Frame();
        hit._rb.velocity = new Vector2(0, -15);
        Host.Frames(5);
        Drop();
        Settle(sword);
        Assert.Equal(10.03f, sword.GetComponent<Hot>()._index, 4);
        Assert.Equal(Vector2.zero, hit._rb.velocity);
        Host.Seconds(17);
        Assert.Equal("Sword", sword.name);
        Assert.Equal(0, sword.transform.GetChild(0).GetComponent<SpriteRenderer>().color.a);

        // Pot3 fills in 25 heats and gives its water to Foundry3; each drop's clip ends in water3.Put.
        for (int i = 0; i < 1000 && !foundry3.GetComponent<Shelf>(); i++)
        {
            Host.Frame();
            foreach (Transform drop in foundry3.transform)
                if (drop.gameObject.activeSelf && drop.GetComponent<water3>()) drop.GetComponent<water3>().Put();
        }
        GameObject gear = foundry3.GetComponent<Shelf>()._item;
        Assert.Equal("Gear", gear.name);
        Assert.Same(foundry3.transform, gear.transform.parent);
        Assert.Equal(0, pot3.mode);
        Host.Seconds(17);
        Assert.Equal("Shelf", gear.tag);
        Assert.Null(gear.GetComponent<Hot3>());
        Assert.Equal(0, gear.transform.childCount);
    }
}
