/*
 * Holds one public integer on a Unity scene object, editable per instance.
 */
using UnityEngine;

public class ButtonParameters : MonoBehaviour {
    public int i;
}
