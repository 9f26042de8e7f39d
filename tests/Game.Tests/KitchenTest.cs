/*
 * Builds the kitchen scene shared by its tests on top of SceneTest: the constructor writes
 * Date.txt into the per-test data folder, then makes a camera, a "Manager" object with
 * CookManager, ItemManager and CraftManager, a "hook" with its body and joint, and a Cursor wired
 * to that hook. Items are built under Manager, and the mouse helpers drive the cursor: Click
 * presses and calls CursorActivate, DragTo walks the mouse, and LetGo releases it. Carry chains
 * these three in that order. Device builders fill the fields their scripts read, and Fuel and
 * Strike act on a furnace through Carry and a thrown flint.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>The scene of jobs J26-J30: "Manager" (CookManager, ItemManager, CraftManager), the "hook"
/// and the cursor that grabs with it; devices built as their prefabs would be.</summary>
public abstract class KitchenTest : SceneTest
{
    /// <summary>
    /// Layer index for devices. Cook._layerDevice is built from it as a mask (1 &lt;&lt; 8 = 256)
    /// and Pot puts the pot on it, so the mask and the layer agree.
    /// </summary>
    protected const int Device = 8;
    protected readonly GameObject Manager;
    protected readonly CookManager Cook;
    protected readonly Hook HookScript;
    private readonly Cursor cursor;

    protected KitchenTest()
    {
        // The file goes in the fresh folder SceneTest made for this test, so every test starts
        // with the same content.
        File.WriteAllText(Path.Combine(Data, "Date.txt"), "true");
        MainCamera();
        Manager = Make("Manager", typeof(CookManager), typeof(ItemManager), typeof(CraftManager));
        Cook = Manager.GetComponent<CookManager>();
        Cook._productName = new string[0];
        Cook._layerDevice = 1 << Device;
        // Strike hands this same particle prefab to the flint.
        Cook._par = Host.Prefab(Make("Shell", typeof(ParticleSystem)));
        Manager.GetComponent<ItemManager>()._humans = Make("Humans").transform;
        HookScript = Make("hook", typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(Hook)).GetComponent<Hook>();
        HookScript.rb = HookScript.GetComponent<Rigidbody2D>();
        HookScript._fg = HookScript.GetComponent<FixedJoint2D>();
        cursor = Make<Cursor>("Cursor");
        cursor._hook = HookScript.gameObject;
        // ~0 sets every bit, so the cursor may hook an object on any layer.
        cursor._canHook = ~0;
    }

    protected static GameObject Child(GameObject parent, string name, Vector2 local, params Type[] components)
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
    protected GameObject Item(string name, Vector2 at, params Type[] components)
    {
        // Given components are added after these three, so they can rely on the body and collider
        // being present.
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D));
        foreach (Type t in components) g.AddComponent(t);
        g.GetComponent<SpriteRenderer>().sprite = Blank(name);
        g.tag = "Item";
        // Parenting comes first; the world position set next then holds whatever Manager's
        // transform is.
        g.transform.parent = Manager.transform;
        g.transform.position = at;
        return g;
    }

    protected static GameObject At(Vector2 point, string name)
    {
        // Matches only an exact object name within 0.1 units; the first match wins, and null means
        // none.
        foreach (Collider2D c in Physics2D.OverlapCircleAll(point, 0.1f))
            if (c.name == name) return c.gameObject;
        return null;
    }

    /// <summary>The full-screen button hands a press to Cursor.CursorActivate.</summary>
    protected void Click(Vector2 at)
    {
        Host.SetMouse(at);
        Host.PressMouse();
        // CursorActivate is called right after the press, as the button would.
        cursor.CursorActivate();
        Host.Frame();
    }

    /// <summary>Half a unit a frame, as the hook lets go past 3 units.</summary>
    protected static void DragTo(Vector2 to, int frames = 30)
    {
        Vector2 from = Input.mousePosition;
        // Steps of at most half a unit: a 2-unit drag gives 4 frames, at 0.25, 0.5, 0.75 and 1 of
        // the way. A zero-length drag gives 0 steps and only the waiting frames run.
        int steps = (int)Math.Ceiling(Vector2.Distance(from, to) / 0.5f);
        for (int i = 1; i <= steps; i++)
        {
            Host.SetMouse(Vector3.Lerp(from, to, (float)i / steps));
            Host.Frame();
        }
        Host.Frames(frames);
    }

    protected void Carry(GameObject item, Vector2 to, int frames = 30)
    {
        Click(item.transform.position);
        DragTo(to, frames);
        LetGo(item);
    }

    /// <summary>With no gravity or friction in the stand-in, an item let go is stopped.</summary>
    protected static void LetGo(GameObject item)
    {
        Host.ReleaseMouse();
        Host.Frame();
        // An item that was destroyed meanwhile, such as fuel a furnace took, tests false here and
        // is skipped.
        if (item && item.GetComponent<Rigidbody2D>()) item.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    /// <summary>Solid on the device layer, a trigger inside; the level "Water" (its colour too), mix and recipe layers.</summary>
    protected static Pot Pot(Vector2 at)
    {
        Pot pot = Make("Pot", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Pot)).GetComponent<Pot>();
        pot.gameObject.layer = Device;
        pot.transform.position = at;
        Child(pot.gameObject, "Inside", Vector2.zero, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().isTrigger = true;
        pot._sp = Sprite(pot.gameObject, "Water");
        pot._water = pot._sp.transform;
        // Zero height with the water object off means the pot starts empty.
        pot._water.localScale = new Vector2(1, 0);
        pot._water.gameObject.SetActive(false);
        pot._mixed = Sprite(pot.gameObject, "Mixed", false);
        pot._recept = Sprite(pot.gameObject, "ReceptMark", false);
        pot._currentRecept = new System.Collections.Generic.List<string>();
        pot._oresComplect = new GameObject[5];
        pot._orePass = new ItemClass[0];
        pot._itemPass = new ItemClass[0];
        return pot;
    }

    protected T Furnace<T>(string name, Vector2 at) where T : MonoBehaviour
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(T));
        g.transform.position = at;
        // The cold sprite goes on the renderer and is kept; the lit one is only handed to the
        // script.
        UnityEngine.Sprite cold = g.GetComponent<SpriteRenderer>().sprite = Blank("Furnace"), lit = Blank("FurnaceLit");
        GameObject fire = Child(g, "Fire", Vector2.zero, typeof(ParticleSystem));
        fire.SetActive(false);
        if (g.GetComponent<Furnace>() is Furnace f) { f._fur1 = cold; f._fur2 = lit; f._par = fire.GetComponent<ParticleSystem>(); }
        // Each check fills just the script present. Furnace3 takes the fire object itself rather
        // than its particle system, and also the hook.
        if (g.GetComponent<Furnace3>() is Furnace3 f3) { f3._fur1 = cold; f3._fur2 = lit; f3._par = fire; f3._hook = HookScript; }
        return g.GetComponent<T>();
    }

    /// <summary>Fuel hooked onto the furnace from the right; the furnace takes it and lets the hook go.</summary>
    protected GameObject Fuel(string name, Vector2 furnace, float scale = 1)
    {
        // Fuel starts 2.5 units right of the furnace and is carried to 0.8 units right of it.
        GameObject fuel = Item(name, furnace + new Vector2(2.5f, 0));
        fuel.transform.localScale = Vector2.one * scale;
        Carry(fuel, furnace + new Vector2(0.8f, 0), 20);
        return fuel;
    }

    /// <summary>Flint and steel thrown past the furnace strikes it.</summary>
    protected void Strike(Vector2 furnace)
    {
        Terrain();
        GameObject flint = Item("FlintAndSteel", furnace + new Vector2(-3, 0), typeof(AudioSource), typeof(FlintAndSteel));
        flint.GetComponent<PolygonCollider2D>().isTrigger = true;
        flint.GetComponent<FlintAndSteel>()._itemPass = new[] { "Furnace" };
        flint.GetComponent<FlintAndSteel>()._par = Cook._par;
        Host.Frame();
        // Starting 3 units left at 10 units a second, the flint passes the furnace within the 15
        // frames that follow.
        flint.GetComponent<Rigidbody2D>().velocity = new Vector2(10, 0);
        Host.Frames(15);
    }

    /// <summary>A minimal villager: named "Slavik", its scripts present but not started.</summary>
    protected static ManagerMissions Villager(Vector2 at)
    {
        ManagerMissions m = Make("Slavik", typeof(BoxCollider2D), typeof(Slavik), typeof(ManagerMissions)).GetComponent<ManagerMissions>();
        m.transform.position = at;
        m._slavik = m.GetComponent<Slavik>();
        // Both scripts are off, so their Start and Update never run; the fields they need are set
        // here by hand.
        m._slavik.enabled = m.enabled = false;
        m._slavik.forces = new float[2];
        m._handItem = Sprite(m.gameObject, "HandItem").gameObject;
        m._handItem.SetActive(false);
        return m;
    }
}
