// Does the engine's part for the world and save scripts: builds in code the objects the game's scene
// holds, runs the given game seconds, saves as the menu's save button does, and prints a summary.
// Usage: dotnet run --project examples/World -- <data folder> <seconds>
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

Directory.CreateDirectory(args[0]);
Host.DataPath = Path.GetFullPath(args[0]);

// SaveManager comes first: the others read the Date.txt it writes on a first start.
GameObject manager = new GameObject("Manager");
SaveManager save = manager.AddComponent<SaveManager>();
ItemManager items = manager.AddComponent<ItemManager>();
manager.AddComponent<EconomyManager>();
manager.AddComponent<BlockManager>();
manager.AddComponent<CraftManager>();
manager.AddComponent<CookManager>();

GameObject terrainObject = new GameObject("Terrain");
terrainObject.transform.position = new Vector2(0.5f, 0.5f);
TerrainGenerator terrain = terrainObject.AddComponent<TerrainGenerator>();
terrain.enabled = false;
WorldGenerator world = terrainObject.AddComponent<WorldGenerator>();
world._terrain = terrain;
world._worldSize = 100;
BlockClass iron = Block("Iron", new Color(0.8f, 0.5f, 0.3f));
iron._freq = 0.2f;
iron._height = 100;
iron._surfaceValue = 0.3f;
world._block = new[] { Block("Stone", new Color(0.5f, 0.5f, 0.5f)), Block("Dirt", new Color(0.4f, 0.25f, 0.1f)), Block("Grass", new Color(0.2f, 0.7f, 0.2f)), iron };
world._ore = new[] { iron };
world._tech = new TechClass[0];
GardenClass oak = ScriptableObject.CreateInstance<GardenClass>();
oak.name = "Oak";
oak._color = new Color(0.5f, 0.3f, 0.1f);
oak._height = 4;
world._tree = new[] { oak };

Transform characters = new GameObject("Characters").transform;
Transform shelves = new GameObject("Shelves").transform;
items._humans = characters;
items._shelves = shelves;

Enternet enternet = new GameObject("Enternet").AddComponent<Enternet>();
enternet._text = new GameObject("Balance").AddComponent<Text>();

GameObject cameraObject = new GameObject("MainCamera");
cameraObject.tag = "MainCamera";
cameraObject.AddComponent<Camera>();
cameraObject.transform.position = new Vector3(50, 50, -10);

DayManager day = new GameObject("DayManager").AddComponent<DayManager>();
day._cam = cameraObject.transform;
day._sky = new GameObject("Sky").AddComponent<Image>();
day._sunTransform = new GameObject("Sun").AddComponent<RectTransform>();
day._moonTransform = new GameObject("Moon").AddComponent<RectTransform>();
day._light = new GameObject("Global Light").AddComponent<Light2D>();
day._enternet = enternet;
day.distance = 300;
Clock clock = new GameObject("Clock").AddComponent<Clock>();
clock._statistics = new GameObject("Statistics").AddComponent<Text>();

save._enternet = enternet;
save._dayManager = day;
save._clock = clock;
save._terrain = terrain;
save._characters = characters;
save._shelves = shelves;

Host.Seconds(float.Parse(args[1], CultureInfo.InvariantCulture));
save.Save();

Console.WriteLine("Blocks in the terrain: " + terrain._blocks.Count + " ("
    + string.Join(", ", terrain._blocks.GroupBy(b => b.name).Select(g => g.Count() + " " + g.Key)) + ")");
Console.WriteLine("Day " + day._day + ", stage " + day._dayIteration.ToString("F2") + ", light " + day._light.intensity.ToString("F2"));
Console.WriteLine("Clock: day " + clock._day + ", " + clock._hour + " h " + clock._min + " min " + clock._sec + " s");
Console.WriteLine("Files in " + Host.DataPath + ": "
    + string.Join(", ", new DirectoryInfo(Host.DataPath).GetFiles().OrderBy(f => f.Name).Select(f => f.Name + " " + f.Length + " B")));

// A block class asset with a blank sprite named like the class, as the save file stores names.
static BlockClass Block(string name, Color color)
{
    BlockClass block = ScriptableObject.CreateInstance<BlockClass>();
    block.name = name;
    block._color = color;
    block._tex = new Sprite { name = name };
    return block;
}
