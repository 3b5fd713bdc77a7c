/*
 * Saves the map through the editor's save panel on the first frame, then every five seconds, and
 * again on every OnApplicationPause call, whether pausing or resuming.
 */
namespace MapEditor {
using UnityEngine;

public class AutomaticSave : MonoBehaviour {
	#region Fields
	
	private float _timeNextSave;
	private const float TIME_AUTOMATIC_SAVE = 5f;
	private SavePanelController _savePanelController;
	
	#endregion
	
	#region Unity Methods
	
	void Awake () {
		_savePanelController = EditorController.instance.savePanelController;
	}

	void Start () {
		_timeNextSave = Time.time;
	}

	void Update () {
		if(Time.time >= _timeNextSave){
            _timeNextSave = Time.time + TIME_AUTOMATIC_SAVE;
            _savePanelController.save();
		}
	}
	#endregion
	void OnApplicationPause(bool pause) {
		_savePanelController.save();
	}
}
}
