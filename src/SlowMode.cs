/*
 * Declares SlowMode as a Unity component that has no members or behavior.
 */
using UnityEngine;

public class SlowMode : MonoBehaviour {

}
