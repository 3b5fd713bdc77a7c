/*
 * Grid block that by default refuses every move and ignores neighbour changes; on destroy it
 * clears its Map.tiles cell only if that cell still holds this object.
 */
using UnityEngine;

public class Block : MonoBehaviour {
    public Point pos;

    virtual public bool canMove(Block relic, EDirection direction) {
        return false;
    }

    virtual public void checkChanges() {
        
    }

    virtual public void destroy() {
        if (Map.instance.tiles[pos.x, pos.y] == gameObject) {
            Map.instance.tiles[pos.x, pos.y] = null;
        }
        Destroy(gameObject);
    }

    public static void destroy(GameObject tile) {
        // An empty cell is passed as null, so callers can destroy any neighbour cell without
        // checking it first.
        if (tile == null) {
            return;
        }
        tile.GetComponent<Block>().destroy();
    }
}
