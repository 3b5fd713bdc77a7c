/*
 * Pulses a brightness wave across the images, using unscaled time so it keeps running whatever the
 * time scale.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	public UnityEngine.UI.Image[] image;
	float state;

	void Update()
	{
		state -= Time.unscaledDeltaTime* 15;
		if (state < 0) {
			state += 18;
		}
		for (int i = 0; i < image.Length; ++i) {
			float statePart = i + state;
			if (statePart > 18) {
				statePart -= 18;
			}

			// A statePart in 0–18 maps to a grey of 0.3–1.0, so 9 gives 0.65.
			float light = 0.3f + (statePart / 18f) * 0.7f;

			var col = image [i].color;
			col.r = light;
			col.g = light;
			col.b = light;

			image [i].color = col;
		}
	}
}
