using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Where a state's clip would end, the test calls ManagerMissions.CompleteMission; where the walk clip
/// would push, Slavik.force. The EatMission is run to its end from Life in J10.
/// </summary>
public class J12MissionTests : SceneTest
{
    /// <summary>
    /// Walks while a path runs (by default a detour, the extra path): the walk clip pushes with Slavik.force each frame; the
    /// stand-in has neither gravity nor friction, so the ground then holds the body at its height and stops it.
    /// </summary>
    private static void Walk(Slavik s, System.Func<bool> going = null)
    {
        going = going ?? (() => s._manager._extraBool);
        for (int i = 0; i < 300 && going(); i++)
        {
            s.force(250);
            Host.Frame();
            s._rb.velocity = Vector2.zero;
            s.transform.position = new Vector2(s.transform.position.x, 1.6f);
        }
        Assert.False(going());
    }

    private static GameObject Item(VillageScene v, string name, string tag, float x, float y = 1.2f)
    {
        GameObject g = new GameObject(name);
        g.tag = tag;
        g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        g.transform.position = new Vector2(x, y);
        g.transform.parent = v.Manager.transform;
        return g;
    }

    [Fact]
    public void PathThenDeliveryWithDetoursToTheItemAndToTheDropPoint()
    {
        VillageScene v = VillagerPrefab.Scene(-8, 8);
        Slavik s = VillagerPrefab.Spawn(v, 0);
        ManagerMissions m = s._manager;
        GameObject brick = Item(v, "Brick", "Block", 4);
        m.CreatePathMission(new Vector2(-3, 1.6f), null);
        m.CreateDeliveryMission(brick, new Vector2(-2, 1.6f));
        Assert.IsType<WalkState>(s._SM.CurrentState);
        Assert.Equal(-1, s._rever);

        Walk(s, () => m._Missions[0] is PathMission);
        Assert.IsType<DeliveryMission>(m._Missions.Single());
        Assert.IsType<PathMission>(m._ExtraMission); // the brick lies beyond reach: a detour to it
        Assert.Equal(1, s._rever);
        Walk(s);
        Assert.IsType<ActivationState>(s._SM.CurrentState);

        m.CompleteMission(); // the pick-up clip ends
        Assert.True(m._handItem.activeSelf && m._blockType);
        Host.Frame();
        Assert.True(brick == null);
        Assert.IsType<BringBlockState>(s._SM.CurrentState); // carrying a block
        Walk(s);
        m.CompleteMission(); // the drop clip ends
        Assert.False(m._handItem.activeSelf || m._blockType || m.enabled);
        Assert.Empty(m._Missions);
    }

    [Fact]
    public void PayDayPaysChangeBackAndDealTakesOnlyTheOrderedBox()
    {
        VillageScene v = VillagerPrefab.Scene(-3, 3);
        Slavik s = VillagerPrefab.Spawn(v, 0);
        ManagerMissions m = s._manager;
        Vector2 cash = new Vector2(1.5f, 1), counter = new Vector2(-1.5f, 1);
        m.CreatePayDayMission(cash, 120);
        m.CreateDealMission(counter, "Bun", true, 3, 90, null);
        v.Economy.Take(cash, 100); // the player lays 100 ...
        Host.Frame();
        Assert.False(s._animator.GetBool("_activation"));
        v.Economy.Take(cash, 50); // ... and 50
        Host.Frame();
        Assert.True(s._animator.GetBool("_activation"));
        m.CompleteMission();
        Host.Frame();
        Assert.Equal(new[] { "10rub", "10rub", "10rub" }, v.Manager.transform.Cast<Transform>().Select(t => t.name).ToArray());

        Assert.IsType<DealMission>(m._Missions.Single());
        GameObject box = Item(v, "Box", "Item", counter.x, counter.y);
        box.AddComponent<Box>().Packaging("Bun", 2);
        Host.Frame();
        Assert.False(s._animator.GetBool("_activation")); // two buns, three ordered
        box.GetComponent<Box>().Packaging("Bun", 3);
        Host.Frame();
        Assert.True(s._animator.GetBool("_activation"));
        m.CompleteMission();
        Host.Frame();
        Assert.True(box == null && m._handItem.activeSelf);
        Assert.Equal(new[] { "50rub", "10rub", "10rub", "10rub", "10rub" },
            v.Manager.transform.Cast<Transform>().Select(t => t.name).Skip(3).ToArray());
        Assert.False(m.enabled);
    }

    [Fact]
    public void ThiefStealsBankerDepositsAndPolicemanArrests()
    {
        VillageScene v = VillagerPrefab.Scene(-2, 2);
        Slavik thief = VillagerPrefab.Spawn(v, 0);
        GameObject loot = Item(v, "Sword", "Weapon", 1);
        loot.AddComponent<Hot>()._index = 40;
        thief._manager.CreateThiefMission();
        thief._manager.CompleteMission();
        Host.Frame();
        Assert.True(loot == null);
        Assert.Equal(40, thief._damage);
        Balloon lift = GameObject.Find("Balloon").GetComponent<Balloon>();
        Assert.Equal(new Vector2(lift._speed.x, 10), lift._rb.velocity); // drifts sideways as it rises
        Assert.NotEqual(0, lift._speed.x);
        // the rope's joint holds the body at its balloon point and the balloon at its rope point
        DistanceJoint2D rope = thief.bones[0].GetComponent<DistanceJoint2D>();
        Transform balloon = rope.connectedBody.transform;
        Assert.True(Vector2.Distance(thief._baloonPoint.position, rope.transform.TransformPoint(rope.anchor)) < 1e-4f);
        Assert.True(Vector2.Distance(balloon.GetChild(0).position, balloon.TransformPoint(rope.connectedAnchor)) < 1e-4f);

        Slavik banker = VillagerPrefab.Spawn(v, 0);
        v.Economy.Take(new Vector2(1, 1), 500);
        banker._manager.CreateBankerMission();
        Assert.True(banker._animator.GetBool("_activation"));
        banker._manager.CompleteMission();
        Host.Frame();
        Assert.Equal(500, v.Enternet._summa);

        Slavik police = VillagerPrefab.Spawn(v, 0);
        ManagerMissions pm = police._manager;
        thief._manager._reputation = 60;
        pm.CreatePolicemanMission();
        pm.CompleteMission();
        // balloons tie on at the policeman's body and at the prisoner's feet (the rope's end point)
        Assert.Contains(police.bones[0].transform.Cast<Transform>(), c => c.name == "New Game Object");
        Assert.Contains(thief.bones[1].transform.Cast<Transform>(), c => c.name == "New Game Object");
        Host.Frame();
        Assert.IsType<PolicemanMission>(pm._Missions.Single()); // the arrest holds the mission
        Object.Destroy(thief.gameObject); // the balloon carries the prisoner off
        Host.Frames(2);
        Assert.False(pm.enabled);
    }

    [Fact]
    public void BattleStrikesUntilTheOpponentIsGone()
    {
        VillageScene v = VillagerPrefab.Scene(-3, 3);
        CharacterClass knight = VillagerPrefab.Class(v.Villager);
        knight._damage = 60;
        Slavik a = VillagerPrefab.Spawn(v, 0, 1.6f, knight);
        Slavik b = VillagerPrefab.Spawn(v, 1.5f);
        b._rb.mass = 1000; // heavy enough to stay within reach under the knocks
        Assert.True(a._manager._weaponBack.activeSelf);
        a._manager.CreateBattleOpponent(b);
        Host.Frame();
        a._manager.CompleteMission(); // the strike clip ends; it loops
        Assert.InRange(b._hp, 35, 45);
        Host.Frame();
        Assert.True(a._manager.enabled);
        a._manager.CompleteMission();
        Host.Frames(2);
        Assert.True(b == null);
        Assert.False(a._manager.enabled);
        Assert.True(a._manager._weaponBack.activeSelf && !a._manager._weapon.activeSelf);

        // An opponent dragged over 30 away drops the battle with its detour.
        Slavik c = VillagerPrefab.Spawn(v, 5);
        a._manager.CreateBattleOpponent(c);
        Host.Frame();
        Assert.True(a._manager._extraBool);
        c.transform.position = new Vector2(45, 1.6f);
        Host.Frame();
        Assert.False(a._manager._extraBool || a._manager.enabled);
        Assert.Empty(a._manager._Missions);
    }

    [Fact]
    public void JourneyThenThrowingLightsTntThenDanceUntilFun()
    {
        VillageScene v = VillagerPrefab.Scene(-3, 3);
        new GameObject("Terrain").AddComponent<TerrainGenerator>().enabled = false;
        GameObject tnt = new GameObject("DynamiteStick");
        tnt.AddComponent<Rigidbody2D>();
        Tnt t = tnt.AddComponent<Tnt>();
        t._tnt = tnt;
        t._par = new GameObject("Sparks");
        t._par.transform.parent = tnt.transform;
        t._par.SetActive(false);
        v.Items._item.Add(Host.Prefab(tnt));
        CharacterClass soldier = VillagerPrefab.Class(v.Villager);
        soldier._items.Add("DynamiteStick");
        Slavik s = VillagerPrefab.Spawn(v, 0, 1.6f, soldier);
        ManagerMissions m = s._manager;
        s._fun = 94;
        m.CreateJourneyMission();
        m.CreateThrowingMission("DynamiteStick");
        m.CreateDanceMission();
        Assert.NotNull(GameObject.Find("BalloonPrefab(Clone)"));

        s._hunger = 80; // the journey lasts while well fed
        Host.Frame();
        Assert.IsType<ThrowingMission>(m._Missions[0]);
        Assert.True(s._animator.GetBool("_throw"));
        m.CompleteMission();
        Tnt thrown = v.Manager.GetComponentInChildren<Tnt>();
        Assert.False(thrown.enabled);
        Assert.True(thrown._par.activeSelf);
        Assert.Equal(new Vector2(2, 1), thrown.GetComponent<Rigidbody2D>().velocity);

        Assert.True(s._animator.GetBool("_dance"));
        m.CompleteMission();
        Assert.True(m.enabled);
        m.CompleteMission();
        Assert.Equal(96, s._fun);
        Assert.False(m.enabled);
    }
}
