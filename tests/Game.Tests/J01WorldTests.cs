/*
 * Drives the save system through its text files in the Data folder. A first start writes empty
 * files and generates a map into the terrain, Save writes the live world, a rebuilt scene loads it
 * back, and Reset sends the next start back to generation. The helpers add scene parts in a fixed
 * order: a SaveManager must exist first, because Generator and DayAndClock store their objects
 * into its fields. Host.Clear drops the scene but the tests expect the files to remain, so
 * building the same parts again reads what the first build saved. The last tests cover the 30 s
 * clean-up, the day cycle with its speed keys, and the clock.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>J1 to J7: new world, save, load, reset, clean-up, day and clock.</summary>
public class J01WorldTests : SceneTest
{
    /// <summary>
    /// Filled by the helpers below; each test touches only the fields its helpers set.
    /// </summary>
    private SaveManager save;
    private ItemManager items;
    private CharacterManager people;
    private TerrainGenerator terrain;
    private DayManager day;
    private Clock clock;
    private Enternet enternet;

    /// <summary>"Manager" (SaveManager first), "Characters" with its villager class, "Shelves", an Apple item prefab.</summary>
    private void Managers()
    {
        save = Make<SaveManager>("Manager");
        items = save.gameObject.AddComponent<ItemManager>();
        save.gameObject.AddComponent<EconomyManager>();
        people = Make<CharacterManager>("Characters");
        // One transform is the parent for villagers in all three managers, so the villagers that
        // are created, saved, loaded and cleaned all sit under Characters.
        people._humans = items._humans = save._characters = people.transform;
        people._Slavik = Villager();
        // Items and save share this transform, so Shelves.txt is written from its children and
        // shelved items load back under it.
        items._shelves = save._shelves = new GameObject("Shelves").transform;
        GameObject apple = Host.Prefab(Body("Apple", Vector2.zero));
        // The Apple prefab goes into both item lists; J2 and J3 create Apples by name and expect
        // them saved and restored.
        items._item.Add(apple);
        items._saveItem.Add(apple);
    }

    /// <summary>"Terrain" with a WorldGenerator of the default size: deep, soil, top, one ore, one tree kind.</summary>
    private void Generator()
    {
        terrain = save._terrain = Terrain();
        WorldGenerator world = terrain.gameObject.AddComponent<WorldGenerator>();
        world._terrain = terrain;
        BlockClass iron = Block("Iron", new Color(0.8f, 0.5f, 0.3f));
        iron._freq = 0.2f;
        iron._height = 40;
        iron._surfaceValue = 0.3f;
        world._block = new[] { Block("Stone", new Color(0.5f, 0.5f, 0.5f)), Block("Dirt", new Color(0.4f, 0.25f, 0.1f)), Block("Grass", new Color(0.2f, 0.7f, 0.2f)), iron };
        world._ore = new[] { iron };
        world._tech = new TechClass[0];
        GardenClass oak = ScriptableObject.CreateInstance<GardenClass>();
        oak._color = new Color(0.5f, 0.3f, 0.1f);
        oak._height = 4;
        world._tree = new[] { oak };
    }

    /// <summary>"Enternet" with its balance text, a camera over the world centre, DayManager and Clock with their UI.</summary>
    private void DayAndClock()
    {
        enternet = save._enternet = Make<Enternet>("Enternet");
        enternet._text = Make<Text>("Balance");
        Camera camera = MainCamera();
        // The camera sits over the point (50, 50); J5's distances below are measured from the same
        // point.
        camera.transform.position = new Vector3(50, 50, -10);
        day = save._dayManager = Make<DayManager>("DayManager");
        day._cam = camera.transform;
        day._sky = Make<Image>("Sky");
        day._sunTransform = Make<RectTransform>("Sun");
        day._moonTransform = Make<RectTransform>("Moon");
        day._light = Make<Light2D>("Light");
        day._enternet = enternet;
        // This is the radius of the sun and moon path: at a quarter turn J6 expects the sun at x
        // -300 and the moon at x 300.
        day.distance = 300;
        clock = save._clock = Make<Clock>("Clock");
        clock._statistics = Make<Text>("Statistics");
    }

    private static BlockClass Block(string name, Color color)
    {
        BlockClass block = ScriptableObject.CreateInstance<BlockClass>();
        block.name = name;
        block._color = color;
        // The sprite takes the block's name.
        block._tex = Blank(name);
        return block;
    }

    /// <summary>The villager prefab with the parts CharacterClass and Slavik touch; its mission manager idle (off).</summary>
    private static CharacterClass Villager()
    {
        GameObject body = Make("Slavik", typeof(SpriteRenderer), typeof(Animator), typeof(Slavik), typeof(ManagerMissions));
        GameObject cap = Make("Cap", typeof(SpriteRenderer));
        cap.transform.parent = body.transform;
        cap.SetActive(false);
        Slavik slavik = body.GetComponent<Slavik>();
        slavik._manager = body.GetComponent<ManagerMissions>();
        slavik._manager.enabled = false;
        // All four parts are the one Cap child, so showing or hiding any of them switches the same
        // object; J3 reads its state back through _weaponBack.
        slavik._manager._hair = slavik._manager._cap = slavik._manager._mask = slavik._manager._weaponBack = cap;
        slavik._animator = body.GetComponent<Animator>();
        slavik._headT = slavik._bodyT = slavik._leftArmT = slavik._rightArmT = slavik._leftFeetT = slavik._rightFeetT = body.GetComponent<SpriteRenderer>();
        slavik.bones = new Rigidbody2D[0];
        slavik.forces = new float[0];
        CharacterClass villager = ScriptableObject.CreateInstance<CharacterClass>();
        villager._slavik = Host.Prefab(body);
        villager._name = "Slavik";
        // Six empty slots, one for each of the six body renderers set above; the looks arrays
        // below have one null entry each, and _cap, _hair and _mask share one array.
        villager._bodyTexs = new Sprite[6];
        villager._pants = new Sprite[0];
        villager._cap = villager._hair = villager._mask = new Sprite[1];
        return villager;
    }

    /// <summary>
    /// Reads a save file from Data as lines; File.ReadAllLines throws if the file is missing, so
    /// the asserts also check that it exists.
    /// </summary>
    private string[] Lines(string name) => File.ReadAllLines(Path.Combine(Data, name));

    /// <summary>
    /// Each block becomes its name plus its position, sorted, so two maps compare equal whatever
    /// their child order.
    /// </summary>
    private string[] Blocks() => terrain._blocks.Select(b => b.name + b.transform.position).OrderBy(s => s).ToArray();

    /// <summary>
    /// Rounds both anchored positions to whole numbers, so the sun and moon can be compared despite
    /// float error.
    /// </summary>
    private static (int, int, int, int) Round(Vector2 a, Vector2 b) => (Mathf.RoundToInt(a.x), Mathf.RoundToInt(a.y), Mathf.RoundToInt(b.x), Mathf.RoundToInt(b.y));

    /// <summary>
    /// Blocks stand at cell centres, so taking 0.5 off and rounding gives the cell: (3.5, 7.5)
    /// becomes (3, 7).
    /// </summary>
    private Vector2Int Cell(GameObject block) => new Vector2Int(Mathf.RoundToInt(block.transform.position.x - 0.5f), Mathf.RoundToInt(block.transform.position.y - 0.5f));

    [Fact]
    public void J1NewWorldWritesFreshFilesAndBuildsTheMapIntoTheTerrain()
    {
        Managers();
        Generator();
        Host.Frames(2);

        // The first line of Date.txt is the new-world flag: true on a first start, false once
        // saved (J2), and J7 writes false to force a load.
        Assert.Equal(new[] { "true" }, Lines("Date.txt"));
        // Settings.txt holds the clock's seconds, minutes, hours and days, as J7 shows.
        Assert.Equal(new[] { "0", "0", "0", "0" }, Lines("Settings.txt"));
        Assert.All(new[] { "World.txt", "Scene.txt", "Characters.txt", "Shelves.txt" }, f => Assert.Empty(Lines(f)));
        Assert.True(terrain.enabled);
        // Every child of the terrain is listed in _blocks, and CheckBlock finds each block at its
        // own cell.
        Assert.Equal(terrain.transform.childCount, terrain._blocks.Count);
        Assert.All(terrain._blocks, b => Assert.Same(b, terrain.CheckBlock(Cell(b).x, Cell(b).y)));
        Assert.Equal(new[] { "Dirt", "Grass", "Iron", "Stone" }, terrain._blocks.Select(b => b.name).Distinct().OrderBy(n => n));
        // The range allows one row above the ore height of 40 that the generator was given.
        Assert.All(terrain._blocks.Where(b => b.name == "Iron"), b => Assert.InRange(Cell(b).y, 0, 41));
        // The default map is high enough for the surface (rows 50 to 90).
        Assert.Contains(terrain._blocks, b => b.name == "Grass" && Cell(b).y >= 50);
        // Caves leave holes below the lowest surface (row 50); a tree's cells (no block class of
        // their colour: the deep block) stand on the soil its cell turned into.
        Assert.Contains(Enumerable.Range(1, 98 * 48), i => terrain.CheckBlock(1 + i % 98, 1 + i / 98) == null);
        // Cell(b).y - 1 is the cell just below; ?. turns an empty cell into no match instead of
        // throwing.
        Assert.Contains(terrain._blocks, b => b.name == "Stone" && terrain.CheckBlock(Cell(b).x, Cell(b).y - 1)?.name == "Dirt");
    }

    [Fact]
    public void J2SaveWritesTheLiveState()
    {
        Managers();
        terrain = save._terrain = Terrain();
        Ground(terrain, "Dirt", 3, 7);
        // A quarter turn, so World.txt must carry the angle 90 for this block.
        Ground(terrain, "Stone", 4, 7).transform.eulerAngles = new Vector3(0, 0, 90);
        DayAndClock();
        terrain.enabled = true;
        Host.Seconds(2.5f);
        enternet.PutMoney(150);
        items.CreateItem("Apple").transform.position = new Vector2(10.5f, 60);
        items.CreateItem("Apple").transform.parent = items._shelves;
        Slavik villager = people.CreateSlavik(new Vector2(30, 52), people._Slavik).GetComponent<Slavik>();
        villager._hunger = 60;

        save.Save();

        Assert.Equal(new[] { "false", "1", day._dayIteration.ToString(), "150" }, Lines("Date.txt"));
        // After 2.5 s the day stage has passed 2.49, while the clock counts only whole seconds, 2;
        // the 2 is the first line of Settings.txt.
        Assert.True(day._dayIteration > 2.49f && clock._sec == 2);
        Assert.Equal(new[] { "2", "0", "0", "0" }, Lines("Settings.txt"));
        // Four lines per block: name, centre x, centre y, z angle; cell (3, 7) gives 3.5 and 7.5.
        Assert.Equal(new[] { "Dirt", "3.5", "7.5", "0", "Stone", "4.5", "7.5", "90" }, Lines("World.txt"));
        // Only the loose Apple is in Scene.txt; the shelved one goes to Shelves.txt at local (0,
        // 0).
        Assert.Equal(new[] { "Apple", "10.5", "60", "0" }, Lines("Scene.txt"));
        Assert.Equal(new[] { "Apple", "0", "0", "0" }, Lines("Shelves.txt"));
        // The lines after the position include the hunger of 60 set above.
        Assert.Equal(new[] { "Slavik", "30", "52", "100", "0", "60", "10" }, Lines("Characters.txt"));
    }

    [Fact]
    public void J3NextStartLoadsTheSave()
    {
        Managers();
        Generator();
        DayAndClock();
        Host.Seconds(1.5f);
        enternet.PutMoney(70);
        items.CreateItem("Apple").transform.position = new Vector2(10.5f, 60);
        items.CreateItem("Apple").transform.parent = items._shelves;
        // A shelved item no prefab is named after (a dropped arrow is renamed "Null").
        GameObject dropped = items.CreateItem("Apple");
        (dropped.name, dropped.transform.parent, dropped.transform.position) = ("Null", items._shelves, new Vector2(5, 5));
        Slavik villager = people.CreateSlavik(new Vector2(30, 52), people._Slavik).GetComponent<Slavik>();
        villager._armor = 2;
        villager._damage = 15;
        string[] blocks = Blocks();
        float stage = day._dayIteration;
        save.Save();

        Host.Clear();
        Managers();
        Generator();
        DayAndClock();
        Host.Frames(2);

        Assert.Equal(blocks, Blocks());
        // Loose items load as children of the ItemManager's object, with a body.
        Assert.Equal(new Vector3(10.5f, 60), items.transform.GetChild(0).position);
        Assert.NotNull(items.transform.GetChild(0).GetComponent<Rigidbody2D>());
        Assert.NotNull(items._shelves.GetChild(0).GetComponent<Holder>());
        // Only one shelved item returns: the one renamed Null matches no prefab and is not
        // restored, and shelved items load at (0, 0).
        Assert.Equal((1, Vector3.zero), (items._shelves.childCount, items._shelves.GetChild(0).position));
        Slavik loaded = people.transform.GetChild(0).GetComponent<Slavik>();
        Assert.Equal((new Vector3(30, 52), 2f, 15f), (loaded.transform.position, loaded._armor, loaded._damage));
        Assert.True(loaded._manager._weaponBack.activeSelf);
        Assert.Equal((1, 70, "Сумма: 70"), (day._day, enternet._summa, enternet._text.text));
        // The stage resumes from the saved value and moves on 0.04 over the two frames after
        // loading.
        Assert.Equal(stage + 0.04f, day._dayIteration, 3);
        Assert.Equal(1, clock._sec);
    }

    [Fact]
    public void J4ResetMakesTheNextStartANewWorldWithTheClockAtZero()
    {
        Managers();
        Generator();
        DayAndClock();
        Host.Seconds(2.5f);
        items.CreateItem("Apple");
        string[] blocks = Blocks();
        save.Save();
        save.Reset();
        clock.Reset();

        Host.Clear();
        Managers();
        Generator();
        DayAndClock();
        Host.Frames(2);

        Assert.NotEmpty(Blocks());
        Assert.NotEqual(blocks, Blocks());
        Assert.Equal(0, items.transform.childCount);
        // GetDate writes the saved time into the statistics text, all zeros after the clock reset.
        clock.GetDate();
        Assert.Equal("0 секунд\r\n0 минут\r\n0 часов\r\n0 дней", clock._statistics.text);
    }

    [Fact]
    public void J5CleanRemovesItemsAndVillagersOver70FromTheCentreEvery30Seconds()
    {
        Managers();
        Host.Frame();
        GameObject near = items.CreateItem("Apple"), far = items.CreateItem("Apple");
        // Measured from (50, 50): near is about 58.3 away, far is 80 and stray is about 71, so
        // only near is within 70.
        near.transform.position = new Vector2(100, 80);
        far.transform.position = new Vector2(130, 50);
        GameObject stray = people.CreateSlavik(new Vector2(50, 121), people._Slavik);

        Host.Seconds(29.9f);
        // Unity's bool conversion makes a destroyed object false, so this checks that both still
        // exist just before 30 s.
        Assert.True(far && stray);
        Host.Seconds(0.2f);
        Assert.True(near && !far && !stray);
    }

    [Fact]
    public void J6DayMovesSunMoonSkyAndLightAndKeysSetTheSpeed()
    {
        // No Managers here; DayAndClock only needs a SaveManager to store its objects in.
        save = Make<SaveManager>("Manager");
        DayAndClock();
        // At speed 1 the stage gains 1 per second, so 25 s gives stage 25, a quarter of the
        // 100-stage day.
        Host.Seconds(25);

        // Stage 25 is a quarter turn: the sun low on the left, the moon on the right, the sky half lit.
        Assert.Equal(25, day._dayIteration, 2);
        Assert.Equal((-300, -250, 300, -250), Round(day._sunTransform.anchoredPosition, day._moonTransform.anchoredPosition));
        Assert.Equal(0.5f, day._sky.color.a, 3);
        // The light's intensity follows the sky's alpha.
        Assert.Equal(day._sky.color.a, day._light.intensity);

        Host.Tap(KeyCode.Minus);
        // Minus raises the speed by 0.3, from 1 to 1.3; each Equals takes 0.3 off, so two give
        // 0.7; Space stops it.
        Assert.Equal(1.3f, day._speed, 3);
        Host.Tap(KeyCode.Equals);
        Host.Tap(KeyCode.Equals);
        Assert.Equal(0.7f, day._speed, 3);
        Host.Tap(KeyCode.Space);
        Assert.Equal(0, day._speed);

        day._speed = 1;
        day._dayIteration = 49.99f;
        Host.Frame();
        // From 49.99, one frame crosses the halfway stage, where the light is at 0.2.
        Assert.Equal(0.2f, day._light.intensity);
        day._dayIteration = 99.99f;
        Host.Frame();
        // Passing 100 starts day 2 at stage 0 and puts the light back to full.
        Assert.Equal((2, 0f), (day._day, day._dayIteration));
        Assert.Equal(1, day._light.intensity, 3);
    }

    [Fact]
    public void J7ClockTicksIntoDaysAndGetDateShowsTheSavedTime()
    {
        // The flag false makes the start load the files instead of generating a map.
        File.WriteAllLines(Path.Combine(Data, "Date.txt"), new[] { "false", "3", "0", "0" });
        File.WriteAllLines(Path.Combine(Data, "Settings.txt"), new[] { "58", "59", "23", "4" });
        save = Make<SaveManager>("Manager");
        DayAndClock();
        Host.Frame();
        Assert.Equal((58, 59, 23, 4), (clock._sec, clock._min, clock._hour, clock._day));

        Host.Seconds(2);
        // Two seconds carry all the way through: 58 + 2 = 60 seconds makes a minute, 59 + 1 = 60
        // minutes makes an hour, 23 + 1 = 24 hours makes a day, so day 4 becomes 5.
        Assert.Equal((0, 0, 0, 5), (clock._sec, clock._min, clock._hour, clock._day));

        clock.GetDate();
        // GetDate shows the time read from Settings.txt, not the clock's live time.
        Assert.Equal("58 секунд\r\n59 минут\r\n23 часов\r\n4 дней", clock._statistics.text);
    }
}
