/*
 * Represents one level tile. Start fills the first N star slots with the world's star sprite,
 * where N is the saved star count, and setLocked dims the tile or restores it.
 */
using UnityEngine;

public class MenuElement : MonoBehaviour
{
	public int numMap;
	public TextMesh levelText;
	public SpriteRenderer gameplay;
	public SpriteRenderer background;
	public SpriteRenderer[] stars;

	int numStars;

    public void Start()
    {
		numStars = Data.getStars (numMap);

		Sprite s = null;
		for (int i = 0; i < numStars; ++i) {
			if (s == null) {
				// The world is (numMap-1)/12, so map 13 uses star1; the sprite is loaded only when
				// at least one star has been earned.
				s = Resources.Load<Sprite> ("Sprites/Menu/star" + ((numMap - 1) / 12));
			}
			this.stars [i].sprite = s;
		}
    }


	public void setLocked(bool locked){

		Color white = Color.white;
		Color textColor = levelText.color;

		if (locked) {
			white.a = 0.4f;
			textColor.a = 0.4f;
		} else {
			textColor.a = 1;
		}

		background.color = white;
		gameplay.color = white;
		for (int i = 0; i < 3; ++i) {
			stars [i].color = white;
		}
		levelText.color = textColor;
	}
}
