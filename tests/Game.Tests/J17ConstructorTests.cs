using UnityEngine;
using Xunit;

public class J17ConstructorTests : HandScene
{
    /// <summary>Picks the piece at from with a click and sets it down with a click at to.</summary>
    private void Place(Vector2 from, Vector2 to)
    {
        Click(from);
        Host.SetMouse(to);
        Host.Frames(5);
        Click(to);
    }

    [Fact]
    public void WrenchModePlacesBlocksAndAWheelAndEscapeBuildsAShip()
    {
        Constructor.transform.position = new Vector2(10, 0);
        Constructor._xMax = 20;
        Constructor._yMax = 10;
        Use(Body("Wrench", new Vector2(0, 5)));
        GameObject first = Body("Plank", new Vector2(2, 8));
        GameObject second = Body("Plank", new Vector2(4, 8));
        GameObject wheel = Make("Wheel", typeof(CircleCollider2D), typeof(Rigidbody2D));
        wheel.transform.position = new Vector2(6, 8);
        first.tag = second.tag = "Block";

        Place(new Vector2(2, 8), new Vector2(12.2f, 3.1f));
        Place(new Vector2(4, 8), new Vector2(13.1f, 2.8f));
        Place(new Vector2(6, 8), new Vector2(12.6f, 3.2f));
        Assert.Equal(new Vector3(13.5f, 3.5f, 0), second.transform.position);
        Assert.Same(Constructor.transform, wheel.transform.parent);
        // A loose block whose rounded cell is a placed one is picked up, not lifted out of the lists.
        GameObject loose = Body("Plank", new Vector2(13.9f, 3.9f));
        loose.tag = "Block";
        Click(new Vector2(14.2f, 4.2f));

        Host.Tap(KeyCode.Escape);
        Ship ship = first.transform.parent.GetComponent<Ship>();
        Assert.Equal("Ship", ship.name);
        Assert.Same(second, ship.CheckBlock(1, 0));
        Assert.Same(first, ship.CheckBlock(0, 0));
        Assert.Null(first.GetComponent<Rigidbody2D>());
        Assert.Equal(3, ship.GetComponent<Rigidbody2D>().mass);
        Assert.Same(ship.GetComponent<Rigidbody2D>(), wheel.GetComponent<HingeJoint2D>().connectedBody);
        Assert.True(Cursor.enabled);
        Assert.Equal((null, RigidbodyType2D.Dynamic), (loose.transform.parent, loose.GetComponent<Rigidbody2D>().bodyType));

        // Pushed, the ship moves and carries its wheel along.
        Vector3 shipAt = ship.transform.position, wheelAt = wheel.transform.position;
        ship.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        Host.Frames(5);
        Assert.True(ship.transform.position == shipAt + new Vector3(0.3f, 0) && wheel.transform.position == wheelAt + new Vector3(0.3f, 0));
    }
}
