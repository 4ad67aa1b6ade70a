/*
 * Draws a button in the given skin, offset from the screen point of the world origin, which loads
 * scene 2.
 */
using UnityEngine;

public class StartLevel2 : MonoBehaviour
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
		
		if (GUI.Button(new Rect(origin.x - 40, origin.y + 200, 90, 20), "Start Level 2!")) {
			Application.LoadLevel(2);
		}
		
	}
}
