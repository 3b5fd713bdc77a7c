using UnityEngine;

/// <summary>
/// Собственный класс для взаимодействия с системным
/// звуком андроид-утройства.
/// </summary>
public class AndroidVolume : MonoBehaviour {
	/// <summary>
	/// Максимальное значение громкости.
	/// </summary>
	public const int MAX_VOLUME = 15;
	/// <summary>
	/// Относительная громкость устройства от 0 до 1.
	/// </summary>
	private float _volume;
	/// <summary>
	/// Работой с андроид-кодом.
	/// </summary>
	private int _androidVolume;

	/// <summary>
	/// Геттер масштабированной громкости.
	/// </summary>
	/// <value>Масштабированная громкость.</value>
	public float volume {
		get {
			return _volume;
		}
		// Only stores the value; it does not change the device volume, which setVolume does.
		set {
			_volume = value;
		}
	}
	/// <summary>
	/// Геттер громкости на андроид-устройстве.
	/// </summary>
	/// <value>Громкость на андроид-устройстве.</value>
	public int androidVolume {
		get {
			return _androidVolume;
		}
		set {
			_androidVolume = value;
		}
	}
	
	/// <summary>
	/// Reads the device volume once at startup, so volume is already filled when other scripts
	/// first read it.
	/// </summary>
	private void Awake()
	{
		getVolume();
	}
	
	/// <summary>
	/// Взаимодействует с java-кодом, извлекает актуальную громкость андроид-устройства,
	/// нормализовывает её в диапазон от 0 до 1 и помещает её в поле volume.
	/// </summary>
	/// <returns>Текущую громкость устройства.</returns>
	public float getVolume()
	{
		AndroidJavaClass volumeManager =
			new AndroidJavaClass("pelrorix.VolumeManager");
		AndroidJavaClass unityPlayer =
			new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity =
			unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Disposes the manager and player classes and the activity reference after the call.
		using (unityPlayer) {
			using (activity) {
				_androidVolume = volumeManager.CallStatic<int>(
					"getAndroidVolume",
					activity);
			}
		}
		volumeManager.Dispose();
		// Cast to float before dividing; integer division would give 0 for every level below
		// MAX_VOLUME. Example: 9 / 15 = 0.6.
		_volume = (float)_androidVolume / MAX_VOLUME;
		return _volume;
	}

	/// <summary>
	/// Устанавливает громкость устройства. Входящий аргумент нормиализуется
	/// в диапазоне от 0 до 1.
	/// </summary>
	/// <param name="volume">Громкость.</param>
	public void setVolume(float volume)
	{
		// Rounds to the nearest whole step, e.g. 0.5 * 15 = 7.5 becomes 8. The input is not
		// clamped, so values outside 0 to 1 pass through unchanged.
		_androidVolume = Mathf.RoundToInt(volume * MAX_VOLUME);
		AndroidJavaClass volumeManager =
			new AndroidJavaClass("pelrorix.VolumeManager");
		AndroidJavaClass unityPlayer =
			new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity =
			unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		using (unityPlayer) {
			using (activity) {
				volumeManager.CallStatic(
					"setAndroidVolume",
					activity,
					_androidVolume);
			}
		}
		volumeManager.Dispose();
	}
}
