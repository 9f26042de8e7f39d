/*
 * One test of the hand's Hook: a click hooks the body under it, the body then follows the mouse by
 * taking the hook's velocity, cheat keys act on the held crate, and mouse up lets go.
 */
using UnityEngine;
using Xunit;

public class J14HandTests : HandScene
{
    [Fact]
    public void ClickHooksTheBodyWhichFollowsTheMouseAndIsLetGoOnMouseUp()
    {
        GameObject crate = Body("Crate", new Vector2(2, 3));
        Rigidbody2D body = crate.GetComponent<Rigidbody2D>();
        Click(new Vector2(2, 3));
        Assert.Same(crate, Hook.keepBlock);
        Assert.Same(body, Hook._fg.connectedBody);

        Host.SetMouse(new Vector2(3, 3.5f));
        Host.Frames(5);
        // The hook's velocity is read one frame before the body's, so the body carries it one
        // frame behind.
        Vector2 hookVelocity = Hook.rb.velocity;
        Host.Frame();
        Assert.Equal(hookVelocity, body.velocity);
        Assert.True(crate.transform.position.x > 2.8f && crate.transform.position.y > 3.3f);

        // With _cheat set, the test expects held T to leave hook and crate at 15 degrees with
        // rotation frozen, and the taps to add a Price and lay a copy without Crafting at (3,
        // 2.5).
        Hook._cheat = true;
        Host.Tap(KeyCode.K);
        Host.Tap(KeyCode.E);
        Host.PressKey(KeyCode.T);
        Host.Frames(3);
        Host.ReleaseKey(KeyCode.T);
        Host.Frame();
        Assert.Equal(15, Hook.transform.eulerAngles.z, 3);
        Assert.Equal(15, crate.transform.eulerAngles.z, 3);
        Assert.True(Hook.rb.freezeRotation);
        Assert.NotNull(crate.GetComponent<Price>());
        Collider2D copy = Physics2D.OverlapCircleAll(new Vector2(3, 2.5f), 0.1f)[0];
        Assert.Equal("Crate", copy.name);
        Assert.NotSame(crate, copy.gameObject);
        Assert.Null(copy.GetComponent<Crafting>());

        Host.ReleaseMouse();
        Host.Frame();
        Assert.Null(Hook._fg.connectedBody);
        Assert.False(Hook.enabled);
        Assert.Null(crate.GetComponent<Crafting>());
        Assert.False(Hook.rb.freezeRotation);
    }
}
