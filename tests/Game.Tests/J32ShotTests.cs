/*
 * Checks weapons and explosives against bare villagers: a trap firing the bow tied to it, an arrow
 * that sticks, rockets and a balloon ejector set off by fast hits, a bomb and TNT that hurt within
 * a radius, hot weapons that hurt only when fast, and a trap pulling a lever. Each test builds its
 * objects by hand, steps the host a counted number of frames or seconds, then asserts on health,
 * names, parents and components. Untouched villagers are asserted at 100 health, so the health
 * ranges below measure the damage dealt.
 */
using UnityEngine;
using Xunit;

public class J32ShotTests : MachineScene
{
    /// <summary>A bow lying loose, loaded as Crafting loads it when the held arrow touches it.</summary>
    static (Bow, GameObject) LoadedBow(Vector2 at)
    {
        GameObject g = Body("Bow", at);
        g.GetComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
        Bow bow = g.AddComponent<Bow>();
        // The two sprites are named so a test can read the bow's state from its sprite name; after
        // a shot it shows "Bow".
        bow._tex = new[] { Blank("Bow"), Blank("BowLoaded") };
        GameObject arrow = Make("Arrow", typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(Arrow));
        // The arrow's own script and its trigger tip start switched off, so the loose arrow does
        // nothing before the bow takes it.
        arrow.GetComponent<Arrow>().enabled = false;
        CircleCollider2D tip = arrow.GetComponent<CircleCollider2D>();
        (tip.isTrigger, tip.offset, tip.radius, tip.enabled) = (true, new Vector2(0.35f, 0.35f), 0.1f, false);
        bow.LoadArrow(arrow);
        Host.Frame();
        return (bow, arrow);
    }

    [Fact]
    public void TrapFiresItsLoadedBowAndTheArrowHurtsTheVillager()
    {
        // The trap sits in terrain cell (0, 0); the pig dropped onto it at (0.5, 0.5) is what
        // springs it.
        Trap trap = Tech("Trap", 0, 0, 0, typeof(Trap)).GetComponent<Trap>();
        trap.GetComponent<BoxCollider2D>().isTrigger = true;
        terrain.enabled = true;
        (Bow bow, GameObject arrow) = LoadedBow(new Vector2(5.5f, 0.5f));
        Slavik villager = Villager(new Vector2(8.5f, 3.5f));
        // Ties the bow to the trap, so springing the trap fires the bow toward the villager three
        // cells up and right.
        trap.Settings(bow.gameObject);

        Body("Pig", new Vector2(0.5f, 0.5f));
        Host.Frame();
        // One frame later the sprung trap has left its terrain cell and the bow shows its unloaded
        // sprite, so the shot is away.
        Assert.Null(terrain.CheckBlock(0, 0));
        Assert.Equal("Bow", bow.GetComponent<SpriteRenderer>().sprite.name);
        Host.Frames(10);
        // From 100 health, any hit costing between 30 and 49 passes.
        Assert.InRange(villager._hp, 51, 70);
        // The spent arrow is renamed "Null", has lost its Arrow script and lies still.
        Assert.Equal(("Null", null, Vector2.zero), (arrow.name, arrow.GetComponent<Arrow>(), arrow.GetComponent<Rigidbody2D>().velocity));
    }

    [Fact]
    public void AnArrowThatDoesNotDropSticksInTheVillager()
    {
        (Bow bow, GameObject arrow) = LoadedBow(new Vector2(0.5f, 0.5f));
        Slavik villager = Villager(new Vector2(3.5f, 3.5f));
        Random.InitState(2); // a seed whose roll keeps the arrow
        // Fired directly, with no trap between.
        bow.Activation();
        Host.Frames(10);
        Assert.Same(villager.transform, arrow.transform.parent);
        Assert.Equal(("Shelf", null, false), (arrow.tag, arrow.GetComponent<Rigidbody2D>(), arrow.GetComponent<Arrow>().enabled));
    }

    [Fact]
    public void RocketsThrustAndOnlyFastHitsSetOffRocketsAndBalloonEjectors()
    {
        GameObject rocket = Body("Rocket", new Vector2(0.5f, 0.5f));
        rocket.GetComponent<BoxCollider2D>().isTrigger = true;
        Rocket shot = rocket.AddComponent<Rocket>();
        shot._rb = rocket.GetComponent<Rigidbody2D>();
        // Boom starts inactive under the rocket; the last assert expects it shown, detached and
        // the rocket destroyed.
        GameObject boom = (shot._boom = Child(rocket, "Boom", Vector2.zero, false).gameObject);
        Ground(terrain, "Stone", 0, 4);
        Ground(terrain, "Stone", 0, 30);
        GameObject cart = Body("Cart", new Vector2(20, 0));
        // The cart is turned a quarter turn, and the assert below expects its speed along negative
        // x after 100 frames.
        cart.transform.eulerAngles = new Vector3(0, 0, 90);
        RocketEngine engine = Child(cart, "RocketEngine", Vector2.zero).gameObject.AddComponent<RocketEngine>();
        engine._mode = 1;
        engine._force = 10;
        GameObject ejector = Body("Ejector", new Vector2(20, 10));
        ejector.GetComponent<BoxCollider2D>().isTrigger = true;
        BalloonEjector eject = ejector.AddComponent<BalloonEjector>();
        eject._rb = ejector.GetComponent<Rigidbody2D>();
        // The ejector starts at 12 units per second toward the box two units to its right; that
        // hit is fast enough to free the balloon and destroy the ejector.
        eject._rb.velocity = new Vector2(12, 0);
        GameObject balloon = (eject._balloon = Child(ejector, "Balloon", Vector2.zero, false).gameObject);
        Body("Box", new Vector2(22, 10));

        Host.Frames(100);
        Assert.True(cart.GetComponent<Rigidbody2D>().velocity.x < -19);
        // After 100 frames the rocket is still whole, climbing faster than 9 and above y = 5, so
        // nothing set it off during the slow start of its flight.
        Assert.True(rocket && shot._rb.velocity.y > 9 && rocket.transform.position.y > 5);
        Assert.True(balloon.activeSelf && balloon.transform.parent == null && ejector == null);
        Host.Frames(80);
        // 80 frames later it has blown up: its Boom child is active and detached, and the rocket
        // is gone.
        Assert.True(boom.activeSelf && boom.transform.parent == null && rocket == null);
    }

    [Fact]
    public void BombAndTntHurtTheVillagersInTheirRadiusAndTntBreaksTheBlocks()
    {
        GameObject bomb = Body("Bomb", new Vector2(-10, 0));
        Bomb blast = bomb.AddComponent<Bomb>();
        // With radius 2, the villager 1.5 away is hurt and the one 5 away is not.
        Set(blast, "radius", 2f);
        blast._boom = Child(bomb, "Boom", Vector2.zero, false).gameObject;
        Slavik near = Villager(new Vector2(-8.5f, 0)), far = Villager(new Vector2(-5, 0));
        BlockClass dirt = Kind("Dirt", 100);
        blocks._block = new[] { dirt };
        Ground(terrain, "Dirt", 10, -1);
        Ground(terrain, "Dirt", 12, -1);
        GameObject prefab = Body("Tnt", new Vector2(10.5f, 1.5f));
        Tnt stick = Child(prefab, "TntRope", Vector2.zero).gameObject.AddComponent<Tnt>();
        stick.gameObject.AddComponent<BoxCollider2D>().size = Vector2.one * 0.3f;
        stick._tnt = prefab;
        stick._par = Child(prefab, "Sparks", Vector2.zero, false).gameObject;
        stick._boom = Child(prefab, "Boom", Vector2.zero, false).gameObject;
        Set(stick, "radius", 3f);
        Set(stick, "power", 10f);
        Host.Prefab(prefab);
        Slavik miner = Villager(new Vector2(12.5f, 1.5f));
        terrain.enabled = true;

        blast.Activation();
        Host.Seconds(1.1f);
        // Near goes from 100 to 9; far, outside the radius, keeps all 100.
        Assert.Equal((9f, 100f), (near._hp, far._hp));
        Assert.True(blast._boom.activeSelf && bomb == null);
        // Lit in the frame it is made, as a villager's ThrowingMission lights the stick it throws.
        GameObject tnt = Object.Instantiate(prefab);
        Tnt fuse = tnt.GetComponentInChildren<Tnt>();
        // The 5.1 seconds that follow let the lit fuse run out and the blast go off.
        Assert.True(fuse.Activation());
        Host.Seconds(5.1f);
        // The miner stands 2 from the stick, inside radius 3, and ends renamed "Body"; the dirt
        // block at cell (12, -1) is gone as well.
        Assert.Equal("Body", miner.name);
        Assert.Null(terrain.CheckBlock(12, -1));
        Assert.True(fuse._boom.activeSelf && fuse._par.activeSelf && tnt == null);
    }

    [Fact]
    public void AHotWeaponHurtsAVillagerOnlyWhenSwungFast()
    {
        Hot[] swords = new Hot[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject sword = Body("Sword", new Vector2(0, 5 * i));
            sword.GetComponent<BoxCollider2D>().isTrigger = true;
            swords[i] = sword.AddComponent<Hot>();
            swords[i]._rb = sword.GetComponent<Rigidbody2D>();
            // Sword 0 moves at 20 and sword 1 at 10; each villager stands 3 ahead on its sword's
            // row, so only the speed differs.
            swords[i]._rb.velocity = new Vector2(i == 0 ? 20 : 10, 0);
            swords[i]._index = 40;
            swords[i]._hotLight = Child(sword, "Light", Vector2.zero).gameObject;
        }
        Slavik hit = Villager(new Vector2(3, 0)), missed = Villager(new Vector2(3, 5));

        Host.Frames(20);
        // The fast sword takes 35 to 45 from 100 and itself loses one point of _hp.
        Assert.InRange(hit._hp, 55, 65);
        Assert.Equal(99, swords[0]._hp);
        // The slow sword passes and neither side is harmed.
        Assert.Equal((100f, 100), (missed._hp, swords[1]._hp));
    }

    [Fact]
    public void ATrapPullsTheLeverItIsTiedToAndAnUntiedTrapDoesNothing()
    {
        Trap tied = Tech("Trap", 0, 0, 0, typeof(Trap)).GetComponent<Trap>();
        Trap untied = Tech("Trap", 5, 0, 0, typeof(Trap)).GetComponent<Trap>();
        tied.GetComponent<BoxCollider2D>().isTrigger = untied.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject lever = Tech("Lever", 0, 3, 0, typeof(Lever));
        StartTerrain();
        // Only the first trap is tied to the lever; a pig is dropped onto each.
        tied.Settings(lever);

        Body("Pig", new Vector2(0.5f, 0.5f));
        Body("Pig", new Vector2(5.5f, 0.5f));
        Host.Frame();
        // A pulled lever shows as flipped, x scale -1; the tied trap has left its cell while the
        // untied one still fills cell (5, 0).
        Assert.Equal(-1f, lever.transform.localScale.x);
        Assert.Null(terrain.CheckBlock(0, 0));
        Assert.Same(untied.gameObject, terrain.CheckBlock(5, 0));
    }
}
