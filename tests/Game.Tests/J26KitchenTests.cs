using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J26KitchenTests : KitchenTest
{
    private Bottle Bottle(Vector2 at, string liquid)
    {
        Bottle bottle = Item("Bottle", at, typeof(Bottle)).GetComponent<Bottle>();
        bottle._sp = Sprite(bottle.gameObject, liquid ?? "Liquid", liquid != null);
        bottle._par = Cook._par;
        bottle._infinity = liquid != null;
        bottle._layerDevice = 1 << Device;
        return bottle;
    }

    [Fact]
    public void RecipeLiquidIngredientsAndStirringCastTheProductAndBottleAndSyringeFillAndInject()
    {
        RecipeClass soup = new RecipeClass { _currentRecept = new List<string> { "Carrot", "Potato" }, _liquidName = "Water", _productName = "Soup" };
        Cook._productName = new[] { "Soup" };
        Cook._productTex = new[] { Blank("Soup") };
        Pot pot = Pot(new Vector2(0, 0)), second = Pot(new Vector2(6, 0));
        Note note = Make<Note>("Note");
        note._point = note.transform;
        note._recept = Host.Prefab(Make("Recept", typeof(PolygonCollider2D), typeof(Rigidbody2D), typeof(Recept)));
        note._currentRecept = soup;
        Bottle tap = Bottle(new Vector2(3, 3), "Water");
        Host.Frame();

        // The note's button writes a recipe, hooked into each pot; the tap hooked over it pours five times (F).
        foreach (Pot p in new[] { pot, second })
        {
            note.KeepNote();
            Carry(GameObject.Find("Recept"), p.transform.position);
            Assert.Equal(2, p._type);
            Assert.True(p._recept.enabled);
            Click(tap.transform.position);
            DragTo(p.transform.position + Vector3.up * 2);
            for (int i = 0; i < 5; i++) Host.Tap(KeyCode.F);
            LetGo(tap.gameObject);
            Assert.Equal(1, p._water.localScale.y);
        }

        // The ingredients fall in; a spoon hooked fast to and fro stirs; ten seconds on, the product is cast.
        foreach (string name in soup._currentRecept)
            Item(name, new Vector2(0, 1.6f)).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
        Host.Frames(10);
        Assert.Equal(3, pot._mode);
        Click(Item("Spoon", new Vector2(2, 0)).transform.position);
        for (int i = 0; i < 150 && pot._mode == 3; i++)
        {
            Host.SetMouse(new Vector2(i % 2 == 0 ? -0.3f : 0.3f, 0));
            Host.Frame();
        }
        LetGo(GameObject.Find("Spoon"));
        Assert.Equal(4, pot._mode);
        Host.Seconds(10.1f);
        Assert.Equal("Soup", At(Vector2.zero, "Soup").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, pot._mode);

        // An empty bottle falls into the second pot and fills; a syringe thrown through it fills and
        // goes on into a villager, who takes in the liquid.
        Bottle empty = Bottle(new Vector2(6, 3), null);
        empty.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
        Syringe syringe = Item("Syringe", new Vector2(8, 0), typeof(AudioSource), typeof(Syringe)).GetComponent<Syringe>();
        syringe.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
        syringe._sp = Sprite(syringe.gameObject, "Liquid", false);
        syringe._liquids = new[] { new LiquidClass { _name = "Soup", _hp = 10, _power = 2 } };
        ManagerMissions villager = Villager(new Vector2(3, 0));
        syringe.GetComponent<Rigidbody2D>().velocity = new Vector2(-12, 0);
        Host.Frames(12);
        Assert.Equal("Soup", empty._sp.name);
        Assert.True(empty._sp.enabled && syringe._sp.enabled);
        Assert.Equal(0.6f, second._water.localScale.y);
        Host.Frames(10);
        Assert.Equal(110, villager._slavik._hp);
        Assert.Equal(new[] { 2f, 2f }, villager._slavik.forces);
        Assert.False(syringe._sp.enabled);

        // Drained by three more bottles before its ingredients came, the second pot drops its recipe and takes a new one.
        for (int i = 0; i < 3; i++)
        {
            Bottle(new Vector2(6, 3), null).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
            Host.Frames(12);
        }
        Assert.Equal((0, 0f, false), (second._type, second._water.localScale.y, second._recept.enabled));
        note.transform.position = new Vector2(9, 0);
        note.KeepNote();
        Carry(GameObject.Find("Recept"), second.transform.position);
        Assert.Equal((2, 2), (second._type, second._currentRecept.Count));
    }
}
