/*
 * Each frame, after other updates, shows the go button only while the scroll snap is on its last
 * page, and hides it otherwise.
 */
using UnityEngine;

public class HowToFinish : MonoBehaviour
{
    public GameObject goBtn;
    public ScrollSnapRect scrollSnap;

    bool isOn;

    void LateUpdate()
    {
        if (scrollSnap._currentPage == scrollSnap._pageCount - 1)
        {
            isOn = true;
            goBtn.SetActive(isOn);
        }
        else
        {
            isOn = false;
            goBtn.SetActive(isOn);
        }
    }
}
