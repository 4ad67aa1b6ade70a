using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[Serializable]
public class WonAllGameController : MonoBehaviour
{
       public GUISkin theme;
       static public int oldScore;
       static public PlayerPrefsX prefsX;
       static public List<int> playerScore = new List<int>();
       static public List<string> playerNicknames = new List<string>();
       static public int counter;
       static public UnityScript.Lang.Array playerScores = new UnityScript.Lang.Array();
       static public Hashtable sortingPlayers = new Hashtable();
     public virtual void Start()
    {
    	// These statics outlive scene reloads, so they are cleared here; otherwise a replay would
    	// add to the previous round's lists and keys.
    	playerScore = new List<int>();
    	playerNicknames = new List<string>();
    	playerScores = new UnityScript.Lang.Array();
    	sortingPlayers = new Hashtable();
    	counter = 0;
    	oldScore = 0;
        prefsX = gameObject.GetComponent("PlayerPrefsX") as PlayerPrefsX;
    	// This leaves oldScore as the last stored score for this user, or 0 if none is stored.
    	foreach (int score in PlayerPrefsX.GetIntArray(MainMenuController.userName))
    	{
    		oldScore = score;
    	}
    	// The score is ten points per duck, so 7 ducks gives 70. It is saved only when it beats
    	// oldScore.
    	if (oldScore < (TimeController.DucksKilled * 10))
    	{
    		//	If playerNick name already exists - don't add it to playerNicknames list.
    		bool doesPlayerNameExists = false; 
    		//	We get old stored playerNick names, and the actual playerNick name needs to be added to playerNicknames list.
    		if (PlayerPrefs.HasKey("allPlayers"))
    		{
    			// All existing names are copied so the rewritten array keeps every player, and the
    			// current name is added only once.
    			foreach (string oldPlayerNickname in PlayerPrefsX.GetStringArray("allPlayers"))
    			{
    				//	This if check if the current playerNickname is already stored in PlayerPrefsX.
    				if (MainMenuController.userName == oldPlayerNickname) {doesPlayerNameExists = true;}
    				playerNicknames.Add(oldPlayerNickname);
    			}
    			//	If playerNick name doesn't exist, add it.
    			if(!doesPlayerNameExists) 
    			{
    				playerNicknames.Add(MainMenuController.userName);
    			}
    			//	We add our new score
    			playerScore.Add(TimeController.DucksKilled * 10);
    			//	And store all our added Scores.
    			PlayerPrefsX.SetIntArray(MainMenuController.userName, playerScore.ToArray());
    			PlayerPrefsX.SetStringArray("allPlayers", playerNicknames.ToArray());
    		}
    		//	If we have no playerPrefs, we set our variable playerScore[] and playerNicknames[]
    		else 
    		{
    			// Both branches write a one-element score array, replacing this user's earlier
    			// entries.
    			playerScore.Add(TimeController.DucksKilled * 10);//	This add our scores.
    			PlayerPrefsX.SetIntArray(MainMenuController.userName, playerScore.ToArray());
    			playerNicknames.Add(MainMenuController.userName);	//	This add all our playerNick names.
    			PlayerPrefsX.SetStringArray("allPlayers", playerNicknames.ToArray());//	We store all our playerNick names so we can look up with our playerPrefs, and add our scores in fixed spot.
    		}
    	}
    
        //	Get's all the high scores, and place it in playerScores.
        GetHighScores(); 
     }

     public virtual void Update()
     {
     }

     public virtual void OnGUI()
     {
        // All rectangles are placed relative to the screen position of the world origin.
        float x = Camera.main.WorldToScreenPoint(Vector3.zero).x;
        float y = Camera.main.WorldToScreenPoint(Vector3.zero).y;
    	GUI.skin = theme;
    	//	If playerprefs are added, then do updating the variables.
    	if (playerScores.length > 0)
    	{
    		// Scores are sorted ascending and row v is drawn at y - (v + 1) * 20 + 140. So v = 0
    		// lands at y + 120 and higher scores are drawn above it.
    		for (int v = playerScores.length - 1; 	v>= 0; 	v--)
    		{
    		    //	Set our high scores, sorted by highest First/Top.
    		    //	It takes both playerNickname and his score.
    			GUI.TextField (new Rect(x -150, y - (v + 1) * 20 + 140, 300, 20), "Nickname: " + sortingPlayers[v] + "    Score: " +  playerScores[v]);
    		}
    	}
    	//	No playerprefs, no high scores.
    	else 
    	{
    		GUI.TextField (new Rect(x -150, y + 170, 300, 20), "No Scores added yet!");
    	}
    	GUI.Label (new Rect(x -150, y+180, 300, 35), "You Won! Your Score was: " + (TimeController.DucksKilled * 10));
    	//	Restart game scene!
    	if (GUI.Button (new Rect(x-90, y + 220,80,20), "Play Again!")) 
    	{
    		Application.LoadLevel(1);
    	}
    	//	We quit game.
    	if (GUI.Button (new Rect(x+10, y + 220,80,20), "Quit Game!"))
    	{
    		Application.Quit();
    	}
    
     }

     /// <summary>
     /// This only appends to playerScores and sortingPlayers, so callers must empty them first.
     /// </summary>
     static public void GetHighScores()
     {
        //	We take the saved playerPrefs
    	foreach (string nickname in PlayerPrefsX.GetStringArray("allPlayers"))
    	{
    		//	Get all the player scores that was saved and store it in the array - playerScores[]
    		foreach (int points in PlayerPrefsX.GetIntArray(nickname))
    		{
    		 	playerScores.Add(points);
    		}
    	}
    	playerScores.Sort();//	We sort our scores from lowest to highest.
    	//	We match each sorted score with the nickname it belongs to.
    	foreach (object highScore in playerScores)
    	{
    		//	We take the saved playerPrefs
    		foreach (string nickname in PlayerPrefsX.GetStringArray("allPlayers"))
    		{
    			//	Look through all the player scores that were saved.
    			foreach (int points in PlayerPrefsX.GetIntArray(nickname))
    			{
    				// Each nickname is keyed once, at the position of its lowest matching score.
    				if (object.Equals(points, highScore) && !sortingPlayers.ContainsValue(nickname))
    				{
    					sortingPlayers.Add(counter, nickname);
    					counter++;
    				}
    			}
    		}
    	}
     }
}
