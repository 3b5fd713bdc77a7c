/*
 * Pairs a saved map id with a UI Text component.
 */
namespace MapEditor {
using UnityEngine;

public class SavedMap : MonoBehaviour {
	public string id;
	public UnityEngine.UI.Text text;
}
}
