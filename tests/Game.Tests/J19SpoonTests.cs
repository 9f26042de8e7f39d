/*
 * Spoon mode is checked: a click picks up an Item, which follows the mouse to (7.2, 3.1) over 20
 * frames. A second click over a Part makes the item its child, stripped of its Rigidbody2D and
 * PolygonCollider2D, and Escape leaves the mode.
 */
using UnityEngine;
using Xunit;

public class J19SpoonTests : HandScene
{
    [Fact]
    public void SpoonCarriesAnItemAndFixesItUnderAPart()
    {
        GameObject spoon = Body("Spoon", new Vector2(0, 5));
        Use(spoon);
        Assert.True(Spoon.enabled);
        GameObject eye = Item("Eye", new Vector2(3, 3));
        GameObject head = Make("Head", typeof(BoxCollider2D));
        head.tag = "Part";
        head.transform.position = new Vector2(7, 3);

        Click(new Vector2(3, 3));
        Host.SetMouse(new Vector2(7.2f, 3.1f));
        Host.Frames(20);
        Assert.True(Vector2.Distance(eye.transform.position, new Vector2(7.2f, 3.1f)) < 0.01f);
        Click(new Vector2(7.2f, 3.1f));
        Assert.Same(head.transform, eye.transform.parent);
        Assert.Null(eye.GetComponent<Rigidbody2D>());
        Assert.Null(eye.GetComponent<PolygonCollider2D>());

        Host.Tap(KeyCode.Escape);
        Assert.False(Spoon.enabled);
        Assert.True(Cursor.enabled && spoon.activeSelf);
    }
}
