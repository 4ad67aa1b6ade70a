/*
 * Moves a duck horizontally at a speed chosen from the loaded scene and swaps its material near
 * the far side. Once the duck leaves the screen it is counted as missed in TimeController and
 * destroyed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class DuckController : MonoBehaviour
{
    /// <summary>
    /// Static, so one value is shared by every duck. Update rewrites it each frame from the scene
    /// index.
    /// </summary>
    public static float speedSeconds;
    /// <summary>
    /// When true the duck moves toward +x, otherwise toward -x.
    /// </summary>
    public bool moveLeft;

    public Material leftMaterial;
    public Material rigthMaterial;

    public DuckController () {}

    // Use this for initialization
    public virtual void  Start ()
    {
    }

    // Update is called once per frame
    public virtual void  Update ()
    {
        // Scene 1 gives 3, scene 2 gives 5 and scene 3 gives 8 units per second. Any other scene
        // keeps the previous value.
        if (Application.loadedLevel == 1)
            speedSeconds = 3;
        else if(Application.loadedLevel == 2)
            speedSeconds = 5;
        else if (Application.loadedLevel == 3)
            speedSeconds = 8;

        if (moveLeft)
        {
            var pos = transform.position;
            pos.x = transform.position.x + speedSeconds * Time.deltaTime;
            transform.position = pos;
            // Past x = 9, a DuckRight duck switches to rigthMaterial. Past x = 16 any duck counts
            // as missed.
            if (gameObject.transform.position.x > 9 && gameObject.tag == "DuckRight")
            {
                gameObject.GetComponent<Renderer>().material = rigthMaterial;
            }
            if (gameObject.transform.position.x > 16)
            {
                TimeController.missedDucks++;
                Destroy(gameObject);
            }
        } else
        {
            var pos = transform.position;
            pos.x = transform.position.x - speedSeconds * Time.deltaTime;
            transform.position = pos;

            // Mirror of the +x branch: below -9 a DuckLeft duck takes leftMaterial, and below -16
            // the duck is missed.
            if (gameObject.transform.position.x < -9 && gameObject.tag == "DuckLeft")
            {
                gameObject.GetComponent<Renderer>().material = leftMaterial;
            }		
            if (gameObject.transform.position.x < -16)
            {
                TimeController.missedDucks++;
                Destroy(gameObject);
            }	
        }
    }

    /// <summary>
    /// Landing on the floor destroys the duck two seconds later. This only runs while this
    /// component still exists.
    /// </summary>
    public virtual void  OnCollisionEnter ( Collision collision )
    {
        if (collision.gameObject.tag == "Floor")
        {
            Destroy(gameObject, 2);
        }
    }

    public virtual void  Main ()
    {
    }
}
