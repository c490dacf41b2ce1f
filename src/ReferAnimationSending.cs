using UnityEngine;

/// <summary>
/// Holds an Inspector-set VDOManager; EndAnimation runs no code.
/// </summary>
public class ReferAnimationSending : MonoBehaviour
{
    // Variables
    public VDOManager vdoManager;

    public void EndAnimation()
    {
    }
}
