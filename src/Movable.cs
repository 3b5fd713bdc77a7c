/*
 * Adds timed sliding between two grid cells to a block.
 */
using UnityEngine;

public class Movable : Block
{
    public EDirection lastDirection { get; set; }

    public const int MOVEMENT_TIME = 500;

    public Point lastPos;

    private bool _moving = false;
    public bool Moving
    {
        get
        {
            return _moving;
        }
        set
        {
            // The start time is taken only when movement begins, so setting Moving to true again
            // does not restart the slide.
            if (!_moving && value)
                _movingStartTime = EventManager.instance.gameTime;
            _moving = value;
        }
    }

    private int _movingStartTime;
    public int MovingStartTime
    {
        get { return _movingStartTime; }
    }

    public void UpdatePosition()
    {
        // Lerp clamps its factor, so the block rests at pos once MOVEMENT_TIME has passed; after
        // 250 it is halfway.
        transform.position = Vector3.Lerp(Map.getTilePosition(lastPos.x, lastPos.y),
            Map.getTilePosition(pos.x, pos.y),
            (EventManager.instance.gameTime - MovingStartTime)/(MOVEMENT_TIME+0f));
    }

}
