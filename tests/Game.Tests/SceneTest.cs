using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in engine keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: an empty scene, a fixed random seed and a fresh data folder; small
/// builders for the objects a scene would hold.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string Data;

    protected SceneTest()
    {
        Host.Clear();
        UnityEngine.Random.InitState(1);
        Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        Host.DataPath = Data;
    }

    public void Dispose()
    {
        Host.Clear();
        Directory.Delete(Data, true);
    }

    /// <summary>A new scene object with the given components, in the order given.</summary>
    protected static GameObject Make(string name, params Type[] components)
    {
        GameObject g = new GameObject(name);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    protected static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>A blank sprite; the save files and recipes match sprites by name.</summary>
    protected static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>A loose body with a box collider and a sprite, as an item prefab lies in a scene.</summary>
    protected static GameObject Body(string name, Vector2 at)
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D));
        g.GetComponent<SpriteRenderer>().sprite = Blank(name);
        g.transform.position = at;
        return g;
    }

    /// <summary>A bare villager tagged Slavik, with what Attack needs; its Start and Update stay off.</summary>
    protected static Slavik Villager(Vector2 at)
    {
        GameObject g = Body("Slavik", at);
        g.tag = "Slavik";
        g.AddComponent<AudioSource>();
        Slavik s = g.AddComponent<Slavik>();
        s.enabled = false;
        s._rb = g.GetComponent<Rigidbody2D>();
        return s;
    }

    /// <summary>The terrain as the scene holds it: "Terrain" at (0.5, 0.5), its TerrainGenerator off.</summary>
    protected static TerrainGenerator Terrain()
    {
        TerrainGenerator t = Make<TerrainGenerator>("Terrain");
        t.enabled = false;
        t.transform.position = new Vector2(0.5f, 0.5f);
        return t;
    }

    /// <summary>A ground block at a whole local cell under the terrain, on the ground layer 3.</summary>
    protected static GameObject Ground(TerrainGenerator terrain, string name, int x, int y)
    {
        GameObject g = Make(name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        g.GetComponent<SpriteRenderer>().sprite = Blank(name);
        g.tag = "Ground";
        g.layer = 3;
        g.transform.parent = terrain.transform;
        g.transform.localPosition = new Vector2(x, y);
        return g;
    }

    protected static Camera MainCamera()
    {
        Camera c = Make<Camera>("Main Camera");
        c.tag = "MainCamera";
        c.transform.position = new Vector3(0, 0, -10);
        return c;
    }
}
