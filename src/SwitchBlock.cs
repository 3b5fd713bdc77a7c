using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Either a switch (isSwitch) or a block of one of three colours. A relic resting on a switch, or
/// leaving it, toggles every block of the switch's colour: an open block leaves the grid so relics
/// above fall through; a closed one returns to its cell as soon as the cell is free.
/// </summary>
public class SwitchBlock : Block {
    /// <summary>
    /// Switches and blocks of each colour 0 to 2; MapLoader replaces the lists for every level.
    /// </summary>
    public static List<SwitchBlock>[] switchList = new List<SwitchBlock>[3];

    public bool isSwitch;
    public int color;

    bool pressed;
    bool open;
    bool inGrid = true;

    SpriteRenderer graphic;

    void Awake() {
        graphic = GetComponentInChildren<SpriteRenderer>();
        if (switchList[color] == null) {
            switchList[color] = new List<SwitchBlock>();
        }
        switchList[color].Add(this);
    }

    void Start() {
        // A switch watches the cell above it; a block its own cell, to close once it is free.
        Map.instance.addListener(isSwitch ? new Point(pos.x, pos.y + 1) : pos, this);
    }

    /// <summary>
    /// Listeners only hear about relics leaving a cell, so arrivals are caught here every frame.
    /// </summary>
    void Update() {
        checkChanges();
    }

    public override void checkChanges() {
        if (!enabled) {
            return;
        }
        if (!isSwitch) {
            if (!open && !inGrid) {
                close();
            }
            return;
        }

        bool nowPressed = isPressed();
        if (nowPressed == pressed) {
            return;
        }
        pressed = nowPressed;

        foreach (SwitchBlock block in switchList[color]) {
            if (block && !block.isSwitch && block.enabled) {
                block.toggle();
            }
        }
    }

    /// <summary>
    /// Pressed while a relic stands still on the cell above; one sliding in or out does not count.
    /// </summary>
    bool isPressed() {
        GameObject above = Map.instance.tiles[pos.x, pos.y + 1];
        if (above == null) {
            return false;
        }
        Relic relic = above.GetComponent<Relic>();
        return relic != null && !relic.Moving && relic.pos.x == pos.x && relic.pos.y == pos.y + 1;
    }

    void toggle() {
        open = !open;
        if (open) {
            if (Map.instance.tiles[pos.x, pos.y] == gameObject) {
                Map.instance.tiles[pos.x, pos.y] = null;
            }
            inGrid = false;
            graphic.enabled = false;
            Relic.checkRelicGravity(pos.x, pos.y + 1);
        } else {
            close();
        }
    }

    /// <summary>
    /// Stays open while anything holds the cell; Update and the listener try again.
    /// </summary>
    void close() {
        if (Map.instance.tiles[pos.x, pos.y] != null) {
            return;
        }
        Map.instance.tiles[pos.x, pos.y] = gameObject;
        inGrid = true;
        graphic.enabled = true;
    }

    /// <summary>
    /// Freezes every switch and block, for a lost level.
    /// </summary>
    public static void destroyAll() {
        foreach (List<SwitchBlock> list in switchList) {
            if (list == null) {
                continue;
            }
            foreach (SwitchBlock s in list) {
                if (s) {
                    s.enabled = false;
                    Destroy(s);
                }
            }
        }
    }
}
