/*
 * Runs lever-powered machines in a shared scene: MachineScene builds a terrain, a cursor, a main
 * camera and a Manager holding BlockManager and ItemManager. Its helpers set tech blocks into
 * terrain cells, fit fuel tanks and click through the cursor. Each test places its blocks, calls
 * StartTerrain, clicks a lever and then steps the host by frames or seconds before checking tanks,
 * blocks, belts, bodies or power. Two tests first assemble a ship through BuildShip, which drives
 * a Constructor much as a player would, and then check that the machines still work on the ship.
 */
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The scene the machine and shot tests share: Terrain, Manager, camera and Cursor.</summary>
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
        // The layer mask has bits 0 and 3 set, so the cursor can hook objects on those two layers.
        cursor._canHook = 1 | 1 << 3;
        // Date.txt is written with the text "true" into the data folder before the Manager and its
        // components are created.
        File.WriteAllText(Path.Combine(Data, "Date.txt"), "true");
        GameObject manager = Make("Manager", typeof(AudioSource), typeof(BlockManager), typeof(ItemManager));
        blocks = manager.GetComponent<BlockManager>();
        blocks._terrainGenerator = terrain;
        blocks._breaks = Host.Prefab(Make("Breaks", typeof(ParticleSystem)));
        // Cracks gets ten empty sprite slots, so that code which indexes texCracks finds an array.
        blocks._cracks = Host.Prefab(Make("Cracks", typeof(SpriteRenderer), typeof(Cracks)));
        blocks._cracks.GetComponent<Cracks>().texCracks = new Sprite[10];
    }

    /// <summary>A tech block in the terrain grid, as HammerCursor places one, turned by z.</summary>
    protected GameObject Tech(string name, int x, int y, float z, params Type[] types)
    {
        // Ground puts the named block into cell (x, y); z turns it, so levers placed at 90 stand
        // beside the block they drive.
        GameObject g = Ground(terrain, name, x, y);
        g.transform.localEulerAngles = new Vector3(0, 0, z);
        foreach (Type t in types) g.AddComponent(t);
        return g;
    }

    /// <summary>
    /// A block kind with a name and a damage value, as the drill's and saw's _canBreak lists hold
    /// them.
    /// </summary>
    protected static BlockClass Kind(string name, float damage)
    {
        BlockClass b = ScriptableObject.CreateInstance<BlockClass>();
        b.name = name;
        b._damage = damage;
        return b;
    }

    /// <summary>
    /// Passing false for active leaves the child inactive, as the barrel's fuel particles start.
    /// </summary>
    protected static Transform Child(GameObject parent, string name, Vector2 local, bool active = true)
    {
        GameObject g = Make(name, typeof(SpriteRenderer));
        g.transform.parent = parent.transform;
        g.transform.localPosition = local;
        g.SetActive(active);
        return g.transform;
    }

    /// <summary>
    /// The tank's level is the y scale of its Water child, so the tests read fuel use off that
    /// scale, e.g. 0.04 falling to 0.03.
    /// </summary>
    protected static Tank Fuel(GameObject block, float level)
    {
        Tank tank = block.AddComponent<Tank>();
        tank._water = Child(block, "Water", Vector2.zero);
        tank._water.localScale = new Vector2(1, level);
        return tank;
    }

    /// <summary>As WorldGenerator does once every block is placed: the terrain records them and sets up its tech blocks.</summary>
    protected void StartTerrain()
    {
        // Every block must already be placed: enabling the terrain and stepping one frame lets it
        // record them and set up its tech blocks.
        terrain.enabled = true;
        Host.Frame();
    }

    /// <summary>A click that the scene's full-screen button hands to Cursor.CursorActivate.</summary>
    protected void Click(GameObject at)
    {
        // The mouse is moved onto the object first, because CursorActivate acts at the current
        // mouse position.
        Host.SetMouse(at.transform.position);
        cursor.CursorActivate();
    }

    protected static void Set(object o, string field, object value)
    {
        // GetField returns null for a missing or public field name, and SetValue then throws.
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }
}

public class J31MachineTests : MachineScene
{
    [Fact]
    public void LeverRunsTheEngineAndItsDrillUntilTheTankIsDry()
    {
        // Only kinds listed in the drill's _canBreak are broken, so the stone at (-2, 0) has to be
        // listed there.
        BlockClass stone = Kind("Stone", 10);
        blocks._block = new[] { stone };
        GameObject lever = Tech("Lever", 0, 1, 0, typeof(Lever));
        Tech("Engine", 0, 0, 0, typeof(Engine));
        // The tank starts at 0.04, and one lever click takes it to 0.03.
        Tank tank = Fuel(Tech("Tank", 1, 0, 0), 0.04f);
        Drill drill = Tech("Drill", -1, 0, 0, typeof(AudioSource), typeof(Drill)).GetComponent<Drill>();
        // The drill's point is one cell to its left, over the stone in cell (-2, 0).
        drill._point = Child(drill.gameObject, "Point", new Vector2(-1, 0));
        drill._canBreak = new[] { stone };
        Ground(terrain, "Stone", -2, 0);
        StartTerrain();

        Click(lever);
        Assert.Equal(0.03f, tank._water.localScale.y);
        Host.Seconds(0.3f);
        // The stone is gone after 0.3 s; two seconds later the tank is empty and has been
        // disabled.
        Assert.Null(terrain.CheckBlock(-2, 0));
        Host.Seconds(2);
        Assert.Equal((0f, false), (tank._water.localScale.y, tank.enabled));
    }

    /// <summary>A ship as the Constructor builds it: blocks picked up and set in their cells, a wheel, Escape.</summary>
    Ship BuildShip(GameObject[] parts, GameObject wheel, Vector2 wheelAt)
    {
        // Placed at (-20, -20) and reaching 20 cells each way, the constructor covers the parts
        // near (5, 5).
        Constructor c = Make<Constructor>("Constructor");
        c.transform.position = new Vector2(-20, -20);
        c._xMax = c._yMax = 20;
        c._terrain = terrain;
        c._cursor = cursor;
        c._levelManager = Make<LevelManager>("Level");
        c.OpenConstructor(Make("Hammer"));
        foreach (GameObject part in parts)
        {
            part.tag = "Block";
            // The mouse goes 0.2 below and left of each part's centre, still inside its cell; two
            // Activation calls pick the part up and set it down.
            Host.SetMouse((Vector2)part.transform.position - new Vector2(0.2f, 0.2f));
            c.Activation();
            c.Activation();
        }
        // The wheel is picked up and then placed at wheelAt; Escape closes the constructor, and
        // the ship is then looked up by its name.
        Host.SetMouse(wheel.transform.position);
        c.Activation();
        Host.SetMouse(wheelAt);
        c.Activation();
        Host.Tap(KeyCode.Escape);
        return GameObject.Find("Ship").GetComponent<Ship>();
    }

    [Fact]
    public void LeverOnAShipTurnsItsWheelsUntilTheTankIsDry()
    {
        // These are loose bodies, not terrain blocks: the lever sits above the engine and the tank
        // to its right.
        GameObject engine = Body("Engine", new Vector2(5.5f, 5.5f)), lever = Body("Lever", new Vector2(5.5f, 6.5f));
        engine.AddComponent<Engine>();
        lever.AddComponent<Lever>();
        GameObject tank = Body("Tank", new Vector2(6.5f, 5.5f));
        Fuel(tank, 0.02f);
        GameObject wheel = Make("Wheel", typeof(CircleCollider2D), typeof(Rigidbody2D));
        wheel.transform.position = new Vector2(9, 9);
        Ship ship = BuildShip(new[] { engine, lever, tank }, wheel, new Vector2(5.5f, 5.1f));
        Rigidbody2D spin = wheel.GetComponent<Rigidbody2D>();
        Assert.Same(spin, ship._wheelDetail[0]);

        Click(lever);
        Host.Frames(5);
        // The click frees the wheel's rotation with an angular velocity of -300. After 0.4 s more
        // the engine is off, the rotation is frozen again, and the angle stays the same over five
        // frames.
        Assert.Equal((false, -300f), (spin.freezeRotation, spin.angularVelocity));
        Assert.NotEqual(0f, wheel.transform.eulerAngles.z);
        Host.Seconds(0.4f);
        float turned = wheel.transform.eulerAngles.z;
        Host.Frames(5);
        Assert.Equal((true, false, turned), (spin.freezeRotation, engine.GetComponent<Engine>().enabled, wheel.transform.eulerAngles.z));
    }

    [Fact]
    public void EngineSawsTheBlockAtItsPointAndDrivesTheConveyorChainBothWays()
    {
        BlockClass dirt = Kind("Dirt", 50);
        blocks._block = new[] { dirt };
        GameObject sawLever = Tech("Lever", -1, 0, 90, typeof(Lever));
        Tech("Engine", 0, 0, 0, typeof(Engine));
        // This tank at 0.5 has plenty for the saw, while the belt tank at 0.03 runs dry within a
        // second.
        Fuel(Tech("Tank", 0, -1, 0), 0.5f);
        SawBlock saw = Tech("SawBlock", 1, 0, 0, typeof(AudioSource), typeof(SawBlock)).GetComponent<SawBlock>();
        saw._point = Child(saw.gameObject, "Point", new Vector2(1, 0));
        saw._canBreak = new[] { dirt };
        saw._canRepair = new BlockClass[0];
        Ground(terrain, "Dirt", 2, 0);
        GameObject beltLever = Tech("Lever", 9, 0, 90, typeof(Lever));
        Tech("Engine", 10, 0, 0, typeof(Engine));
        Tank tank = Fuel(Tech("Tank", 10, -1, 0), 0.03f);
        SurfaceEffector2D[] belts = new SurfaceEffector2D[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject belt = Tech("Conveyor", 10 + i, 1, 0, typeof(SurfaceEffector2D), typeof(Conveyor));
            // Each Conveyor is tied to its own effector, which starts disabled at speed 2.
            belts[i] = belt.GetComponent<Conveyor>().se = belt.GetComponent<SurfaceEffector2D>();
            belts[i].speed = 2;
            belts[i].enabled = false;
        }
        StartTerrain();

        // A single click saws the dirt in cell (2, 0) at once.
        Click(sawLever);
        Assert.Null(terrain.CheckBlock(2, 0));
        // Successive clicks cycle the belts: running reversed at -2, then stopped, then running
        // forward at 2.
        Click(beltLever);
        Assert.All(belts, b => Assert.True(b.enabled && b.speed == -2));
        Click(beltLever);
        Assert.All(belts, b => Assert.False(b.enabled));
        Click(beltLever);
        Assert.All(belts, b => Assert.True(b.enabled && b.speed == 2));
        Host.Seconds(1);
        Assert.False(tank.enabled);
        Assert.All(belts, b => Assert.False(b.enabled));
    }

    [Fact]
    public void DropperFiresChestItemsPastItsPipesOrSpraysAPotOntoABarMaker()
    {
        // The Coal prefab is registered with ItemManager so that the chest's item name can be
        // spawned.
        GameObject.Find("Manager").GetComponent<ItemManager>()._item.Add(Host.Prefab(Body("Coal", Vector2.zero)));
        GameObject chestLever = Tech("Lever", -1, 0, 90, typeof(Lever));
        Tech("Dropper", 0, 0, 0, typeof(AudioSource), typeof(Dropper));
        Chest chest = Tech("Chest", 0, 1, 0, typeof(Chest)).GetComponent<Chest>();
        chest._currentItem = "Coal";
        chest._sum = 1;
        // The first pipe is turned 90 and the second is upright; after the shot the first reads 0
        // degrees.
        Tech("Pipe", 0, -1, 90);
        Tech("Pipe", 0, -2, 0);
        GameObject potLever = Tech("Lever", 4, 0, 90, typeof(Lever));
        Dropper sprayer = Tech("Dropper", 5, 0, 0, typeof(AudioSource), typeof(Dropper)).GetComponent<Dropper>();
        // The sprayer's device mask is layer 8, which is the layer the BarMaker is put on below.
        sprayer._layerDevice = 1 << 8;
        sprayer._par = Host.Prefab(Make("Paint", typeof(ParticleSystem)));
        Pot pot = Body("Pot", new Vector2(5.5f, 1.5f)).AddComponent<Pot>();
        pot._mode = 2;
        pot._index = 7;
        pot._water = Child(pot.gameObject, "Water", Vector2.zero);
        pot._sp = pot._water.GetComponent<SpriteRenderer>();
        pot._sp.color = new Color(1, 0, 0, 1);
        BarMaker bar = Tech("BarMaker", 5, -3, 0, typeof(BarMaker)).GetComponent<BarMaker>();
        bar.gameObject.layer = 8;
        bar._sp = Child(bar.gameObject, "Liquid", Vector2.zero).GetComponent<SpriteRenderer>();
        bar._sp.enabled = false;
        StartTerrain();

        Click(chestLever);
        GameObject coal = GameObject.Find("Coal");
        // The coal comes out at the centre of the cell under the lower pipe, (0.5, -2.5), moving
        // down at 230 * 2 * fixedDeltaTime, and the chest's count falls from 1 to 0.
        Assert.True(coal.transform.position == new Vector3(0.5f, -2.5f, 0) && coal.GetComponent<Rigidbody2D>().velocity == new Vector2(0, -230 * 2 * Time.fixedDeltaTime));
        Assert.Equal((0f, 0), (terrain.CheckBlock(0, -1).transform.eulerAngles.z, chest._sum));
        Click(chestLever);
        // Clicking again with the chest empty adds nothing, so the Manager still has a single
        // child.
        Assert.Single(GameObject.Find("Manager").transform.Cast<Transform>());

        Click(potLever);
        // The pot's water starts at scale 1 and falls to 0.8; the bar shows its liquid with the
        // pot's index 7 and the pot's colour.
        Assert.Equal((true, 7, 0.8f), (bar._sp.enabled, bar._index, pot._water.localScale.y));
        Assert.True(bar._sp.color == pot._sp.color);
    }

    [Fact]
    public void FanPushesTheBodyBeforeItUntilThePowerBankRunsDry()
    {
        GameObject lever = Tech("Lever", -1, 0, 90, typeof(Lever));
        Fan fan = Tech("Fan", 0, 0, 0, typeof(Fan)).GetComponent<Fan>();
        fan.enabled = false;
        fan._wing = Child(fan.gameObject, "Wing", Vector2.zero);
        PowerBank bank = Tech("PowerBank", 1, 0, 0, typeof(PowerBank)).GetComponent<PowerBank>();
        // One click takes the bank from 50 to 25.
        bank._power = 50;
        Rigidbody2D box = Body("Box", new Vector2(0.5f, 1.5f)).GetComponent<Rigidbody2D>();
        StartTerrain();

        Click(lever);
        Assert.Equal(25, bank._power);
        Host.Frames(3);
        // The box sits over the fan at (0.5, 1.5) and is pushed upward.
        Assert.True(box.velocity.y > 0 && box.position.y > 1.5f);
        Host.Seconds(1);
        // After one second the power is 0 but the fan still runs; it stops during the next second.
        Assert.Equal((0, true), (bank._power, fan.enabled));
        Host.Seconds(1);
        Assert.False(fan.enabled);
    }

    [Fact]
    public void FanOnATiltedShipPushesAlongItsWorldAngle()
    {
        GameObject lever = Body("Lever", new Vector2(5.5f, 6.5f)), fan = Body("Fan", new Vector2(5.5f, 5.5f)), bank = Body("PowerBank", new Vector2(6.5f, 5.5f));
        lever.AddComponent<Lever>();
        fan.AddComponent<Fan>().enabled = false;
        fan.GetComponent<Fan>()._wing = Child(fan, "Wing", Vector2.zero);
        bank.AddComponent<PowerBank>()._power = 50;
        Ship ship = BuildShip(new[] { lever, fan, bank }, Make("Wheel", typeof(CircleCollider2D), typeof(Rigidbody2D)), new Vector2(5.5f, 5.1f));
        // With the ship at 30 degrees, the fan's up direction is (-sin 30, cos 30) = (-0.5, 0.87),
        // so the leaf is placed one unit along it and its velocity's x should come out as -0.5.
        ship.transform.eulerAngles = new Vector3(0, 0, 30);

        Click(lever);
        Rigidbody2D leaf = Body("Leaves", fan.transform.position + new Vector3(-0.5f, 0.87f)).GetComponent<Rigidbody2D>();
        Host.Frames(2);
        Assert.Equal(-0.5f, leaf.velocity.normalized.x, 2);
    }

    [Fact]
    public void HopperTurnedTo90FillsChestAndNuclearBlockAndTopsUpATankFromATippedBarrel()
    {
        // The hoppers at x 0, 3 and 6 are turned 90, while the one at 9 stays upright; each has a
        // trigger collider.
        foreach (int x in new[] { 0, 3, 6, 9 }) Tech("Hopper", x, 0, x == 9 ? 0 : 90, typeof(Hopper)).GetComponent<BoxCollider2D>().isTrigger = true;
        Chest chest = Tech("Chest", 0, -1, 0, typeof(Chest)).GetComponent<Chest>();
        Tech("NuclearBlock", 3, -1, 0, typeof(Nuclear));
        Tank tank = Fuel(Tech("Tank", 6, -1, 0), 0.5f);
        Chest upright = Tech("Chest", 9, -1, 0, typeof(Chest)).GetComponent<Chest>();
        // The items fall at 10: coal over the turned chest, uran and then coal over the nuclear
        // block, and coal over the upright chest.
        GameObject[] items = { Body("Coal", new Vector2(0.5f, 2)), Body("Uran", new Vector2(3.5f, 2)), Body("Coal", new Vector2(3.5f, 4)), Body("Coal", new Vector2(9.5f, 2)) };
        foreach (GameObject item in items) (item.tag, item.GetComponent<Rigidbody2D>().velocity) = ("Item", new Vector2(0, -10));
        GameObject barrel = Body("Barrel", new Vector2(6.5f, 2));
        // The barrel is upside down over the tank's hopper and holds 3 units.
        barrel.transform.eulerAngles = new Vector3(0, 0, 180);
        Barrel pour = barrel.AddComponent<Barrel>();
        pour.enabled = false;
        pour._container = 3;
        pour._layerHopper = 1 << 3;
        pour._particklesFuel = Child(barrel, "Fuel", Vector2.zero, false).gameObject.AddComponent<ParticleSystem>();
        // The hook is given to the cursor, so the barrel is hooked by the click before F is
        // tapped.
        Hook hook = Make<Hook>("Hook");
        hook.rb = hook.gameObject.AddComponent<Rigidbody2D>();
        hook._fg = hook.gameObject.AddComponent<FixedJoint2D>();
        cursor._hook = hook.gameObject;
        terrain.enabled = true;
        Click(barrel);
        Host.Tap(KeyCode.F);
        Host.Seconds(0.5f);

        // Only the first two items are taken in: the coal into the turned chest and the uran into
        // the nuclear block.
        Assert.Equal(new[] { true, true, false, false }, items.Select(i => i == null));
        Assert.Equal((1, "Coal"), (chest._sum, chest._currentItem));
        Assert.Equal(0, upright._sum);
        // The tank rises from 0.5 to 0.53 as the barrel's 3 units run out, and the barrel is then
        // disabled.
        Assert.Equal((0.53f, 0, false), (tank._water.localScale.y, pour._container, pour.enabled));
    }

    [Fact]
    public void LeverTurnedUpDrivesTheCrusherAboveIt()
    {
        // Turned 180, the lever drives the crusher in the cell above it.
        GameObject lever = Tech("Lever", 0, 0, 180, typeof(Lever));
        Crusher crusher = Tech("Crusher", 0, 1, 0, typeof(CircleCollider2D), typeof(Crusher)).GetComponent<Crusher>();
        crusher._cc = crusher.GetComponent<CircleCollider2D>();
        GameObject apple = Body("Apple", new Vector2(0.5f, 1.5f));
        StartTerrain();

        Click(lever);
        Host.Frames(10);
        // After ten frames the apple is parented to the crusher, has lost its Rigidbody2D and is
        // scaled to 0.95.
        Assert.Equal((crusher.transform, null, 0.95f), (apple.transform.parent, apple.GetComponent<Rigidbody2D>(), apple.transform.localScale.x));
    }
}
