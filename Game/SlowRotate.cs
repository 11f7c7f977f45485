/*
 * Turns its object slowly, by speed degrees per second about each axis, while enabled.
 */
using UnityEngine;

public class SlowRotate : MonoBehaviour
{
    public Vector3 speed = new Vector3(0f, 0f, 15f);

    private void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
