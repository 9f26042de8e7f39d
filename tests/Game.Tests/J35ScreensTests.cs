/*
 * One long test walks through the camera and joystick, the book, a run of small scene scripts, the
 * conveyor lever, the menu, scene loading and quit. It reuses the MoneyScene wiring, so every
 * check that input is off reads the same cursor, camera, level manager, hook and joystick fields.
 * After the book turns them off, the test switches them back on by hand. Each part is built at its
 * own x (40, 50, 60 and so on) so that one part's objects stay clear of another's.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class J35ScreensTests : MoneyScene
{
    [Fact]
    public void CameraBookSmallScriptsMenuAndLoading()
    {
        // Cam follows a target within bounds, drops to free movement after its timer, then keys
        // and the joystick move it.
        View.mode = 1;
        View._targetObj = Make("Target").transform;
        View._targetObj.position = new Vector2(10, 1);
        View._boundsBool = true;
        View._minX = -5; View._minXX = 2; View._minY = -3; View._minYY = 5;
        View._timer = true;
        View._stopTime = 1;
        Host.Frame();
        // The target at x 10 is clamped to _minXX 2, y 1 lies inside -3..5, and z is the camera's
        // -10.
        Assert.Equal(new Vector3(2, 1, -10), View.target);
        Host.Seconds(1);
        // With _timer on, one second (_stopTime) later the mode drops from following (1) to free
        // (0).
        Assert.Equal(0, View.mode);
        Host.SetAxis("Horizontal", -1);
        Host.Frames(10);
        Assert.Equal(-1, View.target.x, 3);
        Host.Frames(20);
        // Held left, the target stops at the _minX bound of -5.
        Assert.Equal(-5, View.target.x, 3);
        Host.SetAxis("Horizontal", 0);
        Host.Seconds(3);
        // With the axis released, the camera itself settles onto the target within three seconds.
        Assert.Equal(-5, View.transform.position.x, 1);

        // The joystick's collider is at (-30, -30); pressing there and dragging 0.6 down gives a
        // speed of 0.6.
        Host.SetMouse(new Vector2(-30, -30));
        Host.PressMouse();
        Host.Frame();
        Host.SetMouse(new Vector2(-30, -30.6f));
        Host.Frame();
        Assert.Equal(0.6f, Stick.speed, 3);
        Host.Frame();
        // One frame of that drag moves the target down by 0.2, from 1 to 0.8.
        Assert.Equal(1 - 0.2f, View.target.y, 3);
        // A drag longer than one unit keeps the direction at unit length, and the target runs down
        // to the _minY bound of -3.
        Host.SetMouse(new Vector2(-29, -35));
        Host.Frames(30);
        Assert.Equal(1, Stick.direction.magnitude, 3);
        Assert.Equal(-3, View.target.y, 3);
        Host.ReleaseMouse();
        Host.Frame();
        Assert.Equal(0, Stick.speed);

        // F on a held Book opens it; its pages turn within their count.
        GameObject book = Body("Book", new Vector2(40, 0));
        Book reader = book.AddComponent<Book>();
        reader._book = Make<Canvas>("BookCanvas");
        reader._book.enabled = false;
        reader._cursor = Pointer; reader._cam = View; reader._manager = Level;
        GameObject[] pages = { Make("Page1"), Make("Page2"), Make("Page3") };
        foreach (GameObject p in pages) p.SetActive(false);
        Page leaf = Make<Page>("Pages");
        leaf._pages.AddRange(pages);
        Grab(book);
        Host.Tap(KeyCode.F);
        Assert.True(reader._book.enabled && pages[0].activeSelf);
        Assert.False(Pointer.enabled || View.enabled || Level.enabled || Stick.gameObject.activeSelf || Hand.enabled);
        // Three pages: stepping forward three times stays on the last one, and -5 lands on the
        // first, so turning is held within the page count.
        for (int i = 0; i < 3; i++) leaf.NextPage(1);
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(pages, p => p.activeSelf));
        leaf.NextPage(-5);
        Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(pages, p => p.activeSelf));

        // The open book leaves input off, so it is switched back on by hand for the parts that
        // click.
        View.enabled = Pointer.enabled = Level.enabled = true;
        Stick.gameObject.SetActive(true);

        // The small scripts.
        Indicator label = Make("Damage", typeof(TextMesh), typeof(Indicator)).GetComponent<Indicator>();
        label._color = label.GetComponent<TextMesh>();
        label.Settings(new Vector2(1, 2), 15);
        Host.Frames(10);
        // Ten frames after Settings at y 2, the label reads 15, has risen 0.1 and has faded to
        // alpha 0.97.
        Assert.Equal(("15", 2.1f), (label._color.text, (float)System.Math.Round(label.transform.position.y, 3)));
        Assert.Equal(0.97f, label._color.color.a, 3);

        Transform lamp = Make("Lamp").transform;
        lamp.position = new Vector2(50, 0);
        Glare glare = Make("Glare", typeof(SpriteRenderer), typeof(Glare)).GetComponent<Glare>();
        glare._transform = lamp;
        Host.Frame();
        // A wall on the lamp hides the glare; Destroy only takes effect at the end of the frame,
        // so the glare shows again two frames later.
        GameObject wall = Make("Wall", typeof(BoxCollider2D));
        wall.transform.position = new Vector2(50, 0);
        Host.Frame();
        Assert.False(glare.GetComponent<SpriteRenderer>().enabled);
        Object.Destroy(wall);
        Host.Frames(2);
        Assert.True(glare.GetComponent<SpriteRenderer>().enabled);

        GameObject ash = Make<Reduction>("Ash").gameObject;
        GameObject pushed = Body("Pushed", new Vector2(60, 0));
        // _x of 50 gives a velocity of (1, 0) after one frame, and StartSpeed then removes itself.
        pushed.AddComponent<StartSpeed>()._x = 50;
        GameObject stone = Host.Prefab(Make("Stone"));
        // event1 spawns the stone prefab on its first frame and then removes itself.
        Make<event1>("Event")._stone = stone;
        Host.Frame();
        Assert.Equal(new Vector2(1, 0), pushed.GetComponent<Rigidbody2D>().velocity);
        Assert.Null(pushed.GetComponent<StartSpeed>());
        Assert.NotNull(GameObject.Find("Stone"));
        Assert.Null(GameObject.Find("Event").GetComponent<event1>());
        Host.Seconds(1.8f);
        // The ash has shrunk to 0.9 after 1.8 seconds and is destroyed before 20.8 seconds.
        Assert.Equal(0.9f, ash.transform.localScale.x, 3);
        Host.Seconds(19);
        Assert.True(ash == null);

        delete pit = Make("Pit", typeof(BoxCollider2D), typeof(delete)).GetComponent<delete>();
        pit.GetComponent<BoxCollider2D>().isTrigger = true;
        pit._passName = "Item";
        pit.transform.position = new Vector2(70, 0);
        GameObject item = Body("Apple", new Vector2(70, 0));
        item.tag = "Item";
        GameObject block = Body("Dirt", new Vector2(70, 0));
        Chest1 chest = Body("Chest", new Vector2(80, 0)).AddComponent<Chest1>();
        // Three loads on the chest: the stump and the clay brick are taken in, and the stone
        // stays.
        GameObject[] loads = { Body("StumpOak", new Vector2(80, 0.5f)), Body("ClayBrick", new Vector2(80, 0.5f)), Body("Stone", new Vector2(80, 0.5f)) };
        GameObject water = Make("Water", typeof(BoxCollider2D), typeof(BuoyancyEffector2D), typeof(WaterWaves2));
        water.GetComponent<BoxCollider2D>().isTrigger = true;
        water.transform.position = new Vector2(90, 0);
        Body("Log", new Vector2(90, 0));
        Host.Frame();
        // A Log in the water leaves the flow at 0; after the Player body enters, the flow is 5 and
        // WaterWaves2 has removed itself.
        Assert.Equal(0, water.GetComponent<BuoyancyEffector2D>().flowMagnitude);
        Body("Player", new Vector2(90, 0)).tag = "Player";
        Host.Frame();
        Assert.True(item == null);
        Assert.True(block);
        // After two loads the chest's _mass is 2 and it has grown to 1.2 in x.
        Assert.Equal(2, chest._mass);
        Assert.Equal(1.2f, chest.transform.localScale.x, 3);
        Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(loads, l => (bool)l));
        Assert.Equal(5, water.GetComponent<BuoyancyEffector2D>().flowMagnitude);
        Assert.Null(water.GetComponent<WaterWaves2>());

        // Conveyor direction: each pull of the lever that starts the engine reverses the belt.
        Conveyor belt = Make("Conveyor", typeof(BoxCollider2D), typeof(SurfaceEffector2D), typeof(Conveyor)).GetComponent<Conveyor>();
        belt.se = belt.GetComponent<SurfaceEffector2D>();
        belt.se.speed = 2;
        belt.se.enabled = false;
        Engine engine = Make<Engine>("Engine");
        engine._tank = Make<Tank>("Tank");
        engine._tank._water = Make("Fuel").transform;
        engine._mode = 3;
        engine._conveyor.Add(belt);
        Lever lever = Make("Lever", typeof(BoxCollider2D), typeof(Lever)).GetComponent<Lever>();
        lever.transform.position = new Vector2(100, 0);
        lever._mode = 1;
        lever._engine = engine;
        Host.SetMouse(lever.transform.position);
        // The belt starts at speed 2 and must read -2, -2, then 2 after the three clicks.
        foreach (float speed in new[] { -2f, -2f, 2f })
        {
            Pointer.CursorActivate();
            Host.Frame();
            Assert.Equal(speed, belt.se.speed);
        }
        Assert.True(belt.se.enabled);
        // After the last click the belt is running and its mode is -2.
        Assert.Equal(-2, belt.mode);

        // The menu turns input off and shows itself; loading fills the bars; quit asks to quit.
        Level._menu = Make("Menu");
        Level._menu.SetActive(false);
        Level.Menu();
        Assert.True(Level._menu.activeSelf);
        // Menu turns off cursor, camera, level manager, hook and joystick while the menu shows.
        Assert.False(Pointer.enabled || View.enabled || Level.enabled || Hand.enabled || Stick.gameObject.activeSelf);
        Level._loadScreen = Make("LoadScreen");
        Level._loadScreen.SetActive(false);
        Level._water = Make<RectTransform>("Water");
        Level._liquid = Make<RectTransform>("Liquid");
        Level.LoadSceneMethod(1);
        Assert.True(Level._loadScreen.activeSelf);
        Host.Frames(4);
        // Four frames in, the water bar stands at 0.3 and the liquid bar at 0.35.
        Assert.Equal(0.3f, Level._water.localScale.y, 3);
        Assert.Equal(0.35f, Level._liquid.localScale.x, 3);
        Host.Frames(10);
        // Ten frames later scene "1" has loaded and the liquid bar has shrunk to 0.05.
        Assert.Equal("1", Host.LoadedScene);
        Assert.Equal(0.05f, Level._liquid.localScale.x, 3);
        Level.ActQuit();
        // ActQuit asks the host to quit.
        Assert.True(Host.QuitRequested);
    }
}
