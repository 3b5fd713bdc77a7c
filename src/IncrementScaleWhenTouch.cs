/*
 * Grows the object's scale while pressed and shrinks it back after release, at
 * velocidadCambioTamano per second. The scale stays between the starting scale and that scale
 * times 1 plus incrementarTamano.
 */
using UnityEngine;

public class IncrementScaleWhenTouch : MonoBehaviour {
	public float incrementarTamano=0.2f;
	public float velocidadCambioTamano=0.3f;
	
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
	
	private Vector3 _normalScale= Vector3.one;
	
	void Awake() {
		_normalScale = transform.localScale;
	}
	
	void Update() {
		if (!_selected) {
			// When released on an object that also has an AnimatedButton, it stops here so that
			// only the pulse drives the scale.
			if (GetComponent<AnimatedButton>() != null) return;
		}

		Vector3 ts = transform.localScale;
		// The sign comes from _selected: it grows while pressed and shrinks otherwise. The y step
		// keeps the starting x/y proportion.
		ts.x = ts.x + Time.deltaTime * velocidadCambioTamano*(_selected ? 1 : -1);
		ts.y = ts.y + Time.deltaTime * velocidadCambioTamano*(_selected ? 1 : -1) * _normalScale.y/_normalScale.x;
		
		if (ts.x > _normalScale.x*(1+incrementarTamano)) {
			ts.x = _normalScale.x*(1+incrementarTamano);
			ts.y = _normalScale.y*(1+incrementarTamano);
		}

		if (ts.x < _normalScale.x) {
			ts.x = _normalScale.x;
			ts.y = _normalScale.y;
		}
		
		transform.localScale = ts;
	}
	
	void buttonDown() {
		if (!enabled) return;
		_selected = true;
	}
	
	void buttonUp() {
		_selected = false;
	}
}
