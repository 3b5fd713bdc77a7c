/*
 * Builds scene objects in code and wires their components the way the inspector would. Obj is the
 * base for world objects, and Sprite, TextMesh and TouchButton build on it. Rect is the base for
 * UI objects, and Text, Image and UIButton build on it, while Canvas is built on its own. Any
 * sprite name passed in goes through Blank, so every sprite these helpers set is freshly made from
 * a name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers for building scenes and prefabs in code, as the editor's inspector would wire them.
/// </summary>
public static class Build
{
	/// <summary>Blank placeholder sprites, one per name (there is no art and no renderer).</summary>
	public static Sprite Blank(string name)
	{
		// Each call creates a new sprite, so two objects given the same name never share one.
		return UnityEngine.Sprite.Create(100, 100, name);
	}

	public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		// With worldPositionStays false the transform keeps its local values, so the position set
		// next is relative to the parent; a null parent leaves the object at the scene root.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static SpriteRenderer Sprite(string name, Transform parent, string sprite, float x = 0, float y = 0, float z = 0)
	{
		var r = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
		// A null sprite name leaves the renderer without a sprite, as the prefabs' star and
		// gameplay slots are built.
		if (sprite != null) r.sprite = Blank(sprite);
		return r;
	}

	public static TextMesh TextMesh(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		var t = Obj(name, parent, x, y).AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>A world-space touch button (SpriteRenderer, BoxCollider2D and the game's Button).</summary>
	public static global::Button TouchButton(string name, Transform parent, GameObject listener, string message, float x = 0, float y = 0, params int[] args)
	{
		// The button's sprite takes the button's own name.
		var go = Sprite(name, parent, name, x, y).gameObject;
		go.AddComponent<BoxCollider2D>();
		var b = go.AddComponent<global::Button>();
		b.listener = listener;
		b.message = message;
		// With no extra arguments, params gives an empty array, not null.
		b.intParameters = args;
		return b;
	}

	public static Canvas Canvas(string name, Transform parent)
	{
		// The RectTransform is given at construction, so the canvas and everything under it are UI
		// objects.
		var go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		go.AddComponent<CanvasScaler>();
		return go.AddComponent<Canvas>();
	}

	public static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
	{
		var go = new GameObject(name, typeof(RectTransform));
		var rt = (RectTransform)go.transform;
		if (parent != null) rt.SetParent(parent, false);
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		return rt;
	}

	public static Text Text(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		var t = Rect(name, parent, x, y).gameObject.AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent, string sprite, float x = 0, float y = 0)
	{
		var i = Rect(name, parent, x, y).gameObject.AddComponent<Image>();
		if (sprite != null) i.sprite = Blank(sprite);
		return i;
	}

	/// <summary>A UI button with an image; the host's "click NAME" presses it.</summary>
	public static UnityEngine.UI.Button UIButton(string name, Transform parent, UnityAction action, float x = 0, float y = 0)
	{
		var go = Image(name, parent, name, x, y).gameObject;
		var b = go.AddComponent<UnityEngine.UI.Button>();
		// A null action gives a button with no listener, as the saved-map row's loadMap button is
		// built.
		if (action != null) b.onClick.AddListener(action);
		return b;
	}
}
