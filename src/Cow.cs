/*
 * Each frame eases the first five bones' rotation back toward zero at rate 15, which keeps the
 * body upright.
 */
using UnityEngine;

public class Cow : MonoBehaviour
{
    public Rigidbody2D _rb;
    public Rigidbody2D[] bones;

    // Update is called once per frame
    void Update()
    {
        // Exactly five entries are read, so bones must hold at least five.
        for (int i = 0; i < 5; i++)
        {
            ActivateMuscle(bones[i]);
        }
    }

    public void ActivateMuscle(Rigidbody2D bone)
    {
        bone.MoveRotation(Mathf.LerpAngle(bone.rotation, 0, 15 * Time.deltaTime));
    }
}
