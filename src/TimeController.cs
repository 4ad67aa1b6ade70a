/*
 * Counts down each level's timer, shows the shared duck tallies and loads an end scene when time
 * runs out, three ducks are missed or no ducks are left. Start resets duckCounter and missedDucks
 * in every scene, but resets DucksKilled only in scene 1, so it carries through scenes 2 and 3.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
	/// <summary>
	/// Starts from its Inspector value and falls by the elapsed frame time.
	/// </summary>
	public float runtimeInSeconds;
	
	public static int duckCounter;
	
	public static int missedDucks;

	public static int DucksKilled;
	
	public int secondsLeft;
	
	public void Start ()
	{
		
		duckCounter = 10;
		missedDucks = 0;
		if (Application.loadedLevel == 1) {
			DucksKilled = 0;
		}
		
	}
	
	public void Update ()
	{
	
		runtimeInSeconds -= 1 * Time.deltaTime;
		// The cast truncates, so 4.7 seconds shows as 4.
		secondsLeft = (int)runtimeInSeconds;
		
		// if Timer runs out and duckCounter is bigger/equal then 3 
		if (!(runtimeInSeconds > 0) && duckCounter >= 3 && Application.loadedLevel == 1) Application.LoadLevel(4);
		else if (!(runtimeInSeconds > 0) && duckCounter >= 3 && Application.loadedLevel == 2) Application.LoadLevel(4);
		else if (!(runtimeInSeconds > 0) && duckCounter >= 3 && Application.loadedLevel == 3) Application.LoadLevel(4);
		
		// if timer runs out and duckCounter is lower then 3 
		if (!(runtimeInSeconds > 0) && duckCounter <= 2) {
			// Sets the time scale back to normal before loading the next scene, because a scene
			// load leaves it as it is.
			Time.timeScale = 1;
			// Scene 1 leads to 6, scene 2 to 7 and scene 3 to 5.
			if (Application.loadedLevel == 1) Application.LoadLevel(6);
			else if (Application.loadedLevel == 2) Application.LoadLevel(7);
			else if (Application.loadedLevel == 3) Application.LoadLevel(5);
	
			
		}	
		
		// The else branches belong to the inner if, so they run only after three misses, and each
		// one loads scene 4.
		if (missedDucks >= 3) if (Application.loadedLevel == 1) Application.LoadLevel(4);
		else if (Application.loadedLevel == 2) Application.LoadLevel(4);
		else if (Application.loadedLevel == 3) Application.LoadLevel(4);
		
		// if player destroys all ducks / reaches 0 
		if (duckCounter <= 0) {
			Time.timeScale = 1;
			if (Application.loadedLevel == 1) Application.LoadLevel(6);
			else if (Application.loadedLevel == 2) Application.LoadLevel(7);
			else if (Application.loadedLevel == 3) Application.LoadLevel(5);
			
			
		}
			
	}
	
	public void OnGUI ()
	{
		// show time, missed ducks and ducks left to hit 
		GUI.color = Color.black;
		GUI.Label(new Rect(40, 8, 200, 50), "Time Passed: " + secondsLeft);
		GUI.Label(new Rect(180, 8, 200, 50), "Missed Ducks: " + missedDucks);
		GUI.Label(new Rect(330, 8, 200, 50), "Ducks to Hit: " + duckCounter);
	}
}
