/*
 * Holds one arrow at a time, and a null _arrow means the bow is empty. LoadArrow strips the
 * arrow's body, parents it to the bow and shows the loaded sprite. Activation fires it by
 * restoring its colliders, adding a new body and pushing it along the bow's facing. The sprite
 * array needs the empty image at index 0 and the loaded one at index 1.
 */
using UnityEngine;

public class Bow : MonoBehaviour
{
    private GameObject _arrow;
    public Sprite[] _tex;

    public void LoadArrow(GameObject _arr)
    {
        // A second arrow is ignored while one is already loaded.
        if (!_arrow)
        {
            _arrow = _arr;
            Destroy(_arrow.GetComponent<Rigidbody2D>());
            _arrow.GetComponent<PolygonCollider2D>().enabled = false;  
            _arrow.transform.parent = transform; 
            _arrow.transform.position = transform.position; 
            _arrow.transform.rotation = transform.rotation; 
            GetComponent<SpriteRenderer>().sprite = _tex[1];
        }
    }
    public void Activation() {
        if(_arrow != null) {
            _arrow.GetComponent<PolygonCollider2D>().enabled = true;
            _arrow.GetComponent<CircleCollider2D>().enabled = true;
            _arrow.transform.parent = null;
            _arrow.AddComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
            _arrow.GetComponent<Rigidbody2D>().mass = 0.25f;
            // A force of 300 is applied along the bow angle plus 45 degrees. For example, a bow at
            // z=0 shoots up and to the right at 45 degrees.
            _arrow.GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Cos(Mathf.Deg2Rad * (transform.localEulerAngles.z + 45)) * 300, Mathf.Sin(Mathf.Deg2Rad * (transform.localEulerAngles.z + 45)) * 300));
            // Arrow needs a reference to the new body because the old one was destroyed when
            // loading. Enabling Arrow turns on its steering and its hit check.
            _arrow.GetComponent<Arrow>()._rb = _arrow.GetComponent<Rigidbody2D>();
            _arrow.GetComponent<Arrow>().enabled = true;
            _arrow = null;
            GetComponent<SpriteRenderer>().sprite = _tex[0];
        }
    }
}
