/*
 * Slides the panel horizontally between 0 and hidePosX each time clickShowHide toggles it, and
 * swaps the arrow sprite. Speed is twice the hide distance per second, so a full slide lasts about
 * half a second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MapEditor{
	public class SavePanelAppear : MonoBehaviour {
		public float hidePosX { get; set; }


		private float VELOCITY ;
		private bool isHide = false;
		public UnityEngine.UI.Image showHideArrow;
		public Sprite hideSprite;
		public Sprite showSprite;

		private Vector2 anchoredPosition;
		private RectTransform _rectTransform;
		private bool _animating = false;
		void Awake() {
			// ConstantPhysicalWidth overwrites this default from its Start, which runs after every
			// Awake.
			hidePosX = -282;
			_rectTransform = GetComponent<RectTransform>();
		}
		public void clickShowHide() {
			isHide = !isHide;
			_animating = true;
			showHideArrow.sprite = isHide ? showSprite : hideSprite	;
		}

		// Update is called once per frame
		void Update () {
			if(_animating == false) return;
			VELOCITY = Mathf.Abs(hidePosX) * 2f;
			anchoredPosition = _rectTransform.anchoredPosition;
			if(isHide) {
				anchoredPosition.x -= Time.deltaTime*VELOCITY;
				// Overshoot is clamped, and that ends the animation.
				if(anchoredPosition.x < hidePosX) {
					anchoredPosition.x = hidePosX;
					_animating = false;
				}
			} else {
				anchoredPosition.x += Time.deltaTime*VELOCITY;
				if(anchoredPosition.x > 0) {
					anchoredPosition.x = 0f;
					_animating = false;
				}
			}
			_rectTransform.anchoredPosition = anchoredPosition;
		}
	}
}
