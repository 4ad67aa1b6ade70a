/*
 * Every generateDelay seconds, spawns one copy of each of two duck prefabs at a random height.
 * DuckRight-tagged copies appear off the left edge and the others off the right edge.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GenerateDuck : MonoBehaviour
{
    public int generateDelay;
    public Rigidbody nextRightDuckGreen;
    public Rigidbody nextLefttDuckGreen;
    public Rigidbody[] ducks;

    public GenerateDuck () {}

    // Use this for initialization
    public virtual void  Start ()
    {
        // Replaces whatever ducks held from the inspector with the two named prefabs.
        ducks = new[]{nextRightDuckGreen, nextLefttDuckGreen};
        // The first call happens at once, then every generateDelay seconds. The string must match
        // the method name.
        InvokeRepeating("CreateDuck", 0, generateDelay);
    }

    // Update is called once per frame
    public virtual void  Update ()
    {
    }

    public virtual void  CreateDuck ()
    {
        for (var i = 0; i < ducks.Length; i++)
        {
            var duckPrefab = ducks[i];
            // Integer Random.Range excludes its maximum, so x is -18 to -16 here, 15 to 17 below,
            // and y is 1 to 8.
            if (duckPrefab.tag == "DuckRight")
                Instantiate(duckPrefab, new Vector3(UnityEngine.Random.Range(-18, -15),UnityEngine.Random.Range(1, 9), 5), Quaternion.identity);
            else
                Instantiate(duckPrefab, new Vector3(UnityEngine.Random.Range(15, 18),UnityEngine.Random.Range(1, 9), 5), Quaternion.identity);	
        }
    }

    public virtual void  Main ()
    {
    }
}
