/*
 * Keeps one analytics session for the whole app. The first instance outlives scene loads and opens
 * a FlurryAgent session with the Android key; any later copy destroys itself. Static logEvent
 * calls do nothing until that session exists. App pause ends the session, and resume starts a new
 * one with a page view.
 */
using System.Collections.Generic;
using UnityEngine;

public class Flurry : MonoBehaviour {
    private static FlurryAgent _flurry;
    public string androidKey;
    public string iosKey;

    private string key;

    void Awake() {
        // A set static agent means an earlier instance already owns the session.
        if(_flurry != null) {
            Destroy(gameObject);
            return;
        }

        key = androidKey;

        if (string.IsNullOrEmpty(key)) {
            Debug.LogError("La clave de flurry no deberia ser nula");
        }

        // DontDestroyOnLoad applies only to root objects, so the object is detached from its
        // parent first.
        transform.parent = null;
        DontDestroyOnLoad(gameObject);

        _flurry = new FlurryAgent();
        _flurry.onStartSession(key);
        _flurry.onPageView();   // se envia en unity una sola llamada a la hora de empezar la sesion
    }

    void Start() {
        string log = "OpenGame";
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        // Start relies on GeneralProperties.instance already existing.
        parameters.Add("Platform", GeneralProperties.instance.platform.ToString());

        

        logEvent(log, parameters);
    }


    public static void logEvent(string log) {
        if(_flurry == null) {
            return;
        }

        _flurry.logEvent(log);
    }

    public static void logEvent(string log, Dictionary<string, string> parameters) {
		if(_flurry == null) {
			return;
		}

		_flurry.logEvent(log, parameters);
	}

    public void OnApplicationPause(bool pause) {

        // A duplicate that destroyed itself in Awake may still get this callback, so it checks for
        // the agent first.
        if (_flurry == null) {
            return;
        }

        if (pause) {
            _flurry.onEndSession();
        } else {
            _flurry.onStartSession(key);
            _flurry.onPageView();
        }
    }

    public void OnApplicationQuit() {
        if (_flurry == null) {
            return;
        }
        _flurry.onEndSession();
    }

    /// <summary>
    /// A dictionary with a to 1 and b to 2 gives {a,1}{b,2}, in enumeration order; an empty one
    /// gives an empty string.
    /// </summary>
    public static string dictionaryToString (Dictionary<string, string > dic) {
        IEnumerator<KeyValuePair<string,string>> enumerator = dic.GetEnumerator();

        string text = "";
        while (enumerator.MoveNext()) {
            KeyValuePair<string,string> kv = enumerator.Current;
            text += "{" + kv.Key + "," + kv.Value + "}";
        }

        return text;
    }
}
