/*
 * Manages the maps saved in PlayerPrefs. MAPS holds space-separated ids with the open map first,
 * MAPNAME_<id> holds the display name and MAP_<id> holds the map string. Each id gets a row in the
 * scroll view, but the open map's row is hidden and its name is edited in the input field instead.
 * Switching, adding and deleting save the open map first, then load the target through
 * loadSelectedMap, which moves its id to the front of MAPS. Most of these steps run at the end of
 * the frame in coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MapEditor
{

    [ExecuteInEditMode]
    public class SavePanelController : MonoBehaviour
    {

        public RectTransform scroll;
        public GameObject savedMapPrefab;
        public InputField currentMapInputField;
        Text _currentMapText;
        public UnityEngine.UI.Button addButtonButton;
        public Image addButtonImage;
        Dictionary<string, SavedMap> savedMapObject;
        /// <summary>
        /// -1 means no map is open; save then does nothing and loadButton2 re-shows no row.
        /// </summary>
        int _selectedMapId;
        string[] _mapsIds;
        /// <summary>
        /// Set while loadSelectedMap fills the input field, so the next mainTextChanged call does
        /// not rename the map.
        /// </summary>
        bool notUpdateMainText;

        void Awake()
        {
            savedMapObject = new Dictionary<string, SavedMap>();
            _currentMapText = currentMapInputField.GetComponentInChildren<Text>();
        }

        void Start()
        {
            // ExecuteInEditMode also runs Start in the editor, but the list is built only in play
            // mode.
            if (!Application.isPlaying)
            {
                return;
            }
            loadMapRows();

            if (_mapsIds == null || _mapsIds.Length == 0)
            {
                createNewMap();
            }
            else
            {
                // MAPS lists the last opened map first, so that map is reopened.
                _selectedMapId = int.Parse(_mapsIds[0]);
                loadSelectedMap();
            }
            EditorController.instance.adjustZoom();
            _currentMapText.enabled = true;
        }

        void loadMapRows()
        {
            var maps = PlayerPrefs.GetString("MAPS");
            // An empty or missing MAPS leaves _mapsIds null, which the rest of the class treats as
            // no maps.
            _mapsIds = string.IsNullOrEmpty(maps) ? null : maps.Split(' ');

            if (_mapsIds != null)
            {
                for (var i = 0; i < _mapsIds.Length; i++)
                {
                    initRow(_mapsIds[i], false);
                }
            }
            updatePanelsHeight();
        }

        void updatePanelsHeight()
        {
            var dpi = Screen.dpi;
            var height = Screen.height / dpi;

            // Row height scales with the screen height in inches; for example, a screen 6.4 inches
            // tall gives round(33.3) = 33.
            var rowHeight = Mathf.RoundToInt(213.33333f / height);

            if (_mapsIds != null)
            {
				// One less than the map count because the open map's row is hidden, so 4 maps at
				// 33 give 99.
				var h = rowHeight * (_mapsIds.Length - 1);
				scroll.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
            }

        }
        void initRow(string id, bool atTop)
        {
            var mapNameKey = "MAPNAME_" + id;
            var go = Instantiate(savedMapPrefab);
            go.transform.SetParent(scroll, false);
            var text = go.GetComponentInChildren<Text>();
            text.text = PlayerPrefs.GetString(mapNameKey);
            if (atTop)
            {
                go.GetComponent<RectTransform>().SetAsFirstSibling();
            }
            var savedMap = go.GetComponent<SavedMap>();
            savedMap.id = id;
            savedMap.GetComponentInChildren<UnityEngine.UI.Button>().onClick.AddListener(delegate
            {
                loadButton(id);
            });
            // Dictionary.Add throws on a duplicate id, so each id can get only one row.
            savedMapObject.Add(id, savedMap);
            updatePanelsHeight();
        }

        public void addButton()
        {
            // The open map goes back into the list as a row before a new map replaces it.
            savedMapObject[_selectedMapId.ToString()].gameObject.SetActive(true);
			save();
            createNewMap();
            EditorController.instance.adjustZoom();
            // loadSelectedMap, called from the delayed createNewMap2, turns the button back on at
            // the end of this frame.
            enableAddButton(false);
        }

        public void enableAddButton(bool enable)
        {
            // Returns early when nothing changes. A disabled button shows its image at half alpha.
            if (addButtonButton.enabled == enable)
            {
                return;
            }
            addButtonButton.enabled = enable;
            var color = Color.white;
            if (!enable)
            {
                color.a = 0.5f;
            }
            addButtonImage.color = color;
        }

        void createNewMap()
        {
            StartCoroutine(createNewMap2());
        }

        IEnumerator createNewMap2()
        {
            yield return new WaitForEndOfFrame();
            // Genera un número random
            do
            {
                // Random.Range with ints excludes the upper bound, so ids run from 1 to 999,
                // rerolled until the id is unused.
                _selectedMapId = Random.Range(1, 1000);
            } while (_mapsIds != null && System.Array.FindIndex(_mapsIds, x => x == _selectedMapId.ToString()) >= 0);

            // añadelo al principio de la lista
            var maps = PlayerPrefs.GetString("MAPS");
            maps = _selectedMapId + (string.IsNullOrEmpty(maps) ? "" : " ") + maps;
            PlayerPrefs.SetString("MAPS", maps);
            _mapsIds = maps.Split(' ');
            // Almacena el nombre
            var mapNameKey = "MAPNAME_" + _selectedMapId;
            // The creation time from Util.getTime becomes the new map's default name.
            var time = Util.getTime();
            PlayerPrefs.SetString(mapNameKey, time);
            // Inicia el nuevo row
            initRow(_selectedMapId.ToString(), true);
            // Carga según id
            loadSelectedMap();
            // Update del texto
            mainTextChanged();
            _currentMapText.enabled = false;
            currentMapInputField.text = time;
            _currentMapText.enabled = true;
            EditorController.instance.adjustZoom();
        }

        void loadSelectedMap()
        {
            // Carga el texto se tiene que cargar el texto sin actualizar el _currentMapText
            notUpdateMainText = true;
            _currentMapText.enabled = false;
            currentMapInputField.text = PlayerPrefs.GetString("MAPNAME_" + _selectedMapId);
            _currentMapText.enabled = true;
            // oculta el row
            savedMapObject[_selectedMapId.ToString()].gameObject.SetActive(false);
            // carga el mapa
            var map = PlayerPrefs.GetString("MAP_" + _selectedMapId);
            if (string.IsNullOrEmpty(map))
            {
                // A map with no stored string starts as an empty map from createEmptyMap(9, 6).
                EditorController.instance.editorGenerateMap.createEmptyMap(9, 6);
            }
            else
            {
                EditorController.instance.editorGenerateMap.loadMap(map);
            }
            enableAddButton(true);
            // Send to top
            sendSelectedMapToTop();
        }

        void sendSelectedMapToTop()
        {
            // For example, ids 5 7 9 with 9 open become 9 5 7: entries before the open id shift
            // one place right, and entries after it keep their index.
            var newMaps = new string[_mapsIds.Length];
            var selectedMapPosition = System.Array.FindIndex(_mapsIds, x => x == _selectedMapId.ToString());
            // copia todos los indices desde el inicio a selectedMapPosition en la lista nueva +1
            for (var i = 0; i < selectedMapPosition; i++)
            {
                newMaps[i + 1] = _mapsIds[i];
            }
            // copia todos los indices desde selectedMapPosition + 1 en la lista nueva
            for (var i = selectedMapPosition + 1; i < newMaps.Length; i++)
            {
                newMaps[i] = _mapsIds[i];
            }

            // coloca el actual en el indice 0
            newMaps[0] = _selectedMapId.ToString();
            var result = "";
            // agrega la lista separada por espacios a la variable maps
            for (var i = 0; i < newMaps.Length; i++)
            {
                result += newMaps[i];
                if (i != newMaps.Length - 1)
                {
                    result += " ";
                }
            }
            _mapsIds = newMaps;
            PlayerPrefs.SetString("MAPS", result);
        }

        public string save()
        {
            // Returns the stored map string, or null when no map is open.
            if (_selectedMapId == -1)
            {
                return null;
            }
            var map = EditorController.instance.editorGenerateMap.getCurrentMapString();
            PlayerPrefs.SetString("MAP_" + _selectedMapId, map);
            return map;
        }

        void loadButton(string id)
        {
            StartCoroutine(loadButton2(id));
        }

        IEnumerator loadButton2(string id)
        {
            yield return new WaitForEndOfFrame();
            // Saves the map being left before switching; this is skipped when _selectedMapId is
            // -1.
            save();
            if (_selectedMapId != -1)
            {
                savedMapObject[_selectedMapId.ToString()].gameObject.SetActive(true);
            }
            // The clicked row moves to the top of the scroll list, matching its move to the front
            // of MAPS.
            savedMapObject[id].GetComponent<RectTransform>().SetAsFirstSibling();
            _selectedMapId = int.Parse(id);
            loadSelectedMap();
            EditorController.instance.adjustZoom();
        }

        public void mainTextChanged()
        {
            // Writes the input field text as the open map's name unless a load has just filled it;
            // the skip covers one call only.
            if (!notUpdateMainText)
            {
                // actualiza el nombre
                savedMapObject[_selectedMapId.ToString()].text.text = currentMapInputField.text;
                PlayerPrefs.SetString("MAPNAME_" + _selectedMapId, currentMapInputField.text);
            }
            notUpdateMainText = false;
        }

        public void activate(bool activate)
        {
            gameObject.SetActive(activate);
        }
        public void binButton()
        {
            // At least one map must remain.
            if (_mapsIds.Length <= 1)
            {
                return;
            }
            StartCoroutine(binButton2());
		}

        IEnumerator binButton2()
        {
            // After each load the open map sits first in _mapsIds, so the head of the list is the
            // map being deleted.
            var deleteMapId = _mapsIds[0];

            // separa _mapsIds
            var newMapsIds = new string[_mapsIds.Length - 1];
            System.Array.Copy(_mapsIds, 1, newMapsIds, 0, newMapsIds.Length);
            _mapsIds = newMapsIds;
            // guarda _mapsIds
            var maps = "";
            for (var i = 0; i < newMapsIds.Length; i++)
            {
                maps += newMapsIds[i];
                if (i != newMapsIds.Length - 1)
                {
                    maps += " ";
                }
            }

            // elimina el guardado
            PlayerPrefs.DeleteKey("MAP_" + _selectedMapId);
            PlayerPrefs.DeleteKey("MAPNAME_" + _selectedMapId);
            PlayerPrefs.SetString("MAPS", maps);
            // selecciona el primero de la lista
            _selectedMapId = -1;
            // _selectedMapId was cleared first, so loadButton2 neither saves the deleted map back
            // nor re-shows its row. The row is destroyed only after that load finishes.
            yield return StartCoroutine(loadButton2(_mapsIds[0]));
            // elimina el gameObject y el SavedMap
            Destroy(savedMapObject[deleteMapId].gameObject);
            savedMapObject.Remove(deleteMapId);
            // actualiza el panel
            updatePanelsHeight();
        }
    }
}
