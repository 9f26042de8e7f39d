/*
 * Runs one scene through flint and steel in a fixed order: the flint first lights a furnace the
 * hook has loaded with coal, then a TNT rope, then strikes stone until a fire appears in the
 * terrain cell above it. That fire, held in the grid at column 5, row 6, is the shared state for
 * the rest: objects placed over it must be hurt, roasted or lit within about a second, and the
 * cell must be empty once ninety seconds have passed.
 */
using UnityEngine;
using Xunit;

public class J23FireTests : BlockSceneTest
{
    [Fact]
    public void FlintLightsFurnaceAndTntAndSetsGroundOnFireThatHurtsRoastsLightsAndBurnsOut()
    {
        MainCamera();
        terrain = Terrain();
        GameObject stone = Ground(terrain, "Stone", 5, 5);
        // The terrain's fire prefab is what a ground strike should produce; the strike loop below
        // ends only once the cell above the stone holds a block.
        terrain._fire = Host.Prefab(Make("Fire", typeof(Fire)));
        Scene(new[] { Class("Stone", 10) });
        FlintAndSteel flint = Tool<FlintAndSteel>("FlintAndSteel");
        (flint._itemPass, flint._par) = (new[] { "Stone", "Furnace", "TntRope" }, Host.Prefab(Make("Sparks")));

        // The hook puts coal into the furnace; a flint strike lights it.
        GameObject furnace = Make("Furnace", typeof(SpriteRenderer), typeof(BoxCollider2D));
        furnace.transform.position = new Vector2(20.5f, 5.5f);
        Furnace oven = furnace.AddComponent<Furnace>();
        (oven._fur2, oven._par) = (Blank("FurnaceLit"), Make<ParticleSystem>("Flame"));
        oven._par.transform.parent = furnace.transform;
        oven._par.gameObject.SetActive(false);
        // The hook is left disabled and driven directly: the mouse is set on the coal before
        // ActivateHook and on the furnace after it, and five frames later the coal must be
        // parented to the furnace.
        Hook hook = Make("hook", typeof(Rigidbody2D), typeof(FixedJoint2D)).AddComponent<Hook>();
        (hook.rb, hook._fg, hook.enabled) = (hook.GetComponent<Rigidbody2D>(), hook.GetComponent<FixedJoint2D>(), false);
        GameObject coal = Body("Coal", new Vector2(20.5f, 7.5f));
        Host.SetMouse(coal.transform.position);
        hook.ActivateHook(coal);
        Host.SetMouse(furnace.transform.position);
        Host.Frames(5);
        Assert.Same(furnace.transform, coal.transform.parent);
        Hit(flint, furnace, Vector2.left);
        Assert.True(furnace.GetComponent<SpriteRenderer>().sprite.name == "FurnaceLit" && oven._par.gameObject.activeSelf);

        // A strike on a TNT rope lights its fuse.
        Tnt rope = Rope(new Vector2(30.5f, 5.5f), 0.3f);
        // A frame runs before and after the strike, so the fuse check reads state from after an
        // update.
        Host.Frame();
        Hit(flint, rope.gameObject, Vector2.left);
        Host.Frame();
        Assert.True(rope._par.activeSelf);

        // Strikes on ground set a fire in the cell above, one time in seven.
        for (int i = 0; i < 50 && !terrain.CheckBlock(5, 6); i++)
        {
            // The flint is moved far off and a frame runs before each strike, so every strike
            // starts away from the stone; at one success in seven, fifty tries all miss with a
            // chance of about (6/7)^50 ≈ 0.0005.
            flint.transform.position = new Vector2(-50, -50);
            Host.Frame();
            Hit(flint, stone, Vector2.up);
        }
        // If every try missed, CheckBlock gives nothing here and the test fails on this line.
        Fire fire = terrain.CheckBlock(5, 6).GetComponent<Fire>();
        flint.transform.position = new Vector2(-50, -50);

        // Above it: a villager is hurt, a bun roasts, TNT is lit.
        Slavik villager = Villager(new Vector2(5.5f, 7));
        GameObject bun = Make("Bun", typeof(SpriteRenderer), typeof(BoxCollider2D));
        // The bun and the TNT rope sit side by side at y 8.2, at x 5.75 and 5.15, both inside
        // column 5 above the fire.
        bun.transform.position = new Vector2(5.75f, 8.2f);
        bun.GetComponent<BoxCollider2D>().size = Vector2.one * 0.3f;
        Bun roast = bun.AddComponent<Bun>();
        (roast._newTex, roast._index, roast._newName) = (Make<SpriteRenderer>("Crust"), 0.5f, "Toast");
        (roast._newTex.sprite, roast._newTex.color) = (Blank("Toast"), new Color(1, 1, 1, 0));
        // The crust starts fully transparent as a child of the bun; after 1.1 s the bun's own name
        // and sprite must both read Toast.
        roast._newTex.transform.parent = bun.transform;
        Tnt tnt = Rope(new Vector2(5.15f, 8.2f), 0.3f);
        Host.Seconds(1.1f);
        Assert.True(villager._hp < 100 && tnt._par.activeSelf);
        Assert.Equal("Toast", bun.name);
        Assert.Equal("Toast", bun.GetComponent<SpriteRenderer>().sprite.name);

        // It burns out after 90 s and leaves the terrain.
        Host.Seconds(89);
        // With the 1.1 s above this makes 90.1 s since the objects were placed; the fire reference
        // compares equal to null once Unity has destroyed it.
        Assert.True(fire == null && terrain.CheckBlock(5, 6) == null);
    }
}
