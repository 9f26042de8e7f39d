/*
 * Hammer mode works on a Land of ground blocks. A click takes out a tech block such as the pipe
 * but leaves dirt in place. A loose Fan can be carried and written into the freed cell, where it
 * joins the land, and the lever ends with _mode 4. Escape leaves the mode.
 */
using UnityEngine;
using Xunit;

public class J16HammerTests : HandScene
{
    [Fact]
    public void HammerTakesATechBlockOutAndWritesACarriedBlockIntoAFreeCell()
    {
        Ground(Land, "Dirt", 4, 0);
        GameObject pipe = Ground(Land, "Pipe", 3, 0);
        Lever lever = Ground(Land, "Lever", 2, 0).AddComponent<Lever>();
        // Turned three times by F (-90 each), held as a rotation that reads back 89.99999 degrees.
        lever.transform.localRotation = Quaternion.Euler(0, 0, -90) * Quaternion.Euler(0, 0, -90) * Quaternion.Euler(0, 0, -90);
        Land.enabled = true;
        GameObject hammer = Body("Hammer", new Vector2(0, 5));
        Use(hammer);
        Assert.True(Hammer.enabled);
        Assert.False(Cursor.enabled || hammer.activeSelf);

        // Clicking the pipe empties cell (3, 0), and the click on dirt at (4, 0) leaves that block
        // in its cell.
        Click(pipe.transform.position);
        Assert.True(pipe == null);
        Assert.Null(Land.CheckBlock(3, 0));
        Click(new Vector2(4.5f, 0.5f));
        Assert.NotNull(Land.CheckBlock(4, 0));

        GameObject fan = Body("Fan", new Vector2(6, 6));
        fan.tag = "Block";
        fan.AddComponent<Fan>().enabled = false;
        // The first click takes the fan; over 20 frames it follows the mouse at (3.2, 0.4) to the
        // centre (3.5, 0.5) of cell (3, 0).
        Click(new Vector2(6, 6));
        Host.SetMouse(new Vector2(3.2f, 0.4f));
        Host.Frames(20);
        Assert.True(Vector2.Distance(new Vector2(3.5f, 0.5f), fan.transform.position) < 0.01f);
        // The second click writes the fan into the freed cell: it loses its Rigidbody2D and takes
        // the land as parent, the Ground tag and layer 3.
        Click(new Vector2(3.2f, 0.4f));
        Assert.Same(fan, Land.CheckBlock(3, 0));
        Assert.Same(Land.transform, fan.transform.parent);
        Assert.Null(fan.GetComponent<Rigidbody2D>());
        Assert.Equal(("Ground", 3, 4), (fan.tag, fan.layer, lever._mode));

        Host.Tap(KeyCode.Escape);
        Assert.False(Hammer.enabled);
        Assert.True(Cursor.enabled && hammer.activeSelf);
    }
}
