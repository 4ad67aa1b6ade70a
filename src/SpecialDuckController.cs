/*
 * Moves a duck left each frame at a speed set by the loaded scene, switches its material past x =
 * -9, and past x = -16 adds one to TimeController.missedDucks and destroys it.
 */
using UnityEngine;

public class SpecialDuckController : MonoBehaviour
{

	/// <summary>
	/// Static, so every duck shares it, and it keeps its last value in scenes where Update sets
	/// nothing.
	/// </summary>
	public static float speedSeconds = 0;
	
	// A material to set your duck to when it is further into the play area
	public Material specialMaterial;
	
	public void Start ()
	{

	}
	
	public void Update ()
	{
		if (Application.loadedLevel == 2) {	
			speedSeconds = 6;
		} 
		else if (Application.loadedLevel == 3) {
			speedSeconds = 10;
		}		
			
		Vector3 position = transform.position;
		// At 6 units per second and 60 fps, x drops by 0.1 per frame.
		position.x -=  speedSeconds * Time.deltaTime;
		transform.position = position;
			
		if (gameObject.transform.position.x < -9) gameObject.GetComponent<Renderer>().material = specialMaterial;
		if (gameObject.transform.position.x < -16)	{
			TimeController.missedDucks += 1;
			Destroy(gameObject);
		}

	}

	public void OnCollisionEnter (Collision collision)
	{
		// A duck that lands on the floor is removed two seconds later and is not counted as
		// missed.
		if (collision.gameObject.tag == "Floor") Destroy(gameObject, 2);
	}

	
	

}
