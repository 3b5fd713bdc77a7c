using UnityEngine;

/// <summary>
/// One indicator a page: the current page's is drawn opaque, the others faded. Each indicator
/// carries its own Button sending indicatorTouch(index) to the scroll's object.
/// </summary>
public class GenericScrollIndicator : MonoBehaviour
{
	public GameObject[] indicators;

	GenericScroll scroll;

	static readonly Color faded = new Color(1, 1, 1, 0.4f);

	void Start()
	{
		scroll = FindObjectOfType<GenericScroll>();
	}

	void Update()
	{
		for (int i = 0; i < indicators.Length; ++i) {
			SpriteRenderer sprite = indicators[i].GetComponent<SpriteRenderer>();
			if (sprite != null)
				sprite.color = i == scroll.menuPosition ? Color.white : faded;
		}
	}
}
