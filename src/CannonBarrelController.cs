using UnityEngine;

[System.Serializable]
public class CannonBarrelController : MonoBehaviour
{
    public CannonBarrelController () {}

    // Use this for initialization
    public virtual void  Start ()
    {
    }

    // Update is called once per frame
    public virtual void  Update ()
    {
    }

    public virtual void  FixedUpdate ()
    {
        // Rotates about z at up to 30 degrees per second, and the sign of the vertical axis sets
        // the direction.
        transform.Rotate(Vector3.forward * 30 * Time.deltaTime * Input.GetAxis("Vertical"));
    }

    public virtual void  OnGUI ()
    {
    }

    public virtual void  Main ()
    {
    }
}
