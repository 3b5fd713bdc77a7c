/*
 * Relic that explodes when it is destroyed: it clears the four orthogonal neighbour cells, shows
 * an effect on each, and then rechecks gravity for the cells that rested on them.
 */
using UnityEngine;

public class Bomb : Relic {
    new protected void Awake() {
        base.Awake();
        // The sound is loaded when the object wakes so that it is ready when the bomb explodes.
        Sounds.loadSound(Sounds.ESound.explosion);
    }

    override protected bool checkOtherNear() {
        return false;
    }

    override protected void downHit(Block downBlock) {
        if(downBlock != null) {
            Platform platform = isPlatformDown();
            // A bomb that lands on a platform moving down survives; any other landing on a block
            // destroys it.
            if(platform == null || !platform.isGoingDown()) {
                destroy();
            }
        }
    }

    void explode() {
        Sounds.playSound(Sounds.ESound.explosion);
        makeExplosionEffect(Map.getTilePosition(pos.x, pos.y));

        Block.destroy(Map.instance.tiles[pos.x, pos.y - 1]);
        makeExplosionEffect(Map.getTilePosition(pos.x, pos.y - 1));

        Block.destroy(Map.instance.tiles[pos.x, pos.y + 1]);
        makeExplosionEffect(Map.getTilePosition(pos.x, pos.y + 1));

        Block.destroy(Map.instance.tiles[pos.x + 1, pos.y]);
        makeExplosionEffect(Map.getTilePosition(pos.x + 1, pos.y));

        Block.destroy(Map.instance.tiles[pos.x - 1, pos.y]);
        makeExplosionEffect(Map.getTilePosition(pos.x - 1, pos.y));

        // These are the cells directly above the cleared left, right and upper neighbours, whose
        // contents may now fall.
        checkRelicGravity(pos.x - 1, pos.y + 1, false);
        checkRelicGravity(pos.x + 1, pos.y + 1, false);
        checkRelicGravity(pos.x, pos.y + 2, false);
    }

    override public void destroy() {
        // The cell is cleared first, so the blast then works on a grid that no longer holds the
        // bomb.
        base.destroy();
        explode();
    }

    public static void makeExplosionEffect(Vector3 pos) {
        GameObject explosion = Instantiate(Resources.Load<GameObject>("Prefabs/Explosion"));
        // Tiles sit at z 0 from getTilePosition, so z -1 draws the effect in front of them.
        pos.z = -1;
        explosion.transform.position = pos;
    }
}
