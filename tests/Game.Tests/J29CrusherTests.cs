/*
 * Checks a crusher that a terrain lever drives: a crush table maps object names to a mode and a
 * product, a recipe dropped onto the pot sets what the pot wants, and each item put in the
 * crusher's mouth is taken in when the lever is clicked. The pot's mode, water level and recipe
 * list are then checked as apples, a walnut and a stone go through.
 */
using UnityEngine;
using Xunit;

public class J29CrusherTests : KitchenTest
{
    /// <summary>
    /// The block argument defaults to null, as for the apple and walnut entries, and only the stone
    /// entry names a sprite for the block it leaves.
    /// </summary>
    private static CrushClass Crush(string name, int mode, string newName, string block = null)
    {
        return new CrushClass { _checkObjName = name, _mode = mode, _newName = newName, _crushColor = Color.black, _tex = Blank(block) };
    }

    [Fact]
    public void TheLeverDrivesTheCrusherIntoALiquidAnIngredientAndABlock()
    {
        // In the order of the test's name, modes 2, 1 and 0 give the liquid Juice, the ingredient
        // Nut and the block Gravel.
        Cook._crushClass = new[] { Crush("Apple", 2, "Juice"), Crush("Walnut", 1, "Nut"), Crush("Stone", 0, null, "Gravel") };
        // The cake wants the crushed Nut in its list and Juice as its liquid, so the pot needs
        // both crush products.
        RecipeClass cake = new RecipeClass { _currentRecept = new System.Collections.Generic.List<string> { "Nut" }, _liquidName = "Juice" };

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
        Recept recept = Item("Recept", new Vector2(50.5f, 53.1f), typeof(Recept)).GetComponent<Recept>();
        recept._recept = cake;
        // The recipe is thrown down onto the pot, and after ten frames both the lever and the pot
        // report mode or type 2.
        recept.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -5);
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
            Click(lever.transform.position + new Vector3(0, 0.2f));
            Assert.Same(crusher.transform, food.transform.parent);
            // Two hundred frames let each crush finish before the next item is dropped in.
            Host.Frames(200);
            Host.ReleaseMouse();
            if (i == 0)
            {
                Assert.Equal(1, pot._mode);
                Assert.Equal(0.2f, pot._water.localScale.y);
                Assert.Equal(Color.black, GameObject.Find("Shell(Clone)").GetComponent<ParticleSystem>().startColor);
            }
            if (i == 4) Assert.Equal(2, pot._mode);
        }
        // After the walnut and the stone, the recipe list is empty and the pot's mode has reached
        // 3.
        Assert.Equal(3, pot._mode);
        Assert.Empty(pot._currentRecept);
        Assert.Equal("Gravel", At(new Vector2(50.5f, 52.5f), "Gravel").GetComponent<SpriteRenderer>().sprite.name);
    }
}
