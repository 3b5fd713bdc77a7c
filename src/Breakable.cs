/*
 * Block that breaks and lets the mover into its cell only when a Movable reaches it moving down;
 * from any other side it blocks like a plain Block.
 */
using UnityEngine;

public class Breakable : Block {
    override public bool canMove(Block relic, EDirection direction) {
        if(relic is Movable && ((Movable)relic).lastDirection == EDirection.down) {
            destroy();
            Sounds.playSound(Sounds.ESound.breakable, 0.6f);
            return true;
        }
        return false;
    }
}
