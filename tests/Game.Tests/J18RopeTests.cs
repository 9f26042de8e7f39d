/*
 * Rope mode is entered by using a Rope coil. Two clicks then tie a DistanceJoint2D from the first
 * clicked body to the second, with each anchor at its click's offset from that body. Three cases
 * follow: a body with no Rigidbody2D ties through its parent's body; a second end with neither
 * body nor parent ties nothing; and a rope from a trap to a lever fires the trap once the lever
 * moves away.
 */
using UnityEngine;
using Xunit;

public class J18RopeTests : HandScene
{
    [Fact]
    public void TwoClicksTieARopeAndARopeToATrapFiresItWhenStretched()
    {
        GameObject coil = Body("Rope", new Vector2(0, 5));
        Use(coil);
        Assert.True(RopeMode.enabled);
        GameObject cart = Body("Cart", new Vector2(2, 2));
        GameObject crate = Body("Crate", new Vector2(6, 2));
        // Each click lies 0.2 inside its body, which gives the anchors (0.2, 0) and (-0.2, 0).
        Click(new Vector2(2.2f, 2));
        Click(new Vector2(5.8f, 2));
        DistanceJoint2D joint = cart.GetComponent<DistanceJoint2D>();
        Assert.Same(crate.GetComponent<Rigidbody2D>(), joint.connectedBody);
        Assert.True(joint.anchor == new Vector2(0.2f, 0) && joint.connectedAnchor == new Vector2(-0.2f, 0));
        Assert.False(RopeMode.enabled);
        Assert.True(Cursor.enabled && Quit1.activeSelf && !Quit2.activeSelf);
        // The coil is destroyed a frame after the rope is tied.
        Host.Frame();
        Assert.True(coil == null);

        // A first end without a body of its own (a wheel on a frame) ties through its parent's body.
        GameObject frame = Make("Frame", typeof(Rigidbody2D));
        frame.transform.position = new Vector2(2, 7);
        GameObject wheel = Make("Wheel", typeof(BoxCollider2D));
        wheel.transform.position = new Vector2(2, 8);
        wheel.transform.parent = frame.transform;
        GameObject post = Body("Post", new Vector2(6, 8));
        Use(Body("Rope", new Vector2(0, 5)));
        Click(new Vector2(2.2f, 8));
        Click(new Vector2(5.8f, 8));
        // The joint goes on the first end's body, where its anchor (the first click) lies.
        Assert.Same(post.GetComponent<Rigidbody2D>(), frame.GetComponent<DistanceJoint2D>().connectedBody);
        // The anchor is (0.2, 1) because the click at (2.2, 8) is taken from the frame at (2, 7),
        // not from the wheel.
        Assert.True(frame.GetComponent<DistanceJoint2D>().anchor == new Vector2(0.2f, 1));

        // A second end with neither a body nor a parent ties nothing; the mode closes and the anchors go.
        GameObject sign = Make("Sign", typeof(BoxCollider2D));
        sign.transform.position = new Vector2(6, 11);
        // The post's anchor children are counted first, so the test can check that the failed tie
        // leaves none behind.
        int anchors = post.transform.childCount;
        Use(Body("Rope", new Vector2(0, 5)));
        Click(post.transform.position);
        Click(sign.transform.position);
        Host.Frame();
        Assert.False(RopeMode.enabled);
        Assert.Equal((0, anchors), (sign.transform.childCount, post.transform.childCount));

        GameObject trap = Make("Trap", typeof(BoxCollider2D), typeof(Trap));
        trap.transform.position = new Vector2(10.5f, 0.5f);
        // The trap at (10.5, 0.5) is written into cell (10, 0).
        Land.WriteBlock(trap);
        GameObject door = Body("Door", new Vector2(14, 4));
        door.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        Lever lever = Make<Lever>("Lever");
        lever._rbObj = door.GetComponent<Rigidbody2D>();
        lever.gameObject.AddComponent<BoxCollider2D>();
        lever.transform.position = new Vector2(12, 0.5f);
        Use(Body("Rope", new Vector2(0, 5)));
        Click(new Vector2(10.5f, 0.5f));
        Click(new Vector2(12, 0.5f));
        Host.Frame();
        // One frame after tying, the trap is still there, because the rope is not yet stretched.
        Assert.True(trap != null);
        // Moving the lever one unit stretches the rope; the next frame the trap leaves its cell
        // and the lever's door becomes Dynamic.
        lever.transform.position = new Vector2(13, 0.5f);
        Host.Frame();
        Assert.True(trap == null);
        Assert.Null(Land.CheckBlock(10, 0));
        Assert.Equal(RigidbodyType2D.Dynamic, door.GetComponent<Rigidbody2D>().bodyType);
    }
}
