/*
 * Stores are checked through hand clicks. A paid store priced 350 takes a 1000rub note lying at
 * its cash point on the money layer, lays the change under the Manager and hooks its Pie at the
 * click point. A free store of planting bundles hooks a Bundle that keeps its prefab's garden.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class J20ShopTests : HandScene
{
    [Fact]
    public void PaidStoreTakesTheCoinsAtItsCashPointPaysTheChangeAndHooksTheProduct()
    {
        EconomyManager economy = Manager.AddComponent<EconomyManager>();
        Manager.AddComponent<AudioSource>();
        // These are the note prefabs the economy draws change from.
        foreach (string note in new[] { "1rub", "10rub", "50rub", "100rub", "500rub", "1000rub", "5000rub" })
            economy._money.Add(Host.Prefab(Body(note, Vector2.zero)));
        Store store = Make("Store", typeof(BoxCollider2D), typeof(Store)).GetComponent<Store>();
        store.transform.position = new Vector2(4, 4);
        store._economyManager = economy;
        store._hook = Hook;
        store._product = Host.Prefab(Body("Pie", Vector2.zero));
        store._shopType = true;
        store._price = 350;
        store._vecCash = new Vector2(8, 1);
        // The mask 1 << 5 matches the layer 5 that the coin is given below.
        store._layerMoney = 1 << 5;
        GameObject coin = Body("1000rub", new Vector2(8, 1));
        coin.layer = 5;

        Click(new Vector2(4.1f, 4.2f));
        Assert.True(coin == null);
        // The change is 1000 - 350 = 650, paid as 500 + 100 + 50.
        Assert.Equal(new[] { "500rub", "100rub", "50rub" }, Manager.transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal("Pie", Hook.keepBlock.name);
        Assert.Equal(new Vector3(4.1f, 4.2f, 0), Hook.keepBlock.transform.position);

        // A free store of planting bundles hands one on with its own garden.
        Host.ReleaseMouse();
        Host.Frame();
        Store bundles = Make("Bundles", typeof(BoxCollider2D), typeof(Store)).GetComponent<Store>();
        bundles.transform.position = new Vector2(-4, 4);
        bundles._hook = Hook;
        bundles._product = Host.Prefab(Body("Bundle", Vector2.zero));
        GardenClass wheat = bundles._product.AddComponent<Bundle>()._garden = ScriptableObject.CreateInstance<GardenClass>();
        Click(new Vector2(-4, 4));
        Assert.Same(wheat, Hook.keepBlock.GetComponent<Bundle>()._garden);
    }
}
