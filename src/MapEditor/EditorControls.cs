/*
 * Polls touches every frame and stores up to two positions normalised to 0..1, with y flipped so 0
 * is the top. It also tracks a two-finger pinch, whose per-frame change in distance is exposed as
 * scale.
 */
namespace MapEditor {
	using UnityEngine;
	public class EditorControls : MonoBehaviour {
		
		#region Fields
		private const int MAX_TOUCHES = 2;
		public int numTouches;
		[HideInInspector]
		public Vector2[] posicion = new Vector2[MAX_TOUCHES];
		
		private float _scale;
		public float scale {
			get{ return _scale;}
		}
		private bool _scaling;
		public bool scaling{
			get{ return _scaling;}
		}
		private float _distanceAnt;
		#endregion
		
		#region Unity Methods
		private Vector2 lastTouchLocation1;
		private Vector2 lastTouchLocation2;
		private float _pixelInches;
		void Awake() {
			// Divisor for touch coordinates, the square root of the screen area in pixels; e.g.
			// 1920x1080 gives 1440, so pinch distances barely depend on resolution.
			_pixelInches = Mathf.Sqrt(Screen.width*Screen.height);
		}
		
		void Update(){
			numTouches = Input.touchCount;
			int i = 0;
			foreach( Touch touch in Input.touches )
			{
				// Touches past the second are ignored, so posicion never overflows.
				if( i >= MAX_TOUCHES)
				{
					break;
				}
				posicion[i].x = touch.position.x/Screen.width;
				posicion[i].y = 1 - touch.position.y/Screen.height;
				i++;
			}
			
			if(numTouches != 2){
				_scaling = false;
			}
			
			if(numTouches == 2){
				if(_scaling){
					Touch touch1 =  Input.touches[0];
					Touch touch2 =  Input.touches[1];
					
					Vector2 touch1Location = (new Vector2(touch1.position.x,Screen.height-touch1.position.y)) / _pixelInches;
					Vector2 touch2Location = (new Vector2(touch2.position.x,Screen.height-touch2.position.y)) / _pixelInches;
					
					float distance = Vector2.Distance(touch1Location,touch2Location);
					
					
					// Positive when the fingers spread, negative when they close.
					_scale = distance - _distanceAnt;
					
					_distanceAnt = distance;
					
					lastTouchLocation1 = touch1Location;
					lastTouchLocation2 = touch2Location;
				}else{
					_scaling = true;
					_scale = 0;
					Touch touch1 =  Input.touches[0];
					Touch touch2 =  Input.touches[1];
					
					Vector2 touch1Location = (new Vector2(touch1.position.x,Screen.height-touch1.position.y)) / _pixelInches;
					Vector2 touch2Location = (new Vector2(touch2.position.x,Screen.height-touch2.position.y)) / _pixelInches;
					
					
					lastTouchLocation1 = touch1Location;
					lastTouchLocation2 = touch2Location;
					
					_distanceAnt = Vector2.Distance(lastTouchLocation1,lastTouchLocation2);
				}
			}else{
				_scaling = false;
			}
		}
		#endregion
	}
}
