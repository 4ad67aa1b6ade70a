/*
 * Charges a shot while Space is held and, on release, spawns a copy of the sphere prefab pushed
 * with a force that grows with the charge time. OnGUI shows the current charge.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CannonShootingController : MonoBehaviour
{
    public Rigidbody sphere;
    private float amountOfForce;

    public CannonShootingController () {}

    // Use this for initialization
    public virtual void  Start ()
    {
    }

    // Update is called once per frame
    public virtual void  Update ()
    {
        if (Input.GetKey(KeyCode.Space))
        {
            // The charge stops growing once it reaches 0.6. It can end slightly above 0.6 because
            // one frame's deltaTime is added after the check.
            if (amountOfForce < 0.6f)
            {
                amountOfForce += Time.deltaTime;    
            }
        }else if (Input.GetKeyUp(KeyCode.Space))
        {
            // Spawned at the cannon's x and y but at z = 5, the same depth the duck spawners use.
            var sphereInstance = Instantiate(sphere, new Vector3(transform.position.x, transform.position.y, 5), transform.rotation);
            // Force is (charge + 0.3) × 10000 along the ball's local up. A tap gives about 3000
            // and a full charge about 9000.
            sphereInstance.AddRelativeForce(Vector3.up * (amountOfForce + 0.3f) * 10000);
        } else
        {
            // Reached only when Space is neither held nor just released, so the release frame
            // still reads the accumulated charge.
            amountOfForce = 0;
        }
    }

    public virtual void  OnGUI ()
    {
        GUI.color = Color.black;
        GUI.Label(new Rect(480, 8, 200, 50), "Bullet Force: " + this.amountOfForce);
    }

    public virtual void  Main ()
    {
    }
}
