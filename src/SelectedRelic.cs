/*
 * Holds the relic that the selection marker is shown over.
 */
using UnityEngine;

public class SelectedRelic : MonoBehaviour {

    public Block relic;

}
