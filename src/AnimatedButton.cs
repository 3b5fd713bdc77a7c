using UnityEngine;

/// <summary>
/// Pulses the scale between its starting size and that size times 1 + incrementarTamano while
/// animation is on.
/// </summary>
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
		// The rest size is whatever scale the object has on Awake.
		_normalScale = transform.localScale;
	}
	
	void Update() {
		if (_blockAnimation) return;
		
		// When animation is turned off, it keeps shrinking until it is back at rest size, then
		// stops.
		if (!_animationON) {
			if (transform.localScale.x == _normalScale.x) {
				return;
			} else {
				velocidadCambioTamano = -Mathf.Abs(velocidadCambioTamano);
			}
		}
		
		_animationStatus += Time.deltaTime;
		Vector3 ts = transform.localScale;
		ts.x = ts.x + Time.deltaTime * velocidadCambioTamano;
		// y moves in proportion to x so the aspect ratio stays the same.
		ts.y = ts.y + Time.deltaTime * velocidadCambioTamano * _normalScale.y/_normalScale.x;
		
		if (ts.x > _normalScale.x*(1+incrementarTamano)) {
			ts.x = _normalScale.x*(1+incrementarTamano);
			ts.y = _normalScale.y*(1+incrementarTamano);
			velocidadCambioTamano = -Mathf.Abs(velocidadCambioTamano);
			_animationStatus = 0;
		}
		
		if (ts.x < _normalScale.x) {
			ts.x = _normalScale.x;
			ts.y = _normalScale.y;
			velocidadCambioTamano = Mathf.Abs(velocidadCambioTamano);
			_animationStatus = 0;
		}
		
		transform.localScale = ts;
	}
	
	void buttonDown() {
		// While pressed, the pulse freezes at its current scale.
		_blockAnimation = true;
	}
	
	void buttonUp() {
		_blockAnimation = false;
		_animationStatus = 0;
	}
}
