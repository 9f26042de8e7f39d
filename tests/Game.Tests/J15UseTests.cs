/*
 * The hand's use key is tested on three kinds of object through Use. A held Bundle opens into its
 * product. A wrench switches the hand into Constructor mode, and Escape switches it back. A plain
 * body is crafted with whatever lies around it, following the CraftClass recipes placed on
 * Hook._craft, and the product's heat comes only from the ingredients that went in.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class J15UseTests : HandScene
{
    [Fact]
    public void FOpensTheHeldBundleOpensTheWrenchModeAndCraftsWhatLiesAround()
    {
        Bundle bundle = Body("Bundle", new Vector2(1, 4)).AddComponent<Bundle>();
        // With mode 1 and _lot 1, one Seed appears a unit below the bundle, at (1, 3), and the
        // bundle is destroyed.
        bundle.mode = 1;
        bundle._lot = 1;
        bundle._product = Host.Prefab(Body("Seed", Vector2.zero));
        Use(bundle.gameObject);
        Assert.Equal(new Vector3(1, 3, 0), GameObject.Find("Seed").transform.position);
        Assert.True(bundle == null);

        GameObject wrench = Body("Wrench", new Vector2(4, 4));
        Use(wrench);
        Assert.True(Constructor.enabled);
        Assert.False(Cursor.enabled || wrench.activeSelf || Quit1.activeSelf);
        Assert.True(Quit2.activeSelf);
        Host.Tap(KeyCode.Escape);
        Assert.False(Constructor.enabled);
        Assert.True(Cursor.enabled && wrench.activeSelf);

        CraftClass board = ScriptableObject.CreateInstance<CraftClass>();
        board._currentCraft = new List<string> { "Plank", "Plank" };
        board._mode = 1;
        board._item = Host.Prefab(Body("Board", Vector2.zero));
        // The recipe needs two Planks: the one used at (7, 4) and the one at (8, 5) are both
        // consumed, and the Board takes the used plank's position under the Manager.
        Hook._craft = new[] { board };
        GameObject plank = Body("Plank", new Vector2(7, 4));
        GameObject other = Body("Plank", new Vector2(8, 5));
        Use(plank);
        GameObject made = GameObject.Find("Board");
        Assert.Equal(new Vector3(7, 4, 0), made.transform.position);
        Assert.Same(Manager.transform, made.transform.parent);
        Assert.True(plank == null && other == null);
        Host.Frame();
        Assert.False(Hook.enabled);

        // The heat passed on is the crafted ingredients' own: a hot ingot adds 800 / 400, cold planks after it nothing.
        CraftClass blade = ScriptableObject.CreateInstance<CraftClass>();
        blade._currentCraft = new List<string> { "Ingot" };
        blade._mode = 1;
        blade._item = board._item;
        board._item.AddComponent<Hot>();
        // blade comes first, so the lone Ingot matches it, while the two Planks below match only
        // board.
        Hook._craft = new[] { blade, board };
        Body("Ingot", new Vector2(12, 4)).AddComponent<Hot>()._index = 800;
        Use(GameObject.Find("Ingot"));
        Assert.Equal(2, Physics2D.OverlapCircleAll(new Vector2(12, 4), 0.1f)[0].GetComponent<Hot>()._index);
        Body("Plank", new Vector2(16, 4));
        Body("Plank", new Vector2(17, 4));
        // Board's prefab carries a Hot, but the planks bring no heat, so the product reads 0.
        Use(GameObject.Find("Plank"));
        Assert.Equal(0, Physics2D.OverlapCircleAll(new Vector2(16, 4), 0.1f)[0].GetComponent<Hot>()._index);
    }
}
