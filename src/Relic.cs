/*
 * Controls a relic tile. A horizontal swipe slides it one cell, it falls while the cell below
 * allows, platforms push it up, and two resting neighbours of one type destroy each other. Each
 * move claims the target cell and schedules finishMovement after MOVEMENT_TIME. finishMovement
 * frees the old cell, lets the relic above it fall, tries a match and otherwise checks gravity
 * again, so falls chain cell by cell. The static relicCount tracks live relics and completes the
 * level at zero.
 */
using UnityEngine;

public class Relic : Movable
{

    public static int relicCount = 0;

    /// <summary>
    /// -1 means no finger is followed; buttonPressed sets it and finishTouch clears it.
    /// </summary>
    private int touchingID;

    private float startTouchTime;
    private Vector2 startTouchPos;

    public SpriteRenderer graphic;

    public char type;

    // Use this for initialization
    protected void Awake()
    {
        relicCount++;
        touchingID = -1;
        lastDirection = EDirection.none;
        Sounds.loadSound(Sounds.ESound.relicDestroy);
    }

    // Update is called once per frame
    void Update()
    {
        touchDetect();
        if (Moving) {
            UpdatePosition();
        }
    }

    Vector2 finishPos;

    private void touchDetect()
    {
        if (touchingID == -1) return;

        bool isScreenRelease = false;
        Vector2 currentPos = TouchController.getFingerPosition(touchingID, out isScreenRelease);

        // On release, the last position seen while the finger was down is used.
        if (isScreenRelease) {
            finishTouch(finishPos);
        }
        else {
            finishPos = currentPos;
        }
    }

    private void finishTouch(Vector2 finishPos)
    {
        touchingID = -1;

        float time = Time.time - startTouchTime;

        int pixelsX = (int)(finishPos - startTouchPos).x;
        float inchesX = Util.pixelsToInches(pixelsX);

        // Drags shorter than 0.05 inch count as taps and leave the selection shown.
        if (Mathf.Abs(inchesX) < 0.05f)
        {
            return;
        }

        GameObject down = Map.instance.tiles[pos.x, pos.y - 1];

        if (Moving && down != null && down.GetComponent<Platform>() != null) {
            PopupText.showText(Lang.getTraslation(Lang.LangKey.rampCantMove), 3);
        }

        // lastDirection returns to none only when a fall lands or a push up fails, so a settling
        // relic ignores swipes.
        if(lastDirection != EDirection.none)
        {
            return;
        }
        
        if (Moving)
        {
            return;
        }

        // The swipe must beat a third of an inch per second: 0.2 inch in 0.5 s gives 0.6 / 0.5 =
        // 1.2 and moves, while in 1 s it gives 0.6 and is ignored.
        if (((Mathf.Abs(inchesX) * 3) / time) < 1)
        {
            return;
        }

        if (down != null)
        {
            Relic relic = down.GetComponent<Relic>();
            if (relic != null && relic.Moving)
            {
                Debug.Log("Abajo moviendose");
                return;
            }
        }

        GameObject up = Map.instance.tiles[pos.x, pos.y + 1];

        if (up != null)
        {
            Relic relic = up.GetComponent<Relic>();
            if (relic != null && relic.Moving)
            {
                return;
            }
        }

        move(inchesX>0 ? 1 : -1);
    }

    private void buttonPressed(int fingerId)
    {
        // Selection is refused while the solution menu exists or a replay is playing.
        if (SolutionMenu.instance != null || ModeManager.instance.mode == ModeManager.EMode.replay)
        {
            return;
        }
        if (!Moving) {
            GameController.instance.selectedRelic.gameObject.SetActive(true);
            GameController.instance.selectedRelic.relic = this;
            GameController.instance.selectedRelic.transform.position =
                new Vector3(transform.position.x, transform.position.y,
                    GameController.instance.selectedRelic.transform.position.z);
        }
        touchingID = fingerId;

        startTouchTime = Time.time;

        bool released = false;
        startTouchPos = TouchController.getFingerPosition(touchingID, out released);
    }

    public void move(int dir)
    {
        GameController.instance.selectedRelic.gameObject.SetActive(false);

        if (Map.instance.tiles[pos.x + dir, pos.y] != null) {
            if (
                Map.instance.tiles[pos.x + dir, pos.y].GetComponent<Block>()
                    .canMove(this, (dir == -1) ? EDirection.left : EDirection.right) == false) {
                Debug.Log("No se puede mover: " + Map.instance.tiles[pos.x, pos.y].name + " pos (" + pos.ToString() + ")");
                return;
            }
        }

        lastPos = pos;
           
        // The target is claimed now, while the old cell keeps this relic until finishMovement, so
        // the relic holds both cells during the slide.
        Map.instance.tiles[pos.x + dir, pos.y] = gameObject;
        pos.x += dir;

        Moving = true;

        GameController.instance.marker.movement();

        lastDirection = (dir == -1) ? EDirection.left : EDirection.right;
        Sounds.playSound(Sounds.ESound.drag);
        EventManager.instance.addEvent(MOVEMENT_TIME, finishMovement);

        ModeManager.instance.saveReplay.addEvent(lastPos, lastDirection);

        Map.instance.checkListeners(lastPos);
    }

    private void checktUpRelicGravity()
    {
        checkRelicGravity(pos.x, pos.y - 1);
    }

    public static void checkRelicGravity(int x, int y, bool force = false)
    {
        // Coordinates outside the grid are ignored, so callers may pass the cell above the top
        // row.
        if(x < 0 || x >= Map.instance.width || y<0 || y >= Map.instance.height)
        {
            return;
        }

        GameObject other = Map.instance.tiles[x, y];
        if (other == null) return;
        Relic relic = other.GetComponent<Relic>();
        if (relic == null) return;

        relic.checkGravity();
    }

    /// <summary>
    /// Follows a stack of relics down to the platform under it, or returns null when the stack
    /// rests on anything else.
    /// </summary>
    public virtual Platform isPlatformDown()
    {
        GameObject other = Map.instance.tiles[pos.x, pos.y - 1];
        if (other == null) return null;
        
        Block b = other.GetComponent<Block>();

        if (b == null) return null;

        if (b is Platform)
        {
            return (Platform)b;
        }
        else if(b is Relic)
        {
            return ((Relic)b).isPlatformDown();
        }
        return null;
    }

    protected void checkGravity()
    {
        if (Moving)
        {
            return;
        }

        // A relic on the bottom row has nothing under it, and the level is lost.
        if(pos.y - 1 < 0 )
        {
            LoseMenu.open();
            return;
        }

        if (Map.instance.tiles[pos.x, pos.y - 1] != null)
        {
            Block b = Map.instance.tiles[pos.x, pos.y - 1].GetComponent<Block>();

            if( !b.canMove(this, EDirection.down))
            {
                // Landing after a fall plays the impact; clearing lastDirection lets swipes
                // through again.
                if(lastDirection == EDirection.down)
                    downHit(b);
                lastDirection = EDirection.none;
                return;
            }
        }

        deselectRelic();

        Map.instance.tiles[pos.x, pos.y - 1] = gameObject;
        lastPos = pos;
        pos.y--;
        Moving = true;
        // The cell two above the new position is the one above the old, whose relic may now fall
        // too.
        if (pos.y + 2 < Map.instance.height)
            checkRelicGravity(pos.x, pos.y + 2);

        lastDirection = EDirection.down;
        EventManager.instance.addEvent(MOVEMENT_TIME, finishMovement);
    }

    virtual protected void downHit(Block downBlock)
    {
        if (downBlock is Platform)
        {

        }
        else if (downBlock is Relic)
        {
            if(((Relic)downBlock).isPlatformDown() == null)
            {
                Sounds.playSound(Sounds.ESound.down);
            }
        }
        else
        {
            Sounds.playSound(Sounds.ESound.down);
        }
    }

    public override bool canMove(Block relic, EDirection direction)
    {
        if (Moving)
        {
            // A moving relic still occupies its old cell in the grid, and entry is allowed there:
            // with R sliding from (3,2) to (4,2), a relic at (2,2) moving right targets (3,2), not
            // (4,2), so it may enter.
            int newX = relic.pos.x + Util.dicDirX[direction];
            int newY = relic.pos.y + Util.dicDirY[direction];
            if( newX != pos.x || newY != pos.y)
            {
                return true;
            }
        }
        return false;
    }

    virtual protected void finishMovement()
    {
        UpdatePosition();

        // The old cell is freed only if nothing else claimed it during the slide.
        if (Map.instance.tiles[lastPos.x, lastPos.y] == gameObject)
        {
            Map.instance.tiles[lastPos.x, lastPos.y] = null;
        }

        Moving = false;

        checkRelicGravity(lastPos.x, lastPos.y + 1);
        Map.instance.checkListeners(lastPos);

        // Only a relic that made no match checks for falling, since a matched relic is already
        // destroyed.
        if (!checkOtherNear())
        {
            checkGravity();
        }
    }

    
    public void inicialice(char type) {
        graphic.sprite = Resources.Load<Sprite>("Sprites/Relics/" + type);
    }
    virtual protected bool checkOtherNear() {
        
        bool result = false;
        for(var dir = EDirection.left; dir <= EDirection.down; dir++)
        {
            bool outOfMap;
            Point check = new Point( pos.x, pos.y );
            check.move(dir,0, Map.instance.width, 0, Map.instance.height, out outOfMap);

            if (!outOfMap)
            {
                GameObject other = Map.instance.tiles[check.x, check.y];

                if (other == null) continue;

                Relic relic = other.GetComponent<Relic>();

                if (relic == null || relic.Moving) continue;
                // A neighbour must be resting, stand in that very cell and share this relic's
                // type.
                if (relic.pos.x != check.x || relic.pos.y != check.y) continue;
                if (relic.type != type) continue;

                // Both cells are cleared before the gravity checks, so the relics above each can
                // fall into the space.
                relic.clearFromMap();
                this.clearFromMap();
                checkRelicGravity(relic.pos.x, relic.pos.y + 1);
                checkRelicGravity(pos.x, pos.y + 1);
                destroy();
                relic.destroy();
                Sounds.playSound(Sounds.ESound.relicDestroy);
                result = true;
                // This relic is gone, so it pairs with one neighbour only.
                break;
            }
        }

        return result;
    }

    public void clearFromMap()
    {
        Map.instance.tiles[pos.x, pos.y] = null;
    }

    public bool moveUp()
    {
        if (Moving)
        {
            return false;
        }

        // Pushed past the top row, the relic is removed and destroyed, and true lets the platform
        // below keep moving.
        if(pos.y + 1 >= Map.instance.height)
        {
            Map.instance.tiles[pos.x, pos.y] = null;
            destroy();
            Debug.LogWarning("REVISAR ESTO");
            return true;
        }

        {
            GameObject other = Map.instance.tiles[pos.x, pos.y + 1];

            if (other != null)
            {
                Relic relic = other.GetComponent<Relic>();
                // The whole stack above must rise first; a non-relic above blocks it, which also
                // stops the platform.
                if (relic == null || relic.moveUp() == false)
                {
                    lastDirection = EDirection.none;
                    return false;
                }
            }
        }

        deselectRelic();

        lastPos = pos;

        Map.instance.tiles[pos.x, pos.y + 1] = gameObject;
        Map.instance.tiles[pos.x, pos.y] = null;
        pos.y++;
        Moving = true;

        EventManager.instance.addEvent(MOVEMENT_TIME, finishMovement);

        lastDirection = EDirection.up;

        return true;
    }

    private void deselectRelic()
    {
        if (GameController.instance.selectedRelic.relic == this)
        {
            GameController.instance.selectedRelic.gameObject.SetActive(false);
        }
    }

    public override void destroy()
    {
        base.destroy();
        relicCount--;

        // At zero relics the level is complete, provided a GameController still exists.
        if(GameController.instance != null && relicCount == 0)
        {
            GameController.instance.compleateGame();
        }
        if (Moving)
        {
            // A relic destroyed mid-slide also releases the cell it was leaving, unless another
            // object already took it, and lets the relic above that cell fall.
            if (Map.instance.tiles[lastPos.x, lastPos.y] == gameObject || Map.instance.tiles[lastPos.x, lastPos.y] == null) 
            {
                Map.instance.tiles[lastPos.x, lastPos.y] = null; //remove in the place where it was going
                checkRelicGravity(lastPos.x, lastPos.y + 1);
            }
        }

        deselectRelic();

        Map.instance.checkListeners(pos);
    }
}
