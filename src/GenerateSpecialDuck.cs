/*
 * When instSpecialDelay is set, spawns a special duck five seconds after start and then every
 * generateSpecialDelay seconds, off the right edge at a random height.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GenerateSpecialDuck : MonoBehaviour
{
    public bool instSpecialDelay;
    public int generateSpecialDelay;
    public Rigidbody nextSpecialDuck;

    public GenerateSpecialDuck () {}

    // Use this for initialization
    public virtual void  Start ()
    {
        if (instSpecialDelay){
            InvokeRepeating("CreateSpecialDuck", 5, generateSpecialDelay);
        }
    }

    // Update is called once per frame
    public virtual void  Update ()
    {
    }

    public virtual void  CreateSpecialDuck ()
    {
        // Integer Range excludes the maximum: x is 15, 16 or 17 and y is 1 to 4, at depth 5.
        Instantiate(nextSpecialDuck, new Vector3(UnityEngine.Random.Range(15, 18),UnityEngine.Random.Range(1, 5), 5), Quaternion.identity);
    }

    public virtual void  Main ()
    {
    }
}
