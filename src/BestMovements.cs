/*
 * Keeps each map's best move count in PlayerPrefs, keyed by the map text minus its last two
 * characters, and reads or rewrites the star values stored at the end of the map text. endGame
 * saves a count when no record exists or the new count is lower. printMapRecords loads map1 to
 * map99 from Resources and logs the stored records. setStarMovement rewrites a map file on disk
 * under Assets/Resources/Maps, so it needs the project folder next to the data path.
 */
using System.IO;
using UnityEngine;

public class BestMovements : MonoBehaviour {
    public static void printMapRecords() {
        Debug.Log("Records");

        string s = "";
        for (int i = 1; i < 100; i++) {
            TextAsset asset = Resources.Load<TextAsset>("Maps/map" + i);
            if (asset == null) {
                continue;
            }

            s = asset.text;
            // Built the same way as the key in endGame, so both methods read and write the same
            // record.
            string key = s.Substring(0, s.Length - 2);
            int stars = Util2.charToInt(s.Substring(s.Length - 2, 2)[1]);

            int record = PlayerPrefs.GetInt(key);

            // GetInt returns 0 for a missing key, so 0 means the map has no record yet.
            if (record == 0) {
                continue;
            }

            // A map is not logged when its last-character value is above 9 and its record is at or
            // below that value.
            if (stars > 9 && record <= stars) {
                continue;
            }

            Debug.Log("Map" + i + ": " + record);
        }
    }

	public static void endGame(string mapString, int movements) {
        string key = mapString.Substring(0, mapString.Length - 2);


        int record = PlayerPrefs.GetInt(key);

        // With a stored 20, a new count of 18 replaces it and 22 does not.
        if(record == 0 || record > movements) {
            PlayerPrefs.SetInt(key, movements);
        }
    }

    public static void setStarMovements() {
        Debug.Log("setStarMovements");

        setStarMovement(24, 19);
    }

    public static void setStarMovement(int map, int star3 = 0, int star2 = 0) {
        string path = Application.dataPath + "/../Assets/Resources/Maps/map" + map + ".txt";

        string text = File.ReadAllText(path);

        // The last three characters are replaced by one character for star2 followed by the text
        // of star3.
        string text_out = text.Substring(0, text.Length - 3);

        if (star3 == 0) star3 = Util2.stringToInt(text.Substring(text.Length - 2));      // valor que ya tiene el mapa
        // A zero argument keeps the value already in the file; the star2 default is star3 to the
        // power 0.6, truncated, so 19 gives 5.
        if (star2 == 0) star2 = (int)Mathf.Pow(star3, 0.6f); 

        text_out += Util2.intToChar(star2);
        text_out += Util2.intToString(star3);

        // The file is written only when the rebuilt text differs, which avoids needless asset
        // reimports.
        if (text_out != text) {
            Debug.Log("Updated Map " + map + " " + text + "  -->  " + text_out);
            File.WriteAllText(path, text_out);
        }
    }
}
