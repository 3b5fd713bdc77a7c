using UnityEngine;

//Genera los menus del juego y le asigna el numero del mapa.
[ExecuteInEditMode]
public class MenuGenerator : MonoBehaviour
{
	public const int WIDTH = 4;
	public const int HEIGHT = 3;
	//Dale al botón y generate se regenera automaticament
	public bool generate;
	//Indica el numero de mapa con el que se empieza a generar menus
	public int startCount;

	//Todos los menus que se han generado
	public GameObject[] menuElements;

	/// <summary>
	/// Runs in the editor: ticking generate rebuilds the page's 12 buttons once and clears the
	/// flag.
	/// </summary>
	void Update()
	 {
		if (!generate) {
			return;
		}
		generate = false;

		destroyMenu ();

		var originalMenu = Resources.Load<GameObject> ("Prefabs/Menu/Menu");

		menuElements = new GameObject[WIDTH*HEIGHT];
		for (int i = 0; i < WIDTH*HEIGHT; ++i) {

			// Index to grid, e.g. i = 6 gives x = 2, y = 1 and map startCount + 6.
			int y = i / WIDTH;
			int x = i - y * WIDTH;

			menuElements[i] = Instantiate(originalMenu);
			var newMenu = menuElements [i];
			int numMap = startCount + x + y * WIDTH;
			newMenu.name = ""+numMap;

			var pos = Vector3.zero;
			pos.x = x;
			pos.y = y;
			newMenu.transform.position = pos;

			newMenu.transform.parent = transform;

			var data = newMenu.GetComponent<MenuElement>();
			data.numMap = numMap;
			data.levelText.text = "" + numMap;
			data.gameplay.sprite = Resources.Load<Sprite>("Sprites/Menu/Maps/" + numMap);

			// Each button calls the MenuController with its map number.
			var button = newMenu.GetComponent<Button>();
			button.intParameters [0] = numMap;
			button.listener = GameObject.Find ("MenuController");
		}

		// Hands the new buttons to the page and lays them out for the current screen.
		GetComponent<MenuPage> ().menuElements = menuElements;
		GetComponent<MenuPage> ().updatePositions ();
	}


	private void destroyMenu()
	{
		// Also returns this transform, which is skipped so only the children are removed.
		Transform[] children = GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{ 
			if( child != null && child != transform )
			{ 
				DestroyImmediate( child.gameObject ); 
			} 
		} 
	}
}
