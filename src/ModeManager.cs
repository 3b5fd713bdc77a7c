using UnityEngine;

/// <summary>
/// Records the player's moves and plays a recorded move list back (the solution viewer).
/// </summary>
public class ModeManager : MonoBehaviour {
    public enum EMode {
        normal,
        replay
    }

    /// <summary>
    /// A move list: three chars a move, the relic's cell as Util.PointToStringAz and 'l' or 'r'
    /// for the swipe direction, e.g. "DBrECl".
    /// </summary>
    public class Replay {
        public string moves = "";

        public void addEvent(Point cell, EDirection dir) {
            moves += Util.PointToStringAz(cell) + (dir == EDirection.left ? 'l' : 'r');
        }

        public override string ToString() {
            return moves;
        }
    }

    public static ModeManager instance;

    public EMode mode = EMode.normal;

    public Replay saveReplay = new Replay();

    /// <summary>
    /// Seconds with no relic moving before the next move is played.
    /// </summary>
    private const float QUIET_TIME = 0.3f;

    private string replayMoves = "";
    private int replayIndex;
    private float lastBusyTime;
    private bool replayLogged;

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Restarts the board and plays moves, one each time the board has settled.
    /// </summary>
    public void startReplay(string moves) {
        mode = EMode.replay;
        replayMoves = moves.Trim();
        replayIndex = 0;
        saveReplay = new Replay();

        EventManager.instance.restart();
        GameController.instance.marker.currentMovement = 0;
        GameController.instance.mapLoader.restart();

        lastBusyTime = Time.time;
    }

    void Update() {
        if (mode == EMode.normal) {
            // The move list is printed once the level is cleared, so it can be kept as a solution.
            if (CompleateMenu.exits && !replayLogged) {
                replayLogged = true;
                Debug.Log("Replay: " + saveReplay);
            }
            return;
        }

        if (replayIndex + 3 > replayMoves.Length || GameController.instance.lose) {
            return;
        }

        // Settled: no relic has moved for QUIET_TIME. Platforms keep running, so pending events
        // are not waited for.
        foreach (Relic r in FindObjectsOfType<Relic>()) {
            if (r.Moving) {
                lastBusyTime = Time.time;
                break;
            }
        }
        if (Time.time - lastBusyTime < QUIET_TIME) {
            return;
        }

        Point cell = Util.StringToPointAz(replayMoves.Substring(replayIndex, 2));
        int dir = replayMoves[replayIndex + 2] == 'l' ? -1 : 1;

        // A platform may carry the relic away for a while, so the move waits for it to stand on
        // the recorded cell.
        Relic relic = null;
        if (Map.instance.tiles[cell.x, cell.y] != null) {
            relic = Map.instance.tiles[cell.x, cell.y].GetComponent<Relic>();
        }
        if (relic == null || relic.pos != cell) {
            return;
        }

        replayIndex += 3;
        relic.move(dir);
    }
}
