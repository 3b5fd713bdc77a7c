/*
 * Timed event queue counted in milliseconds since start or restart. addEvent schedules an action
 * at gameTime plus a delay in a sorted list that allows duplicate times. Each Update runs every
 * event that is due, in time order, and then moves gameTime to the current clock. delayAllEvents
 * shifts every pending event; loadScene stops event processing and loads the scene after two frame
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventManager : MonoBehaviour {
    public static EventManager instance = null;

    public SortedList<int, System.Action> events;

    [HideInInspector]
    public int gameTime;

    [HideInInspector]
    public float _startTime;

    public float unityGameTime {
        get {
            return Time.time - _startTime;
        }
    }

    void Awake() {
        instance = this;

        events = new SortedList<int, System.Action>(new DuplicateKeyComparer<int>());
        gameTime = 0;
        _startTime = Time.time;
    }

    public void restart() {
        events.Clear();
        gameTime = 0;
        _startTime = Time.time;
    }

    void executeAllPastEvents() {
        while (true) {
            if (events.Count == 0) {
                return;
            }
            KeyValuePair<int, System.Action> evento = events.First();

            int time = evento.Key;

            // At 1.25 s of game time, events at 1250 ms or earlier run and the rest wait.
            if (time > (int)(unityGameTime * 1000)) {    // no ha llegado
                return ;
            }

            if (time < gameTime) {
                Debug.LogError("No deberia ser menor el tiempo del evento");
            }
            // Setting gameTime before the call makes an addEvent inside the callback count from
            // the event's own time rather than from the frame.
            gameTime = time;
            events.RemoveAt(0);

            // Only actions whose target is a live MonoBehaviour run; the Unity bool conversion is
            // false for a destroyed component.
            if ((MonoBehaviour)evento.Value.Target) {   // si es donde no existe el target es que se ha destruido el componente, por ejemplo al destruir una bomba
                evento.Value.Invoke();
            }
        }
    }

    void Update() {
        executeAllPastEvents();
        gameTime = (int)(unityGameTime * 1000);
    }


    void ignore() {

    }

    public void addEvent(int delay, System.Action func) {
        events.Add(gameTime + delay, func);
    }


    void OnDestroy() {
        instance = null;
    }

    public void loadScene(string scene) {
        // Disabling the component stops Update, so no events run while the scene change is
        // pending.
        this.enabled = false;
        StartCoroutine(loadScene2(scene));
    }

    IEnumerator loadScene2(string scene) {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        SceneManager.LoadScene(scene);
    }


    public void delayAllEvents(int delay) {
        SortedList<int, System.Action> newEvents = new SortedList<int, System.Action>(new DuplicateKeyComparer<int>());
        // Times are rebuilt into a new list because keys in a SortedList cannot be changed in
        // place.
        foreach(KeyValuePair<int,System.Action> kv in instance.events) {
            newEvents.Add(kv.Key + delay, kv.Value);
        }
        instance.events = newEvents;
    }
}
