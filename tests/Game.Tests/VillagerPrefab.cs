using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The scene objects villagers find by name, as VillagerPrefab.Scene builds them.</summary>
public sealed class VillageScene
{
    public GameObject Manager;
    public EconomyManager Economy;
    public ItemManager Items;
    public Transform Characters;
    public Enternet Enternet;
    public GameObject Villager;
    public GameObject Balloon;
}

/// <summary>
/// The villager prefab and the scene around it, built the way the game's scene and prefab hold them.
/// Layers: 3 ground, 8 villagers, 9 ladders, 10 money.
/// </summary>
public static class VillagerPrefab
{
    public const int GroundLayer = 3, VillagerLayer = 8, LadderLayer = 9, MoneyLayer = 10;

    private static GameObject Child(string name, Transform parent, Vector2 at, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        g.transform.parent = parent;
        g.transform.localPosition = at;
        g.SetActive(active);
        return g;
    }

    /// <summary>A balloon prefab: Balloon with its five colour sprites and the rope point as first child.</summary>
    public static GameObject Balloon()
    {
        GameObject b = new GameObject("BalloonPrefab");
        b.AddComponent<AudioSource>();
        b.AddComponent<BoxCollider2D>().isTrigger = true;
        Balloon balloon = b.AddComponent<Balloon>();
        balloon._rb = b.AddComponent<Rigidbody2D>();
        balloon._sp = b.AddComponent<SpriteRenderer>();
        balloon._baloons = new[] { new Sprite { name = "Red" }, new Sprite { name = "Black" }, new Sprite { name = "Blue" }, new Sprite { name = "Gold" }, new Sprite { name = "War" } };
        new GameObject("RopePoint").transform.parent = b.transform;
        return Host.Prefab(b);
    }

    /// <summary>
    /// The villager: Slavik and ManagerMissions (off: no mission runs) on a root with Animator,
    /// AudioSource, Rigidbody2D and a collider on the villager layer; bones with their parts and
    /// the children CharacterClass and ManagerMissions reach.
    /// </summary>
    public static GameObject Villager(GameObject balloon)
    {
        GameObject root = new GameObject("Slavik");
        root.tag = "Slavik";
        root.layer = VillagerLayer;
        root.AddComponent<BoxCollider2D>();
        Slavik s = root.AddComponent<Slavik>();
        ManagerMissions m = root.AddComponent<ManagerMissions>();
        m.enabled = false;
        s._manager = m;
        m._slavik = s;
        s._animator = root.AddComponent<Animator>();
        root.AddComponent<AudioSource>();
        s._rb = root.AddComponent<Rigidbody2D>();
        s.layerMaskGround = 1 << GroundLayer;
        s.layerMaskEnemy = 1 << VillagerLayer;
        s.layerMaskLadder = 1 << LadderLayer;
        m.layerMaskMoney = 1 << MoneyLayer;
        s._rever = 1;
        s._balloon = balloon;
        s._foods = new ItemClass[0];

        Rigidbody2D[] bones = new[] { "Body", "LeftLeg", "RightLeg", "LeftArm", "RightArm" }
            .Select((n, i) => Child(n, root.transform, new Vector2(i < 3 ? 0 : 0.2f, i == 0 ? 0 : i < 3 ? -0.5f : 0.2f)).AddComponent<Rigidbody2D>()).ToArray();
        s.bones = bones;
        s.forces = new float[] { 10, 10, 10, 10, 10 };
        SpriteRenderer[] renderers = bones.Select(x => x.GetComponent<SpriteRenderer>()).ToArray();
        (s._bodyT, s._leftFeetT, s._rightFeetT, s._leftArmT, s._rightArmT) = (renderers[0], renderers[1], renderers[2], renderers[3], renderers[4]);
        Transform head = Child("Head", bones[0].transform, new Vector2(0, 0.5f)).transform, arm = bones[4].transform;
        s._headT = head.GetComponent<SpriteRenderer>();
        s._eyes = Child("Eyes", head, Vector2.zero);
        s._bodyPan = Child("BodyPant", bones[0].transform, Vector2.zero).GetComponent<SpriteRenderer>();
        s._leftPan = Child("LeftPant", bones[1].transform, Vector2.zero).GetComponent<SpriteRenderer>();
        s._rightPan = Child("RightPant", bones[2].transform, Vector2.zero).GetComponent<SpriteRenderer>();
        m._hair = Child("Hair", head, Vector2.zero);
        m._cap = Child("Cap", head, Vector2.zero, false);
        m._mask = Child("Mask", head, Vector2.zero, false);
        m._handItem = Child("HandItem", arm, new Vector2(0, -0.3f), false);
        m._weapon = Child("Weapon", arm, new Vector2(0, -0.3f), false);
        m._weaponBack = Child("WeaponBack", bones[0].transform, Vector2.zero, false);
        m._backpack = Child("Backpack", bones[0].transform, Vector2.zero, false);
        m._pickaxe = Child("Pickaxe", bones[0].transform, Vector2.zero, false);
        s._baloonPoint = Child("BalloonPoint", bones[0].transform, new Vector2(0, 0.3f)).transform;
        s._baloonPointFeet = Child("BalloonPointFeet", bones[1].transform, new Vector2(0, -0.3f)).transform;
        return Host.Prefab(root);
    }

    /// <summary>
    /// "Manager" (EconomyManager with the banknotes 1rub..5000rub, ItemManager), "Characters",
    /// "Enternet", a MainCamera, a fresh Date.txt as SaveManager leaves it, ground blocks on the
    /// ground layer for x in [fromX, toX] at y 0 (top at 0.5), and the balloon and villager prefabs.
    /// </summary>
    public static VillageScene Scene(int fromX = -20, int toX = 20)
    {
        if (!File.Exists(Path.Combine(Application.persistentDataPath, "Date.txt")))
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Date.txt"), "true\n");
        VillageScene v = new VillageScene();
        v.Manager = new GameObject("Manager");
        v.Manager.AddComponent<AudioSource>();
        v.Economy = v.Manager.AddComponent<EconomyManager>();
        v.Economy._products = new ItemClass[0];
        foreach (string note in new[] { "1rub", "10rub", "50rub", "100rub", "500rub", "1000rub", "5000rub" })
        {
            GameObject n = new GameObject(note);
            n.tag = "Money";
            n.layer = MoneyLayer;
            n.AddComponent<SpriteRenderer>().sprite = new Sprite { name = note };
            n.AddComponent<BoxCollider2D>();
            n.AddComponent<Rigidbody2D>();
            v.Economy._money.Add(Host.Prefab(n));
        }
        v.Characters = new GameObject("Characters").transform;
        v.Items = v.Manager.AddComponent<ItemManager>();
        v.Items._humans = v.Characters;
        v.Items._shelves = new GameObject("Shelves").transform;
        v.Enternet = new GameObject("Enternet").AddComponent<Enternet>();
        v.Enternet._text = v.Enternet.gameObject.AddComponent<Text>();
        Camera c = new GameObject("Main Camera").AddComponent<Camera>();
        c.tag = "MainCamera";
        c.transform.position = new Vector3(0, 0, -10);
        for (int x = fromX; x <= toX; x++) Block("Dirt", x, 0);
        v.Balloon = Balloon();
        v.Villager = Villager(v.Balloon);
        return v;
    }

    /// <summary>A plain CharacterClass for the prefab: six body sprites, no pants, no cap, hair or mask.</summary>
    public static CharacterClass Class(GameObject villager, string name = "Slavik")
    {
        CharacterClass c = ScriptableObject.CreateInstance<CharacterClass>();
        c._slavik = villager;
        c._name = name;
        c._bodyTexs = new Sprite[6];
        c._pants = new Sprite[0];
        c._cap = c._hair = c._mask = new Sprite[] { null };
        return c;
    }

    /// <summary>A villager made from its class, standing at (x, y) under "Characters".</summary>
    public static Slavik Spawn(VillageScene v, float x, float y = 1.6f, CharacterClass c = null)
    {
        GameObject g = (c ?? Class(v.Villager)).CreateCharacter();
        g.transform.position = new Vector2(x, y);
        g.transform.parent = v.Characters;
        return g.GetComponent<Slavik>();
    }

    /// <summary>A ground block (unit box) centred at (x, y) on the ground layer.</summary>
    public static GameObject Block(string name, float x, float y)
    {
        GameObject g = new GameObject(name);
        g.tag = "Ground";
        g.layer = GroundLayer;
        g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        g.AddComponent<BoxCollider2D>();
        g.transform.position = new Vector2(x, y);
        return g;
    }
}
