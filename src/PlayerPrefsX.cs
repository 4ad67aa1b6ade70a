/*
 * Keeps int and string arrays in PlayerPrefs, each as one string: SetArray writes a type tag and
 * every item prefixed by its length, GetArray reads them back, and the int versions convert
 * through ToString and int.Parse. The length prefixes let items hold ':' or '|'; the string "a:b"
 * is stored as "3:a:b".
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class PlayerPrefsX : MonoBehaviour
{
    public PlayerPrefsX () {}

    public static int[] GetIntArray ( string key )
    {
        var items = GetArray(key, ArrayType.Int32);
        return items.ConvertAll(int.Parse).ToArray();
    }

    public static void SetIntArray ( string key, int[] intArray )
    {
        SetArray(key, ArrayType.Int32, System.Array.ConvertAll(intArray, value => value.ToString()));
    }

    public static string[] GetStringArray ( string key )
    {
        return GetArray(key, ArrayType.String).ToArray();
    }

    public static void SetStringArray ( string key, string[] stringArray )
    {
        SetArray(key, ArrayType.String, stringArray);
    }

    // One string under the key: the type tag, then each item as its length, ':' and itself.
    private static void SetArray ( string key, ArrayType type, string[] items )
    {
        var data = new StringBuilder(type + "|");
        foreach (var item in items)
        {
            data.Append(item.Length).Append(':').Append(item);
        }
        PlayerPrefs.SetString(key, data.ToString());
    }

    // A missing key, or one stored as another type, reads as an empty array.
    private static List<string> GetArray ( string key, ArrayType type )
    {
        var items = new List<string>();
        var data = PlayerPrefs.GetString(key);
        var tag = type + "|";
        if (!data.StartsWith(tag))
        {
            return items;
        }
        // Each pass reads a length up to the next ':' and jumps past that many characters; an
        // empty array leaves only the tag, so no pass runs.
        for (int i = tag.Length; i < data.Length;)
        {
            int colon = data.IndexOf(':', i);
            int length = int.Parse(data.Substring(i, colon - i));
            items.Add(data.Substring(colon + 1, length));
            i = colon + 1 + length;
        }
        return items;
    }
}
