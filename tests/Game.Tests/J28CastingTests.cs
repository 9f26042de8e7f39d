using UnityEngine;
using Xunit;

public class J28CastingTests : KitchenTest
{
    /// <summary>A cast part with a glow child.</summary>
    private static GameObject Part(string name, System.Type heat, out GameObject glow)
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D), heat);
        glow = Sprite(g, "Glow").gameObject;
        return g;
    }

    [Fact]
    public void FoundriesCastFromPotsHotCastsFadeInCoolAndASwordHardensOnTheAnvil()
    {
        // Near the world centre (ItemManager clears items far from it): a furnace melting a block in a
        // pot, and a heated sword mould at its side whose liquid runs down two waypoints.
        Vector2 o = new Vector2(20, 70);
        Furnace<Furnace>("Furnace", o);
        Pot pot = Pot(o + Vector2.up);
        pot._blockPass = new[] { new BlockClass { name = "IronBlock", _meltName = "Magma", _index = 10 } };
        Body("IronBlock", pot.transform.position).tag = "Block";
        Foundry foundry = Make("Foundry", typeof(BoxCollider2D), typeof(Foundry)).GetComponent<Foundry>();
        GameObject mould = foundry.gameObject;
        mould.GetComponent<BoxCollider2D>().isTrigger = true;
        mould.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1);
        mould.transform.position = o + Vector2.left;
        foundry._isHotting = true;
        foundry._passName = "Magma";
        foundry._point = Child(mould, "Point", new Vector2(0, 0.5f)).transform;
        foundry._water = Child(mould, "Level", Vector2.zero).transform;
        foundry._water.localScale = new Vector2(1, 0);
        foundry._liquid = Child(mould, "Liquid", new Vector2(0, 0.4f), typeof(Liquid));
        Liquid liquid = foundry._liquid.GetComponent<Liquid>();
        liquid._foundry = foundry;
        liquid._wayPoints = new[] { mould.transform, foundry._point };
        liquid._moveSpeed = 10;
        foundry._liquid.SetActive(false);
        foundry._detail = Part("Sword", typeof(Hot), out GameObject glow);
        foundry._detail.tag = "Weapon";
        foundry._detail.transform.parent = mould.transform;
        foundry._detail.transform.localPosition = new Vector3(0, 0, -1);
        Hot blade = foundry._detail.GetComponent<Hot>();
        blade._hotLight = glow;
        blade._isSword = true;
        blade._timeFreez = 40;
        foundry._detail.SetActive(false);
        Make("Anvil", typeof(BoxCollider2D)).transform.position = o + new Vector2(-4, 0);

        // The oven heats Pot3's ores at the point Foundry3 draws from; its part cools by Hot3.
        Furnace3 oven = Furnace<Furnace3>("Furnace3", new Vector2(15.8f, 72.9f));
        Pot3 pot3 = Make("Pot", typeof(BoxCollider2D), typeof(Pot3)).GetComponent<Pot3>();
        pot3.transform.position = new Vector2(15.8f, 73.9f);
        pot3._water = Child(pot3.gameObject, "Water", Vector2.zero).transform;
        pot3._water.localScale = new Vector2(1, 0);
        pot3._orePass = new[] { "IronOre" };
        for (int i = 0; i < 5; i++) Item("IronOre", pot3.transform.position);
        Foundry3 foundry3 = Make<Foundry3>("Foundry3");
        foundry3._water = Child(foundry3.gameObject, "Water", Vector2.zero, typeof(water3));
        foundry3._water.GetComponent<water3>()._foundry = foundry3;
        foundry3._water.SetActive(false);
        foundry3._detailWater = Child(foundry3.gameObject, "DetailWater", Vector2.zero).transform;
        foundry3._detailWater.localScale = new Vector2(1, 0);
        foundry3._detail = Host.Prefab(Part("Gear", typeof(Hot3), out glow));
        foundry3._detail.GetComponent<Hot3>()._hotLight = glow;
        Host.Frame();

        Fuel("Coal", o);
        Fuel("Coal", oven.transform.position, 1.5f);
        Strike(o);
        oven.Activation();
        Host.Seconds(19);

        // The full pot hooked over the mould's point pours a hundred drops; the cast fades in with the heat.
        Click(pot.transform.position);
        DragTo(o + new Vector2(-1, 0.9f), 0);
        // A furnace tick while the hundredth drop still falls finds no cast yet to fade in.
        int frames = 0;
        for (; frames < 350 && foundry._container < 100; frames++) Host.Frame();
        foundry.Cooking();
        Host.Frames(350 - frames);
        LetGo(pot.gameObject);
        GameObject sword = foundry._currentDetail;
        Assert.Equal("HotSword", sword.name);
        Assert.Equal(0, sword.GetComponent<SpriteRenderer>().color.a);
        Host.Seconds(30);
        Assert.Equal(1, sword.GetComponent<SpriteRenderer>().color.a);
        Assert.Equal("Shelf", sword.tag);

        // Taken off the mould onto the anvil, the hot sword (the pot's metal index, 10) is hammered and hardens; later it cools.
        Click(sword.transform.position);
        DragTo(o + new Vector2(-4, 0.8f));
        Hammer hammer = Item("Hammer", o + new Vector2(-4, 3), typeof(AudioSource), typeof(Hammer)).GetComponent<Hammer>();
        hammer.GetComponent<PolygonCollider2D>().isTrigger = true;
        hammer._canBreak = hammer._canRepair = new BlockClass[0];
        hammer._particklesSparks = Cook._par;
        hammer._hitSword = new AudioClip[3];
        Host.Frame();
        hammer.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -15);
        Host.Frames(5);
        LetGo(sword);
        Assert.Equal(10.03f, sword.GetComponent<Hot>()._index, 4);
        Host.Seconds(17);
        Assert.Equal("Sword", sword.name);
        Assert.Equal(0, sword.GetComponentInChildren<Hot>()._hotLight.GetComponent<SpriteRenderer>().color.a);

        // Pot3 fills in 25 heats and gives its water to Foundry3; each drop's clip ends in water3.Put.
        for (int i = 0; i < 1000 && !foundry3.GetComponent<Shelf>(); i++)
        {
            Host.Frame();
            foreach (Transform drop in foundry3.transform)
                if (drop.gameObject.activeSelf && drop.GetComponent<water3>()) drop.GetComponent<water3>().Put();
        }
        GameObject gear = foundry3.GetComponent<Shelf>()._item;
        Host.Seconds(17);
        Assert.Equal("Shelf", gear.tag);
        Assert.Equal(0, gear.transform.childCount);
    }
}
