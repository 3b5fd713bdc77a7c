using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings menu's inspector wiring: the volume slider starts at the volume AndroidVolume read on
/// Awake and, moved, sets the device volume; the close button removes the menu.
/// </summary>
public class SettingsMenuWiring : MonoBehaviour
{
	public AndroidVolume volume;
	public Slider slider;

	void Start()
	{
		slider.value = volume.volume;
		slider.onValueChanged.AddListener(volume.setVolume);
	}

	public void close()
	{
		Destroy(gameObject);
	}
}
