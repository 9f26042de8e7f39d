using UnityEngine;
using Xunit;

public class J30WorkbenchTests : KitchenTest
{
    private void Bricks(Vector2 at)
    {
        for (int i = 0; i < 6; i++) Item("Brick", at);
        Item("CementBrick", at);
    }

    /// <summary>Hooks a pin onto the plank (it becomes a BoxPlank) and throws the hammer down at the pin.</summary>
    private GameObject Nail(GameObject hammer, GameObject plank)
    {
        GameObject pin = Item("Pin", plank.transform.position + new Vector3(0, 2));
        pin.transform.localScale = Vector2.one * 0.3f;
        Carry(pin, plank.transform.position + new Vector3(0, 0.4f), 10);
        Assert.Equal("BoxPlank", plank.name);
        Assert.Same(plank.transform, pin.transform.parent);
        hammer.transform.position = pin.transform.position + new Vector3(0, 2);
        hammer.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -15);
        Host.Frames(8);
        return pin;
    }

    [Fact]
    public void TablesBuildRecipesPinsAndPlanksMakeABoxTheBowLoadsAndTheVillagerTakesTheItem()
    {
        // Table.Crafting (its button) makes a chair of two planks with a hammer by; the table lies on its side.
        Table table = Make("Table", typeof(BoxCollider2D), typeof(AudioSource), typeof(Table)).GetComponent<Table>();
        table.transform.position = new Vector2(40, 50);
        table.transform.localEulerAngles = new Vector3(0, 0, 90);
        GameObject chair = Host.Prefab(Make("Chair", typeof(SpriteRenderer), typeof(PolygonCollider2D)));
        table._craft = new[] { new CraftClass { _currentCraft = new System.Collections.Generic.List<string> { "Plank", "Plank" }, _isHammer = true, _mode = 1, _item = chair } };
        GameObject plank = Item("Plank", new Vector2(40, 51.2f)), other = Item("Plank", new Vector2(40, 51.8f));
        Hammer hammer = Item("Hammer", new Vector2(40, 52), typeof(AudioSource), typeof(Hammer)).GetComponent<Hammer>();

        // Six bricks and a cement brick on Table3 make a brick block; on a FurnaceCreator, its furnace.
        Make("Table3", typeof(BoxCollider2D), typeof(Table3)).transform.position = new Vector2(43, 50);
        Bricks(new Vector2(43, 51.3f));
        FurnaceCreator creator = Make<FurnaceCreator>("FurnaceCreator");
        creator.transform.position = new Vector2(46, 45);
        creator._furnace = Furnace<Furnace>("Furnace", creator.transform.position).gameObject;
        creator._furnace.SetActive(false);
        Bricks(creator.transform.position);
        // First a hot ingot (800) on the table makes a chair of heat 800 / 400; the cold planks' chair after it gets none.
        chair.AddComponent<Hot>();
        table._craft = new[] { new CraftClass { _currentCraft = new System.Collections.Generic.List<string> { "Ingot" }, _mode = 1, _item = chair }, table._craft[0] };
        Item("Ingot", new Vector2(40, 50.8f), typeof(Hot)).GetComponent<Hot>()._index = 800;
        Host.Frame();
        table.Crafting();
        Host.Frame();
        GameObject hotChair = At(new Vector2(40, 51), "Chair");
        Assert.Equal(2, hotChair.GetComponent<Hot>()._index);
        hotChair.transform.position = new Vector2(30, 30);

        table.Crafting();
        Host.Frame();
        Assert.True(plank == null && other == null && hammer != null);
        Assert.NotNull(At(new Vector2(40, 51), "Chair").GetComponent<Rigidbody2D>());
        Assert.Equal(0, At(new Vector2(40, 51), "Chair").GetComponent<Hot>()._index);
        Host.Seconds(0.6f);
        Assert.Equal(11, At(new Vector2(43, 51.2f), "BrickBlock").layer);
        Assert.Null(At(new Vector2(43, 51.3f), "Brick"));
        Assert.True(creator == null && creator._furnace.activeSelf);
        Assert.Null(At(new Vector2(46, 45), "Brick"));

        // Four planks in a row, the last turned round: a pin hooked onto each makes it a BoxPlank, and the
        // hammer thrown at the pin drives it in, joining the planks under one BoxCreator; the fourth makes a box.
        Manager.GetComponent<ItemManager>()._item.Add(Host.Prefab(Make("Box", typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D), typeof(Box))));
        hammer._canBreak = hammer._canRepair = new BlockClass[0];
        hammer._sound = new AudioClip[3];
        hammer.GetComponent<PolygonCollider2D>().isTrigger = true;
        GameObject[] planks = new GameObject[4];
        for (int i = 0; i < 4; i++) planks[i] = Item("Plank", new Vector2(50 - 1.2f * i, 55), typeof(Plank));
        planks[3].transform.localEulerAngles = new Vector3(0, 0, 180);
        for (int i = 0; i < 4; i++)
        {
            GameObject pin = Nail(hammer.gameObject, planks[i]);
            Assert.Equal("Pin", pin.name);
            if (i < 3) Assert.Equal("BoxCreator", planks[i + 1].transform.parent.name);
        }
        Assert.True(planks[0] == null);
        Assert.Same(Manager.transform, At(new Vector2(48.2f, 55), "Box").transform.parent);

        // An arrow hooked onto the bow loads it; an item hooked onto a villager goes into its hand.
        Bow bow = Item("Bow", new Vector2(55, 50), typeof(Bow)).GetComponent<Bow>();
        bow._tex = new[] { Blank("Bow"), Blank("BowLoaded") };
        GameObject arrow = Item("Arrow", new Vector2(57, 50), typeof(Arrow));
        arrow.AddComponent<CircleCollider2D>().isTrigger = true;
        arrow.GetComponent<CircleCollider2D>().enabled = arrow.GetComponent<Arrow>().enabled = false;
        Carry(arrow, new Vector2(55.5f, 50), 10);
        Assert.Same(bow.transform, arrow.transform.parent);
        Assert.Null(arrow.GetComponent<Rigidbody2D>());
        Assert.Equal("BowLoaded", bow.GetComponent<SpriteRenderer>().sprite.name);
        ManagerMissions villager = Villager(new Vector2(55, 45));
        GameObject apple = Item("Apple", new Vector2(57, 45));
        Carry(apple, new Vector2(55.5f, 45), 10);
        Assert.True(apple == null && villager._handItem.activeSelf);
        Assert.Equal("Apple", villager._handItem.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void AfterAPairIsNailedAPinnedPlankAloneIsAMissForHammerAndHammer5()
    {
        // Hammer takes planks under Manager as loose, Hammer5 planks at the root.
        foreach (bool five in new[] { false, true })
        {
            float y = five ? 70 : 60;
            GameObject hammer = Item("Hammer", new Vector2(0, y), typeof(AudioSource));
            hammer.GetComponent<PolygonCollider2D>().isTrigger = true;
            if (five) hammer.AddComponent<Hammer5>()._sound = new AudioClip[3];
            else
            {
                Hammer h = hammer.AddComponent<Hammer>();
                h._canBreak = h._canRepair = new BlockClass[0];
                h._sound = new AudioClip[3];
            }
            GameObject[] planks = { Item("Plank", new Vector2(60, y), typeof(Plank)), Item("Plank", new Vector2(58.8f, y), typeof(Plank)), Item("Plank", new Vector2(70, y), typeof(Plank)) };
            if (five) foreach (GameObject p in planks) p.transform.parent = null;
            Transform loose = planks[2].transform.parent;
            Nail(hammer, planks[0]);
            Assert.Equal("BoxCreator", planks[1].transform.parent.name);
            Assert.Equal("PlankPin", Nail(hammer, planks[2]).name);
            Assert.Same(loose, planks[2].transform.parent);
        }
    }
}
