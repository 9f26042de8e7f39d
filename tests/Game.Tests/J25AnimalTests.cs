/*
 * Exercises several creature behaviours in one scene, each on its own objects at separate x
 * positions: a BoxPig pushed about and swapped for a Pig when a falling Trunk lands on it, the
 * upright correction of pig, cow and chicken bones, the pig's eyes and hunger, flapping wings, a
 * bee beside a villager, and an egg breaking into a pot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class J25AnimalTests : BlockSceneTest
{
    /// <summary>
    /// Builds n separate Bone bodies, each tilted to the same angle in degrees, so the upright
    /// check starts from a known lean.
    /// </summary>
    static Rigidbody2D[] Bones(int n, float angle) =>
        Enumerable.Range(0, n).Select(i => Make<Rigidbody2D>("Bone")).Select(b => { b.rotation = angle; return b; }).ToArray();

    [Fact]
    public void AnimalsStayUprightPigHungersAndWatchesBoxPigTurnsPigBeeStingsEggBreaksIntoPot()
    {
        MainCamera();
        terrain = Terrain();
        Scene(new BlockClass[0]);

        // A box pig knocks about, and a falling Trunk turns it into a pig.
        GameObject box = Body("BoxPig", new Vector2(20.5f, 5.5f));
        BoxPig boxPig = box.AddComponent<BoxPig>();
        (boxPig._force, boxPig._pig, boxPig._ps) = (50, Host.Prefab(Make("Pig")), Host.Prefab(Make("Dust")));
        Host.Seconds(1.1f);
        // A precision of 3 compares the speed to 1 after rounding both to three decimals.
        Assert.Equal(1, box.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        // A Trunk carrying an OakLog collider is dropped from 1.2 above the box at 10 units per
        // second.
        Rigidbody2D trunk = Make("Trunk", typeof(Trunk)).AddComponent<Rigidbody2D>();
        GameObject log = Make("OakLog", typeof(BoxCollider2D));
        log.transform.parent = trunk.transform;
        (trunk.transform.position, trunk.velocity) = (box.transform.position + Vector3.up * 1.2f, Vector2.down * 10);
        Host.Frames(2);
        Assert.True(box == null && Vector2.Distance(GameObject.Find("Pig").transform.position, trunk.position) < 2);

        // Pig, cow and chicken straighten up; the pig's eyes follow the mouse and it hungers; wings flap.
        Pig pig = Make<Pig>("Pig");
        (pig.bones, pig.forces, pig._eyes) = (Bones(5, 40), Enumerable.Repeat(10f, 5).ToArray(), Make("Eyes"));
        pig._eyes.transform.parent = pig.transform;
        Cow cow = Make<Cow>("Cow");
        cow.bones = Bones(5, -40);
        chicken hen = Make<chicken>("Chicken");
        hen.rb = Bones(1, 40)[0];
        wings flap = Make<wings>("Wings");
        (flap._wings, flap.wingAngles, flap._angle) = (new[] { Make("Wing").transform, Make("Wing").transform }, new[] { 1f, -1f }, 30);
        Host.SetMouse(new Vector2(10, 0));
        Host.Seconds(3);
        // Adding 361 and taking the remainder maps a small angle of either sign into 0 to 2: −1°
        // gives 0 and +1° gives 2, so every bone must end within a degree of upright.
        Assert.All(pig.bones.Concat(cow.bones).Append(hen.rb), b => Assert.InRange((b.rotation + 361) % 360, 0, 2));
        // The mouse sits far to the right at (10, 0), and the eyes are expected 0.05 to the right
        // of the pig's centre.
        Assert.Equal(new Vector3(0.05f, 0, 0), pig._eyes.transform.localPosition);
        Assert.True(pig._hunger < 100);
        // Local Euler angles come back in the 0 to 360 range, so a wing turned to −30° reads 330;
        // rounding removes float drift.
        Assert.Equal(new[] { 30f, 330f }, flap._wings.Select(w => (float)System.Math.Round(w.localEulerAngles.z)));

        // A bee flies about and stings a villager.
        Bee bee = Body("Bee", new Vector2(30.5f, 10.5f)).AddComponent<Bee>();
        Slavik villager = Villager(bee.transform.position);
        Host.Frame();
        Assert.Equal(9, bee._hp);
        Assert.NotEqual(Vector2.zero, villager._rb.velocity);
        Host.Seconds(1);
        Assert.NotEqual(new Vector2(30.5f, 10.5f), bee.GetComponent<Rigidbody2D>().position);

        // An egg thrown fast breaks into the pot below as its ingredient.
        Pot pot = Make("Pot", typeof(BoxCollider2D)).AddComponent<Pot>();
        (pot.gameObject.layer, pot.transform.position) = (8, new Vector2(40.5f, 5.5f));
        (pot._type, pot._mode, pot._currentRecept, pot._receptClass) = (2, 2, new List<string> { "Egg" }, ScriptableObject.CreateInstance<RecipeClass>());
        pot._receptClass._isFire = true;
        // The pot is on layer 8, the only layer in the egg's mask 1 << 8, and waits in mode 2 for
        // a recipe whose one ingredient is Egg.
        GameObject egg = Body("Egg", new Vector2(40.5f, 7));
        // A trigger collider gets no collision response, so the egg passes into the pot instead of
        // resting on it.
        egg.GetComponent<BoxCollider2D>().isTrigger = true;
        Egg shell = egg.AddComponent<Egg>();
        (shell._layerDevice, shell._breakSpeed, shell._thisName, shell._par) = (1 << 8, 5, "Egg", Host.Prefab(Make("Shell")));
        // The egg falls at 10, twice its break speed of 5.
        egg.GetComponent<Rigidbody2D>().velocity = Vector2.down * 10;
        Host.Frames(4);
        Assert.True(egg == null && GameObject.Find("Shell(Clone)"));
        // Taking the egg, the recipe's only ingredient, empties the list and moves the pot from
        // mode 2 to 3.
        Assert.Equal(3, pot._mode);
        Assert.Empty(pot._currentRecept);
    }
}
