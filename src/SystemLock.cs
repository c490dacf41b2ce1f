/*
 * Central lock state for the scene: one instance publishes itself through the static systemLock
 * field, and the static fields carry the locked content, its owner and snapshot transforms between
 * components. Awake resets that state, because static fields keep their values after the scene is
 * reloaded. A coroutine waits until bgPlane has a MeshFilter before it turns frame detection on.
 * ClearLock destroys the snapshot and locked objects, ResetModel restores live objects from the
 * snapshots, and ClearLockObject hands unlocking to the image target's ObjectManagerVDO.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SystemLock : MonoBehaviour
{

    public static SystemLock systemLock;
    public static bool isLock;
    public static bool lockNow;
    public static GameObject tempLock;

    public static ObjectManagerVDO objManager;

    public GameObject closebtn;
    public GameObject lockbtn;

    public Transform onMarker;
    public Transform onLock;
    public GameObject panelColor;
    public GameObject panelLock;
    public GameObject imageTarget;
    public GameObject imageTargetVDO;
    public Canvas canvasFull;
    public Canvas canvasImage;
    public Image imageFull;
    public Canvas canvasSound;
    public GameObject frameDetect;
    public GameObject bgPlane;

    public static GameObject content;
    public static Transform contentTransform;
    public static GameObject contentModel;
    public static Transform contentModelTransform;
    public static GameObject contentCam;
    public static Transform contentCamTransform;

    public static float tempAnimationsTime;
    public static VDOManager vdoManagerNow;

    void Awake()
    {
        StartCoroutine(WaitStart());
        systemLock = this;
        tempLock = null;
        lockNow = false;

        isLock = false;

        // Any owner left from an earlier scene is told to clear before the reference is dropped.
        if (objManager != null)
        {
            objManager.ClearLock();
        }
        objManager = null;
    }

    IEnumerator WaitStart()
    {
        yield return new WaitForEndOfFrame();
        // Checks once per frame and stops only after a MeshFilter appears on bgPlane; until then,
        // frameDetect stays as it is.
        while(bgPlane.GetComponent<MeshFilter>() == null)
        {
            yield return null;
        }
        frameDetect.SetActive(true);
    }

    public void ClearLock()
    {

        // Only the references to the live objects are cleared here; the snapshot objects are
        // destroyed through their Transform fields, so those three fields and objManager must all
        // be set.
        content = null;
        contentModel = null;
        contentCam = null;

        DestroyObject(contentTransform.gameObject);
        DestroyObject(contentModelTransform.gameObject);
        DestroyObject(contentCamTransform.gameObject);

        contentTransform = null;
        contentModelTransform = null;
        contentCamTransform = null;

        closebtn.SetActive(false);
        lockbtn.SetActive(true);

        DestroyObject(tempLock);
        tempLock = null;

        lockNow = false;

        objManager.ClearLock();
    }

    public void ResetModel()
    {
        // Copies world position, rotation and local scale from each snapshot transform back onto
        // its live object.
        contentCam.transform.position = contentCamTransform.position;
        contentCam.transform.rotation = contentCamTransform.rotation;
        contentCam.transform.localScale = contentCamTransform.localScale;

        contentModel.transform.position = contentModelTransform.position;
        contentModel.transform.rotation = contentModelTransform.rotation;
        contentModel.transform.localScale = contentModelTransform.localScale;

        content.transform.position = contentTransform.position;
        content.transform.rotation = contentTransform.rotation;
        content.transform.localScale = contentTransform.localScale;
    }

    public void ClearLockObject()
    {
        imageTarget.GetComponent<ObjectManagerVDO>().ClearLockingNow();
    }
}
