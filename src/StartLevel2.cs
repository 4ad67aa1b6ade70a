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
		Vector3 playerPosition;
		playerPosition = Camera.main.WorldToScreenPoint(new Vector3 (0, 0, 0)); 
		Vector3 playerPosition2;
		playerPosition2 = Camera.main.WorldToScreenPoint(new Vector3 (0, 0, 0)); 
		
		GUI.skin = theme;
		
		if (GUI.Button(new Rect(playerPosition.x - 40, playerPosition2.y + 200, 90, 20), "Start Level 2!")) {
			Application.LoadLevel(2);
		}
		
	}
}
