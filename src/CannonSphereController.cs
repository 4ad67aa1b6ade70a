/*
 * Drives a fired ball. Each physics step it adds a constant downward pull. It destroys the ball
 * once it leaves the vertical band or hits the floor or cannon. On hitting a duck it turns the
 * duck into a falling body, updates the shared counters in TimeController, and for the special
 * duck launches six more balls from the duck's position.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CannonSphereController : MonoBehaviour
{
    /// <summary>
    /// Magnitude of the extra downward force added every FixedUpdate.
    /// </summary>
    public int strength;
    /// <summary>
    /// Index 0 is used for special and DuckLeft ducks and index 1 for DuckRight ducks, so two
    /// entries are needed.
    /// </summary>
    public Material [] rotationMaterial;
    /// <summary>
    /// Prefab spawned six times when a special duck is hit.
    /// </summary>
    public Rigidbody bullet;

    public CannonSphereController () {}

    // Use this for initialization
    public virtual void  Start ()
    {	
    }

    public virtual void  Update ()
    {
        // The ball is kept while -10 <= y <= 11. For example, y = 11.5 fails the second test and
        // the ball is destroyed.
        if (!(transform.position.y < -10) && transform.position.y <= 11)
        {
            return;
        }
        Destroy(gameObject);
    }

    public virtual void  OnCollisionEnter ( Collision collision )
    {
        // Destroy is deferred to the end of the frame, so the rest of this handler still runs
        // after the ball's own Destroy.
        if (collision.gameObject.tag == "DuckLeft" || collision.gameObject.tag == "DuckRight" || collision.gameObject.tag == "SpecialDuck")
        {
            // Destroy the ball first
            Destroy(gameObject);

            if (collision.gameObject.tag == "DuckLeft" || collision.gameObject.tag == "DuckRight")
            {
                // This field is static, so the speed becomes 0 for every DuckController. In levels
                // 1 to 3 the next DuckController Update sets it again.
                DuckController.speedSeconds = 0;
                // Removing the controller stops this duck's scripted movement, its edge checks and
                // its own floor handling.
                Destroy(collision.gameObject.GetComponent("DuckController"));
            }
            else if ( collision.gameObject.tag == "SpecialDuck")
            {
                SpecialDuckController.speedSeconds = 0;
                Destroy(collision.gameObject.GetComponent("SpecialDuckController"));
            }
            if (collision.gameObject.tag == "SpecialDuck")
            {
                collision.gameObject.GetComponent<Renderer>().material = rotationMaterial[0];
                // Six copies start at the duck's x and y at depth 5 with this ball's rotation,
                // each pushed along local (1,1,1) × 2000.
                for (int i = 0; i < 6; i++)
                {
                    var bulletInstance = Instantiate(bullet, new Vector3(collision.gameObject.transform.position.x,collision.gameObject.transform.position.y,5), transform.rotation);
                    bulletInstance.AddRelativeForce(Vector3.one * 0.2f * 10000);
                }
            }else if (collision.gameObject.tag == "DuckLeft")
            {
                collision.gameObject.GetComponent<Renderer>().material = rotationMaterial[0];
            }
            else
            {
                collision.gameObject.GetComponent<Renderer>().material = rotationMaterial[1];   
            }
            // The hit duck now falls under gravity with mass 10000 and drag 2.5.
            collision.gameObject.GetComponent<Rigidbody>().useGravity = true;
            collision.gameObject.GetComponent<Rigidbody>().mass = 10000;
            collision.gameObject.GetComponent<Rigidbody>().drag = 2.5f;
            var duckPosition = collision.gameObject.transform.position;
            // Moves the duck off the z = 5 plane where ducks and balls are spawned.
            duckPosition.z = 2;
            collision.gameObject.transform.position = duckPosition;
            // Clearing the tag makes later balls that touch the falling duck skip this branch, so
            // one duck is counted once.
            collision.gameObject.tag = "Untagged";
            Destroy(collision.gameObject, 5.5f);
            // Shared counters: one fewer live duck and one more kill. The lost-game screen scores
            // kills at ten points each.
            TimeController.duckCounter--;
            TimeController.DucksKilled++;
        }
        if (collision.gameObject.tag == "Floor")
        {
            Destroy(gameObject);
        }
        if (collision.gameObject.tag == "Cannon")
        {
            Destroy(gameObject);
        }
    }

    public virtual void  FixedUpdate ()
    {
        // Applied every physics step, so it acts as a steady extra acceleration of strength
        // divided by mass.
        GetComponent<Rigidbody>().AddForce(new Vector3(0, -strength, 0));
    }

    public virtual void  SpecialDuckShooting ()
    {
    }

    public virtual void  Main ()
    {
    }
}
