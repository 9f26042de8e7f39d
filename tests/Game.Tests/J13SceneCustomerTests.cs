/*
 * Two scene tests drive village buildings through the frame loop and check the missions they hand
 * their villagers. The shop test books an order on the board, lays a brick body at the shop so the
 * villager's activation starts, ends the take clip by calling CompleteMission, and then checks the
 * payment, the mission queue and the carrying state. The second test builds a Mobilisation, an
 * Autoshop, a TownHall and a falling Embryo in one scene, then advances frames and seconds and
 * checks each villager in the order its mission appears. Placed supplies the villagers that start
 * themselves, while the soldier is started by Mobilisation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Where a state's clip would end, the test calls ManagerMissions.CompleteMission.</summary>
public class J13SceneCustomerTests : SceneTest
{
    [Fact]
    public void ShopBooksAnOrderTakesItPaysAndSendsTheNextClient()
    {
        VillageScene v = VillagerPrefab.Scene(-3, 3);
        Slavik s = VillagerPrefab.Spawn(v, 0);
        Shop shop = Make<Shop>("Shop");
        shop.transform.position = new Vector2(1.5f, 1);
        shop._currentSlavikManager = s._manager;
        shop._text = Make<TextMesh>("Board");
        shop._itemName = new[] { "Bun" };
        shop._bookingItemName = new[] { "Bun order" };
        shop._bookingItemPrice = new[] { 30 };
        shop._blockName = new[] { "Brick" };
        shop._bookingBlockName = new[] { "Brick order" };
        shop._bookingBlockPrice = new[] { 50 };
        // After one frame the board shows the block order rather than the item order, and the
        // villager holds a deal followed by a path.
        Host.Frame();
        Assert.Equal("Brick order 1", shop._text.text);
        Assert.Equal(new[] { "DealMission", "PathMission" }, s._manager._Missions.Select(m => m.GetType().Name).ToArray());

        // The brick is laid exactly at the shop's position, where the deal looks for the ordered
        // block.
        GameObject brick = Body("Brick", shop.transform.position);
        brick.tag = "Block";
        Host.Frame();
        Assert.True(s._animator.GetBool("_activation"));
        s._manager.CompleteMission(); // the take clip ends
        // The frame after CompleteMission lets the take finish: the brick is gone, a 50rub note
        // for the booked price lies under the Manager, and a new path is queued at the front.
        Host.Frame();
        Assert.True(brick == null && s._manager._blockType);
        Assert.Equal("50rub", v.Manager.transform.GetChild(0).name);
        Assert.Equal(new[] { "PathMission", "DealMission", "PathMission" }, s._manager._Missions.Select(m => m.GetType().Name).ToArray());
        Assert.Equal("", shop._text.text); // the next client books on arrival
        Assert.IsType<BringBlockState>(s._SM.CurrentState); // off to (0, 58) with the block
    }

    /// <summary>
    /// Sets _selfStart before the villager is placed, so the villager starts on its own; the
    /// soldier above leaves it unset because Mobilisation starts it.
    /// </summary>
    private static Slavik Placed(VillageScene v, float x)
    {
        Slavik s = Object.Instantiate(v.Villager).GetComponent<Slavik>();
        s._selfStart = true;
        s.transform.position = new Vector2(x, 1.6f);
        return s;
    }

    [Fact]
    public void MobilisationAutoshopTownHallAndEmbryoStartTheirVillagers()
    {
        VillageScene v = VillagerPrefab.Scene(-3, 3);
        // Villagers the scene holds: Mobilisation starts its soldier; the others start themselves.
        Slavik soldier = Object.Instantiate(v.Villager).GetComponent<Slavik>();
        soldier.transform.position = new Vector2(0, 1.6f);
        Slavik enemy = VillagerPrefab.Spawn(v, 2);
        Mobilisation mob = Make<Mobilisation>("Mobilisation");
        mob._currentSlavikManager = soldier._manager;
        mob._opponent = enemy;
        Slavik driver = Placed(v, -2);
        Make<Autoshop>("Autoshop")._currentSlavikManager = driver._manager;
        Slavik mayor = Placed(v, 1);
        CharacterManager cm = Make<CharacterManager>("CharacterManager");
        cm.enabled = false;
        TownHall hall = Make<TownHall>("TownHall");
        // With _time at 1, the mayor check below falls after 2 frames plus 0.3 s plus 0.7 s, which
        // is past that time.
        hall._time = 1;
        hall._currentSlavikManager = mayor._manager;
        hall._characterManager = cm;
        // This trigger collider is what catches the driver moved onto the hall below, and the
        // driver is then destroyed.
        hall.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        hall.transform.position = new Vector2(-10, 1.6f);
        Embryo egg = Make<Embryo>("Embryo");
        egg._character = VillagerPrefab.Class(v.Villager, "Baby");
        egg.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // The egg is given a downward speed; within 0.3 s it is gone and a Baby villager sits
        // under v.Characters.
        egg.gameObject.AddComponent<Rigidbody2D>().velocity = new Vector2(0, -12);
        egg.transform.position = new Vector2(3, 4);

        // Two frames are enough for Mobilisation to queue the soldier's four missions with a
        // detour and for the Autoshop to set the driver walking.
        Host.Frames(2);
        Assert.Equal(new[] { "PayDayMission", "DealMission", "DealMission", "BattleMission" },
            soldier._manager._Missions.Select(m => m.GetType().Name).ToArray());
        Assert.IsType<PathMission>(soldier._manager._ExtraMission); // off to the pay point (19.5, 77.5)
        Assert.IsType<PathMission>(driver._manager._Missions.Single());
        Assert.IsType<WalkState>(driver._SM.CurrentState);

        Host.Seconds(0.3f);
        Assert.True(egg == null);
        Slavik baby = GameObject.Find("Baby").GetComponent<Slavik>();
        Assert.Same(v.Characters, baby.transform.parent);

        Host.Seconds(0.7f);
        Assert.True(mayor._manager._weapon.activeSelf && mayor._manager._cap.activeSelf);
        Assert.IsType<PathMission>(mayor._manager._Missions.Single());
        Assert.Equal(1, mayor._rever); // toward (200, 52)

        driver.transform.position = hall.transform.position; // a villager walks into the hall
        Host.Frame();
        Assert.True(driver == null);
    }
}
