using UnityEngine;
using Xunit;

public class J11BodyStateTests : SceneTest
{
    [Fact]
    public void FallHurtsOnLandingLadderClimbsWalkJumpsAStepAndTurnsAtAWall()
    {
        VillageScene v = VillagerPrefab.Scene(-4, 4);
        Slavik s = VillagerPrefab.Spawn(v, 0, 10);
        s._rb.velocity = new Vector2(0, -15);
        Host.Frame();
        Assert.IsType<FallState>(s._SM.CurrentState);
        Assert.True(s._ragdoll);
        Host.Seconds(0.5f);
        Assert.Equal(85, s._hp); // landing at 15
        Assert.IsType<IdleState>(s._SM.CurrentState);
        Assert.False(s._ragdoll);

        // Muscles pull the bones to their angles, mirrored with the body.
        s._rb.velocity = Vector2.zero; // the landing's knock and spin die down
        s._rb.angularVelocity = 0;
        s._rb.rotation = 0;
        s.transform.position = new Vector2(0, 1.6f);
        s._arm1 = 30;
        s.Mirror(-1);
        Host.Seconds(1);
        Assert.Equal(-1, s.transform.localScale.x);
        Assert.InRange(s.bones[3].rotation, 329, 331);

        // A step ahead: the walk turns into a jump; the jump clip's event pushes up.
        s.Mirror(1);
        VillagerPrefab.Block("Dirt", 1, 1);
        s.SetAnimation(1);
        Assert.True(s._animator.GetBool("_walk"));
        Host.Frame();
        Assert.IsType<JumpState>(s._SM.CurrentState);
        Assert.Equal(1, s._rever);
        s.Jump(100);
        Assert.Equal(new Vector2(2, 14), s._rb.velocity);

        // A wall ahead (the step and a block on it): the walk turns round before the jump.
        s._rb.velocity = Vector2.zero;
        s.transform.position = new Vector2(0, 1.6f);
        VillagerPrefab.Block("Dirt", 1, 2);
        s.SetAnimation(1);
        Host.Frame();
        Assert.Equal(-1, s._rever);
        Assert.IsType<JumpState>(s._SM.CurrentState);

        // A ladder: idle turns to climbing (up, as _ladderType 1) and at the top a push carries it over.
        GameObject ladder = Make("Ladder", typeof(BoxCollider2D));
        ladder.layer = VillagerPrefab.LadderLayer;
        ladder.transform.position = new Vector2(0.2f, 2);
        ladder.transform.localScale = new Vector3(1, 2, 1);
        s._ladderType = 1;
        s.SetAnimation(0);
        Assert.IsType<LadderState>(s._SM.CurrentState);
        Host.Frame();
        Assert.Equal(3, s._rb.velocity.y);
        Host.Seconds(1);
        Assert.Equal(new Vector2(-10, 20), s._rb.velocity);
        Assert.IsType<FallState>(s._SM.CurrentState);
    }
}
