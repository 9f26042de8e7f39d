using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The scene of the kitchen and metal jobs (J26-J30): "Manager" with CookManager, ItemManager and
/// CraftManager, the "hook" and the cursor that grabs with it, and the devices built as their
/// prefabs would be.
/// </summary>
public abstract class KitchenTest : SceneTest
{
    protected const int DeviceLayer = 8;
    protected readonly GameObject Manager;
    protected readonly CookManager Cook;
    protected readonly ItemManager Items;
    protected readonly Hook HookScript;
    protected readonly Cursor CursorScript;

    protected KitchenTest()
    {
        File.WriteAllText(Path.Combine(Data, "Date.txt"), "true\n");
        MainCamera();
        Manager = Make("Manager", typeof(CookManager), typeof(ItemManager), typeof(CraftManager));
        Cook = Manager.GetComponent<CookManager>();
        Cook._productName = new string[0];
        Cook._productTex = new Sprite[0];
        Cook._blocks = new BlockClass[0];
        Cook._crushClass = new CrushClass[0];
        Cook._layerDevice = 1 << DeviceLayer;
        Cook._par = Particles("Shell");
        Items = Manager.GetComponent<ItemManager>();
        Items._humans = Make("Humans").transform;
        GameObject hook = Make("hook", typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(AudioSource), typeof(Hook));
        HookScript = hook.GetComponent<Hook>();
        HookScript.rb = hook.GetComponent<Rigidbody2D>();
        HookScript._fg = hook.GetComponent<FixedJoint2D>();
        HookScript._manager = Manager.transform;
        HookScript._craft = new CraftClass[0];
        CursorScript = Make<Cursor>("Cursor");
        CursorScript._hook = hook;
        CursorScript._canHook = ~0;
    }

    protected static T Asset<T>(string name) where T : ScriptableObject
    {
        T asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        return asset;
    }

    protected static GameObject Particles(string name)
    {
        return Host.Prefab(Make(name, typeof(ParticleSystem)));
    }

    protected static GameObject Child(GameObject parent, string name, Vector2 local, params System.Type[] components)
    {
        GameObject g = Make(name, components);
        g.transform.parent = parent.transform;
        g.transform.localPosition = local;
        return g;
    }

    protected static SpriteRenderer Sprite(GameObject parent, string name, bool enabled = true)
    {
        SpriteRenderer sp = Child(parent, name, Vector2.zero, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        sp.sprite = Blank(name);
        sp.enabled = enabled;
        return sp;
    }

    /// <summary>A loose item as ItemManager keeps it: under Manager, a polygon collider and a body.</summary>
    protected GameObject Item(string name, Vector2 at, string tag = "Item", params System.Type[] components)
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D));
        foreach (System.Type t in components) g.AddComponent(t);
        g.GetComponent<SpriteRenderer>().sprite = Blank(name);
        g.tag = tag;
        g.transform.parent = Manager.transform;
        g.transform.position = at;
        return g;
    }

    /// <summary>The full-screen button hands a press to Cursor.CursorActivate, which hooks the body under the mouse.</summary>
    protected void Grab(GameObject g)
    {
        Host.SetMouse(g.transform.position);
        Host.PressMouse();
        CursorScript.CursorActivate();
        Host.Frame();
    }

    /// <summary>Moves the mouse there half a unit a frame (the hook lets go past 3 units), then waits.</summary>
    protected static void DragTo(Vector2 to, int frames = 30)
    {
        Vector2 from = Input.mousePosition;
        int steps = (int)System.Math.Ceiling(Vector2.Distance(from, to) / 0.5f);
        for (int i = 1; i < steps; i++)
        {
            Host.SetMouse(Vector3.Lerp(from, to, (float)i / steps));
            Host.Frame();
        }
        Host.SetMouse(to);
        Host.Frames(frames);
    }

    protected static void Drop()
    {
        Host.ReleaseMouse();
        Host.Frame();
    }

    /// <summary>The stand-in has no gravity or friction: a body let go comes to rest here.</summary>
    protected static void Settle(GameObject g)
    {
        g.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    protected static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    /// <summary>The body of that name whose collider lies at the point.</summary>
    protected static GameObject At(Vector2 point, string name)
    {
        foreach (Collider2D c in Physics2D.OverlapCircleAll(point, 0.1f))
            if (c.name == name) return c.gameObject;
        return null;
    }

    /// <summary>The pot prefab: on the device layer, solid, with a trigger inside; the level ("Water", also
    /// its colour), the mix and recipe layers, five ore slots.</summary>
    protected Pot Pot(Vector2 at)
    {
        GameObject g = Make("Pot", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Pot));
        g.layer = DeviceLayer;
        Child(g, "Inside", Vector2.zero, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
        g.transform.position = at;
        Pot pot = g.GetComponent<Pot>();
        pot._sp = Sprite(g, "Water");
        pot._water = pot._sp.transform;
        pot._water.localScale = new Vector2(1, 0);
        pot._water.gameObject.SetActive(false);
        pot._mixed = Sprite(g, "Mixed", false);
        pot._recept = Sprite(g, "ReceptMark", false);
        pot._currentRecept = new List<string>();
        pot._oresComplect = new GameObject[5];
        pot._orePass = new ItemClass[0];
        pot._itemPass = new ItemClass[0];
        pot._blockPass = new BlockClass[0];
        pot._waterCol = new Color(1, 0.4f, 0);
        return pot;
    }

    /// <summary>A bottle: its liquid is the child sprite, whose name tells the liquid.</summary>
    protected Bottle Bottle(Vector2 at, string liquid, bool infinity)
    {
        GameObject g = Item("Bottle", at, "Item", typeof(Bottle));
        Bottle bottle = g.GetComponent<Bottle>();
        bottle._sp = Sprite(g, liquid ?? "Liquid", liquid != null);
        bottle._par = Child(g, "Splash", Vector2.zero, typeof(ParticleSystem));
        bottle._par.SetActive(false);
        bottle._infinity = infinity;
        bottle._layerDevice = 1 << DeviceLayer;
        return bottle;
    }

    protected Furnace Furnace(Vector2 at)
    {
        GameObject g = Make("Furnace", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Furnace));
        g.transform.position = at;
        Furnace furnace = g.GetComponent<Furnace>();
        furnace._fur1 = g.GetComponent<SpriteRenderer>().sprite = Blank("Furnace");
        furnace._fur2 = Blank("FurnaceLit");
        furnace._par = Child(g, "Fire", Vector2.zero, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        furnace._par.gameObject.SetActive(false);
        return furnace;
    }

    protected Furnace3 Furnace3(Vector2 at)
    {
        GameObject g = Make("Furnace3", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Furnace3));
        g.transform.position = at;
        Furnace3 furnace = g.GetComponent<Furnace3>();
        furnace._fur1 = g.GetComponent<SpriteRenderer>().sprite = Blank("Furnace");
        furnace._fur2 = Blank("FurnaceLit");
        furnace._hook = HookScript;
        furnace._par = Child(g, "Fire", Vector2.zero, typeof(ParticleSystem));
        furnace._par.SetActive(false);
        return furnace;
    }

    /// <summary>Fuel brought in on the hook from the right; the furnace takes it and lets the hook go.</summary>
    protected GameObject Fuel(string name, Vector2 furnace, float scale = 1)
    {
        GameObject fuel = Item(name, furnace + new Vector2(2.5f, 0), "Block");
        fuel.transform.localScale = Vector2.one * scale;
        Grab(fuel);
        DragTo(furnace + new Vector2(0.8f, 0), 20);
        Drop();
        Settle(fuel);
        return fuel;
    }

    /// <summary>Flint and steel thrown past the furnace strikes it and lights it.</summary>
    protected void Strike(Vector2 furnace)
    {
        if (!Find("Terrain")) Terrain();
        GameObject flint = Item("FlintAndSteel", furnace + new Vector2(-3, 0), "Item", typeof(AudioSource), typeof(FlintAndSteel));
        flint.GetComponent<PolygonCollider2D>().isTrigger = true;
        FlintAndSteel fs = flint.GetComponent<FlintAndSteel>();
        fs._itemPass = new[] { "Furnace" };
        fs._par = Particles("Sparks");
        Host.Frame();
        flint.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
        Host.Frames(15);
    }

    /// <summary>A minimal villager: named "Slavik", its scripts present but not started.</summary>
    protected ManagerMissions Villager(Vector2 at)
    {
        GameObject g = Make("Slavik", typeof(BoxCollider2D), typeof(Slavik), typeof(ManagerMissions));
        g.transform.position = at;
        Slavik slavik = g.GetComponent<Slavik>();
        ManagerMissions missions = g.GetComponent<ManagerMissions>();
        slavik.enabled = missions.enabled = false;
        slavik._manager = missions;
        slavik.forces = new float[2];
        missions._slavik = slavik;
        missions._handItem = Sprite(g, "HandItem").gameObject;
        missions._handItem.SetActive(false);
        return missions;
    }
}
