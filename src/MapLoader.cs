/*
 * Builds a level from a compact map string. Start picks the string from the editor, a numbered
 * text asset or a built-in fallback, and resets shared level state. loadMap then walks the string,
 * spawning prefabs through loadTile into the Map grid, and passes the star move limits to the
 * marker. restart destroys the spawned tiles, all parented to this object, and runs Start again.
 * An interstitial ad is shown on each load after the first in the process, because the static flag
 * survives reloads.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapLoader : MonoBehaviour {

    private static bool wasFirstTime = false;

    private int width, height;
    private Map map;
    private void Awake() {
        map = GameController.instance.GetComponent<Map>();
    }

    public string mapString;

    public void restart() {
        Map.instance.tiles = null;
        // GetComponentInChildren returns this object's own Transform, so the loop destroys the
        // tiles loadTile parented here. DestroyImmediate removes them before Start respawns into
        // the same grid.
        Transform parent = transform.GetComponentInChildren<Transform>();
        for (int i = parent.childCount - 1; i >= 0; i--) {
            DestroyImmediate(parent.GetChild(i).gameObject);
        }
        Start();
    }

    public void Start()
    {
        Flurry.logEvent("StartGame_" + Util.CURRENT_MAP);
        // Reset before spawning, because each Relic's Awake adds one to the count.
        Relic.relicCount = 0;
        SwitchBlock.switchList = new List<SwitchBlock>[3];
        if (Util.CURRENT_MAP == -1)
        {
            mapString = MapEditor.Util.convertEditorMap(Util.EDITOR_MAP);
        }
        else
        {
            TextAsset textFile = Resources.Load<TextAsset>("Maps/map" + Util.CURRENT_MAP);

            if (textFile == null)
            {
                mapString = "96i3A1A99993404";
            }
            else
            {
                mapString = textFile.text;
            }

            PlayerPrefs.SetInt("LAST_LEVEL_PLAYED", Util.CURRENT_MAP);
        }
        Debug.Log("Loading: " + mapString);
        loadMap(mapString);
        if (wasFirstTime)
        {
            AdsManager.showInterstitial();
        }
        else
        {
            wasFirstTime = true;
        }
    }

    private Dictionary<char, string> dicPrefabs = 
        new Dictionary<char, string>
        {
            { 'a', "Block" },
            { 'Z', "Breakable" },
            { 'Y', "Platform" },
            { 'N', "Switch1" },
            { 'O', "Switch2" },
            { 'P', "Switch3" },
            { 'Q', "SwitchBlock1" },
            { 'R', "SwitchBlock2" },
            { 'S', "SwitchBlock3" },
            { '*', "Bomb" }
        };

    void loadMap(string mapString) {
        width = Util2.charToInt(mapString[0]);
        height = Util2.charToInt(mapString[1]);

        map.initMap(width, height);

        int x = 0, y = 0;

        // Cells are read from index 2 up to the last three characters, which hold the move limits:
        // one character for the two-star limit and two for the three-star limit.
        for (int i = 2; i < mapString.Length - 3; i++) {
            char current = mapString[i];

            // A digit skips that many empty cells and the cursor wraps into the next row, e.g.
            // width 5, x 3 and digit '4' give x 7, then x 2 and y 1.
            if (current >= '1' && current <= '9') {
                x += int.Parse(current.ToString());
                while (x >= width) {
                    x -= width;
                    y++;
                }
                continue;
            }

            // A lowercase letter is a run of plain blocks, 'a' being one and each later letter one
            // more: 'c' places three, counting down c, b, a.
            if (current >= 'a' && current <= 'z') {
                do { //if char like: "gh" -> "ggh"
                    loadTile(x + 1, y + 1, 'a');
                    x += 1;
                    while (x >= width) {
                        x -= width;
                        y++;
                    }
                    current--;
                }
                while (current >= 'a');
                continue;
            }

            // Any other character is one tile; grid coordinates are the cursor plus one.
            loadTile(x + 1, y + 1, current);
            x += 1;

            while (x >= width) {
                x -= width;
                y++;
            }
        }

        GameController.instance.marker.setStartMovements(
            Util2.charToInt(mapString[mapString.Length - 3]),
            Util2.stringToInt(mapString.Substring(mapString.Length - 2))
        );
    }

    private void loadTile(int x, int y, char tile) {
        bool isRelic = tile >= 'A' && tile <= 'L';
        // Letters 'A' to 'L' are relics sharing one prefab; any other character must be a key of
        // dicPrefabs, otherwise the indexer throws KeyNotFoundException.
        string prefab = isRelic ? "Relic" : dicPrefabs[tile];

        GameObject obj = Resources.Load<GameObject>("Prefabs/" + prefab);
        obj = Instantiate(obj);
        obj.name = tile.ToString();

        obj.transform.parent = transform;

        Block blok = obj.GetComponent<Block>();
        blok.pos.x = x;
        blok.pos.y = y;

        if (isRelic) {
            Relic relic = (Relic)blok;
            relic.type = tile;
            relic.inicialice(tile);
        }
        obj.transform.position = Map.getTilePosition(x, y);
        map.tiles[x, y] = obj;
    }
}
