/*
 * Lets the life tick run on three villagers: a banker near two buns, a thug three units away and a
 * starving one far off. It then checks needs wear down, the starved one dies and leaves a bare
 * body, and the banker's missions come in order: food, work, enemy, dance. The banker's first two
 * mission steps are then completed by hand to trace buying and eating the bun.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J10LifeTests : SceneTest
{
    [Fact]
    public void LifeWearsNeedsDownKillsTheStarvedAndPicksFoodWorkEnemyAndDance()
    {
        VillageScene v = VillagerPrefab.Scene(-3, 3);
        ItemClass bun = ScriptableObject.CreateInstance<ItemClass>();
        bun.name = "Bun";
        bun._price = 20;
        v.Villager.GetComponent<Slavik>()._foods = v.Economy._products = new[] { bun };
        CharacterClass banker = VillagerPrefab.Class(v.Villager);
        banker._isWorking = true;
        banker._work = "Banker";
        banker._hunger = 80;
        banker._money = 50;
        // The banker stands at x 0, so the bun at x 2 is within reach of 3, and the thug at x 3 is
        // close enough to be an enemy.
        Slavik a = VillagerPrefab.Spawn(v, 0, 1.6f, banker);
        a._fun = 60;
        CharacterClass thug = VillagerPrefab.Class(v.Villager, "Thug");
        thug._reputation = 60;
        Slavik enemy = VillagerPrefab.Spawn(v, 3, 1.6f, thug);
        Slavik starving = VillagerPrefab.Spawn(v, -30, 1.6f);
        // With almost no hunger and 1 hp, the first life tick kills this villager.
        starving._hunger = 0.1f;
        starving._hp = 1;
        foreach (float x in new[] { 2f, 4f })
        {
            GameObject food = Body("Bun", new Vector2(x, 1));
            food.tag = "Item";
            food.AddComponent<Price>();
            food.transform.parent = v.Manager.transform;
        }

        Host.Seconds(2.1f); // Life ticks every 1 or 2 s
        Assert.True(a._hunger < 80 && a._fun < 60);
        Assert.True(starving == null);
        // What is left is a plain body: untagged, on layer 0, with no mission manager.
        Assert.Equal("Untagged", GameObject.Find("Body").tag);
        Assert.Equal(0, GameObject.Find("Body").layer);
        Assert.Null(GameObject.Find("Body").GetComponent<ManagerMissions>());

        ManagerMissions m = a._manager;
        Assert.True(m.enabled);
        Assert.Equal(new[] { "EatMission", "BankerMission", "BattleMission", "DanceMission" },
            m._Missions.Select(s => s.GetType().Name).ToArray());
        Assert.IsType<BattleMission>(enemy._manager._Missions[0]); // the thug sees the villager as an enemy too

        // The food lies within reach (3): the pick-up clip plays; at its end the bun is paid and in the hand.
        Assert.True(a._animator.GetBool("_activation"));
        m.CompleteMission();
        // The bun costs 20, so 50 - 20 = 30 is left.
        Assert.Equal(30, m._money);
        // Besides the buns, the Manager now holds two objects named 10rub, matching the 20 paid.
        Assert.Equal(new[] { "10rub", "10rub" }, v.Manager.transform.Cast<Transform>().Select(t => t.name).Where(n => n != "Bun").ToArray());
        Assert.True(m._handItem.activeSelf);
        Assert.True(a._animator.GetBool("_eating"));
        m.CompleteMission(); // the end of the eating clip
        // Eating lifts hunger from below 80 to over 100; then the eat mission is gone and work
        // comes first.
        Assert.True(a._hunger > 100);
        Assert.False(m._handItem.activeSelf);
        Assert.IsType<BankerMission>(m._Missions[0]);
    }
}
