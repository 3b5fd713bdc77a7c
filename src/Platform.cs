/*
 * Moves a platform up and down as a timed loop. startMoving turns a waiting state into a
 * direction. Each try method then either claims the next cell and schedules FinishMoving after
 * MOVEMENT_TIME, or flips to the other waiting state and schedules startMoving after TIME_WAIT.
 * FinishMoving releases the old cell and calls startMoving, so the platform keeps going one way
 * until blocked.
 */
using UnityEngine;

public class Platform : Movable
{
    enum State
    {
        waitUp,
        waitDown,
        up,
        down
    }

    public bool isGoingDown()
    {
        return (state == State.down);
    }

    private State state;

    private float time;

    private const int TIME_WAIT = 1000;

    private void Awake() {
        state = State.waitUp;
        EventManager.instance.addEvent(TIME_WAIT, startMoving);
    }

    void Update() {
        if (Moving) {
            UpdatePosition();
        }
    }

    private void FinishMoving() {
        Moving = false;
        if (Map.instance.tiles[lastPos.x, lastPos.y] == gameObject) {
            Map.instance.tiles[lastPos.x, lastPos.y] = null;
        }
        UpdatePosition();
        Map.instance.checkListeners(lastPos);
        startMoving();
    }

    private void startMoving() {
        state = (state == State.waitUp) ? State.up : ((state == State.waitDown) ? State.down : state);

        if (state == State.up) {
            tryMoveUp();
        }
        else {
            tryMoveDown();
        }
    }

    private void tryMoveDown() {
        GameObject below = Map.instance.tiles[pos.x, pos.y - 1];
        if (below == null) {
            lastPos = pos;
            pos.y--;
            // Going down, the old cell is freed at once, and the relic that stood on it, now two
            // cells above, is asked to fall.
            Map.instance.tiles[lastPos.x, lastPos.y] = null;
            Map.instance.tiles[pos.x, pos.y] = gameObject;

            Relic.checkRelicGravity(pos.x, pos.y + 2);

            EventManager.instance.addEvent(MOVEMENT_TIME, FinishMoving);
            Moving = true;
        }
        else {
            state = State.waitUp;
            EventManager.instance.addEvent(TIME_WAIT, startMoving);
        }
    }

    private void tryMoveUp() {
        GameObject other = Map.instance.tiles[pos.x, pos.y + 1];
        // A relic above is pushed, together with the stack over it, through moveUp; anything else
        // blocks, and the platform waits and then heads down.
        if (other != null) {
            Relic r = other.GetComponent<Relic>();
            if (r != null && r.moveUp() == true) {
                lastPos = pos;
                pos.y++;
                Map.instance.tiles[pos.x, pos.y] = gameObject;

                EventManager.instance.addEvent(MOVEMENT_TIME, FinishMoving);
                Moving = true;
            }
            else {
                state = State.waitDown;
                EventManager.instance.addEvent(TIME_WAIT, startMoving);
            }
        }
        else {
            lastPos = pos;
            pos.y++;
            // Going up, the old cell stays held until FinishMoving frees it.
            Map.instance.tiles[pos.x, pos.y] = gameObject;

            EventManager.instance.addEvent(MOVEMENT_TIME, FinishMoving);
            Moving = true;
        }
    }
}
