/*
 * Checks the computer, the internet shop and the dark-net login. Grabbing the computer and
 * pressing F while an antenna stands above it opens the internet screen and turns off cursor,
 * camera, level manager, joystick and hook; removing the antenna closes it again. ShopScript then
 * sells five kinds of product from the internet balance: Sum sets the quantity, Scroll picks the
 * product, and Buy charges and drops the goods high above the computer's x under a balloon from
 * CharacterManager, which AssertDelivered checks. Product and Worker build the shop items and the
 * minimal villager prefab that the worker product spawns.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

public class J34InternetTests : MoneyScene
{
    /// <summary>
    /// Each product gets a sprite named after it; the shop shows that sprite while the product is
    /// selected.
    /// </summary>
    private static ShopClass Product(string name, int mode, int price)
    {
        ShopClass p = ScriptableObject.CreateInstance<ShopClass>();
        p._productName = name;
        p._mode = mode;
        p._price = price;
        p._texProduct = Blank(name);
        return p;
    }

    /// <summary>A minimal villager prefab: body parts, balloon point and a mission manager that waits.</summary>
    private static CharacterClass Worker()
    {
        GameObject prefab = Host.Prefab(Body("Slavik", Vector2.zero));
        Slavik slavik = prefab.AddComponent<Slavik>();
        slavik._manager = prefab.AddComponent<ManagerMissions>();
        slavik._manager.enabled = false;
        // Ten parts in order: head, body, two arms and two feet, then hair, cap, mask and the
        // balloon point, all children of the prefab.
        SpriteRenderer[] parts = new SpriteRenderer[10];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = Make("Part" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            parts[i].transform.parent = prefab.transform;
        }
        slavik._headT = parts[0]; slavik._bodyT = parts[1]; slavik._leftArmT = parts[2];
        slavik._rightArmT = parts[3]; slavik._leftFeetT = parts[4]; slavik._rightFeetT = parts[5];
        slavik._manager._hair = parts[6].gameObject;
        slavik._manager._cap = parts[7].gameObject;
        slavik._manager._mask = parts[8].gameObject;
        slavik._baloonPoint = parts[9].transform;
        CharacterClass worker = ScriptableObject.CreateInstance<CharacterClass>();
        worker._slavik = prefab;
        worker._name = "Slavik";
        // Make leaves these renderers without a sprite, so every body texture here is null.
        worker._bodyTexs = System.Array.ConvertAll(parts, p => p.sprite);
        worker._pants = new Sprite[0];
        worker._cap = new Sprite[] { null };
        worker._hair = new[] { Blank("Hair") };
        worker._mask = new Sprite[] { null };
        worker._isWorking = true;
        worker._work = "Miner";
        return worker;
    }

    /// <summary>The balloon made by the last purchase hangs 1.5 above the cargo (1 above a worker), tied to it.</summary>
    private static void AssertDelivered(GameObject cargo, float x)
    {
        // Goods land at height 50 above the computer's x.
        Assert.Equal(new Vector3(x, 50, 0), cargo.transform.position);
        GameObject balloon = GameObject.Find("Balloon(Clone)");
        Assert.Equal(x, balloon.transform.position.x);
        // The joint may sit on either end, so whichever end holds it is used, and its connected
        // body must be the cargo or the balloon.
        DistanceJoint2D rope = balloon.GetComponent<DistanceJoint2D>() ?? cargo.GetComponent<DistanceJoint2D>();
        Assert.Contains(rope.connectedBody.gameObject, new[] { cargo, balloon });
        // The joint ties the balloon's knot to the cargo's origin, where the rope line is drawn.
        Vector2[] ends = { rope.transform.TransformPoint(rope.anchor), rope.connectedBody.transform.TransformPoint(rope.connectedAnchor) };
        // Sorted by height, the lower end must be the cargo's origin and the upper end the knot,
        // the balloon's first child at local (0, -0.5).
        Assert.Equal(new Vector2[] { cargo.transform.position, balloon.transform.GetChild(0).position }, ends.OrderBy(p => p.y));
        Host.Frame();
    }

    [Fact]
    public void ComputerWithAntennaOpensTheShopThatChargesAndDeliversUnderBalloons()
    {
        GameObject net = Make("Enternet", typeof(Canvas), typeof(Text), typeof(Image), typeof(Enternet));
        Enternet enternet = net.GetComponent<Enternet>();
        enternet._enternet = net.GetComponent<Canvas>();
        enternet._enternet.enabled = false;
        enternet._text = net.GetComponent<Text>();
        enternet._cursor = Pointer;
        enternet._cam = View;
        enternet._manager = Level;

        GameObject computer = Body("Computer", new Vector2(7, 0));
        Computer pc = computer.AddComponent<Computer>();
        pc._light = computer.AddComponent<Light2D>();
        pc._sp = computer.GetComponent<SpriteRenderer>();
        pc._on = Blank("On");
        GameObject antenna = Make("Antenna", typeof(BoxCollider2D));
        // The antenna stands one unit above the computer.
        antenna.transform.position = new Vector2(7, 1);
        Host.Frame();

        Grab(computer);
        Host.Tap(KeyCode.F);
        Assert.True(enternet._enternet.enabled);
        // While the screen is open, every other input is off: cursor, camera, level manager,
        // joystick and the hook's keepBlock.
        Assert.False(Pointer.enabled || View.enabled || Level.enabled || Stick.gameObject.activeSelf || Hand.keepBlock);
        Assert.Same(pc._on, pc._sp.sprite);
        Assert.Same(pc, enternet._computer);
        // Once the antenna is gone, the screen closes within 1.1 seconds and input comes back.
        Object.Destroy(antenna);
        Host.Seconds(1.1f);
        Assert.False(enternet._enternet.enabled || pc._active);
        Assert.True(Pointer.enabled && View.enabled && Level.enabled && Stick.gameObject.activeSelf);

        antenna = Make("Antenna", typeof(BoxCollider2D));
        antenna.transform.position = new Vector2(7, 1);
        Grab(computer);
        Host.Tap(KeyCode.F);
        Assert.True(pc._active);
        // CloseComputer gives the same result when called directly.
        enternet.CloseComputer();
        Assert.False(enternet._enternet.enabled || pc._active);
        Assert.True(Pointer.enabled && View.enabled && Level.enabled && Stick.gameObject.activeSelf);

        GameObject balloon = Host.Prefab(Make("Balloon", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(AudioSource), typeof(Balloon)));
        balloon.GetComponent<Balloon>()._rb = balloon.GetComponent<Rigidbody2D>();
        balloon.GetComponent<Balloon>()._sp = balloon.GetComponent<SpriteRenderer>();
        balloon.GetComponent<Balloon>()._baloons = new[] { Blank("Red"), Blank("Black"), Blank("Blue") };
        // The knot is the balloon's first child, half a unit below its centre; AssertDelivered
        // reads it as GetChild(0).
        Make("Knot").transform.parent = balloon.transform;
        balloon.transform.GetChild(0).localPosition = new Vector2(0, -0.5f);
        CharacterManager characters = Manager.AddComponent<CharacterManager>();
        characters._baloon = balloon;
        characters._humans = Make("Characters").transform;
        GameObject box = Host.Prefab(Body("BoxPrefab", Vector2.zero));
        box.AddComponent<Box>();
        GameObject bundle = Host.Prefab(Body("BundlePrefab", Vector2.zero));
        bundle.AddComponent<Bundle>();
        GameObject lamp = Host.Prefab(Make("Lamp", typeof(BoxCollider2D)));

        GameObject screen = Make("Shop", typeof(Image), typeof(ShopScript));
        ShopScript shop = screen.GetComponent<ShopScript>();
        shop._enternet = enternet;
        shop._image = screen.GetComponent<Image>();
        shop._price = Make<Text>("Price");
        shop._baloon = balloon;
        shop._box = box;
        shop._chM = characters;
        // Modes 0 to 4 are set up below as planks by item name, a brick by block texture, seeds as
        // a bundle with a garden, a lamp prefab and a worker.
        shop._product = new[] { Product("Planks", 0, 5), Product("Brick", 1, 20), Product("Seeds", 2, 10), Product("Lamp", 3, 30), Product("Miner", 4, 500) };
        shop._product[0]._itemName = "Plank";
        shop._product[1]._blockTex = Blank("Brick");
        shop._product[2]._bundle = bundle;
        shop._product[2]._garden = ScriptableObject.CreateInstance<GardenClass>();
        shop._product[3]._item = lamp;
        shop._product[4]._jober = Worker();
        Host.Frame();

        // One plank at 5 shows as 5.
        Assert.Equal("5 р.", shop._price.text);
        shop.Sum(20);
        // Adding 20 shows 50, which is ten planks, so the quantity stops at 10.
        Assert.Equal("50 р.", shop._price.text);
        shop.Sum(-20);
        shop.Sum(2);
        shop.Scroll(-1);
        // -20 stops at 1 and +2 makes 3; scrolling back from the first product stays on it, so 3 ×
        // 5 = 15.
        Assert.Equal("15 р.", shop._price.text);
        enternet._summa = 100;
        shop.Buy();
        // 100 − 15 = 85, also written on the internet screen's text.
        Assert.Equal(85, enternet._summa);
        Assert.Equal("Сумма: 85", enternet._text.text);
        GameObject crate = GameObject.Find("Box");
        // The three planks arrive inside a body named "Box".
        Assert.True(crate.GetComponent<Box>().checkBox("Plank", 3));
        AssertDelivered(crate, 7);

        shop.Scroll(1);
        // -5 stops at 1, so one brick is bought for 20.
        shop.Sum(-5);
        Assert.Same(shop._product[1]._texProduct, shop._image.sprite);
        shop.Buy();
        GameObject block = GameObject.Find("Brick");
        // The brick arrives as a block, tagged Block.
        Assert.Equal("Block", block.tag);
        AssertDelivered(block, 7);

        shop.Scroll(1);
        shop.Sum(1);
        shop.Buy();
        Bundle seeds = GameObject.Find("Bundle").GetComponent<Bundle>();
        // Quantity 2 buys a bundle whose _lot is 2, for 20.
        Assert.Equal(2, seeds._lot);
        Assert.Same(shop._product[2]._garden, seeds._garden);
        AssertDelivered(seeds.gameObject, 7);

        shop.Scroll(1);
        shop.Sum(-1);
        shop.Buy();
        AssertDelivered(GameObject.Find("Lamp"), 7);
        // Back to one lamp for 30: 85 − 20 − 20 − 30 = 15.
        Assert.Equal(15, enternet._summa);

        // Scrolling past the end stops on the last product, the worker at 500.
        shop.Scroll(5);
        shop.Buy();
        // 15 cannot pay 500, so nothing is charged and no worker appears.
        Assert.Equal(15, enternet._summa);
        Assert.Null(GameObject.Find("Slavik"));
        // PutMoney adds to the balance: 515 − 500 leaves 15 again.
        enternet.PutMoney(500);
        shop.Buy();
        Assert.Equal(15, enternet._summa);
        Slavik worker = GameObject.Find("Slavik").GetComponent<Slavik>();
        Assert.Equal("Miner", worker._work);
        Assert.Same(characters._humans, worker.transform.parent); // saved, cleaned up and found with the villagers
        AssertDelivered(worker.gameObject, 7);

        Darknet dark = Make<Darknet>("Darknet");
        dark._login = Make<Text>("Login");
        dark._darknetShop = Make("DarkShop");
        dark._darknetShop.SetActive(false);
        // After four digits the login shows three marks; the fifth opens the dark shop and hides
        // the login object.
        foreach (int digit in new[] { 0, 1, 2, 3 }) dark.Login(digit);
        Assert.Equal("? ? ? ", dark._login.text);
        dark.Login(4);
        Assert.True(dark._darknetShop.activeSelf);
        Assert.False(dark.gameObject.activeSelf);
    }
}
