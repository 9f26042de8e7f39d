/*
 * Each frame sets the first two wings' local z rotation to _angle times that wing's factor; _angle
 * 30 with factors 1 and -1 gives +30° and -30°.
 */
using UnityEngine;

public class wings : MonoBehaviour
{
    public Transform[] _wings;
    public float[] wingAngles;
    public float _angle;
    // Update is called once per frame
    void Update()
    {
        Fly();
    }

    public void Fly()
    {
        for(int i=0;i<2;i++)
            _wings[i].localRotation = Quaternion.Euler(0,0,_angle*wingAngles[i]);
    }
}
