/*
 * Spins its object around one chosen local axis at speed degrees per second, one step each
 * FixedUpdate, and records whether a camera can see its renderer.
 */
using UnityEngine;

public class Plateau : MonoBehaviour
{
    private bool visible;

    public enum Axis
    {
        X,
        Y,
        Z
    }

    public Axis axis;

    public float speed = 10f;

    void FixedUpdate()
    {
        if (axis == Axis.Z)
        {
            // In FixedUpdate, Time.deltaTime returns the fixed step. With speed 10 and a 0.02 s
            // step, each call turns the object 0.2 degrees.
            transform.Rotate(Vector3.forward, speed * Time.deltaTime);
        }

        if (axis == Axis.X)
        {
            transform.Rotate(Vector3.right, speed * Time.deltaTime);
        }

        if (axis == Axis.Y)
        {
            transform.Rotate(Vector3.up, speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Unity calls these two methods when a renderer on this object enters or leaves any camera's
    /// view.
    /// </summary>
    void OnBecameVisible()
    {
        visible = true;
    }

    void OnBecameInvisible()
    {
        visible = false;
    }
}
