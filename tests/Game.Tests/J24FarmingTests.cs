/*
 * Checks the farming cycle on one terrain: a hoe tills four ground blocks, a planting bundle over
 * each makes a bed of one of four garden modes, the beds grow on timers, and a click on each
 * harvests it and turns the ground back to Dirt. The ground and garden arrays share index order,
 * so ground[i] carries gardens[i] and its bed sits at column 3·i, row 6. The last part builds a
 * Reed and a Wheat by hand and checks that harvesting renames their block to GardenBed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J24FarmingTests : BlockSceneTest
{
    /// <summary>
    /// Press and release fall in separate frames, so one click spans two updates at the same mouse
    /// point.
    /// </summary>
    static void Click(Vector2 at)
    {
        Host.SetMouse(at);
        Host.PressMouse();
        Host.Frame();
        Host.ReleaseMouse();
        Host.Frame();
    }

    /// <summary>
    /// The box spans from and to, widened by 0.2 on each axis; for the reed column from (9.5, 6.5)
    /// to (9.5, 10.5) it is 0.2 wide and 4.2 tall, centred at (9.5, 8.5).
    /// </summary>
    static int Count(string name, Vector2 from, Vector2 to) =>
        Physics2D.OverlapBoxAll((from + to) / 2, to - from + Vector2.one * 0.2f, 0).Count(c => c.name == name);

    /// <summary>
    /// Gives a bare crop with a sprite and a box collider and returns the added component, leaving
    /// its fields for the caller to set.
    /// </summary>
    static T Plant<T>(string name, Sprite sprite) where T : Component
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        g.GetComponent<SpriteRenderer>().sprite = sprite;
        return g.AddComponent<T>();
    }

    [Fact]
    public void HoeTillsBundlesPlantBedsOfEachModeThatGrowAndAClickHarvests()
    {
        terrain = Terrain();
        GameObject[] ground = { Ground(terrain, "Dirt", 0, 5), Ground(terrain, "Grass", 3, 5), Ground(terrain, "Dirt", 6, 5), Ground(terrain, "Dirt", 9, 5) };
        // The stone at row 11 is four cells above the reed bed at row 6, leaving rows 7 to 10 for
        // segments.
        Ground(terrain, "Stone", 9, 11);
        Scene(new[] { Class("Dirt", 10) });

        // A fast hoe tills Dirt or Grass and stays on it.
        foreach (GameObject g in ground)
        {
            // A fresh hoe is made for each block because each one must end up parented to the
            // ground it tilled.
            Hoe hoe = Tool<Hoe>("Hoe");
            hoe._bed = Blank("Bed");
            Hit(hoe, g, Vector2.left);
            Assert.True(g.GetComponent<Fertilized>() && hoe.transform.parent == g.transform);
        }

        // A planting bundle opened above each makes a bed: wheat, melon, fruit, reed.
        GardenClass wheat = Garden("Wheat", 0, "Wheat0", "Wheat1", "Wheat2"), melon = Garden("Melon", 1, "Stem"),
            berry = Garden("Berry", 2, "Bush"), reed = Garden("Reed", 3, "Reed0", "Reed1", "ReedTop");
        (wheat._blockTex, melon._blockTex) = (Blank("Hay"), Blank("Melon"));
        (berry._fruit, reed._fruit) = (Host.Prefab(Body("Berry", Vector2.zero)), Host.Prefab(Body("SugarReed", Vector2.zero)));
        GardenClass[] gardens = { wheat, melon, berry, reed };
        // ground[i] takes gardens[i], so the beds come out at x 0, 3, 6 and 9 in row 6.
        for (int i = 0; i < 4; i++) Plant(ground[i], gardens[i]);
        GameObject[] beds = Enumerable.Range(0, 4).Select(i => terrain.CheckBlock(3 * i, 6)).ToArray();
        Assert.Equal(new[] { "WheatBed", "MelonBed", "BerryBed", "ReedBed" }, beds.Select(b => b.name));

        // They grow on timers; the reed stops under the stone, a segment a time.
        Host.Seconds(101);
        Assert.Equal("Wheat2", beds[0].GetComponent<SpriteRenderer>().sprite.name);
        // Melon and berry show growth as the x scale of their first child reaching 1.
        Assert.All(beds.Skip(1).Take(2), b => Assert.Equal(1, b.transform.GetChild(0).localScale.x));
        // The reed bed's children, in order, must be the terrain blocks at rows 7 to 10 of column
        // 9, so every segment is also held in the grid.
        Assert.Equal(beds[3].transform.Cast<Transform>().Select(t => t.gameObject), Enumerable.Range(7, 4).Select(y => terrain.CheckBlock(9, y)));
        Assert.Equal("ReedTop", beds[3].transform.GetChild(3).GetComponent<SpriteRenderer>().sprite.name);

        // A click harvests and gives the ground back as Dirt.
        foreach (GameObject bed in beds) Click(bed.transform.position);
        Assert.All(beds, b => Assert.True(b == null));
        Assert.All(ground, g => Assert.Equal("Dirt", g.name));
        Assert.All(Enumerable.Range(0, 4), i => Assert.Null(terrain.CheckBlock(3 * i, 6)));
        // Single fails if a cell centre such as (3.5, 6.5) holds no collider or several, so each
        // of the three beds must leave exactly one drop, named after its garden.
        Assert.Equal(new[] { "Wheat", "Melon", "Berry" }, beds.Take(3).Select((b, i) => Physics2D.OverlapCircleAll(new Vector2(3 * i + 0.5f, 6.5f), 0.1f).Single().name));
        Assert.Equal(5, Count("SugarReed", new Vector2(9.5f, 6.5f), new Vector2(9.5f, 10.5f)));

        // The older Reed grows three segments and drops three sugar reeds; Wheat drops hay.
        GameObject marker = Make("0");
        Reed sugar = Plant<Reed>("Reed", Blank("Reed"));
        sugar.transform.position = new Vector2(20.5f, 6.5f);
        (sugar._sp, sugar._sugarReed, sugar._block) = (sugar.GetComponent<SpriteRenderer>(), reed._fruit, marker);
        Host.Seconds(30.1f);
        // Two segments plus the reed itself span rows 6 to 8, the range the count after the click
        // covers.
        Assert.Equal(2, sugar.transform.childCount);
        Click(sugar.transform.position);
        Assert.Equal(3, Count("SugarReed", new Vector2(20.5f, 6.5f), new Vector2(20.5f, 8.5f)));
        Assert.Equal("GardenBed", marker.name);
        Wheat crop = Plant<Wheat>("Wheat", Blank("Wheat"));
        (crop.transform.position, crop._block, marker.name) = (new Vector2(24.5f, 6.5f), marker, "0");
        Click(crop.transform.position);
        Assert.Equal("Block", GameObject.Find("HayBlock").tag);
        Assert.Equal("GardenBed", marker.name);
    }
}
