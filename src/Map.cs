/*
 * Holds the level grid of tile objects with one border cell on each side, and maps cells to world
 * positions centred on the origin. It fits the camera so that the whole grid shows in either
 * orientation, and it keeps at most one listener block per cell for checkListeners to notify.
 * stopAll freezes the level on a loss by removing the Block and Button components and leaving the
 * objects in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class Map : MonoBehaviour {
    public static Map instance;

    public GameObject[,] tiles;

    public int width;
    public int height;

    Dictionary<Point, Block> listeners;

    void Awake() {
        instance = this;
    }

    public void initMap(int w, int h) {
        // The two extra cells give a border on each side, so an 8x6 map becomes a 10x8 grid.
        width = w + 2;
        height = h + 2;
        tiles = new GameObject[width, height];
        listeners = new Dictionary<Point, Block>();


        for (int i = 0; i < width; i++) {
            for (int j = 0; j < height; j++) {
                tiles[i, j] = null;
            }
        }

        updateCameraSize();
    }

    public void updateCameraSize() {
        float orthographicSize_height_plus = (height / 2f) - 0.5f + Util.TOP_GAME_MARGIN;     // el margin es para que las estrellas no salgan por debajo de la pantalla
        // A grid 10 wide on a 1080x1920 portrait screen needs 5 * 1920/1080 - 0.5, about 8.39, to
        // fit its width.
        float orthographicSize_width_plus = (width / 2f) * Screen.height / Screen.width - 0.5f;


        if (Util.landscape) {
            orthographicSize_height_plus = (height / 2f - 0.25f) + Util.TOP_GAME_MARGIN;     // el margin es para que las estrellas no salgan por debajo de la pantalla
        } else {
            orthographicSize_height_plus = (height / 2f) - 0.5f + Util.TOP_GAME_MARGIN;
        }


        // The larger of the two sizes is used, so both the height and the width of the grid fit on
        // screen.
        Camera.main.orthographicSize = orthographicSize_height_plus > orthographicSize_width_plus ? orthographicSize_height_plus : orthographicSize_width_plus;

        // This requires GameController.instance to exist whenever the camera is refitted.
        GameController.instance.updateBackground();
    }

    void OnDestroy() {
        instance = null;
    }

    public static Vector3 getTilePosition(int x, int y) {
        // In a grid 10 wide, x 0 maps to -4.5 and x 9 to 4.5; y is also lowered by half the top
        // margin.
        return new Vector3(x - instance.width / 2f + 0.5f, y - instance.height / 2f + 0.5f - Util.TOP_GAME_MARGIN / 2, 0);
    }

    public void stopAll() {
        // Setting lose makes GameController.compleateGame ignore any later completion.
        GameController.instance.lose = true;
        GameController.instance.bulbButton.SetActive(false);

        SwitchBlock.destroyAll();

        for (int x = 0; x < width; x++) {
            for (int y = 0; y < height; y++) {
                GameObject tile = tiles[x, y];
                if (tile != null) {
                    if (tile.GetComponent<Block>()) {
                        Destroy(tile.GetComponent<Block>());
                    }
                    if (tile.GetComponent<Button>()) {
                        Destroy(tile.GetComponent<Button>());
                    }
                }
            }
        }
    }

    public void checkListeners(Point pos) {
        Block block;
        if (listeners.TryGetValue(pos, out block)) {
            // The Unity null check catches destroyed blocks, and their stale entries are removed.
            if (block) {
                Debug.Log("CHECK LISTENERS: " + pos + " -> " + block.name);
                block.checkChanges();
            } else {
                listeners.Remove(pos);      // si no existe el objeto lo eliminamos
            }
        }
    }

    public void addListener(Point p, Block b) {
        Debug.Log("Listener in " + p + " added to " + b.name);
        // The first block registered for a cell keeps it, and later registrations for that cell
        // are ignored.
        if(! listeners.ContainsKey(p) ) {
            listeners.Add(p, b);
        }
    }

    public void removeListener(Point p) {
        listeners.Remove(p);
    }
}
