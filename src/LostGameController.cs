/*
 * Runs the lost-game screen. Start compares this round's score (ten points per duck killed) with
 * the player's stored score. When the round is higher, it saves the score and the player name
 * through PlayerPrefsX, then builds a sorted table of all saved scores. OnGUI draws that table,
 * the round's score, and buttons to replay scene 1 or quit. The statics are reset in Start before
 * GetHighScores appends to them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class LostGameController : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin theme;
    public static List<int> playerScore = new List<int>();
    public static List<string> playerNicknames = new List<string>();
    /// <summary>
    /// Every saved score of every player, sorted ascending by GetHighScores.
    /// </summary>
    public static Array playerScores = new Array();
    /// <summary>
    /// Maps a display index to a nickname. GetHighScores adds each name at most once.
    /// </summary>
    public static Hashtable sortingPlayers = new Hashtable();
    public static int oldScore;
    public static PlayerPrefsX prefsX;
    /// <summary>
    /// Next free key in sortingPlayers.
    /// </summary>
    public static int counter;

    public LostGameController () {}

    // Use this for initialization
    public virtual void  Start ()
    {
        playerScore = new List<int>();
        playerNicknames = new List<string>();
        playerScores = new Array();
        sortingPlayers = new Hashtable();
        counter = 0;
        oldScore = 0;
        prefsX = (PlayerPrefsX)gameObject.GetComponent("PlayerPrefsX");
        int[] scores = PlayerPrefsX.GetIntArray(MainMenuController.userName);
        // Leaves oldScore as the last element of the stored array, or 0 when the array is empty.
        for (int i = 0; i < scores.Length; i++)
        {
            oldScore = scores[i];
        }
        // For example, 7 kills give 70, which is saved only if the stored value is below 70.
        if (oldScore < TimeController.DucksKilled * 10)
        {
            bool containsUser = false;
            if (UnityEngine.PlayerPrefs.HasKey("allPlayers"))
            {
                // Load current players
                string[] nicknames = PlayerPrefsX.GetStringArray("allPlayers");
                // Rebuilds the name list, adding the current user only if absent so the name
                // appears once.
                for (int j = 0; j < nicknames.Length; j++)
                {
                    var nickname = nicknames[j];
                    if (MainMenuController.userName == nickname)
                        containsUser = true;
                    playerNicknames.Add(nickname);
                }
                if (!containsUser)
                    playerNicknames.Add(MainMenuController.userName);
                // playerScore was just cleared in Start, so the user's stored array is replaced by
                // a single entry holding the new score.
                playerScore.Add(TimeController.DucksKilled * 10);
                PlayerPrefsX.SetIntArray(MainMenuController.userName, playerScore.ToArray());
                PlayerPrefsX.SetStringArray("allPlayers", playerNicknames.ToArray());
            } else
            {
                // No player list exists yet, so this user becomes its first entry.
                playerScore.Add(TimeController.DucksKilled * 10);
                PlayerPrefsX.SetIntArray(MainMenuController.userName, playerScore.ToArray());
                playerNicknames.Add(MainMenuController.userName);
                PlayerPrefsX.SetStringArray("allPlayers", playerNicknames.ToArray());
            }
        }
        GetHighScores();
    }
	
    // Update is called once per frame
    public virtual void  Update ()
    {
    }

    public virtual void  OnGUI ()
    {
        // The screen position of the world origin anchors the whole layout.
        var x = UnityEngine.Camera.main.WorldToScreenPoint(UnityEngine.Vector3.zero).x;
        var y = UnityEngine.Camera.main.WorldToScreenPoint(UnityEngine.Vector3.zero).y;
        UnityEngine.GUI.skin = theme;

        if (playerScores.length > 0)
        {
            // Row i is drawn at y - 20(i+1) + 140, so higher indexes, which hold larger scores
            // after the ascending sort, get smaller y values.
            for (int i = playerScores.length - 1; i >= 0; i--)
            {
                // The name and score at one index are paired by position only. A missing index
                // returns null from the Hashtable, which prints as empty.
                UnityEngine.GUI.TextField(new UnityEngine.Rect(x - 150, y- (i+1) * 20 + 140, 300, 20), "Nickname: " + sortingPlayers[i] + "    Score: " + playerScores[i]);
            }
        } else
        {
            UnityEngine.GUI.TextField(new UnityEngine.Rect(x - 150, y + 170, 300, 20), "No Scores added yet!");
        }
        UnityEngine.GUI.Label(new UnityEngine.Rect(x - 150, y + 180, 330, 35), "Sorry you Lost! Your Score was: " + TimeController.DucksKilled * 10);
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x - 90, y + 220, 80, 20), "Try Again!"))
        {
            UnityEngine.Application.LoadLevel(1);
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x + 10, y + 220, 80, 20), "Quit Game!"))
        {
            UnityEngine.Application.Quit();
        }
    }

    /// <summary>
    /// Gathers every saved score of every player and sorts them. Then, for each sorted score, it
    /// gives the next index to any unlisted player holding that score. Example: A with [50] and B
    /// with [30] give scores [30, 50] and names {0: B, 1: A}.
    /// </summary>
    public static void  GetHighScores ()
    {
        string[] players = PlayerPrefsX.GetStringArray("allPlayers");
        for (int i = 0; i < players.Length; i++)
        {
            var name = players[i];
            int[] pointsList = PlayerPrefsX.GetIntArray(name);
            for (int j = 0; j < pointsList.Length; j++)
            {
                var points = pointsList[j];
                playerScores.Add(points);
            }
        }
        playerScores.Sort();
        foreach (object score in playerScores)
        {
            // The name list and score arrays are read again for every score, so the work grows
            // with scores × players × scores.
            string[] nicknames = PlayerPrefsX.GetStringArray("allPlayers");
            for (int j = 0; j < nicknames.Length; j++)
            {
                var name = nicknames[j];
                int[] pointsList = PlayerPrefsX.GetIntArray(name);
                for (int i = 0; i < pointsList.Length; i++)
                {
                    var points = pointsList[i];
                    // Both sides box to int, so Equals matches equal values. ContainsValue keeps
                    // each name to one index.
                    if (points.Equals(score) && !sortingPlayers.ContainsValue(name))
                    {
                        sortingPlayers.Add(counter, name);
                        counter++;
                    }
                }
            }
        }
    }

    public virtual void  Main ()
    {
    }
}
