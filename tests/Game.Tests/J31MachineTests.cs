using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene the machine and shot tests share: the Terrain, the Manager (BlockManager with its
/// crack and particle prefabs, ItemManager on a fresh world), the camera and the scene's Cursor.
/// </summary>
public abstract class MachineScene : SceneTest
{
    protected readonly TerrainGenerator terrain;
    protected readonly Cursor cursor;
    protected readonly BlockManager blocks;

    protected MachineScene()
    {
        terrain = Terrain();
        cursor = Make<Cursor>("Cursor");
        MainCamera();
        cursor._canHook = 1 | 1 << 3;
        File.WriteAllText(Path.Combine(Data, "Date.txt"), "true");
        GameObject manager = Make("Manager", typeof(AudioSource), typeof(BlockManager), typeof(ItemManager));
        blocks = manager.GetComponent<BlockManager>();
        blocks._terrainGenerator = terrain;
        blocks._breaks = Host.Prefab(Make("Breaks", typeof(ParticleSystem)));
        blocks._cracks = Host.Prefab(Make("Cracks", typeof(SpriteRenderer), typeof(Cracks)));
        blocks._cracks.GetComponent<Cracks>().texCracks = new Sprite[10];
    }

    /// <summary>A tech block in the terrain grid, as HammerCursor places one, turned by z.</summary>
    protected GameObject Tech(string name, int x, int y, float z, params Type[] types)
    {
        GameObject g = Ground(terrain, name, x, y);
        g.transform.localEulerAngles = new Vector3(0, 0, z);
        foreach (Type t in types) g.AddComponent(t);
        return g;
    }

    protected static BlockClass Kind(string name, float damage)
    {
        BlockClass b = ScriptableObject.CreateInstance<BlockClass>();
        b.name = name;
        b._damage = damage;
        return b;
    }

    protected static Transform Child(GameObject parent, string name, Vector2 local, bool active = true)
    {
        GameObject g = Make(name, typeof(SpriteRenderer));
        g.transform.parent = parent.transform;
        g.transform.localPosition = local;
        g.SetActive(active);
        return g.transform;
    }

    protected Tank Tank(int x, int y, float level)
    {
        Tank tank = Tech("Tank", x, y, 0, typeof(Tank)).GetComponent<Tank>();
        tank._water = Child(tank.gameObject, "Water", Vector2.zero);
        tank._water.localScale = new Vector2(1, level);
        return tank;
    }

    /// <summary>A click that the scene's full-screen button hands to Cursor.CursorActivate.</summary>
    protected void Click(GameObject at)
    {
        Host.SetMouse(at.transform.position);
        cursor.CursorActivate();
    }

    protected static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    /// <summary>Just what a hit needs of a villager; its life (Start, Update) is not run here.</summary>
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
}

public class J31MachineTests : MachineScene
{
    [Fact]
    public void LeverRunsTheEngineAndItsDrillUntilTheTankIsDry()
    {
        BlockClass stone = Kind("Stone", 10);
        blocks._block = new[] { stone };
        GameObject lever = Tech("Lever", 0, 1, 0, typeof(Lever));
        Tech("Engine", 0, 0, 0, typeof(Engine));
        Tank tank = Tank(1, 0, 0.04f);
        Drill drill = Tech("Drill", -1, 0, 0, typeof(AudioSource), typeof(Drill)).GetComponent<Drill>();
        drill._point = Child(drill.gameObject, "Point", new Vector2(-1, 0));
        drill._canBreak = new[] { stone };
        Ground(terrain, "Stone", -2, 0);
        terrain.enabled = true;
        Host.Frame();

        Click(lever);
        Assert.Equal(0.03f, tank._water.localScale.y);
        Assert.NotNull(terrain.CheckBlock(-2, 0));
        Host.Seconds(0.3f);
        Assert.Null(terrain.CheckBlock(-2, 0));
        Host.Seconds(2);
        Assert.Equal(0f, tank._water.localScale.y);
        Assert.False(tank.enabled);
    }
}
