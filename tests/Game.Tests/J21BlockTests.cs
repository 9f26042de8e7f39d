using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene of the block, tree, fire, farming and animal jobs: "Manager" with BlockManager (its
/// cracks and breaks prefabs, an AudioSource), ItemManager, CraftManager and CookManager, and the
/// "Terrain" with its ground blocks.
/// </summary>
public abstract class BlockSceneTest : SceneTest
{
    protected TerrainGenerator terrain;
    protected BlockManager manager;

    /// <summary>Enables the terrain, which records its ground blocks, and builds the Manager.</summary>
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

    /// <summary>A loose tool with a trigger collider, far from everything.</summary>
    protected static T Tool<T>(string name) where T : Component
    {
        GameObject g = Body(name, new Vector2(-50, -50));
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        g.AddComponent<AudioSource>();
        return g.AddComponent<T>();
    }

    /// <summary>Throws the tool at 20 units/s into the target from the side given; one frame.</summary>
    protected static void Hit(Component tool, GameObject target, Vector2 from)
    {
        tool.transform.position = (Vector2)target.transform.position + from * 1.2f;
        tool.GetComponent<Rigidbody2D>().velocity = -from * 20;
        Host.Frame();
    }

    /// <summary>Sets a [SerializeField] private field, as the scene does.</summary>
    protected static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    /// <summary>A bare villager: what Attack needs (body, sound), tagged Slavik; its own Start and Update stay off.</summary>
    protected static Slavik Villager(Vector2 at)
    {
        GameObject g = Body("Slavik", at);
        g.tag = "Slavik";
        g.AddComponent<AudioSource>();
        Slavik s = g.AddComponent<Slavik>();
        s.enabled = false;
        s._rb = g.GetComponent<Rigidbody2D>();
        return s;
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

    /// <summary>Opens a planting Bundle above the ground block, as the hand does.</summary>
    protected static void Plant(GameObject ground, GardenClass garden)
    {
        Bundle bundle = Make<Bundle>("Bundle");
        bundle.transform.position = ground.transform.position + Vector3.up * 1.5f;
        bundle._layerGround = 1 << 3;
        bundle._par = Host.Prefab(Make("Puff"));
        bundle.Settings(0, 1, garden);
        bundle.Open();
    }

    protected static float Hp(GameObject block)
    {
        return block.GetComponent<Destroyer>()._hp;
    }

    protected static Sprite Crack(GameObject block)
    {
        return block.GetComponent<Destroyer>().crackScript.GetComponent<SpriteRenderer>().sprite;
    }
}

public class J21BlockTests : BlockSceneTest
{
    [Fact]
    public void ToolsCrackBlocksDamageAddsUpHealsBreaksDropsAndRepairs()
    {
        terrain = Terrain();
        GameObject a = Ground(terrain, "Dirt", 0, 5), b = Ground(terrain, "Dirt", 4, 5), c = Ground(terrain, "Dirt", 8, 5),
            d = Ground(terrain, "Dirt", 12, 5), e = Ground(terrain, "Dirt", 16, 5), f = Ground(terrain, "Dirt", 17, 5),
            stone = Ground(terrain, "Stone", 20, 5);
        BlockClass dirt = Class("Dirt", 20), planks = Class("Planks", 60), broken = Class("BrokenPlanks", -10);
        ItemClass nail = ScriptableObject.CreateInstance<ItemClass>(), coin = ScriptableObject.CreateInstance<ItemClass>();
        nail._item = Host.Prefab(Body("Nail", Vector2.zero));
        coin._item = Host.Prefab(Body("Coin", Vector2.zero));
        planks._drop = nail;
        planks._numDrop = 2;
        planks._gift = coin;
        planks._lot = 1;
        planks._random = 100;
        broken._block = planks;
        Scene(new[] { dirt, planks }, broken);
        BlockClass[] breaks = { dirt, planks }, none = new BlockClass[0];

        Hammer hammer = Tool<Hammer>("Hammer");
        hammer._rb = hammer.GetComponent<Rigidbody2D>();
        hammer._canBreak = breaks;
        hammer._canRepair = new[] { broken };
        Pickaxe pickaxe = Tool<Pickaxe>("Pickaxe");
        pickaxe._canBreak = breaks;
        Pickaxe3 pickaxe3 = Tool<Pickaxe3>("Pickaxe3");
        pickaxe3._canBreak = new[] { "Dirt" };
        pickaxe3._particklesBreak = Host.Prefab(Make("Particles"));
        Shovel shovel = Tool<Shovel>("Shovel");
        shovel._canBreak = breaks;
        Axe axe = Tool<Axe>("Axe");
        axe.rb = axe.GetComponent<Rigidbody2D>();
        axe._canBreak = breaks;
        axe._canRepair = none;
        BreakTool breakTool = Tool<BreakTool>("BreakTool");
        breakTool.rb = breakTool.GetComponent<Rigidbody2D>();
        breakTool._canBreak = breaks;
        breakTool._canRepair = none;

        // A hammer hit cracks the block, with particles and sound; 10 hp come back every 3 s.
        Hit(hammer, a, Vector2.up);
        Assert.Equal(80, Hp(a));
        Assert.Equal("Crack2", Crack(a).name);
        Assert.Equal(Vector2.zero, hammer._rb.velocity);
        Assert.NotNull(GameObject.Find("Breaks(Clone)"));
        Assert.NotNull(manager.GetComponent<AudioSource>().lastPlayed);
        Host.Seconds(3.1f);
        Assert.Equal(90, Hp(a));
        Assert.Equal("Crack1", Crack(a).name);
        Host.Seconds(3);
        Assert.Null(a.GetComponent<Destroyer>());
        Assert.Null(GameObject.Find("Cracks(Clone)"));

        // Damage adds up; at zero hp the ground block leaves the terrain.
        Hit(pickaxe, a, Vector2.up);
        Assert.Equal(40, Hp(a));
        Hit(axe, a, Vector2.up);
        Assert.True(a == null);
        Assert.Null(terrain.CheckBlock(0, 5));
        Hit(shovel, b, Vector2.up);
        Hit(pickaxe3, b, Vector2.up);
        Hit(breakTool, b, Vector2.up);
        Assert.Equal(40, Hp(b));
        Assert.Equal("Crack6", Crack(b).name);

        // Drill and saw, as the engine drives them.
        Drill drill = Make("Drill", typeof(AudioSource)).AddComponent<Drill>();
        drill._canBreak = breaks;
        drill._point = drill.transform;
        drill.transform.position = c.transform.position + Vector3.up * 0.6f;
        SawBlock saw = Make("SawBlock", typeof(AudioSource)).AddComponent<SawBlock>();
        saw._canBreak = breaks;
        saw._canRepair = none;
        saw._point = saw.transform;
        saw.transform.position = d.transform.position + Vector3.up * 0.6f;
        Host.Frame();
        drill.Activation();
        saw.Activation();
        Host.Frame();
        Assert.True(c == null);
        Assert.Equal(60, Hp(d));

        // TNT, lit by hand, blasts the ground around it after 5 s.
        GameObject tnt = Make("TntRope", typeof(BoxCollider2D), typeof(Rigidbody2D));
        tnt.transform.position = e.transform.position + Vector3.up;
        Tnt fuse = tnt.AddComponent<Tnt>();
        fuse._tnt = tnt;
        fuse._par = Make("Fuse");
        fuse._boom = Make("Boom");
        foreach (GameObject g in new[] { fuse._par, fuse._boom }) { g.transform.parent = tnt.transform; g.SetActive(false); }
        Set(fuse, "radius", 1.2f);
        Set(fuse, "power", 10f);
        Host.Frame();
        Assert.True(fuse.Activation());
        Assert.False(fuse.Activation());
        Host.Seconds(5.1f);
        Assert.True(tnt == null);
        Assert.True(fuse._boom.activeSelf);
        Assert.All(new[] { e, f }, g => Assert.True(g == null || g.GetComponent<Destroyer>()));

        // A loose block drops its items and gifts under the Manager.
        GameObject block = Body("Planks", new Vector2(30.5f, 5.5f));
        block.tag = "Block";
        Hit(axe, block, Vector2.right);
        Assert.Equal(new[] { "Coin", "Nail", "Nail" }, manager.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
        Assert.True(block == null);

        // A hammer swaps a repairable block for its repaired one.
        GameObject old = Body("BrokenPlanks", new Vector2(34.5f, 5.5f));
        old.tag = "Block";
        Hit(hammer, old, Vector2.right);
        Assert.True(old == null);
        GameObject repaired = GameObject.Find("Planks");
        Assert.Equal(new Vector2(34.5f, 5.5f), (Vector2)repaired.transform.position);
        Assert.Equal("Block", repaired.tag);

        // Pickaxe and shovel stick in ground they cannot break.
        Hit(pickaxe, stone, Vector2.up);
        Assert.NotNull(pickaxe.GetComponent<FixedJoint2D>());
        Assert.True(pickaxe.enabled);
        Hit(shovel, stone, Vector2.left);
        Assert.NotNull(shovel.GetComponent<FixedJoint2D>());
        Vector3 stuck = shovel.transform.position;
        shovel.GetComponent<Rigidbody2D>().velocity = Vector2.up;
        Host.Frames(5);
        Assert.Equal(stuck, shovel.transform.position);
    }
}
