/*
 * Builds and runs the tile-painting palette. build() turns the palette entries of MEData into
 * sprite buttons on one or two rows, adding a rubber slot for the nothing type and a slot that
 * switches to the settings palette. elements and types are parallel arrays indexed by slot, and
 * every button sends its slot index to clickPaletteElement. That method stores the slot's type
 * character in typeSelected and shows that sprite at full colour while dimming the previous one.
 */
using UnityEngine;

namespace MapEditor
{
    public class PaintPalette : MonoBehaviour
    {
        private const float BORDER_MARGIN = 0.1f;

        public bool _2lines = true;

        /// <summary>
        /// Static, so the selected tile code is shared across instances and can be read without a
        /// reference.
        /// </summary>
        public static char typeSelected;
        public Sprite rubberSprite;
        public Sprite changeSprite;
        public GameObject[] elements;
        public string[] types;

        Color transparentColor;
        SpriteRenderer spriteSelected;
        public Transform background;
        public Transform backgroundBorders;
        SpriteRenderer _lastSelected;
        int _elementsPerLine;

        void Awake()
        {
            transform.localPosition = Vector3.zero;
            gameObject.SetActive(false);
            transparentColor = new Color(1, 1, 1, 0.5f);
            // Starts at 1 because slot 0 begins as the selection and keeps full colour.
            for (int i = 1; i < elements.Length; i++)
            {
                elements[i].GetComponent<SpriteRenderer>().color = transparentColor;
            }
            typeSelected = EditorController.instance.data.nothingType;
            spriteSelected = elements[0].GetComponent<SpriteRenderer>();
        }

        void Start()
        {
            transform.localPosition = new Vector3(0f, 0f, 0f);
        }

        public void build()
        {
            var data = FindObjectOfType<MEData>();
            foreach (var element in elements)
            {
                DestroyImmediate(element);
            }
            // Two slots beyond the palette entries: one for the rubber and one for the change
            // button.
            elements = new GameObject[data.palleteElements.Count + 2];
            types = new string[elements.Length];
            Debug.Log("_2lines: " + _2lines);
			// Two rows: half the slots go on each row, so 8 slots give 4 per row. One row: the
			// value exceeds the slot count, so every slot lands on row 0.
			_elementsPerLine = _2lines ? elements.Length / 2 : elements.Length + 2;

            createRubber();
            var i = 0;
            if (_2lines)
            {
                foreach (var element in data.palleteElements)
                {
                    // Skips the slot reserved for the change button: with 8 slots and 4 per row,
                    // entries go to 1, 2, 3 and then 5, 6, 7, leaving 0 for the rubber and 4 for
                    // the change button.
                    createGameObject(element, i <= _elementsPerLine - 2 ? i + 1 : i + 2);
                    i++;
                }
            }
            else
            {
                // One row: slot 0 is the change button and slot 1 the rubber, so entries start at
                // 2.
                i = 2;
                foreach (var element in data.palleteElements)
                {
                    createGameObject(element, i);
                    i++;
                }
            }
            createChange();

            i = 0;
            // Sitúa las elementos
            foreach (var element in elements)
            {
                // An empty slot still advances i, so later slots keep their positions.
                if (element == null)
                {
                    i++;
                    Debug.LogWarning("Error : " + i);
                    continue;
                }
                // calcula si está abajo o arriba
                var y = i < _elementsPerLine ? 0 : 1;
                // calcula la posición
                var x = y == 0 ? i : i - _elementsPerLine;

                // lo coloca
                element.transform.parent = transform;
                // Centres the layout on the palette origin at one unit per slot: with 8 slots on
                // two rows x runs from -1.5 to 1.5 and y is 0.5 or -0.5, and with 8 slots on one
                // row x runs from -3.5 to 3.5.
                element.transform.localPosition = new Vector3(
                x - _elementsPerLine / 2f + (_2lines ? .5f : 1.5f),
                (_2lines ? .5f : 0f) - y);
                i++;
            }
            adjustBackgrounds();
        }

        void adjustBackgrounds()
        {
            if (_2lines)
            {
                // Rounds up, so 7 slots give a width of 4, the same as 8. The border scale adds
                // BORDER_MARGIN on each side.
                var width = (elements.Length + 1) / 2;
                background.transform.localScale = new Vector3(
                    width,
                    2f,
                    1);
                backgroundBorders.transform.localScale = new Vector3(
                    width + BORDER_MARGIN * 2,
                    2f + BORDER_MARGIN * 2,
                    1);
            }
            else
            {
                var width = elements.Length;
                background.transform.localScale = new Vector3(
                    width,
                    1f,
                    1);
                backgroundBorders.transform.localScale = new Vector3(
                    width + BORDER_MARGIN * 2,
                    1f + BORDER_MARGIN * 2,
                    1);
            }
        }

        void createRubber()
        {
            var rubber = new GameObject("Rubber");
            rubber.AddComponent<SpriteRenderer>().sprite = rubberSprite;
            addButton(rubber, nameof(clickPaletteElement), _2lines ? 0 : 1);
            elements[_2lines ? 0 : 1] = rubber;
            // The rubber paints the nothing type. MEData is searched for directly when no
            // EditorController instance exists.
            types[_2lines ? 0 : 1] = EditorController.instance ? EditorController.instance.data.nothingType.ToString() : FindObjectOfType<MEData>().nothingType.ToString();
        }

        void createChange()
        {
            var change = new GameObject("Change");
            change.AddComponent<SpriteRenderer>().sprite = changeSprite;
            // A negative arg leaves args unset, because clickChange takes no parameter.
            addButton(change, nameof(clickChange), -1);
            elements[_2lines ? _elementsPerLine : 0] = change;
        }

        void addButton(GameObject obj, string message, int arg)
        {
            var button = obj.AddComponent<Button>();
            var boxCollider2D = obj.AddComponent<BoxCollider2D>();
            boxCollider2D.size = Vector2.one;
            boxCollider2D.offset = Vector2.zero;
            obj.layer = 8;
            button.listener = gameObject;
            button.message = message;
            button.onButtonDown = true;
            if (arg >= 0)
            {
                button.args = new[] { arg };
            }
        }

        void createGameObject(Element e, int index)
        {
            var newGameObject = new GameObject(e.name + " (" + e.typeString + ")");
            newGameObject.AddComponent<SpriteRenderer>().sprite = e.sprite;
            addButton(newGameObject, nameof(clickPaletteElement), index);
            elements[index] = newGameObject;
            types[index] = e.type.ToString();
        }

        void clickPaletteElement(int index)
        {
            typeSelected = types[index][0];

            if (spriteSelected)
            {
                spriteSelected.color = transparentColor;
            }
            spriteSelected = elements[index].GetComponent<SpriteRenderer>();
            spriteSelected.color = Color.white;
        }

        void clickChange()
        {
            transform.parent.GetComponent<PaletteController>().changePalette();
        }
    }
}
