using UnityEngine;
using Xunit;

public class J26KitchenTests : KitchenTest
{
    [Fact]
    public void RecipeLiquidIngredientsAndStirringCastTheProductAndBottleAndSyringeFillAndInject()
    {
        RecipeClass soup = Asset<RecipeClass>("Soup");
        soup._currentRecept = new System.Collections.Generic.List<string> { "Carrot", "Potato" };
        soup._liquidName = "Water";
        soup._productName = "Soup";
        soup._mixColor = new Color(0.8f, 0.5f, 0.1f);
        Cook._productName = new[] { "Soup" };
        Cook._productTex = new[] { Blank("Soup") };
        LiquidClass broth = Asset<LiquidClass>("Soup");
        broth._name = "Soup";
        broth._hp = 10;
        broth._power = 2;

        Pot pot = Pot(new Vector2(0, 0)), second = Pot(new Vector2(6, 0));
        Note note = Make<Note>("Note");
        note._point = note.transform;
        note._recept = Host.Prefab(Make("Recept", typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D), typeof(Recept)));
        note._currentRecept = soup;
        Bottle tap = Bottle(new Vector2(3, 3), "Water", true);
        Host.Frame();

        // The note's button writes a recipe; the hook drops it into each empty pot; the bottle pours five times.
        foreach (Pot p in new[] { pot, second })
        {
            note.KeepNote();
            GameObject recept = Find("Recept");
            Assert.Same(soup, recept.GetComponent<Recept>()._recept);
            Grab(recept);
            DragTo(p.transform.position);
            Drop();
            Assert.True(recept == null);
            Assert.Equal(2, p._type);
            Assert.True(p._recept.enabled);
            Grab(tap.gameObject);
            DragTo(p.transform.position + new Vector3(0, 2));
            for (int i = 0; i < 5; i++) Host.Tap(KeyCode.F);
            Drop();
            Settle(tap.gameObject);
            Assert.Equal(1, p._water.localScale.y);
            Assert.Equal(2, p._mode);
        }

        // Ingredients fall in; the last starts the stirring, and a spoon moved fast in the pot mixes it.
        foreach (string name in soup._currentRecept)
            Item(name, new Vector2(0, 1.6f)).GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
        Host.Frames(10);
        Assert.Empty(pot._currentRecept);
        Assert.Equal(3, pot._mode);
        Grab(Item("Spoon", new Vector2(2, 0)));
        DragTo(new Vector2(0.3f, 0));
        for (int i = 0; i < 150 && pot._mode == 3; i++) DragTo(new Vector2(i % 2 == 0 ? -0.3f : 0.3f, 0), 1);
        Drop();
        Settle(Find("Spoon"));
        Assert.Equal(4, pot._mode);
        Assert.False(pot._recept.enabled);
        Host.Seconds(10.1f);

        GameObject product = At(Vector2.zero, "Soup");
        Assert.Equal("Block", product.tag);
        Assert.Equal("Soup", product.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(Vector3.zero, product.transform.position);
        Assert.Equal(0, pot._mode);
        Assert.False(pot._water.gameObject.activeSelf);

        // An empty bottle falls into the second pot and fills; a syringe thrown through it fills
        // and goes on to inject a villager.
        Bottle empty = Bottle(new Vector2(6, 3), null, false);
        empty.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
        GameObject syringe = Item("Syringe", new Vector2(8, 0), "Item", typeof(AudioSource), typeof(Syringe));
        syringe.AddComponent<CircleCollider2D>().isTrigger = true;
        Syringe sy = syringe.GetComponent<Syringe>();
        sy._sp = Sprite(syringe, "Liquid", false);
        sy._liquids = new[] { broth };
        sy._blood = Asset<LiquidClass>("Blood");
        ManagerMissions villager = Villager(new Vector2(3, 0));
        syringe.GetComponent<Rigidbody2D>().velocity = new Vector2(-12, 0);
        Host.Frames(12);
        Assert.True(empty._sp.enabled);
        Assert.Equal("Soup", empty._sp.name);
        Assert.Same(broth, sy._currentLiquid);
        Assert.Equal(0.6f, second._water.localScale.y);
        Host.Frames(10);
        Slavik slavik = villager._slavik;
        Assert.Equal(110, slavik._hp);
        Assert.Equal(new[] { 2f, 2f }, slavik.forces);
        Assert.False(sy._sp.enabled);
        Assert.Same(villager.transform, syringe.transform.parent);
    }
}
