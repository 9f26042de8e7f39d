using UnityEngine;
using Xunit;

public class J29CrusherTests : KitchenTest
{
    private static CrushClass Crush(string name, int mode, string newName, string block = null)
    {
        CrushClass c = Asset<CrushClass>(name);
        c._checkObjName = name;
        c._mode = mode;
        c._newName = newName;
        c._crushColor = new Color(1, 0, 0);
        if (block != null) c._tex = Blank(block);
        return c;
    }

    [Fact]
    public void TheLeverDrivesTheCrusherIntoALiquidAnIngredientAndABlock()
    {
        Cook._crushClass = new[] { Crush("Apple", 2, "Juice"), Crush("Walnut", 1, "Nut"), Crush("Stone", 0, null, "Gravel") };
        RecipeClass cake = Asset<RecipeClass>("Cake");
        cake._currentRecept = new System.Collections.Generic.List<string> { "Nut" };
        cake._liquidName = "Juice";
        cake._productName = "Cake";

        // The lever and the crusher under it are blocks of the terrain; the pot stands two cells below.
        TerrainGenerator terrain = Terrain();
        GameObject lever = Ground(terrain, "Lever", 50, 54);
        lever.AddComponent<Lever>();
        GameObject crusher = Make("Crusher", typeof(CircleCollider2D));
        crusher.transform.parent = terrain.transform;
        crusher.transform.localPosition = new Vector2(50, 53);
        CircleCollider2D mouth = crusher.GetComponent<CircleCollider2D>();
        mouth.offset = new Vector2(0, 0.3f);
        crusher.AddComponent<Crusher>()._cc = mouth;
        Pot pot = Pot(new Vector2(50.5f, 51.5f));
        Item("Recept", new Vector2(50.5f, 53.1f), "Item", typeof(Recept)).GetComponent<Recept>()._recept = cake;
        Find("Recept").GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
        terrain.enabled = true;
        Host.Frames(10);
        Assert.Equal(2, lever.GetComponent<Lever>()._mode);
        Assert.Equal(2, pot._type);

        // Each object dropped into the mouth is crushed when the lever is clicked.
        Vector2 point = (Vector2)crusher.transform.position + mouth.offset;
        string[] crushed = { "Apple", "Apple", "Apple", "Apple", "Apple", "Walnut", "Stone" };
        for (int i = 0; i < crushed.Length; i++)
        {
            GameObject food = Item(crushed[i], point);
            Host.SetMouse(lever.transform.position + new Vector3(0, 0.2f));
            Host.PressMouse();
            CursorScript.CursorActivate();
            Host.Frame();
            Assert.Same(crusher.transform, food.transform.parent);
            Host.Frames(200);
            Host.ReleaseMouse();
            Assert.True(food == null);
            if (i == 0)
            {
                Assert.Equal(1, pot._mode);
                Assert.True(pot._mixed.enabled);
                Assert.Equal(0.2f, pot._water.localScale.y);
                Assert.Equal(new Color(1, 0, 0), Find("Shell(Clone)").GetComponent<ParticleSystem>().startColor);
            }
            if (i == 4) Assert.Equal(2, pot._mode);
        }
        Assert.Equal(3, pot._mode);
        Assert.Empty(pot._currentRecept);
        Assert.Equal(1, pot._water.localScale.y);
        GameObject gravel = At(new Vector2(50.5f, 52.5f), "Gravel");
        Assert.Equal("Block", gravel.tag);
        Assert.Equal("Gravel", gravel.GetComponent<SpriteRenderer>().sprite.name);
    }
}
