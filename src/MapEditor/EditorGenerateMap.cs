/*
 * Builds the grid of tile objects under this transform and converts it to and from a text map. The
 * text holds a two-digit width, a two-digit height, one type character per tile row by row from y
 * 0 with x varying fastest, then one character and two characters read through Util2 into the
 * movement counts of rPEditorController. createEmptyMap runs first in loadMap, so loading replaces
 * every existing child.
 */
namespace MapEditor {
	using UnityEngine;
	using System.IO;

	public class EditorGenerateMap : MonoBehaviour {
		
		public int width;
		public int height;
        public int currentMap;
		
		public GameObject[,] map;
		
		public Transform background;
		public Transform backgroundBorders;
		/// <summary>
		/// Tiles sit at integer world coordinates, so the background is scaled to the grid and
		/// centred half a tile in; e.g. width 8 puts tiles at 0..7 and the centre at 3.5.
		/// </summary>
		public void createEmptyMap(int width, int height) {
			this.width = width;
			this.height = height;
			destroyPreviousMap();
			createMapGameObjects();
            EditorController.instance.lastPlaterX = -1;
            EditorController.instance.lastPlaterY = -1;
            for (int y = 0; y < map.GetLength(1); y++) {
				for (int x = 0; x < map.GetLength(0); x++) {
					setTilePosition(map[x, y], x, y);
					// EditorTile's Awake adds the renderer, collider and button and sets the tile
					// to the nothing type.
					map[x, y].AddComponent<EditorTile>();
				}
			}
			background.transform.localScale = new Vector3(width, height, 1);
			backgroundBorders.transform.localScale = new Vector3(width + 0.2f, height + 0.2f, 1);
			background.transform.localPosition = new Vector3(width / 2f - 0.5f, height / 2f - 0.5f, background.transform.localPosition.z);
			backgroundBorders.transform.localPosition = new Vector3(width / 2f - 0.5f, height / 2f - 0.5f, backgroundBorders.transform.localPosition.z);
            EditorController.instance.rPEditorController.lastStartMovs = 5;
            EditorController.instance.rPEditorController.firstStartMovs = 10;
            EditorController.instance.rPEditorController.updateStarsText();
        }
		public void loadMap(string data) {
			// The header has a fixed width: "0806..." is 8 by 6, and int.Parse throws on
			// non-digits.
			int width = int.Parse(data.Substring(0, 2));
			int height = int.Parse(data.Substring(2, 2));
			string mapInString = data.Substring(4);
			createEmptyMap(width, height);
            EditorController.instance.lastPlaterX = -1;
            EditorController.instance.lastPlaterY = -1;
            int i = 0;
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					// i advances exactly once per tile on every branch, so after the loops it
					// points at the trailing movement digits.
					char actualData = mapInString[i];
					EditorTile tile = this.map[x, y].GetComponent<EditorTile>();

					tile.type = actualData;
					if (actualData == EditorController.instance.data.nothingType) {
						this.map[x, y].GetComponent<SpriteRenderer>().sprite = null;
						i++;
						continue;
					}
					tile.init();
					Element element = EditorController.instance.data.elements.Find(e => e.type == tile.type);
                    if(element == null) {
                        // Unknown types 'a' to 'd' borrow the 'a' element's sprite while the tile
                        // keeps its own char; other unknown chars are logged and left without a
                        // sprite.
                        if(tile.type >= 'a' && tile.type <= 'd') {
                            element = EditorController.instance.data.elements.Find(e => e.type == 'a');
                            }else{
                            Debug.LogWarning("No se reconoce el simbolo '" + actualData + "'");
                            i++;
                            continue;
                        }
                    }
					this.map[x, y].GetComponent<SpriteRenderer>().sprite = element.sprite;
					i++;
				}
			}
            EditorController.instance.rPEditorController.lastStartMovs = Util2.charToInt(mapInString[i]);
            EditorController.instance.rPEditorController.firstStartMovs = Util2.stringToInt(mapInString.Substring(i+1, 2));
            EditorController.instance.rPEditorController.updateStarsText();
        }
		
		private void destroyPreviousMap() {
			// GetComponentsInChildren includes this transform, which must survive. Children
			// already destroyed along with a parent compare equal to null and are skipped.
			// DestroyImmediate clears them before the new grid is created.
			foreach (Transform child in GetComponentsInChildren<Transform>()) {
				if (child != null && child != transform) {
					DestroyImmediate(child.gameObject);
				}
			}
		}
		
		private void createMapGameObjects() {
			map = new GameObject[width, height];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					map[x, y] = new GameObject(x.ToString("00") + " - " + y.ToString("00"));
					map[x, y].transform.parent = this.transform;
				}
			}
		}
		
		private void setTilePosition(GameObject obj, int x, int y) {
			obj.transform.position = new Vector3(x, y, 0);
		}
		public string getCurrentMapString() {
			string mapData = width.ToString("00") + height.ToString("00");
			
			// Relies on hierarchy order matching creation order, y outer and x inner, which is the
			// order loadMap reads.
			EditorTile[] tilesOrder = transform.GetComponentsInChildren<EditorTile>();
			int cont = 0;
			foreach (EditorTile editorTile in tilesOrder) {
				char actualData = editorTile.type;
				mapData += actualData;
				cont++;
				if (cont > width * height) {
					break;
				}
            }
            mapData += Util2.intToChar(EditorController.instance.rPEditorController.lastStartMovs) + Util2.intToString(EditorController.instance.rPEditorController.firstStartMovs);
			return mapData;
		}
		
		private void saveMapInFile(string mapData) {
			
			// Overwrites the file for currentMap under the data path's Resources/Maps; the
			// previous content is only logged.
			string path = Application.dataPath + "/Resources/Maps/map" + currentMap + ".txt";
			
			if (File.Exists(path)) {
				string mapPrevious = File.ReadAllText(path);
				Debug.Log("Deleting Map" + currentMap + ": " + mapPrevious);
			}
			Debug.Log("  Saving Map" + currentMap + ": " + mapData);
			StreamWriter writer = File.CreateText(path);
			writer.Write(mapData);
			writer.Close();
		}
	}
}
