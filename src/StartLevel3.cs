/*
 * Draws a button in the given skin, offset from the screen point of the world origin, which loads
 * scene 3.
 */
using UnityEngine;

public class StartLevel3 : MonoBehaviour
{
	public GUISkin theme;

	public void Start ()
	{

	}
	
	public void Update ()
	{

	}

	public void OnGUI ()
	{
		Vector3 origin = Camera.main.WorldToScreenPoint(Vector3.zero);
		
		GUI.skin = theme;
		
		if (GUI.Button(new Rect(origin.x - 40, origin.y + 200, 90, 20), "Start Level 3!")) {
			Application.LoadLevel(3);
		}
		
	}
}
