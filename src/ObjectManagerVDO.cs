/*
 * Shows and hides a marker's content as tracking finds or loses it, and moves that content into
 * and out of a locked view shared through SystemLock's static fields. While SystemLock.isLock is
 * set, found and lost events no longer change the content's visibility. LockingNow either switches
 * to a full-screen landscape canvas for video content or reparents other content under
 * SystemLock's onLock transform on layer 8. ClearLockingNow undoes either branch and re-enables
 * frame detection, so it expects SystemLock.systemLock to have been assigned in SystemLock's
 * Awake.
 */
using UnityEngine;

public class ObjectManagerVDO : MonoBehaviour
{
    public GameObject content;
    public VDOManager vdoManager;

    private GameObject modelPos;
    private GameObject camPos;
    public Transform onMarker;
    public bool isVdoContent;
    public bool isLockReady;

    void Awake()
    {
        vdoManager = content.GetComponent<VDOManager>();
    }

    void Start()
    {
    }
    void Update()
    {
    }

    public void FoundObj()
    {
        // While locked, the marker's content stays as it is, whatever tracking reports.
        if (!SystemLock.isLock)
        {
            if (!isLockReady)
            {
                isLockReady = true;
            }
            Debug.Log("LockNow ==> " + SystemLock.lockNow);
            content.SetActive(true);
            if (isVdoContent)
            {
                vdoManager.RunAnimation(0);
            }
        }
    }

    public void LostObj()
    {
        if (!SystemLock.isLock)
        {
            content.SetActive(false);
            // Called whether or not isVdoContent is set, so content needs a VDOManager component.
            vdoManager.EndAnimation();
        }
        // Reset even while locked, unlike the visibility change above.
        isLockReady = false;
    }

    public void ClearLock()
    {

    }

    public void LockingNow()
    {
        SystemLock.isLock = true;
        if (isVdoContent)
        {
            // Video content is shown through the full-screen canvas, so the tracked content itself
            // is hidden.
            SystemLock.systemLock.canvasFull.enabled = true;
            Screen.orientation = ScreenOrientation.Landscape;
            content.SetActive(false);
        }
        else
        {
            content.transform.SetParent(SystemLock.systemLock.onLock);
            content.transform.localScale = Vector3.one;
            content.transform.localPosition = Vector3.zero;
            content.transform.localRotation = Quaternion.Euler(0, 0, 0);

            content.layer = 8;
            // Passing true also collects inactive children, so every descendant moves to layer 8,
            // not just the visible ones.
            Transform[] c = content.GetComponentsInChildren<Transform>(true);

            foreach (Transform t in c)
            {
                t.gameObject.layer = 8;
            }

            // Records the locked content and its owner in SystemLock's statics so that SystemLock
            // can clear them later.
            SystemLock.tempLock = content;
            SystemLock.lockNow = true;

            SystemLock.objManager = this;

            SystemLock.systemLock.closebtn.SetActive(true);
        }
    }

    public void ClearLockingNow()
    {
        SystemLock.isLock = false;

        if (isVdoContent)
        {
            SystemLock.systemLock.canvasFull.enabled = false;
            Screen.orientation = ScreenOrientation.Portrait;
            // Content is activated just long enough to call EndAnimation on it while it is active,
            // then hidden again.
            content.SetActive(true);
            vdoManager.EndAnimation();
            content.SetActive(false);
        }
        else
        {
            // Returns the content to the shared SystemLock onMarker transform, not to this
            // component's own onMarker field.
            content.transform.SetParent(SystemLock.systemLock.onMarker);
            content.transform.localScale = Vector3.one;
            content.transform.localPosition = Vector3.zero;
            content.transform.localRotation = Quaternion.Euler(0, 0, 0);

            content.layer = 0;
            Transform[] c = content.GetComponentsInChildren<Transform>(true);

            foreach (Transform t in c)
            {
                t.gameObject.layer = 0;
            }

            SystemLock.lockNow = false;

            SystemLock.systemLock.closebtn.SetActive(false);

            content.SetActive(false);
            vdoManager.EndAnimation();
        }

        // Runs for both branches, so frame detection is re-enabled after any unlock.
        SystemLock.systemLock.frameDetect.SetActive(true);
    }
}
