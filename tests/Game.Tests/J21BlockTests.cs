using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The scene of jobs J21-J25: "Manager" (BlockManager, ItemManager, CraftManager, CookManager) and "Terrain".</summary>
public abstract class BlockSceneTest : SceneTest
{
    protected TerrainGenerator terrain;
    protected BlockManager manager;

    /// <summary>Builds the Manager and enables the terrain, which records its ground blocks.</summary>
    protected void Scene(BlockClass[] classes, params BlockClass[] repairs)
    {
        File.WriteAllText(Path.Combine(Data, "Date.txt"), "true");
        GameObject m = Make("Manager", typeof(AudioSource), typeof(BlockManager), typeof(ItemManager), typeof(CraftManager), typeof(CookManager));
        m.GetComponent<ItemManager>()._humans = Make("Humans").transform;
        manager = m.GetComponent<BlockManager>();
        manager._terrainGenerator = terrain;
        manager._block = classes;
        manager._repairs = repairs;
        GameObject cracks = Make("Cracks", typeof(SpriteRenderer), typeof(Cracks));
        cracks.GetComponent<Cracks>().texCracks = Enumerable.Range(0, 10).Select(i => Blank("Crack" + i)).ToArray();
        manager._cracks = Host.Prefab(cracks);
        manager._breaks = Host.Prefab(Make("Breaks", typeof(ParticleSystem)));
        terrain.enabled = true;
        Host.Frame();
    }

    protected static BlockClass Class(string name, float damage)
    {
        BlockClass c = ScriptableObject.CreateInstance<BlockClass>();
        c.name = name;
        c._damage = damage;
        c._tex = Blank(name);
        c._break = new AudioClip();
        return c;
    }

    /// <summary>A loose tool with a trigger collider.</summary>
    protected static T Tool<T>(string name) where T : Component
    {
        GameObject g = Body(name, new Vector2(-50, -50));
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        g.AddComponent<AudioSource>();
        return g.AddComponent<T>();
    }

    /// <summary>One frame of the tool flying at 20 units/s into the target from the side given.</summary>
    protected static void Hit(Component tool, GameObject target, Vector2 from)
    {
        tool.transform.position = (Vector2)target.transform.position + from * 1.2f;
        tool.GetComponent<Rigidbody2D>().velocity = -from * 20;
        Host.Frame();
    }

    protected static GardenClass Garden(string name, int mode, params string[] sprites)
    {
        GardenClass g = ScriptableObject.CreateInstance<GardenClass>();
        g._name = name;
        g._mode = mode;
        g._tex = sprites.Select(Blank).ToArray();
        g._dirt = Blank("Dirt");
        return g;
    }

    /// <summary>The hand opens a planting Bundle above the ground block.</summary>
    protected static void Plant(GameObject ground, GardenClass garden)
    {
        Bundle bundle = Make<Bundle>("Bundle");
        bundle.transform.position = ground.transform.position + Vector3.up * 1.5f;
        bundle._layerGround = 1 << 3;
        bundle._par = Host.Prefab(Make("Puff"));
        bundle.Settings(0, 1, garden);
        bundle.Open();
    }

    /// <summary>A TNT rope that blows itself up; fuse and blast are its children. radius and power are private [SerializeField]s.</summary>
    protected static Tnt Rope(Vector2 at, float radius)
    {
        GameObject rope = Make("TntRope", typeof(BoxCollider2D), typeof(Rigidbody2D));
        rope.transform.position = at;
        rope.GetComponent<BoxCollider2D>().size = Vector2.one * 0.3f;
        Tnt tnt = rope.AddComponent<Tnt>();
        tnt._tnt = rope;
        tnt._par = Make("Fuse");
        tnt._boom = Make("Boom");
        foreach (GameObject g in new[] { tnt._par, tnt._boom }) { g.transform.parent = rope.transform; g.SetActive(false); }
        foreach (var (field, value) in new[] { ("radius", radius), ("power", 10f) })
            typeof(Tnt).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tnt, value);
        return tnt;
    }

    protected static float Hp(GameObject block) => block.GetComponent<Destroyer>()._hp;

    protected static string Crack(GameObject block) => block.GetComponent<Destroyer>().crackScript.GetComponent<SpriteRenderer>().sprite.name;
}

public class J21BlockTests : BlockSceneTest
{
    static T Breaker<T>(string name, params BlockClass[] breaks) where T : Component
    {
        T tool = Tool<T>(name);
        foreach (string field in new[] { "_rb", "rb", "_canBreak", "_canRepair" })
            typeof(T).GetField(field)?.SetValue(tool, field.EndsWith("rb") ? tool.GetComponent<Rigidbody2D>() : field == "_canBreak" ? breaks : new BlockClass[0]);
        return tool;
    }

    [Fact]
    public void ToolsCrackBlocksDamageAddsUpHealsBreaksDropsAndRepairs()
    {
        terrain = Terrain();
        GameObject a = Ground(terrain, "Dirt", 0, 5), b = Ground(terrain, "Dirt", 4, 5), c = Ground(terrain, "Dirt", 8, 5),
            d = Ground(terrain, "Dirt", 12, 5), e = Ground(terrain, "Dirt", 16, 5), f = Ground(terrain, "Dirt", 17, 5),
            stone = Ground(terrain, "Stone", 20, 5);
        BlockClass dirt = Class("Dirt", 20), planks = Class("Planks", 60), broken = Class("BrokenPlanks", -10);
        ItemClass nail = ScriptableObject.CreateInstance<ItemClass>(), coin = ScriptableObject.CreateInstance<ItemClass>();
        (nail._item, coin._item) = (Host.Prefab(Body("Nail", Vector2.zero)), Host.Prefab(Body("Coin", Vector2.zero)));
        (planks._drop, planks._numDrop, planks._gift, planks._lot, planks._random) = (nail, 2, coin, 1, 100);
        broken._block = planks;
        Scene(new[] { dirt, planks }, broken);
        Hammer hammer = Breaker<Hammer>("Hammer", dirt, planks);
        hammer._canRepair = new[] { broken };
        Pickaxe pickaxe = Breaker<Pickaxe>("Pickaxe", dirt);
        Shovel shovel = Breaker<Shovel>("Shovel", dirt);
        Axe axe = Breaker<Axe>("Axe", dirt, planks);
        BreakTool breakTool = Breaker<BreakTool>("BreakTool", dirt);
        Pickaxe3 pickaxe3 = Tool<Pickaxe3>("Pickaxe3");
        pickaxe3._canBreak = new[] { "Dirt" };
        pickaxe3._particklesBreak = Host.Prefab(Make("Particles"));

        // A hammer hit cracks the block, with particles and sound; 10 hp come back every 3 s.
        Hit(hammer, a, Vector2.up);
        Assert.Equal(80, Hp(a));
        Assert.Equal("Crack2", Crack(a));
        Assert.True(GameObject.Find("Breaks(Clone)") && Host.LastSound(manager.GetComponent<AudioSource>()));
        Host.Seconds(3.1f);
        Assert.Equal("Crack1", Crack(a));
        Host.Seconds(3);
        Assert.Null(a.GetComponent<Destroyer>());

        // Damage adds up; at zero hp the ground block leaves the terrain.
        Hit(pickaxe, a, Vector2.up);
        Assert.Equal(40, Hp(a));
        Hit(axe, a, Vector2.up);
        Assert.True(a == null);
        Assert.Null(terrain.CheckBlock(0, 5));
        Hit(shovel, b, Vector2.up);
        Hit(pickaxe3, b, Vector2.up);
        Hit(breakTool, b, Vector2.up);
        Assert.Equal("Crack6", Crack(b));

        // Drill and saw, as the engine drives them; the saw turned on its side reaches the block beside it.
        Drill drill = Make("Drill", typeof(AudioSource)).AddComponent<Drill>();
        SawBlock saw = Make("SawBlock", typeof(AudioSource)).AddComponent<SawBlock>();
        (drill._canBreak, drill._point, saw._canBreak, saw._canRepair, saw._point) = (new[] { dirt }, drill.transform, new[] { dirt }, new BlockClass[0], saw.transform);
        drill.transform.position = c.transform.position + Vector3.up * 0.6f;
        saw.transform.position = d.transform.position + Vector3.right * 0.75f;
        saw.transform.eulerAngles = new Vector3(0, 0, 90);
        Host.Frame();
        drill.Activation();
        saw.Activation();
        Host.Frame();
        Assert.True(c == null);
        Assert.Equal(60, Hp(d));

        // TNT, lit by hand, blasts the ground around it after 5 s.
        Tnt tnt = Rope(e.transform.position + Vector3.up, 1.2f);
        Host.Frame();
        tnt.Activation();
        Host.Seconds(5.1f);
        Assert.True(tnt == null && tnt._boom.activeSelf);
        Assert.All(new[] { e, f }, g => Assert.True(g == null || g.GetComponent<Destroyer>()));

        // A loose block drops its items and gifts under the Manager.
        GameObject block = Body("Planks", new Vector2(30.5f, 5.5f));
        block.tag = "Block";
        Hit(axe, block, Vector2.right);
        Assert.Equal(new[] { "Coin", "Nail", "Nail" }, manager.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
        // A gift chance of 0 percent never gives one.
        (planks._numDrop, planks._lot, planks._random) = (0, 500, 0);
        GameObject bare = Body("Planks", new Vector2(32.5f, 5.5f));
        bare.tag = "Block";
        Hit(axe, bare, Vector2.right);
        Assert.True(bare == null);
        Assert.Single(manager.transform.Cast<Transform>(), t => t.name == "Coin");

        // A hammer swaps a repairable block for its repaired one.
        GameObject old = Body("BrokenPlanks", new Vector2(34.5f, 5.5f));
        old.tag = "Block";
        Hit(hammer, old, Vector2.right);
        Assert.True(old == null);
        Assert.Equal(new Vector3(34.5f, 5.5f), GameObject.Find("Planks").transform.position);

        // Pickaxe and shovel stick in ground they cannot break.
        Hit(pickaxe, stone, Vector2.up);
        Hit(shovel, stone, Vector2.left);
        Assert.True(pickaxe.enabled && pickaxe.GetComponent<FixedJoint2D>() && shovel.GetComponent<FixedJoint2D>());
        // Once that block is gone they let go.
        terrain.DeleteBlock(stone);
        Host.Frames(2);
        Assert.False(pickaxe.GetComponent<FixedJoint2D>() || shovel.GetComponent<FixedJoint2D>());

        // A part pinned by one fast tool is pinned again by the next; each joint gives way at 300.
        GameObject frame = Body("Frame", new Vector2(40.5f, 5.5f)), part = Make("Wheel", typeof(BoxCollider2D));
        (part.tag, part.transform.parent, part.transform.position) = ("Detail", frame.transform, frame.transform.position);
        Hit(Breaker<Pickaxe>("Pickaxe", dirt), part, Vector2.up);
        Hit(Breaker<Shovel>("Shovel", dirt), part, Vector2.left);
        Hit(Breaker<Pickaxe>("Pickaxe", dirt), part, Vector2.right);
        for (int i = 0; i < 3; i++, Host.Frame())
        {
            Assert.Equal(300, frame.GetComponent<FixedJoint2D>().breakForce);
            Object.Destroy(frame.GetComponent<FixedJoint2D>());
        }
    }
}
