/*
 * When something with a Rigidbody2D hits this object faster than 10, it frees a held balloon. The
 * balloon is unparented and shown, and the ejector destroys itself; Activation can also be called
 * directly.
 */
using UnityEngine;

public class BalloonEjector : MonoBehaviour
{
    private LineRenderer _line;
    public Rigidbody2D _rb;

    public GameObject _balloon;
    public Material _material;

    public GameObject _point;
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (_rb.velocity.magnitude > 10 && other.GetComponent<Rigidbody2D>())
        {
            Activation();
        }
    }
    public void Activation()
    {
        _balloon.transform.parent = null;
        _balloon.SetActive(true);
        Destroy(gameObject);
    }
}
