using UnityEngine;

/// <summary>
/// Singleton kept across scenes with build-wide settings, such as the store the build targets.
/// </summary>
public class GeneralProperties : MonoBehaviour {
	public enum EPlatform {
		googlePlay,
		amazon
	}

	public static GeneralProperties instance = null;

	public EPlatform platform = EPlatform.googlePlay;

	void Awake() {
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;

		transform.parent = null;
		DontDestroyOnLoad(gameObject);
	}
}
