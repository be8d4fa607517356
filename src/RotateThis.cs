/*
 * Turns the object about its own z axis, ten degrees per second.
 */
using UnityEngine;

public class RotateThis : GameClass
{
    void Update()
    {
        transform.RotateAround(transform.position, Vector3.forward, Time.deltaTime * 10);
    }
}
