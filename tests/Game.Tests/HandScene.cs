using System.IO;
using UnityEngine;

/// <summary>
/// The player's hand as the scene joins it: the main camera with Cursor, the "hook", the four tool
/// modes (off), the terrain, "Manager" and "Joystick". A click goes to the five handlers in the
/// order the full-screen button calls them.
/// </summary>
public abstract class HandScene : SceneTest
{
    protected readonly Cursor Cursor;
    protected readonly Hook Hook;
    protected readonly Constructor Constructor;
    protected readonly HammerCursor Hammer;
    protected readonly RopeCursor RopeMode;
    protected readonly SpoonCursor Spoon;
    protected readonly TerrainGenerator Land;
    protected readonly GameObject Manager, Quit1, Quit2;

    protected HandScene()
    {
        File.WriteAllText(Path.Combine(Data, "Date.txt"), "true\n");
        Cursor = MainCamera().gameObject.AddComponent<Cursor>();
        Cursor._canHook = 1;
        Land = Terrain();
        Manager = Make("Manager", typeof(ItemManager), typeof(CraftManager));
        Manager.GetComponent<ItemManager>()._humans = Make("Humans").transform;
        GameObject joystick = Make("Joystick", typeof(Joystick));
        LevelManager level = Make<LevelManager>("LevelManager");
        Quit1 = Make("Quit1");
        Quit2 = Make("Quit2");
        Quit2.SetActive(false);
        Transform shelves = Make("Shelves").transform;

        Constructor = Make<Constructor>("Constructor");
        Constructor._terrain = Land;
        Hammer = Make<HammerCursor>("HammerCursor");
        Hammer._terrain = Land;
        Hammer._shelves = shelves;
        RopeMode = Make<RopeCursor>("RopeCursor");
        RopeMode._quit1 = Quit1;
        RopeMode._quit2 = Quit2;
        Spoon = Make<SpoonCursor>("SpoonCursor");
        Constructor._levelManager = Hammer._levelManager = RopeMode._levelManager = Spoon._levelManager = level;
        Constructor._cursor = Hammer._cursor = RopeMode._cursor = Spoon._cursor = Cursor;
        Constructor.enabled = Hammer.enabled = RopeMode.enabled = Spoon.enabled = false;

        GameObject hook = Make("hook", typeof(Hook), typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(AudioSource));
        Hook = hook.GetComponent<Hook>();
        Hook.rb = hook.GetComponent<Rigidbody2D>();
        Hook._fg = hook.GetComponent<FixedJoint2D>();
        Hook._constructor = Constructor;
        Hook._hammer = Hammer;
        Hook._rope = RopeMode;
        Hook._spoon = Spoon;
        Hook._terrain = Land;
        Hook._manager = Manager.transform;
        Hook._quit1 = Quit1;
        Hook._quit2 = Quit2;
        Hook._joyStick = joystick;
        Hook._craft = new CraftClass[0];
        Hook.enabled = false;
        Cursor._hook = hook;
        Host.Frame();
    }

    /// <summary>Presses the mouse at a world point, as the full-screen button hands it on, and runs a frame.</summary>
    protected void Click(Vector2 at)
    {
        Host.SetMouse(at);
        Host.PressMouse();
        Cursor.CursorActivate();
        Hammer.Activation();
        Constructor.Activation();
        RopeMode.Activation();
        Spoon.Activation();
        Host.Frame();
    }

    /// <summary>Hooks the object with a click and presses F: the tool in the hand opens its mode.</summary>
    protected void Use(GameObject held)
    {
        Click(held.transform.position);
        Host.Tap(KeyCode.F);
    }

    /// <summary>A held item as the scene's items are: tag Item, a body and a polygon collider.</summary>
    protected static GameObject Item(string name, Vector2 at)
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D));
        g.GetComponent<SpriteRenderer>().sprite = Blank(name);
        g.tag = "Item";
        g.transform.position = at;
        return g;
    }
}
