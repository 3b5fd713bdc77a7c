/*
 * At Start it moves the object once to a corner, an edge centre or the centre of the main
 * orthographic camera's view, taking the camera as centred on the origin, and then removes this
 * component.
 */
using UnityEngine;

public class SpritePosition : MonoBehaviour {
    public enum EPosition {center, topLeft, topRight, downRight, downLeft, topCenter, downCenter, middleRight, middleLeft};
    public Vector2 margin;
    public EPosition position;

    public bool basedOnSprite = true;

	// Use this for initialization
	void Start () {
		applyPosition();
	}

    public void applyPosition() {
        Vector3 pos = transform.position;
        int x = 0;
        int y = 0;

        // x and y are the directions from the matching screen edge toward the centre, for example
        // topLeft gives x 1 and y -1; center leaves both at 0, so the object goes to the origin
        // plus the margin.
        switch (position) {
            case EPosition.topLeft:
                y = -1;
                x = 1;
                break;
            case EPosition.topRight:
                y = -1;
                x = -1;
                break;
            case EPosition.downRight:
                y = 1;
                x = -1;
                break;
            case EPosition.downLeft:
                y = 1;
                x = 1;
                break;

            case EPosition.topCenter:
                y = -1;
                x = 0;
                break;

            case EPosition.downCenter:
                y = 1;
                x = 0;
                break;

            case EPosition.middleLeft:
                y = 0;
                x = 1;
                break;

            case EPosition.middleRight:
                y = 0;
                x = -1;
                break;
        }

        // Half the size comes from the scale, and when basedOnSprite is set it is multiplied by
        // the sprite's bounds.
        float x_size = transform.localScale.x / 2;
        float y_size = transform.localScale.y / 2;

        if (basedOnSprite) {
            // si esta basado en el sprite, le aplicamos la escala mas los parametros
            Sprite sprite = GetComponent<SpriteRenderer>().sprite;


            x_size *= sprite.bounds.size.x;
            y_size *= sprite.bounds.size.y;
        }
        

        // With ortho size 5, half height 0.5, margin 0.1 and topLeft, y is (-5 + 0.5 + 0.1) * -1 =
        // 4.4, so the sprite's top edge sits at 4.9.
        pos.y = (-Camera.main.orthographicSize + y_size + margin.y)*y;
        // The half width of the view is the ortho size times the aspect ratio.
        pos.x = (-Camera.main.orthographicSize * (Screen.width /(float) Screen.height) + x_size + margin.x) * x;

        // On a centred axis the edge formula gives 0, so the margin is added as a plain offset.
        if (x == 0) {
            pos.x += margin.x;
        }
        if (y == 0) {
            pos.y += margin.y;
        }

        transform.position = pos;
        // Only this component is removed; the object stays where it was placed and keeps its z.
        Destroy(this);
    }
}
