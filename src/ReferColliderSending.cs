/*
 * Holds a VDOManager reference that is set in the Inspector.
 */
using UnityEngine;

public class ReferColliderSending : MonoBehaviour
{
    // Variables
    public VDOManager vdoManager;

    public void OnMouseDown()
    {
    }
}
