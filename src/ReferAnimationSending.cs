using UnityEngine;

/// <summary>
/// Holds an Inspector-set VDOManager; EndAnimation, called by an animation event, hands the end on to it.
/// </summary>
public class ReferAnimationSending : MonoBehaviour
{
    // Variables
    public VDOManager vdoManager;

    public void EndAnimation()
    {
        vdoManager.EndAnimation();
    }
}
