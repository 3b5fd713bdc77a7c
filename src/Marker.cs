/*
 * Draws the move counter: two star thresholds along a bar, the moves left for each, and a progress
 * bar that shrinks as moves are spent. setStartMovements fixes the totals the bar is measured
 * against, movement counts one move, and updateProgress recomputes the texts, the disabled stars
 * and the bar length.
 */
using UnityEngine;

public class Marker : MonoBehaviour
{
    public SpriteRenderer star1;
    public SpriteRenderer star2;
    public SpriteRenderer star3;
    public TextMesh text2;
    public TextMesh text3;
    
    public Sprite starDisable;

    public int movements3;
    public int movements2;
    public int currentMovement;

    private const float MIN_STAR_POS = -4f;
    private const float MAX_STAR_POS = 5.78f;

    public GameObject movsLeft;
    public Transform movsRight;
    public Transform movsCenter;

    private int maxMovs3;
    private int maxMovs2;

    void Start()
    {
        currentMovement = 0;
        Vector3 pos = star3.transform.localPosition;
        // The three-star marker sits at the fraction movements2 / (movements2 + movements3) along
        // the bar, e.g. 3 and 5 give 3/8 of 9.78 from -4, about -0.33; both zero give 0/0 = NaN,
        // replaced below by 0.
        pos.x = (1f * movements2 / (movements2 + movements3)) * (MAX_STAR_POS - MIN_STAR_POS) + MIN_STAR_POS;
        if (float.IsNaN(pos.x))
        {
            pos.x = 0;
        }
        star3.transform.localPosition = pos;

        text2.text = movements2.ToString();
        pos = text2.transform.localPosition;
        pos.x = (star3.transform.localPosition.x + star2.transform.localPosition.x) / 2;
        text2.transform.localPosition = pos;

        text3.text = movements3.ToString();
        pos = text3.transform.localPosition;
        pos.x = (MAX_STAR_POS + star3.transform.localPosition.x) / 2;
        text3.transform.localPosition = pos;
        changeOrientation();
    }

    public void changeOrientation()
    {
        Vector3 scale = Vector3.one;
        Vector3 pos = transform.position;
        if (Util.landscape)
        {
            scale.x = scale.y = Camera.main.orthographicSize / 10;
            pos.y = Camera.main.orthographicSize * 0.92f;
        }
        else
        {
            // In portrait the size follows the visible width, orthographicSize * width / height *
            // 2, taking 4.8% of it; the top offset below is 8% of that width.
            float xyScale = Camera.main.orthographicSize * Screen.width / Screen.height * 2 * 0.08f * 0.6f;
            scale.x = scale.y = xyScale;
            pos.y = Camera.main.orthographicSize - Camera.main.orthographicSize * Screen.width / Screen.height * .16f;
        }

        transform.position = pos;
        transform.localScale = scale;
    }

    public void setProgress(float porcentage)
    {
        // NaN arrives when both maximum move counts are zero.
        if (float.IsNaN(porcentage)) {
            porcentage = 0.1f;
        }
        movsCenter.localScale = new Vector3(9.8f * porcentage, 0.86f, 1);

        movsCenter.localPosition = new Vector3(-4.4f + (porcentage) * 4.91f, 0, -0.1f);
        // The centre piece grows from the left end and the right cap follows its edge; at 0.5 the
        // centre is 4.9 wide and the cap sits at 0.655.
        movsRight.localPosition = new Vector3(-4.19f + porcentage * 9.69f, 0, -0.11f);

    }

    public void setStartMovements(int star2, int star3)
    {
        maxMovs2 = star2;
        maxMovs3 = star3;
        setMovements(star2, star3);
    }

    public void setMovements(int star2, int star3) {
        movements2 = star2;
        movements3 = star3;

        text2.text = movements2.ToString();
        text3.text = movements3.ToString();

        updateProgress();
    }

    public void movement()
    {
        currentMovement++;

        updateProgress();
    }

    public void updateProgress()
    {
        int star3Left = movements3 - currentMovement;
        if (star3Left < 0)
            star3.sprite = starDisable;

        star3Left = (star3Left < 0) ? 0 : star3Left;
        text3.text = star3Left.ToString();

        // The two-star budget starts after the three-star one: with 5 and 3, move 6 leaves -1 for
        // three stars, shown as 0 with that star disabled, and 2 for two stars, so the bar is (2 +
        // 0) / 8 = 0.25.
        int star2Left = movements3 + movements2 - currentMovement;
        if (star2Left < 0)
        {
            movsLeft.SetActive(false);
            movsRight.gameObject.SetActive(false);
            movsCenter.gameObject.SetActive(false);
            star2.sprite = starDisable;
        }
        
        star2Left = Mathf.Clamp(star2Left, 0, movements2);
        text2.text = star2Left.ToString();

        float total = maxMovs2 + maxMovs3;
        float value = (star2Left + star3Left) / total;
        setProgress(value);
    }
}
