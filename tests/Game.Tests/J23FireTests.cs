using UnityEngine;
using Xunit;

public class J23FireTests : BlockSceneTest
{
    static Tnt Rope(Vector2 at)
    {
        GameObject rope = Make("TntRope", typeof(BoxCollider2D), typeof(Rigidbody2D));
        rope.transform.position = at;
        rope.GetComponent<BoxCollider2D>().size = Vector2.one * 0.3f;
        Tnt tnt = rope.AddComponent<Tnt>();
        tnt._tnt = rope;
        tnt._par = Make("Fuse");
        tnt._boom = Make("Boom");
        foreach (GameObject g in new[] { tnt._par, tnt._boom }) { g.transform.parent = rope.transform; g.SetActive(false); }
        Set(tnt, "radius", 0.3f);
        return tnt;
    }

    [Fact]
    public void FlintLightsFurnaceAndTntAndSetsGroundOnFireThatHurtsRoastsLightsAndBurnsOut()
    {
        MainCamera();
        terrain = Terrain();
        GameObject stone = Ground(terrain, "Stone", 5, 5);
        terrain._fire = Host.Prefab(Make("Fire", typeof(Fire)));
        Scene(new[] { Class("Stone", 10) });
        FlintAndSteel flint = Tool<FlintAndSteel>("FlintAndSteel");
        flint._itemPass = new[] { "Stone", "Furnace", "TntRope" };
        flint._par = Host.Prefab(Make("Sparks"));

        // The hook puts coal into the furnace; a flint strike lights it.
        GameObject furnace = Make("Furnace", typeof(SpriteRenderer), typeof(BoxCollider2D));
        furnace.transform.position = new Vector2(20.5f, 5.5f);
        Furnace oven = furnace.AddComponent<Furnace>();
        oven._fur2 = Blank("FurnaceLit");
        oven._par = Make<ParticleSystem>("Flame");
        oven._par.transform.parent = furnace.transform;
        oven._par.gameObject.SetActive(false);
        Hook hook = Make("hook", typeof(Rigidbody2D), typeof(FixedJoint2D)).AddComponent<Hook>();
        hook.rb = hook.GetComponent<Rigidbody2D>();
        hook._fg = hook.GetComponent<FixedJoint2D>();
        hook.enabled = false;
        GameObject coal = Body("Coal", new Vector2(20.5f, 7.5f));
        Host.SetMouse(coal.transform.position);
        hook.ActivateHook(coal);
        Host.SetMouse(furnace.transform.position);
        Host.Frames(5);
        Assert.Same(furnace.transform, coal.transform.parent);
        Hit(flint, furnace, Vector2.left);
        Assert.Equal("FurnaceLit", furnace.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(oven._par.gameObject.activeSelf);

        // A strike on a TNT rope lights its fuse.
        Tnt rope = Rope(new Vector2(30.5f, 5.5f));
        Host.Frame();
        Hit(flint, rope.gameObject, Vector2.left);
        Host.Frame();
        Assert.True(rope._par.activeSelf);

        // Strikes on ground set a fire in the cell above, one time in seven.
        for (int i = 0; i < 50 && !terrain.CheckBlock(5, 6); i++)
        {
            flint.transform.position = new Vector2(-50, -50);
            Host.Frame();
            Hit(flint, stone, Vector2.up);
        }
        Fire fire = terrain.CheckBlock(5, 6).GetComponent<Fire>();
        Assert.Equal(new Vector2(5.5f, 6.5f), (Vector2)fire.transform.position);
        flint.transform.position = new Vector2(-50, -50);

        // Above it: a villager is hurt, a bun roasts, TNT is lit.
        Slavik villager = Villager(new Vector2(5.5f, 7));
        GameObject bun = Make("Bun", typeof(SpriteRenderer), typeof(BoxCollider2D));
        bun.transform.position = new Vector2(5.75f, 8.2f);
        bun.GetComponent<BoxCollider2D>().size = Vector2.one * 0.3f;
        Bun roast = bun.AddComponent<Bun>();
        roast._newTex = Make<SpriteRenderer>("Crust");
        roast._newTex.sprite = Blank("Toast");
        roast._newTex.color = new Color(1, 1, 1, 0);
        roast._newTex.transform.parent = bun.transform;
        roast._index = 0.5f;
        roast._newName = "Toast";
        Tnt tnt = Rope(new Vector2(5.15f, 8.2f));
        Host.Seconds(1.1f);
        Assert.True(villager._hp < 100);
        Assert.Equal("Toast", bun.name);
        Assert.Equal("Toast", bun.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(tnt._par.activeSelf);

        // It burns out after 90 s and leaves the terrain.
        Host.Seconds(89);
        Assert.True(fire == null);
        Assert.Null(terrain.CheckBlock(5, 6));
    }
}
