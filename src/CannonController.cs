/*
 * Moves the cannon sideways from the Horizontal input axis at 30 units per second times the axis
 * value, and wraps it to the opposite edge once it passes x = -13.3 or x = 13.3.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CannonController : MonoBehaviour
{
    public CannonController () {}

    // Use this for initialization
    public virtual void  Start ()
    {
    }

    // Update is called once per frame
    public virtual void  Update ()
    {
        // Example: at x = -13.5 the first check sets x to 13.3. The second check then sees 13.3,
        // which is not greater than 13.3, so it translates normally.
        if (gameObject.transform.position.x < -13.3f)
        {
            var pos = transform.position;
            pos.x = 13.3f;
            transform.position = pos;
        } else
        {
            transform.Translate(Vector3.right * 30 * Time.deltaTime * Input.GetAxis("Horizontal"));
        }
        if (gameObject.transform.position.x > 13.3f)
        {
            var pos = transform.position;
            pos.x = -13.3f;
            transform.position = pos;
        } else
        {
            transform.Translate(Vector3.right * 30 * Time.deltaTime * Input.GetAxis("Horizontal"));
        }
    }

    public virtual void  Main ()
    {
    }
}
