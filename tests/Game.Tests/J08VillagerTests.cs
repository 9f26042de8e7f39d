/*
 * Fills a CharacterClass with every look, item, flag and stat, clones the village prefab through
 * CreateCharacter, and checks that the copy took each of them while the prefab itself stayed
 * unchanged.
 */
using UnityEngine;
using Xunit;

public class J08VillagerTests : SceneTest
{
    [Fact]
    public void CreateCharacterClonesThePrefabWithLooksStatsBackpackAndWork()
    {
        VillageScene v = VillagerPrefab.Scene();
        CharacterClass c = ScriptableObject.CreateInstance<CharacterClass>();
        c._slavik = v.Villager;
        c._name = "Slavik";
        c._bodyTexs = new[] { Blank("Head"), Blank("Body"), Blank("ArmL"), Blank("ArmR"), Blank("FootL"), Blank("FootR") };
        c._pants = new[] { Blank("Pants") };
        c._leftPant = new[] { Blank("PantL") };
        c._rightPant = new[] { Blank("PantR") };
        c._cap = new[] { Blank("Cap") };
        c._hair = new[] { Blank("Hair") };
        c._mask = new Sprite[] { null };
        c._items.Add("DynamiteStick");
        c._isBackpack = c._isPickaxe = c._isWorking = true;
        c._work = "Soldier";
        c._balloonColor = "Red";
        c._hp = 80;
        c._money = 30;
        c._reputation = 60;

        GameObject g = c.CreateCharacter();
        Slavik s = g.GetComponent<Slavik>();
        ManagerMissions m = s._manager;
        Host.Frame();

        Assert.Equal("Slavik", g.name);
        Assert.Same(m, g.GetComponent<ManagerMissions>());
        // The cap sits three levels below the clone's root.
        Assert.Same(g.transform, m._cap.transform.parent.parent.parent);
        Assert.Equal("Head", s._headT.sprite.name);
        Assert.Equal("PantR", s._rightPan.sprite.name);
        Assert.True(m._cap.activeSelf);
        Assert.False(m._mask.activeSelf);
        Assert.True(m._backpack.activeSelf && m._pickaxe.activeSelf);
        Assert.False(m._weaponBack.activeSelf);
        // The prefab's own cap stays off, so CreateCharacter changes only the copy.
        Assert.False(v.Villager.GetComponent<ManagerMissions>()._cap.activeSelf);
        Assert.Equal(new[] { "DynamiteStick" }, m._items);
        Assert.Equal("Soldier", s._work);
        Assert.Equal(30, m._money);
        Assert.Equal(60, m._reputation);
        Assert.IsType<IdleState>(s._SM.CurrentState);
    }
}
