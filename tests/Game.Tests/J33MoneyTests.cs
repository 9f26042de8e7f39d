/*
 * Builds the money scene shared by the economy, internet and screen tests, then checks the flow of
 * money through it. Notes are paid out largest first, a purchase is paid in notes, and a bank
 * swallows dropped notes and pays them back one per press. A box holds ten items of one kind.
 * MoneyScene's constructor wires the managers, cursor, hook, camera and joystick together; Grab
 * stands for a click, and NotesUnderManager reads spawned notes as the Manager's children in spawn
 * order.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene's Manager (EconomyManager with the seven notes, ItemManager, CraftManager,
/// LevelManager), the "MainCamera" with Cursor and Cam, the Joystick, and the Hook the cursor
/// hands a clicked body to.
/// </summary>
public abstract class MoneyScene : SceneTest
{
    protected readonly GameObject Manager;
    protected readonly EconomyManager Economy;
    protected readonly Cursor Pointer;
    protected readonly Hook Hand;
    protected readonly Cam View;
    protected readonly Joystick Stick;
    protected readonly LevelManager Level;
    /// <summary>
    /// Ascending note values; the loop below registers one money prefab per value, named
    /// "&lt;value&gt;rub", in this same order.
    /// </summary>
    protected static readonly int[] Notes = { 1, 10, 50, 100, 500, 1000, 5000 };

    protected MoneyScene()
    {
        File.WriteAllText(Path.Combine(Data, "Date.txt"), "true\n");
        Manager = Make("Manager", typeof(AudioSource), typeof(EconomyManager), typeof(ItemManager), typeof(CraftManager));
        Economy = Manager.GetComponent<EconomyManager>();
        Economy._buy = new AudioClip { name = "buy" };
        foreach (int note in Notes)
        {
            GameObject money = Host.Prefab(Body(note + "rub", Vector2.zero));
            money.tag = "Money";
            Economy._money.Add(money);
        }
        GameObject camera = MainCamera().gameObject;
        camera.name = "MainCamera";
        Pointer = camera.AddComponent<Cursor>();
        // ~0 sets every bit, so the mask accepts bodies on every layer.
        Pointer._canHook = ~0;
        Hand = Make("Hook", typeof(Rigidbody2D), typeof(FixedJoint2D), typeof(AudioSource), typeof(Hook)).GetComponent<Hook>();
        Hand.rb = Hand.GetComponent<Rigidbody2D>();
        Hand._fg = Hand.GetComponent<FixedJoint2D>();
        Hand.enabled = false;
        Pointer._hook = Hand.gameObject;
        Stick = Make("Joystick", typeof(CircleCollider2D), typeof(Joystick)).GetComponent<Joystick>();
        // At (-30, -30), away from the objects the tests click; J35ScreensTests presses exactly
        // there to drive the joystick.
        Stick.transform.position = new Vector2(-30, -30);
        View = camera.AddComponent<Cam>();
        // _joystick is private on Cam, so it is set through reflection.
        typeof(Cam).GetField("_joystick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(View, Stick);
        Level = Manager.AddComponent<LevelManager>();
        Level._cursor = Pointer;
        Level._hook = Hand;
        Level._cam = View;
        Level._joyStick = Stick.gameObject;
        Hand._joyStick = Stick.gameObject;
    }

    /// <summary>A click on the object: the full-screen button hands it to Cursor.CursorActivate.</summary>
    protected void Grab(GameObject g)
    {
        Host.SetMouse(g.transform.position);
        // Calls CursorActivate directly in place of the full-screen button, then runs one frame
        // for the grab to apply.
        Pointer.CursorActivate();
        Host.Frame();
    }

    protected string[] NotesUnderManager()
    {
        // The Manager's direct children in hierarchy order, which is the order in which the
        // economy spawned its notes.
        return Manager.transform.Cast<Transform>().Select(t => t.name).ToArray();
    }
}

public class J33MoneyTests : MoneyScene
{
    [Fact]
    public void NotesLargestFirstBankPaysOutOneCoinPerPressAndBoxHoldsTenOfAKind()
    {
        // 1737 = 1000 + 500 + 100 + 100 + 10 + 10 + 10 + 7 × 1; the 5000 and the 50 never fit the
        // remainder, so the payout is greedy from the largest note down.
        Economy.Take(new Vector2(-20, 0), 1737);
        Assert.Equal(new[] { "1000rub", "500rub", "100rub", "100rub", "10rub", "10rub", "10rub" }
            .Concat(Enumerable.Repeat("1rub", 7)), NotesUnderManager());

        ItemClass apple = ScriptableObject.CreateInstance<ItemClass>();
        apple.name = "Apple";
        apple._price = 60;
        Economy._products = new[] { apple };
        // An unknown product pays 0 and spawns nothing; the 14 notes from Take are still the only
        // children.
        Assert.Equal(0, Economy.Buy("Pear", Vector2.zero));
        Assert.Equal(14, Manager.transform.childCount);
        Assert.Equal(60, Economy.Buy("Apple", new Vector2(-20, 0)));
        // The apple's price of 60 arrives as 50 + 10, after the first 14 notes.
        Assert.Equal(new[] { "50rub", "10rub" }, NotesUnderManager().Skip(14));
        Assert.Same(Economy._buy, Host.LastSound(Manager.GetComponent<AudioSource>()));

        GameObject bank = Body("Bank", new Vector2(10, 0));
        bank.AddComponent<TextMesh>();
        bank.AddComponent<AudioSource>();
        Bank safe = bank.AddComponent<Bank>();
        safe._text = bank.GetComponent<TextMesh>();
        safe._economyManager = Economy;
        safe._money = new[] { new AudioClip(), new AudioClip() };
        // Three notes and a non-note "Coin", all dropped 0.9 above the bank.
        GameObject[] coins = new[] { "1000rub", "500rub", "10rub", "Coin" }.Select(c => Body(c, new Vector2(10, 0.9f))).ToArray();
        foreach (GameObject coin in coins) coin.tag = "Money";
        Host.Frame();
        // 1000 + 500 + 10 = 1510 is taken in and those three bodies are destroyed, while Coin is
        // left lying.
        Assert.Equal("1510 Р", safe._text.text);
        Assert.Equal(new[] { false, false, false, true }, coins.Select(c => (bool)c));
        Object.Destroy(coins[3]);

        Grab(bank);
        int notes = Manager.transform.childCount;
        // Each F pays out the largest note held: 1510 → 510 → 10 → 0, and a fourth press on an
        // empty bank changes nothing.
        foreach (int left in new[] { 510, 10, 0, 0 })
        {
            Host.Tap(KeyCode.F);
            Assert.Equal(left + " Р", safe._text.text);
        }
        Assert.Equal(new[] { "1000rub", "500rub", "10rub" }, NotesUnderManager().Skip(notes));
        // Paid notes appear one unit below the bank, at (10, -1).
        Assert.Equal(new Vector3(10, -1, 0), Manager.transform.GetChild(notes).position);

        Host.ReleaseMouse();
        Host.Frame();
        GameObject plank = Host.Prefab(Body("Plank", Vector2.zero));
        Manager.GetComponent<ItemManager>()._item.Add(plank);
        GameObject box = Body("Box", new Vector2(20, 0));
        box.AddComponent<AudioSource>();
        Box crate = box.AddComponent<Box>();
        var kept = new System.Collections.Generic.List<string>();
        // One plank, one stone, then ten planks: the first plank goes in, the stone is refused,
        // nine more fill the box to ten and the last plank is refused.
        foreach (string name in new[] { "Plank", "Stone" }.Concat(Enumerable.Repeat("Plank", 10)))
        {
            GameObject item = Body(name, new Vector2(20, 3));
            item.tag = "Item";
            Grab(item);
            // Drags the held item down to just above the box and lets go there.
            Host.SetMouse(new Vector2(20, 0.5f));
            Host.Frames(10);
            Host.ReleaseMouse();
            Host.Frame();
            // An item the box took is destroyed, so only refused items are still alive here.
            if (item) kept.Add(name);
            Object.Destroy(item);
            Host.Frame();
        }
        Assert.Equal(new[] { "Stone", "Plank" }, kept);
        Assert.True(crate.checkBox("Plank", 10));
        // Mode 2 while ten planks are inside; emptying the box below brings it back to 0.
        Assert.Equal(2, crate.mode);

        Grab(box);
        notes = Manager.transform.childCount;
        // Ten presses give back all ten planks, one per press, each at (20, 1).
        for (int i = 0; i < 10; i++) Host.Tap(KeyCode.F);
        Assert.Equal(Enumerable.Repeat("Plank", 10), NotesUnderManager().Skip(notes));
        Assert.Equal(new Vector3(20, 1, 0), Manager.transform.GetChild(notes).position);
        Assert.Equal(0, crate.mode);
    }
}
