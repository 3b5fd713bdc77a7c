/*
 * Tints the sprite, or every sprite under it, with color while pressed, and puts the saved colors
 * back on release.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangeColorWhenTouch : MonoBehaviour {
	public Color color = Color.gray;
	
	private bool _selected = false;
	public bool selected {
		get {
			return _selected;
		}
		set {
			if (_selected == value) return;
			_selected = value;
		}
	}
	
	private Color _normalColor;
	
	public bool applyToChilds = false;
	public List<Color> _childNormalColors;

	void Awake() {
	}

	// Update is called once per frame
	void Update () {
		if (!_selected) {
			if (GetComponent<AnimatedButton>() != null) return;
			return;
		}
	}
	
	void buttonDown() {
		if (!enabled) return;
		// A second press while tinted is ignored; otherwise the saved colors would be overwritten
		// with the tint.
		if (_selected) return;
		
		if (applyToChilds) {
			// Colors are saved in the order GetComponentsInChildren returns the sprites. buttonUp
			// puts them back by that same index, so the child sprites must not change between
			// press and release.
			_childNormalColors = new List<Color>();
			foreach (var oneSprite in GetComponentsInChildren<SpriteRenderer>()) {
				_childNormalColors.Add(oneSprite.color);
				oneSprite.color = color;
			}
		} else {
			_normalColor = GetComponent<SpriteRenderer>().color;
			GetComponent<SpriteRenderer>().color = color;
		}
		
		_selected = true;
	}
	
	void buttonUp() {
		if (!_selected) return;
		if (applyToChilds) {
			int i = 0;
			foreach (var oneSprite in GetComponentsInChildren<SpriteRenderer>()) {
				oneSprite.color = _childNormalColors.ElementAt(i);
				i++;
			}
		} else {
			GetComponent<SpriteRenderer>().color = _normalColor;
		}
		
		_selected = false;
	}
}
