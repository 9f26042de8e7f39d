/*
 * Runs the raid timer of a CharacterManager. By day a visitor drops in under a balloon tinted by
 * its class's balloon colour and tied to it by a joint; at night the next raid brings an enemy
 * instead.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;

public class J09RaidTests : SceneTest
{
    [Fact]
    public void RaidSendsAVisitorUnderABalloonByDayAndAnEnemyAtNight()
    {
        VillageScene v = VillagerPrefab.Scene(-1, 1);
        CharacterManager cm = Make<CharacterManager>("CharacterManager");
        cm._humans = v.Characters;
        cm._light = Make<Light2D>("Light");
        cm._baloon = v.Balloon;
        CharacterClass visitor = VillagerPrefab.Class(v.Villager);
        visitor._balloonColor = "Blue";
        cm._character = new[] { visitor };
        cm._population = 100; // 1000 / 100: one raid every 10 s

        Host.Seconds(9.9f);
        Assert.Equal(0, v.Characters.childCount);
        Assert.False(cm.enabled);

        Host.Seconds(0.2f);
        Transform slavik = v.Characters.GetChild(0);
        // The visitor appears above the ground, hanging from the balloon.
        Assert.True(slavik.position.y > 44);
        GameObject balloon = GameObject.Find("Balloon");
        Assert.Equal("Blue", balloon.GetComponent<SpriteRenderer>().sprite.name);
        Transform body = slavik.GetComponent<Slavik>().bones[0].transform;
        // The rope point is the child of the body with the default object name.
        Transform ropePoint = body.Cast<Transform>().Single(t => t.name == "New Game Object");
        DistanceJoint2D joint = body.GetComponent<DistanceJoint2D>();
        Assert.Same(balloon.GetComponent<Rigidbody2D>(), joint.connectedBody);
        // The balloon drifts up at 0.5 per second.
        Assert.Equal(new Vector2(0, 0.5f), balloon.GetComponent<Rigidbody2D>().velocity);

        // Zero light counts as night, so the next raid brings an enemy, making two characters.
        cm._light.intensity = 0;
        Host.Seconds(10);
        Assert.Equal(2, v.Characters.childCount);
        Assert.Null(GameObject.Find("Balloon")); // its 10 s are over; the rope goes with it
        // Unity's == is true for a destroyed object; Assert.Null would fail because the C#
        // reference itself is not null.
        Assert.True(ropePoint == null);
    }
}
