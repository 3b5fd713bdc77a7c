/*
 * Makes an object pulse in size. Each frame it moves its scale between the starting scale and that
 * scale times 1 plus incrementarTamano, and reverses direction at each bound. buttonDown holds the
 * current size until buttonUp. With animationON false, it shrinks back to the starting scale and
 * then stops.
 */
using UnityEngine;

public class AnimatedButton : MonoBehaviour {
	
	public float incrementarTamano=0.2f;
	public float velocidadCambioTamano=0.3f;
	
	private float _animationStatus = 0;
	private Vector3 _normalScale= Vector3.one;
	
	public bool _animationON = true;
	public bool animationON {
		get {
			return _animationON;
		}
		set {
			if (_animationON == value) return;
			_animationON = value;
		}
	}
	
	//button pressed
	private bool _blockAnimation = false;

		
	public void Awake() {
		_blockAnimation = false;
		_animationStatus = 0;
		_normalScale = transform.localScale;
	}
	
	void Update() {
		if (_blockAnimation) return;
		
		if (!_animationON) {
			if (transform.localScale.x == _normalScale.x) {
				return;
			} else {
				// Forcing the speed negative makes it shrink. The lower clamp then sets the exact
				// starting x, and the equality check above stops the updates.
				velocidadCambioTamano = -Mathf.Abs(velocidadCambioTamano);
			}
		}
		
		_animationStatus += Time.deltaTime;
		Vector3 scale = transform.localScale;
		scale.x = scale.x + Time.deltaTime * velocidadCambioTamano;
		// The y step is scaled by the y/x ratio of the starting scale, so the proportions stay the
		// same while it grows.
		scale.y = scale.y + Time.deltaTime * velocidadCambioTamano * _normalScale.y/_normalScale.x;
		
		// With the default 0.2, a 1x1 scale turns around at 1.2 and again at 1.
		if (scale.x > _normalScale.x*(1+incrementarTamano)) {
			scale.x = _normalScale.x*(1+incrementarTamano);
			scale.y = _normalScale.y*(1+incrementarTamano);
			velocidadCambioTamano = -Mathf.Abs(velocidadCambioTamano);
			_animationStatus = 0;
		}
		
		if (scale.x < _normalScale.x) {
			scale.x = _normalScale.x;
			scale.y = _normalScale.y;
			velocidadCambioTamano = Mathf.Abs(velocidadCambioTamano);
			_animationStatus = 0;
		}
		
		transform.localScale = scale;
	}
	
	void buttonDown() {
		_blockAnimation = true;
	}
	
	void buttonUp() {
		_blockAnimation = false;
		_animationStatus = 0;
	}
}
