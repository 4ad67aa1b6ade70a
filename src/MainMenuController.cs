/*
 * Shows the main menu: a high-score table built from PlayerPrefsX data, a nickname field, and
 * buttons to start scene 1 or quit. The nickname is held in the static userName, which the
 * lost-game screen reads as the save key.
 */
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class MainMenuController : UnityEngine.MonoBehaviour
{
    public UnityEngine.GUISkin theme;
    public static PlayerPrefsX prefsX;
    public static int counter;
    /// <summary>
    /// If the field is left unchanged, this default text is used as the key when scores are saved.
    /// </summary>
    public static string userName = "Enter Nickname!";
    /// <summary>
    /// Neither list nor counter is reset in Start, so each load of this menu in one run adds to the
    /// values already held.
    /// </summary>
    public static Array playerScores = new Array();
    public static Hashtable sortingPlayers = new Hashtable();

    public MainMenuController () {}

    // Use this for initialization
    public virtual void  Start ()
    {
        prefsX = (PlayerPrefsX)gameObject.GetComponent("PlayerPrefsX");
        GetHighScores();
    }
	
    // Update is called once per frame
    public virtual void  Update ()
    {
    }

    public virtual void  OnGUI ()
    {
        var x = UnityEngine.Camera.main.WorldToScreenPoint(UnityEngine.Vector3.zero).x;
        var y = UnityEngine.Camera.main.WorldToScreenPoint(UnityEngine.Vector3.zero).y;
        UnityEngine.GUI.skin = theme;
        if (playerScores.length > 0)
        {
            for (int i = playerScores.length - 1; i >= 0; i--)
            {
                // Same row layout as the lost-game screen, shifted 50 pixels lower (190 instead of
                // 140).
                UnityEngine.GUI.TextField(new UnityEngine.Rect(x - 150, y - (i+1)* 20 + 190, 300, 20), "Nickname: " + sortingPlayers[i] + "    Score: " + playerScores[i]);
            }
        } else
        {
            UnityEngine.GUI.TextField(new UnityEngine.Rect(x - 150, y + 170, 300, 20), "No Scores added yet!");
        }
        UnityEngine.GUI.Label(new UnityEngine.Rect(x - 135, y + 207, 300, 80), "Nickname:");
        // TextField returns the edited text on each GUI pass, and assigning it back keeps what was
        // typed.
        userName = UnityEngine.GUI.TextField(new UnityEngine.Rect(x - 40, y + 210, 175, 20), userName);
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x - 90, y + 240, 80, 20), "New Game!"))
        {
            UnityEngine.Application.LoadLevel(1);
        }
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(x + 10, y + 240, 80, 20), "Quit Game!"))
        {
            UnityEngine.Application.Quit();
        }
    }

    /// <summary>
    /// Fills this class's statics: playerScores ends sorted ascending, and sortingPlayers maps 0,
    /// 1, ... to names in order of each name's lowest score.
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
            string[] nicknames = PlayerPrefsX.GetStringArray("allPlayers");
            for (int j = 0; j < nicknames.Length; j++)
            {
                var name = nicknames[j];
                int[] pointsList = PlayerPrefsX.GetIntArray(name);
                for (int i = 0; i < pointsList.Length; i++)
                {
                    var points = pointsList[i];
                    // Each name gets one index, so players with several scores yield fewer names
                    // than scores.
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
